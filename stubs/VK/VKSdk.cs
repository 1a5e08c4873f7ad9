// Stand-in for the VK sign-in SDK (login, friends, app friends, user profiles): a login signs in one local test user, whose friends the host or a test registers.
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>A VK user's profile, as the SDK answers it.</summary>
public class VKUser
{
    public string Id;
    public string FirstName;
    public string Photo;

    /// <summary>True when the user has the game installed (an "app friend").</summary>
    public bool UsesApp;
}

public static class VKSdk
{
    public const string AppId = "1";

    /// <summary>The local test user that a login signs in.</summary>
    public static readonly VKUser TestUser = new VKUser { Id = "100", FirstName = "Test", Photo = string.Empty, UsesApp = true };

    /// <summary>The test user's friends: the host or a test adds them.</summary>
    public static readonly List<VKUser> Friends = new List<VKUser>();

    /// <summary>The signed-in user's id, or null.</summary>
    public static string UserId { get; private set; }

    /// <summary>The access token of this login, or null.</summary>
    public static string AccessToken { get; private set; }

    public static bool IsLoggedIn
    {
        get { return AccessToken != null; }
    }

    /// <summary>Signs in the test user with a new token and calls back.</summary>
    public static void Login(Action onLoggedIn)
    {
        UserId = TestUser.Id;
        AccessToken = Guid.NewGuid().ToString("N");
        onLoggedIn();
    }

    public static void Logout()
    {
        UserId = null;
        AccessToken = null;
    }

    /// <summary>Up to count friends (all when count is negative); none when logged out.</summary>
    public static VKUser[] GetFriends(int count)
    {
        var friends = IsLoggedIn ? Friends : new List<VKUser>();
        return (count < 0 ? friends : friends.Take(count)).ToArray();
    }

    /// <summary>The ids of the friends who have the game.</summary>
    public static string[] GetAppFriends()
    {
        return GetFriends(-1).Where(f => f.UsesApp).Select(f => f.Id).ToArray();
    }

    /// <summary>The profiles of the given ids among the test user and the friends.</summary>
    public static VKUser[] GetUsers(string[] ids)
    {
        return Friends.Concat(new[] { TestUser }).Where(u => IsLoggedIn && ids.Contains(u.Id)).ToArray();
    }
}
