/// <summary>
/// The points for each thing that happens on the board, and the running score.
/// </summary>
public interface IScoreActionsHub
{
    int Score { get; }
    void ResetScoreMultiplier();
    int OnCandiesMatched(ICombinationInfo match);
    int OnCandyRemovedFromSpecial();
    int FinishTwistFreeCellsBonus(int cellsCount, int totalWinTwists);
    int OnBowRemoved();
    int OnFruitCollected();
    int OnCellRemoved(ICell cell);
    int OnBonusTwistCreated();
}
