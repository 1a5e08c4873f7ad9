/*
 * Drives the social login and logout buttons that several windows share. Start collects the
 * buttons named in Names and sets their visibility from the login state. OnClick routes clicks to
 * connect or to a logout confirmation, and Stop drops the buttons and handlers. A connect click
 * subscribes to the authorization results, disables the buttons and starts authorization. Either
 * result unsubscribes, refreshes and re-enables the buttons, and raises AuthorizationCompleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class SocialButtons
{
    private const string FirstAuthorizeKey = "FirstSocialAuthorize";

    public static event Action<bool> AuthorizationCompleted;

    /// <summary>
    /// Set on a successful authorization; nothing here clears it.
    /// </summary>
    public static bool SocialAuthorizedInSession;

    private static List<UIButton> _btns;
    private static bool _isFirstAuthorize;

    /// <summary>
    /// Only buttons with these names are collected, although OnStarted and OnClick also handle
    /// other names.
    /// </summary>
    private static readonly string[] Names = new[]
    {
        "FB", "SocialExit"
    };

    public static void Start(Dictionary<string, UIButton> btns)
    {
        // Captured once per Start; the first connect click writes the key.
        _isFirstAuthorize = !PlayerPrefs.HasKey(FirstAuthorizeKey);
        _btns = new List<UIButton>();
        foreach (var name in Names)
        {
            // Missing names are skipped, so a window may pass only some of these buttons.
            if (!btns.Keys.Contains(name))
            {
                continue;
            }
            var btn = btns[name];
            _btns.Add(btn);
            OnStarted(btn.gameObject);
        }

        // RemoveHandlers also removes this subscription, so it ends when any authorization result
        // arrives, not only at Stop.
        SocialNetwork.OnAccessTokenExpired += OnSocialNetworkAccessTokenExpired;
    }

    private static void OnSocialNetworkAccessTokenExpired(string networkId)
    {
        // Visibility is refreshed after half a second, not at once.
        TaskManager.Instance.AddTask(new RunActionTask(BtnsVisible), 0.5f, timeoutMode: TaskManager.TimeoutMode.Unscaled);
    }

    public static void Stop()
    {
        RemoveHandlers();
        // A null list makes BtnsEnabled and BtnsVisible do nothing after Stop.
        _btns = null;
    }

    public static void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "VK":
                OnSocialNetworkConnectClicked("vk");
                break;
            case "FB":
                OnSocialNetworkConnectClicked("fb");
                break;
            case "SocialExit":
                // Logout is confirmed through PopupExit, which calls LogOut only on Yes. An
                // unmatched current network id does nothing.
                switch (SocialNetwork.CurrentNetworkId)
                {
                    case "vk":
                        PopupExit.Show(ConfirmType.Vk, LogOut);
                        break;
                    case "fb":
                        PopupExit.Show(ConfirmType.Fb, LogOut);
                        break;
                }
                break;
        }
    }

    private static void OnStarted(GameObject btn)
    {
        var isActive = btn.activeSelf;
        switch (btn.name)
        {
            case "VK":
            case "OK":
            case "FB":
                btn.SetActive(!SocialNetwork.Get.IsLoggedIn);
                break;
            case "SocialExit":
                btn.SetActive(SocialNetwork.Get.IsLoggedIn);
                if (SocialNetwork.Get.IsLoggedIn)
                {
                    InitExitButton(btn);
                }
                break;
        }

        // The animation plays only when the button goes from hidden to shown. A button that was
        // already shown, or whose state did not change, returns here.
        if (isActive == btn.activeSelf || isActive)
        {
            return;
        }
        var guiAnimation = btn.GetComponent<GuiAnimation>();
        if (guiAnimation != null)
        {
            guiAnimation.Play();
        }
    }

    private static void InitExitButton(GameObject btn)
    {
        var icon = btn.transform.FindChild("BtnBody").FindChild("Sprite").GetComponent<UISprite>();
        // An unmatched network id keeps the button's current label and sprites.
        switch (SocialNetwork.CurrentNetworkId)
        {
            case "vk":
                btn.GetComponentInChildren<UILabel>().text = Translator.Translate("optionsBtnVKClose");
                btn.GetComponent<UIButton>().normalSprite = "ButtonBlue156_4";
                icon.spriteName = "LogoVK";
                break;
            case "fb":
                btn.GetComponentInChildren<UILabel>().text = Translator.Translate("optionsBtnFBClose");
                btn.GetComponent<UIButton>().normalSprite = "ButtonBlue156_4";
                icon.spriteName = "LogoFB";
                break;
        }
        icon.MakePixelPerfect();
    }

    private static void OnSocialNetworkConnectClicked(string networkId)
    {
        // The prefs key written here makes later Start calls skip this event.
        if (_isFirstAuthorize)
        {
            Statistic.CustomEvent("first_start_social_authorize");
            PlayerPrefs.SetInt(FirstAuthorizeKey, 1);
            _isFirstAuthorize = false;
        }
        // Handlers are added before Autorize, so a result that arrives during that call is still
        // caught.
        AddHandlers();
        SocialNetwork.GetNetwork(networkId).Autorize();
        Statistic.SocialConnectPressed();
        // The buttons stay disabled until one of the result handlers re-enables them.
        BtnsEnabled(false);
    }

    private static void LogOut()
    {
        // Both services let the user go, as when the token expires, so the next sign-in is authorized anew.
        RemoteService.LogOut();
        SocialRemoteService.LogOut();
        BtnsVisible();
    }

    private static void AddHandlers()
    {
        SocialNetwork.OnUserAuthorized += SocialNetworkOnOnUserAuthorized;
        SocialNetwork.OnUserAuthorizationFailed += SocialNetworkOnOnUserAuthorizationFailed;
    }

    private static void RemoveHandlers()
    {
        SocialNetwork.OnUserAuthorized -= SocialNetworkOnOnUserAuthorized;
        SocialNetwork.OnUserAuthorizationFailed -= SocialNetworkOnOnUserAuthorizationFailed;
        SocialNetwork.OnAccessTokenExpired -= OnSocialNetworkAccessTokenExpired;
    }
    
    private static void BtnsEnabled(bool value)
    {
        if (_btns == null)
        {
            return;
        }
        foreach (var btn in _btns)
        {
            btn.isEnabled = value;
        }
    }

    private static void BtnsVisible()
    {
        if (_btns == null)
        {
            return;
        }
        foreach (var btn in _btns)
        {
            OnStarted(btn.gameObject);
        }
    }

    private static void SocialNetworkOnOnUserAuthorized(string networkId, string userId)
    {
        SocialAuthorizedInSession = true;
        // Handlers are removed first, so the subscription lasts only for one connect click.
        RemoveHandlers();
        BtnsVisible();
        BtnsEnabled(true);
        if (AuthorizationCompleted != null)
        {
            AuthorizationCompleted(true);
        }
    }

    private static void SocialNetworkOnOnUserAuthorizationFailed(string networkId)
    {
        // Failure follows the same path, raising false and sending an extra statistics event.
        RemoveHandlers();
        BtnsVisible();
        BtnsEnabled(true);
        if (AuthorizationCompleted != null)
        {
            AuthorizationCompleted(false);
        }
        Statistic.CustomEvent("social_login_failed");
    }
}
