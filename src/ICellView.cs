using System;
using UnityEngine;

/// <summary>
/// A cell's view on the board: the background cell, which holds a child view for each layer of
/// the model's cell (jelly, lock, ice...).
/// </summary>
public interface ICellView
{
    Transform transform { get; }
    GameObject gameObject { get; }
    ICellView GetChild(ICell cell);
    ICellView GetChild(Type viewType);
    void AddChild(ICell cell, BaseCellView view);
    void DestroyChild(ICell cell);
}
