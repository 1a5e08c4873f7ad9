/// <summary>
/// matcher for DoubleCrossCandyMatcher
/// </summary>
public class DoubleCrossCandyMatcher : BaseCrossCandyMatcher
{
    public override SpecialCandyMatchInfo OnCandyMatched(ICandy candy, Index2D candyIndex, ICandyField field)
    {
        // Radius 2 sweeps a 5x5 square around the bonus, clamped to the board, and plays the
        // DoubleCrossBlow effect.
        return BaseCrossCandyMatcher.ProcessCrossActivation(candy, candyIndex, field, 2, 
           new PlayEffectCommand(PlayEffectCommand.Effects.DoubleCrossBlow, candyIndex));
    }
}
