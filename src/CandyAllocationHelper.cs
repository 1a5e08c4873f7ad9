/*
 * Gates and creates bow and bomb candies from level statistics. Each Allocate call bumps both the
 * on-scene and the lifetime spawn counters that the matching NeedToAllocate check reads, so
 * allocating without that check can exceed the limits.
 */
using UnityEngine;

public static class CandyAllocationHelper
{
	public static bool NeedToAllocateBow(LevelStats levelStats, LevelMetadata meta)
	{
		// The meta parameter is ignored and limits come from the level model. With no bow on scene
		// only the cap applies; otherwise removed candies divided by the spawn limit must exceed
		// the bows spawned so far.
		return levelStats.BowsCountAtScene < AppModel.LevelModel.Metadata.BowTimeCountLimit && (levelStats.BowsCountAtScene == 0 || levelStats.RemovedCandies / AppModel.LevelModel.Metadata.BowTimeSpawnLimit > levelStats.SpawnedBowsCount);
	}

	public static BowCandy AllocateBow(LevelStats levelStats)
	{
		levelStats.BowsCountAtScene++;
		levelStats.SpawnedBowsCount++;
		return new BowCandy();
	}

	public static bool NeedToAllocateBomb(LevelStats levelStats, LevelMetadata meta)
	{
		return levelStats.BombsCountAtScene < AppModel.LevelModel.Metadata.BombTimeCountLimit && (levelStats.BombsCountAtScene == 0 || levelStats.RemovedCandies / AppModel.LevelModel.Metadata.BombTimeSpawnLimit > levelStats.SpawnedBombsCount);
	}

	public static BombCandy AllocateBomb(LevelStats levelStats, LevelMetadata meta, CandyColors color)
	{
		levelStats.BombsCountAtScene++;
		levelStats.SpawnedBombsCount++;
		// The current CandyMoves value is passed so the bomb is created with the move count at its
		// spawn.
		return new BombCandy(color, meta.BombTimer, levelStats.CandyMoves);
	}
}
