/*
 * Holds the board state as two grids of Field.WIDTH by Field.HEIGHT: one for candies and one for
 * cells. It also builds lookups from the cells: spawn points per column, portal entrances and
 * cells holding a given nested type. The set of activated special candies is cached against
 * CurrentProcessingStateIndex, which callers set. ActivateCandyAtIndex forces a rescan of that
 * set. The spawn-point and portal lookups are built on their first call and never rebuilt, so they
 * reflect the cells present at that moment.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CandyField : ICandyField
{
    private readonly Matrix2D<ICandy> _candies = new Matrix2D<ICandy>(Field.WIDTH, Field.HEIGHT);
    private readonly Matrix2D<ICell> _cells = new Matrix2D<ICell>(Field.WIDTH, Field.HEIGHT);    
    /// <summary>
    /// Cached result of ActivatedSpecialCandies. It is valid only while _lastCashFieldStateIndex
    /// equals CurrentProcessingStateIndex.
    /// </summary>
    private HashSet<Index2D> _activatedSpecialCandiesCash = new HashSet<Index2D>();
    /// <summary>
    /// -1 marks the cache as stale. ActivateCandyAtIndex resets it to -1 so the next read rescans
    /// even within the same state index.
    /// </summary>
    private int _lastCashFieldStateIndex = -1;

    private Dictionary<int, List<Index2D>> _spawnPointsByRow;
    private List<Index2D> _portalEnters;

    private readonly List<SpawnSpecialCandyInfo> _spawnCandyQueue = new List<SpawnSpecialCandyInfo>();

    private readonly Dictionary<Type, List<Index2D>> _cellsByTypeCash = new Dictionary<Type, List<Index2D>>(); 

    public Matrix2D<ICandy> Candies
    {
        get { return _candies; }
    }

    public Matrix2D<ICell> Cells
    {
        get { return _cells; }
    }

    public HashSet<Index2D> ActivatedSpecialCandies
    {
        get
        {
            // On a hit the same set instance is handed out again, so every caller within one state
            // index shares it.
            if (_lastCashFieldStateIndex == CurrentProcessingStateIndex)
            {
                return _activatedSpecialCandiesCash;
            }
            // The previously returned set is emptied here and a new one is built. A caller still
            // holding the old reference therefore sees it empty once the state index moves on.
            _activatedSpecialCandiesCash.Clear();
            var result = new HashSet<Index2D>();

            for (var x = 0; x < Field.WIDTH; x++ )
            {
                for (var y = 0; y < Field.HEIGHT; y++)
                {
                    var candy = _candies.GetItem(x, y);
                    // Empty slots and non-special candies fail the `is` test and are skipped.
                    if (candy is ISpecialCandy && (candy as ISpecialCandy).IsActivated)
                    {
                        result.Add(new Index2D(x, y));
                    }
                }
            }

            _lastCashFieldStateIndex = CurrentProcessingStateIndex;
            _activatedSpecialCandiesCash = result;
            return result;
        }
    }

    /// <summary>
    /// Returns false and logs an error when the index holds no ISpecialCandy, including an empty
    /// slot. The cache is invalidated before Activate so the next read sees the change.
    /// </summary>
    public bool ActivateCandyAtIndex(Index2D index, bool isUserAction = false)
    {
        var specialCandy = _candies.GetItem(index) as ISpecialCandy;
        if (specialCandy != null)
        {
            _lastCashFieldStateIndex = -1;
            specialCandy.Activate(isUserAction);
        }
        else 
        {
            Debug.LogError("Not special candy activation at index " + index);
        }

        return specialCandy != null;
    }

    /// <summary>
    /// Key for the ActivatedSpecialCandies cache. It is advanced by the caller, not by this class.
    /// </summary>
    public int CurrentProcessingStateIndex { get; set; }

    public List<SpawnSpecialCandyInfo> SpawnCandyQueue
    {
        get
        {
            return _spawnCandyQueue;
        }
    }

    /// <summary>
    /// The argument is used as the x column, not a row. Each list runs from the highest y down to
    /// 0. Example: spawn cells at (3,0) and (3,7) give [(3,7),(3,0)] for 3. A value outside
    /// 0..Width-1 throws KeyNotFoundException from the dictionary indexer.
    /// </summary>
    public List<Index2D> SpawnPointsInRow(int row)
    {
        if (_spawnPointsByRow == null)
        {
            _spawnPointsByRow = new Dictionary<int, List<Index2D>>();
            for (var x = 0; x < _cells.Width; x++)
            {
                var indexes = new List<Index2D>();
                for (var y = _cells.Height - 1; y >= 0; y--)
                {
                    var cell = _cells.GetItem(x, y);
                    if (cell is FreeCell && (cell as FreeCell).IsSpawnPoint)
                    {
                        indexes.Add(new Index2D(x, y));
                    }
                }

                _spawnPointsByRow.Add(x, indexes);
            }
        }

        return _spawnPointsByRow[row];
    }

    /// <summary>
    /// Lists every FreeCell flagged IsPortalIn, in ForEach order. The list is built once and
    /// returned as the same instance afterwards.
    /// </summary>
    public List<Index2D> PortalEnters()
    {
        if (_portalEnters == null)
        {
            _portalEnters = new List<Index2D>();
            _cells.ForEach((x, y, cell) =>
            {
                if (cell is FreeCell && (cell as FreeCell).IsPortalIn)
                {
                    _portalEnters.Add(new Index2D(x, y));
                }
            });
        }

        return _portalEnters;
    }

    /// <summary>
    /// Not cached: it is recomputed on every call. It also requires IsAvailableForCandy at call
    /// time, so a spawn cell that currently refuses candies is left out.
    /// </summary>
    public List<Index2D> GetAwailableSpawnPointIndexes()
    {
        var spawnPoints = new List<Index2D>();
        Cells.ForEach((x, y, cell) =>
        {
            if ((cell is FreeCell) && (cell as FreeCell).IsSpawnPoint && cell.IsAvailableForCandy)
            {
                spawnPoints.Add(new Index2D(x, y));
            }
        });

        return spawnPoints;
    }

    private List<Index2D> AllCellsByTypeInternal(Type cellType)
    {
        var result = new List<Index2D>();

        Cells.ForEach((x, y, cell) =>
        {
            // A cell counts when FindChild locates the requested type in it, not only when the
            // cell itself is of that type.
            var lookedCell = cell.FindChild(cellType);
            if (lookedCell != null)
            {
                result.Add(new Index2D(x,y));
            }
        });

        return result;
    } 

    /// <summary>
    /// With cash true, the first result per type is stored and that same list is returned
    /// afterwards, even if the cells change. With cash false, a fresh list is built and the cache
    /// is neither read nor filled.
    /// </summary>
    public List<Index2D> AllCellsByType(Type cellType, bool cash = false)
    {
        if (cash && _cellsByTypeCash.ContainsKey(cellType))
        {
            return _cellsByTypeCash[cellType];
        }

        var res = AllCellsByTypeInternal(cellType);
        if (cash)
        {
            _cellsByTypeCash.Add(cellType, res);
        }
        return res;
    }
}
