/// <summary>
/// The "Neutral" colour policy.
/// </summary>
public class NeytralColorGenerationPolicy : IColorGenerationPolicy
{
    public string Name
    {
        get { return "Neutral"; }
    }

    public float SameColorWeight
    {
        get { return 1f; }
    }
}
