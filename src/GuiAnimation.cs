/*
 * GuiAnimator that plays one clip through ActiveAnimation in the configured Direction and reports
 * back when the clip ends. Awake registers the clip under the clip's own name. For animators that
 * are not Hide-type, OnEnable snaps the object to the clip's first frame.
 */
using UnityEngine;

/// <summary>
/// Отыгрывает анимацию селекта.
/// </summary>
public class GuiAnimation : GuiAnimator
{
    #region Variables

    [SerializeField]
    private AnimationClip _clip;
    private Animation _anim;
    private string _clipName;
    private ActiveAnimation _current;

    #endregion

    #region Methods

    void Awake()
    {
        _anim = animation;
        if (_anim == null) _anim = GetComponentInChildren<Animation>();

        _clipName = _clip.name;
        _anim.AddClip(_clip, _clipName);
    }

    void OnEnable()
    {
        if (Type == GuiAnimationType.Hide) return;

        _anim.enabled = true;
        _anim.Rewind(_clipName);
        _anim.Play(_clipName);
        _anim.Sample();
        _anim.Stop(_clipName);
    }

    public override void Play(System.Action<GuiAnimator> callback = null)
    {
        _current = ActiveAnimation.Play(_anim, _clipName, Direction);
        // If the play cannot start, the callback runs at once, so a sequence waiting on it still
        // moves on.
        if (_current == null)
        {
            if (callback != null)
            {
                callback(this);
            }

            return;
        }

        // With no callback, no finish handler is created or attached.
        if (callback == null) return;
        base.Play(callback);
        _current.onFinished.Add(OnFinish);
    }

    protected override void Finish()
    {
        base.Finish();
        _current.onFinished.Clear();
    }

    #endregion
}
