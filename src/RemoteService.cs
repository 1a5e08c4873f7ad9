/*
 * Drives login with the game server and the social network at startup. Start picks a default
 * network if none is set, then waits for the social login, requests a server auth key, or, with a
 * stored key, runs the game sync and friends load; the one-shot handlers remove themselves. The
 * auth key and the user id it was issued for are kept in PlayerPrefs. A coroutine refreshes mail
 * every minute, and OnSycnhronized is raised once both game-state sync and friend profiles have
 * arrived.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RemoteService : SingletonGameObject
{
    public const string ServerAuthTokenKey = "ServerAuthTokenKey";
    public const string AuthorizedUserIdKey = "AuthorizedUserVKIdKey";
    private static SocialUserInfo[] _allFriends;

    public static event Action OnSycnhronized;

    public static string ServerAuthTocken
    {
        get
        {
            return PlayerPrefs.GetString(ServerAuthTokenKey, null);
        }
    }

    public static bool IsServerAutorized
    {
        get
        {
            // Authorized means a stored server key plus a logged-in social session, and LogOut
            // deletes the key, making this false.
            return !string.IsNullOrEmpty(ServerAuthTocken) && SocialNetwork.Get.IsLoggedIn;
        }
    }

    public static bool IsServerAvailable
    {
        get
        {
            return IsServerAutorized && Application.internetReachability != NetworkReachability.NotReachable;
        }
    }

    public static SocialUserInfo[] FriendsProfiles
    {
        get
        {
            return _allFriends;
        }
    }

    private bool _serverSycned;
    private bool _vkSycned;

    private void Start()
    {
        // With no platform chosen, a logged-in vk session takes precedence over fb.
        if (SocialNetwork.Get.Platform == string.Empty && VKSocialNetwork.Instance.IsLoggedIn)
        {
            SocialNetwork.SetDefaultSocialNetwork("vk");
        }
        else if (SocialNetwork.Get.Platform == string.Empty && FBSocialNetwork.Instance.IsLoggedIn)
        {
            SocialNetwork.SetDefaultSocialNetwork("fb");
        }

        SyncGameService.Instance.OnGetAppFriends += OnOnGetAppFriends;
        SyncGameService.Instance.OnSycnhronized += OnGameStateSycnhronized;
        // Token expiry from any network triggers a full LogOut.
        SocialNetwork.OnAccessTokenExpired += networkId => { LogOut(); };

        if (!IsServerAutorized)
        {
            if (!SocialNetwork.Get.IsLoggedIn)
            {
                SocialNetwork.OnUserAuthorized += SocialNetworkOnOnUserAuthorized;
            }
            else if (SocialNetwork.Get.IsReady)
            {
                StartAuthorization();
            }
            else
            {
                SocialNetwork.OnSocialNetworkReady += OnSocialNetworkReadyAuthorize;
            }
        }
        else
        {
            if (SocialNetwork.Get.IsReady)
            {
                RunInitRequests();
            }
            else
            {
                SocialNetwork.OnSocialNetworkReady += OnSocialNetworkReadyInitRequests;
            }
        }

        // The coroutine is started by name, so this string must match the UpdateCorotine method.
        StartCoroutine("UpdateCorotine");
    }

    private void OnSocialNetworkReadyInitRequests(string networkId)
    {
        SocialNetwork.OnSocialNetworkReady -= OnSocialNetworkReadyInitRequests;

        RunInitRequests();
    }

    private void OnSocialNetworkReadyAuthorize(string networkId)
    {
        SocialNetwork.OnSocialNetworkReady -= OnSocialNetworkReadyAuthorize;

        StartAuthorization();
    }

    private void SocialNetworkOnOnUserAuthorized(string networkId, string userId)
    {
        SocialNetwork.OnUserAuthorized -= SocialNetworkOnOnUserAuthorized;

        StartAuthorization();
        Statistic.SocialConnected(userId);
    }

    private void OnDestroy()
    {
        SocialNetwork.OnUserAuthorized -= SocialNetworkOnOnUserAuthorized;
        GameDbController.Instance.CloseAll();
    }

    public static void LogOut()
    {
        var remoteService = FindObjectOfType<RemoteService>();

        SocialNetwork.Get.LogOut();
        MailService.ActualMail = null;
        PlayerPrefs.DeleteKey(ServerAuthTokenKey);
        // Removing before adding leaves exactly one subscription, so repeated logouts do not make
        // the next login start authorization several times.
        SocialNetwork.OnUserAuthorized -= remoteService.SocialNetworkOnOnUserAuthorized;
        SocialNetwork.OnUserAuthorized += remoteService.SocialNetworkOnOnUserAuthorized;
        Statistic.SocialLogOut();

        SyncGameService.Instance.NeedFullSycnhronisation = true;
    }

    private IEnumerator UpdateCorotine()
    {
        while (true)
        {
            // Every 60 seconds mail is fetched, but only when the server is available, no update
            // is running, and there is no mail yet or it is out of date.
            yield return new WaitForSeconds(60);

            if (IsServerAvailable && !MailService.InUpdating)
            {
                if (MailService.ActualMail == null || MailService.MailIsOutOfDate)
                {
                    MailService.GetMail();
                }
            }
        }
    }

    private void RunInitRequests()
    {
        SyncGameService.Instance.Synchronize();
        SocialNetwork.Get.GetAllFriends(OnAllFriendsGetted, RemoteSettings.AllFriendsLimit);
    }

    public static void RequestNewFriends()
    {
        var remoteService = FindObjectOfType<RemoteService>();
        SocialNetwork.Get.GetAllFriends(remoteService.OnAllFriendsGetted, RemoteSettings.AllFriendsLimit);
    }

    private void StartAuthorization()
    {
        // When the logged-in user differs from the one the stored key was issued for, local lives,
        // progress and unsynced changes are wiped before authorizing.
        if (PlayerPrefs.HasKey(AuthorizedUserIdKey) &&
            SocialNetwork.Get.UserId != PlayerPrefs.GetString(AuthorizedUserIdKey))
        {
            PlayerLifes.SetExtraLifes(0);
            PlayerLifes.Lifes = PlayerLifes.LifesMax;
            GameDbController.Instance.ClearProgress();
            GameDbController.Instance.ClearUnsyncedChanges();
        }

        var authorizeRequest = new AutorizeAccessTokenRequest(SocialNetwork.Get.AccessToken, SocialNetwork.Get.UserId, (autorizeToken) =>
        {
            // The key and user id are stored together so the check above can detect a user switch
            // next time.
            PlayerPrefs.SetString(ServerAuthTokenKey, autorizeToken);
            PlayerPrefs.SetString(AuthorizedUserIdKey, SocialNetwork.Get.UserId);
            RunInitRequests();
        }, Debug.LogError);

        authorizeRequest.Execute();
    }

    private void OnOnGetAppFriends(string[] ids)
    {
        // add self user id
        var allIds = new string[ids.Length + 1];

        // Friend ids are copied first and the current user goes in the last slot, e.g. 3 friend
        // ids give 4 ids with self at index 3.
        Array.Copy(ids, allIds, ids.Length);
        allIds[ids.Length] = SocialNetwork.Get.UserId;
        SocialNetwork.Get.GetUserProfiles(allIds, OnUserProfilesGetted, s => Debug.Log("GetUserProfiles error: " + s));
    }

    private void OnUserProfilesGetted(SocialUserInfo[] profiles)
    {
        GameDbController.Instance.UpdateFriendInfos(profiles);
        // This flag and _serverSycned are only ever set to true, so once both have arrived, each
        // later completion of either raises OnSycnhronized again.
        _vkSycned = true;
        CallOnSycnhronizedEvent();
    }

    private void OnAllFriendsGetted(SocialUserInfo[] socialUserInfos)
    {
        // The friends list stays null until the first GetAllFriends callback.
        _allFriends = socialUserInfos;
    }

    private void OnGameStateSycnhronized()
    {
        _serverSycned = true;
        CallOnSycnhronizedEvent();
    }

    private void CallOnSycnhronizedEvent()
    {
        if (_serverSycned && _vkSycned && OnSycnhronized != null)
        {
            OnSycnhronized();
        }
    }
}
