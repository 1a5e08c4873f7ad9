/*
 * Hides its GameObject if the SessionM session is stopped. It adds this check as a load action,
 * whose condition turns true once more than two unscaled seconds have passed since Awake.
 */
using UnityEngine;

public class SessionMAutoHider : AdvancedBehaviour
{
    void Awake()
    {
        // Unscaled time keeps the delay the same when the time scale is zero or slowed.
        float awakeTime = Time.unscaledTime;
        AddLoadAction(HideIfSessionStopped, () => Time.unscaledTime - awakeTime > 2f);
    }

    void HideIfSessionStopped()
    {
        if (SessionM.GetInstance().GetSessionState() == SessionState.Stopped)
        {
            gameObject.SetActive(false);
        }
    }
}
