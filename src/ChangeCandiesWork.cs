/*
 * Replaces the command's candies one at a time on a timer that ProcessWork drives. The first
 * change waits 0.25 s and each later one waits 0.1 s. The work is done once OnCandyAdded has fired
 * once for each listed candy.
 */
using UnityEngine;

public class ChangeCandiesWork : BaseChangeCandyWork
{
	private int _currentChanged;
	private readonly int _totalToChange;
	private float _changeTimeout;
	private int _currentIndexToChange;

	private readonly ChangeCandiesCommand _command;

	public ChangeCandiesWork(ICandyFieldView fieldView, ChangeCandiesCommand command) : base(fieldView, command)
	{
		_command = command;
		_totalToChange = command.CandiesToChange.Count;
		_changeTimeout = 0.25f;
	}

	private bool ChangeCandyWithEffect(Index2D index, ICandy newCandy)
	{
		ChangeCandyAtIndex(index, newCandy);

		if (_command.OnCandyChanged != null)
		{
			_command.OnCandyChanged(index);
		}

		if (_command.ScoreForCandy > 0)
		{
			PlayScoreEffect(index, _command.ScoreForCandy, (newCandy is BaseColoredCandy) ? (newCandy as BaseColoredCandy).Color : (CandyColors?) null);
		}
		return true;
	}

	private void ChangeNextCandy()
	{
		while (_currentIndexToChange < _command.CandiesToChange.Count)
		{
			var kv = _command.CandiesToChange[_currentIndexToChange++];
			// ChangeCandyWithEffect always returns true, so each call changes exactly one candy.
			// With three candies, the changes happen at about 0.25, 0.35 and 0.45 s.
			if (ChangeCandyWithEffect(kv.Key, kv.Value))
			{
				break;
			}
		}
		_changeTimeout = 0.1f;
	}

	public override void ProcessWork()
	{
		base.ProcessWork();

		if (_currentIndexToChange >= _command.CandiesToChange.Count)
		{
			return;
		}

		_changeTimeout -= Time.deltaTime;
		if (_changeTimeout > 0)
		{
			return;
		}

		ChangeNextCandy();
	}

	protected override void OnCandyAdded(ICandyView candy)
	{
		_currentChanged++;
	}

	public override bool IsDone
	{
		// An empty list makes this true at once.
		get { return _currentChanged >= _totalToChange; }
	}
}
