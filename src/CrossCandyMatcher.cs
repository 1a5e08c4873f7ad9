/// <summary>
/// matcher for CrossCandy
/// </summary>
public class CrossCandyMatcher : BaseCrossCandyMatcher
{
    public override SpecialCandyMatchInfo OnCandyMatched(ICandy candy, Index2D candyIndex, ICandyField field)
    {
        // Radius 1 sweeps the 3x3 square around the bonus, clamped at the board edge, and plays
        // the CrossBlow effect.
        return BaseCrossCandyMatcher.ProcessCrossActivation(candy, candyIndex, field, 1, 
           new PlayEffectCommand(PlayEffectCommand.Effects.CrossBlow, candyIndex));
    }
}
