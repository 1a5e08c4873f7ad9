using UnityEngine;

/// <summary>
/// The rating prompt after a won level, once level 15 is passed and until the player rates the
/// game: variant 0 asks after every win, variant 1 only once.
/// </summary>
public class RatingABTest : BaseABTest
{
    private const string IsStartedKey = "RatingIsStarted";
    private const string IsSetKey = "RatingIsSet";
    private const string ShowCountKey = "RatingShowCount";

    public static bool IsStarted
    {
        get { return PlayerPrefs.GetInt(IsStartedKey, 0) == 1; }
        set { SetFlag(IsStartedKey, value); }
    }

    /// <summary>
    /// True once the player chose to rate the game.
    /// </summary>
    public static bool IsSet
    {
        get { return PlayerPrefs.GetInt(IsSetKey, 0) == 1; }
        set { SetFlag(IsSetKey, value); }
    }

    public static int ShowCount
    {
        get { return PlayerPrefs.GetInt(ShowCountKey, 0); }
    }

    public static int ABIndex
    {
        get { return new RatingABTest().CaseIndex; }
    }

    /// <summary>
    /// Shows the rating popup when it is due; false when it is not shown.
    /// </summary>
    public bool Show()
    {
        if (!IsStarted || IsSet || (CaseIndex == 1 && ShowCount > 0))
            return false;

        PlayerPrefs.SetInt(ShowCountKey, ShowCount + 1);
        PlayerPrefs.Save();
        WindowManager.Instance.ShowWidget<PopupRating>();
        return true;
    }

    private static void SetFlag(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        PlayerPrefs.Save();
    }

    public override int VariantsCount
    {
        get { return 2; }
    }

    public override string Name
    {
        get { return "RatingABTest"; }
    }
}
