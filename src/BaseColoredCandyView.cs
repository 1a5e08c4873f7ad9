/// <summary>
/// The view of a candy with a colour.
/// </summary>
public class BaseColoredCandyView : BaseCandyView
{
    public CandyColors Color;
}
