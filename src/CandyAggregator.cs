/// <summary>
/// Combines two bonuses into one. Two twists give a DoubleTwistCandy, two crosses give a
/// DoubleCrossCandy in the second cross's color, and a cross with a twist in either order gives a
/// CrossTwistCandy. Any other pair gives null.
/// </summary>
public static class CandyAggregator
    {
        public static ICandy AggregateCandies(ICandy first, ICandy second)
        {   
            if (first is TwistCandy && second is TwistCandy)
            {
                return new DoubleTwistCandy();
            }
            if (first is CrossCandy && second is CrossCandy)
            {
                return new DoubleCrossCandy((second as CrossCandy).Color);
            }
            if( first is CrossCandy && second is TwistCandy || first is TwistCandy && second is CrossCandy)
            {
                return new CrossTwistCandy();
            }
            return null;
        }
    }
