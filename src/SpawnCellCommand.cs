/// <summary>
/// Shows a new cell layer (popcorn) appearing on a cell.
/// </summary>
public class SpawnCellCommand : ICommand
{
    public SpawnCellCommand(Index2D spawnIndex, ICell cell)
    {
        SpawnIndex = spawnIndex;
        Cell = cell;
    }

    public Index2D SpawnIndex { get; private set; }

    public ICell Cell { get; private set; }
}
