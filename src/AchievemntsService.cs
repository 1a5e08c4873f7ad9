/*
 * Collects every BaseAchievement in the scene and runs them all through one lifecycle. Start logs
 * the start-game action, then calls Init on each one. A coroutine then calls Process on each at a
 * fixed period. When the service is destroyed, each achievement gets a last Process and then
 * OnDestroy. ResetAllAchievements does that same teardown and then calls Init again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchievemntsService : MonoBehaviour
{
    public float ProcessPeriod = 5f;

    private List<IAchievement> _achievements = new List<IAchievement>();

    void Awake()
    {
        // The list is filled in Awake so it is complete before Start calls Init. FindObjectsOfType
        // returns only active objects.
        var achievementsObjects = FindObjectsOfType<BaseAchievement>();
        foreach (var baseAchievement in achievementsObjects)
        {
            _achievements.Add(baseAchievement);            
        }
    }

	void Start () {
        ActionsManager.LogAction(Achievements.StartGameAchievementId);
        foreach (var achievement in _achievements)
	    {
	        achievement.Init();
	    }
        // The coroutine is started by name so that StopCoroutine can stop it by the same name.
        StartCoroutine("ProcessAchievements");
	}

    void OnDestroy()
    {
        StopCoroutine("ProcessAchievements");
        foreach (var achievement in _achievements)
        {
            // Process runs before OnDestroy so that counts still pending are sent as actions
            // before the state is cleared.
            achievement.Process();
            achievement.OnDestroy();
        }
    }

    IEnumerator ProcessAchievements()
    {
        while (true)
        {
            // The first pass comes one full ProcessPeriod after Start, not straight away.
            yield return new WaitForSeconds(ProcessPeriod);
            foreach (var achievement in _achievements)
            {
                achievement.Process();
            }
        }
    }

    public static void ResetAllAchievements()
    {
        var service = FindObjectOfType<AchievemntsService>();
        foreach (var achievement in service._achievements)
        {
            achievement.Process();
            achievement.OnDestroy();
            achievement.Init();
        }
    }
}
