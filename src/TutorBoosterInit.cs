/// <summary>
/// A tutor that introduces a booster: its body is the prefab Tutors/&lt;boosterName&gt;, so the
/// subclass sets boosterName before base.Init.
/// </summary>
public class TutorBoosterInit : TutorMessage
{
    protected string boosterName;

    protected override void Init()
    {
        Name = boosterName;
        base.Init();
    }
}
