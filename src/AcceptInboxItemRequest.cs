/*
 * Asks the Mail controller's acceptItem method to accept one inbox entry, posting the identifying
 * fields of the MailInbox given at construction. The reply is handled like the accept-all request.
 * After the CheckResponseIsError test, a success value of 1 yields an AcceptedMailItemInfo for the
 * success callback, and anything else, including a missing key, calls the error callback.
 */
using System;

using P31RestKit;
using UnityEngine;

public class AcceptInboxItemRequest : BaseRemoteRequest
{
    private readonly Action<AcceptedMailItemInfo> _onSuccess;
    private readonly Action _onError;
	private readonly MailInbox _inboxItem;

	public AcceptInboxItemRequest(MailInbox inboxItem, Action<AcceptedMailItemInfo> onSuccess, Action onError)
    {
		_inboxItem = inboxItem;
        _onSuccess = onSuccess;
        _onError = onError;
    }

    protected override string ServerUrl
    {
        get
        {
            return RemoteSettings.AcceptInboxItemRequestsURL;
        }
    }

    protected override string Controller
    {
        get
        {
            return "Mail";
        }
    }

    protected override string Method
    {
        get
        {
            return "acceptItem";
        }
    }

    /// <summary>
    /// The entry is identified by sender userId, raw itemType, itemId and time, all copied
    /// unchanged from the values Mail parsed out of the inbox list.
    /// </summary>
    protected override void MakeRequest(RequestParams form)
    {
        PostRequestBuilder.AddParamToForm(form, "userId", _inboxItem.UserId);
        PostRequestBuilder.AddParamToForm(form, "itemType", _inboxItem._itemType);
        PostRequestBuilder.AddParamToForm(form, "itemId", _inboxItem.ItemId);
        PostRequestBuilder.AddParamToForm(form, "time", _inboxItem.RequestTime);
    }

    protected override void OnComplete(string result)
    {
        DebugUtils.Log("Accept inbox item server response: " + result, DebugLevel.Debug);
        if (CheckResponseIsError(result, _onError))
        {
            Debug.LogWarning("Get mail error: " + result);
            return;
        }

        var jsonObj = JSON.JsonDecode(result);
        var table = JsonUtils.ForceGetHashtable(jsonObj);
        var success = JsonUtils.TryParseInt(table, "success", 0);
       
        if (success == 1)
        {
            AcceptedMailItemInfo acceptInfo = new AcceptedMailItemInfo(jsonObj);
            if (_onSuccess != null)
                _onSuccess(acceptInfo);
        }
        else
        {
            if (_onError != null)
                _onError();
        }
    }

    
}
