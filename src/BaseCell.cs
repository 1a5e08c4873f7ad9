using System;

/// <summary>
/// common cell implementations
/// </summary>
public abstract class BaseCell : ICell
{
    /// <summary>
    /// is candy can be spawned in this cell
    /// </summary>
    public abstract bool IsAvailableForCandy {get;}
    
    /// <summary>
    /// can be destroyed by matches around
    /// </summary>
    public abstract bool IsLockedForActions { get; }

    /// <summary>
    /// get direct child of this cell
    /// </summary>
    public abstract ICell GetChild {get;}

    /// <summary>
    /// find cell of spec type in this and futher hierarchy 
    /// </summary>
    public abstract ICell FindChild(Type type);

    /// <summary>
    /// add child cell
    /// </summary>
    public abstract void AddChild(ICell cell);

    /// <summary>
    /// destroy last child cell and return it back of null if no childs it contains
    /// </summary>
    public abstract ICell DestroyLastChild();

    public abstract bool DestroyFromAroundMatches {get;}
    public abstract bool CandyIsDisabled { get; }
    public abstract bool IsDestructable { get; }

    /// <summary>
    /// Step when the cell last changed; used to place new specials and to mark converted candies.
    /// </summary>
    public int ChangeStateIndex {get;set;}
}
