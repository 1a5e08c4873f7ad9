/*
 * Jocker work that first sends rainbow effects to the indexes to process, one every 0.1 seconds
 * after a 0.25 second start delay. It then replaces the candies listed in AdditionalData the same
 * way. Each replacement counts only when the new candy view reports being added. The source is
 * removed only after all removals and replacements are through. AdditionalData2 picks which
 * combination target is published.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class JockerChangeCandiesSubWork : BaseJockerRemoveCandiesSubWork
{
	private int _currentChanged;

	private readonly int _totalToChange;

	private List<Index2D> _indexesToRemove;

	private List<KeyValuePair<Index2D, ICandy>> _candiesToChange;

	private float _timeout;

	private int _currentIndexToChange;

	private int _currentIndexToRemove;

	protected override bool StartRemoveJocker
	{
		get
		{
			return base.StartRemoveJocker && _currentChanged >= _totalToChange && _currentIndexToRemove >= _indexesToRemove.Count;
		}
	}

	public override bool IsDone
	{
		get
		{
			return base.IsDone && _currentChanged >= _totalToChange;
		}
	}

	public JockerChangeCandiesSubWork(ICandyFieldView fieldView, DestroyItemsCommand command)
		: base(fieldView, command)
	{
		_candiesToChange = (command.Source.AdditionalData as List<KeyValuePair<Index2D, ICandy>>);
		_totalToChange = _candiesToChange.Count;
		_indexesToRemove = AllIndexesToProcess();
		_timeout = 0.25f;
		// Only TwistCandy and CrossCandy publish a target; any other type publishes nothing.
		Type type = command.Source.AdditionalData2 as Type;
		if (type == typeof(TwistCandy))
		{
			EventsBus.Publish(new UpdateTargetsEvent(TargetType.TwistJocker));
		}
		else if (type == typeof(CrossCandy))
		{
			EventsBus.Publish(new UpdateTargetsEvent(TargetType.BearJocker));
		}
	}

	private void RemoveNextWithEffect()
	{
		while (_currentIndexToRemove < _indexesToRemove.Count)
		{
			// Stops after the first index that started an effect. The source index, which starts
			// none, is therefore skipped within the same call.
			if (RemoveCandyWithEffectIfExists(_indexesToRemove[_currentIndexToRemove++]))
			{
				break;
			}
		}
		_timeout = 0.1f;
	}

	private void ChangeCandyWithEffect(Index2D index, ICandy newCandy)
	{
		PlayRainbowEffect(index, delegate
		{
			ChangeCandyAtIndex(index, newCandy);
		});
	}

	private void ChangeNextCandy()
	{
		KeyValuePair<Index2D, ICandy> candyToChange = _candiesToChange[_currentIndexToChange++];
		ChangeCandyWithEffect(candyToChange.Key, candyToChange.Value);
		_timeout = 0.1f;
	}

	protected void ChangeCandyAtIndex(Index2D index, ICandy newCandy)
	{
		ICandyView candyView = _fieldView.CandyViews.GetItem(index);
		if (candyView == null)
		{
			// Each listed change needs an existing candy view at its index.
			throw new Exception("Can't cnange empty item!");
		}
		EffectsManager.PlayEffect("SimpleDesroyEffect", GameFieldHelper.IndexToWorld(index, _fieldView.FieldDimensions));
		GameTweenManager.Instance.ChangeCandyTween(candyView, delegate(ICandyView view)
		{
			view.DestroyCandy(false);
		});
		// The old view is tweened out and destroyed while the new one is added. OnCandyAdded then
		// counts the change toward IsDone.
		AddCandyView(_fieldView, index, newCandy, OnCandyAdded);
	}

	public override void ProcessWork()
	{
		base.ProcessWork();
		if (_currentIndexToRemove < _indexesToRemove.Count || _currentIndexToChange < _candiesToChange.Count)
		{
			_timeout -= Time.deltaTime;
			if (!(_timeout > 0f))
			{
				if (_currentIndexToRemove < _indexesToRemove.Count)
				{
					RemoveNextWithEffect();
				}
				else
				{
					ChangeNextCandy();
				}
			}
		}
	}

	protected void OnCandyAdded(ICandyView candy)
	{
		_currentChanged++;
	}
}
