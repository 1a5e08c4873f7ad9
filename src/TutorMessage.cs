/*
 * A tutorial hint popup that teaches one step. Show registers the popup, switches touch input to
 * tutor mode and subscribes OnUpdate. Open places a mask copy and the hint over each cell in
 * TutorController.Data.Candies. A touch on a listed cell publishes that move and hides the hint.
 * The Ok button sets OpenNext, so Close then starts the next tutor. Subclasses add cells before
 * calling base.Open, and can turn IsPausable on.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class TutorMessage : BaseWidget
{
    protected TutorManager TutorController;
    protected CandyFieldView FieldView;
    protected TutorHand _hand;

    /// <summary>
    /// Set only by the Ok button, cleared in Show, and read in Close to decide whether the next
    /// tutor starts.
    /// </summary>
    protected bool OpenNext;

    /// <summary>
    /// Template for the per-cell masks. CreateMask clones it, and Hide destroys every mask except
    /// this one.
    /// </summary>
    private GameObject _mask;
    private GameObject _maskParent;
    private UIAnchor _anchor;
    private Camera _tkCamera;
    private Camera _nguiCAmera;

    protected override void Init()
    {
        Folder += "Tutors/";
        TutorController = TutorManager.Instance;
        base.Init();
        // These lookups run after base.Init, and the code reads Body from that point on.
        _anchor = Body.transform.FindChild("Body").GetComponent<UIAnchor>();
        _hand = Body.GetComponentInChildren<TutorHand>();
        _mask = Body.GetComponentInChildren<tk2dUIMask>().gameObject;
        _maskParent = _mask.transform.parent.gameObject;
        _tkCamera = Object.FindObjectOfType<tk2dCamera>().camera;
        _nguiCAmera = Object.FindObjectOfType<UICamera>().camera;
        FieldView = Object.FindObjectOfType<CandyFieldView>();
    }

    /// <summary>
    /// The same value goes to PopupManager.Add and Remove, so both calls treat the popup alike.
    /// </summary>
    protected virtual bool IsPausable
    {
        get { return false; }
    }

    public override void Show()
    {
        // The Ok button appears only when the step teaches no move; otherwise the hint is
        // dismissed by making the shown move. Cells a tutor highlights in Open keep the Ok.
        Buttons["Ok"].gameObject.SetActive(TutorController.Data.Candies.Count == 0);
        base.Show();
        //Pause game
        PopupManager.Add(Body, IsPausable);
        OpenNext = false;
        // Each step places the message body by its own data offset.
        _anchor.relativeOffset = TutorController.Data.Position;
        _anchor.enabled = true;
        TouchControl.Instance.State = TouchControl.StateType.Tutor;
        TouchControl.Instance.Subscribers.Add(OnUpdate);
    }

    protected virtual void OnUpdate()
    {
        // Touches outside the listed cells do nothing, so the player can only make the move being
        // taught. The direction comes from the first touch.
        var index = TouchControl.Instance.Processing(TouchContolType.Candy);
        if (!TouchControl.Instance.ContainsItem(index) || !TutorController.Data.Candies.Contains(index))
            return;
        EventsBus.Publish(new MoveActionEvent(index, InputUtils.Touches()[0].Direction, MoveActionResultCallback));
        // OpenNext stays false on this path, so Close publishes no StartNextTutorEvent after a
        // taught move.
        TutorController.Hide();
    }

    private void MoveActionResultCallback(bool moveSuccessed)
    {
        if (moveSuccessed)
        {
            GameSoundsManager.PlayWrightUserActionEffect();
        }
        else
        {
            GameSoundsManager.PlayWrongUserActionEffect();
        }
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["Message"].text = Translator.Translate(TutorController.Data.TextKey);
    }

    protected override void Open()
    {
        base.Open();
        if (TutorController.Data.Candies.Count > 0)
        {
            var cells = new List<Index2D>();
            var targets = new List<Vector2>();
            // The template is switched on while it is cloned, so the copies start active. It is
            // switched off again after the loop, even when no cells are listed.
            _mask.SetActive(true);
            foreach (var item in TutorController.Data.Candies)
            {
                targets.Add(CreateMask(GameFieldHelper.IndexToWorld(item, FieldView.FieldDimensions, 0, 0)));
                cells.Add(item);
            }
            FieldView.OnShowHint(cells);
            // The hand runs from the first to the last target. With one cell both ends are the
            // same point. With three or more cells no hand is shown.
            if (targets.Count < 3)
            {
                _hand.SetLinePoints(targets[0], targets[targets.Count - 1]);
                _hand.Play();
            }
        }
        _mask.SetActive(false);
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Ok":
                // Set before Hide so that Close sees it.
                OpenNext = true;
                TutorController.Hide();
                break;
        }
    }

    public override void Hide()
    {
        
        _hand.Stop();
        EventsBus.Publish(new HideHintEvent());
        TouchControl.Instance.State = TouchControl.StateType.Default;
        TouchControl.Instance.Subscribers.Remove(OnUpdate);
        var masks = Body.GetComponentsInChildren<tk2dUIMask>();
        // Only the clones from CreateMask go, and the template stays for the next step.
        foreach (var mask in masks.Where(mask => mask.gameObject != _mask)) 
            NGUITools.Destroy(mask.gameObject);
        base.Hide();
    }

    /// <summary>
    /// The popup is removed first, and the next tutor is requested only after this one has closed.
    /// </summary>
    protected override void Close()
    {
        PopupManager.Remove(Body, IsPausable);
        base.Close();
        if (OpenNext)
            EventsBus.Publish(new StartNextTutorEvent(true));
    }

    /// <summary>
    /// Repeats the popup and touch cleanup for a widget destroyed while it is still shown.
    /// </summary>
    public override void Destroy()
    {
        PopupManager.Remove(Body, IsPausable);
        TouchControl.Instance.Subscribers.Remove(OnUpdate);
        base.Destroy();
    }

    /// <summary>
    /// Left empty, so the back action does nothing while a tutor is shown.
    /// </summary>
    public override void OnBackAction()
    {
    }

    /// <summary>
    /// Converts a field position from tk2d world space to screen space, then into NGUI world space.
    /// It sets the local z to 1 and scales the size by the game camera's zoom. It returns the local
    /// position, which Open uses for the hand's line.
    /// </summary>
    private UnityEngine.Vector2 CreateMask(UnityEngine.Vector2 target)
    {
        var mask = NGUITools.AddChild(_maskParent, _mask).GetComponent<tk2dUIMask>();
        mask.transform.position = _nguiCAmera.ScreenToWorldPoint(_tkCamera.WorldToScreenPoint(target));
        mask.transform.localPosition = new Vector3(mask.transform.localPosition.x, mask.transform.localPosition.y, 1);
        var zoom = Object.FindObjectOfType<GameCamera>().GetComponent<tk2dCamera>().ZoomFactor;
        mask.size = ConstantsForResolution.TutorMaskSize[GUIResolution.ResolutionIndex]*zoom;
        mask.Build();
        return mask.transform.localPosition;
    }
}
