using UnityEngine;

/// <summary>
/// A cell's place on the board: x is the column, y the row (row 0 at the top).
/// </summary>
public struct Index2D
{
    public int x;
    public int y;

    public Index2D(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public Vector2 ToVector()
    {
        return new Vector2(x, y);
    }

    public static bool operator ==(Index2D a, Index2D b)
    {
        return a.x == b.x && a.y == b.y;
    }

    public static bool operator !=(Index2D a, Index2D b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj)
    {
        return obj is Index2D && this == (Index2D)obj;
    }

    public override int GetHashCode()
    {
        return x * 397 ^ y;
    }

    public override string ToString()
    {
        return "(" + x + ", " + y + ")";
    }
}
