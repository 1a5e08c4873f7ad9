/// <summary>
/// Shows a block of candies moving by a delta.
/// </summary>
public class MoveItemsCommand : ICommand
{
    public MoveItemsCommand(Index2D firstItemIndex, int blockWidth, int blockHeight, Index2D deltaMove)
    {
        FirstItemIndex = firstItemIndex;
        BlockWidth = blockWidth;
        BlockHeight = blockHeight;
        DeltaMove = deltaMove;
    }

    public Index2D FirstItemIndex { get; private set; }

    public int BlockWidth { get; private set; }

    public int BlockHeight { get; private set; }

    public Index2D DeltaMove { get; private set; }
}
