/*
 * Chapter map window. Init creates one island per chapter except one, stacks them vertically and
 * hands them to a MapScroller. Show refreshes money, stars, offer and achievement count, and hooks
 * the scroller into the manager update and the listeners. Hide stops the scroller and the offer
 * listener. Close also drops the money and achievement listeners and hides the islands. Destroy
 * clears the shared MapObjectPull parent.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowMap : BaseWindow
{
    private UILabel _achievementsCount;
    private MapScroller _mapScroller;
    private GameObject _mapParent;
    private TweenPosition _tween;

    protected override void Init()
    {
        base.Init();
        var count = GameMapMetaManager.Instance.ChaptersCount - 1; //Without tutor
        List<Island> islands = new List<Island>();
        _achievementsCount = Buttons["Achievements"].transform.FindChild("BtnBody")
            .FindChild("AchievementsCount").GetComponent<UILabel>();
        _mapParent = GameObject.Find("IslandsContainer");
        MapObjectPull.Parent = _mapParent.transform;
        for (int i = 0; i < count; i++)
        {
            // Prefab numbers start at 1, so i = 0 loads Island_1.
            islands.Add(Instantiate("Prefabs/Map/Island_" + (i + 1), _mapParent.transform).GetComponent<Island>());
            var current = islands[i];
            var x = 0f;
            // Each island sits on top of the previous one. If island 0 is at y 0 with height 10,
            // island 1 goes to y 10.
            var y = i == 0 ? 0 : islands[i - 1].Position.y + islands[i - 1].Height;
            current.Position = new Vector3(x, y);
        }
        // The islands stay hidden until Show, and Close hides them again.
        _mapParent.SetActive(false);
        _mapScroller = new MapScroller(Object.FindObjectOfType<MapCamera>().camera, Object.FindObjectOfType<UICamera>().camera,
            islands,
            Labels["CommingSoonLabel"].transform.parent);

        var panel = Body.transform.FindChild("Panel").gameObject;
        _tween = panel.GetComponent<TweenPosition>();
        _tween.to = panel.transform.localPosition;
        // The panel tween ends at the layout position and starts from the resolution's start
        // position.
        panel.transform.localPosition = _tween.from = ConstantsForResolution.MixingStartPosition[GUIResolution.ResolutionIndex];
    }

    /// <summary>
    /// Loads the prefab from Resources, instantiates it and reparents it. A resource that is
    /// missing or not a GameObject makes the cast null and fails on .transform.
    /// </summary>
    private Transform Instantiate(string prefab, Transform parent)
    {
        var t = (Object.Instantiate((Resources.Load(prefab))) as GameObject).transform;
        t.parent = parent;
        return t;
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["CommingSoonLabel"].text = Translator.Translate("mapCommingSoon");
        base.Translate(@event);
    }

    public override void Show()
    {
        base.Show();
        // The achievements button body shows only while SessionM has a session state other than
        // NONE.
        Buttons["Achievements"].transform.FindChild("BtnBody").gameObject.SetActive(SessionM.GetInstance().GetSessionState() != SessionState.NONE);
        _mapParent.SetActive(true);
        Labels["AmountMoney"].text = GameDbController.Instance.GetMoney().ToString();
        Labels["AmountStars"].text = GameDbController.Instance.GetTotalStars().ToString();
        Buttons["Offer"].gameObject.SetActive(AppModel.StartOffer.IsOfferShow && !AppModel.StartOffer.IsTimeOff);
        GUISoundManager.PlayOpenWindowEffect();
        MoneyService.UpdateMoneyAction += UpdateMoneyLabel;
        SessionMEventListener.NotifyUnclaimedAchievementDataUpdated += SessionMEventListenerOnNotifyUnclaimedAchievementDataUpdated;
        // The scroller updates from Show until Hide or Destroy removes it.
        Manager.OnUpdateEvent += _mapScroller.Update;
        _mapScroller.Show();
        EventsBus.AddEventListener(typeof(BuyOfferEvent), OnBuyOffer);
        Statistic.FirstTimeWindowOpened("WindowChaptersSelect");
        UpdateAchievementsCount();
        AwardsService.ShowStoredAwards();
    }

    private void SessionMEventListenerOnNotifyUnclaimedAchievementDataUpdated(IAchievementData achievementData)
    {
        UpdateAchievementsCount();
        
    }

    private void UpdateAchievementsCount()
    {
        var achievementsCount = SessionM.GetInstance().GetUnclaimedAchievementCount();
        _achievementsCount.text = achievementsCount.ToString();
    }

    private void OnBuyOffer(IEvent e)
    {
        Buttons["Offer"].gameObject.SetActive(false);
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Back":
                // Falls back to the main window when there is no previous window to open.
                if (!Manager.OpenPrevious())
                    Manager.OpenWindow<WindowMain>();
                break;
            case "Shop":
                Manager.ShowWidget<PopupShop>();
                break;
            case "Money":
                Manager.ShowWidget<PopupMoney>();
                break;
            case "Mail":
                Manager.ShowWidget<PopupMail>();
                break;
            case "Offer":
                Manager.ShowWidget<PopupOffer>();
                break;
            case "Achievements":
                SessionM.GetInstance().ShowPortal();
                break;
        }
    }

    /// <summary>
    /// Money and achievement listeners stay until Close, and only the scroller and the offer
    /// listener stop here.
    /// </summary>
    public override void Hide()
    {
        Manager.OnUpdateEvent -= _mapScroller.Update;
        EventsBus.RemoveEventListener(OnBuyOffer);
        base.Hide();
    }

    protected override void Close()
    {
        _tween.ResetToBeginning();
        _mapParent.SetActive(false);
        MoneyService.UpdateMoneyAction -= UpdateMoneyLabel;
        SessionMEventListener.NotifyUnclaimedAchievementDataUpdated -= SessionMEventListenerOnNotifyUnclaimedAchievementDataUpdated;
        base.Close();
    }

    public override void Destroy()
    {
        // Cleared so that map objects stop being parented under this window's container.
        MapObjectPull.Parent = null;
        Manager.OnUpdateEvent -= _mapScroller.Update;
        MoneyService.UpdateMoneyAction -= UpdateMoneyLabel;
        SessionMEventListener.NotifyUnclaimedAchievementDataUpdated -= SessionMEventListenerOnNotifyUnclaimedAchievementDataUpdated;
        EventsBus.RemoveEventListener(OnBuyOffer);
        base.Destroy();
    }

    private void UpdateMoneyLabel()
    {
        Labels["AmountMoney"].text = GameDbController.Instance.GetMoney().ToString();
    }

    public override void OnBackAction()
    {
        base.OnBackAction();
        // Unlike the Back button, the back action always opens the main window.
        Manager.OpenWindow<WindowMain>();
    }
}
