/// <summary>
/// Shows a special's blast effect at a cell.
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
        TwistHorisontalBlow,
        TwistVerticalBlow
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
