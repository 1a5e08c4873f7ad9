/// <summary>
/// Gum layer that locks actions, refuses candies and is removed by adjacent matches.
/// </summary>
public class GumCell : BaseContainerCell
{
    public const int GumLifes = 4;

    public int ChieldIndex;

    public GumCell() : this(GumLifes)
    { }

    private GumCell(int chieldIndex)
    {
        this.ChieldIndex = chieldIndex;
        // Example: GumLifes 4 builds a nested chain with indexes 4, 3, 2 and 1. Only the index-4
        // cell is IsRoot.
        if (chieldIndex > 1)
        {
            base.AddChild(new GumCell(chieldIndex - 1));
        }
    }

    public bool IsRoot
    {
        get { return ChieldIndex == GumLifes; }
    }

    public override bool IsLockedForActions
    {
        get { return true; }
    }

    public override bool IsAvailableForCandy
    {
        get { return false; }
    }

    public override bool DestroyFromAroundMatches
    {
        get
        {
            return true;
        }
    }
}
