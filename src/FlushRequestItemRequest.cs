/*
 * Asks the Mail controller's flushRequestItem method to clear one pending MailRequest. The form
 * carries userId, raw itemType and time from that request and has no item id, so those three
 * values alone pick the request. A reply past CheckResponseIsError still needs success equal to 1
 * to reach the success callback; any other value, or no key, calls the error callback.
 */
using System;
using P31RestKit;
using UnityEngine;

public class FlushRequestItemRequest : BaseRemoteRequest
{
    private MailRequest _mailRequest;
    private Action _onSuccess;
    private Action _onError;

    public FlushRequestItemRequest(MailRequest mailRequest, Action onSuccess, Action onError)
    {
        _mailRequest = mailRequest;
        _onSuccess = onSuccess;
        _onError = onError;
    }

    protected override string ServerUrl
    {
        get
        {
            return RemoteSettings.FlushItemRequestsURL;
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
            return "flushRequestItem";
        }
    }

    protected override void MakeRequest(RequestParams form)
    {
        PostRequestBuilder.AddParamToForm(form, "userId", _mailRequest.UserId);
		PostRequestBuilder.AddParamToForm(form, "itemType", _mailRequest._itemType);
		PostRequestBuilder.AddParamToForm(form, "time", _mailRequest.RequestTime);
    }

    protected override void OnComplete(string result)
    {
        DebugUtils.Log("Flush item server response: " + result, DebugLevel.Debug);
        if (CheckResponseIsError(result, _onError))
        {
            Debug.LogWarning("Get mail error: " + result);
            return;
        }

		// The reply is decoded only for its success flag; nothing else in it is used.
		var table = JsonUtils.ForceGetHashtable(JSON.JsonDecode(result));
        var success = JsonUtils.TryParseInt(table, "success", 0);

        if (success == 1)
        {
            if (_onSuccess != null)
                _onSuccess();
        }
        else
        {
            if (_onError != null)
                _onError();
        }
    }
}
