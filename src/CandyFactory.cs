/*
 * Turns a large match into the bonus it earns and picks the board index where that bonus appears.
 * Both methods switch on the combination type. The Match4 position favors the matched cell with
 * the highest ChangeStateIndex, with ties broken at random.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// class for auto-create new candies from old ones
/// </summary>
public static class CandyFactory {
    /// <summary>
    /// create new bonus from big match
    /// </summary>
    public static ICandy CreateCandyFromMatch(ICombinationInfo match) {
        // Match4 gives a twist, Match5 and MatchCross5 a JockerCandy, and MatchCross a cross of
        // the match color; anything else, such as Match3, returns null.
        switch (match.CombinationType) {
            case CandyCombinations.Match4:
                return CreateTwistCandy(match);
            case CandyCombinations.Match5:
            case CandyCombinations.MatchCross5:
                return new JockerCandy();
            case CandyCombinations.MatchCross:
                return new CrossCandy(match.Color);
        }
        return null;
    }

    /// <summary>
    /// get a position for bonus in new grid
    /// </summary>
    /// <returns></returns>
    public static Index2D GetCenterPositionFromMatch(ICandyField field, ICombinationInfo match) {
        switch (match.CombinationType) {
            case CandyCombinations.Match4:
                return FindIndexWithLatestChanges(field, match.MatchIndexes);
            case CandyCombinations.Match3:
                // Middle of the index list: 3 indexes give element 1, and 5 give element 2.
                return match.MatchIndexes[match.MatchIndexes.Count/2];
            case CandyCombinations.Match5:
            case CandyCombinations.MatchCross5:
                // A five-candy cross match is placed on its crossing point, a straight one on its
                // middle.
                if (match is CrossMatchCombinationInfo) return (match as CrossMatchCombinationInfo).CrossIndex;
                return match.MatchIndexes[match.MatchIndexes.Count / 2];
            case CandyCombinations.MatchCross:
                // Precondition: a MatchCross match must be a CrossMatchCombinationInfo.
                return (match as CrossMatchCombinationInfo).CrossIndex;
        }
        return new Index2D();
    }

    /// <summary>
    /// Keeps every index that shares the highest ChangeStateIndex and picks one at random; e.g.
    /// stamps 3, 5, 5, 2 leave the second and third indexes as candidates. Starting from 0 lets
    /// all-zero stamps still qualify.
    /// </summary>
    private static Index2D FindIndexWithLatestChanges(ICandyField field, List<Index2D> indexes) {
        int latestStateNumber = 0;
        List<Index2D> latestStateIndexes = new List<Index2D>();
        indexes.ForEach(index => {
            var stateNumber = field.Cells.GetItem(index).ChangeStateIndex;
            if (stateNumber > latestStateNumber) {
                latestStateIndexes.Clear();
                latestStateNumber = stateNumber;
            }
            if (stateNumber == latestStateNumber)
                latestStateIndexes.Add(index);
        });
        // Random.Range with integers excludes its upper bound, so the pick stays inside the list.
        var randomIndex = Random.Range(0, latestStateIndexes.Count);
        return latestStateIndexes[randomIndex];
    }

    /// <summary>
    /// The bonus line runs across the match: a horizontal match yields a vertical twist, and any
    /// other disposition yields a horizontal one. The match must be a LinearMatchCombinationInfo.
    /// </summary>
    private static ICandy CreateTwistCandy(ICombinationInfo match) {
        var disposition = (match as LinearMatchCombinationInfo).CombinationDisposition;
        var dispotionForBonus = (disposition == Disposition.Horisontal) ? Disposition.Vertical : Disposition.Horisontal;

        return new TwistCandy(match.Color, dispotionForBonus);
    }
}
