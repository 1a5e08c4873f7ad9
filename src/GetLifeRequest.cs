/*
 * Sends a life request to a set of users through the Mail controller's requestLife method, posting
 * their ids as the userIds array. A reply that passes CheckResponseIsError is decoded, and its
 * sendedUsers list is passed to the success callback as an array; no success flag is read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using P31RestKit;

public class GetLifeRequest : BaseRemoteRequest
{
    private IEnumerable<string> _ids;
    private Action<string[]> _onSuccess;
    private Action _onError;

    public GetLifeRequest(IEnumerable<string> ids, Action<string[]> onSuccess, Action onError)
    {
        _ids = ids;
        _onSuccess = onSuccess;
        _onError = onError;
    }

    protected override string ServerUrl
    {
        get
        {
            return RemoteSettings.RequestLifeURL;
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
            return "requestLife";
        }
    }

    protected override void MakeRequest(RequestParams form)
    {
        PostRequestBuilder.AddArrayToForm(form, _ids, "userIds");
    }

    protected override void OnComplete(string result)
    {
        DebugUtils.Log("Request life server response: " + result, DebugLevel.Debug);
        if (CheckResponseIsError(result, _onError))
        {
            UnityEngine.Debug.LogWarning("Get mail error: " + result);
            return;
        }

        var table = JsonUtils.ForceGetHashtable(JSON.JsonDecode(result));
        var userIds = new List<string>();
        // A reply without sendedUsers leaves the list empty, so the callback gets a zero-length
        // array rather than null.
        JsonUtils.ParseStringArray(table, "sendedUsers", userIds);
        if (_onSuccess != null)
            _onSuccess(userIds.ToArray());
    }
}
