using System;

/// <summary>
/// base implementation of all containers
/// </summary>
public abstract class BaseContainerCell : BaseCell
{
    protected ICell _childCell;

    /// <summary>
    /// is candy can be spawned in this cell
    /// </summary>
    public override bool IsAvailableForCandy {get { return _childCell == null || _childCell.IsAvailableForCandy; }}

    /// <summary>
    /// can be destroyed by matches around
    /// </summary>
    public override bool IsLockedForActions { get { return _childCell != null && _childCell.IsLockedForActions; } }

    public override bool DestroyFromAroundMatches { get { return _childCell != null && _childCell.DestroyFromAroundMatches; } }
    public override bool CandyIsDisabled { get { return _childCell != null && _childCell.CandyIsDisabled; } }
    
    public override bool IsDestructable { get { return _childCell == null || _childCell.IsDestructable; } }

    /// <summary>
    /// get direct child of this cell
    /// </summary>
    public override ICell GetChild {get { return _childCell; }}

    /// <summary>
    /// add child cell
    /// </summary>
    public override void AddChild(ICell cell){
        // New children go to the bottom of the chain, so the last one added is the deepest.
        if (_childCell == null)
        {
            _childCell = cell;
        }
        else
        {
            _childCell.AddChild(cell);
        }
    }

    /// <summary>
    /// find cell of spec type in this and futher hierarchy 
    /// </summary>
    public override ICell FindChild(Type type)
    {
        if (GetType() == type) return this;
        var child = GetChild;
        return (child != null) ? child.FindChild(type) : null;
    }

    /// <summary>
    /// destroy last child cell and return it back of null if no childs it contains
    /// </summary>
    public override ICell DestroyLastChild(){
        // Removes only the deepest child, and only when it can be destroyed; otherwise returns
        // null.
        if (_childCell == null) return null;
        if (_childCell.GetChild != null)
        {
            return _childCell.DestroyLastChild();
        }
        else
        {
            if (!_childCell.IsDestructable) return null;
            ICell childCell = _childCell;
            _childCell = null;
            return childCell;
        }
    }

}
