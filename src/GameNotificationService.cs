using System;
using Assets.Scripts.UI.Windows;
using Assets.Scripts.UI.Windows.PopupHandling;
using UnityEngine;
/// <summary>
///  Schedules local notifications about restored lifes and clears scheduled ones.
/// </summary>
public static class GameNotificationService
{
    /// <summary>
    /// Notifications are placed between 10:00 and 21:59; the hour check compares whole hours only.
    /// </summary>
    public const int MinHourInDayToNotifications = 10;
    public const int MaxHourInDayToNotifications = 21;

    public const string LifesRestoredTitleKey = "lifes_restored_title";
    public const string LifesRestoredMessageKey = "lifes_restored_message";

    public const string NotificationsDisabledKey = "NotificationsDisabledKey";

    public const string MainActivity = "com.unity.bridge.UnityVKBridgeActivity";

    public static bool IsDisabled
    {
        get
        {
            // Any stored value other than 0 means notifications are turned off.
            return !(PlayerPrefs.GetInt(NotificationsDisabledKey, 0) == 0);
        }
        set
        {
            PlayerPrefs.SetInt(NotificationsDisabledKey, value ? 1 : 0);
            // Turning notifications off also cancels those already scheduled.
            if (value)
            {
                // disable all scheduled notifications
                ClearLocalNotifications();
            }
        }
    }

    /// <summary>
    /// Schedule local notification.
    /// </summary>
    /// <param name="message">Message.</param>
    /// <param name="title">Title.</param>
    /// <param name="delay">Delay before the notification is shown.</param>
    /// <param name="repeat">Determines that notification will repeat on next day.</param>
    public static void ScheduleLocalNotification(string message, string title, TimeSpan delay, bool repeat = false)
    {
        if (IsDisabled)
            return;

        ELANNotification notification = new ELANNotification()
        {
            fullClassName = MainActivity,
            message = message,
            title = title,
            repetition = repeat ? (int)new TimeSpan(24,0,0).TotalSeconds : 0,
            delay = (int) delay.TotalSeconds,
            useSound = true,
            useVibration = true

        };
        notification.send();
    }
    /// <summary>
    /// build notification for time when all lifes are restored.
    /// </summary>
    /// <param name="restoreTime">Time of full restore.</param>
    public static void ScheduleLifesRestoredNotification(DateTime restoreTime)
    {
        if (IsDisabled)
            return;

        // Clear all scheduled notification before setup new one.
        ClearLocalNotifications();

        var now = DateTime.Now;

        if (restoreTime < now) // no notifications in past
            return; 

        // A restore time outside the allowed hours moves to 10:00. Early morning moves to 10:00
        // the same day, and 22:30 moves to 10:00 the next day.
        if (restoreTime.Hour > MaxHourInDayToNotifications || restoreTime.Hour < MinHourInDayToNotifications)
        {
            var restoreDay = restoreTime.Hour < MinHourInDayToNotifications ? restoreTime.Date : restoreTime.Date.AddDays(1);
            restoreTime = restoreDay.AddHours(MinHourInDayToNotifications);
        }

        // The delay is measured from the time taken above, not from when scheduling happens.
        var differenceBetweenDates = restoreTime - now;
        ScheduleLocalNotification(
            Translator.Translate(LifesRestoredMessageKey),
            Translator.Translate(LifesRestoredTitleKey), differenceBetweenDates);
    }
    
    /// <summary>
    /// Clears the local notifications.
    /// </summary>
    public static void ClearLocalNotifications()
    {
        ELANManager.CancelRepeatingNotification();
        ELANManager.CancelAllNotifications();
        // A cancelled notification no longer holds back the next pause's one.
        PlayerPrefs.DeleteKey(GameNotificationsManager.LastNotificationTimeKey);
    }
}
