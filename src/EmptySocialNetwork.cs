/*
 * A do-nothing ISocialNetwork: Platform and AppId return empty strings, UserId and AccessToken
 * return null, both status flags are false, every method returns at once without calling its
 * callbacks, and none of the four events is ever raised here. Callers that wait on a callback or
 * an event from it therefore never continue down that path.
 */
using UnityEngine;

public class EmptySocialNetwork : ISocialNetwork
{
    public const string EmptySocialNetworkId = "";

    public string Platform
    {
        get { return string.Empty; }
    }

    public string AppId
    {
        get { return string.Empty; }
    }

    public string UserId
    {
		// UserId and AccessToken are null rather than empty; string concatenation, as in the debug
		// console's Social dump, prints them as nothing.
		get { return null; }
    }

    public string AccessToken
    {
        get { return null; }
    }

    public bool IsLoggedIn
    {
        get { return false; }
    }

	public bool IsReady
    {
        get { return false; }
    }

	public event System.Action<string> OnUserAuthorized;
    public event System.Action OnUserAuthorizationFailed;
    public event System.Action SocialNetworkReady;
    public event System.Action AccessTokenExpired;

    public void SendAppRequest(string userId, string text, string key, AppRequestType type, System.Action<string> callback, System.Action<string> onError = null)
    {
        
    }

    public void PostToWall(string message, string url, System.Action<string> callback)
    {
        
    }

    public void GetOnlineFriends(System.Action<string[]> onSuccess, int limit = -1, bool mobileOnly = false, System.Action<string> onError = null)
    {
        
    }

    public void GetAllFriends(System.Action<SocialUserInfo[]> onSuccess, int limit = -1, System.Action<string> onError = null)
    {
        
    }
    
    public void GetAppFriends(System.Action<string[]> onSuccess, System.Action<string> onError = null)
    {
        
    }

    public void LogOut()
    {
        
    }
    
    public void GetUserProfiles(string[] ids, System.Action<SocialUserInfo[]> onSuccess, System.Action<string> onError = null)
    {
        
    }

    public void Autorize()
    {
        
    }
}
