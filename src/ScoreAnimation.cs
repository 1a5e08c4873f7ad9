/*
 * Plays a clip named Counting forward through ActiveAnimation when Play is called. OnEnable snaps
 * the Animation to the clip's first frame without leaving it running. OnDisable finishes a play
 * that was started.
 */
using UnityEngine;

public class ScoreAnimation : MonoBehaviour
{
    #region Variables

    private const string AnimationName = "Counting";
    [SerializeField]
    private AnimationClip _clip;
    private Animation _anim;
    private ActiveAnimation _activeAnimation;

    #endregion

    #region Methods

    void Awake()
    {
        _anim = GetComponent<Animation>();
        _anim.AddClip(_clip, AnimationName);
    }

    void OnEnable()
    {
        _anim.enabled = true;
        _anim.Rewind(AnimationName);
        _anim.Play(AnimationName);
        _anim.Sample();
        _anim.Stop(AnimationName);
    }

    void OnDisable()
    {
        if (_activeAnimation == null) return;

        _activeAnimation.Finish();
    }

    #endregion

    #region Methods

    public void Play()
    {
        // Keeps the returned ActiveAnimation so that OnDisable can finish it.
        _activeAnimation = ActiveAnimation.Play(_anim, AnimationName, AnimationOrTween.Direction.Forward);
    }

    #endregion
}
