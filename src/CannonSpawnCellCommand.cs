/// <summary>
/// Shows a cannon shooting a cell layer (jelly) onto another cell.
/// </summary>
public class CannonSpawnCellCommand : ICommand
{
    public CannonSpawnCellCommand(Index2D cannonIndex, Index2D spawnIndex, ICell cell)
    {
        CannonIndex = cannonIndex;
        SpawnIndex = spawnIndex;
        Cell = cell;
    }

    public Index2D CannonIndex { get; private set; }

    public Index2D SpawnIndex { get; private set; }

    public ICell Cell { get; private set; }
}
