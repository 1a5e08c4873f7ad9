/*
 * Shows a leaderboard for the current level: friends' results when logged in, with the player's
 * own result inserted by score and the list capped at MaxRecordsCount. Init builds the rows and
 * sets the panel to slide in from the origin. Show starts the social buttons and fills the rows; a
 * successful authorization subscribes a one-shot refresh to the remote sync event, and Hide and
 * Destroy remove every subscription.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;




public class PopupRecord : BasePopup
{
    private const int LimitInBox = 3;
    public const int MaxRecordsCount = 15;

    private UIGrid _grid;
    private PartRecord[] _records;


    protected override void Init()
    {
        base.Init();
        CreateGroup<PartRecord>(LimitInBox);
        CreateGroup<ScrollItemBox>(5);
        _records = Body.GetComponentsInChildren<PartRecord>();
        _grid = _records[0].transform.parent.GetComponent<UIGrid>();
        GameObject panel = Body.transform.FindChild("Panel").gameObject;
        var tweenPosition = panel.GetComponent<TweenPosition>();
        // The panel's laid-out position becomes the tween target while it starts at the origin, so
        // it slides from zero to where it was placed.
        tweenPosition.to = panel.transform.localPosition;
        panel.transform.localPosition = tweenPosition.from = Vector3.zero;

        panel.transform.GetChild(0).gameObject.SetActive(false);
    }

    public override void Show()
    {
        base.Show();

        SocialButtons.Start(Buttons);
        SocialButtons.AuthorizationCompleted += AuthorizationCompleted;

        UpdateRecord();
    }

    public override void Hide()
    {
        SocialButtons.AuthorizationCompleted -= AuthorizationCompleted;
        SocialButtons.Stop();
        SocialRemoteService.OnSycnhronized -= UpdateRecord;

        base.Hide();
    }

    public override void Destroy()
    {
        SocialButtons.AuthorizationCompleted -= AuthorizationCompleted;
        SocialButtons.Stop();
        SocialRemoteService.OnSycnhronized -= UpdateRecord;

        base.Destroy();
    }

    private void AddPlayerProfile(List<KeyValuePair<LevelInfo, SocialUserInfo>> profiles)
    {
        SocialUserInfo userInfo = SocialNetwork.Get.IsLoggedIn
                                      ? GameDbController.Instance.GetFriendInfo(SocialNetwork.Get.UserId)
                                      : null;
        // Falls back to the empty profile when logged out or when no friend info exists for the
        // player's id.
        if (userInfo == null)
        {
            userInfo = SocialUserInfo.EmptyPlayerProfile;
        }
        if (userInfo.Id == SocialNetwork.Get.UserId)
        {
            userInfo.FirstName = Translator.Translate("player");
        }
        LevelInfo currentLevel = GameDbController.Instance.GetLevelInfo(GameplaySettings.Level)
                                 ?? new LevelInfo(GameplaySettings.Level, 0, 0, false, false, 0);

        int i = 0;
        // Counts leading entries with a strictly higher score, so the player goes after higher
        // scores and before equal ones; e.g. scores 900, 700, 500 with the player at 700 give
        // position 1.
        foreach (var profile in profiles)
        {
            if (profile.Key.Score > currentLevel.Score)
            {
                i++;
            }
            else
            {
                break;
            }
        }

        profiles.Insert(i, new KeyValuePair<LevelInfo, SocialUserInfo>(currentLevel, userInfo));
        // Trims to the cap; 15 friends plus the player make 16, so the last entry is removed.
        if (profiles.Count > MaxRecordsCount)
        {
            profiles.RemoveRange(MaxRecordsCount, profiles.Count - MaxRecordsCount);
        }
    }

    private void UpdateRecord()
    {
        // Unsubscribes itself first so one sync triggers only one refresh per authorization.
        SocialRemoteService.OnSycnhronized -= UpdateRecord;

        List<KeyValuePair<LevelInfo, SocialUserInfo>> profiles =
          SocialNetwork.Get.IsLoggedIn
              ? GameDbController.Instance.GetFriendsLevelInfosWithProfiles(GameplaySettings.Level, MaxRecordsCount)
              : new List<KeyValuePair<LevelInfo, SocialUserInfo>>();
        AddPlayerProfile(profiles);
        for (int i = 0; i < _records.Count(); i++)
        {
            // Rows beyond the number of profiles are turned off.
            _records[i].SetActive(i < profiles.Count);
            if (i < profiles.Count)
            {
                _records[i].Init(profiles[i], i);
            }
        }
        _grid.Reposition();
    }
    private void AuthorizationCompleted(bool isCorrect)
    {
        if (!isCorrect)
        {
            return;
        }
        SocialRemoteService.OnSycnhronized += UpdateRecord;
    }
}
