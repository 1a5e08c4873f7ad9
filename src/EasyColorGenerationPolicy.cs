/// <summary>
/// The "Easy" colour policy.
/// </summary>
public class EasyColorGenerationPolicy : IColorGenerationPolicy
{
    public string Name
    {
        get { return "Easy"; }
    }

    public float SameColorWeight
    {
        get { return 2f; }
    }
}
