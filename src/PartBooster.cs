/*
 * Runs an in-level booster button whose object name gives its slot index. The index sets the Id,
 * whether it is a two-state booster (select, then apply), whether it is once-per-game, and its
 * Boosters type. A click either goes through Buy when nothing is owned, publishes an
 * ApplyBoosterEvent at once, or, for two-state boosters, updates selection across the sibling
 * buttons. The event's Callback then spends a tutorial charge or one inventory item. The icon
 * blinks on last-target events, at five moves left, or when 15 s or less remain on a timed level.
 */
using Match3;
using UnityEngine;

public class PartBooster : PartInapp
{
  /// <summary>The older booster set whose names the booster tutors' prefabs carry.</summary>
  public enum BoosterType { BoosterSingleCandy, BoosterSingleCandyLowQuality, BoosterSimilarCandy }

  private const float BlinkTime = 0.7f;
  private PartBooster[] _boosters;
  private Boosters _type;
  private bool _isOnceUsePerGame;
  private bool _isTwoStateBooster;
  private CandyFieldView _fieldView;
  private TweenScale _blinkTween;

  /// <summary>
  /// Ignored while the component is disabled; two-state boosters keep their button enabled whatever
  /// value is set.
  /// </summary>
  public bool ButtonEnabled
  {
    set
    {
      if (!enabled)
        return;
      _btn.isEnabled = value || _isTwoStateBooster;
    }
  }

  public override void OnLevelLoaded()
  {
    _toggle.value = false;
    Init(int.Parse(name));
    EventsBus.AddEventListener(typeof (LastTargetEvent), OnLastTargetEvent);
    EventsBus.AddEventListener(typeof (PlayerMovesCountChangedEvent), OnPlayerMovesCountChangedEvent);
  }

  private void OnLastTargetEvent(IEvent @event)
  {
    if (!(Id == "bonus1"))
      return;
    if ((@event as LastTargetEvent).Status)
      StartBlink();
    else
      StopBlink();
  }

  private void OnPlayerMovesCountChangedEvent(IEvent @event)
  {
    // Only the "bonus4" booster blinks here: at exactly five moves left, past level 5, while
    // enabled, and while the game is not ending.
    if (!(Id == "bonus4") || (@event as PlayerMovesCountChangedEvent).MovesCountLeft != 5f || !this.enabled || GameplaySettings.Level <= 5 || AppModel.LevelModel.GameIsEnding)
      return;
    StartBlink();
  }

  private void OnDestroy()
  {
    EventsBus.RemoveEventListener(OnLastTargetEvent);
    EventsBus.RemoveEventListener(OnPlayerMovesCountChangedEvent);
  }

  public void StartBlink()
  {
    _blinkTween = UITweener.Begin<TweenScale>(_ico.gameObject, BlinkTime);
    _blinkTween.from = new Vector3(1f, 1f, 1f);
    _blinkTween.to = new Vector3(1.2f, 1.2f, 1.2f);
    _blinkTween.style = UITweener.Style.PingPong;
  }

  public void StopBlink()
  {
    if (_blinkTween == null)
      return;
    // Switching to Once and playing backwards returns the icon to scale 1 instead of stopping
    // mid-pulse; clearing the field makes further calls do nothing.
    _blinkTween.style = UITweener.Style.Once;
    _blinkTween.PlayReverse();
    _blinkTween = null;
  }

  protected override void Init(int index)
  {
    _boosters = this.transform.parent.GetComponentsInChildren<PartBooster>();
    switch (index)
    {
      case 0:
        Id = "bonus2";
        _isTwoStateBooster = true;
        break;
      case 1:
        Id = "bonus1";
        _isTwoStateBooster = true;
        break;
      case 2:
        Id = "bonus3";
        break;
      case 3:
        Id = "bonus4";
        _isOnceUsePerGame = true;
        if (!AppModel.LevelModel.Metadata.IsTimeLimitedLevel)
          break;
        SetupTimerBlink();
        break;
    }
    // Moves replaces Time on levels without a time limit, which also changes the sprite name built
    // below.
    _type = (Boosters) int.Parse(name);
    if (_type == Boosters.Time)
    {
      if (!AppModel.LevelModel.Metadata.IsTimeLimitedLevel)
        _type = Boosters.Moves;
    }
    _ico.spriteName = "BoosterIcon" + _type;
    _ico.MakePixelPerfect();
    _fieldView = Object.FindObjectOfType<CandyFieldView>();
    base.Init(index);
  }

