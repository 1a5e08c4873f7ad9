using System.Collections.Generic;

/// <summary>
/// One match found on the board.
/// </summary>
public interface ICombinationInfo
{
    CandyCombinations CombinationType { get; }
    List<Index2D> MatchIndexes { get; }
    CandyColors Color { get; }
}
