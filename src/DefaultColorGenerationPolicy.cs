/// <summary>
/// The "Hard" colour policy.
/// </summary>
public class DefaultColorGenerationPolicy : IColorGenerationPolicy
{
    public string Name
    {
        get { return "Hard"; }
    }

    public float SameColorWeight
    {
        get { return 0.5f; }
    }
}
