using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Sign-in, sync, mail and the daily bonus against the server stand-in.</summary>
public partial class RemoteTests
{
    /// <summary>Runs frames from start until RemoteService reports the server and the friends synced.</summary>
    private static void RunUntilSynced(Action start)
    {
        var synced = false;
        Action onSynced = () => synced = true;
        RemoteService.OnSycnhronized += onSynced;
        start();
        RunUntil(() => synced);
        RemoteService.OnSycnhronized -= onSynced;
    }

    /// <summary>Signs in with VK, as the game's sign-in button does, and waits for the first sync.</summary>
    private static void SignInAndSync()
    {
        RunUntilSynced(() => SocialNetwork.GetNetwork("vk").Autorize());
    }

    [Fact]
    public void SignInGetsTheKeyAndSyncsProgressThatComesBackOnAnotherDevice()
    {
        var db = GameDbController.Instance;
        db.AddMoney(300, false);
        db.AddToInventory(InventoryItems.BearBoosterId, 2, false);
        db.UpdateLevelInfo(new LevelInfo(1, 500, 3, true, false), false);
        db.UpdateLevelInfo(new LevelInfo(2, 0, 0, false, false), false);
        PlayerLifes.Lifes = 3;
        SignInAndSync();
        Assert.False(string.IsNullOrEmpty(RemoteService.ServerAuthTocken));
        Assert.Equal(3, PlayerLifes.Lifes);
        // The day's bonus comes after the sync.
        RunUntil(() => db.GetMoney() > 300 + Server.GameServer.SignInBonus);
        var money = db.GetMoney();

        // The next start: the VK session lasts, so VK is taken as the network and the start syncs.
        SocialNetwork.SetDefaultSocialNetwork(EmptySocialNetwork.EmptySocialNetworkId);
        RunUntilSynced(() => StartTests.StartGame(again: true));
        Assert.Equal("vk", SocialNetwork.CurrentNetworkId);

        // Another device, with nothing saved: signing in with VK there brings the progress back.
        SocialNetwork.SetDefaultSocialNetwork(EmptySocialNetwork.EmptySocialNetworkId);
        StartTests.StartGame();
        SignInAndSync();
        Assert.Equal(money, db.GetMoney());
        Assert.Equal(2, db.CountInInventory(InventoryItems.BearBoosterId));
        Assert.Equal(500, db.GetLevelInfo(1).Score);
        Assert.Equal(3, db.GetLevelInfo(1).StarsCount);
        Assert.Equal(2, db.GetLastUnlockedLevelIndex());
    }

    /// <summary>A touch on the active object of that name, and a frame.</summary>
    private static void Click(string name)
    {
        GameObject.Find(name).SendMessage("OnClick");
        UnityHost.Run(1);
    }

    [Fact]
    public void AfterAVkSignOutTheMainWindowsFacebookButtonSignsInGetsItsKeyAndSyncsAndTheSignInLasts()
    {
        FB.Friends.Add(new FBUser { Id = "2000", FirstName = "Bob", Picture = string.Empty, Installed = true });
        RunUntilSynced(() => Click("VK"));
        var vkKey = RemoteService.ServerAuthTocken;
        Click("SocialExit");
        Click("Yes");
        RunUntilSynced(() => Click("FB"));

        Assert.Equal("fb", SocialNetwork.CurrentNetworkId);
        Assert.False(string.IsNullOrEmpty(RemoteService.ServerAuthTocken));
        Assert.NotEqual(vkKey, RemoteService.ServerAuthTocken);
        Assert.Equal("Bob", GameDbController.Instance.GetFriendInfo("2000").FirstName);
        // Signed in, the connect button hides and the exit button shows, enabled.
        Assert.Null(GameObject.Find("FB"));
        Assert.True(GameObject.Find("SocialExit").GetComponent<UIButton>().isEnabled);

        SocialNetwork.SetDefaultSocialNetwork(EmptySocialNetwork.EmptySocialNetworkId);
        RunUntilSynced(() => StartTests.StartGame(again: true));
        Assert.Equal("fb", SocialNetwork.CurrentNetworkId);
    }

    [Fact]
    public void AFriendsLifeAndGiftArriveAsMailAreAcceptedAndTheRequestIsFlushed()
    {
        PlayerLifes.Lifes = 2;
        SignInAndSync();
        _server.PresentLife("200", VKSdk.TestUser.Id);
        _server.SendAward("200", VKSdk.TestUser.Id, InventoryItems.TwistBoosterId, 2);
        _server.RequestLife("200", VKSdk.TestUser.Id);
        Mail mail = null;
        MailService.GetMail(m => mail = m);
        RunUntil(() => mail != null);
        Assert.Equal(2, mail.Inbox.Count);

        MailService.AcceptInboxItem(mail.Inbox.Single(i => i.ItemType == MailItemType.Life));
        RunUntil(() => mail.Inbox.Count == 1);
        Assert.Equal(3, PlayerLifes.Lifes);
        MailService.AcceptAllInboxItems();
        RunUntil(() => mail.Inbox.Count == 0);
        Assert.Equal(2, GameDbController.Instance.CountInInventory(InventoryItems.TwistBoosterId));

        MailService.FlushRequest(mail.Requests.Single());
        RunUntil(() => mail.Requests.Count == 0);
        // Flushing the request gave the friend a life, so a second one today is refused.
        Assert.False(_server.PresentLife(VKSdk.TestUser.Id, "200"));
    }

    [Fact]
    public void TheDailyBonusIsFetchedAndAppliedOnce()
    {
        var money = Server.GameServer.SignInBonus + Server.GameServer.DailyBonuses[0].Value;
        SignInAndSync();
        RunUntil(() => GameDbController.Instance.GetMoney() == money);

        RunUntilSynced(() => SyncGameService.Instance.Synchronize());
        UnityHost.Run(5);
        Assert.Equal(money, GameDbController.Instance.GetMoney());
    }

    [Fact]
    public void ASyncFromAClientBelowTheServersMinimumVersionShowsTheRequiredUpdate()
    {
        _server.MinClientVersion = new Version(TrackedBundleVersion.current.version + ".1");

        SignInAndSync();
        RunUntil(() => UnityEngine.Object.FindObjectsOfType<UILabel>().Any(l => l.name == "Message"));

        Assert.Equal(Translator.Translate("checkMessageCritical"), UnityEngine.Object.FindObjectsOfType<UILabel>().Single(l => l.name == "Message").text);
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<UIButton>(), b => b.name == "No");
        Assert.True(PauseController.Paused);
    }
}
