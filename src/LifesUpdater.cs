/*
 * Shows the player's life count and a countdown to the next restored life, and opens the lives
 * popup on click while lives are below the maximum. OnEnable copies the count and last restore
 * time from PlayerLifes and subscribes to its change action, so each restore copies them again.
 * Update then ticks the countdown and, once it reaches zero, asks PlayerLifes to restore the
 * elapsed lives.
 */
using System;
using UnityEngine;

public class LifesUpdater : MonoBehaviour
{
  [SerializeField]
  private UILabel _time;
  [SerializeField]
  private UILabel _value;
  private TimeSpan _timeToRestore;
  private DateTime _lastRestoreTime;
  private UIButton _button;
  private int _lifes;

  private void Awake()
  {
    _button = this.GetComponent<UIButton>();
  }

  private void Update()
  {
    if (_lifes == PlayerLifes.LifesMax)
      return;
    // Remaining time is the restore period minus the time passed since the last restore.
    _timeToRestore = PlayerLifes.OneLifeRestoreTime - (DateTime.Now - _lastRestoreTime);
    // Pads each part to two digits, so 4 min 7 s shows as "04:07"; only the Minutes and Seconds
    // components are used.
    string minutes = _timeToRestore.Minutes > 9 ? _timeToRestore.Minutes.ToString() : "0" + _timeToRestore.Minutes;
    string seconds = _timeToRestore.Seconds > 9 ? _timeToRestore.Seconds.ToString() : "0" + _timeToRestore.Seconds;
    _time.text = minutes + ":" + seconds;
    if (_timeToRestore.TotalSeconds > 0.0)
      return;
    PlayerLifes.RestoreElapsedLifes();
  }

  private void OnClick()
  {
    if (PlayerLifes.Lifes >= PlayerLifes.LifesMax)
      return;
    WindowManager.Instance.ShowWidget<PopupLifes>();
  }

  private void OnEnable()
  {
    UpdateLifes();
    PlayerLifes.UpdateLifesAction += UpdateLifes;
    EventsBus.AddEventListener(typeof (LanguageChangeEvent), Translate);
  }

  private void OnDisable()
  {
    PlayerLifes.UpdateLifesAction -= UpdateLifes;
    EventsBus.RemoveEventListener(Translate);
  }

  private void UpdateLifes()
  {
    _lifes = PlayerLifes.Lifes;
    _lastRestoreTime = PlayerLifes.LastLifesUpdateTime;
    UpdateButtons();
  }

  private void UpdateButtons()
  {
    // At the maximum the button is disabled, and the timer label shows translated text instead of
    // a countdown; Translate reapplies that text after a language change.
    bool isFull = _lifes == PlayerLifes.LifesMax;
    _value.text = _lifes.ToString();
    _button.isEnabled = !isFull;
    if (!isFull)
      return;
    _time.text = Translator.Translate("maximumOfLives");
  }

  private void Translate(IEvent @event = null)
  {
    if (_lifes != PlayerLifes.LifesMax)
      return;
    _time.text = Translator.Translate("maximumOfLives");
  }
}
