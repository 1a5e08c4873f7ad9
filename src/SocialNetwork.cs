using System;

/// <summary>
/// The registry of social networks: the current one (none until a network signs in or is made the
/// default), each network by id, and the networks' events passed on with the network's id.
/// </summary>
public static class SocialNetwork
{
    private static ISocialNetwork _current = new EmptySocialNetwork();
    private static VKSocialNetwork _vk;

    public static event Action<string, string> OnUserAuthorized;
    public static event Action<string> OnUserAuthorizationFailed;
    public static event Action<string> OnSocialNetworkReady;
    public static event Action<string> OnAccessTokenExpired;

    public static ISocialNetwork Get
    {
        get { return _current; }
    }

    public static string CurrentNetworkId
    {
        get { return _current.Platform; }
    }

    /// <summary>
    /// "vk" is the only network here; any other id gives the empty network.
    /// </summary>
    public static ISocialNetwork GetNetwork(string id)
    {
        if (id != "vk")
        {
            return new EmptySocialNetwork();
        }
        if (_vk == null)
        {
            _vk = VKSocialNetwork.Instance;
            _vk.OnUserAuthorized += userId =>
            {
                // The network that signs in becomes the current one before anyone hears of it.
                _current = _vk;
                if (OnUserAuthorized != null)
                    OnUserAuthorized(id, userId);
            };
            _vk.OnUserAuthorizationFailed += () =>
            {
                if (OnUserAuthorizationFailed != null)
                    OnUserAuthorizationFailed(id);
            };
            _vk.SocialNetworkReady += () =>
            {
                if (OnSocialNetworkReady != null)
                    OnSocialNetworkReady(id);
            };
            _vk.AccessTokenExpired += () =>
            {
                if (OnAccessTokenExpired != null)
                    OnAccessTokenExpired(id);
            };
        }
        return _vk;
    }

    public static void SetDefaultSocialNetwork(string id)
    {
        _current = GetNetwork(id);
    }
}
