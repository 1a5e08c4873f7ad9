/*
 * Stores items in a width-by-height array indexed [x, y], so Width counts columns and Height
 * counts rows. Reads go through Contains and return default(T) outside the grid, while writes
 * index the array directly and throw outside it.
 */
using System;

/// <summary>
/// A fixed grid of items; reading outside it gives default(T).
/// </summary>
public class Matrix2D<T>
{
    private readonly T[,] _items;

    public Matrix2D(int width, int height)
    {
        _items = new T[width, height];
    }

    public int Width
    {
        get { return _items.GetLength(0); }
    }

    public int Height
    {
        get { return _items.GetLength(1); }
    }

    public bool Contains(int x, int y)
    {
        return x >= 0 && y >= 0 && x < Width && y < Height;
    }

    public bool Contains(Index2D index)
    {
        return Contains(index.x, index.y);
    }

    public T GetItem(int x, int y)
    {
        // A neighbour off the edge therefore reads as null for reference items such as ICandy or
        // ICell.
        return Contains(x, y) ? _items[x, y] : default(T);
    }

    public T GetItem(Index2D index)
    {
        return GetItem(index.x, index.y);
    }

    public void SetItem(int x, int y, T item)
    {
        // Unlike GetItem there is no Contains check: SetItem(-1, 0, item) throws
        // IndexOutOfRangeException.
        _items[x, y] = item;
    }

    public void SetItem(Index2D index, T item)
    {
        SetItem(index.x, index.y, item);
    }

    /// <summary>
    /// Visits every cell, empty ones included, column by column.
    /// </summary>
    public void ForEach(Action<int, int, T> action)
    {
        for (var x = 0; x < Width; x++)
        {
            for (var y = 0; y < Height; y++)
            {
                action(x, y, _items[x, y]);
            }
        }
    }
}
