using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A cell view; it parents the views of the cell's layers, keyed by the model's cell instance
/// that the commands carry.
/// </summary>
public class BaseCellView : MonoBehaviour, ICellView
{
    private readonly Dictionary<ICell, BaseCellView> _children = new Dictionary<ICell, BaseCellView>();

    public ICellView GetChild(ICell cell)
    {
        BaseCellView view;
        return _children.TryGetValue(cell, out view) ? view : null;
    }

    /// <summary>
    /// The first layer view of the given view type, or null.
    /// </summary>
    public ICellView GetChild(Type viewType)
    {
        foreach (var view in _children.Values)
        {
            if (viewType.IsInstanceOfType(view))
            {
                return view;
            }
        }
        return null;
    }

    /// <summary>
    /// Puts the layer view on this cell, keeping the depth its prefab gives it.
    /// </summary>
    public void AddChild(ICell cell, BaseCellView view)
    {
        var depth = view.transform.localPosition.z;
        view.transform.parent = transform;
        view.transform.localPosition = new Vector3(0f, 0f, depth);
        _children[cell] = view;
    }

    public void DestroyChild(ICell cell)
    {
        BaseCellView view;
        if (_children.TryGetValue(cell, out view))
        {
            _children.Remove(cell);
            Destroy(view.gameObject);
        }
    }
}
