/// <summary>
/// Keeps the running score. Every scoring method adds its points through the Score setter, which
/// logs each new total at debug level, and returns the points it added. OnCandiesMatched multiplies
/// a match's base value by a multiplier that rises by one after each match until
/// ResetScoreMultiplier is called, so three Match3 matches in a row earn 1, 2 and 3 times
/// Match3Score. Combination types outside the switch score 0 but still raise the multiplier.
/// FinishTwistFreeCellsBonus gives 100 per cell per win twist, so 4 cells and 2 twists give 800.
/// </summary>
public class ScoreActionsHub : IScoreActionsHub
{
    private int _score;

    private int _scoreMultiplier = 1;


    public int Score
    {
        get { return _score; }
        private set
        {
            _score = value;

            DebugUtils.Log ("Score : " + value, DebugLevel.Debug);
        }
    }

    public void ResetScoreMultiplier()
    {
        _scoreMultiplier = 1;
    }

    public int OnCandiesMatched(ICombinationInfo match)
    {
        int score = 0;

        switch (match.CombinationType)
        {
            case CandyCombinations.Match3:
                score += Scores.Match3Score;
                break;
            case CandyCombinations.Match4:
                score += Scores.Match4Score;
                break;
            case CandyCombinations.Match5:
            case CandyCombinations.MatchCross5:
                score += Scores.Match5Score;
                break;
            case CandyCombinations.MatchCross:
                score += Scores.MatchCrossScore;
                break;
        }

        score *= _scoreMultiplier++;

        Score += score;
        return score;
    }

    public int OnCandyRemovedFromSpecial()
    {
        Score += Scores.RemoveWithSpecialCandy;
        return Scores.RemoveWithSpecialCandy;
    }

    public int FinishTwistFreeCellsBonus(int cellsCount, int totalWinTwists)
    {
        int score = 100 * cellsCount * totalWinTwists;
        Score += score;
        return score;
    }

    public int OnBowRemoved()
    {
        int score = Scores.BowRemoved;
        Score += score;

        return score;
    }

    public int OnFruitCollected()
    {
        Score += Scores.FruitCollected;
        return Scores.FruitCollected;
    }

    public int OnCellRemoved(ICell cell)
    {
        var score = Scores.GetScoreForCell(cell);
        Score += score;
        return score;
    }

    public int OnBonusTwistCreated()
    {
        Score += Scores.EndGameBonusTwist;
        return Scores.EndGameBonusTwist;
    }
}
