using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The widget framework through a real popup, PopupExit, whose body the test builds as its prefab
/// would: a label and a button per name the code looks up.
/// </summary>
public class WidgetTests
{
    private static bool _confirmed;

    private static void ShowExitPopup()
    {
        StartTests.StartGame();
        var body = new GameObject("PopupExit");
        foreach (var name in new[] { "Message", "Yes", "No" })
        {
            var child = new GameObject(name);
            child.transform.parent = body.transform;
            child.AddComponent<UILabel>();
            child.AddComponent<UIButton>();
        }
        UnityHost.AddPrefab("Prefabs/GUI/PopupExit", body);
        _confirmed = false;
        PopupExit.Show(ConfirmType.Replay, () => _confirmed = true);
    }

    [Fact]
    public void PopupPausesTheGameWhileShownAndItsButtonReachesOnClick()
    {
        ShowExitPopup();
        Assert.True(PauseController.Paused);
        Assert.Equal(Translator.Translate("exitMessageReplay"), Object.FindObjectsOfType<UILabel>().Single(l => l.name == "Message").text);

        Object.FindObjectsOfType<UIButton>().Single(b => b.name == "Yes").SendMessage("OnClick");

        Assert.True(_confirmed);
        Assert.False(PauseController.Paused);
        Assert.Empty(Object.FindObjectsOfType<UIButton>());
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
}
