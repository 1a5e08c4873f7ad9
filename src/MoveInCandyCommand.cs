using System.Collections.Generic;

/// <summary>
/// Shows a new candy coming in at a spawn point (or portal exit) and falling to its cell.
/// </summary>
public class MoveInCandyCommand : ICommand
{
    public MoveInCandyCommand(ICandy candy, Index2D spawnIndex, Index2D targetIndex, float timeout, List<Index2D> intermediateIndexes, bool moveOutCandy)
    {
        Candy = candy;
        SpawnIndex = spawnIndex;
        TargetIndex = targetIndex;
        Timeout = timeout;
        IntermediateIndexes = intermediateIndexes;
        MoveOutCandy = moveOutCandy;
    }

    public ICandy Candy { get; private set; }

    public Index2D SpawnIndex { get; private set; }

    public Index2D TargetIndex { get; private set; }

    public float Timeout { get; private set; }

    public List<Index2D> IntermediateIndexes { get; private set; }

    public bool MoveOutCandy { get; private set; }
}
