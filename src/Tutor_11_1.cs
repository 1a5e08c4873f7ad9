/// <summary>
/// Runs the booster-init tutorial with boosterName set to BoosterSingleCandy.
/// </summary>
public class Tutor_11_1 : TutorBoosterInit
{
    protected override void Init()
    {
        boosterName = PartBooster.BoosterType.BoosterSingleCandy.ToString();
        base.Init();
    }
}
