using System.Collections.Generic;

/// <summary>
/// Shows a column of candies coming in at a spawn point.
/// </summary>
public class MoveInCandiesCommand : ICommand
{
    public MoveInCandiesCommand(List<ICandy> candies, Index2D spawnIndex, int moveDeltaY, bool isNewCandies, float timeout)
    {
        Candies = candies;
        SpawnIndex = spawnIndex;
        MoveDeltaY = moveDeltaY;
        IsNewCandies = isNewCandies;
        Timeout = timeout;
    }

    public List<ICandy> Candies { get; private set; }

    public Index2D SpawnIndex { get; private set; }

    public int MoveDeltaY { get; private set; }

    public bool IsNewCandies { get; private set; }

    public float Timeout { get; private set; }
}
