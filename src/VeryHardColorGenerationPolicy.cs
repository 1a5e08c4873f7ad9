/// <summary>
/// The "VeryHard" colour policy.
/// </summary>
public class VeryHardColorGenerationPolicy : IColorGenerationPolicy
{
    public string Name
    {
        get { return "VeryHard"; }
    }

    public float SameColorWeight
    {
        get { return 0.25f; }
    }
}
