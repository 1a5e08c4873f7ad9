/*
 * Asks the player to unlock the current level, showing collected stars against the lock's
 * requirement and the unlock cost. ShowPopup stores a static callback before showing the popup; a
 * successful unlock runs it once, clears it and hides the popup, while a failed payment opens the
 * money popup instead.
 */
using System;
using UnityEngine;

public class PopupLock : BasePopup
{

    private static Action Callback;

    public override void Show()
    {
        base.Show();

        var lockMeta = GameMapMetaManager.Instance.GetLockMeta(GameplaySettings.Level);
        Labels["Stars"].text = GameDbController.Instance.GetTotalStars() + "/" + lockMeta.StarsAmount;
        Labels["Price"].text = lockMeta.UnlockCost.ToString();
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["PopupName"].text = Translator.Translate("lockPopupName");
        Labels["Message"].text = Translator.Translate("lockMessage");
        Labels["Open"].text = Translator.Translate("lockBtnOpen");
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Close":
                Manager.HideWidget<PopupLock>();
                break;

            case "Open":
                if (!MoneyService.UnlockLevelByMoney(GameplaySettings.Level, GameMapMetaManager.Instance.LevelIsBonus(GameplaySettings.Level)))
                {
                    Manager.ShowWidget<PopupMoney>();
                }
                else
                {
                    // Runs the caller's continuation, then clears it so the same callback cannot
                    // fire again on a later unlock.
                    Callback();
                    Callback = null;
                    Manager.HideWidget<PopupLock>();
                }
                break;
        }
    }

    public static void ShowPopup(Action callback)
    {
        Callback = callback;

        WindowManager.Instance.ShowWidget<PopupLock>();
    }

}
