/// <summary>
/// Published when a game ends. IsWin is true when no argument is given.
/// </summary>
public class GameEndedEvent : IEvent
{
    public bool IsWin; 

    public GameEndedEvent(bool isWin = true)
    {
        IsWin = isWin;
    }
}
