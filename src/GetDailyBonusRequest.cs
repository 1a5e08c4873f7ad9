/*
 * Claims the daily bonus for a given day index through the signed pipeline of BaseRemoteRequest,
 * sending the index as the field p[dailyBonus]. The first award parsed from the reply goes to the
 * success callback.
 */
using System;
using UnityEngine;

public class GetDailyBonusRequest : BaseRemoteRequest
{
    private readonly int _bonusDayIndex;
    private readonly Action<AwardMeta> _onSuccess;
    private readonly Action _onError;

    public GetDailyBonusRequest(int bonusDayIndex, Action<AwardMeta> onSuccess, Action onError)
    {
        _bonusDayIndex = bonusDayIndex;
        _onSuccess = onSuccess;
        _onError = onError;
    }

    protected override string ServerUrl { get { return RemoteSettings.GetDailyBonusRequestsURL; } }
    protected override string Controller { get { return RemoteSettings.GameControllerName; } }
    protected override string Method { get { return RemoteSettings.GetDailyBonusMethodName; } }

    protected override void MakeRequest(RequestParams form)
    {
        PostRequestBuilder.AddParamToForm(form, "dailyBonus", _bonusDayIndex);
    }

    protected override void OnComplete(string result)
    {
        var json = JsonUtils.ForceGetHashtable(JSON.JsonDecode(result));
        // A response that yields no table ends the request as an error.
        if (json == null)
        {
            if (_onError != null)
            {
                _onError();
            }
            return;
        }
        
        // Only exactly 1 counts as success; a missing or unparsable field yields the default 0,
        // which is an error.
        var success = JsonUtils.TryParseInt(json, "success", 0);
        if (success == 1)
        {

            var awards = AwardMeta.ParseFromJson(JsonUtils.ForceGetHashtable(json["award"]));
            // Only the first award is passed on. A success response whose award parses to zero
            // entries is reported as an error.
            if (awards.Count > 0)
            {
                var award = awards[0];
                if (_onSuccess != null)
                {
                    _onSuccess(award);
                }
            }
            else
            {
                if (_onError != null)
                {
                    _onError();
                }
            }
        }
        else
        {
            if (_onError != null)
            {
                _onError();
            }
        }
    }
}
