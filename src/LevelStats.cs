/*
 * Holds the mutable counters for one level run, shared through the level provider. Game-state
 * controllers read them to judge goals. OnCandyCreated, OnCandyRemoved and OnCandiesCombined are
 * called per event and raise the special-candy, colour and combination counts. The derived
 * properties work out remaining moves and fruit totals on each read.
 */
using System;
using System.Collections.Generic;

public class LevelStats
{
    public GameState GameStatus;

    // For moves scoring
    public int CandyMoves;
    public int TotalMoves;
    public int LastProcessedCandyMoves;
    public int BonusTimeSpawned;

    // For win twists
    public bool WinTwistsCreated;
    public int WinTwistsCount;

    // For dialogs
    public bool LastChanceUsed;

    //Count of cleared cell; include ice and locks; not grass
    public int ClearedJelly;
    public int ClearedJellyStars;
    public int ClearedLocks;
    public int ClearedIce;
    public int ClearedGums;

    // For drop-down
    public int SpawnedWatermelonsCount;
    public int SpawnedBlackberryCount;
    
    public int CollectedWatermelonsCount;
    public int CollectedBlackberryCount;
    
    public int SpawnedBowsCount;
    public int BowsCountAtScene;
    
    public int SpawnedBombsCount;
    public int BombsCountAtScene;

    // For order combinations

    public int RemovedCandies;

    public int RemovedTwists;
    public int RemovedCross;
    public int RemovedJockers;

    public int RemovedBows;

    public int TwistsCreated;
    public int JockersCreated;
    public int CrossCreated;

    public bool SpawnPopcornAwailable = false;

    public int CombinedTwistTwist;
    public int CombinedCrossCross;
    public int CombinedJockerJocker;
    
    public int CombinedCrossTwist;
    public int CombinedJockerCross;
    public int CombinedJockerTwist;

    public Dictionary<CandyColors, int> RemovedCandiesByColor = new Dictionary<CandyColors, int>();

    /// <summary>
    /// Every colour starts at 0, so increments and the order controller's lookups never hit a
    /// missing key.
    /// </summary>
    public LevelStats() {
        foreach (CandyColors color in Enum.GetValues(typeof(CandyColors))) {
            RemovedCandiesByColor.Add(color, 0);
        }
    }

    /// <summary>
    /// With 20 total moves and 7 used this gives 13; with no move limit TotalMoves is -1 and the
    /// result is negative.
    /// </summary>
    public int LeftMoves
    {
        get { return TotalMoves - CandyMoves; }
    }

    //return count of fruites on level
    public int SpawnedFruitsCount {
        get {
            return SpawnedWatermelonsCount + SpawnedBlackberryCount;
        }
    }

    //Return count fruites collected by player. 
    public int CollectedFruitsCount {
        get {
            return CollectedWatermelonsCount + CollectedBlackberryCount;
        }
    }

    //return count of fruites on scene
    public int FruitsOnScene {
        // For example, 5 watermelons and 3 blackberries spawned with 2 and 1 collected leaves 5 on
        // the scene.
        get {
            return SpawnedFruitsCount - CollectedFruitsCount;
        }
    }
    

    public void OnCandyCreated(ICandy candy)
    {
        if (candy is TwistCandy)
        {
            ++TwistsCreated;
        }
        
        if (candy is CrossCandy)
        {
            ++CrossCreated;
        }
        
        if (candy is JockerCandy)
        {
            ++JockersCreated;
        }
    }
    
    public void OnCandyRemoved(ICandy candy)
    {
        // Every removal counts here, before the early return below.
        ++RemovedCandies;

        //special case
        if (candy is DoubleTwistCandy || candy is DoubleCrossCandy || candy is CrossTwistCandy) return;

        // Combined double candies have already returned, so they add only to RemovedCandies; any
        // other coloured candy also adds to its colour.
        var colorCandy = candy as BaseColoredCandy;

        if (colorCandy != null)
        {
            ++RemovedCandiesByColor[(candy as BaseColoredCandy).Color];
        }

        // Because of the else-if chain, a candy counts as at most one of twist, cross or jocker.
        if (candy is TwistCandy) 
        {
            ++RemovedTwists;
        } 
        else if (candy is CrossCandy) 
        {
            ++RemovedCross;
        }
        else if (candy is JockerCandy)
        {
            ++RemovedJockers;
        }

        // Bomb and bow counts on the scene are lowered apart from the checks above.
        if (candy is BombCandy) 
        {
            --BombsCountAtScene;
        }
        
        if (candy is BowCandy) 
        {
            ++RemovedBows;
            --BowsCountAtScene;
        }

    }

    public void OnCandiesCombined(ICandy first, ICandy second)
    {
        // The first matching branch wins. Mixed pairs count the same whichever candy comes first,
        // and pairs that include a plain candy add nothing.
        if (first is JockerCandy && second is JockerCandy)
        {
            ++CombinedJockerJocker;
        }
        else if (first is TwistCandy && second is TwistCandy)
        {
            ++CombinedTwistTwist;
        }
        else if (first is CrossCandy && second is CrossCandy)
        {
            ++CombinedCrossCross;
        }
        else if (first is JockerCandy && second is TwistCandy || (first is TwistCandy && second is JockerCandy))
        {
            ++CombinedJockerTwist;
        }
        else if (first is JockerCandy && second is CrossCandy || (first is CrossCandy && second is JockerCandy))
        {
            ++CombinedJockerCross;
        }
        else if (first is TwistCandy && second is CrossCandy || (first is CrossCandy && second is TwistCandy))
        {
            ++CombinedCrossTwist;
        }
    }
}
