/*
 * Starts an asynchronous scene load behind a preloader. It first stops image loads, frees the
 * candy field when leaving the game scene, and destroys the object pool and resets its init flags
 * when heading to the start scene.
 */
using Assets.Scripts.UI.Windows;

public static class LoadScenesHelper
{
    public static void LoadSceneWithPreloader(string scene)
    {
        ImageCashService.StopAllLoading();
        if (UnityEngine.Application.loadedLevelName == GUIStarter.GameSceneName)
        {
            CandyFieldView.FreeField();
        }

        if (scene == GUIStarter.StartSceneName)
        {
            ObjectsPool.Instance.DestroyPool();
            ViewFactory.ObjectsPoolInited = false;
            ObjectsPoolInitializer.ObjectsPoolInited = false;
        }

        WindowManager.Instance.ShowWidget<PopupPreloader>();
        UnityEngine.Application.LoadLevelAsync(scene);
    }
}
