/// <summary>
/// Event carrying a score amount, set at construction and read-only afterwards.
/// </summary>
public class AddScoresEvent : IEvent
{
    public AddScoresEvent(int scores)
    {
        Scores = scores;
    }

    public int Scores { get; private set; }
}
