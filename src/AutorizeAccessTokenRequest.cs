/*
 * Exchanges a social network access token and user id for the game server's own auth key. The
 * constructor builds the POST form, Execute queues it as a web task for CheckTockenURL, and
 * OnComplete passes either the key to the success callback or a text message to the error
 * callback.
 */
using System;
using UnityEngine;

public class AutorizeAccessTokenRequest : IRemoteRequest
{
    private readonly Action<string> _onSuccess;
    private readonly Action<string> _onError;
    private readonly WWWForm _form;

    public AutorizeAccessTokenRequest(string token, string userId, Action<string> onSuccess, Action<string> onError)
    {
        _onSuccess = onSuccess;
        _onError = onError;
        // The form is built once here, so every Execute call posts the same token and user id.
        _form = new WWWForm();
        _form.AddField("token", token);
        _form.AddField("user_id", userId);
    }

    public void Execute()
    {
        var task = new WWWRequestTask(RemoteSettings.CheckTockenURL, _form, OnComplete);
        TaskManager.Instance.AddTask(task);
    }

    private void OnComplete(string result)
    {
		DebugUtils.Log("Autorize token server response received", DebugLevel.Debug);
        // A response without the text "authkey" is rejected here, before any JSON parsing.
        if (RequestHelper.IsErrorResponse(result) || !result.Contains("authkey"))
        {
            if (_onError != null)
            {
                _onError("Autorize token error: " + RequestHelper.GetResponseErrorCode(result) + " \n\n Response: " + result);
            }
        }
        else
        {
            try
            {
                var json = JsonUtils.ForceGetHashtable(JSON.JsonDecode(result));
                // A missing "success" field or a non-integer value throws and is reported through
                // the catch below. Any value above zero, e.g. 1, counts as success.
                var success = int.Parse(json["success"].ToString());
                if (success > 0)
                {
                    if (_onSuccess != null)
                    {
                        _onSuccess(json["authkey"].ToString());
                    }
                }
                else
                {
                    if (_onError != null)
                    {
                        _onError("Autorize token error: success = false \n\n Response: " + result);
                    }
                }
            }
            catch(Exception e)
            {
                if (_onError != null)
                {
                    _onError("Autorize token exception: " + e + " \n\n Response: " + result);
                }
            }
        }
    }
}
