/// <summary>
/// Picks the colour policy for a level; MasterPolicy (set from the debug console) overrides it.
/// </summary>
public static class ColorGenerationPolicyFactory
{
    public static IColorGenerationPolicy MasterPolicy { get; set; }

    public static IColorGenerationPolicy GetPolicy(int level)
    {
        return MasterPolicy ?? new NeytralColorGenerationPolicy();
    }
}
