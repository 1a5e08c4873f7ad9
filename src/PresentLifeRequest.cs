/*
 * Sends lives as gifts to a set of users through the Mail controller's presentLife method, posting
 * their ids as the userIds array. Reply handling mirrors the life request: after
 * CheckResponseIsError, the sendedUsers list reaches the success callback as an array, and no
 * success flag is read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using P31RestKit;

public class PresentLifeRequest : BaseRemoteRequest
{
    private IEnumerable<string> _ids;
    private Action<string[]> _onSuccess;
    private Action _onError;

    public PresentLifeRequest(IEnumerable<string> ids, Action<string[]> onSuccess, Action onError)
    {
        _ids = ids;
        _onSuccess = onSuccess;
        _onError = onError;
    }

    protected override string ServerUrl
    {
        get
        {
            return RemoteSettings.PresentLifeURL;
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
            return "presentLife";
        }
    }

    protected override void MakeRequest(RequestParams form)
    {
        PostRequestBuilder.AddArrayToForm(form, _ids, "userIds");
    }

    protected override void OnComplete(string result)
    {
        DebugUtils.Log("Present life server response: " + result, DebugLevel.Debug);
        if (CheckResponseIsError(result, _onError))
        {
            UnityEngine.Debug.LogWarning("Get mail error: " + result);
            return;
        }

		var table = JsonUtils.ForceGetHashtable(JSON.JsonDecode(result));
        var userIds = new List<string>();
        // A missing sendedUsers key yields an empty array, not null.
        JsonUtils.ParseStringArray(table, "sendedUsers", userIds);
        if (_onSuccess != null)
            _onSuccess(userIds.ToArray());
    }
}
