/*
 * Main menu window. Show starts the social buttons, hides the gold badge, reads the first-session
 * flag and shows the offer button and cart only while an offer is on and not timed out. On the
 * first session, Play goes straight into level 1 unless the database already has level 2.
 * Otherwise it opens the map. Options pauses the social buttons until PopupOptions hides.
 */
using UnityEngine;

public class WindowMain : BaseWindow
{
    /// <summary>
    /// Its presence in PlayerPrefs means Play has been pressed before.
    /// </summary>
    private const string FirstSessionKey = "FirstSessionKey";
    private GameObject _fbGold;
    /// <summary>
    /// Read on each Show. Writing the key in OnClick does not change it until the next Show.
    /// </summary>
    private bool _isFirstSession;

    protected override void Init()
    {
        base.Init();
        _fbGold = Buttons["FB"].transform.FindChild("BtnBody").FindChild("AddGold").gameObject;
    }

    public override void Show()
    {
        base.Show();
        SocialButtons.Start(Buttons);
        TaskManager.Instance.AddTask(new RunActionTask(() =>
        {
            Statistic.FirstTimeWindowOpened("WindowMain");
        }), 0.1f, null, TaskManager.TimeoutMode.Unscaled);

        _fbGold.SetActive(false);
        _isFirstSession = !PlayerPrefs.HasKey(FirstSessionKey);
        SocialButtons.AuthorizationCompleted += SocialButtonsOnAuthorizationCompleted;
        //Offer button
        bool showOffer = AppModel.StartOffer.IsOfferShow && !AppModel.StartOffer.IsTimeOff;
        Buttons["Offer"].gameObject.SetActive(showOffer);
        // The cart image goes together with the offer button.
        if (!showOffer)
        {
            Body.transform.FindChild("Background").FindChild("Cart").gameObject.SetActive(false);
        }
        EventsBus.AddEventListener(typeof(BuyOfferEvent), OnBuyOffer);
        AwardsService.ShowStoredAwards();
    }

    private void OnBuyOffer(IEvent e)
    {
        Buttons["Offer"].gameObject.SetActive(false);
        //Cart offer remove
        Body.transform.FindChild("Background").FindChild("Cart").gameObject.SetActive(false);
    }

    private void SocialButtonsOnAuthorizationCompleted(bool status)
    {
    }

    private void OnSycnhronized()
    {
    }

    /// <summary>
    /// HidePopupOptions is removed here too, in case the window hides while the options popup is
    /// open.
    /// </summary>
    public override void Hide()
    {
        PopupManager.HideAction -= HidePopupOptions;
        SocialButtons.AuthorizationCompleted -= SocialButtonsOnAuthorizationCompleted;
        SocialButtons.Stop();
        EventsBus.RemoveEventListener(OnBuyOffer);
        base.Hide();
    }

    public override void Destroy()
    {
        EventsBus.RemoveEventListener(OnBuyOffer);
        PopupManager.HideAction -= HidePopupOptions;
        SocialButtons.AuthorizationCompleted -= SocialButtonsOnAuthorizationCompleted;
        SocialButtons.Stop();
        base.Destroy();
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["Play"].text = Translator.Translate("mainBtnPlay");
        Labels["FBLabel"].text = Translator.Translate("fbBtnConnect");
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Play":
                if (!_isFirstSession)
                {
                    Manager.OpenWindow<WindowMap>();
                }
                else
                {
                    PlayerPrefs.SetInt(FirstSessionKey, 1);
                    Statistic.CustomEvent("first_start_play");
                    if (SocialButtons.SocialAuthorizedInSession)
                    {
                        Statistic.CustomEvent("first_start_play_after_authorize");
                    }
                    // A stored record for level 2 sends the player to the map. Without one, level
                    // 1 is set up and the game scene loads directly.
                    if (GameDbController.Instance.GetLevelInfo(2) != null)
                    {
                        Manager.OpenWindow<WindowMap>();
                    }
                    else
                    {
                        GameplaySettings.Chapter = 1;
                        GameplaySettings.Level = 1;
                        // Level is set first because SetupLevelModel receives it, and Bonuses is
                        // replaced after the model exists.
                        LevelDataLoader.SetupLevelModel(GameplaySettings.Level);
                        AppModel.LevelModel.Bonuses = new ActivatedBonuses();
                        LoadScenesHelper.LoadSceneWithPreloader(GUIStarter.GameSceneName);
                    }
                }
                break;
            case "Options":
                SocialButtons.Stop();
                // Subscribed before the popup opens, so its hide restarts the social buttons.
                PopupManager.HideAction += HidePopupOptions;
                Manager.ShowWidget<PopupOptions>();
                break;
            case "Offer":
                Manager.ShowWidget<PopupOffer>();
                break;
            default:
                //Auth
                SocialButtons.OnClick();
                break;
        }
    }

    /// <summary>
    /// Ignores every other popup. It unsubscribes itself so it runs once per opening of Options.
    /// </summary>
    private void HidePopupOptions(string name)
    {
        if (name != "PopupOptions")
            return;
        PopupManager.HideAction -= HidePopupOptions;
        SocialButtons.Start(Buttons);
    }

    public override void OnBackAction()
    {
        base.OnBackAction();
        // The back action asks for confirmation and passes Application.Quit as the confirm action.
        PopupExit.Show(ConfirmType.Cloce, Application.Quit);
    }
}
