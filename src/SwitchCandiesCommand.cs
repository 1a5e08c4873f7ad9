/// <summary>
/// Shows two candies swapping places (and back when the swap made no match).
/// </summary>
public class SwitchCandiesCommand : ICommand
{
    public SwitchCandiesCommand(Index2D firstIndex, Index2D secondIndex, bool isUserActionSwipe)
    {
        FirstIndex = firstIndex;
        SecondIndex = secondIndex;
        IsUserActionSwipe = isUserActionSwipe;
    }

    public Index2D FirstIndex { get; private set; }

    public Index2D SecondIndex { get; private set; }

    public bool IsUserActionSwipe { get; private set; }
}
