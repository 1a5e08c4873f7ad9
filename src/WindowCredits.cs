/*
 * Credits window that scrolls itself. Open starts a countdown and subscribes OnUpdate to the
 * manager's update event. Each tick moves the scroll position in step with the elapsed time.
 * Scrolling stops, and the handler unsubscribes, when the user drags or the countdown ends.
 */
using UnityEngine;

public class WindowCredits : BaseWindow
{
    private const float UpdateTime = 20f;
    private UIScrollView _scrollView;
    private float _currentUpdateTime;

    protected override void Init()
    {
        base.Init();
        _scrollView = Body.GetComponentInChildren<UIScrollView>();
    }

    protected override void Open()
    {
        base.Open();
        // Reset on each Open, so every visit scrolls from the start over the full duration.
        _currentUpdateTime = UpdateTime;
        Manager.OnUpdateEvent += OnUpdate;
    }

    public override void Hide()
    {
        Manager.OnUpdateEvent -= OnUpdate;
        base.Hide();
    }

    public override void Destroy()
    {
        Manager.OnUpdateEvent -= OnUpdate;
        base.Destroy();
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["Version"].text = Translator.Translate("creditsVersion")
            .Replace("{version}", TrackedBundleVersion.current.version);
        Labels["Participants"].text = Translator.Translate("creditsParticipants")
            .Replace("{version}", TrackedBundleVersion.current.version);
        Labels["License"].text = Translator.Translate("creditsLicense");
        Labels["Privacy"].text = Translator.Translate("creditsPrivacy");
        // Scrollbars are refreshed 0.1 seconds later in unscaled time, after the new label text is
        // in place.
        TaskManager.Instance.AddTask(new RunActionTask(() => { _scrollView.UpdateScrollbars(true); }), 0.1f, null,
            TaskManager.TimeoutMode.Unscaled);

    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Back":
                Manager.OpenPrevious();
                break;
            case "License":
                Application.OpenURL(Translator.Translate("terms_of_service"));
                break;
            case "Privacy":
                Application.OpenURL(Translator.Translate("privacy_policy"));
                break;
        }
    }

    private void OnUpdate()
    {
        // The handler unsubscribes itself, so a drag ends the automatic scroll for the rest of
        // this opening.
        if (_scrollView.isDragging || _currentUpdateTime <= 0)
        {
            Manager.OnUpdateEvent -= OnUpdate;
            return;
        }
        _currentUpdateTime -= Time.unscaledDeltaTime;
        // For example, 5 seconds in leaves 15 of 20, giving a drag amount of 1 - 15/20 = 0.25.
        _scrollView.SetDragAmount(0, 1 - _currentUpdateTime/UpdateTime, false);
    }

    public override void OnBackAction()
    {
        base.OnBackAction();
        Manager.OpenPrevious();
    }
}
