/*
 * Handles a lost level. Show records the loss, sends statistics and lists the level's targets.
 * Close either reopens PopupTargets for a replay or loads the start scene. A replay needs a life;
 * otherwise PopupLifes opens and this popup stays.
 */
using System;
using UnityEngine;

public class PopupFail : PopupRecord
{
    private PartTargetShow[] _targets;

    private bool _isReplay;

    protected override void Init()
    {
        base.Init();
        // Creates one PartTargetShow per TargetType value, minus one.
        CreateGroup<PartTargetShow>(Enum.GetValues(typeof(TargetType)).Length - 1);
        _targets = Body.GetComponentsInChildren<PartTargetShow>();
    }

    public override void Show()
    {
        base.Show();
        _isReplay = false;
        // The loss is counted before GetLevelInfo is read below, so looseCount is taken after this
        // increment.
        GameDbController.Instance.IncrementLevelLooses(GameplaySettings.Level);

        if (AppModel.LevelModel.Metadata.IsTimeLimitedLevel)
        {
            TimeLevelsPrefs.IncreaseBonusTimeFactor(GameplaySettings.Level);
        }

        var lvl = GameDbController.Instance.GetLevelInfo(GameplaySettings.Level);
        // A level with no stored info counts as zero losses.
        var looseCount = lvl == null ? 0 : lvl.LooseCount;

        // Elapsed seconds are rounded: Time.time 95.6 with a start of 30.2 gives 65.4, which is
        // sent as 65.
        Statistic.LevelLoosed(GameplaySettings.Level, Mathf.RoundToInt(Time.time - AppModel.LevelModel.StartLevelTime),
            GameplaySettings.CurrentLevelResult.CandyMoves, looseCount, CandyColorHelper.ActivePolicy.Name);

        foreach (var target in _targets)
        {
            target.Show();
        }
        Statistic.FirstTimeWindowOpened("PopupFail");
        ActionsManager.LogAction("level_loosed", 1);
    }

    protected override void Open()
    {
        base.Open();
        GUISoundManager.PlayGameLooseEffect();
    }

    protected override void Translate(IEvent @event = null)
    {
        // Bonus levels show their bonus number in place of the level number.
        Labels["LevelName"].text = GameMapMetaManager.Instance.LevelIsBonus(GameplaySettings.Level)
            ? Translator.Translate("failPopupBonusName") + " " +
              GameMapMetaManager.Instance.GetBonusLevelNumber(GameplaySettings.Level)
            : Translator.Translate("failPopupName") + " " + GameplaySettings.Level;
        Labels["Message"].text = Translator.Translate("failMessage");
    }

    protected override void Close()
    {
        base.Close();
        // _isReplay is set only by a Replay click with lives left; every other way out returns to
        // the start scene.
        if (_isReplay)
        {
            Manager.ShowWidget<PopupTargets>();
        }
        else
        {
            LoadScenesHelper.LoadSceneWithPreloader(GUIStarter.StartSceneName);
        }
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Close":
                Manager.HideWidget<PopupFail>();
                Manager.HideWidget<WindowGame>();
                break;
            case "Replay":
                if (PlayerLifes.Lifes == 0)
                {
                    Manager.ShowWidget<PopupLifes>();
                    break;
                }
                _isReplay = true;
                ActionsManager.LogAction("level_restarted", 1);
                Manager.HideWidget<PopupFail>();
                break;
            default:
                // Unhandled buttons go to SocialButtons, which reacts only to its own button
                // names.
                SocialButtons.OnClick();
                break;
        }
    }
}
