/*
 * Keeps the last fetched Mail in a static cache and runs each mail operation through a request
 * object. Every operation except fetching returns early while no mail is cached. Accept and flush
 * operations change the cached lists only in their success callbacks and then raise
 * UpdateMailAction. Life requests and gifts record their user ids as soon as they are sent.
 * Accepting items grants their lives and awards before the item leaves the inbox.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MailService
{
    public const int MaximumLifesSends = 100;
    public const int MaximumLifesRequests = 200;
    public const float ActuialMailSeconds = 600;
    public const float RequestsMinDelay = 1;

    private static Mail _actualMail = null;
    /// <summary>
    /// Mail counts as stale after 600 seconds. Before any load the time field holds
    /// DateTime.MinValue, so the mail reads as stale.
    /// </summary>
    public static bool MailIsOutOfDate
    {
        get
        {
            return (DateTime.Now - _mailLoadTime).TotalSeconds > ActuialMailSeconds;
        }
    }

    public static Mail ActualMail
    {
        get{ return _actualMail;}
        // Setting the mail also restarts the staleness clock and notifies listeners.
        set
        {
            _actualMail = value;
            _mailLoadTime = DateTime.Now;
            SendUpdateMailAction();
        }
    }

    public static event Action UpdateMailAction;

    public static bool IsMailAvailable
    {
        get{ return _actualMail != null; }
    }

    public static bool InUpdating
    {
        get{ return _inUpdating; }
    }

    private static DateTime _mailLoadTime;
    private static bool _inUpdating;

    public static void GetMail(Action<Mail> callback = null)
    {
        // While a fetch is in flight, later calls return at once and their callbacks never run.
        // The flag is cleared on both success and error.
        if (_inUpdating)
            return;

        _inUpdating = true;
        new GetMailRequest(mail =>
        {
            _inUpdating = false;
            ActualMail = mail;
            if (callback != null)
                callback(mail);
        }, () => _inUpdating = false).Execute();
    }

    public static void RequestLife(IEnumerable<string> userIds, Action<string[]> callback, Action onError = null)
    {
        if (_actualMail == null || ActualMail.LifeRequestUsers.Count>=MaximumLifesRequests)
            return;

        GetLifeRequest request = new GetLifeRequest(userIds, callback, onError);
        request.Execute();
        // Ids are recorded right after the request is issued, without waiting for the reply, so
        // the limit of 200 counts attempts. The check comes before adding, so a call made at 199
        // still records its whole batch.
        _actualMail.LifeRequestUsers.AddRange(userIds);
    }

    public static void PresentLife(IEnumerable<string> userIds, Action<string[]> callback, Action onError = null)
    {
        if (_actualMail == null || ActualMail.LifePresented.Count >= MaximumLifesSends)
            return;

        PresentLifeRequest request = new PresentLifeRequest(userIds, callback, onError);
        request.Execute();
        // Follows the same pattern as RequestLife, capped at 100 recorded recipients.
        _actualMail.LifePresented.AddRange(userIds);
    }

	public static void AcceptInboxItem(MailInbox item)
	{
		if (_actualMail == null)
			return;
		
		AcceptInboxItemRequest request = new AcceptInboxItemRequest(item,
			acceptInfo =>
	        {
				AcceptItemInternal(acceptInfo);

	            ActualMail.Inbox.Remove(item);
	            SendUpdateMailAction();
	        }, null);
	    request.Execute();
	}

    public static void AcceptAllInboxItems()
    {
        if (_actualMail == null)
            return;

        AcceptAllInboxItemsRequest request = new AcceptAllInboxItemsRequest(
			acceptInfo =>
            {
                AcceptItemInternal(acceptInfo);

                ActualMail.Inbox.Clear();
                SendUpdateMailAction();
            }, null);
        request.Execute();
    }

    public static void FlushAllRequests()
    {
        if (_actualMail == null)
            return;

        FlushAllRequestsRequest request = new FlushAllRequestsRequest(
			() =>
            {
                ActualMail.Requests.Clear();
                SendUpdateMailAction();
            }, null);
        request.Execute();
    }

    public static void FlushRequest(MailRequest mailRequest)
    {
        if (_actualMail == null)
            return;

        FlushRequestItemRequest request = new FlushRequestItemRequest(mailRequest,
			() =>
            {
                ActualMail.Requests.Remove(mailRequest);
                SendUpdateMailAction();
            }, null);
        request.Execute();
    }

	/// <summary>
	/// Lives go through the clamping Lifes setter, so at 4 of 5 lives an item worth 3 leaves the
	/// player at 5. Each award is then applied through AwardsService with true.
	/// </summary>
	private static void AcceptItemInternal(AcceptedMailItemInfo acceptInfo)
	{
        PlayerLifes.Lifes += acceptInfo.LifeCount;

        if (acceptInfo.Awards != null)
        {
            acceptInfo.Awards.ForEach(award =>
            {
                AwardsService.ApplyAward(award, true);
            });
        }
	}

    private static void SendUpdateMailAction()
    {
        // An exception from a subscriber is logged instead of reaching the request callback;
        // handlers after it in the invocation list do not run.
        try
        {
            if (UpdateMailAction != null)
                UpdateMailAction();
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }
}
