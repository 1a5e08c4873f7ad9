/// <summary>
/// Shows a bomb's timer after a move.
/// </summary>
public class UpdateBombTimerCommand : ICommand
{
    public UpdateBombTimerCommand(Index2D bombIndex, int timerValue)
    {
        BombIndex = bombIndex;
        TimerValue = timerValue;
    }

    public Index2D BombIndex { get; private set; }

    public int TimerValue { get; private set; }
}
