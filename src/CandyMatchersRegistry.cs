/*
 * Maps each bonus type to one shared matcher that resolves its activation; the table is filled
 * once, in the static constructor.
 */
using System.Collections.Generic;

/// <summary>
/// matching dictionary
/// </summary>
public static class CandyMatchersRegistry
{
    private static readonly Dictionary<System.Type, ICandyMatcher> _candyMatchers;

    static CandyMatchersRegistry()
    {
        _candyMatchers = new Dictionary<System.Type, ICandyMatcher>();
        _candyMatchers.Add(typeof(TwistCandy), new TwistCandyMatcher());
        _candyMatchers.Add(typeof(CrossCandy), new CrossCandyMatcher());
        _candyMatchers.Add(typeof(JockerCandy), new JockerCandyMatcher());
        _candyMatchers.Add(typeof(DoubleTwistCandy), new DoubleTwistCandyMatcher());
        _candyMatchers.Add(typeof(DoubleCrossCandy), new DoubleCrossCandyMatcher());
        _candyMatchers.Add(typeof(CrossTwistCandy), new CrossTwistCandyMatcher());
    }
	
	public static ICandyMatcher GetCandyMatcher(ICandy candy)
    {
        // Lookup uses the exact runtime type, so a subclass such as DoubleCrossCandy needs its own
        // entry, and an unregistered type such as OrdynaryCandy yields null.
        return _candyMatchers.ContainsKey(candy.GetType()) ? _candyMatchers[candy.GetType()] : null;
    }
}
