/*
 * Posts an error code and log text to the log server, together with client version, device model
 * and user id, then optionally reports whether the post succeeded.
 */
using System;
using UnityEngine;

public class LogErrorRequest : IRemoteRequest
{
    private readonly string _code;
    private readonly string _text;
    private readonly Action<bool> _callback;

    public LogErrorRequest(string code, string text, Action<bool> callback = null)
    {
        _code = code;
        _text = text;
        _callback = callback;
    }

    public void Execute()
    {
        var form = new WWWForm();
        form.AddField("error_msg", _code);
        form.AddField("log", _text);
        form.AddField("flash_version", TrackedBundleVersion.current.version);
        form.AddField("user_agent", SystemInfo.deviceModel);
        var userId = SocialNetwork.Get.UserId;
        if (string.IsNullOrEmpty(userId))
        {
            // "0" is sent in place of a missing user id.
            userId = "0";
        }
        form.AddField("user_id", userId);

        var task = new WWWRequestTask(RemoteSettings.LogServerURL, form, OnComplete);
        TaskManager.Instance.AddTask(task);
    }

    private void OnComplete(string response)
    {
        if (_callback != null)
        {
            // An empty response counts as success; only a response containing "error" counts as a
            // failure.
            var success = string.IsNullOrEmpty(response) || !response.Contains("error");
            _callback(success);
        }
    }
}
