/*
 * Asks the Mail controller's flushRequests method to clear every pending request, with no form
 * fields. Unlike the per-item flush, the reply is not checked for a success flag: any reply that
 * CheckResponseIsError lets through counts as success and calls the success callback.
 */
using System;
using P31RestKit;
using UnityEngine;

public class FlushAllRequestsRequest : BaseRemoteRequest
{
    private Action _onSuccess;
    private Action _onError;

    public FlushAllRequestsRequest(Action onSuccess, Action onError)
    {
        _onSuccess = onSuccess;
        _onError = onError;
    }

    protected override string ServerUrl
    {
        get
        {
            return RemoteSettings.FlushAllRequestsURL;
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
            return "flushRequests";
        }
    }

    /// <summary>
    /// Nothing is posted, so the call names no single request.
    /// </summary>
    protected override void MakeRequest(RequestParams form)
    {
    }

    protected override void OnComplete(string result)
    {
        DebugUtils.Log("Flush all items server response: " + result, DebugLevel.Debug);
        if (CheckResponseIsError(result, _onError))
        {
            Debug.LogWarning("Get mail error: " + result);
            return;
        }
        if (_onSuccess != null)
            _onSuccess();
    }
}
