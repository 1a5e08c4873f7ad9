/*
 * Creates a group of five PartDaily parts at init and hides itself when the Close button is
 * clicked.
 */
using UnityEngine;

public class PopupDaily : BasePopup
{
    protected override void Init()
    {
        base.Init();
        CreateGroup<PartDaily>(5);
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Close":
                Manager.HideWidget<PopupDaily>();
                break;
        }
    }
}
