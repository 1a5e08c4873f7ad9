/*
 * Asks the player to rate the game, logs the answer together with the rating test data, and opens
 * the targets popup each time it closes.
 */
using UnityEngine;

public class PopupRating : BasePopup
{
    #region BasePopup Implementation

    protected override void Translate(IEvent @event = null)
    {
        Labels["Message"].text = Translator.Translate("ratingMessage");
        Labels["Yes"].text = Translator.Translate("ratingBtnYes");
        Labels["No"].text = Translator.Translate("ratingBtnNo");
    }

    protected override void Close()
    {
        base.Close();

        Manager.ShowWidget<PopupTargets>();
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "No":
                Statistic.Rating(false, GameplaySettings.Level - 1, RatingABTest.ShowCount, RatingABTest.ABIndex);
                Manager.HideWidget<PopupRating>();
                break;

            case "Yes":
                // Marked as answered only on yes; a no is logged but leaves the flag unchanged.
                RatingABTest.IsSet = true;
                Statistic.Rating(true, GameplaySettings.Level - 1, RatingABTest.ShowCount, RatingABTest.ABIndex);
                // Opens the store page before hiding the popup.
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.zenverex.runes");
                Manager.HideWidget<PopupRating>();
                break;
        }
    }

    #endregion
}
