/// <summary>
/// The candy colours; level slots and ignored colours are sent as their ints.
/// </summary>
public enum CandyColors
{
    Red,
    Green,
    Blue,
    Yellow,
    Orange,
    Violet
}
