using System;
using System.Collections.Generic;

/// <summary>
/// The board model: cells, pieces and the specials waiting to fire or to be placed.
/// </summary>
public interface ICandyField
{
    Matrix2D<ICandy> Candies { get; }
    Matrix2D<ICell> Cells { get; }
    HashSet<Index2D> ActivatedSpecialCandies { get; }
    bool ActivateCandyAtIndex(Index2D index, bool isUserAction = false);
    int CurrentProcessingStateIndex { get; set; }
    List<SpawnSpecialCandyInfo> SpawnCandyQueue { get; }
    List<Index2D> PortalEnters();
    List<Index2D> GetAwailableSpawnPointIndexes();
    List<Index2D> AllCellsByType(Type cellType, bool cash = false);
}
