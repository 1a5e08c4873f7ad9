/// <summary>
/// The view of a cross ("bear", an area-clearing special).
/// </summary>
public class CrossCandyView : BaseColoredCandyView
{
}
