/// <summary>
/// Shows a candy leaving the board.
/// </summary>
public class MoveOutCandyCommand : ICommand
{
    public MoveOutCandyCommand(Index2D candyIndex, float timeout)
    {
        CandyIndex = candyIndex;
        Timeout = timeout;
    }

    public Index2D CandyIndex { get; private set; }

    public float Timeout { get; private set; }
}
