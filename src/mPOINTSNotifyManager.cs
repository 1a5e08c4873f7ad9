/*
 * Shows a notification when SessionMEventListener reports updated unclaimed achievement data. It
 * activates the message, fills in the points value, commits the mesh and plays the message's
 * animation. It subscribes in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class mPOINTSNotifyManager : MonoBehaviour 
{
    public tk2dTextMesh Message;
    public string MessageText;
	void Start () 
    {
        SessionMEventListener.NotifyUnclaimedAchievementDataUpdated += OnNotifyUnclaimedAchievementDataUpdated;
	}

    void OnNotifyUnclaimedAchievementDataUpdated(IAchievementData achievementData)
    {
        Message.gameObject.SetActive(true);
        // Each "{0}" in MessageText is replaced with the points value. A template without it is
        // shown unchanged.
        Message.text = MessageText.Replace("{0}",achievementData.GetMpointValue().ToString());
        Message.Commit();
        Message.GetComponent<Animation>().Play();
    }

    void OnDestroy()
    {
        SessionMEventListener.NotifyUnclaimedAchievementDataUpdated -= OnNotifyUnclaimedAchievementDataUpdated;
    }
}
