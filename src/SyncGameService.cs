/*
 * Keeps local progress and the server in step through a lazily created singleton. Synchronize
 * returns false when the server is unavailable. For a full sync it first asks for app friends, and
 * either callback then builds and runs a request; otherwise it sends a request at once. OnSuccess
 * applies the game state on the calling thread, then runs the database updates in an AsyncTask.
 * When that task completes it shows the update dialog, the auth bonus and the daily bonus, then
 * raises OnSycnhronized. Resuming after RemoteSettings.FullSyncAfterMinutes forces a full sync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Threading;
using Node;

public class SyncGameService : MonoBehaviour
{ 
    public const string NeedForceLifesSyncKey = "NeedForceLifesSyncKey";
    private static SyncGameService _instance;
    private DateTime _appPauseTime;
	
	public event Action<string[]> OnGetAppFriends;
	public event Action OnSycnhronized;

    public event Action OnPlayerSynced;

    private DateTime startTime;
	 

    public bool NeedFullSycnhronisation{ get; set; }

    /// <summary>
    /// The first access creates a GameObject with this component; Awake runs during AddComponent,
    /// so the instance survives scene loads and starts with a full sync pending.
    /// </summary>
    public static SyncGameService Instance
    {
        get
        {
            if (_instance == null)
            {
                Debug.Log("LLLLL");
                var go = new GameObject("SyncGameService");
                _instance = go.AddComponent<SyncGameService>();
            }
            return _instance;
        }
    }

	void Awake()
	{
		DontDestroyOnLoad(this);
		NeedFullSycnhronisation = true;
	}

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            _appPauseTime = DateTime.Now;
        }
        else
        {
            var appPauseInterval = DateTime.Now - _appPauseTime;
            // With a 30-minute setting, a 45-minute pause triggers a full sync on resume and a
            // 10-minute one does nothing.
            if (appPauseInterval.TotalMinutes >= RemoteSettings.FullSyncAfterMinutes)
            {
                NeedFullSycnhronisation = true;
                Synchronize();
            }
        }
    }

    public bool Synchronize()
    {
        startTime = DateTime.Now;
        if (!RemoteService.IsServerAvailable)
		    return false;
		
		if (NeedFullSycnhronisation) {
			// Either friends callback ends in a request; only the success path adds friend ids and
			// raises OnGetAppFriends.
			SocialNetwork.Get.GetAppFriends(OnAppFriendsGetted,OnAppFriendsGettingError);

		} else {
			CreateSyncRequest().Execute();
		}
        
		return true;
    }


	private SyncGameRequest CreateSyncRequest() {
		// sync game state included to get actual date
		var request = new SyncGameRequest(NeedFullSycnhronisation, OnSuccess, OnError);

		var maxUnlockedLevel = GameDbController.Instance.GetLastUnlockedLevelIndex();
		// Sector is derived from the highest unlocked level and sent only when positive.
		var sector = GameMapMetaManager.Instance.GetSectorForLevel(maxUnlockedLevel);
		request.SetLevels(GameDbController.Instance.GetUnsyncedLevelsInfos(), maxUnlockedLevel, sector);

		request.SetInventory(GameDbController.Instance.GetFullInventory());
		request.SetMoney(GameDbController.Instance.GetMoney(), GameDbController.Instance.GetLastSyncedMoney());
		// The force flag is read from PlayerPrefs and reset to 0 in UpdateGameState once a
		// response arrives.
		request.SetLifes(PlayerLifes.Lifes, PlayerLifes.TimeToFullLifesRestore, PlayerLifes.LifesMax, PlayerPrefs.GetInt(NeedForceLifesSyncKey, 0) == 1);

		return request;
	}

    private void OnAppFriendsGetted(string[] ids)
    {
        var request = CreateSyncRequest();
        request.SetAppFriends(ids);
        request.Execute();

        if (OnGetAppFriends != null)
            OnGetAppFriends(ids);
    }

    private void OnAppFriendsGettingError(string error)
    {
        CreateSyncRequest().Execute();
    }

    private void OnError(string error)
    {
        Debug.LogError(error);
    } 

    /// <summary>
    /// Runs inside the AsyncTask started by OnSuccess. Levels are marked synced before the server
    /// data is written, the steps run in order with short sleeps between them, and the database is
    /// closed at the end.
    /// </summary>
    private void UpdateData(SyncData data, string playerId)
    {
        GameDbController.Instance.SetLevelsToSynced();
        Thread.Sleep(50);
        UpdateInventory(data);
        Thread.Sleep(50);
        UpdateLevelsProgress(data, playerId);

        GameDbController.Instance.Close();
       
    }

    private void UpdateInventory(SyncData data)
    {
        
        foreach (var item in data.InventoryItems)
        {
            // The server amount is passed for both amount arguments.
            GameDbController.Instance.SetAmountInInventory(item.Key, item.Value, item.Value);
        }
    }

	private void UpdateLevelsProgress(SyncData data, string playerId) {
		// The player's own entry is applied and removed, so the loop below sees only friends.
		if (data.UsersProgress.Keys.Contains(playerId)) {
			UpdateUserProgress(data.UsersProgress[playerId]);
			data.UsersProgress.Remove(playerId);
		}

        foreach (int id in data.UnockedBonusLevels)
			GameDbController.Instance.UpdateLevelInfo(new LevelInfo(id, 0, 0, false, true));

        // Queues RaisePlayerSynced so OnPlayerSynced is raised through ActionQueue rather than
        // from this background thread.
        ActionQueue.Instance.AddAction(RaisePlayerSynced);

		if (data.UsersProgress.Count > 0) {
			var oldFriendsInfos = GameDbController.Instance.GetAllFriendLevelInfos();
            
            foreach (var info in data.UsersProgress) {
				UpdateFriendProgress(info.Key, info.Value, oldFriendsInfos);
                Thread.Sleep(50);
            }
		}
    }

    /// <summary>
    /// Picks levels that are absent from the database or whose score differs. If the database holds
    /// level 4 with score 900, an incoming score of 900 is skipped even when its star count
    /// changed, and 1200 is kept. Each lookup is a linear Find.
    /// </summary>
    private List<LevelInfo> GetLevelsToInsert(List<LevelInfo> levelInfos, List<LevelInfo> dbLevelInfos) {
        List<LevelInfo> levelsToInsert = new List<LevelInfo>();

        foreach (var info in levelInfos)
        {
            var dbInfo = dbLevelInfos.Find(i => i.LevelId == info.LevelId);
            if (dbInfo == null || dbInfo.Score != info.Score)
                levelsToInsert.Add(info);
        }

        return levelsToInsert;
    }

	private void UpdateUserProgress(List<LevelInfo> levelInfos) {
		// Reads the player's levels over the full index range.
		var oldUserLevelInfos = GameDbController.Instance.GetPlayerLevelsInfos(0, int.MaxValue);
        var levelsToInsert = GetLevelsToInsert(levelInfos, oldUserLevelInfos);

        GameDbController.Instance.UpdateLevelInfos(levelsToInsert);
    }

    private void UpdateFriendProgress(string friendId, List<LevelInfo> levelInfos, Dictionary<string, List<LevelInfo>> allFriendDBInfos)
    {
        // A friend with no stored levels gets every incoming level written.
        List<LevelInfo> levelsToInsert = allFriendDBInfos.ContainsKey(friendId) ?
            GetLevelsToInsert(levelInfos, allFriendDBInfos[friendId]) : levelInfos;

        if (levelsToInsert.Count == 0) return;

        GameDbController.Instance.UpdateFriendLevelInfos(friendId, levelsToInsert);
    }

    /// <summary>
    /// Called from OnSuccess before the async database work. Fields at -1 (not sent) are skipped.
    /// The force-lives flag is cleared whenever the response has a game section.
    /// </summary>
    public void UpdateGameState(SyncData data)
    {
        if (data.Game == null) return;

        if (data.Game.Money >= 0)
            GameDbController.Instance.UpdateMoney(data.Game.Money, data.Game.Money);

        if (data.Game.Lifes >= 0) {
            PlayerLifes.Lifes = data.Game.Lifes;
        }

        if (data.Game.LifesExtra >= 0) {
            PlayerLifes.SetExtraLifes(data.Game.LifesExtra);
        }

        PlayerPrefs.SetInt(NeedForceLifesSyncKey, 0);

        if (data.Game.TimeToRecoverAllLifes > 0 && data.ServerTime > 0) {
            if (PlayerLifes.Lifes < PlayerLifes.LifesMax) {
                // The server sends an absolute time, so subtracting server time gives the
                // remaining seconds: 1000 - 400 sets 600. This is applied only when below max
                // lives and both values are positive.
                var timeToRest = data.Game.TimeToRecoverAllLifes - data.ServerTime;
                PlayerLifes.TimeToFullLifesRestore = timeToRest;
            }
        }

        if (data.Game.Level > 0)
        {
            int lastLevel = GameDbController.Instance.GetLastUnlockedLevelIndex();
            // Writes every level after the last unlocked one up to the server level. With last 5
            // and server 8 it writes 6 and 7 with the flag true and 8 with it false. A server
            // level at or below the local one writes nothing.
            for (int i = lastLevel + 1; i <= data.Game.Level; i++)
            {
                GameDbController.Instance.UpdateLevelInfo(new LevelInfo(i, 0, 0, i < data.Game.Level, false));
            }
        }
    }

    private void GetDailyBonus(int dayIndex, bool forceLater = false)
    {
        var request = new GetDailyBonusRequest(dayIndex, (award) =>
        {
            TaskManager.Instance.AddTask(new RunActionTask(() =>
            {
                // The popup is shown only on the start scene when not deferred. Otherwise the
                // award is applied now and stored as notify-only, so ShowStoredAwards later shows
                // it without applying it again.
                if (Application.loadedLevelName == GUIStarter.StartSceneName && !forceLater)
                {
                    AwardsService.ApplyAwardWithDialog(award, true, "dailyBonusPopupName");
                }
                else
                {
                    AwardsService.ApplyAward(award, true);
                    award.JustNotify = true;
                    GameDbController.Instance.PushString(award.ToString());
                }
            }));
        }, null);
        request.Execute();
    }

    private void GetMoneyAuthBonus(int amount, bool forceLater = false)
    {
        var award = new AwardMeta("money", amount, true);

        TaskManager.Instance.AddTask(new RunActionTask(() =>
        {
            if (Application.loadedLevelName == GUIStarter.StartSceneName && !forceLater)
            {
                AwardsService.ApplyAwardWithDialog(award, true, "authorizationBonusPopupName");
            }
            else
            {
                // Not applied here: the synced money holds it; the stored copy is only shown later.
                GameDbController.Instance.PushString(award.ToString());
            }
        }));
    }

    private void ShowUpdateDialog(int updateType)
    {
        TaskManager.Instance.AddTask(new RunActionTask(() =>
        {
            // Type 2 requires an update; any other positive value offers a new version.
            PopupCheckVersion.Show(updateType == 2 ? VersionType.RequireUpdate : VersionType.NewVersion);
        }));
    }

    private void OnSuccess(SyncData syncData)
    {
        // The user id is captured here and passed into the async task.
        string playerId = SocialNetwork.Get.UserId;

        UpdateGameState(syncData);

        if (syncData.Mail != null)
            MailService.ActualMail = syncData.Mail;

        TaskManager.Instance.AddTask(new AsyncTask(() => UpdateData(syncData, playerId)),
            complete: (task) =>
                {
                if (syncData.UpdateRequired > 0)
                {
                    ShowUpdateDialog(syncData.UpdateRequired);
                }

                if (syncData.Game != null && syncData.MobileAwardGold > 0)
                {
                    // Bonuses are deferred whenever an earlier popup is shown: the auth bonus if
                    // an update dialog appears, and the daily bonus if either of them does. This
                    // keeps popups from stacking.
                    GetMoneyAuthBonus(syncData.MobileAwardGold, syncData.UpdateRequired > 0);
                }

                if (syncData.Game != null && syncData.Game.DailyBonus > 0)
                {
                    GetDailyBonus(syncData.Game.DailyBonus, syncData.MobileAwardGold > 0 || syncData.UpdateRequired > 0);
                }
				
				GameplaySettings.IsSocialGoldGained = true;

                if (OnSycnhronized != null)
                    OnSycnhronized();
            });

        // Cleared as soon as the async work is scheduled, not when it completes.
        NeedFullSycnhronisation = false;
		MoneyService.OnMoneyUpdated();
    }
    
    private void RaisePlayerSynced()
    {
        if (OnPlayerSynced != null)
            OnPlayerSynced();
    }

}
