/*
 * Builds a level's starting board from the level metadata. InitFieldCells creates every cell and
 * pushes one AddCellsCommand for the whole grid. This must run before the candy fill, because the
 * fill reads cell availability. FillFieldWithCandies makes up to 100 Helper attempts. Each attempt
 * rewrites the candies in place, adds ingredients and bonus specials, then asks
 * CandyFieldCombinations whether a move exists. The AddCandiesCommand of the last attempt is
 * pushed whether or not a move was found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class CandyFieldFiller
{
    private class Helper
    {
        public readonly AddCandiesCommand Command;

        private readonly Matrix2D<ICell> _cells;
        private readonly Matrix2D<ICandy> _candies;

        /// <summary>
        /// Every piece placed in this attempt, keyed by index. Ingredients and specials later
        /// replace entries, and the dictionary becomes the command payload.
        /// </summary>
        private readonly Dictionary<Index2D, ICandy> _candiesToAdd;

        /// <summary>
        /// Counts WriteItem calls, so the n-th written candy takes Slots[n] when the metadata
        /// supplies it. Example: with three slots, the first three candies use preset colours and
        /// the rest use the generated colour.
        /// </summary>
        private int _currentPresetIndex = 0;

        public Helper(ICandyField field, ILevelProvider levelProvider, ActivatedBonuses bonuses)
        {
            _cells = field.Cells;
            _candies = field.Candies;
            _candiesToAdd = new Dictionary<Index2D, ICandy>();
            // Fill writes through WriteItem, which reads color.Value, so every colour it passes
            // must be non-null.
            CandyFieldHelper.Fill(_cells, _candies, IsAvailable, () => { return CandyColorHelper.GetRandomColor(); }, CandyColorHelper.GetRandomColor, (x, y, color) => WriteItem(x, y, color.Value), true);
            if (AppModel.LevelModel.Metadata.TotalIngredientsCount > 0)
            {
                // A random subset of the currently available spawn points, sized by
                // NumIngredientsOnScreen. Each chosen spot replaces whatever Fill put there, both
                // on the board and in _candiesToAdd.
                var spawnPoints = DataUtils.GetRandomSubList(field.GetAwailableSpawnPointIndexes(), AppModel.LevelModel.Metadata.NumIngredientsOnScreen);
                foreach (var spawnpoint in spawnPoints)
                {
                    _candiesToAdd[spawnpoint] = FruitAllocationHelper.GetFruitToAllocate(levelProvider.LevelStats, AppModel.LevelModel.Metadata);
                    field.Candies.SetItem(spawnpoint, _candiesToAdd[spawnpoint]);
                }
            }

            AddSpecialCanides(field, _candiesToAdd, bonuses.Jocker, bonuses.Cross, bonuses.Twist);
            Command = new AddCandiesCommand(_candiesToAdd);
        }

        private bool IsAvailable(Matrix2D<ICell> cells, Matrix2D<ICandy> candies, Index2D index)
        {
            return cells.Contains(index) && cells.GetItem(index).IsAvailableForCandy;
        }

        private void WriteItem(int x, int y, CandyColors color)
        {
            var candy = CreateCandy(color, _currentPresetIndex++);
            _candies.SetItem(x, y, candy);
            // Dictionary.Add throws if one index is written twice within the same attempt.
            _candiesToAdd.Add(new Index2D(x, y), candy);
        }

        private ICandy CreateCandy(CandyColors color, int index)
        {
            if (AppModel.LevelModel.Metadata.Slots != null && index < AppModel.LevelModel.Metadata.Slots.Length)
            {
                // The slot value is cast directly to CandyColors.
                return new OrdynaryCandy((CandyColors) AppModel.LevelModel.Metadata.Slots[index]);
            }

            return new OrdynaryCandy(color);
        }

        private void AddSpecialCanides(ICandyField field, Dictionary<Index2D, ICandy> candiesToAdd, bool jocker, bool cross, bool twist)
        {
            var indexes = new List<Index2D>();
            // Only ordinary candies on cells not locked for actions can become bonuses.
            foreach (var item in candiesToAdd)
            {
                if (item.Value is OrdynaryCandy && !field.Cells.GetItem(item.Key).IsLockedForActions)
                {
                    indexes.Add(item.Key);
                }
            }
            
            // Each bonus is placed only while eligible indexes remain. Cross and twist keep the
            // colour of the ordinary candy they replace.
            if (jocker && indexes.Count > 0)
            {
                var index = DataUtils.ExtractRandomItem(indexes);
                candiesToAdd[index] = new JockerCandy();
                field.Candies.SetItem(index, candiesToAdd[index]);
            }
            if (cross && indexes.Count > 0)
            {
                var index = DataUtils.ExtractRandomItem(indexes);
                var color = (((OrdynaryCandy)candiesToAdd[index]).Color);
                candiesToAdd[index] = new CrossCandy(color);
                field.Candies.SetItem(index, candiesToAdd[index]);
            }
            if (twist && indexes.Count > 0)
            {
                var index = DataUtils.ExtractRandomItem(indexes);
                var color = (((OrdynaryCandy)candiesToAdd[index]).Color);
                // The orientation is a coin flip: Random.value of 0.5 or more gives Vertical.
                candiesToAdd[index] = new TwistCandy(color, UnityEngine.Random.value >= 0.5f ? Disposition.Vertical : Disposition.Horizontal);
                field.Candies.SetItem(index, candiesToAdd[index]);
            }
        }
    }
    
    public static void FillFieldWithCandies(ICandyField field, ILevelProvider levelProvider)
    {
        Helper helper = null;
        var stats = levelProvider.LevelStats;
        var blackberries = stats.SpawnedBlackberryCount;
        var watermelons = stats.SpawnedWatermelonsCount;

        // At most 100 attempts. If none yields a move, the final attempt is kept anyway.
        for (var i = 0; i < 100; ++i)
        {
            // Only the kept attempt's fruits count as spawned.
            stats.SpawnedBlackberryCount = blackberries;
            stats.SpawnedWatermelonsCount = watermelons;
            helper = new Helper(field, levelProvider, AppModel.LevelModel.Bonuses);
            if (CandyFieldCombinations.CheckCobinationsExists(field)) break;
        }

        // The loop runs at least once, so helper is set here.
        CommandsQueue.Instance.Push(helper.Command);
    }

    public static void InitFieldCells(ICandyField field)
    {
        field.Cells.ForEach((x, y, item) => InitCellByIndex(field, x, y));
        PushAddCellsCommand(field);
    }

    private static void InitCellByIndex(ICandyField field, int x, int y)
    {
        // The metadata map is indexed row first: [y][x].
        var cellMeta = AppModel.LevelModel.Metadata.CellsMap[y][x];
        
        // A missing cell becomes a BlockedCell and receives none of the child layers below.
        var cell = cellMeta.IsCellExists ? new FreeCell(cellMeta) as ICell : new BlockedCell(); 
        if (cellMeta.IsCellExists) // apply other properties
        {
            if (cellMeta.IsJelly)
            {
                cell.AddChild(new JellyCell());
            }
            if (cellMeta.IsJellyStar)
            {
                cell.AddChild(new StarJellyCell());
            }
            if (cellMeta.IsCellLocker)
            {
                cell.AddChild(new LockedCell());
            }
            if (cellMeta.IsIce)
            {
                cell.AddChild(new IceCell());
            }
            if (cellMeta.IsGum)
            {
                cell.AddChild(new GumCell());
            }
            if (cellMeta.IsPopcorn)
            {
                // The level-wide popcorn count grows by one per popcorn cell and is not reset
                // here.
                AppModel.LevelModel.PopcornsOnFieldCount++;
                cell.AddChild(new PopcornCell());
            }
            if (cellMeta.IsPopcornPecs)
            {
                cell.AddChild(new PopcornPecsCell());
            }
            if (cellMeta.IsCrystal)
            {
                // Each crystal gets a random colour when the cell is created.
                cell.AddChild(new CrystalCell(CandyColorHelper.GetRandomColor()));
            }
            if (cellMeta.IsCannon) {
                cell.AddChild(new CannonCell(cellMeta.CannonLockStage));
            }
            // The cast holds because this branch always created a FreeCell above.
            if (cellMeta.IsPortalIn)
            {
                (cell as FreeCell).InitPortalIn(AppModel.LevelModel.Metadata.GetPortalExit(new Index2D(x, y)));
            }
            if (cellMeta.IsPortalOut)
            {
                (cell as FreeCell).InitPortalOut(AppModel.LevelModel.Metadata.GetPortalEnter(new Index2D(x, y)));
            }
        }
        field.Cells.SetItem(x, y, cell);
    }

    private static void PushAddCellsCommand(ICandyField field)
    {
        var command = new AddCellsCommand();
        // One command carries every cell in the grid.
        field.Cells.ForEach((x, y, cell) =>
        {
            command.Add(new Index2D(x, y), cell);
        });
        CommandsQueue.Instance.Push(command);
    }
}
