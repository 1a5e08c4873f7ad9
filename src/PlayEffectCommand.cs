/// <summary>
/// Shows a special's blast effect at a cell. The twist's line blows go by two names:
/// TwistHorisontalBlow and TwistVerticalBlow are HorisontalBlow and VerticalBlow.
/// </summary>
public class PlayEffectCommand : ICommand
{
    public enum Effects
    {
        HorisontalBlow,
        VerticalBlow,
        CrossBlow,
        DoubleCrossBlow,
        DoubleTwistBlow,
        CrossTwistBlow,
        TwistHorisontalBlow = HorisontalBlow,
        TwistVerticalBlow = VerticalBlow
    }

    public PlayEffectCommand(Effects effect, Index2D fieldIndex)
    {
        EffectToPlay = effect;
        FieldIndex = fieldIndex;
    }

    public Effects EffectToPlay { get; private set; }

    public Index2D FieldIndex { get; private set; }

    public float Timeout { get; set; }
}
