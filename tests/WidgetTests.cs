/*
 * Tests drive popups and the main window as a user would, by sending OnClick to named objects and
 * advancing frames with UnityHost.Run. They then check the pause state, the loaded scene, labels
 * and row counts. PopupExit's confirm callback sets the static _confirmed flag, which
 * ShowExitPopup clears after a fresh start so that each test sees only its own confirmation.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The widget framework through a real popup, PopupExit, built from its shipped prefab.
/// </summary>
public class WidgetTests
{
    private static bool _confirmed;

    private static void ShowExitPopup()
    {
        StartTests.StartGame();
        // The flag is cleared only after StartGame, so a true left by an earlier test cannot carry
        // into this one.
        _confirmed = false;
        PopupExit.Show(ConfirmType.Replay, () => _confirmed = true);
    }

    [Fact]
    public void PopupPausesTheGameWhileShownAndItsButtonReachesOnClick()
    {
        ShowExitPopup();
        Assert.True(PauseController.Paused);
        Assert.Equal(Translator.Translate("exitMessageReplay"), Object.FindObjectsOfType<UILabel>().Single(l => l.name == "Message").text);

        // Single throws if the scene holds no Yes button or more than one, so a stray second popup
        // fails the test.
        Object.FindObjectsOfType<UIButton>().Single(b => b.name == "Yes").SendMessage("OnClick");

        Assert.True(_confirmed);
        Assert.False(PauseController.Paused);
        Assert.Null(GameObject.Find("PopupExit"));
    }

    [Fact]
    public void BackKeyClosesTheTopPopupWithoutConfirming()
    {
        ShowExitPopup();
        UnityHost.PressKey(KeyCode.Escape);
        UnityHost.Run(1);

        Assert.False(_confirmed);
        Assert.False(PauseController.Paused);
    }

    [Fact]
    public void MainWindowMapTargetsAndPlayLoadTheLevel()
    {
        StartTests.StartGame();
        // Level 2 is open, so the first Play goes to the map and not straight into level 1.
        GameDbController.Instance.UpdateLevelInfo(new LevelInfo(2, 0, 0, true, false, 0), false);
        UnityHost.Run(1);
        // The first Play opens the map, Level_1 picks level 1, and the second Play loads the Game
        // scene; each click gets one frame to act.
        foreach (var name in new[] { "Play", "Level_1", "Play" })
        {
            GameObject.Find(name).SendMessage("OnClick");
            UnityHost.Run(1);
        }

        Assert.Equal(GUIStarter.GameSceneName, Application.loadedLevelName);
        Assert.Equal(1, GameplaySettings.LastPlayedLevel);
    }

    [Fact]
    public void AnOfferBoughtAfterTheMainWindowsSceneEndedReachesNoDestroyedWindow()
    {
        StartTests.StartGame();
        UnityHost.Run(1);
        UnityHost.LoadScene(GUIStarter.GameSceneName);
        UnityHost.Run(1);

        // There is no assert: the test passes as long as publishing the event after the scene
        // change throws nothing.
        EventsBus.Publish(new BuyOfferEvent());
    }

    [Fact]
    public void AReplayOfALevelNotPlayedBeforeShowsItsTargetsWithNoStars()
    {
        StartTests.StartLevel(2);
        UnityHost.Run(60);
        foreach (var name in new[] { "Pause", "Replay", "Yes" })
        {
            GameObject.Find(name).SendMessage("OnClick");
            UnityHost.Run(30);
        }

        var targets = GameObject.Find("PopupTargets").transform.FindChild("Body");
        Assert.EndsWith(" 2", targets.FindChild("LevelName").GetComponent<UILabel>().text);
        Assert.All(targets.GetComponentsInChildren<PartBonus>(), b => Assert.NotNull(b.Id));
        // No star toggle under Background may be on, since level 2 was never played.
        Assert.DoesNotContain(targets.FindChild("Background").GetComponentsInChildren<UIToggle>(), t => t.value);
    }

    [Fact]
    public void BackFromALevelTheMapShowsTheLivesAndTheirTimerAndTheirButtonOpensPopupLifes()
    {
        StartTests.StartLevel(1);
        UnityHost.Run(1);
        UnityHost.LoadScene(GUIStarter.StartSceneName);
        UnityHost.Run(1);

        // After one level start the map must show 4 lives, and the timer must read 29 minutes and
        // two-digit seconds.
        Assert.Equal("4", GameObject.Find("AmountLifes").GetComponent<UILabel>().text);
        Assert.Matches("^29:[0-5][0-9]$", GameObject.Find("TimeLifes").GetComponent<UILabel>().text);
        GameObject.Find("Lifes").SendMessage("OnClick");
        Assert.NotNull(GameObject.Find("PopupLifes"));
    }

    [Fact]
    public void MailThatOutgrowsTheRowsItWasShownWithGetsARowForEachItem()
    {
        StartTests.StartGame();
        var mail = new Mail();
        MailService.ActualMail = mail;
        // The second pass adds requests 6 to 19 to the same mail, so the popup, shown again, must
        // build rows beyond the 6 it had before.
        foreach (var count in new[] { 6, 20 })
        {
            while (mail.Requests.Count < count)
            {
                mail.Requests.Add(new MailRequest(mail.Requests.Count.ToString(), 0, 1));
            }
            WindowManager.Instance.ShowWidget<PopupMail>();
            Assert.Equal(count, Object.FindObjectsOfType<PartMail>().Length);
            WindowManager.Instance.HideWidget<PopupMail>();
        }
    }
}
