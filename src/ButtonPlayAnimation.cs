/*
 * Plays a clip named Push through NGUI's ActiveAnimation, forward on press and in reverse on
 * release. Awake registers the clip on a chosen Animation. Once a play has happened, OnEnable
 * snaps the object back to the first frame and OnDisable finishes the running play.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Обработка анимации для кнопок с анимацией. При наведении указателя мыши, анимируется объект.
/// </summary>
public class ButtonPlayAnimation : AdvancedGameBehaviour
{
    #region Variables

    private const string AnimationName = "Push";
    [SerializeField]
    private AnimationClip _clip;
    /// <summary>
    /// Компонент для анимации.
    /// </summary>
    [SerializeField]
    private Animation _anim;
    private ActiveAnimation _activeAnimation;

    #endregion

    #region Custom_DelegatesAndEvents

    private void Awake()
    {
        if (_anim == null)
        {
            // Keeps the last Animation found that is not this object's own, and falls back to the
            // object's own Animation when there is no other.
            var anims = GetComponentsInChildren<Animation>();
            foreach (var anim in anims.Where(anim => anim != animation))
            {
                _anim = anim;
            }

            if (_anim == null) _anim = animation;
        }

        _anim.AddClip(_clip, AnimationName);
    }

    void OnEnable()
    {
        // Nothing is rewound or finished before the first Play.
        if (_activeAnimation == null) return;

        _anim.enabled = true;
        // Rewind, Play, Sample and then Stop applies frame zero at once without leaving the clip
        // running.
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

    #region Event_Click_Code

    void OnPress(bool isPressed)
    {
        if (!enabled) return;
        Play(isPressed);
    }

    #endregion

    #endregion

    #region Methods

    public void Play(bool forward)
    {
        _activeAnimation = ActiveAnimation.Play(_anim, AnimationName,
            forward ? AnimationOrTween.Direction.Forward : AnimationOrTween.Direction.Reverse);
    }

    #endregion
}
