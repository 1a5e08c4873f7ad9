/*
 * Sets up a pre-level bonus slot: an index from 0 to 3 picks the icon and inventory Id, and index
 * 0 chooses the time or moves booster by level type; the base class then shows the owned count.
 * ChangeBonus also disables any slot that the tutorial data for the current level lists as off,
 * and syncs the toggle with the saved on/off state.
 */
using UnityEngine;

public class PartBonus : PartInapp
{
  protected override void Init(int index)
  {
    switch (index)
    {
      case 0:
        _ico.spriteName = !AppModel.LevelModel.Metadata.IsTimeLimitedLevel ? "BoosterIconMoves" : "BoosterIconTime";
        Id = !AppModel.LevelModel.Metadata.IsTimeLimitedLevel ? "booster1" : "booster5";
        break;
      case 1:
        _ico.spriteName = "BoosterIconTwist";
        Id = "booster7";
        break;
      case 2:
        _ico.spriteName = "BoosterIconBear";
        Id = "booster3";
        break;
      case 3:
        _ico.spriteName = "BoosterIconJocker";
        Id = "booster4";
        break;
    }
    _btn.normalSprite = _ico.spriteName;
    _ico.MakePixelPerfect();
    base.Init(index);
  }

  public void ChangeBonus(int index)
  {
    _btn.isEnabled = !TutorXMLReader.Instance.Data.ContainsKey(GameplaySettings.Level) || !TutorXMLReader.Instance.Data[GameplaySettings.Level].BoostersDisabled.Contains(index);
    this.Init(index);
    this.CheckActivation(index);
    if (_btn.isEnabled)
      return;
    this.DisableView();
  }

  private void CheckActivation(int index)
  {
    bool toggleEnabled = _toggle.enabled;
    // The toggle is enabled only while its value is written and then restored. When none are
    // owned, the saved state is cleared first so the toggle shows off.
    _toggle.enabled = true;
    if (_count == 0)
      GameplaySettings.SetBonusState(Id, false);
    _toggle.value = _btn.isEnabled && GameplaySettings.IsBonusOn(Id);
    _toggle.enabled = toggleEnabled;
  }

  private void OnClick()
  {
    this.Buy();
    GameplaySettings.SetBonusState(Id, !_toggle.value);
  }
}
