using System.Collections.Generic;

/// <summary>
/// Shows a candy falling (or sliding) from one cell to another, through portals on the way.
/// </summary>
public class MoveCandyCommand : ICommand
{
    public MoveCandyCommand(Index2D candyIndex, Index2D targetIndex, float timeout, List<Index2D> intermediateIndexes, bool moveOutCandy)
    {
        CandyIndex = candyIndex;
        TargetIndex = targetIndex;
        Timeout = timeout;
        IntermediateIndexes = intermediateIndexes;
        MoveOutCandy = moveOutCandy;
    }

    public Index2D CandyIndex { get; private set; }

    public Index2D TargetIndex { get; private set; }

    public float Timeout { get; private set; }

    public List<Index2D> IntermediateIndexes { get; private set; }

    public bool MoveOutCandy { get; private set; }
}
