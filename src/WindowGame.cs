/*
 * In-game HUD window. Show spends a life, listens for target setup and wrong-time-mode events, and
 * subscribes OnUpdate to touch input. OntargetInit sets up the time or turn counter and clones a
 * PartTarget for each other target. OnUpdate refreshes the timer, then sends a touch to an active
 * booster or turns it into a candy move. Hide and Destroy undo every subscription, including the
 * move listener that turn targets add.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WindowGame : BaseWindow
{
    /// <summary>
    /// Empty until OntargetInit picks the time or turn key, and Translate shows it.
    /// </summary>
    private string _targetLabelkey = string.Empty;
    /// <summary>
    /// Set to UpdateTimeView only for a time target, and run on every touch update.
    /// </summary>
    private Action _updateTimeLeft;
    private PartBooster[] _boosters;
    private UISprite _timeProgress;
    private GameObject _back;
    /// <summary>
    /// Largest time seen so far, which UpdateTimeView uses as the progress bar's full scale.
    /// </summary>
    private float _timeLimit;

    protected override void Init()
    {
        base.Init();
        _back = Body.transform.FindChild("Background").gameObject;
        var pos = ConstantsForResolution.GameStartPosition[GUIResolution.ResolutionIndex];
        var tween = _back.GetComponent<TweenPosition>();
        // The tween ends at the layout position and starts from the resolution's start position,
        // where the background is placed now.
        tween.to = _back.transform.localPosition;
        _back.transform.localPosition = tween.from = pos;
        CreateGroup<PartBooster>(4);
        _boosters = Body.GetComponentsInChildren<PartBooster>();
        _timeProgress = Body.transform.FindChild("Background").FindChild("TimeProgress").GetComponent<UISprite>();
    }

    public override void Show()
    {
        base.Show();
        // A life is spent on every Show of the game window.
        PlayerLifes.Lifes--;
        TutorManager.LockButton(false);
        EventsBus.AddEventListener(typeof(InitTargetsEvent), OntargetInit);
        EventsBus.AddEventListener(typeof(WrongTimeModeEnabledEvent), OnWrongTimeModeEnabledEvent);
        
        TouchControl.Instance.Subscribers.Add(OnUpdate);
        _timeProgress.fillAmount = 0;
        TaskManager.Instance.AddTask(new RunActionTask(() =>
        {
            Statistic.FirstTimeWindowOpened("WindowGame");
        }), 0.1f, null, TaskManager.TimeoutMode.Unscaled);
    }

    protected override void Open()
    {
        base.Open();
        Manager.ShowWidget<PopupTask>();
    }

    private void OnUpdate()
    {
        if (_updateTimeLeft != null)
        {
            _updateTimeLeft();
        }
        // The first active booster takes the touch and the method returns, whether or not a
        // booster index was hit. Candy moves are therefore blocked while any booster is active.
        foreach (var booster in _boosters.Where(b => b.IsActive))
        {
            var boosterIndex = TouchControl.Instance.Processing(TouchContolType.Booster);
            if (TouchControl.Instance.ContainsIndex(boosterIndex))
                booster.PublishEvent(boosterIndex);
            return;
        }
        var index = TouchControl.Instance.Processing(TouchContolType.Candy);
        if (TouchControl.Instance.ContainsItem(index))
        {
            EventsBus.Publish(new MoveActionEvent(index, InputUtils.Touches()[0].Direction, MoveActionResultCallback));
            // Counted for every move sent, whatever the callback later reports.
            TimeDelayedAchiements.IncreaseAchievement("user_move_action", 1);
        }
    }

    private void MoveActionResultCallback(bool moveSuccessed)
    {
        if (moveSuccessed)
        {
            GameSoundsManager.PlayWrightUserActionEffect();
        }
        else
        {
            GameSoundsManager.PlayWrongUserActionEffect();
        }
    }

    public override void Hide()
    {
        TouchControl.Instance.Subscribers.Remove(OnUpdate);
        _updateTimeLeft = null;
        // Also removed when no turn target ever added it.
        EventsBus.RemoveEventListener(OnChangeMove);
        EventsBus.RemoveEventListener(OntargetInit);
        EventsBus.RemoveEventListener(OnWrongTimeModeEnabledEvent);
        base.Hide();
    }

    public override void Destroy()
    {
        TouchControl.Instance.Subscribers.Remove(OnUpdate);
        _updateTimeLeft = null;
        EventsBus.RemoveEventListener(OnChangeMove);
        EventsBus.RemoveEventListener(OntargetInit);
        EventsBus.RemoveEventListener(OnWrongTimeModeEnabledEvent);
        base.Destroy();
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["LevelName"].text = GameMapMetaManager.Instance.LevelIsBonus(GameplaySettings.Level)
            ? Translator.Translate("gameBonusName") + " " + GameMapMetaManager.Instance.GetBonusLevelNumber(GameplaySettings.Level)
            : Translator.Translate("gameName") + " " + GameplaySettings.Level;
        Labels["TargetLabel"].text = Translator.Translate(_targetLabelkey);
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Pause":
                Manager.ShowWidget<PopupPause>();
                break;
        }
    }

    private void OnChangeMove(IEvent @event)
    {
        Labels["TargetValue"].text = ((PlayerMovesCountChangedEvent)@event).MovesCountLeft.ToString();
    }

    /// <summary>
    /// Time and turn targets write the shared label and value, so if both appear, the later one is
    /// shown. Every other type gets a clone of the template PartTarget, named after its numeric
    /// type. The template itself is destroyed after the loop.
    /// </summary>
    private void OntargetInit(IEvent @event)
    {
        var targets = ((InitTargetsEvent)@event).Targets;
        var target = Body.GetComponentInChildren<PartTarget>().gameObject;
        foreach (var item in targets)
        {
            switch (item.Type)
            {
                case TargetType.Time:
                    _targetLabelkey = "targetTime";
                    Translate();
                    Labels["TargetValue"].text = item.Value.ToString();
                    _updateTimeLeft = UpdateTimeView;
                    break;
                case TargetType.Turn:
                    _targetLabelkey = "targetTurn";
                    Translate();
                    Labels["TargetValue"].text = item.Value.ToString();
                    // Turn targets then update the value from each PlayerMovesCountChangedEvent.
                    EventsBus.AddEventListener(typeof(PlayerMovesCountChangedEvent), OnChangeMove);
                    break;
                default:
                    var partTarget = NGUITools.AddChild(target.transform.parent.gameObject, target).GetComponent<PartTarget>();
                    partTarget.name = ((int)item.Type).ToString();
                    partTarget.Init(item);
                    break;
            }
        }
        NGUITools.Destroy(target);
    }

    private void OnWrongTimeModeEnabledEvent(IEvent @event)
    {
        // A wrong event type gives null here and fails at the next line.
        var wrongTimeModeEnabledEvent = @event as WrongTimeModeEnabledEvent;
        if (wrongTimeModeEnabledEvent.IsEnabled)
        {
            UITweener.Begin<TweenColor>(Labels["TargetValue"].gameObject, (0.3f)).to = Color.red;
            TweenManager.TweenScaleStart(Labels["TargetValue"].gameObject, UITweener.Method.Linear, 0.3f, new Vector3(2, 2, 1)).style = UITweener.Style.PingPong;
        }
        else
        {
            UITweener.Begin<TweenColor>(Labels["TargetValue"].gameObject, (0.3f)).to = Color.white;
            TweenManager.TweenScaleStart(Labels["TargetValue"].gameObject, UITweener.Method.Linear, 0.1f, Vector3.one).style = UITweener.Style.Once;
        }
    }

    private void UpdateTimeView()
    {
        // Taking the maximum lets added time raise the scale. With a limit of 60 and 30 left, the
        // bar fills 0.5. If the time left grows to 70, the limit becomes 70 and the bar resets to
        // 0.
        _timeLimit = Mathf.Max(AppModel.LevelModel.ViewTimeLeft, Mathf.Max(_timeLimit, AppModel.LevelModel.Metadata.TimeLimit));
        // Rounded up, so 4.2 seconds left shows as 5.
        var seconds = Mathf.Ceil(AppModel.LevelModel.ViewTimeLeft);
        Labels["TargetValue"].text = seconds.ToString();
        _timeProgress.fillAmount = 1 - Mathf.Clamp(AppModel.LevelModel.ViewTimeLeft / _timeLimit, 0, 1);
    }

    public override void OnBackAction()
    {
        base.OnBackAction();
        // The back action pauses the game instead of leaving the window.
        Manager.ShowWidget<PopupPause>();
    }
}
