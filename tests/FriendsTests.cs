using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Two users who are each other's friends, from the VK stand-in's users file, through the server stand-in.</summary>
public partial class RemoteTests
{
    /// <summary>Signs in with VK as the first of the users (a line each: an id and a name), the rest their friends.</summary>
    private static void SignInAs(params string[] users)
    {
        File.WriteAllLines(Path.Combine(Application.persistentDataPath, "VKUsers.txt"), users);
        SignInAndSync();
    }

    [Fact]
    public void AFriendsWinShowsOnTheMapAndTheHeartOnTheirRecordSendsThemALifeByMail()
    {
        GameDbController.Instance.UpdateLevelInfo(new LevelInfo(1, 5700, 3, true, false), false);
        SignInAs("101 Bob", "100 Ann");

        // User 100 on another device, with level 2 open, so that Play goes to the map.
        StartTests.StartGame();
        GameDbController.Instance.UpdateLevelInfo(new LevelInfo(2, 0, 0, false, false), false);
        SignInAs("100 Ann", "101 Bob");
        Click("Play");
        UnityHost.Run(1);
        Assert.True(GameObject.Find("Level_1").transform.FindChild("Avatar").gameObject.activeSelf);
        Click("Level_1");
        var record = Object.FindObjectsOfType<PartRecord>().Single(r => r.GetComponentsInChildren<UILabel>().Any(l => l.text == "Bob"));
        record.SendMessage("OnClick");
        UnityHost.Run(1);

        // User 101 on a third device: the life is in the mail.
        StartTests.StartGame();
        PlayerLifes.Lifes = 2;
        SignInAs("101 Bob", "100 Ann");
        Mail mail = null;
        MailService.GetMail(m => mail = m);
        RunUntil(() => mail != null);
        MailService.AcceptInboxItem(mail.Inbox.Single(i => i.ItemType == MailItemType.Life && i.UserId == "100"));
        RunUntil(() => PlayerLifes.Lifes == 3);
    }
}
