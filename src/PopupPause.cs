/*
 * In-game pause menu with resume, replay, return to map, help, and music and sound toggles; replay
 * and map both go through a confirmation popup first. A confirmed replay either sends a player
 * with no lives to the lives popup, or counts the level as lost, logs the restart and hides the
 * pause popup, after which Close opens the targets popup. A confirmed exit also counts a loss and
 * loads the start scene.
 */
using UnityEngine;

public class PopupPause : BasePopup
{
    /// <summary>
    /// True only between a confirmed replay and the following Close; Show resets it.
    /// </summary>
    private bool _isReplay;
    private SliceControl _sliceControl;
 
    #region BasePopup Implementation
    protected override void Init()
    {
        base.Init();

        var body = Body.transform.FindChild("Body");
        var position = ConstantsForResolution.OptionsStartPosition[GUIResolution.ResolutionIndex];

        _sliceControl = Body.GetComponentInChildren<SliceControl>();
        
        body.GetComponent<TweenPosition>().from = position;
        body.localPosition = position;
    }

    public override void Show()
    {
        base.Show();
        _isReplay = false;
        // A toggle that is on means the setting is off, matching the options popup.
        Buttons["Music"].GetComponent<UIToggle>().value = !GameplaySettings.IsMusicOn;
        Buttons["Sound"].GetComponent<UIToggle>().value = !GameplaySettings.IsSoundOn;
    }

    protected override void Open()
    {
        base.Open();
        _sliceControl.OnSlice += OnSlice;
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["BackLabel"].text = Translator.Translate("pauseBtnBack");
        Labels["HelpLabel"].text = Translator.Translate("pauseBtnHelp");
        Labels["MapLabel"].text = Translator.Translate("pauseBtnMap");
        Labels["ReplayLabel"].text = Translator.Translate("pauseBtnReplay");
    }

    public override void Hide()
    {
        _sliceControl.OnSlice -= OnSlice;
        base.Hide();
    }

    protected override void Close()
    {
        base.Close();
        if (_isReplay)
        {
            Manager.ShowWidget<PopupTargets>();
        }
    }

    public override void Destroy()
    {
        _sliceControl.OnSlice -= OnSlice;
        base.Destroy();
    }

    private void BackToMenu()
    {
        // Leaving for the map counts as a loss for this level before the start scene loads.
        GameDbController.Instance.IncrementLevelLooses(GameplaySettings.Level);
        LoadScenesHelper.LoadSceneWithPreloader(GUIStarter.StartSceneName);
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Back":
                Manager.HideWidget<PopupPause>();
                break;

            case "Replay":
                PopupExit.Show(ConfirmType.Replay, OnReplay);   
                break;

            case "Map":
                // The map button shares the exit confirmation used by the back action.
                OnBackAction();
                break;

            case "Music":
                GameplaySettings.IsMusicOn = !GameplaySettings.IsMusicOn;
                break;

            case "Sound":
                GameplaySettings.IsSoundOn = !GameplaySettings.IsSoundOn;
                break;

            case "Help":
                Manager.ShowWidget<PopupHelp>();
                break;
        }
    }

    private void OnReplay()
    {
        // With no lives left the replay is refused and the lives popup offers a refill, leaving
        // the pause popup open.
        if (PlayerLifes.Lifes == 0)
        {
            Manager.ShowWidget<PopupLifes>();
        }
        else
        {
            // The targets popup follows once this popup has closed.
            _isReplay = true;
            GameDbController.Instance.IncrementLevelLooses(GameplaySettings.Level);
            Statistic.LevelRestarted(GameplaySettings.Level, CandyColorHelper.ActivePolicy.Name);
            ActionsManager.LogAction("level_restarted", 1);

            Manager.HideWidget<PopupPause>();
        }
    }

    private void OnSlice()
    {
        Manager.HideWidget<PopupPause>();
    }

    public override void OnBackAction()
    {
        PopupExit.Show(ConfirmType.Exit, BackToMenu);
    }

    #endregion
}
