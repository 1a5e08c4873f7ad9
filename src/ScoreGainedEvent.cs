/// <summary>
/// Carries the new score total. Listeners use it as an absolute value, not as an increment.
/// </summary>
public class ScoreGainedEvent : IEvent
{
    public int NewValue;

    public ScoreGainedEvent(int newValue)
    {
        NewValue = newValue;
    }
}
