/// <summary>
/// Shows the Manipulator booster (hammer) hitting a cell.
/// </summary>
public class RemoveCandyBoosterCommand : ICommand
{
    public RemoveCandyBoosterCommand(Index2D index)
    {
        Index = index;
    }

    public Index2D Index { get; private set; }
}
