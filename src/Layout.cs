/// <summary>
/// The screen layouts by aspect ratio, in the order of GUIResolution's table.
/// </summary>
public enum Layout
{
    _2X3,
    _3X4,
    _3X5,
    _9X16,
    _10X16
}
