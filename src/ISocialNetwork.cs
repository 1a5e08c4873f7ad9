using System;

/// <summary>
/// A social network the player signs in with: the user, the token the server checks, friends and
/// profiles, and the events the SocialNetwork registry passes on.
/// </summary>
public interface ISocialNetwork
{
    /// <summary>
    /// The network's id ("vk", "fb"), or empty for no network.
    /// </summary>
    string Platform { get; }
    string AppId { get; }
    string UserId { get; }
    string AccessToken { get; }
    bool IsLoggedIn { get; }
    bool IsReady { get; }

    event Action<string> OnUserAuthorized;
    event Action OnUserAuthorizationFailed;
    event Action SocialNetworkReady;
    event Action AccessTokenExpired;

    void GetAllFriends(Action<SocialUserInfo[]> onSuccess, int limit = -1, Action<string> onError = null);
    void GetAppFriends(Action<string[]> onSuccess, Action<string> onError = null);
    void LogOut();
    void GetUserProfiles(string[] ids, Action<SocialUserInfo[]> onSuccess, Action<string> onError = null);
    void Autorize();
}
