/// <summary>
/// The screens' sounds, played as the board's are (GameSoundsManager.Play).
/// </summary>
public static class GUISoundManager
{
    /// <summary>
    /// Each method here plays one named sound through GameSoundsManager.Play. Only the name differs
    /// between them.
    /// </summary>
    public static void PlayButtonClickEffect()
    {
        GameSoundsManager.Play("ButtonClick");
    }

    public static void PlayOpenWindowEffect()
    {
        GameSoundsManager.Play("OpenWindow");
    }

    public static void PlayFinishLevelEffect()
    {
        GameSoundsManager.Play("FinishLevel");
    }

    public static void PlayscorecardEffect()
    {
        GameSoundsManager.Play("Scorecard");
    }

    public static void PlayStarsScoreEffect()
    {
        GameSoundsManager.Play("StarsScore");
    }

    /// <summary>
    /// The name string is what reaches GameSoundsManager.Play, so it must match that sound's key
    /// exactly.
    /// </summary>
    public static void PlayGameLooseEffect()
    {
        GameSoundsManager.Play("GameLoose");
    }
}
