/// <summary>
/// Neighbours of a cell; row 0 is at the top.
/// </summary>
public static class Index2DUtility
{
    /// <summary>
    /// No bounds check is made, so an edge cell's neighbour can lie off the board: Left of (0, 2)
    /// is (-1, 2).
    /// </summary>
    public static Index2D GetIndexFromDirection(Index2D index, InputUtils.TouchDirection direction)
    {
        switch (direction)
        {
            case InputUtils.TouchDirection.Left:
                return new Index2D(index.x - 1, index.y);
            case InputUtils.TouchDirection.Right:
                return new Index2D(index.x + 1, index.y);
            case InputUtils.TouchDirection.Top:
                return new Index2D(index.x, index.y - 1);
            // Any direction other than Left, Right or Top steps down a row: (3, 4) gives (3, 5).
            default:
                return new Index2D(index.x, index.y + 1);
        }
    }
}
