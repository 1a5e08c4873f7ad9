using System.Collections.Generic;

/// <summary>
/// Shows cell layers being removed.
/// </summary>
public class RemoveCellsCommand : ICommand
{
    public RemoveCellsCommand(List<KeyValuePair<Index2D, ICell>> cellsToRemove)
    {
        CellsToRemove = cellsToRemove;
    }

    public List<KeyValuePair<Index2D, ICell>> CellsToRemove { get; private set; }
}
