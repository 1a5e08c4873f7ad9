/// <summary>
/// The view of one gum layer; Level counts the layers from the innermost, 1.
/// </summary>
public class GumCellView : BaseCellView
{
    public int Level;

    public void InitGumView(int level)
    {
        Level = level;
    }
}
