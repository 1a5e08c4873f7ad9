/*
 * Shows one target in a results or preview panel, chosen by the GameObject's name and filled from
 * the level metadata and the current level result. Show resolves the type once and picks the icon.
 * InitCellTargets and InitOrderTargets then hide the object and show it again only if the level
 * lists a matching item with a positive quantity. With no _label the object acts as a preview: it
 * sets only visibility and the icon, with no counts or check. The parent grid is repositioned on
 * the first Update after each Show.
 */
using System;
using UnityEngine;

public class PartTargetShow : MonoBehaviour
{
	private const int Size = 150;
	
	[SerializeField] private UISprite _icon;
	[SerializeField] private UIGrid _grid;
	[SerializeField] private GameObject _stars;
	[SerializeField] private UILabel _label;
	[SerializeField] private GameObject _check;
	
	/// <summary>
	/// _type stays null until the first Show parses it from the name; later calls reuse it.
	/// </summary>
	private TargetType? _type;
	private bool _isReposition;
	
	public void Show()
	{
		_isReposition = false;
		if (_type == null)
		{
			// The name is parsed as a TargetType and the next enum value is taken, so an object
			// named after one type shows the type that follows it. A name that isn't a TargetType
			// member makes Enum.Parse throw.
			_type = (TargetType) Enum.Parse(typeof(TargetType), name) + 1;
			_stars.SetActive(_type == TargetType.JellyStars && _type != null);
		}
		switch (_type)
		{
			case TargetType.Score:
				gameObject.SetActive(false);
				break;
			// Turn uses the star icon and checks the total score against the first score target;
			// its label is blanked, so only the check shows progress.
			case TargetType.Turn:
				_icon.spriteName = "IconStarFullLevels";
				if (_label == null)
					break;
				SetCheck(GameplaySettings.TotalScore, AppModel.LevelModel.Metadata.ScoreTargets[0]);
				_label.text = string.Empty;
				break;
			case TargetType.Blackberry:
				_icon.spriteName = _type.ToString();
				// Blackberry and Watermelon show only when the level has some to collect; the
				// collected count is then compared with the required count.
				gameObject.SetActive(AppModel.LevelModel.Metadata.BlackberryCount > 0);
				if (_label == null)
					break;
				SetCheck(GameplaySettings.CurrentLevelResult.CollectedBlackberryCount, AppModel.LevelModel.Metadata.BlackberryCount);
				SetText(GameplaySettings.CurrentLevelResult.CollectedBlackberryCount, AppModel.LevelModel.Metadata.BlackberryCount);
				break;
			case TargetType.Watermelon:
				_icon.spriteName = _type.ToString();
				gameObject.SetActive(AppModel.LevelModel.Metadata.WatermelonsCount > 0);
				if (_label == null)
					break;
				SetCheck(GameplaySettings.CurrentLevelResult.CollectedWatermelonsCount, AppModel.LevelModel.Metadata.WatermelonsCount);
				SetText(GameplaySettings.CurrentLevelResult.CollectedWatermelonsCount, AppModel.LevelModel.Metadata.WatermelonsCount);
				break;
			// These cell types only pick an icon here; InitCellTargets decides visibility and
			// counts.
			case TargetType.Jelly:
			case TargetType.Ice:
			case TargetType.Popcorn:
				_icon.spriteName = _type.ToString();
                break;
			case TargetType.JellyStars:
				_icon.spriteName = TargetType.Jelly.ToString();
				break;
			case TargetType.Locks:
				_icon.spriteName = "Bubble";
				break;
			// Candy types only pick an icon here; InitOrderTargets decides visibility and counts.
			case TargetType.RedCandy:
			case TargetType.GreenCandy:
			case TargetType.BlueCandy:
			case TargetType.PurpleCandy:
			case TargetType.YellowCandy:
			case TargetType.OrangeCandy:
				_icon.spriteName = _type.ToString();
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
		}
		
		_icon.MakePixelPerfect();
		
		// Scales the icon so its height becomes Size, for example scale 1.5 for a sprite 100 units
		// tall.
		_icon.transform.localScale = Vector2.one * (Size / (_icon).localSize.y);
		
		InitCellTargets();
		InitOrderTargets();
	}

