/// <summary>
/// Ice layer that locks its cell for actions, accepts no candy and is cleared by matches beside it.
/// </summary>
public class IceCell : BaseContainerCell
{
    public IceCell()
    {}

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
