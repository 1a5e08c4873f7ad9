using System;

/// <summary>
/// A board cell and its layers (each layer is a child of the one under it).
/// </summary>
public interface ICell
{
    bool IsAvailableForCandy { get; }
    bool IsLockedForActions { get; }
    ICell GetChild { get; }
    ICell FindChild(Type type);
    void AddChild(ICell cell);
    ICell DestroyLastChild();
    bool DestroyFromAroundMatches { get; }
    bool CandyIsDisabled { get; }
    bool IsDestructable { get; }
    int ChangeStateIndex { get; set; }
}
