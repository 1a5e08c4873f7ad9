/// <summary>
/// The board's size in cells.
/// </summary>
public static class Field
{
    public const int WIDTH = 9;
    public const int HEIGHT = 9;
}
