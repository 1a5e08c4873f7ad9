/*
 * Marks the daily-reward entry whose name matches GameplaySettings.Daily, enabling only that
 * entry's button and take label.
 */
using UnityEngine;

public class PartDaily : AdvancedBehaviour
{
  [SerializeField]
  private UILabel _label;
  [SerializeField]
  private UILabel _take;
  private int _index;
  private UIToggle _toggle;
  private UIButton _button;

  private void Start()
  {
    _label.text = name;
    _index = int.Parse(name);
    _toggle = this.GetComponent<UIToggle>();
    _button = this.GetComponent<UIButton>();
    _toggle.enabled = false;
    // OnEnable runs before Start in Unity, while _toggle is still null, so Start calls it again
    // once the components are cached.
    this.OnEnable();
  }

  private void OnEnable()
  {
    if (_toggle == null)
      return;
    _toggle.value = _index == GameplaySettings.Daily;
    _take.enabled = _button.enabled = _index == GameplaySettings.Daily;
  }

  private void OnClick()
  {
  }
}
