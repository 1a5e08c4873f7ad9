/// <summary>
/// Shows a crystal recolouring a neighbouring candy.
/// </summary>
public class ChangeCandyColorCommand : ICommand
{
    public ChangeCandyColorCommand(Index2D changerIndex, Index2D candyIndex, ICandy newCandy)
    {
        CandyIndex = candyIndex;
        ChangerIndex = changerIndex;
        NewCandy = newCandy;
    }

    public Index2D CandyIndex { get; private set; }

    public Index2D ChangerIndex { get; private set; }

    public ICandy NewCandy { get; private set; }
}
