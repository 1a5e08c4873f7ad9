/*
 * Wraps the Facebook SDK as the one ISocialNetwork instance for Facebook, made on first use.
 * Making it subscribes OnLogin to FBBridge.LoginCallback, so Autorize only starts the sign-in and
 * its outcome comes back through OnLogin. The friend and profile queries call onSuccess straight
 * away with the SDK's answer, mapped into SocialUserInfo.
 */
using System;
using System.Linq;

/// <summary>
/// The Facebook network, over the Facebook SDK: sign-in of the user through FBBridge, friends, the
/// friends who play, profiles.
/// </summary>
public class FBSocialNetwork : ISocialNetwork
{
    private static FBSocialNetwork _instance;

    public static FBSocialNetwork Instance
    {
        // The first access builds the instance, and with it the LoginCallback subscription. Later
        // accesses reuse it, so the subscription is made once.
        get { return _instance ?? (_instance = new FBSocialNetwork()); }
    }

    private FBSocialNetwork()
    {
        FBBridge.LoginCallback += OnLogin;
    }

    public string Platform
    {
        get { return "fb"; }
    }

    public string AppId
    {
        get { return FB.AppId; }
    }

    public string UserId
    {
        get { return FB.UserId; }
    }

    public string AccessToken
    {
        get { return FB.AccessToken; }
    }

    public bool IsLoggedIn
    {
        get { return FB.IsLoggedIn; }
    }

    /// <summary>
    /// The SDK answers as soon as the user is signed in.
    /// </summary>
    public bool IsReady
    {
        get { return FB.IsLoggedIn; }
    }

    public event Action<string> OnUserAuthorized;
    public event Action OnUserAuthorizationFailed;
    public event Action SocialNetworkReady;
    public event Action AccessTokenExpired;

    public void Autorize()
    {
        FBBridge.Authorize();
    }

    /// <summary>
    /// A failed sign-in raises only OnUserAuthorizationFailed. A successful one raises
    /// OnUserAuthorized with the user id first, then SocialNetworkReady.
    /// </summary>
    private void OnLogin(bool success)
    {
        if (!success)
        {
            if (OnUserAuthorizationFailed != null)
                OnUserAuthorizationFailed();
            return;
        }
        if (OnUserAuthorized != null)
            OnUserAuthorized(FB.UserId);
        if (SocialNetworkReady != null)
            SocialNetworkReady();
    }

    public void LogOut()
    {
        FB.Logout();
    }

    public void GetAllFriends(Action<SocialUserInfo[]> onSuccess, int limit = -1, Action<string> onError = null)
    {
        // limit goes to the SDK as given; the default is -1.
        onSuccess(ToInfos(FB.GetFriends(limit)));
    }

    public void GetAppFriends(Action<string[]> onSuccess, Action<string> onError = null)
    {
        onSuccess(FB.GetAppFriends());
    }

    public void GetUserProfiles(string[] ids, Action<SocialUserInfo[]> onSuccess, Action<string> onError = null)
    {
        onSuccess(ToInfos(FB.GetUsers(ids)));
    }

    private static SocialUserInfo[] ToInfos(FBUser[] users)
    {
        // Keeps the SDK's order, and takes the id, first name and picture from each user.
        return users.Select(u => new SocialUserInfo(u.Id, u.FirstName, u.Picture)).ToArray();
    }
}
