/*
 * Paged help popup with three pages, moved by a ScrollController. It hides itself on Close.
 */
using UnityEngine;

public class PopupHelp : BasePopup
{
    private const int PageCount = 3;
    private ScrollController _scrollControllerLevels;

    protected override void Init()
    {
        base.Init();

        // The inner Body starts at the per-resolution start point, which also becomes its tween's
        // start.
        Transform body = Body.transform.FindChild ("Body");
        Vector3 pos = ConstantsForResolution.MixingStartPosition [GUIResolution.ResolutionIndex];
        body.GetComponent<TweenPosition> ().from = pos;
        body.localPosition = pos;

        CreateGroup<ScrollPoint>(PageCount);
        _scrollControllerLevels = Body.GetComponentInChildren<ScrollController>();
        // PageCount 3 gives three scroll points and indices 0 to 2. The three message labels are
        // fixed, so changing PageCount needs matching labels and keys.
        _scrollControllerLevels.MaxIndex = PageCount - 1;
        _scrollControllerLevels.ContentController.transform.localPosition = new Vector3(1000f,0f,0f);
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["PopupName"].text = Translator.Translate("helpPopupName");
        Labels["Message1"].text = Translator.Translate("helpMessage1");
        Labels["Message2"].text = Translator.Translate("helpMessage2");
        Labels["Message3"].text = Translator.Translate("helpMessage3");
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Close":
                Manager.HideWidget<PopupHelp>();
                break;
        }
    }
}
