using System;
using System.Collections.Generic;

/// <summary>
/// The registry of social networks: the current one (none until a network signs in or is made the
/// default), each network by id, and the networks' events passed on with the network's id.
/// </summary>
public static class SocialNetwork
{
    private static ISocialNetwork _current = new EmptySocialNetwork();
    private static readonly Dictionary<string, ISocialNetwork> _networks = new Dictionary<string, ISocialNetwork>();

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
    /// "vk" and "fb" are the networks here; any other id gives the empty network.
    /// </summary>
    public static ISocialNetwork GetNetwork(string id)
    {
        if (id != "vk" && id != "fb")
        {
            return new EmptySocialNetwork();
        }
        ISocialNetwork network;
        if (!_networks.TryGetValue(id, out network))
        {
            network = id == "vk" ? (ISocialNetwork)VKSocialNetwork.Instance : FBSocialNetwork.Instance;
            _networks[id] = network;
            network.OnUserAuthorized += userId =>
            {
                // The network that signs in becomes the current one before anyone hears of it.
                _current = network;
                if (OnUserAuthorized != null)
                    OnUserAuthorized(id, userId);
            };
            network.OnUserAuthorizationFailed += () =>
            {
                if (OnUserAuthorizationFailed != null)
                    OnUserAuthorizationFailed(id);
            };
            network.SocialNetworkReady += () =>
            {
                if (OnSocialNetworkReady != null)
                    OnSocialNetworkReady(id);
            };
            network.AccessTokenExpired += () =>
            {
                if (OnAccessTokenExpired != null)
                    OnAccessTokenExpired(id);
            };
        }
        return network;
    }

    public static void SetDefaultSocialNetwork(string id)
    {
        _current = GetNetwork(id);
    }
}
