/// <summary>
/// Tells listeners whether the game timer should be paused or resumed.
/// </summary>
public class PauseGameTimerEvent : IEvent
{
    public bool IsPaused;

    public PauseGameTimerEvent(bool isPaused)
    {
        IsPaused = isPaused;
    }
}
