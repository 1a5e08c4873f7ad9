/*
 * Shows the object's name in its label; clicks do nothing.
 */
using UnityEngine;

public class PartHelp : AdvancedBehaviour
{
  [SerializeField]
  private UILabel _label;

  private void Start()
  {
    _label.text = name;
  }

  private void OnClick()
  {
  }
}
