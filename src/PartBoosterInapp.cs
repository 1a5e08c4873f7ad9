/*
 * Offers one of two purchase packs in the booster popup; the object's name gives the index, where
 * 0 means a single item and any other value means five. OnEnable picks the icon for
 * PopupBooster.InappType and refreshes the price and amount labels. A successful buy calls
 * PopupBooster.BuyAction with that type and hides the popup, while a failed one opens the money
 * popup.
 */
using UnityEngine;

public class PartBoosterInapp : AdvancedBehaviour
{
  [SerializeField]
  private UILabel _price;
  [SerializeField]
  private UILabel _amount;
  [SerializeField]
  private UISprite _icon;
  private int _index;

  public override void OnLevelLoaded()
  {
    _index = int.Parse(name);
    this.Init();
  }

  private void OnEnable()
  {
    // A type not listed here keeps the previous sprite, which is then scaled to 1.7.
    switch (PopupBooster.InappType)
    {
      case "booster5":
        _icon.spriteName = "BoosterIconTime";
        break;
      case "booster1":
        _icon.spriteName = "BoosterIconMoves";
        break;
      case "bonus4":
        _icon.spriteName = !AppModel.LevelModel.Metadata.IsTimeLimitedLevel ? "BoosterIconMoves" : "BoosterIconTime";
        break;
      case "booster3":
        _icon.spriteName = "BoosterIconBear";
        break;
      case "booster7":
        _icon.spriteName = "BoosterIconTwist";
        break;
      case "booster4":
        _icon.spriteName = "BoosterIconJocker";
        break;
      case "bonus2":
        _icon.spriteName = "BoosterIconMixer";
        break;
      case "bonus1":
        _icon.spriteName = "BoosterIconManipulator";
        break;
      case "bonus3":
        _icon.spriteName = "BoosterIconRetake";
        break;
    }
    _icon.MakePixelPerfect();
    _icon.transform.localScale = new Vector3(1.7f, 1.7f, 1f);
    this.Init();
  }

  private void OnClick()
  {
    if (!MoneyService.BuyItem(PopupBooster.InappType, _index == 0 ? 1 : 5))
    {
      WindowManager.Instance.ShowWidget<PopupMoney>();
    }
    else
    {
      // Parts subscribed through PartInapp send themselves OnClick when the bought type matches
      // their Id.
      if (PopupBooster.BuyAction != null)
        PopupBooster.BuyAction(PopupBooster.InappType);
      WindowManager.Instance.HideWidget<PopupBooster>();
    }
  }

  private void Init()
  {
    _amount.text = "x" + (_index == 0 ? "1" : "5");
    _price.text = MoneyService.GetPrice(PopupBooster.InappType, _index == 0 ? 1 : 5).ToString();
  }
}
