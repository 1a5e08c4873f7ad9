// Stand-in for ELAN, the local Android notifications plugin (ELANNotification, ELANManager): records what is scheduled; a cancel takes it off.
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

    public static void CancelRepeatingNotification()
    {
        Scheduled.RemoveAll(n => n.repetition > 0);
    }

    public static void CancelAllNotifications()
    {
        Scheduled.Clear();
    }
}
