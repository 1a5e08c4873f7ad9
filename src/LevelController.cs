/*
 * Saves progress when a level ends. It records the level's score and stars and unlocks the next
 * level. When the star count improves, it also opens star-gated locks and bonus levels. Start
 * subscribes to LevelFinishedEvent, unpauses and caches the level info; OnDestroy unpauses and
 * unsubscribes.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelController : MonoBehaviour {

    private bool isBonus = false;

	void Start () {
		EventsBus.AddEventListener (typeof(LevelFinishedEvent), OnLevelFinishedEvent);
        PauseController.Paused = false;
        GameplaySettings.LastLevelInfo = GameDbController.Instance.GetLevelInfo (GameplaySettings.Level);
	}

    private void OnDestroy()
    {
        PauseController.Paused = false;
        EventsBus.RemoveEventListener(OnLevelFinishedEvent);
    }

    void OnLevelFinishedEvent(IEvent @event) {
        var e = @event as LevelFinishedEvent;

        // The stored stars are read before UpdateCurrentLevelMeta overwrites the record, so the
        // comparison below sees the earlier count.
        LevelInfo levelInfo = GameDbController.Instance.GetLevelInfo(GameplaySettings.Level);
        
        int stars = levelInfo != null ? levelInfo.StarsCount : 0;

        
        if (AppModel.LevelModel.Metadata.IsTimeLimitedLevel) {
            TimeLevelsPrefs.ClearBonusTimeFactor(GameplaySettings.Level);
        }

        // isBonus must be set before both update calls, which read it.
        isBonus = GameMapMetaManager.Instance.LevelIsBonus(GameplaySettings.Level);
        
        UpdateCurrentLevelMeta(
			GameplaySettings.Level, 
			e.Score, 
			e.Stars);
		
		//update next level meta if needed and not last one
		UpdateNextLevelMeta (
			GameplaySettings.Level);

        // Locks are checked again only when this run beat the stored stars, for example 3 stars
        // over a stored 2.
        if (e.Stars > stars) {
            OpenLocks();
        }

        ActionsManager.LogAction("level_stars_" + e.Stars, 1);
    }

    void UpdateCurrentLevelMeta (int levelId, int score, int stars) {
        GameDbController.Instance.UpdateLevelInfo(new LevelInfo(levelId, score, stars, true, isBonus, 0), false);
        
        if (levelId == 15) {
            RatingABTest.IsStarted = true;
        }
    }

	void UpdateNextLevelMeta (int levelId) {   
        if (isBonus) return;

		Dictionary<int, LockMeta> chapterLocks = 
			GameMapMetaManager.Instance.GetChapterLocks(
				GameplaySettings.Chapter);
			
		// The next level is created only when this level is not a chapter lock point and the next
		// level has no record yet, so replays do not reset it.
		if (!chapterLocks.ContainsKey(levelId) && 
			GameDbController.Instance.GetLevelInfo(levelId+1) == null) {
			
			GameDbController.Instance.UpdateLevelInfo(new LevelInfo(levelId + 1, 0, 0, false, false, 0), false);
			
			GameplaySettings.LastPlayedLevel = levelId + 1;  
			ActionsManager.LogAction("level_unlocked", 1);
		}
	}

    void OpenLocks() {
        int totalStars = GameDbController.Instance.GetTotalStars();
        
        Dictionary<int, LockMeta> lockMetas = GameMapMetaManager.Instance.LockMetas;
        List<BonusLevelMeta> bonusLevelMetas = GameMapMetaManager.Instance.BonusLevels;

        // A lock opens the level after it only if the total stars cover its requirement, the
        // lock's own level has at least one star and the next level has no record.
        foreach (KeyValuePair<int, LockMeta> lockMeta in lockMetas) {
            if (lockMeta.Value.StarsAmount <= totalStars &&
                GameDbController.Instance.GetLevelInfo(lockMeta.Key + 1) == null) {
                LevelInfo levelInfo = GameDbController.Instance.GetLevelInfo(lockMeta.Key);
				if (levelInfo != null && levelInfo.StarsCount > 0) {
                	GameDbController.Instance.UpdateLevelInfo(new LevelInfo(lockMeta.Key + 1, 0, 0, false, false, 0), false);
				}
            }
        }

        // A bonus level gets a fresh record once enough stars are held and the level after its
        // anchor level exists.
        foreach (BonusLevelMeta bonusLevelMeta in bonusLevelMetas) {
            if (bonusLevelMeta.UnlockInfo.StarsAmount <= totalStars &&
                GameDbController.Instance.GetLevelInfo(bonusLevelMeta.AfterLevelId + 1) != null) {
                GameDbController.Instance.UpdateLevelInfo(new LevelInfo(bonusLevelMeta.LevelId, 0, 0, false, true, 0), false);
            }
        }
    }
}
