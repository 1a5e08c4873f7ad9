/*
 * On close, chains to PopupWin, putting PopupAwards first when the finished level earns a bonus
 * for its stars.
 */
using Assets.Scripts.Source.Serialization.Awards;
using UnityEngine;

public class PopupCompletion : PopupSelfClosing
{
    protected override void Translate(IEvent @event = null)
    {
        Labels["PopupName"].text = Translator.Translate("completionPopupName");
    }

    public override void Show()
    {
        base.Show();
        Statistic.FirstTimeWindowOpened("PopupCompletion");
    }

    protected override void Close()
    {
        // When a bonus is due, PopupAwards is configured through its statics, including a reset of
        // MessageKey, and its OnClose opens PopupWin. This popup closes only after the next widget
        // is requested.
        if (AwardsService.HasBonusAfterLevel(GameplaySettings.Level, GameplaySettings.LastLevelInfo, GameplaySettings.Stars))
        {
            PopupAwards.OnClose = () => Manager.ShowWidget<PopupWin>();
            PopupAwards.MessageKey = "awardsPopupName";
            PopupAwards.AwardToShow = AwardsService.GetLevelWinAward(GameplaySettings.Level, GameplaySettings.LastLevelInfo, GameplaySettings.Stars);
            Manager.ShowWidget<PopupAwards>();
        }
        else
        {
            Manager.ShowWidget<PopupWin>();
        }
        base.Close();
    }
}
