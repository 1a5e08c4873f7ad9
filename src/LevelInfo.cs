/// <summary>
/// The player's result on one level, as the database keeps it.
/// </summary>
public class LevelInfo
{
    public LevelInfo(int levelId, int score, int starsCount, bool isPassed = false, bool isBonus = false, int looseCount = 0)
    {
        LevelId = levelId;
        Score = score;
        StarsCount = starsCount;
        IsPassed = isPassed;
        IsBonus = isBonus;
        LooseCount = looseCount;
    }

    public int LevelId { get; private set; }

    public int Score { get; private set; }

    public int StarsCount { get; private set; }

    public bool IsPassed { get; private set; }

    public bool IsBonus { get; private set; }

    public int LooseCount { get; private set; }
}
