using UnityEngine;

public class PauseOnSuspend : MonoBehaviour 
{
	void Start () 
	{
	}

	void Update () 
	{
	}

	void OnApplicationPause(bool pauseStatus) 
	{
        // Not shown while already paused or during a tutorial, so the pause popup does not stack.
        if (pauseStatus && !PauseController.Paused && !TutorManager.Instance.IsTutorShow)
        {
			//Ставление игры на паузу при сворачивании и закрытии экрана
            WindowManager.Instance.ShowWidget<PopupPause>();
        }
	}
}
