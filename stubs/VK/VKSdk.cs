// Stand-in for the VK sign-in SDK (login, friends, app friends, user profiles): a login signs in a local user on a later frame and keeps the session in a file under the data path; the user and their friends are in VKUsers.txt beside it, or else the test user and the friends the host or a test registers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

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

    /// <summary>
    /// The user a login signs in, then their friends: from VKUsers.txt under the data path (an id and a
    /// name a line, the user's first), who all have the game; without it, the test user and Friends.
    /// </summary>
    private static List<VKUser> Users
    {
        get
        {
            var file = Path.Combine(Application.persistentDataPath ?? ".", "VKUsers.txt");
            return !File.Exists(file) ? new[] { TestUser }.Concat(Friends).ToList() : File.ReadAllLines(file).Where(l => l.Trim().Length > 0)
                .Select(l => l.Trim().Split(new[] { ' ' }, 2)).Select(u => new VKUser { Id = u[0], FirstName = u.Last(), Photo = string.Empty, UsesApp = true }).ToList();
        }
    }

    /// <summary>The session, as the SDK keeps it across starts: the user's id and the access token, a line each.</summary>
    private static string SessionFile
    {
        get { return Path.Combine(Application.persistentDataPath ?? ".", "VKSession.txt"); }
    }

    /// <summary>The signed-in user's id, or null.</summary>
    public static string UserId
    {
        get { return IsLoggedIn ? File.ReadAllLines(SessionFile)[0] : null; }
    }

    /// <summary>The access token of this login, or null.</summary>
    public static string AccessToken
    {
        get { return IsLoggedIn ? File.ReadAllLines(SessionFile)[1] : null; }
    }

    public static bool IsLoggedIn
    {
        get { return File.Exists(SessionFile); }
    }

    /// <summary>Signs in the user (the test user without VKUsers.txt) with a new token and calls back on a later frame, after the SDK's own login screen.</summary>
    public static void Login(Action onLoggedIn)
    {
        UnityHost.AnswerLater("VKSdk", () =>
        {
            File.WriteAllLines(SessionFile, new[] { Users[0].Id, Guid.NewGuid().ToString("N") });
            onLoggedIn();
        });
    }

    public static void Logout()
    {
        File.Delete(SessionFile);
    }

    /// <summary>Up to count friends (all when count is negative); none when logged out.</summary>
    public static VKUser[] GetFriends(int count)
    {
        var friends = IsLoggedIn ? Users.Skip(1) : new List<VKUser>();
        return (count < 0 ? friends : friends.Take(count)).ToArray();
    }

    /// <summary>The ids of the friends who have the game.</summary>
    public static string[] GetAppFriends()
    {
        return GetFriends(-1).Where(f => f.UsesApp).Select(f => f.Id).ToArray();
    }

    /// <summary>The profiles of the given ids among the user and the friends.</summary>
    public static VKUser[] GetUsers(string[] ids)
    {
        return Users.Where(u => IsLoggedIn && ids.Contains(u.Id)).ToArray();
    }
}
