/// <summary>
/// Shows the Manipulator booster on a cell.
/// </summary>
public class ApplyManipulatorBoosterCommand : ICommand
{
    public ApplyManipulatorBoosterCommand(Index2D index)
    {
        Index = index;
    }

    public Index2D Index { get; private set; }
}
