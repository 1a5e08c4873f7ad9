/// <summary>
/// Runs the booster-complete tutorial with boosterName set to BoosterSingleCandyLowQuality.
/// </summary>
public class Tutor_9_2 : TutorBoosterComplete
{
    protected override void Init()
    {
        boosterName = PartBooster.BoosterType.BoosterSingleCandyLowQuality.ToString();
        base.Init();
    }
}
