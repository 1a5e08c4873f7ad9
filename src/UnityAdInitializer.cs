/*
 * Initializes Unity Ads on start with AppId, which returns AndroidAppId, in test mode for debug
 * builds; an empty id skips initialization.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdInitializer : MonoBehaviour
{
    public string IosAppId;
    public string AndroidAppId;
    
    public string AppId { get { return AndroidAppId; } }

    void Start ()
    {
        string appId = AppId;
        if(string.IsNullOrEmpty(appId))
        {
            return;
        }
        Advertisement.Initialize(appId, Debug.isDebugBuild);
	}
}
