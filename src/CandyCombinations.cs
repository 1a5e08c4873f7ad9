/// <summary>
/// The shape of a match: a line of 3, 4 or 5, or two crossing lines (MatchCross5 when one of
/// them is 5 long).
/// </summary>
public enum CandyCombinations
{
    NotMatch,
    Match3,
    Match4,
    Match5,
    MatchCross,
    MatchCross5
}
