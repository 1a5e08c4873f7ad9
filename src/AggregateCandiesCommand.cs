/// <summary>
/// Brings two swapped specials together before their combined blast.
/// </summary>
public class AggregateCandiesCommand : ICommand
{
    public AggregateCandiesCommand(Index2D firstIndex, Index2D secondIndex)
    {
        FirstIndex = firstIndex;
        SecondIndex = secondIndex;
    }

    public Index2D FirstIndex { get; private set; }

    public Index2D SecondIndex { get; private set; }
}
