using UnityEngine;

public class PopupSelfClosing : BasePopup {
    private const float Delay = 1f;

    private float _time;

    /// <summary>
    /// Unscaled time, so the one-second countdown still runs while timeScale is zero.
    /// </summary>
    protected override void Open(){
        _time = Delay;
        Manager.OnUpdateEvent += OnUpdate;
    }

    private void OnUpdate()
    {
        _time -= Time.unscaledDeltaTime;

        if (_time > 0f){
            return;
        }

        Manager.OnUpdateEvent -= OnUpdate;
        Manager.HideWidget(GetType());
    }

    /// <summary>
    /// Hidden another way before the delay ran out, the countdown stops with it.
    /// </summary>
    protected override void Close()
    {
        Manager.OnUpdateEvent -= OnUpdate;
        base.Close();
    }
}
