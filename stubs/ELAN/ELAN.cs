// Stand-in for ELAN, the local Android notifications plugin (ELANNotification, ELANManager): records what is scheduled and cancelled.
using System.Collections.Generic;

public class ELANNotification
{
    public string fullClassName;
    public string message;
    public string title;
    public int repetition;
    public int delay;
    public bool useSound;
    public bool useVibration;

    /// <summary>Schedules the notification: it waits in ELANManager.Scheduled until cancelled.</summary>
    public void send()
    {
        ELANManager.Scheduled.Add(this);
    }
}

public static class ELANManager
{
    public static readonly List<ELANNotification> Scheduled = new List<ELANNotification>();
    public static readonly List<ELANNotification> Cancelled = new List<ELANNotification>();

    public static void CancelRepeatingNotification()
    {
        Cancel(Scheduled.FindAll(n => n.repetition > 0));
    }

    public static void CancelAllNotifications()
    {
        Cancel(new List<ELANNotification>(Scheduled));
    }

    private static void Cancel(List<ELANNotification> notifications)
    {
        foreach (var notification in notifications)
        {
            Scheduled.Remove(notification);
            Cancelled.Add(notification);
        }
    }
}
