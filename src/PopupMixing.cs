/*
 * Shows a message popup whose body slides in from a resolution-dependent start point and which
 * reports itself as not pausable.
 */
using UnityEngine;

public class PopupMixing : BasePopup
{

    #region BasePopup Implementation

    protected override void Init()
    {
        base.Init();

        var body = Body.transform.FindChild("Body");
        var position = ConstantsForResolution.MixingStartPosition[GUIResolution.ResolutionIndex];
        // Tween start and current position are both set so the body starts exactly where the
        // slide-in begins.
        body.GetComponent<TweenPosition>().from = position;
        body.localPosition = position;
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["PopupName"].text = Translator.Translate("mixingPopupName");
        Labels["Message"].text = Translator.Translate("mixingMessage");
    }

    protected override bool IsPausable
    {
        get
        {
            return false;
        }
    }

    #endregion
}
