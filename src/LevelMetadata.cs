using System.Collections.Generic;

/// <summary>
/// A level as its file describes it: goal, limits, the cells of the 9x9 board and what spawns.
/// A limit of 0 or less means none.
/// </summary>
public class LevelMetadata
{
    public GameMode GameMode;

    /// <summary>
    /// Ascending: [0] passes the level, the rest give the stars.
    /// </summary>
    public int[] ScoreTargets;
    public int MoveLimit;
    public int TimeLimit;

    /// <summary>
    /// Preset colours (CandyColors as int) dealt in fill order; null deals random colours.
    /// </summary>
    public int[] Slots;

    /// <summary>
    /// Indexed [y][x], row 0 at the top.
    /// </summary>
    public CellMetadata[][] CellsMap;
    public List<PortalMetadata> Portals = new List<PortalMetadata>();

    public ItemMetadata[] LightUpItems;
    public ItemMetadata[] ItemsToOrder;

    public int BlackberryCount;
    public int WatermelonsCount;
    public int TotalIngredientsCount;
    public int NumIngredientsOnScreen;
    public int IngredientSpawnDensity;

    public int BowTimeCountLimit;
    public int BowTimeSpawnLimit;
    public int BombTimeCountLimit;
    public int BombTimeSpawnLimit;
    public int BombTimer;

    public bool TimeBonusAvailable;
    public int BonusTimeCountLimit;
    public int BonusTimeSpawnLimit;

    public bool IsTimeLimitedLevel
    {
        get { return TimeLimit > 0; }
    }

    public Index2D GetPortalExit(Index2D enter)
    {
        return Portals.Find(p => p.Entry == enter).Exit;
    }

    public Index2D GetPortalEnter(Index2D exit)
    {
        return Portals.Find(p => p.Exit == exit).Entry;
    }

    /// <summary>
    /// The number of existing cells in the row (Horisontal) or column (Vertical) through index.
    /// </summary>
    public int GetFieldLineSize(Index2D index, Disposition disposition)
    {
        var size = 0;
        for (var i = 0; i < Field.WIDTH; i++)
        {
            var cell = disposition == Disposition.Horisontal ? CellsMap[index.y][i] : CellsMap[i][index.x];
            if (cell.IsCellExists)
            {
                size++;
            }
        }
        return size;
    }
}

/// <summary>
/// One cell of a level: whether it exists, and its layers and roles.
/// </summary>
public class CellMetadata
{
    public bool IsCellExists;
    public bool IsSpawnPoint;
    public bool IsIngredientOut;
    public bool IsPortalIn;
    public bool IsPortalOut;
    public bool IsJelly;
    public bool IsJellyStar;
    public bool IsCellLocker;
    public bool IsIce;
    public bool IsGum;
    public bool IsPopcorn;
    public bool IsPopcornPecs;
    public bool IsCrystal;
    public bool IsCannon;
    public int CannonLockStage;
}

/// <summary>
/// A goal item (an ItemId) and how many the level asks for.
/// </summary>
public class ItemMetadata
{
    public int Id;
    public int Quantity;
}

/// <summary>
/// A portal: a candy leaving the Entry cell comes in at the Exit cell.
/// </summary>
public class PortalMetadata
{
    public Index2D Entry;
    public Index2D Exit;
}