  private void SetupTimerBlink()
  {
    // The blink starts once 15 s or less remain. StartTimerBlink then waits for more than 15 s to
    // stop the blink and re-arm it, so added time restarts the cycle.
    this.AddLoadAction(this.StartTimerBlink, () => AppModel.LevelModel.ViewTimeLeft <= 15f);
  }

  private void StartTimerBlink()
  {
    if (enabled && !AppModel.LevelModel.GameIsEnding)
      StartBlink();
    this.AddLoadAction(() =>
    {
      this.StopBlink();
      this.SetupTimerBlink();
    }, () => AppModel.LevelModel.ViewTimeLeft > 15f);
  }

  private void OnClick()
  {
    StopBlink();
    // Evaluated left to right, so Buy is called here only when the field is busy and the booster
    // is not "bonus4". When this branch is taken, the toggle is reset through a load action whose
    // condition is always true.
    if (AppModel.LevelModel.GameIsEnding || _fieldView.HasActiveWork && Id != "bonus4" && !this.Buy())
    {
      this.AddLoadAction(() => _toggle.value = false, () => true);
    }
    else
    {
      // Buy returns true when the toggle is disabled, meaning nothing usable is owned; the click
      // ends here after Buy has recorded the Id.
      if (this.Buy())
        return;
      if (!_isTwoStateBooster)
      {
        if (_type == Boosters.Retake)
          EventsBus.Publish(new HideHintEvent());
        this.PublishEvent();
      }
      else
      {
        foreach (PartBooster booster in _boosters)
        {
          // During a tutorial each button follows its collider. Otherwise every button is enabled
          // when this toggle is on and only this one when it is off, and the other toggles are
          // cleared.
          booster.ButtonEnabled = TutorManager.Instance.IsTutorShow ? booster.collider.enabled : _toggle.value || booster.name == name;
          if (booster != this)
            booster._toggle.value = false;
        }
      }
    }
  }

  public void PublishEvent(Index2D? index = null)
  {
    // Nothing is published when there is no stock and no tutorial charge (-1).
    if (GameDbController.Instance.CountInInventory(Id) <= 0 && TutorCount <= -1)
      return;
    EventsBus.Publish(new ApplyBoosterEvent(_type, Callback, index, false));
    ActionsManager.LogAction("booster_used", 1);
    ActionsManager.LogAction("booster_used_" + _type, 1);
  }

  private void SetDisabled()
  {
    _btn.isEnabled = false;
    enabled = false;
    Color color = _ico.color;
    color.a = 0.4f;
    _ico.color = color;
    DisableView();
  }

  private void Callback(bool isApplyed)
  {
    if (!isApplyed)
      return;
    foreach (PartBooster booster in _boosters)
      booster.ButtonEnabled = !TutorManager.Instance.IsTutorShow || booster.collider.enabled;
    if (TutorCount > -1)
    {
      TutorCount = -1;
      UpdateItem(Id);
    }
    else
      GameDbController.Instance.GetFromInventory(Id, 1);
    bool toggleEnabled = _toggle.enabled;
    _toggle.enabled = true;
    // Sets the value on only when the toggle was enabled and currently off; otherwise it is set
    // off.
    _toggle.value = toggleEnabled && !_toggle.value;
    _toggle.enabled = toggleEnabled;
    // Once-per-game boosters are dimmed to 0.4 alpha and disabled after one use.
    if (_isOnceUsePerGame)
      this.SetDisabled();
    Statistic.BoosterUsed(Id, GameplaySettings.Level, CandyColorHelper.ActivePolicy.Name);
  }
}
