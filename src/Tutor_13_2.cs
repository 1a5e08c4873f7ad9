/// <summary>
/// Runs the booster-complete tutorial with boosterName set to BoosterSimilarCandy.
/// </summary>
public class Tutor_13_2 : TutorBoosterComplete
{
    protected override void Init()
    {
        boosterName = PartBooster.BoosterType.BoosterSimilarCandy.ToString();
        base.Init();
    }
}
