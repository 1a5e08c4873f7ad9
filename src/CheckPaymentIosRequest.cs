/*
 * Sends an iOS purchase receipt to the payment endpoint for a server-side check. The returned
 * status text is mapped onto a PaymentsStatus value and passed to the response callback, while
 * transport or server errors go to the error callback instead.
 */
using System;
using UnityEngine;

public class CheckPaymentIosRequest : IRemoteRequest
{
    private readonly Action<PaymentsStatus> _onResponse;
    private readonly Action _onError;
    private readonly string _receipt;

    public CheckPaymentIosRequest(string receipt, Action<PaymentsStatus> onResponse, Action onError)
    {
        _onResponse = onResponse;
        _onError = onError;
        _receipt = receipt;
    }

    public void Execute()
    {
        var form = new WWWForm();
        form.AddField("receipt", _receipt);

        var userId = SocialNetwork.Get.UserId;
        // The user id is sent only when the social network reports one, so a receipt can also be
        // checked without it.
        if (!string.IsNullOrEmpty(userId))
        {
            form.AddField("userId", userId);
        }
        
        var task = new WWWRequestTask(RemoteSettings.CheckIosPaymentRequestURL, form, OnComplete);
        TaskManager.Instance.AddTask(task);
    }

    private void OnComplete(string result)
    {
		DebugUtils.Log("Check ios payment server response: " + result, DebugLevel.Debug);
        // A response that passes the generic error test but lacks "status" is still treated as an
        // error.
        if (RequestHelper.IsErrorResponse(result) || !result.Contains("status"))
        {
            Debug.LogError("Check ios payment error: " + RequestHelper.GetResponseErrorCode(result) + " \n\n Response: " + result);

            if (_onError != null)
            {
                _onError();
            }
        }
        else
        {
            var json = JsonUtils.ForceGetHashtable(JSON.JsonDecode(result));
            var status = json["status"].ToString();

            // Undefined remains the result for any status text outside the four known values, e.g.
            // "pending". It is still delivered to the response callback after the log message.
            var paymentStatus = PaymentsStatus.Undefined;
            switch (status)
            {
                case "success":
                    {
                        paymentStatus = PaymentsStatus.Success;
                        break;
                    }
                case "fail":
                    {
                        paymentStatus = PaymentsStatus.Fail;
                        break;
                    }
                case "dup":
                    {
                        paymentStatus = PaymentsStatus.Duplicate;
                        break;
                    }
                case "invalid":
                    {
                        paymentStatus = PaymentsStatus.Invalid;
                        break;
                    }
                default:
                    {
                        Debug.LogError("Can't parse payment status");
                        break;
                    }
            }

            _onResponse(paymentStatus);
        }
    }
}
