/// <summary>
/// The view of a fruit (an ingredient to bring down); Type 0 is the first fruit target, any other
/// the second.
/// </summary>
public class FruitCandyView : BaseCandyView
{
    public int Type;
}
