/*
 * Decides when a spawned candy carries bonus time, and applies time deltas to the level model
 * while queuing a matching command.
 */
using UnityEngine;

public static class BonusTimeHelper
{
	public static bool SpawnOrdinaryWithTime(LevelStats levelStats)
	{
		LevelMetadata metadata = AppModel.LevelModel.Metadata;
		// Example: 20 removed candies with a spawn limit of 10 gives 2, so this passes while fewer
		// than two were spawned.
		return metadata.TimeBonusAvailable && AppModel.LevelModel.TimeBonusesCountAtScene < metadata.BonusTimeCountLimit && (AppModel.LevelModel.TimeBonusesCountAtScene == 0 || levelStats.RemovedCandies / metadata.BonusTimeSpawnLimit > levelStats.BonusTimeSpawned);
	}

	public static void UpdateTime(float deltaTime)
	{
		AppModel.LevelModel.ControllerTimeLeft += deltaTime;
		CommandsQueue.Instance.Push(new ChangeTimeCommand(deltaTime));
	}
}
