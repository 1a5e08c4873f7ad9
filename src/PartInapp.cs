/*
 * Base for booster and bonus slots: subclasses set Id and call Init. Init counts owned items plus
 * any tutorial charge, then shows either the count badge with a usable toggle or the buy buttons.
 * While enabled, the slot re-inits on inventory changes for its Id and answers popup purchases of
 * its Id by sending itself OnClick.
 */
using UnityEngine;

public class PartInapp : AdvancedBehaviour
{
  [SerializeField]
  protected UILabel _labelCount;
  [SerializeField]
  private GameObject _spriteCount;
  [SerializeField]
  private GameObject _button;
  [SerializeField]
  private GameObject _icoButton;
  [SerializeField]
  protected UISprite _ico;
  protected UIToggle _toggle;
  protected UIButton _btn;
  protected int _count;
  /// <summary>
  /// -1 means there is no tutorial charge; any other value is added to the owned count.
  /// </summary>
  [HideInInspector]
  public int TutorCount = -1;

  public string Id { get; protected set; }

  public bool IsActive
  {
    get
    {
      return _toggle != null && _toggle.value;
    }
  }

  private void Awake()
  {
    _toggle = this.GetComponent<UIToggle>();
    _btn = this.GetComponent<UIButton>();
  }

  private void OnEnable()
  {
    GameDbController.Instance.UpdateInventoryAction += UpdateItem;
    PopupBooster.BuyAction += Activation;
  }

  private void OnDisable()
  {
    GameDbController.Instance.UpdateInventoryAction -= UpdateItem;
    PopupBooster.BuyAction -= Activation;
  }

  protected virtual void Init(int index)
  {
    _count = GameDbController.Instance.CountInInventory(Id);
    // With none owned and TutorCount 0, the count is 0 but the slot is still usable, since canUse
    // also accepts any tutorial charge.
    if (TutorCount > -1)
      _count += TutorCount;
    bool canUse = _count > 0 || TutorCount > -1;
    _spriteCount.SetActive(canUse);
    if (canUse)
      _labelCount.text = _count.ToString();
    _button.SetActive(!canUse);
    _icoButton.SetActive(!canUse);
    _toggle.enabled = canUse;
  }

  protected void DisableView()
  {
    _labelCount.text = string.Empty;
    _spriteCount.SetActive(false);
    _button.SetActive(false);
    _icoButton.SetActive(false);
  }

  public void UpdateItem(string id)
  {
    if (id != Id)
      return;
    Init(int.Parse(name));
  }

  private void Activation(string id)
  {
    if (Id != id)
      return;
    this.SendMessage("OnClick");
  }

  protected bool Buy()
  {
    // An enabled toggle means the item can be used, so this returns false; otherwise it stores the
    // Id for the booster popup and returns true.
    if (_toggle.enabled)
      return false;
    PopupBooster.InappType = Id;
    return true;
  }
}
