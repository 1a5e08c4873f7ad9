/// <summary>
/// lock cell of a cannon, destroyed by matches around
/// </summary>
public class CannonLockCell : BaseContainerCell
{
    public CannonLockCell()
    {
    }

    public override bool IsLockedForActions { get { return true; } }
    public override bool IsAvailableForCandy { get { return false; } }
    public override bool DestroyFromAroundMatches { get { return true; } }
    public override bool IsDestructable { get { return true; } }
}
