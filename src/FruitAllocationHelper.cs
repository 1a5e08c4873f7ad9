using UnityEngine;

/// <summary>
/// Fruit allocation utility
/// </summary>
public static class FruitAllocationHelper {

    /// <summary>
    /// Check is it time to spawn a new fruit
    /// </summary>
    /// <returns></returns>
    public static bool NeedToAllocateFruit(LevelStats levelStats, LevelMetadata meta) {
        // Once the level total is reached, no more fruits ever spawn.
        var fruitsCountReachedMax = levelStats.SpawnedFruitsCount >= meta.TotalIngredientsCount;
        if (fruitsCountReachedMax) return false;
        // A new fruit spawns when none is on the board or moves run ahead of the quota. Integer
        // division: 7 moves with density 3 gives 2, so spawning goes on while fewer than 2 plus
        // NumIngredientsOnScreen have spawned.
        return levelStats.FruitsOnScene <= 0 || levelStats.CandyMoves/meta.IngredientSpawnDensity > (levelStats.SpawnedFruitsCount - meta.NumIngredientsOnScreen);
    }

    /// <summary>
    /// Get the next fruit to be allocated
    /// </summary>
    /// <returns>A next fruit to allocate</returns>
    public static BaseFruit GetFruitToAllocate(LevelStats levelStats, LevelMetadata meta) {
        // Each type is picked while its level quota is unmet; with both open the choice is an even
        // coin flip.
        var needToAllocateBlackberry = levelStats.SpawnedBlackberryCount < meta.BlackberryCount;
        var needToAllocateWatermelon = levelStats.SpawnedWatermelonsCount < meta.WatermelonsCount;
        
        var allocateBlackberry = (needToAllocateBlackberry && needToAllocateWatermelon)
            ? Random.value <= 0.5f
            : needToAllocateBlackberry;

        if (allocateBlackberry) {
            levelStats.SpawnedBlackberryCount++;
            return new BlackberryFruit();
        }

        // Falls back to a watermelon even when its quota is also spent.
        levelStats.SpawnedWatermelonsCount++;
        return new WatermelonFruit();
    }
}
