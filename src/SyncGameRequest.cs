/*
 * Builds and sends one sync POST. The caller fills optional sections through the Set methods, then
 * Execute builds the form in MakeRequest and queues a WWWRequestTask to SyncURL with OnComplete as
 * the callback. A section is included only when it was set: money and lives by their -1 sentinels,
 * levels and inventory by null, friends by a non-empty array. OnComplete sends error responses and
 * parse exceptions to _onError. On success it saves the response version, which the next
 * MakeRequest sends back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SyncGameRequest : IRemoteRequest
{
    /// <summary>
    /// PlayerPrefs key that holds the last server version; it is read in MakeRequest and written in
    /// OnComplete.
    /// </summary>
    public const string SyncRequestVersionKey = "SyncRequestVersionKey";
    private readonly bool _requestGameState;
    private string[] _appFriends;
    private bool _forceLifesSync;
    private int _maxUnlockedLevel;
    /// <summary>
    /// -1 means SetLifes was not called, so no life fields are sent.
    /// </summary>
    private int _lifes = -1;
    private int _lifesMax = -1;
    private List<SyncInventoryInfo> _inventory;
    private List<LevelInfo> _levels;

    /// <summary>
    /// -1 means SetMoney was not called; a negative value passed to SetMoney also suppresses the
    /// money fields.
    /// </summary>
    private int _money = -1;
    private int _moneyDelta = -1;
    private int _sector;
    private int _timeToLifesFullRestore;

    public Action<SyncData> _onSuccess;
    public Action<string> _onError;

    public SyncGameRequest(bool requestGameState, Action<SyncData> onSuccess, Action<string> onError = null)
    {
        _requestGameState = requestGameState;
        _onSuccess = onSuccess;
        _onError = onError;
    } 

    public void Execute()
    {
        var form = new RequestParams();

        MakeRequest(form);
        TaskManager.Instance.AddTask(new WWWRequestTask(RemoteSettings.SyncURL, form, OnComplete));

    }

    private void OnComplete(string result)
    {
        DebugUtils.Log("Sync server response : " + result);

        // Error responses are detected before any JSON parsing, so they never reach SyncData.
        if (RequestHelper.IsErrorResponse(result)) {
            if (_onError != null)
                _onError("Sync error: " + RequestHelper.GetResponseErrorCode(result) + " \n\n Response: " + result);
            return;
        }

        try
        {
            var response = new SyncData(JSON.JsonDecode(result));
            // The version is saved before _onSuccess runs. An exception thrown inside _onSuccess
            // is also caught below and reported as a sync exception, after the version is already
            // stored.
            PlayerPrefs.SetInt(SyncRequestVersionKey, response.Version);

            if (_onSuccess != null)
                _onSuccess(response);
        }
        catch (Exception e) {
            if (_onError != null)
                _onError("Sync exception: " + e + " \n\n Response: " + result);
        }
    }

    public void SetLevels(List<LevelInfo> levels, int maxUnlockedLevel, int sector)
    {
        _levels = levels;
        _maxUnlockedLevel = maxUnlockedLevel;
        _sector = sector;
    }

    public void SetInventory(List<SyncInventoryInfo> inventory)
    {
        _inventory = inventory;
    }

    public void SetMoney(int money, int lastSyncedMoney)
    {
        _money = money;
        // Money 150 with 100 last synced sends value 150 and delta 50.
        _moneyDelta = money - lastSyncedMoney;
    }

    public void SetLifes(int lifes, double timeToFullRestore, int maxLifes, bool forceLifesSync)
    {
        _lifes = lifes;
        _lifesMax = maxLifes;
        // The cast truncates fractional seconds toward zero; 12.9 becomes 12.
        _timeToLifesFullRestore = (int)timeToFullRestore;
        _forceLifesSync = forceLifesSync; 
    }

    public void SetAppFriends(string[] appFriends)
    {
        try
        {
            // The array is copied. A null argument throws on Length before assignment, so the
            // exception is logged and _appFriends keeps its old value.
            _appFriends = new string[appFriends.Length]; 
            for (int i = 0; i < appFriends.Length; i++)
            {
                _appFriends[i] = appFriends[i];
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public void MakeRequest(RequestParams form)
    {
        PostRequestBuilder.AddGeneralParamsToForm(form, "Synchronization", "synchronize");
        PostRequestBuilder.AddAppVersionToForm(form);

        PostRequestBuilder.AddParamToForm(form, "getFullData", _requestGameState ? 1 : 0);
        // Sends the version from the last successful response, or 0 if none was stored.
        PostRequestBuilder.AddParamToForm(form, "version", PlayerPrefs.GetInt(SyncRequestVersionKey, 0));
        PostRequestBuilder.AddParamToForm(form, "device_id", SystemInfo.deviceUniqueIdentifier);
        // Unix time in whole seconds, taken from UTC now and truncated to int.
        PostRequestBuilder.AddParamToForm(form, "timestamp", ((int)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds).ToString());

        if (_money >= 0)
        {
            form.AddField(PostRequestBuilder.CreateDeepKey("value", "money"), _money);
            form.AddField(PostRequestBuilder.CreateDeepKey("delta", "money"), _moneyDelta);
        }

        if (_lifes >= 0)
        {
            form.AddField(PostRequestBuilder.CreateDeepKey("current", "life"), _lifes);
            form.AddField(PostRequestBuilder.CreateDeepKey("timeToRecover", "life"), _timeToLifesFullRestore);
            form.AddField(PostRequestBuilder.CreateDeepKey("max", "life"), _lifesMax);
            form.AddField(PostRequestBuilder.CreateDeepKey("lifeExtra", "life"), _forceLifesSync ? 1 : 0);
        }

        if (_levels != null)
        { 
            PostRequestBuilder.AddParamToForm(form, "level", _maxUnlockedLevel);

            // Sector is sent only when positive.
            if (_sector > 0) PostRequestBuilder.AddParamToForm(form, "sector", _sector);

            var levelsRecords = new Dictionary<string, int[]>();
            var bonusLevelsRecords = new Dictionary<string, int[]>();

            _levels.ForEach(info =>
            {
                // Bonus levels go in a separate map sent as "bonusLevels".
                var records = info.IsBonus ? bonusLevelsRecords : levelsRecords;

                int[] record =
                    {
                        info.Score,
                        info.StarsCount
                    };
                // Keys are level ids, so two infos with the same id in the same group make
                // Dictionary.Add throw out of MakeRequest.
                records.Add(info.LevelId.ToString(), record);
            });

            PostRequestBuilder.AddDictionaryToForm(form, levelsRecords, "levels");
            PostRequestBuilder.AddDictionaryToForm(form, bonusLevelsRecords, "bonusLevels");
        }

        if (_inventory != null)
        {
            var bonuses = new Dictionary<string, int[]>();
            var boosters = new Dictionary<string, int[]>();

            _inventory.ForEach(info =>
            {
                // Items with no change since the last sync are not sent.
                if (info.DeltaAmount == 0) return; 

                var group = InventoryItems.AllBonuses.Contains(info.ItemId) ? bonuses
                    : InventoryItems.AllBoosters.Contains(info.ItemId) ? boosters : null;
                // Items that are in neither the bonus list nor the booster list are dropped.
                if (group == null) return;

                int[] item =
                    {
                        info.Amount,
                        info.DeltaAmount
                    };
                // The key is only the last character of ItemId; an id ending in "3" is keyed "3".
                // Two sent items in one group that end in the same character make Add throw.
                group.Add(info.ItemId.Substring(info.ItemId.Length - 1, 1), item);
            });

            PostRequestBuilder.AddDictionaryToForm(form, bonuses, "bonuses");
            PostRequestBuilder.AddDictionaryToForm(form, boosters, "boosters");
        }

        if(_appFriends != null && _appFriends.Length > 0)
        {
            PostRequestBuilder.AddArrayToForm(form, _appFriends, "friendIds");
        }

        // Added after all other fields.
        PostRequestBuilder.AddSigKeyToForm(form);
    }
}
