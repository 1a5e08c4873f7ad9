/*
 * Removes the command's candies and cells at once, then pushes every other candy off the source's
 * row and column outward from it with a delayed tween. IsDone waits for the base count and for the
 * longest delay plus half a second.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CrossRemoveCandiesSubWork : BaseRemoveCandiesSubWork
{
	private float _endExplosionTime;

	public override bool IsDone
	{
		get
		{
			return base.IsDone && Time.time >= _endExplosionTime;
		}
	}

	public CrossRemoveCandiesSubWork(ICandyFieldView fieldView, DestroyItemsCommand command)
		: base(fieldView, command)
	{
		foreach (Index2D candyIndex in command.CandyIndexes)
		{
			RemoveCandyIfExists(candyIndex, "SimpleDesroyEffect");
		}
		foreach (KeyValuePair<Index2D, ICell> item in command.CellsToRemove)
		{
			RemoveCellIfExists(item.Key, item.Value);
		}
		Vector2 crossPos = GameFieldHelper.IndexToWorld(command.Source.SourceIndex, fieldView.FieldDimensions);
		float oneCellSize = fieldView.FieldDimensions.x / Field.WIDTH;
		int removeRadius = (int)command.Source.AdditionalData;
		float maxTimeout = 0f;
		fieldView.CandyViews.ForEach(delegate(int x, int y, ICandyView candy)
		{
			if (candy != null && !command.CandyIndexes.Contains(new Index2D(x, y)) && x != command.Source.SourceIndex.x && y != command.Source.SourceIndex.y)
			{
				TweenPosition positionTween = candy.gameObject.GetComponent<TweenPosition>();
				if (positionTween == null || !positionTween.enabled)
				{
					Vector2 offset = (Vector2)candy.transform.localPosition - crossPos;
					// The push shrinks with distance. At the source it is 0.4 of a cell; at half
					// the field diagonal it reaches 0 and stays clamped there beyond that.
					float push = Mathf.Clamp((1f - 2f * offset.magnitude / fieldView.FieldDimensions.magnitude) * 0.4f, 0f, 1f);
					Vector3 pushedPosition = candy.transform.localPosition + new Vector3(push * oneCellSize * Mathf.Sign(offset.x), push * oneCellSize * Mathf.Sign(offset.y));
					// Candies within removeRadius + 1 cells of the source start at once. Farther
					// ones wait up to 0.5 s, in proportion to their extra distance over the field
					// diagonal.
					float delay = 0.5f * Mathf.Clamp((offset.magnitude - (removeRadius + 1) * oneCellSize) / fieldView.FieldDimensions.magnitude, 0f, 1f);
					if (delay > maxTimeout)
					{
						maxTimeout = delay;
					}
					GameTweenManager.Instance.ExplosionCandyTween(candy, pushedPosition, delay);
				}
			}
		});
		_endExplosionTime = Time.time + 0.5f + maxTimeout;
	}
}
