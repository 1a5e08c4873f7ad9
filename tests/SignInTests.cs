using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A kept sign-in, the awards stored for later and a change of user, against the server stand-in.</summary>
public partial class RemoteTests
{
    private static readonly int SignInMoney = Server.GameServer.SignInBonus + Server.GameServer.DailyBonuses[0].Value;

    /// <summary>The amount PopupAwards shows, or null while it is hidden.</summary>
    private static string AwardShown()
    {
        var popup = GameObject.Find("PopupAwards");
        return popup == null ? null : popup.GetComponentsInChildren<UILabel>().Single(l => l.name == "Amount").text;
    }

    [Fact]
    public void ASecondStartSignedInShowsTheExitButtonAndAnotherNetworksSignInFromThereIsAuthorized()
    {
        RunUntilSynced(() => Click("VK"));
        var vkKey = RemoteService.ServerAuthTocken;

        SocialNetwork.SetDefaultSocialNetwork(EmptySocialNetwork.EmptySocialNetworkId);
        StartTests.StartGame(again: true);
        Assert.Null(GameObject.Find("FB"));
        Click("SocialExit");
        Click("Yes");
        RunUntilSynced(() => Click("FB"));

        Assert.Equal("fb", SocialNetwork.CurrentNetworkId);
        Assert.NotEqual(vkKey, RemoteService.ServerAuthTocken);
    }

    [Fact]
    public void AwardsStoredBehindAnUpdateOfferAreShownOneAfterAnotherWhenTheMapShowsAndGivenOnce()
    {
        _server.MinClientVersion = new Version(TrackedBundleVersion.current.version + ".1");
        _server.UpdateRequired = 1;
        GameDbController.Instance.UpdateLevelInfo(new LevelInfo(2, 0, 0, false, false), false);
        SignInAndSync();
        // The sign-in bonus comes in the synced money, the day's bonus is applied; both wait to be shown.
        RunUntil(() => GameDbController.Instance.GetMoney() == SignInMoney);
        UnityHost.Run(5);
        Assert.Null(AwardShown());

        Click("Play");
        Assert.Equal("x" + Server.GameServer.SignInBonus, AwardShown());
        Click("Award");
        RunUntil(() => AwardShown() == "x" + Server.GameServer.DailyBonuses[0].Value);
        Click("Award");
        RunUntil(() => AwardShown() == null);
        Assert.Equal(SignInMoney, GameDbController.Instance.GetMoney());

        Click("Back");
        Assert.Null(AwardShown());
    }

    [Fact]
    public void AVkUsersUnsyncedCoinsAndStoredAwardsAreNotTheFacebookUsersWhoSignedInAfter()
    {
        RunUntilSynced(() => Click("VK"));
        RunUntil(() => GameDbController.Instance.GetMoney() == SignInMoney);
        GameDbController.Instance.AddMoney(500, false);
        Click("Award");
        Click("SocialExit");
        Click("Yes");
        RunUntilSynced(() => Click("FB"));
        RunUntil(() => AwardShown() == "x" + Server.GameServer.SignInBonus);

        // The day's bonus is applied, and stored to be shown, after the sign-in bonus shows.
        RunUntil(() => GameDbController.Instance.GetMoney() == SignInMoney);
        UnityHost.Run(5);
        Assert.Equal(SignInMoney, GameDbController.Instance.GetMoney());

        // The next start shows the Facebook user's day's bonus, and the VK user's no more.
        SocialNetwork.SetDefaultSocialNetwork(EmptySocialNetwork.EmptySocialNetworkId);
        StartTests.StartGame(again: true);
        RunUntil(() => AwardShown() == "x" + Server.GameServer.DailyBonuses[0].Value);
        Click("Award");
        UnityHost.Run(5);
        Assert.Null(AwardShown());
    }
}
