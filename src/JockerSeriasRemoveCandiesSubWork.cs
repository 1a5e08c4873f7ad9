/*
 * Jocker work that sends a rainbow effect to each index to process, one every 0.1 seconds after a
 * 0.25 second start delay. It then activates the candies listed in AdditionalData the same way. A
 * JockerCandy type in AdditionalData2 publishes TargetType.JockerJocker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class JockerSeriasRemoveCandiesSubWork : BaseJockerRemoveCandiesSubWork
{
	private float _removeTimeout;

	private int _currentIndexToRemove;

	private int _currentIndexToPlayEffect;

	private List<Index2D> _effectsToPlay;

	private List<Index2D> _indexesToRemove;

	protected override bool StartRemoveJocker
	{
		get
		{
			return base.StartRemoveJocker && _currentIndexToRemove >= _indexesToRemove.Count;
		}
	}

	public override bool IsDone
	{
		get
		{
			// Only the removal index is checked here. Activation effects count through the started
			// and ended totals once they start.
			return base.IsDone && _currentIndexToRemove >= _indexesToRemove.Count;
		}
	}

	public JockerSeriasRemoveCandiesSubWork(ICandyFieldView fieldView, DestroyItemsCommand command)
		: base(fieldView, command)
	{
		_effectsToPlay = (command.Source.AdditionalData as List<Index2D>);
		_indexesToRemove = AllIndexesToProcess();
		_removeTimeout = 0.25f;
		if (command.Source.AdditionalData2 as Type == typeof(JockerCandy))
		{
			EventsBus.Publish(new UpdateTargetsEvent(TargetType.JockerJocker));
		}
	}

	private void RemoveNextWithEffect()
	{
		while (_currentIndexToRemove < _indexesToRemove.Count)
		{
			// A true result means an effect was started. At most one effect therefore starts per
			// call, and the source index is passed over.
			if (RemoveCandyWithEffectIfExists(_indexesToRemove[_currentIndexToRemove++]))
			{
				break;
			}
		}
		_removeTimeout = 0.1f;
	}

	private void PlayNextEffect()
	{
		ActivateCandyWithEffect(_effectsToPlay[_currentIndexToPlayEffect++]);
		_removeTimeout = 0.1f;
	}

	public override void ProcessWork()
	{
		base.ProcessWork();
		if (_currentIndexToRemove < _indexesToRemove.Count || _currentIndexToPlayEffect < _effectsToPlay.Count)
		{
			_removeTimeout -= Time.deltaTime;
			if (!(_removeTimeout > 0f))
			{
				if (_currentIndexToRemove < _indexesToRemove.Count)
				{
					RemoveNextWithEffect();
				}
				else
				{
					PlayNextEffect();
				}
			}
		}
	}
}
