/*
 * Clears scheduled notifications on start and on resume. On pause or quit it schedules one for
 * when lives are fully restored, unless lives are already full. The time stored under
 * LastNotificationTimeKey blocks a second schedule until that time passes, and clearing removes
 * the key.
 */
using UnityEngine;
using System;

public class GameNotificationsManager : MonoBehaviour
{
    public const string LastNotificationTimeKey = "LastLifesNotificationTimeKey";

    void Start()
    {
        GameNotificationService.ClearLocalNotifications();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            SetupLifesNotification();
        }
        else
        {
            GameNotificationService.ClearLocalNotifications();
        }
    }

    void OnApplicationQuit()
    {
        SetupLifesNotification();
    }

    private void SetupLifesNotification()
    {
        var isPlayerRestoredAllLifes = PlayerLifes.Lifes >= PlayerLifes.LifesMax;
        if (isPlayerRestoredAllLifes)
        {
            GameNotificationService.ClearLocalNotifications();
        }
        // Send new notification only if previous one are in past, so this means that player are not playing.
        else if (!PlayerPrefs.HasKey(LastNotificationTimeKey) ||
            DateTime.Parse(PlayerPrefs.GetString(LastNotificationTimeKey)) < DateTime.Now)
        {
            // The unshifted restore time is stored in the current culture's format and parsed back
            // with DateTime.Parse on the next check.
            var restoreTime = DateTime.Now.AddSeconds(PlayerLifes.TimeToFullLifesRestore);
            GameNotificationService.ScheduleLifesRestoredNotification(restoreTime);
            PlayerPrefs.SetString(LastNotificationTimeKey, restoreTime.ToString());
        }
    }
}
