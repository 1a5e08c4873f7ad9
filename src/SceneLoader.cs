/*
 * On Awake, turns off screen sleep and loads the scene named by SceneName.
 */
using UnityEngine;

public class SceneLoader : MonoBehaviour {

	public string SceneName;
	
    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.LoadLevel (SceneName);
    }
}
