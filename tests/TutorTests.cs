/*
 * Each test starts a level in the Game scene and lets it run until the tutorial shows. It then
 * reads the tutor's message label, clicks its Ok and checks what changed: the next tutor step, the
 * touch state and whether the booster buttons are enabled. Messages are compared with the text
 * LanguageXmlReader holds for the tutor keys, not with literals.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The tutorials of the shipped levels, as Tutors.xml lays out their steps, in the "Game" scene.
/// </summary>
public class TutorTests
{
    /// <summary>Plays into the level: its task popup closes itself after a second, then the tutorial starts.</summary>
    private static void StartLevel(int level)
    {
        StartTests.StartLevel(level);
        UnityHost.Run(100);
    }

    private static string Message(GameObject tutor)
    {
        return tutor.transform.FindChild("Body/Message").GetComponent<UILabel>().text;
    }

    /// <summary>Clicks the Ok, which a user can only reach when it is shown.</summary>
    private static void ClickOk(GameObject tutor)
    {
        var ok = tutor.transform.FindChild("Body/Ok").gameObject;
        // The assert keeps a test from passing by clicking an Ok that a user could not see.
        Assert.True(ok.activeInHierarchy);
        ok.SendMessage("OnClick");
        UnityHost.Run(2);
    }

    private static bool BoostersEnabled()
    {
        // All is true when no PartBooster exists, so a scene without boosters reads as enabled.
        return Object.FindObjectsOfType<PartBooster>().All(b => b.GetComponent<UIButton>().isEnabled);
    }

    [Fact]
    public void Level9ShowsItsBoosterIntroductionThenItsCompletionThenUnlocksTheBoosters()
    {
        StartLevel(9);
        var intro = GameObject.Find("BoosterSingleCandyLowQuality");
        Assert.Equal(LanguageXmlReader.Instance.Data["tutor_9_1"], Message(intro));
        Assert.False(BoostersEnabled());

        ClickOk(intro);
        var complete = GameObject.Find("BoosterSingleCandyLowQualityComplete");
        Assert.False(intro.activeSelf);
        Assert.Equal(LanguageXmlReader.Instance.Data["tutor_9_2"], Message(complete));
        Assert.False(BoostersEnabled());

        ClickOk(complete);
        Assert.False(complete.activeSelf);
        Assert.False(TutorManager.Instance.IsTutorShow);
        Assert.True(BoostersEnabled());
    }

    [Fact]
    public void Level20HighlightsTheFruitsColumnUntilOk()
    {
        StartLevel(20);
        var column = -1;
        // Each cell holding a FruitCandyView overwrites column with its x, so column ends as the
        // last fruit's column, or stays -1 if there is none.
        Object.FindObjectOfType<CandyFieldView>().CandyViews.ForEach((x, y, view) => column = view is FruitCandyView ? x : column);
        var tutor = GameObject.Find("TutorMessage");
        Assert.Equal(LanguageXmlReader.Instance.Data["tutor_20_1"], Message(tutor));
        // Expects exactly the nine cells (column, 0) to (column, 8), in that order, as the
        // highlighted candies.
        Assert.Equal(Enumerable.Range(0, 9).Select(y => new Index2D(column, y)), TutorManager.Instance.Data.Candies);
        Assert.Equal(9, tutor.GetComponentsInChildren<tk2dUIMask>().Length);
        Assert.Equal(TouchControl.StateType.Tutor, TouchControl.Instance.State);

        ClickOk(tutor);
        Assert.False(tutor.activeSelf);
        Assert.Equal(TouchControl.StateType.Default, TouchControl.Instance.State);
        Assert.True(BoostersEnabled());
    }
}