	/// <summary>
	/// Acts only for the five cell-based types. It hides the object first, so it stays hidden
	/// unless a LightUpItems entry of the same type turns it on, and stays hidden when the level
	/// has no LightUpItems.
	/// </summary>
	private void InitCellTargets()
	{
		if (_type != TargetType.Jelly && 
		    _type != TargetType.JellyStars && 
		    _type != TargetType.Locks &&
		    _type != TargetType.Ice &&
		    _type != TargetType.Popcorn)
		{
			return;
		}
		
		gameObject.SetActive(false);
		if(AppModel.LevelModel.Metadata.LightUpItems == null) 
			return;
		
		// Each entry goes to InitItemTarget with its matching type and cleared count;
		// InitItemTarget ignores entries whose type differs from _type, so only a matching entry
		// acts on this object.
		Array.ForEach(AppModel.LevelModel.Metadata.LightUpItems, 
			metadata =>
			{
				switch (metadata.Id)
				{
					case ItemId.Jelly:
						InitItemTarget(TargetType.Jelly, metadata, _label == null ? 0 :
							GameplaySettings.CurrentLevelResult.ClearedJelly);
						break;
					case ItemId.JellyStar:
						InitItemTarget(TargetType.JellyStars, metadata, _label == null ? 0 : 
							GameplaySettings.CurrentLevelResult.ClearedJellyStars);
						break;
					case ItemId.Lock:
						InitItemTarget(TargetType.Locks, metadata, _label == null ? 0 : 
							GameplaySettings.CurrentLevelResult.ClearedLocks);
						break;
					case ItemId.Ice:
						InitItemTarget(TargetType.Ice, metadata, _label == null ? 0 : 
							GameplaySettings.CurrentLevelResult.ClearedIce);
						break;
					case ItemId.Popcorn:
						// Popcorn progress is the quantity minus the popcorns still on the field,
						// clamped to 0 through quantity. With quantity 10 and 3 left it is 7; with
						// 12 on the field it is 0.
						InitItemTarget(TargetType.Popcorn, metadata, _label == null ? 0 : 
							Mathf.Clamp(metadata.Quantity - AppModel.LevelModel.PopcornsOnFieldCount, 0, metadata.Quantity));
						break;
				}
			});
	}
	
	/// <summary>
	/// Shows the object only for an entry of this object's type with a positive quantity; with a
	/// label it also sets the check and the value/total text.
	/// </summary>
	private void InitItemTarget(TargetType type, ItemMetadata metadata, int currentValue)
	{
		if (_type != type)
		{
			return;
		}
		
		gameObject.SetActive(metadata.Quantity > 0);
		if (_label == null)
			return;
		SetCheck(currentValue, metadata.Quantity);
		SetText(currentValue, metadata.Quantity);
	}
	
