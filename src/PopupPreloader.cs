/*
 * Loading popup that adds a translated loading text after the base translation.
 */
using UnityEngine;

public class PopupPreloader : BasePopup
{

    #region BasePopup Implementation

    protected override void Translate(IEvent @event = null)
    {
        base.Translate(@event);
        Labels["Loading"].text = Translator.Translate("loading");
    }

    #endregion
}
