/// <summary>
/// Carries the finished level's score and star count.
/// </summary>
public class LevelFinishedEvent : IEvent
{
    public int Score;
    public int Stars;
    
    public LevelFinishedEvent(int score, int stars)
    {
        Score = score;
        Stars = stars;
    }
}
