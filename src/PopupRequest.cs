/*
 * Builds a popup of friend rows, fills them on Show with friends not yet asked for lives today,
 * and on the Request button sends one life request per active row. The friends asked and the day
 * they were asked are kept in PlayerPrefs under two keys. UpdateRequestedLifeFriends writes them
 * after a send, and GetTodayRequestedLifeFriends reads them back, giving an empty list once the
 * stored day is not today. Show and SendRequests share the _requests rows, so the rows Show
 * activates are the ones SendRequests sends to. Init must run before Show, since it creates the
 * rows and finds their grid.
 */
using System;
using UnityEngine;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// Lets the player ask friends for lives, at most once per friend per day.
/// </summary>
public class PopupRequest : BasePopup 
{
    private const string LastLifesRequestDateKey = "LastLifesRequestDateKey";
    private const string LifesRequestUserIdsKey = "LifesRequestUserIdsKey";
    public const int LimitInBox = 9;

    private PartRequest[] _requests;
    private UIGrid _grid;

    private static Action _callback;
    #region BasePopup Implementation
    protected override void Init()
    {
        base.Init();

        var body = Body.transform.FindChild("Body");
        var position = ConstantsForResolution.MixingStartPosition[GUIResolution.ResolutionIndex];
        body.GetComponent<TweenPosition>().from = position;
        body.localPosition = position;
        
        CreateGroup<PartRequest>(LimitInBox);
        CreateGroup<ScrollItemBox>(5);
        _requests = Body.GetComponentsInChildren<PartRequest>();
        _grid = _requests[0].transform.parent.GetComponent<UIGrid>();
    }

    public override void Show()
    {
        base.Show();

        // With no friend list loaded, every row stays hidden.
        bool getFriendsFromApp = SocialRemoteService.FriendsProfiles == null;
        List<string> requestedIds = GetTodayRequestedLifeFriends();
        int requestedFriendsCount = requestedIds.Count;

        int friendsOffset = 0;
        int requestsCount = 0;
        for (int i = 0; i < _requests.Length; i++)
        {
            PartRequest request = _requests[i];

            if (!getFriendsFromApp)
            {
                // Skips friends already asked today; friendsOffset carries over between rows.
                for (; friendsOffset < SocialRemoteService.FriendsProfiles.Length; friendsOffset++)
                {
                    if (requestedIds.Contains(SocialRemoteService.FriendsProfiles[friendsOffset].Id))
                    {
                        //requested this day, next
                        continue;
                    }
                    break;
                }
            }

            // getFriendsFromApp is tested first, so Length is never read on a null list. For
            // example, with MaximumLifesRequests at 5 and 3 friends already asked today, only two
            // rows are filled and the rest are hidden.
            if (getFriendsFromApp || friendsOffset >= SocialRemoteService.FriendsProfiles.Length ||
                requestedFriendsCount + requestsCount >= MailService.MaximumLifesRequests)
            {
                request.IsActive = false;
                continue;
            }
            
            request.IsActive = true;
            request.UserInfo = SocialRemoteService.FriendsProfiles[friendsOffset];
            requestsCount++;
            // Moves past the friend just placed, so the next row's scan starts after them.
            friendsOffset++;
        }

        _grid.Reposition();

        // The message shows only when no row was filled. Translate picks its text by whether any
        // friends are loaded.
        Labels["Message"].gameObject.SetActive(requestsCount == 0);
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["PopupName"].text = Translator.Translate("requestPopupName");
        Labels["BtnLabel"].text = Translator.Translate("requestBtnRequest");
        Labels["Message"].text =
            Translator.Translate(SocialRemoteService.FriendsProfiles != null && SocialRemoteService.FriendsProfiles.Length > 0
                ? "requestMessage"
                : "requestNoFriendsMessage"); 
    }

    protected override void Close()
    {
        foreach (var request in _requests)
        {
            request.Clear();
        }
        // Unused assets are unloaded a second later in unscaled time, after the rows are cleared.
        TaskManager.Instance.AddTask(new RunActionTask(() => Resources.UnloadUnusedAssets()), 1, timeoutMode:TaskManager.TimeoutMode.Unscaled);
        base.Close();
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Close":
                Manager.HideWidget<PopupRequest>();
                break;

            case "Request":
                // Other friends are requested and the popup is hidden only when at least one id
                // was sent. Otherwise the popup stays open.
                if (SendRequests())
                {
                    SocialRemoteService.RequestNewFriends();
                    Manager.HideWidget<PopupRequest>();

                }
                break;
        }
    }

    private bool SendRequests()
    {
        var userIds = new List<string>();
        if (_requests == null)
        {
            return false;
        }
        foreach (var request in _requests)
        {
            // Rows with no user or no id are skipped. If none remain, SendRequests returns false
            // without writing PlayerPrefs or calling MailService.
            if (request != null && request.IsActive && request.UserInfo != null && request.UserInfo.Id != null)
            {
                userIds.Add(request.UserInfo.Id);
            }
        }

        if (userIds.Count == 0)
        {
            return false;
        }

        UpdateRequestedLifeFriends(userIds);
        // The friends' lives come by mail when they answer.
        MailService.RequestLife(userIds, null);

        return true;
    }

    private void UpdateRequestedLifeFriends(List<string> userIds)
    {
        List<string> todayRequestedFriends = GetTodayRequestedLifeFriends();
        // The new ids are appended to today's list. If the stored day is older, that list starts
        // empty, so a stored "a,b" from yesterday is replaced by just the new ids under today's
        // day.
        todayRequestedFriends.AddRange(userIds);

        StringBuilder ids = new StringBuilder();
        foreach (var todayRequestedFriend in todayRequestedFriends)
        {
            if (ids.Length > 0)
            {
                ids.Append(",");
            }
            ids.Append(todayRequestedFriend);
        }

        // The date is kept as its count of days, so the same day of a later month is not today.
        PlayerPrefs.SetInt(LastLifesRequestDateKey, (DateTime.Today - DateTime.MinValue).Days);
        PlayerPrefs.SetString(LifesRequestUserIdsKey, ids.ToString());
        PlayerPrefs.Save();
    }

    private List<string> GetTodayRequestedLifeFriends()
    {
        // The -1 default stands for no saved date. It can never equal today's non-negative day
        // count, so a first run gets an empty list.
        int lastRequestDate = PlayerPrefs.GetInt(LastLifesRequestDateKey, -1);
        int curDate = (DateTime.Today - DateTime.MinValue).Days;
        if (lastRequestDate != curDate)
        {
            return new List<string>();
        }

        var result = new List<string>();
        // Ids are stored as one comma-separated string.
        string storedIds = PlayerPrefs.GetString(LifesRequestUserIdsKey, string.Empty);
        if (storedIds.Length > 0)
        {
            result.AddRange(storedIds.Split(','));
        }
        
        return result;
    }

    #endregion
}
