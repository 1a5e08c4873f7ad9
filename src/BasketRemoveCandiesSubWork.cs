/*
 * Collects fruit candies into baskets. For each listed index it publishes the fruit target, plays
 * the basket animation, starts the fall tween and removes the candy. The work ends when every fall
 * tween has reported back, not when the base removal count is met.
 */
using UnityEngine;

public class BasketRemoveCandiesSubWork : BaseRemoveCandiesSubWork
{
	private int _fruitsCount;

	private int _fruitsMoved;

	public override bool IsDone
	{
		get
		{
			return _fruitsMoved >= _fruitsCount;
		}
	}

	public BasketRemoveCandiesSubWork(ICandyFieldView fieldView, DestroyItemsCommand command)
		: base(fieldView, command)
	{
		RemoveCandies(command);
	}

	private void RemoveCandies(DestroyItemsCommand command)
	{
		_fruitsCount = command.CandyIndexes.Count;
		foreach (Index2D candyIndex in command.CandyIndexes)
		{
			PutFruitInBasket(candyIndex);
		}
	}

	private void PutFruitInBasket(Index2D index)
	{
		// Every listed index must hold a FruitCandyView over an OrdynaryCellView. The view is read
		// here, before RemoveCandyIfExists empties the slot.
		FruitCandyView fruitCandyView = _fieldView.CandyViews.GetItem(index) as FruitCandyView;
		EventsBus.Publish(new UpdateTargetsEvent((fruitCandyView.Type != 0) ? TargetType.Fruit2 : TargetType.Fruit1));
		OrdynaryCellView ordynaryCellView = _fieldView.CellViews.GetItem(index) as OrdynaryCellView;
		ordynaryCellView.GetBasket().PlayEatCandyAnimation();
		GameTweenManager.Instance.BasketRemoveCandyTween(fruitCandyView, _fieldView.FieldDimensions.y, delegate
		{
			_fruitsMoved++;
		});
		RemoveCandyIfExists(index, "Match3Effect");
		GameSoundsManager.PlayCollectFruitEffect();
		TimeDelayedAchiements.IncreaseAchievement("item_collected", 1);
		TimeDelayedAchiements.IncreaseAchievement((fruitCandyView.Type != 0) ? "item_2_collected" : "item_1_collected", 1);
	}
}
