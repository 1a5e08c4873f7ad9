/*
 * Shows one level target in the game HUD as an icon and a progress label, kept current through
 * EventsBus. Init must run before any event arrives, since both handlers read _target. For Score
 * targets, Init also subscribes OnAddScoresEvent, which adds scores until the goal is reached.
 * OnUpdateTargetsEvent, subscribed in Start, handles the other types.
 */
using UnityEngine;

public class PartTarget : MonoBehaviour
{
	private const int Size = 120;

	[SerializeField] private UILabel _label;
	[SerializeField] private UISprite _icon;
	[SerializeField] private GameObject _stars;
	[SerializeField] private GameObject _check;

	private Target _target;
	
	private int _value;
	
	private void Start()
	{
		EventsBus.AddEventListener(typeof(UpdateTargetsEvent), OnUpdateTargetsEvent);
	}

	private void OnDestroy()
	{
		EventsBus.RemoveEventListener(OnUpdateTargetsEvent);
		EventsBus.RemoveEventListener(OnAddScoresEvent);
	}

	private void OnAddScoresEvent(IEvent @event)
	{
		var e = (AddScoresEvent) @event;
		_value += e.Scores;
		if(_value < _target.Value)
			return;
		_label.text = string.Empty;
		_check.SetActive(true);
	}
	
	private void OnUpdateTargetsEvent(IEvent @event)
	{
		var e = (UpdateTargetsEvent) @event;
		
		// Events for other target types are skipped, and so is every event once _value equals the
		// target, which keeps a reached target fixed.
		if(e.Type != _target.Type || _value == _target.Value) 
			return;

		// A delta smaller than _value is taken from _value; otherwise it is added to
		// _target.Value. For example, _value 5 with delta 2 leaves 3, while _value 1 with delta 2
		// raises the target by 2.
		if (_value > e.Delta)
		{
			_value -= e.Delta;
		}
		else
		{
			_target.Value += e.Delta;
		}

		_label.text = _value + "/" + _target.Value;
		
		if (AppModel.LevelModel.Metadata.GameMode == GameMode.LightUp || 
			AppModel.LevelModel.Metadata.GameMode == GameMode.Order && _target.Type < TargetType.Twist)
		{
			// Tells listeners whether exactly one unit is left; for Order mode only types before Twist
			// count.
			EventsBus.Publish(new LastTargetEvent(_target.Value - _value == 1));
		}
		
		if(_value < _target.Value) 
			return;
		_check.SetActive(true);
	}

	public void Init(Target target)
	{ 
		_target = target;
		_stars.SetActive(target.Type == TargetType.JellyStars);
		_label.text = _value + "/" + target.Value;
        _check.SetActive(false);

		switch (target.Type)
		{
			// Time and Turn keep the icon's current sprite and the value/target label.
			case TargetType.Time:
			case TargetType.Turn:
				break;
			case TargetType.Score:
				_icon.spriteName = "IconStarFull";
				// Score targets show only the goal number, not a fraction.
				_label.text = _target.Value.ToString();
				EventsBus.AddEventListener(typeof(AddScoresEvent), OnAddScoresEvent);
				break;
			case TargetType.JellyStars:
				_icon.spriteName = TargetType.Jelly.ToString();
				break;
			case TargetType.Locks:
				_icon.spriteName = "Bubble";
				break;
			case TargetType.Bear:
				_icon.spriteName = "TargetBear";
				break;
			case TargetType.Jocker:
				_icon.spriteName = "Jar";
				break;
			case TargetType.Twist:
				_icon.spriteName = "TargetTwist";
				break;
			default:
				_icon.spriteName = target.Type.ToString();
				break;
		}
		
		_icon.MakePixelPerfect();
		// Scales the pixel-perfect icon so its height becomes Size; a sprite 60 units tall gets
		// scale 2.
		_icon.transform.localScale = Vector2.one * (Size / _icon.localSize.y);
	}
}
