/// <summary>
/// Uses the TutorMessage prefab and registers its popup as pausable.
/// </summary>
public class Tutor_27_1 : TutorMessage
{
    protected override void Init()
    {
        Name = "TutorMessage";
        base.Init();
    }

    protected override bool IsPausable
    {
        get { return true; }
    }
}
