/*
 * Social-only counterpart of RemoteService, with no game-server authorization. Once the user is
 * logged in and the network is ready, it loads the friends list and the app's friends, then
 * fetches profiles for those friends plus the current user. The profiles are stored through
 * GameDbController and OnSycnhronized is raised. Start subscribes one-shot handlers that remove
 * themselves before running, and LogOut re-arms the login handler.
 */
using System;
using UnityEngine;

public class SocialRemoteService : SingletonGameObject
{
    /// <summary>
    /// Static, so it is shared by all instances, and it stays null until the first GetAllFriends
    /// callback.
    /// </summary>
    private static SocialUserInfo[] _allFriends;

    public static event Action OnSycnhronized;

    public static SocialUserInfo[] FriendsProfiles
    {
        get
        {
            return _allFriends;
        }
    }

    private bool _socialSycned;

    private void Start()
    {
        SocialNetwork.OnAccessTokenExpired += networkId => { LogOut(); };

        if (!SocialNetwork.Get.IsLoggedIn)
        {
            SocialNetwork.OnUserAuthorized += SocialNetworkUserAuthorized;
        }
        else
        {
            if (SocialNetwork.Get.IsReady)
            {
                // Logged in and ready means the requests start at once; otherwise the ready event
                // triggers them once.
                RunInitRequests();
            }
            else
            {
                SocialNetwork.OnSocialNetworkReady += OnSocialNetworkReadyAuthorize;
            }
        }
    }

    private void OnSocialNetworkReadyAuthorize(string networkId)
    {
        SocialNetwork.OnSocialNetworkReady -= OnSocialNetworkReadyAuthorize;

        RunInitRequests();
    }

    private void SocialNetworkUserAuthorized(string networkId, string userId)
    {
        // Unsubscribing first keeps this handler one-shot per subscription.
        SocialNetwork.OnUserAuthorized -= SocialNetworkUserAuthorized;

        RunInitRequests();
        Statistic.SocialConnected(userId);
    }

    private void RunInitRequests()
    {
        SocialNetwork.Get.GetAllFriends(OnAllFriendsGetted, RemoteSettings.AllFriendsLimit);
        SocialNetwork.Get.GetAppFriends(OnGetAppFriends);
    }

    public static void RequestNewFriends()
    {
        var remoteService = FindObjectOfType<SocialRemoteService>();
        SocialNetwork.Get.GetAllFriends(remoteService.OnAllFriendsGetted, RemoteSettings.AllFriendsLimit);
    }

    private void OnAllFriendsGetted(SocialUserInfo[] socialUserInfos)
    {
        _allFriends = socialUserInfos;
    }

    private void OnGetAppFriends(string[] ids)
    {
        // Same layout as in RemoteService: app friend ids first, then the current user's id in the
        // last slot.
        var allIds = new string[ids.Length + 1];
        Array.Copy(ids, allIds, ids.Length);
        allIds[ids.Length] = SocialNetwork.Get.UserId;
        SocialNetwork.Get.GetUserProfiles(allIds, OnUserProfilesGetted, s => Debug.Log("GetUserProfiles error: " + s));
    }

    private void OnUserProfilesGetted(SocialUserInfo[] profiles)
    {
        GameDbController.Instance.UpdateFriendInfos(profiles);
        // The event fires on every profiles response, not only the first.
        _socialSycned = true;
        if (OnSycnhronized != null)
        {
            OnSycnhronized();
        }
    }

    public static void LogOut()
    {
        var remoteService = FindObjectOfType<SocialRemoteService>();
        SocialNetwork.Get.LogOut();
        // Subscribing again means the next login reruns the init requests, once however many
        // logouts came before it.
        SocialNetwork.OnUserAuthorized -= remoteService.SocialNetworkUserAuthorized;
        SocialNetwork.OnUserAuthorized += remoteService.SocialNetworkUserAuthorized;
        Statistic.SocialLogOut();
    }
}
