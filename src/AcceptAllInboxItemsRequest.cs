/*
 * Asks the Mail controller's acceptItemAll method to accept the whole inbox in one call, sending
 * no form fields. When CheckResponseIsError does not flag the reply, the JSON is decoded and an
 * integer success flag is read. Only a value of 1 builds an AcceptedMailItemInfo from the full
 * reply and hands it to the success callback; any other value goes to the error callback.
 */
using System;
using P31RestKit;
using UnityEngine;

public class AcceptAllInboxItemsRequest : BaseRemoteRequest
{
    private readonly Action<AcceptedMailItemInfo> _onSuccess;
    private readonly Action _onError;

    public AcceptAllInboxItemsRequest(Action<AcceptedMailItemInfo> onSuccess, Action onError)
    {
        _onSuccess = onSuccess;
        _onError = onError;
    }

    protected override string ServerUrl
    {
        get
        {
            return RemoteSettings.AcceptAllItemsRequestsURL;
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
            return "acceptItemAll";
        }
    }

    /// <summary>
    /// Nothing is posted, so the call names no particular item.
    /// </summary>
    protected override void MakeRequest(RequestParams form)
    {
    }

    protected override void OnComplete(string result)
    {
        DebugUtils.Log("Accept all items server response: " + result, DebugLevel.Debug);
        if (CheckResponseIsError(result, _onError))
        {
            Debug.LogWarning("Get mail error: " + result);
            return;
        }
        var jsonObj = JSON.JsonDecode(result);
        var table = JsonUtils.ForceGetHashtable(jsonObj);
        // A reply without a success key reads as 0 and takes the error path.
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
