// Stand-in for NGUI's widgets (UIRect, UIWidget, UIBasicSprite, UISprite, UILabel, UITexture): nothing is drawn; they keep their values.
using UnityEngine;

public class UIRect : MonoBehaviour
{
    public class AnchorPoint
    {
        /// <summary>Where on the target the edge is anchored, 0 to 1.</summary>
        public float relative;
    }

    private AnchorPoint _topAnchor = new AnchorPoint();

    public AnchorPoint topAnchor
    {
        get { return _topAnchor; }
    }

    internal override Component CloneFor(GameObject owner)
    {
        var copy = (UIRect)base.CloneFor(owner);
        copy._topAnchor = new AnchorPoint { relative = _topAnchor.relative };
        return copy;
    }
}

public class UIWidget : UIRect
{
    public enum AspectRatioSource
    {
        Free,
        BasedOnWidth,
        BasedOnHeight
    }

    private int _width = 100;
    private int _height = 100;

    public Color color { get; set; } = Color.white;

    internal float alpha
    {
        get { return color.a; }
        set { color = new Color(color.r, color.g, color.b, value); }
    }

    public AspectRatioSource keepAspectRatio { get; set; }

    /// <summary>Width in pixels; when the aspect ratio is kept from the width, the height follows it.</summary>
    public int width
    {
        get { return _width; }
        set
        {
            if (keepAspectRatio == AspectRatioSource.BasedOnWidth && _width > 0)
            {
                _height = Mathf.RoundToInt((float)value * _height / _width);
            }
            _width = value;
        }
    }

    /// <summary>Height in pixels; when the aspect ratio is kept from the height, the width follows it.</summary>
    public int height
    {
        get { return _height; }
        set
        {
            if (keepAspectRatio == AspectRatioSource.BasedOnHeight && _height > 0)
            {
                _width = Mathf.RoundToInt((float)value * _width / _height);
            }
            _height = value;
        }
    }

    public Vector2 localSize
    {
        get { return new Vector2(_width, _height); }
    }

    /// <summary>Puts the widget on whole pixels.</summary>
    public virtual void MakePixelPerfect()
    {
        var position = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(position.x), Mathf.Round(position.y), Mathf.Round(position.z));
    }
}

public class UIBasicSprite : UIWidget
{
    private float _fillAmount = 1f;

    /// <summary>The part of the sprite shown, 0 to 1.</summary>
    public float fillAmount
    {
        get { return _fillAmount; }
        set { _fillAmount = Mathf.Clamp(value, 0f, 1f); }
    }
}

public class UISprite : UIBasicSprite
{
    public string spriteName { get; set; } = string.Empty;
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture { get; set; }
}

public class UILabel : UIWidget
{
    private string _text = string.Empty;

    public string text
    {
        get { return _text; }
        set { _text = value ?? string.Empty; }
    }
}
