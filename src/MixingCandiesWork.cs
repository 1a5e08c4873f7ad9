/*
 * Reshuffles the board. The game timer is paused, and each candy at the command's indices shrinks
 * away in random order. Once all are gone, the command's new candies appear in a fresh random
 * order, and CloseWork resumes the timer. A normal mix first shows PopupMixing, waits 0.75 s and
 * hides the popup once the last candy has appeared. A booster mix starts at once with no popup.
 */
using Assets.Scripts.Match3.Game;
using System.Linq;
using UnityEngine;

public class MixingCandiesWork : BaseAddWork
{
	private MixingCandiesCommand _command;
	private int _mixedCandies;
	private int _totalAdded;
	private int _totalRemoved;
	private float _spawnDelay;
	private bool _addStarted;

	public MixingCandiesWork(ICandyFieldView fieldView, MixingCandiesCommand command) : base(fieldView, command)
	{
		_command = command;
		_mixedCandies = command.Candies.Count;

		EventsBus.Publish(new PauseGameTimerEvent(true));
		if (!_command.IsBoosterMixing)
		{
			WindowManager.Instance.ShowWidget<PopupMixing>();
			TaskManager.Instance.AddTask(new GameFieldActionTask(StartMixing), 0.75f);
		}
		else
		{
			StartMixing();
		}
	}

	private void StartMixing()
	{
		// Removals are staggered by 0.01 s each, so 64 candies spread over 0 to 0.63 s.
		// _spawnDelay is reset afterwards so the add phase builds its own stagger from zero.
		foreach (var index in DataUtils.RandomizeList(_command.Candies.Keys.ToList()))
		{
			TaskManager.Instance.AddTask(new GameFieldActionTask(() => RemoveCandyAtIndex(index)), _spawnDelay);
			_spawnDelay += 0.01f;
		}
		_spawnDelay = 0.0f;

		GameSoundsManager.PlayMixFieldEffect();
	}

	private void RemoveCandyAtIndex(Index2D index)
	{
		var candy = _fieldView.CandyViews.GetItem(index);
		// Expects a view at every index in the command, since it reads the view's transform
		// directly.
		SetTween(candy, candy.transform.localScale, candy.transform.localScale * 0.01f, 
			view =>
			{
				_totalRemoved++;
				view.DestroyCandy(false);
			});
		// The slot is cleared at once so AddCandyView finds it free, while the shrinking view
		// lives until its tween ends.
		_fieldView.CandyViews.SetItem(index, null);
	}

	private void AddCandyView(Index2D index, ICandy candy)
	{
		if (_fieldView.CandyViews.GetItem(index) != null)
		{
			Debug.LogError("Candy {" + index.x + "," + index.y + "} already exists!");
		}
		var candyView = ViewFactory.CreateCandyView(candy);
		InitView(index, candyView.transform);
		_fieldView.CandyViews.SetItem(index, candyView);

		candyView.Appear(view =>
		{
			_totalAdded++;
			if (!_command.IsBoosterMixing && _totalAdded >= _mixedCandies)
			{
				WindowManager.Instance.HideWidget<PopupMixing>();
			}
		});
	}

	private void SetTween(ICandyView target, Vector3 start, Vector3 finish, System.Action<ICandyView> onFinised)
	{
		target.transform.localScale = start;
		GameTweenManager.Instance.MixingCandyTween(target, finish, onFinised);
	}

	public override void ProcessWork()
	{
		// Waits until every removal tween has finished, and runs the add phase only once.
		if (_addStarted || _mixedCandies != _totalRemoved)
		{
			return;
		}
		if (_spawnDelay > 0)
		{
			_spawnDelay -= Time.deltaTime;
			return;
		}
		_addStarted = true;
		_spawnDelay = 0.0f;

		foreach (var index in DataUtils.RandomizeList(_command.Candies.Keys.ToList()))
		{
			var candy = _command.Candies[index];
			TaskManager.Instance.AddTask(new GameFieldActionTask(() => AddCandyView(index, candy)), _spawnDelay);
			_spawnDelay += 0.01f;
		}
	}

	public override bool IsDone
	{
		get { return _totalAdded >= _mixedCandies; }
	}

	public override void CloseWork()
	{
		EventsBus.Publish(new PauseGameTimerEvent(false));
		base.CloseWork();
	}
}
