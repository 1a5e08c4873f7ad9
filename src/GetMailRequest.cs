/*
 * Fetches the player's mail through the Mail controller's get method, with no form fields, and
 * turns a valid reply into a Mail object for the success callback.
 */
using System;
using P31RestKit;

public class GetMailRequest : BaseRemoteRequest
{
    private readonly Action<Mail> _onSuccess;
    private readonly Action _onError;

    public GetMailRequest(Action<Mail> onSuccess, Action onError)
    {
        _onSuccess = onSuccess;
        _onError = onError;
    }

    protected override string ServerUrl
    {
        get
        {
            return RemoteSettings.GetMailURL;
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
            return "get";
        }
    }

    protected override void MakeRequest(RequestParams form)
    {
    }

    protected override void OnComplete(string result)
    {
        DebugUtils.Log("Get mail server response: " + result, DebugLevel.Debug);
        // Validity is judged by substring tests on the raw text instead of CheckResponseIsError:
        // the reply must be non-empty, start with an opening brace, contain post and not contain
        // error anywhere.
        if (string.IsNullOrEmpty(result) || result.Contains("error") || !result.StartsWith("{") || !result.Contains("post"))
        {
            UnityEngine.Debug.LogWarning("Get mail error: " + result);
            if(_onError!=null)
                _onError();
            return;
        }
        var mail = new Mail(JSON.JsonDecode(result));
        if (_onSuccess != null)
            _onSuccess(mail);
    }
}
