/*
 * Animates the swap of two candies. Each candy tweens to the other's local position. The first
 * candy is shifted by FirstItemDeltaZ in z while it moves and shifted back in its callback. The
 * grid references are swapped at once, and the work is done when both tween callbacks have fired.
 */
using UnityEngine;

public class SwitchCandiesWork : BaseFieldWork
{
	private const float FirstItemDeltaZ = -1f;
	
	private int _count;
	private int _total;

	public SwitchCandiesWork(ICandyFieldView fieldView, SwitchCandiesCommand command) : base(fieldView, command)
	{
		_total = 2;
		ICandyView firstItem = _fieldView.CandyViews.GetItem(command.FirstIndex);
		ICandyView secondItem = _fieldView.CandyViews.GetItem(command.SecondIndex);
		// Swipe effects show only for swaps made by the player, 0.2 in z from each candy.
		if (command.IsUserActionSwipe)
		{
			EffectsManager.PlayEffect("SwipeEffect", firstItem.transform.position + new Vector3(0, 0, 0.2f), null);
			EffectsManager.PlayEffect("SwipeEffect", secondItem.transform.position + new Vector3(0, 0, 0.2f), null);
		}
		// Saved before the z shift, so the second candy lands on the first candy's original
		// position.
		Vector3 firstStartLocalPos = firstItem.transform.localPosition;
		firstItem.transform.localPosition += new Vector3(0, 0, FirstItemDeltaZ);
		// The target includes the same z offset, so the first candy keeps its shifted depth until
		// the callback removes it.
		GameTweenManager.Instance.SwitchFirstCandyTween(firstItem, secondItem.transform.localPosition + new Vector3(0, 0, FirstItemDeltaZ), delegate
		{
			_count++;
			firstItem.transform.localPosition -= new Vector3(0, 0, FirstItemDeltaZ);
		});
		GameTweenManager.Instance.SwitchSecondCandyTween(secondItem, firstStartLocalPos, delegate
		{
			_count++;
		});
		// The grid changes at once, so code that reads CandyViews during the tween already sees
		// the swapped layout.
		_fieldView.CandyViews.SetItem(command.FirstIndex, secondItem);
		_fieldView.CandyViews.SetItem(command.SecondIndex, firstItem);
	}

	public override bool IsDone
	{
		get { return _count == _total; }
	}
}
