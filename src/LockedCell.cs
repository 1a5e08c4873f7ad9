/// <summary>
/// Locker layer that blocks actions on its cell and overrides nothing else.
/// </summary>
public class LockedCell : BaseContainerCell
{
    public LockedCell() 
    {}

    public override bool IsLockedForActions
    {
        get { return true; }
    }
}
