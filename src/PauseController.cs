/*
 * Pause state lives in Time.timeScale: 0 when paused, otherwise reset to 1.
 */
using UnityEngine;

public static class PauseController {
	
	public static bool Paused {
		get {
			return Time.timeScale < 0.01f;
		}
		set {
			Time.timeScale = value ? 0 : 1;
		}
	}
}
