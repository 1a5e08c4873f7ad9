/*
 * Scene singleton that holds the animation curves for board motion and starts tweens on candy
 * views and plain objects. Each public method creates a fresh tween, picks its delay, duration and
 * curve, and passes the caller's callback on. Moves that stop part way along a full curve use
 * GetPartCurve, which finds through CurveValueToTime when the full curve reaches the wanted
 * progress and rescales the earlier keys so the shortened move still runs its own curve from 0 to
 * 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameTweenManager : MonoBehaviour
{
    private const float MoveCellsLen = 0.5f;
    /// <summary>
    /// Set by the first Awake; later copies destroy themselves.
    /// </summary>
    private static GameTweenManager _instance;
    /// <summary>
    /// Public so Unity serializes them and they can be set in the inspector; each tween method
    /// below reads one.
    /// </summary>
    public AnimationCurve _removeCellCurve;
    public AnimationCurve _removeCandyCurve;
    public AnimationCurve _basketRemoveCandyCurve;
    public AnimationCurve _mixingCandyCurve;
    public AnimationCurve _changeCandyCurve;
    public AnimationCurve _switchCandyCurve;
    public AnimationCurve _switchCandyScaleCurve;
    public AnimationCurve _appearCandyCurve;
    public AnimationCurve _spawnCandyCurve;
    public AnimationCurve _aggregateCandyCurve;
    public AnimationCurve _moveCandyCurve;
    public AnimationCurve _moveInCandyCurve;
    public AnimationCurve _moveOutCandyCurve;
    public AnimationCurve _hintCurve;
    public AnimationCurve _manipulatorDownCurve;
    public AnimationCurve _manipulatorUpCurve;
    public AnimationCurve _candiesBounceUpCurve;
    public AnimationCurve _bearExplosionCurve;
    public AnimationCurve _crystalStrikeCurve;
    public AnimationCurve _cannonRotationCurve;
    public AnimationCurve _cannonStrikeCurve;

    public static GameTweenManager Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        // A second manager destroys its own game object and keeps the first as Instance.
        if (_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
    }

    /// <summary>
    /// Bisection for the time at which the curve reaches value, assuming it rises over
    /// minTime..maxTime: each call evaluates the midpoint and keeps the half that still holds
    /// value, and the last call returns its midpoint. With a linear curve and value 0.3 the
    /// midpoints are 0.5, 0.25, 0.375, 0.3125 and then 0.28125 is returned; five iterations leave a
    /// window 1/16 wide.
    /// </summary>
    private float CurveValueToTime(AnimationCurve curve, float value, int iterations = 5, float minTime = 0, float maxTime = 1)
    {
        float t = (minTime + maxTime) / 2;
        float v = curve.Evaluate((minTime + maxTime) / 2);
        if (iterations <= 1)
        {
            return t;
        }
        // When v equals value both bounds collapse to t, so later calls return t.
        return CurveValueToTime(curve, value, iterations - 1, v > value ? minTime : t, v < value ? maxTime : t);
    }

    /// <summary>
    /// Builds a curve for the first part of original, up to the time where it reaches part,
    /// rescaled so it still runs from (0,0) to (1,1); time returns that cut time. Tangents are
    /// copied unscaled. With a linear curve keyed at (0,0) and (1,1) and part 0.3, time is 0.28125
    /// and only the key at 0 is kept.
    /// </summary>
    private AnimationCurve GetPartCurve(AnimationCurve original, float part, out float time)
    {
        AnimationCurve curve = new AnimationCurve();
        time = CurveValueToTime(original, part);
        float timeValue = original.Evaluate(time);
        foreach (var keyframe in original.keys)
        {
            // Keys at or past the cut are dropped; the closing key (1,1) replaces them.
            if (keyframe.time < time)
            {
                // Key time is divided by the cut time, so the part runs over 0..1.
                curve.AddKey(new Keyframe(keyframe.time / time, keyframe.value / timeValue, keyframe.inTangent, keyframe.outTangent));
            }
        }
        curve.AddKey(new Keyframe(1, 1));
        return curve;
    }

    private void OnDestroy()
    {
        // Clears the static reference so Instance returns null once this object is gone rather
        // than a destroyed component; a second copy that destroyed itself in Awake leaves it.
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public void RemoveCellTween(ICellView target, Action<GameObject> callback = null)
    {
        var tween = new BaseTween();
        // The end value is a hundredth of the current local scale, reached in 0.15 seconds with no
        // delay.
        tween.Start(target.gameObject, 0.0f, 0.15f, target.transform.localScale*0.01f, _removeCellCurve, callback, UITweener.Method.Linear);
    }

    /// <summary>
    /// Like RemoveCellTween but for candy views; ChangeCandyTween below does the same with its own
    /// curve.
    /// </summary>
    public void RemoveCandyTween(ICandyView target, Action<ICandyView> callback = null)
    {
        var tween = new BaseCandyTween();
        tween.Start(target, 0.0f, 0.15f, target.transform.localScale * 0.01f, _removeCandyCurve, callback, UITweener.Method.Linear);
    }

    public void MixingCandyTween(ICandyView target, Vector3 finish, Action<ICandyView> callback = null)
    {
        var tween = new BaseCandyTween();
        tween.Start(target, 0.0f, 0.12f, finish, _mixingCandyCurve, callback, UITweener.Method.Linear);
    }

    public void ChangeCandyTween(ICandyView target, Action<ICandyView> callback = null)
    {
        var tween = new BaseCandyTween();
        tween.Start(target, 0.0f, 0.15f, target.transform.localScale * 0.01f, _changeCandyCurve, callback, UITweener.Method.Linear);
    }

    public void AppearCandyTween(ICandyView target, Action<ICandyView> callback = null)
    {
        // Scale is set to 1% before starting, so the candy stays small during the 0.3-second delay
        // and then reaches full size over 0.5 seconds.
        target.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        var tween = new BaseCandyTween();
        tween.Start(target, 0.29999998f, 0.0f + 0.5f, new Vector3(1, 1, 1), _appearCandyCurve, callback, UITweener.Method.Linear);
    }

    public void SpawnCandyTween(ICandyView target, Vector3 finish, Action<ICandyView> callback = null)
    {
        var tween = new MoveCandyTween();
        tween.Start(target, 0.0f, 0.35f, finish, _spawnCandyCurve, callback, UITweener.Method.Linear);
    }

    public void BasketRemoveCandyTween(ICandyView target, float fieldDimensionsY, Action<ICandyView> callback = null)
    {
        var tween = new MoveCandyTween();
        // Drops the candy by 0.5 * fieldDimensionsY / Field.HEIGHT in 0.03 seconds; for example
        // fieldDimensionsY 9 with a HEIGHT of 9 moves it 0.5 down.
        tween.Start(target, 0.0f, 0.03f, target.transform.localPosition - new Vector3(0, 0.5f * fieldDimensionsY / Field.HEIGHT), _basketRemoveCandyCurve, callback, UITweener.Method.Linear);
    }

    /// <summary>
    /// Started from the landing callbacks of the move tweens below when withBounce is set.
    /// </summary>
    private void CandyBounceTweens(ICandyView target, Action<ICandyView> callback = null)
    {
        // Local position, as the tween moves the piece locally; the 0.09 lift is in the parent's
        // units.
        Vector3 startPosition = target.transform.localPosition;
        float yOffset = 0.09f;
        var tween = new MoveCandyTween();
        tween.Start(target, 0.0f, 0.2f, startPosition + new Vector3(0, yOffset), _candiesBounceUpCurve, callback, UITweener.Method.Linear);
    }

    /// <summary>
    /// Runs the part of curve that reaches curvePercent of the full move, clamped to 0..1, and
    /// lasts fullCurveTime times the cut time. For a linear curve, 0.3 and 0.5 seconds give
    /// 0.140625 seconds. On arrival the optional bounce starts before the caller's callback.
    /// </summary>
    private void InternalMoveCandyTween(ICandyView target, float delay, float curvePercent, float fullCurveTime, Vector3 finish, AnimationCurve curve, bool withBounce, Action<ICandyView> callback = null)
    {
        var tween = new MoveCandyTween();
        float time;
        var curvePart = GetPartCurve(curve, Mathf.Clamp(curvePercent, 0, 1), out time);
        tween.Start(target, delay, fullCurveTime * time, finish, curvePart, delegate(ICandyView view)
        {
            if (withBounce)
            {
                CandyBounceTweens(view);
            }
            if (callback != null)
            {
                callback(view);
            }
        }, UITweener.Method.Linear);
    }

    public void MoveCandyTween(ICandyView target, float delay, float curvePercent, float fullCurveTime, Vector3 finish, bool withBounce, Action<ICandyView> callback = null)
    {
        InternalMoveCandyTween(target, delay, curvePercent, fullCurveTime, finish, _moveCandyCurve, withBounce, callback);
    }

    /// <summary>
    /// Same as the internal move but along intermediatePoints, and always with _moveCandyCurve.
    /// </summary>
    public void MoveCandyTweenWithPath(ICandyView target, float delay, float curvePercent, float fullCurveTime, Vector3 finish, IEnumerable<Vector3> intermediatePoints, bool withBounce, Action<ICandyView> callback = null)
    {
        var tween = new PathMoveCandyTween();
        float time;
        var curvePart = GetPartCurve(_moveCandyCurve, Mathf.Clamp(curvePercent, 0, 1), out time);
        tween.Start(target, delay, fullCurveTime * time, finish, intermediatePoints, curvePart, 
            delegate(ICandyView view)
            {
                if (withBounce)
                {
                    CandyBounceTweens(view);
                }
                if (callback != null)
                {
                    callback(view);
                }
        }, UITweener.Method.Linear);
    }

    /// <summary>
    /// Always bounces on landing; MoveOutCandyTween never does.
    /// </summary>
    public void MoveInCandyTween(ICandyView target, float delay, float curvePercent, float fullCurveTime, Vector3 finish, Action<ICandyView> callback = null)
    {
        InternalMoveCandyTween(target, delay, curvePercent, fullCurveTime, finish, _moveInCandyCurve, true, callback);
    }

    public void MoveOutCandyTween(ICandyView target, float delay, float curvePercent, float fullCurveTime, Vector3 finish, Action<ICandyView> callback = null)
    {
        InternalMoveCandyTween(target, delay, curvePercent, fullCurveTime, finish, _moveOutCandyCurve, false, callback);
    }

    /// <summary>
    /// Moves over 0.18 seconds while scaling to 1.5 and back in two 0.09-second steps, so the pulse
    /// ends with the move; only the move runs callback. SwitchSecondCandyTween mirrors this with a
    /// shrink to 0.5, so the swapped pair grow and shrink in opposite ways.
    /// </summary>
    public void SwitchFirstCandyTween(ICandyView target, Vector3 finish, Action<ICandyView> callback = null)
    {
        var tween = new MoveCandyTween();
        tween.Start(target, 0.0f, 0.18f, finish, _switchCandyCurve, callback, UITweener.Method.Linear);

        var scaleTween = new BaseCandyTween();
	    scaleTween.Start(target, 0.0f, 0.09f, Vector3.one * 1.5f, _switchCandyScaleCurve, delegate(ICandyView view)
	    {
	        var scaleBackTween = new BaseCandyTween();
	        scaleBackTween.Start(target, 0.0f, 0.09f, Vector3.one, _switchCandyScaleCurve, null, UITweener.Method.Linear);
	    }, UITweener.Method.Linear);
    }

    public void SwitchSecondCandyTween(ICandyView target, Vector3 finish, Action<ICandyView> callback = null)
    {
        var tween = new MoveCandyTween();
        tween.Start(target, 0.0f, 0.18f, finish, _switchCandyCurve, callback, UITweener.Method.Linear);

        var scaleTween = new BaseCandyTween();
        scaleTween.Start(target, 0.0f, 0.09f, Vector3.one * 0.5f, _switchCandyScaleCurve, delegate(ICandyView view)
        {
            var scaleBackTween = new BaseCandyTween();
            scaleBackTween.Start(target, 0.0f, 0.09f, Vector3.one, _switchCandyScaleCurve, null, UITweener.Method.Linear);
        }, UITweener.Method.Linear);
    }

    public void AggregateCandyTween(ICandyView target, Vector3 finish, Action<ICandyView> callback = null)
    {
        target.transform.localPosition += new Vector3(0, 0, 0.01f);
        var tween = new MoveCandyTween();
        tween.Start(target, 0.0f, 0.35f, finish, _aggregateCandyCurve, callback, UITweener.Method.Linear);
    }

    /// <summary>
    /// timeout is the delay before the 0.5-second move begins.
    /// </summary>
    public void ExplosionCandyTween(ICandyView target, Vector3 explPos, float timeout = 0, Action<ICandyView> callback = null)
    {
        var tween = new MoveCandyTween();
        tween.Start(target, timeout, 0.5f, explPos, _bearExplosionCurve, callback, UITweener.Method.Linear);
    }

    /// <summary>
    /// Duration comes from the caller; the up tween differs only in its curve.
    /// </summary>
    public void MoveManpulatorDownTween(GameObject manipulator, Vector3 finish, float moveTime, Action<GameObject> callback = null)
    {
        var tween = new MoveTween();
        tween.Start(manipulator, 0.0f, moveTime, finish, _manipulatorDownCurve, callback, UITweener.Method.Linear);
    }

    public void MoveManpulatorUpTween(GameObject manipulator, Vector3 finish, float moveTime, Action<GameObject> callback = null)
    {
        var tween = new MoveTween();
        tween.Start(manipulator, 0.0f, moveTime, finish, _manipulatorUpCurve, callback, UITweener.Method.Linear);
    }

    public void HintStartTween(ICandyView target)
    {
        var tween = new HintTween();
        tween.Start(target, _hintCurve);
    }

    public void HintStopTween(ICandyView target)
    {
        var tween = new HintTween();
        tween.Stop(target, _hintCurve);
    }

    public void CrystalStrikeEffectTween(GameObject effect, Vector3 targetPos)
    {
        var tween = new MoveTween();
        tween.Start(effect, 0.0f, 0.15f, targetPos, _crystalStrikeCurve, null, UITweener.Method.Linear);
    }

    public void RotateCannonTween(GameObject cannon, Vector3 finish, Action<GameObject> callback = null)
    {
        var tween = new RotateTween();
        tween.Start(cannon, 0.35f, finish, _cannonRotationCurve, callback, UITweener.Method.Linear);
    }

    /// <summary>
    /// Flight time grows with distance at 0.04 seconds per unit, e.g. distance 5 gives 0.2 seconds.
    /// </summary>
    public void StrikeCannonTween(GameObject shell, float distance, Vector3 targetPos, Action<GameObject> callback = null)
    {
        var moveTween = new MoveTween();
        moveTween.Start(shell, 0.0f, 0.04f * distance, targetPos, _cannonStrikeCurve, callback, UITweener.Method.Linear);

        var rotateTween = new RotateTween();
        // The spin lasts as long as the move, whose end alone runs callback.
        rotateTween.Start(shell, 0.04f * distance, new Vector3(0, 0, 360), _cannonRotationCurve, null, UITweener.Method.Linear);
    }
}
