/// <summary>
/// Runs the booster-init tutorial with boosterName set to BoosterSingleCandyLowQuality.
/// </summary>
public class Tutor_9_1 : TutorBoosterInit
{
    protected override void Init()
    {
        boosterName = PartBooster.BoosterType.BoosterSingleCandyLowQuality.ToString();
        base.Init();
    }
}
