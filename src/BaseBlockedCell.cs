using System;

/// <summary>
/// base implementation of cell that can't contain vandy
/// </summary>
public abstract class BaseBlockedCell : BaseCell
{
    /// <summary>
    /// is candy can be spawned in this cell
    /// </summary>
    public override bool IsAvailableForCandy { get { return false; } }

    /// <summary>
    /// blocked cells can't have child
    /// </summary>
    public override ICell GetChild { get { return null; } }

    /// <summary>
    /// can be destroyed by matches around
    /// </summary>
    public override bool IsLockedForActions { get { return true; } }

    /// <summary>
    /// find cell of spec type in this and futher hierarchy 
    /// </summary>
    public override ICell FindChild(Type type) {
        // Only an exact type match counts, since it has no children to search.
        return (type == GetType()) ? this : null ;
    }

    /// <summary>
    /// blocked cell cant have child
    /// </summary>
    /// <param name="cell"></param>
    public override void AddChild(ICell cell){}

    /// <summary>
    /// blocked cell cant have child
    /// </summary>
    /// <returns></returns>
    public override ICell DestroyLastChild() {return null;}

    public override bool IsDestructable { get { return false; } }
    public override bool DestroyFromAroundMatches { get { return false; } }
    public override bool CandyIsDisabled { get { return true; } }
}
