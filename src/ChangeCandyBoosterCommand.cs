/// <summary>
/// Shows the Mixer booster (hammer changer) turning a candy into a new one.
/// </summary>
public class ChangeCandyBoosterCommand : ICommand
{
    public ChangeCandyBoosterCommand(Index2D candyIndex, ICandy newCandy)
    {
        CandyIndex = candyIndex;
        NewCandy = newCandy;
    }

    public Index2D CandyIndex { get; private set; }

    public ICandy NewCandy { get; private set; }
}
