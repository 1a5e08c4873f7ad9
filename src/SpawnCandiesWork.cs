/*
 * Builds special candies. For each spawn entry, it tweens the candies at the entry's remove
 * indexes toward the spawn cell and clears them from the grid. It then creates the new candy view
 * at that cell. The work is done once every appear callback and every aggregate tween has
 * finished, and then 0.3 more seconds have been counted down in ProcessWork. Special candies also
 * raise time-delayed achievement counters.
 */
using UnityEngine;

public class SpawnCandiesWork : BaseFieldWork
{
	private int _countSpawned;
	private int _needToSpawn;
	
	private int _countAggregated;
	private int _needToAggregate;
	private float _endWorkTimeout = 0.3f;

	public SpawnCandiesWork(ICandyFieldView fieldView, SpawnCandiesCommand command) : base(fieldView, command)
	{
		// All entries are aggregated before any view is added. So a spawn cell that is also a
		// remove index is already empty when AddCandyView checks it.
		foreach (SpawnSpecialCandyInfo spawnInfo in command.SpawnInfos)
		{
			AggregateCandies(spawnInfo);
		}
		_needToSpawn = command.SpawnInfos.Count;
		foreach (SpawnSpecialCandyInfo spawnInfo in command.SpawnInfos)
		{
			AddCandyView(fieldView, spawnInfo.CandyIndex, spawnInfo.Candy);
		}
		GameSoundsManager.PlaySpecailCandyCollectedEffect();
	}

	private void AggregateCandies(SpawnSpecialCandyInfo spawnInfo)
	{
		Vector3 touchWorldPos = new Vector3(0, 0, 0.1f) + (Vector3)GameFieldHelper.IndexToWorld(spawnInfo.CandyIndex, _fieldView.FieldDimensions);
		foreach (Index2D index in spawnInfo.RemoveIndexes)
		{
			ICandyView item = _fieldView.CandyViews.GetItem(index);
			if (item == null)
			{
				continue;
			}
			item.ShowGlow(GlowMode.Show);
			GameTweenManager.Instance.SpawnCandyTween(item, touchWorldPos, OnAggregateTweenFinished);
			UpdateRemoveTargets(item);
			// The slot is cleared before the tween ends so the index is free. The view itself is
			// destroyed in the tween callback.
			_fieldView.CandyViews.SetItem(index, null);
			_needToAggregate++;
		}
	}

	private void AddCandyView(ICandyFieldView fieldView, Index2D index, ICandy candy)
	{
		// An occupied slot is only logged, and the new view still replaces the grid reference.
		if (fieldView.CandyViews.GetItem(index) != null)
		{
			Debug.LogError("Candy {" + index.x + "," + index.y + "} already exists!");
		}
		BaseCandyView candyView = ViewFactory.CreateCandyView(candy);
		InitView(fieldView, index, candyView.transform);
		candyView.Appear(OnCandyAppeared);
		fieldView.CandyViews.SetItem(index, candyView);
		if (candy is ISpecialCandy)
		{
			TimeDelayedAchiements.IncreaseAchievement("gem_spec_created");
			// The second counter adds the candy's runtime type, giving one counter for each
			// special candy class.
			TimeDelayedAchiements.IncreaseAchievement("gem_spec_created_" + candy.GetType());
		}
	}

	private void InitView(ICandyFieldView fieldView, Index2D index, Transform transform)
	{		
		transform.parent = fieldView.transform;
		transform.localPosition = GameFieldHelper.IndexToWorld(index, fieldView.FieldDimensions);
	}

	private void OnAggregateTweenFinished(ICandyView item)
	{
		item.DestroyCandy(false);
		_countAggregated++;
		// The effect plays once, when the last aggregate tween finishes, at that candy's position.
		if (_countAggregated == _needToAggregate)
		{
			EffectsManager.PlayEffect("Match4+Effect", item.transform.position, null);
		}
	}

	private void OnCandyAppeared(ICandyView item)
	{
		_countSpawned++;
	}

	public override void ProcessWork()
	{
		base.ProcessWork();
		// The end timeout starts counting down only after all spawns and aggregations have
		// finished.
		if (_countSpawned < _needToSpawn || _countAggregated < _needToAggregate)
		{
			return;
		}
		_endWorkTimeout -= Time.deltaTime;
	}

	public override bool IsDone
	{
		// Example: one spawn with two removed candies needs two aggregate callbacks, one appear
		// callback, and then about 0.3 seconds of frames.
		get { return _countSpawned >= _needToSpawn && _countAggregated >= _needToAggregate && _endWorkTimeout <= 0f; }
	}
}
