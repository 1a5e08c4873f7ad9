using System;
using UnityEngine;

/// <summary>
/// The rewards service's events for the UI. Unclaimed achievement data arrives from the service,
/// which has none to report here.
/// </summary>
public class SessionMEventListener : MonoBehaviour
{
    public static event Action<IAchievementData> NotifyUnclaimedAchievementDataUpdated;
}
