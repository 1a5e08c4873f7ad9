/// <summary>
/// What a matched (special) piece does to the board.
/// </summary>
public interface ICandyMatcher
{
    SpecialCandyMatchInfo OnCandyMatched(ICandy candy, Index2D candyIndex, ICandyField field);
}
