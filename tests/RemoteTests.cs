using System;
using Debug = UnityEngine.Debug;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The game against the server stand-in on a free loopback port, signed in through the VK stand-in.</summary>
public partial class RemoteTests : IDisposable
{
    private readonly Server.GameServer _server = Server.GameServer.Start();
    private readonly string _settingFile = Path.Combine(Resources.Folder, "ServerURL.txt");
    /// <summary>
    /// The file's text before the test, written back by Dispose.
    /// </summary>
    private readonly string _setting;

    public RemoteTests()
    {
        // Read before the overwrite below, or the server URL would be what Dispose restores.
        _setting = File.ReadAllText(_settingFile);
        File.WriteAllText(_settingFile, _server.Url);
        VKSdk.Friends.Clear();
        FB.Friends.Clear();
        // Each test starts with no social network chosen, whatever an earlier test signed in with.
        SocialNetwork.SetDefaultSocialNetwork(EmptySocialNetwork.EmptySocialNetworkId);
        StartTests.StartGame();
        UnityHost.Run(1);
    }

    public void Dispose()
    {
        File.WriteAllText(_settingFile, _setting);
        _server.Dispose();
    }

    /// <summary>Runs frames until done, for at most ten seconds (the requests run on worker threads).</summary>
    private static void RunUntil(Func<bool> done)
    {
        var watch = System.Diagnostics.Stopwatch.StartNew();
        // Stops after ten seconds even if done stays false. The final assertion then fails the
        // test instead of letting it hang.
        while (!done() && watch.ElapsedMilliseconds < 10000)
        {
            UnityHost.RunFrame();
            // Gives the worker threads time to finish their requests between frames.
            Thread.Sleep(5);
        }
        Assert.True(done());
    }

    [Fact]
    public void SignInLoadsTheFriendsWhoPlay()
    {
        // UsesApp marks Ann as a friend who plays, so the sync should load her profile.
        VKSdk.Friends.Add(new VKUser { Id = "200", FirstName = "Ann", Photo = string.Empty, UsesApp = true });
        var synced = false;
        Action onSynced = () => synced = true;
        SocialRemoteService.OnSycnhronized += onSynced;

        SocialNetwork.GetNetwork("vk").Autorize();
        RunUntil(() => synced);
        SocialRemoteService.OnSycnhronized -= onSynced;

        Assert.Equal("vk", SocialNetwork.CurrentNetworkId);
        Assert.Equal("200", SocialRemoteService.FriendsProfiles[0].Id);
        Assert.Equal("Ann", GameDbController.Instance.GetFriendInfo("200").FirstName);
        // The VK test user's own profile is stored too, under the name Test.
        Assert.Equal("Test", GameDbController.Instance.GetFriendInfo(VKSdk.TestUser.Id).FirstName);
    }

    [Fact]
    public void AnErrorLoggedInTheGameReachesTheLogRouteOnce()
    {
        Debug.LogError("Level file is broken");
        // The same error twice, plus one exception, must reach the server as exactly two entries.
        Debug.LogError("Level file is broken");
        try
        {
            throw new InvalidOperationException("no cell");
        }
        catch (Exception e)
        {
            // Caught where it is thrown: a stack trace of one line.
            Debug.LogException(e);
        }
        RunUntil(() => _server.LoggedErrors.Count == 2);
        // Five more frames after the count reaches 2, so that a late duplicate would still be
        // counted.
        UnityHost.Run(5);

        Assert.Equal(2, _server.LoggedErrors.Count);
        var error = _server.LoggedErrors.Single(e => e["error_msg"].StartsWith("Error: "));
        Assert.Contains("Level file is broken", error["log"]);
        // Logged before any sign-in, so the user id is "0".
        Assert.Equal("0", error["user_id"]);
        var exception = _server.LoggedErrors.Single(e => e["error_msg"].StartsWith("Exception: "));
        Assert.Contains("no cell", exception["log"]);
    }

    [Fact]
    public void AnErrorReplyIsTreatedAsOne()
    {
        string key = null, error = null;
        // An empty access token makes the server reply with an error, which must reach the error
        // callback rather than the key callback.
        new AutorizeAccessTokenRequest(string.Empty, "100", k => key = k, e => error = e).Execute();
        RunUntil(() => error != null || key != null);

        Assert.Null(key);
        Assert.Contains("token", error);
    }
}
