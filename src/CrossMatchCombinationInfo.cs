/*
 * Merges two straight matches that share a cell into one cross-shaped match. The constructor
 * copies every cell of the first match, then adds each cell of the second that is not already
 * present and remembers the shared cell as the cross point. The colour comes from the first match,
 * and the type becomes MatchCross5 when either part was a five-cell line.
 */
using System;
using System.Collections.Generic;

public class CrossMatchCombinationInfo : ICombinationInfo
{
    private CandyColors _color;
    private Index2D _crossIndex ;
    private bool _isMatch5Cross;

    private List<Index2D> _matchIndexes = new List<Index2D>();

    public CrossMatchCombinationInfo(LinearMatchCombinationInfo combination1, LinearMatchCombinationInfo combination2)
    {
        _color = combination1.Color;
        _isMatch5Cross = combination1.CombinationType == CandyCombinations.Match5 ||
                         combination2.CombinationType == CandyCombinations.Match5;
        _matchIndexes.AddRange(combination1.MatchIndexes);
        foreach (var index2D in combination2.MatchIndexes)
        {
            // A cell found in both lines is the crossing and is not added twice; if several cells
            // are shared the last one wins, and if none is, CrossIndex keeps its default value.
            if (_matchIndexes.Contains(index2D))
            {
                _crossIndex = index2D;
            }
            else
            {
                _matchIndexes.Add(index2D);
            }
        }
    }

    public CandyCombinations CombinationType
    {
        get { return _isMatch5Cross ? CandyCombinations.MatchCross5 : CandyCombinations.MatchCross; }
    }

    public Index2D CrossIndex
    {
        get { return _crossIndex; }
    }

    public List<Index2D> MatchIndexes
    {
        get { return _matchIndexes; }
    }

    public CandyColors Color
    {
        get { return _color; }
    }

    public override string ToString()
    {
        return "Match Cross color = " + Color + " length = " + MatchIndexes.Count + " cross = " + CrossIndex;
    }
}
