/// <summary>
/// Popcorn layer: the cell holds a candy but locks actions on it, marks that candy disabled and is
/// destroyed by matches around it.
/// </summary>
public class PopcornCell : BaseContainerCell
{
    public PopcornCell()
    { }

    public override bool IsLockedForActions
    {
        get
        {
            return true;
        }
    }

    public override bool IsAvailableForCandy
    {
        get
        {
            return true;
        }
    }

    public override bool DestroyFromAroundMatches
    {
        get
        {
            return true;
        }
    }

    public override bool CandyIsDisabled
    {
        get
        {
            return true;
        }
    }
}
