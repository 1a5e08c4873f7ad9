/*
 * Collects the cells of one straight run of same-coloured candies, in the order AddIndex is
 * called, and grades the run by its length; the colour and row-or-column direction are fixed at
 * construction.
 */
using System.Collections.Generic;

public class LinearMatchCombinationInfo : ICombinationInfo
{
    private CandyColors _color;
    private Disposition _combinationDisposition;
    private List<Index2D> _matchIndexes = new List<Index2D>();

    public LinearMatchCombinationInfo(CandyColors color, Disposition combinationDisposition)
    {
        _color = color;
        _combinationDisposition = combinationDisposition;
    }

    public void AddIndex(Index2D index)
    {
        _matchIndexes.Add(index);
    }

    public CandyColors Color
    {
        get { return _color; }
    }

    public List<Index2D> MatchIndexes
    {
        get { return _matchIndexes; }
    }

    public Disposition CombinationDisposition
    {
        get { return _combinationDisposition; }
    }

    public CandyCombinations CombinationType
    {
        get
        {
            // Length decides the type: up to 2 cells is no match, 3, 4 and 5 map to their own
            // types, and any longer run, for example 7 cells, still counts as Match5.
            switch (_matchIndexes.Count)
            {
                case 0:
                case 1:
                case 2:
                    return CandyCombinations.NotMatch;
                case 3:
                    return CandyCombinations.Match3;
                case 4:
                    return CandyCombinations.Match4;
                case 5:
                    return CandyCombinations.Match5;
                default:
                    return CandyCombinations.Match5;
            }
        }
    }

    public override string ToString()
    {
        // Reads the first and last added index, so at least one index must have been added before
        // this is called.
        return "Match " + CombinationDisposition  + " color = " + Color + " length = " + MatchIndexes.Count + " start = " + MatchIndexes[0] + " end = " + MatchIndexes[MatchIndexes.Count-1];
    }
}
