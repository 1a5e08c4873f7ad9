using System.Collections.Generic;

/// <summary>
/// Shows the board's cells (with their layers) when the level starts.
/// </summary>
public class AddCellsCommand : ICommand
{
    private readonly Dictionary<Index2D, ICell> _cells = new Dictionary<Index2D, ICell>();

    public Dictionary<Index2D, ICell> Cells
    {
        get { return _cells; }
    }

    public void Add(Index2D index, ICell cell)
    {
        _cells.Add(index, cell);
    }
}
