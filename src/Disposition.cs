/// <summary>
/// The direction of a line match or of a twist; Horizontal is the same value as Horisontal.
/// </summary>
public enum Disposition
{
    Horisontal,
    Vertical,
    Horizontal = Horisontal
}
