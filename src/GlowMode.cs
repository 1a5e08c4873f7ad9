/// <summary>
/// How a candy view's glow is shown.
/// </summary>
public enum GlowMode
{
    Show
}
