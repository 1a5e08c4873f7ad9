/// <summary>
/// cell with cannon, guarded by a stack of lock cells
/// </summary>
public class CannonCell : BaseContainerCell
{
    public int LockStage;
    public CannonCell(int lockStage)
    {
        LockStage = lockStage;
        // Builds a chain of lockStage lock cells, each nested in the one before; lockStage 2 gives
        // cannon, lock, lock, and 0 leaves the cannon bare.
        BaseContainerCell currentCell = this;
        for (int i = 0; i < lockStage; i++)       {
            CannonLockCell lockCell = new CannonLockCell();
            currentCell.AddChild(lockCell);
            currentCell = lockCell;
        }
    }

    public bool IsActive { get { return LockStage <= 0; } }

    public override bool IsLockedForActions { get { return true; } }

    public override bool IsAvailableForCandy { get { return false; } }

    /// <summary>
    /// A cannon with no locks left cannot be destroyed; it is destructable only while a
    /// destructable lock remains.
    /// </summary>
    public override bool IsDestructable { get { return _childCell != null && _childCell.IsDestructable; } }

    public override ICell DestroyLastChild()
    {
        var lastChild = base.DestroyLastChild();
        // Only an actual removal lowers LockStage, keeping it equal to the locks left, so IsActive
        // turns true once the last lock is gone.
        if (lastChild != null) LockStage--;
        return lastChild;
    }
}
