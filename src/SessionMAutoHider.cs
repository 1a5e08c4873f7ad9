using UnityEngine;

/// <summary>
/// Two seconds of unscaled time after waking, hides this object if the rewards session is stopped.
/// </summary>
public class SessionMAutoHider : AdvancedBehaviour
{
    void Awake()
    {
        float awakeTime = Time.unscaledTime;
        AddLoadAction(Action, () => Time.unscaledTime - awakeTime > 2f);
    }

    void Action()
    {
        if (SessionM.GetInstance().GetSessionState() == SessionState.Stopped)
        {
            gameObject.SetActive(false);
        }
    }
}
