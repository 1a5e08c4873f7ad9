/// <summary>
/// Shows a column of candies leaving the board through a portal entry.
/// </summary>
public class MoveOutCandiesCommand : ICommand
{
    public MoveOutCandiesCommand(Index2D firstItemIndex, int blockHeight, Index2D removeAtIndex, float startTimeout)
    {
        FirstItemIndex = firstItemIndex;
        BlockHeight = blockHeight;
        RemoveAtIndex = removeAtIndex;
        StartTimeout = startTimeout;
    }

    public Index2D FirstItemIndex { get; private set; }

    public int BlockHeight { get; private set; }

    public Index2D RemoveAtIndex { get; private set; }

    public float StartTimeout { get; private set; }
}
