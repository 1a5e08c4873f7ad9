/// <summary>
/// Shows the end of the level, won or lost, with its score.
/// </summary>
public class EndGameCommand : ICommand
{
    public EndGameCommand(LevelStats levelStats, int totalScore = 0)
    {
        LevelStats = levelStats;
        TotalScore = totalScore;
        IsWin = levelStats.GameStatus == GameState.Win;
    }

    public LevelStats LevelStats { get; private set; }

    public int TotalScore { get; private set; }

    /// <summary>
    /// Whether the level was won when the command was made.
    /// </summary>
    public bool IsWin { get; private set; }
}
