/*
 * Draws a pooled beam sprite between two points. InitializeEffect rotates it toward the target and
 * sets its x scale to zero. Update stretches it to full length over 0.2 s while fading it. After
 * 0.3 s it runs the completion callback and returns the object to the pool. The index overload
 * converts grid cells to world positions first.
 */
using System;
using UnityEngine;

public class RainbowEffect : AdvancedGameBehaviour 
{
    private SpriteRenderer _spriteRenderer;
    private float _spriteWidth;
    private float _startTime;
    private float _targetScale;
    private Action _onComplete;

    private const float TotalTime = 0.3f;
    private bool _isInited = false;

    private void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _spriteWidth = _spriteRenderer.bounds.size.x;
    }

    public void InitializeEffect(Vector2 startPos, Vector2 targetPos, Action onComplete = null)
    {
        _onComplete = onComplete;
        _startTime = Time.time;

        var target = targetPos - startPos;
        var targetMagnitude = target.magnitude;
        // The scale is span length over sprite width, so a 3 unit span with a 0.5 wide sprite
        // needs scale 6.
        _targetScale = targetMagnitude / _spriteWidth;
        var angle = Mathf.Atan2(targetPos.y - startPos.y, targetPos.x - startPos.x) * Mathf.Rad2Deg;

        transform.position = (Vector3)startPos + new Vector3(0f, 0f, -1f);
        transform.localScale = new Vector3(0f, 1f, 1f);
        transform.eulerAngles = new Vector3(0f, 0f, angle);

        GameSoundsManager.PlayRaindbowEffect();
        _spriteRenderer.color = new Color(1f, 1f, 1f, 1f);
        _isInited = true;
    }

    public void InitializeEffect(Index2D startIndex, Index2D endIndex, Vector2 fieldDimensions, Action onComplete = null)
    {
        InitializeEffect(GameFieldHelper.IndexToWorld(startIndex, fieldDimensions),
                         GameFieldHelper.IndexToWorld(endIndex, fieldDimensions), 
                         onComplete);
    }

    private void OnComplete()
    {
        if (_onComplete != null)
        {
            _onComplete();
        }
        ObjectsPool.Instance.FreeObject(gameObject, "Prefabs/Effects/RainbowEffect");
        _isInited = false;
    }

    private void Update()
    {
        // A pooled object stays idle until InitializeEffect sets the flag again.
        if (!_isInited)
        {
            return;
        }

        var time = Time.time - _startTime;
        // Alpha falls linearly from 1.5 at the start to 0.5 at 0.3 s.
        _spriteRenderer.color = new Color(1f, 1f, 1f, 1.5f - (time / TotalTime));

        if (time >= TotalTime)
        {
            OnComplete();
        }

        if (time < 0.2f)
        {
            // For example, at 0.1 s with a target scale of 6 the x scale is 3.
            transform.localScale = new Vector3(time * _targetScale / 0.2f, 1f, 1f);
            return;
        }
        transform.localScale = new Vector3(_targetScale, 1f, 1f);
    }
}