	private void InitOrderTargets()
	{
		// Only types at or after RedCandy in the enum are order targets; others, and a null _type,
		// leave visibility to Show and InitCellTargets.
		if(_type == null || _type < TargetType.RedCandy)
			return;
		
		gameObject.SetActive(false);
		if(AppModel.LevelModel.Metadata.ItemsToOrder == null) 
			return;
		
		// Candy counts come from RemovedCandiesByColor, with PurpleCandy reading the Violet entry.
		// Bear and the combination types read their own removed or combined counters.
		Array.ForEach(AppModel.LevelModel.Metadata.ItemsToOrder, 
			metadata =>
			{
				switch (metadata.Id)
				{
					case ItemId.BlueCandy:
						InitItemTarget(TargetType.BlueCandy, metadata, _label == null ? 0 :
							GameplaySettings.CurrentLevelResult.RemovedCandiesByColor[CandyColors.Blue]);
						break;
					case ItemId.RedCandy:
						InitItemTarget(TargetType.RedCandy, metadata, _label == null ? 0 : 
							GameplaySettings.CurrentLevelResult.RemovedCandiesByColor[CandyColors.Red]);
						break;
					case ItemId.GreenCandy:
						InitItemTarget(TargetType.GreenCandy, metadata, _label == null ? 0 : 
							GameplaySettings.CurrentLevelResult.RemovedCandiesByColor[CandyColors.Green]);
						break;
					case ItemId.PurpleCandy:
						InitItemTarget(TargetType.PurpleCandy, metadata, _label == null ? 0 : 
							GameplaySettings.CurrentLevelResult.RemovedCandiesByColor[CandyColors.Violet]);
						break;
					case ItemId.YellowCandy:
						InitItemTarget(TargetType.YellowCandy, metadata, _label == null ? 0 : 
							GameplaySettings.CurrentLevelResult.RemovedCandiesByColor[CandyColors.Yellow]);
						break;
					case ItemId.OrangeCandy:
						InitItemTarget(TargetType.OrangeCandy, metadata, _label == null ? 0 : 
							GameplaySettings.CurrentLevelResult.RemovedCandiesByColor[CandyColors.Orange]);
						break;
					case ItemId.Twist:
						InitItemTarget(TargetType.Twist, metadata, _label == null ? 0 : 
							GameplaySettings.CurrentLevelResult.RemovedTwists);
						break;
					case ItemId.Bear:
						InitItemTarget(TargetType.Bear, metadata, _label == null ? 0 : 
							GameplaySettings.CurrentLevelResult.RemovedCross);
						break;
					case ItemId.Jocker:
						InitItemTarget(TargetType.Jocker, metadata, _label == null ? 0 : 
							GameplaySettings.CurrentLevelResult.RemovedJockers);
						break;
					case ItemId.TwistTwist:
						InitItemTarget(TargetType.TwistTwist, metadata, _label == null ? 0 : 
							GameplaySettings.CurrentLevelResult.CombinedTwistTwist);
						break;
					case ItemId.TwistBear:
						InitItemTarget(TargetType.TwistBear, metadata, _label == null ? 0 : 
							GameplaySettings.CurrentLevelResult.CombinedCrossTwist);
						break;
					case ItemId.TwistJocker:
						InitItemTarget(TargetType.TwistJocker, metadata, _label == null ? 0 : 
							GameplaySettings.CurrentLevelResult.CombinedJockerTwist);
						break;
					case ItemId.BearBear:
						InitItemTarget(TargetType.BearBear, metadata, _label == null ? 0 : 
							GameplaySettings.CurrentLevelResult.CombinedCrossCross);
						break;
					case ItemId.BearJocker:
						InitItemTarget(TargetType.BearJocker, metadata, _label == null ? 0 : 
							GameplaySettings.CurrentLevelResult.CombinedJockerCross);
						break;
					case ItemId.JockerJocker:
						InitItemTarget(TargetType.JockerJocker, metadata, _label == null ? 0 : 
							GameplaySettings.CurrentLevelResult.CombinedJockerJocker);
						break;
				}
			});
	}

	/// <summary>
	/// Repositions the grid once, on the frame after each Show, so the siblings Show hid or
	/// revealed are laid out; _isReposition then blocks further calls until Show clears it.
	/// </summary>
	private void Update()
	{
		if(_isReposition)
			return;
		_isReposition = true;
		_grid.Reposition();
	}

	private void SetText(int value, int total)
	{
		_label.text = value + "/" + total;
		// Green once the target is reached, as the check shows; short of it, red.
		_label.color = value >= total ? Color.green : new Color(1f, 0.32f, 0.44f);
	}

	/// <summary>
	/// The check object is optional. Its sprite becomes TaskComplete once value reaches total (for
	/// example 5 of 5) and TaskFailed below it.
	/// </summary>
	private void SetCheck(int value, int total)
	{
		if (_check == null)
			return;
		_check.GetComponent<UISprite>().spriteName = value < total ? "TaskFailed" : "TaskComplete";
	}
}
