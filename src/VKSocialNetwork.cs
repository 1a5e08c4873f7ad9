/*
 * Adapts the VK SDK to ISocialNetwork through one lazily created instance whose properties read
 * straight from VKSdk, so sign-in state lives in the SDK. Autorize calls the SDK's login and, in
 * its callback, raises OnUserAuthorized with the user id and then SocialNetworkReady. The friend
 * and profile queries call the SDK at once and hand the result to onSuccess, turning users into
 * SocialUserInfo.
 */
using System;
using System.Linq;

/// <summary>
/// The VK network, over the VK SDK: sign-in of the user, friends, the friends who play, profiles.
/// </summary>
public class VKSocialNetwork : ISocialNetwork
{
    private static VKSocialNetwork _instance;

    public static VKSocialNetwork Instance
    {
        get { return _instance ?? (_instance = new VKSocialNetwork()); }
    }

    public string Platform
    {
        get { return "vk"; }
    }

    public string AppId
    {
        get { return VKSdk.AppId; }
    }

    public string UserId
    {
        get { return VKSdk.UserId; }
    }

    public string AccessToken
    {
        get { return VKSdk.AccessToken; }
    }

    public bool IsLoggedIn
    {
        get { return VKSdk.IsLoggedIn; }
    }

    /// <summary>
    /// The SDK answers as soon as the user is signed in.
    /// </summary>
    public bool IsReady
    {
        get { return VKSdk.IsLoggedIn; }
    }

    public event Action<string> OnUserAuthorized;
    public event Action OnUserAuthorizationFailed;
    public event Action SocialNetworkReady;
    public event Action AccessTokenExpired;

    public void Autorize()
    {
        // Subscribers hear of the user before the network is reported ready; each event is skipped
        // when it has no handlers.
        VKSdk.Login(() =>
        {
            if (OnUserAuthorized != null)
                OnUserAuthorized(VKSdk.UserId);
            if (SocialNetworkReady != null)
                SocialNetworkReady();
        });
    }

    public void LogOut()
    {
        VKSdk.Logout();
    }

    public void GetAllFriends(Action<SocialUserInfo[]> onSuccess, int limit = -1, Action<string> onError = null)
    {
        // The limit goes to the SDK unchanged, so the default -1 is handled by the SDK.
        onSuccess(ToInfos(VKSdk.GetFriends(limit)));
    }

    public void GetAppFriends(Action<string[]> onSuccess, Action<string> onError = null)
    {
        onSuccess(VKSdk.GetAppFriends());
    }

    public void GetUserProfiles(string[] ids, Action<SocialUserInfo[]> onSuccess, Action<string> onError = null)
    {
        onSuccess(ToInfos(VKSdk.GetUsers(ids)));
    }

    private static SocialUserInfo[] ToInfos(VKUser[] users)
    {
        // Keeps the SDK's order and copies only id, first name and photo of each user.
        return users.Select(u => new SocialUserInfo(u.Id, u.FirstName, u.Photo)).ToArray();
    }
}
