/*
 * Waits 0.25 seconds after the jocker effect starts. Then, in one call, it sends a rainbow effect
 * to every index to process and one to each index in AdditionalData to activate its candy.
 */
using System.Collections.Generic;
using UnityEngine;

public class JockerAllRemoveCandiesSubWork : BaseJockerRemoveCandiesSubWork
{
	private float _removeTimeout;

	private bool _removingStarted;

	private readonly List<Index2D> _indexesToRemove;

	public override bool IsDone
	{
		get
		{
			// Before the delay ends, the base counters are all zero and would report done, so
			// completion also requires removal to have begun.
			return base.IsDone && _removingStarted;
		}
	}

	protected override bool StartRemoveJocker
	{
		get
		{
			return base.StartRemoveJocker && _removingStarted;
		}
	}

	public JockerAllRemoveCandiesSubWork(ICandyFieldView fieldView, DestroyItemsCommand command)
		: base(fieldView, command)
	{
		_removeTimeout = 0.25f;
		_indexesToRemove = AllIndexesToProcess();
	}

	public override void ProcessWork()
	{
		base.ProcessWork();
		if (_removingStarted)
		{
			return;
		}
		_removeTimeout -= Time.deltaTime;
		if (!(_removeTimeout > 0f))
		{
			foreach (Index2D index in _indexesToRemove)
			{
				RemoveCandyWithEffectIfExists(index);
			}
			foreach (Index2D index in (List<Index2D>)Command.Source.AdditionalData)
			{
				ActivateCandyWithEffect(index);
			}
			_removingStarted = true;
		}
	}
}
