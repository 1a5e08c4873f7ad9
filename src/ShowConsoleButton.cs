/*
 * Draws a small persistent overlay with buttons that open the DebugConsole scene, remove the
 * overlay, and show the listed popups one after another. In a non-debug build it removes itself in
 * Awake while JustInDebugMode is set; otherwise it sets up log catching.
 */
using Assets.Scripts.UI.Windows;
using UnityEngine;

public class ShowConsoleButton : MonoBehaviour
{
    public bool JustInDebugMode = true;

    void Awake()
    {
        if (JustInDebugMode && (!Debug.isDebugBuild))
        {
            Destroy(gameObject);
            return;
        }

        DebugUtils.SetupLogCatching();
        DontDestroyOnLoad(this);
    }

    private System.Type[] _popups = new [] 
    {
        typeof(PopupFail),
        typeof(PopupRating),
        typeof(PopupOffer),
        typeof(PopupMoney),
        typeof(PopupCheckVersion),
        typeof(PopupRequest),
        typeof(PopupAdFail),
        typeof(PopupAwards),
        typeof(PopupOptions),
        typeof(PopupPause),
        typeof(PopupMail),
        typeof(PopupCompletion),
        typeof(PopupTask),
        typeof(PopupWin),
        typeof(PopupTargets),
        typeof(PopupBooster),
        typeof(PopupExit),
        typeof(PopupHelp),
        typeof(PopupLastChance),
        typeof(PopupLifes),
        typeof(PopupLock)
    }; 

    /// <summary>
    /// Static, so the position in the popup cycle is shared between instances and survives the
    /// overlay being recreated.
    /// </summary>
    private static int _currentPopup = 0;

    void OnGUI()
    {
        // The overlay is not drawn while the console scene itself is loaded.
        if (Application.loadedLevelName == "DebugConsole")
            return;

        // Sizes follow screen height: at 1080 pixels each button is 27 high and 81 wide.
        float buttonSize = Screen.height / 40f;
        if (GUI.Button(new Rect(5, 5, 3 * buttonSize, buttonSize), "Console"))
        {
            // Leaving the game scene first frees the field and the object pool and clears the
            // pool's init flags.
            if (Application.loadedLevelName == GUIStarter.GameSceneName)
            {
                CandyFieldView.FreeField();
                ObjectsPool.Instance.DestroyPool();
                ViewFactory.ObjectsPoolInited = false;
                ObjectsPoolInitializer.ObjectsPoolInited = false;
            }

            Application.LoadLevel("DebugConsole");
        }
        
        if (GUI.Button(new Rect(5, 1.5f * buttonSize, 3 * buttonSize, buttonSize), "Hide"))
            Destroy(gameObject);

		//using strong reference to all popups and directly call widgetmanager
		if (GUI.Button(new Rect(5, 2.5f * buttonSize, 3 * buttonSize, buttonSize), "Dialog")) {
			WindowManager.Instance.ShowWidget(_popups[_currentPopup]);
			_currentPopup++;

			// Wraps back to the first popup after the 21st.
			if (_currentPopup >= _popups.Length) {
				_currentPopup = 0;
			}
		}
    }

}
