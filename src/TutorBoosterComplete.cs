/// <summary>
/// The tutor shown once a booster has been used: its body is the prefab
/// Tutors/&lt;boosterName&gt;Complete, so the subclass sets boosterName before base.Init.
/// </summary>
public class TutorBoosterComplete : TutorMessage
{
    protected string boosterName;

    protected override void Init()
    {
        Name = boosterName + "Complete";
        base.Init();
    }
}
