/// <summary>
/// Runs the booster-init tutorial with boosterName set to BoosterSimilarCandy.
/// </summary>
public class Tutor_13_1 : TutorBoosterInit
{
    protected override void Init()
    {
        boosterName = PartBooster.BoosterType.BoosterSimilarCandy.ToString();
        base.Init();
    }
}
