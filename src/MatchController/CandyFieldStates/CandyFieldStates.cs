/*
 * Shared base for the match controller's field states, plus SpawnSpecialCandyInfo, which queues
 * special candies for placement. A state is constructed, its ProcessState returns the next state,
 * and OnDestroy pushes deferred work as commands. Each constructor increments the field's
 * CurrentProcessingStateIndex, and cells touched in a state are stamped with that number, so later
 * code can tell which cells changed during the current state. BaseCandyFieldState handles removing
 * candies and cell layers, counting level stats and choosing new candies.
 * BaseMovingCandyFieldState adds the gravity helpers: straight falls, diagonal slides, portals and
 * fruit reaching baskets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;



/// <summary>
/// Describes a special candy to place at CandyIndex; FillingCandiesState sets it into the field and
/// adds it to a spawn command.
/// </summary>
public class SpawnSpecialCandyInfo
{
    public ICandy Candy;
    public Index2D CandyIndex;
    public List<Index2D> RemoveIndexes;

    public SpawnSpecialCandyInfo(ICandy candy, Index2D candyIndex, List<Index2D> removeIndexes)
    {
        Candy = candy;
        CandyIndex = candyIndex;
        RemoveIndexes = removeIndexes;
    }
}

namespace MatchController.CandyFieldStates
{
    public abstract class BaseCandyFieldState : ICandyFieldState
    {
        protected readonly ICandyField _field;
        protected readonly ILevelProvider _levelProvider;
        /// <summary>
        /// Seconds of bonus time collected during this state. They are pushed as a single
        /// ChangeTimeCommand in OnDestroy.
        /// </summary>
        private float _timeToAdd;
        
        protected BaseCandyFieldState(ICandyField field, ILevelProvider levelProvider)
        {
            _field = field;
            _levelProvider = levelProvider;
            // Every new state takes the next number, which UpdateCellsStateIndex stamps onto the
            // cells it touches.
            field.CurrentProcessingStateIndex++;
            DebugUtils.Log("Set controller state # " + field.CurrentProcessingStateIndex + " to " + GetType().Name, DebugLevel.Debug);
        }

        public virtual ICandyFieldState ProcessState()
        {
            return this;
        }

        public virtual void OnDestroy()
        {
            // A command is pushed only when some bonus time was collected.
            if (_timeToAdd > 0)
                CommandsQueue.Instance.Push(new ChangeTimeCommand(_timeToAdd));
        }

        /// <summary>
        /// Marks the last chance as used and ends the level as lost; the GameEnded state that
        /// follows pushes the EndGameCommand.
        /// </summary>
        protected void Loose()
        {
            _levelProvider.LevelStats.LastChanceUsed = true;
            _levelProvider.LevelStats.GameStatus = GameState.Loose;
        }

        #region Remove cells

        public void RemoveCandy(Index2D index)
        {
            RemoveCandy(index.x, index.y);
        }

        /// <summary>
        /// Bonus time counts only while the level offers it and the game is InGame. Each bonus
        /// candy adds 5 seconds both to ControllerTimeLeft and to _timeToAdd. For example, two
        /// bonus candies removed in one state push a 10 second command.
        /// </summary>
        public void RemoveCandy(int x, int y)
        {
            if (AppModel.LevelModel.Metadata.TimeBonusAvailable &&
                (_levelProvider.LevelStats.GameStatus == GameState.InGame))
            {
                var candy = _field.Candies.GetItem(x, y) as OrdynaryCandy;
                if ((candy != null) && candy.WithBonusTime)
                {
                    AppModel.LevelModel.TimeBonusesCountAtScene--;
                    AppModel.LevelModel.ControllerTimeLeft += 5f;
                    _timeToAdd += 5f;
                }
            }

            // Stats are notified before the place is cleared, while the candy is still readable.
            // An empty place skips the notification but is still set to null.
            if (_field.Candies.GetItem(x, y) != null)
                _levelProvider.LevelStats.OnCandyRemoved(_field.Candies.GetItem(x, y));
            _field.Candies.SetItem(x, y, null);
        }

        #endregion

        #region Candy moving 

        protected bool CellIsFreeForCandy(int x, int y)
        {
            // The bounds tests come first, so GetItem is only reached for indexes on the field.
            return y >= 0 && y < Field.HEIGHT && x >= 0 && x < Field.WIDTH && _field.Candies.GetItem(x, y) == null && _field.Cells.GetItem(x, y).IsAvailableForCandy;
        }

        protected bool CellIsFreeForCandy(Index2D index)
        {
            return CellIsFreeForCandy(index.x, index.y);
        }

        #endregion

        #region Controller job

        /// <summary>
        /// Activated special candies still pending take priority. Otherwise processing continues
        /// with the special cells.
        /// </summary>
        protected ICandyFieldState GetActualEndState()
        {
            return (_field.ActivatedSpecialCandies.Count > 0) ?
                (ICandyFieldState)new SpecialCandiesActivationState(_field, _levelProvider) :
                new ProcessSpecialCellsCandyFieldState(_field, _levelProvider);
        }

        /// <summary>
        /// The stamp lets later code compare ChangeStateIndex with CurrentProcessingStateIndex.
        /// DiagonalMovingCandyFieldState uses this to skip candies already moved in the current
        /// state.
        /// </summary>
        protected void UpdateCellsStateIndexes(params Index2D[] cellIndexes)
        {
            foreach (var index in cellIndexes)
                _field.Cells.GetItem(index).ChangeStateIndex = _field.CurrentProcessingStateIndex;
        }

        protected void UpdateCellsStateIndex(int x, int y)
        {
            _field.Cells.GetItem(x, y).ChangeStateIndex = _field.CurrentProcessingStateIndex;
        }

        #region removing cells

        private void AppendLevelStateClearedCells(ICell cell)
        {
            // Exact type comparison, so a subclass of one of these cell types is not counted under
            // it.
            var cellType = cell.GetType();
            if (cellType == typeof(JellyCell))
                _levelProvider.LevelStats.ClearedJelly++;
            if (cellType == typeof(StarJellyCell))
                _levelProvider.LevelStats.ClearedJellyStars++;
            if (cellType == typeof(LockedCell))
                _levelProvider.LevelStats.ClearedLocks++;
            if (cellType == typeof(IceCell))
                _levelProvider.LevelStats.ClearedIce++;
            if (cellType == typeof(GumCell) && (cell as GumCell).ChangeStateIndex == 4)
                _levelProvider.LevelStats.ClearedGums++;
            if (cellType == typeof(PopcornCell))
            {
                // Clearing popcorn lowers the count on the field and turns off
                // SpawnPopcornAwailable.
                AppModel.LevelModel.PopcornsOnFieldCount--;
                _levelProvider.LevelStats.SpawnPopcornAwailable = false;
            }
        }

        /// <summary>
        /// Asks ActionsHub for the score of each removed cell and keeps only scores above zero,
        /// paired with their index.
        /// </summary>
        public List<KeyValuePair<Index2D, int>> GetScoresForRmeovedCells(List<KeyValuePair<Index2D, ICell>> removedCells)
        {
            var scores = new List<KeyValuePair<Index2D, int>>();
            foreach (var cellPair in removedCells)
            {
                var score = _levelProvider.ActionsHub.OnCellRemoved(cellPair.Value);
                if (score > 0) 
                    scores.Add(new KeyValuePair<Index2D, int>(cellPair.Key, score));
            }
            return scores;
        }

        /// <summary>
        /// Checks in priority order: fruit, then bow, then bomb, then an ordinary candy.
        /// decreseColorWeight affects only the bomb and ordinary colors.
        /// </summary>
        protected ICandy GetCandyToAllocate(CandyColors? decreseColorWeight = null)
        {
            if (FruitAllocationHelper.NeedToAllocateFruit(_levelProvider.LevelStats, AppModel.LevelModel.Metadata))
                return FruitAllocationHelper.GetFruitToAllocate(_levelProvider.LevelStats, AppModel.LevelModel.Metadata);

            if (CandyAllocationHelper.NeedToAllocateBow(_levelProvider.LevelStats, AppModel.LevelModel.Metadata))
                return CandyAllocationHelper.AllocateBow(_levelProvider.LevelStats);

            if (CandyAllocationHelper.NeedToAllocateBomb(_levelProvider.LevelStats, AppModel.LevelModel.Metadata))
                return CandyAllocationHelper.AllocateBomb(
                    _levelProvider.LevelStats, AppModel.LevelModel.Metadata,
                    CandyColorHelper.GetRandomColorWithPolicy(decreseColorWeight));

            var withBonusTime = BonusTimeHelper.SpawnOrdinaryWithTime(_levelProvider.LevelStats);
            if (withBonusTime)
                _levelProvider.LevelStats.BonusTimeSpawned++;
            return new OrdynaryCandy(CandyColorHelper.GetRandomColorWithPolicy(decreseColorWeight), withBonusTime);
        }

        /// <summary>
        /// Strips one layer from each cell through DestroyLastChild and records only the layers
        /// actually removed. An index listed twice loses two layers.
        /// </summary>
        public List<KeyValuePair<Index2D, ICell>> RemoveCellsInIndexes(IEnumerable<Index2D> indexes)
        {
            var removedCells = new List<KeyValuePair<Index2D, ICell>>();
            foreach (var index in indexes)
            {
                var removedCell = _field.Cells.GetItem(index).DestroyLastChild();
                if (removedCell != null)
                {
                    removedCells.Add(new KeyValuePair<Index2D, ICell>(index, removedCell));
                    AppendLevelStateClearedCells(removedCell);
                }
            }
            return removedCells;
        }

        /// <summary>
        /// Returns the edge neighbours of a group that are on the field and outside the group. The
        /// HashSet merges neighbours shared by several members. For example, {(2,3),(3,3)} gives
        /// (1,3), (4,3), (2,2), (3,2), (2,4) and (3,4).
        /// </summary>
        protected HashSet<Index2D> GetAroundIndexes(IEnumerable<Index2D> indexes, bool withDiagonal = false)
        {
            var result = new HashSet<Index2D>();

            // The input is materialized once so it is not enumerated again. Contains is a linear
            // scan, so the cost grows with the square of the group size.
            var indexArr = (indexes as Index2D[]) ?? indexes.ToArray();
            foreach (var index in indexArr)
            {
                var leftIndex = new Index2D(index.x - 1, index.y);
                var rightIndex = new Index2D(index.x + 1, index.y);
                var topIndex = new Index2D(index.x, index.y - 1);
                var bottomIndex = new Index2D(index.x, index.y + 1);

                if ((leftIndex.x >= 0) && (!indexArr.Contains(leftIndex)))
                    result.Add(leftIndex);
                if ((rightIndex.x < Field.WIDTH) && (!indexArr.Contains(rightIndex)))
                    result.Add(rightIndex);
                if ((topIndex.y >= 0) && (!indexArr.Contains(topIndex)))
                    result.Add(topIndex);
                if ((bottomIndex.y < Field.HEIGHT) && (!indexArr.Contains(bottomIndex)))
                    result.Add(bottomIndex);
            }

            return result;
        }

        /// <summary>
        /// Unlike the group overload, this keeps indexes off the field. At (0,0) the result
        /// includes (-1,0) and (0,-1).
        /// </summary>
        protected List<Index2D> GetAroundIndexes(Index2D index, bool withDiagonal = false)
        {
            var result = new List<Index2D>
            {
                new Index2D(index.x - 1, index.y), 
                new Index2D(index.x + 1, index.y), 
                new Index2D(index.x, index.y - 1), 
                new Index2D(index.x, index.y + 1),
            };

            if (withDiagonal)
                result.AddRange(new[]
                {
                    new Index2D(index.x - 1, index.y - 1), 
                    new Index2D(index.x + 1, index.y - 1), 
                    new Index2D(index.x + 1, index.y + 1), 
                    new Index2D(index.x - 1, index.y + 1),
                });

            return result;
        }

        /// <summary>
        /// Only cells marked DestroyFromAroundMatches lose a layer. All other cells are skipped.
        /// </summary>
        protected List<KeyValuePair<Index2D,ICell>> RemoveCellsArround(IEnumerable<Index2D> indexes)
        {
            var removedCells = new List<KeyValuePair<Index2D, ICell>>();

            foreach (var index in indexes)
            {
                var cell = _field.Cells.GetItem(index);
                if (!cell.DestroyFromAroundMatches)
                    continue;
                var removedCell = cell.DestroyLastChild();
                if (removedCell != null)
                {
                    removedCells.Add(new KeyValuePair<Index2D, ICell>(index, removedCell));
                    AppendLevelStateClearedCells(removedCell);
                }
            }

            return removedCells;
        }

        /// <summary>
        /// Goes through RemoveCandy, so stats and any bonus time still apply to each bow. Returns
        /// the indexes of the removed bows.
        /// </summary>
        protected List<Index2D> RemoveBowsArround(IEnumerable<Index2D> indexes)
        {
            var bowsIndexes = new List<Index2D>();
            foreach (var index in indexes)
            {
                var candy = _field.Candies.GetItem(index);
                if (!(candy is BowCandy)) continue;
                bowsIndexes.Add(index);
                RemoveCandy(index);
            }

            return bowsIndexes;
        }

        #endregion

        #endregion

    }

    public class BaseMovingCandyFieldState : BaseCandyFieldState
    {
        /// <summary>
        /// Indexes of fruits that reached a basket during this state. The list is created on first
        /// use.
        /// </summary>
        private List<Index2D> _fruitsToRemove;

        public BaseMovingCandyFieldState(ICandyField field, ILevelProvider levelProvider) : base(field, levelProvider) { }


        public override void OnDestroy()
        {
            base.OnDestroy();
            // Basket fruits are cleared from the field and scored here. A destroy animation and a
            // score command are then pushed together.
            if (HasFruitsToRemove())
            {
                var scoresCommand = new AddScoreCommand();
                _fruitsToRemove.ForEach(delegate(Index2D index)
                {
                    _field.Candies.SetItem(index, null);
                    scoresCommand.Append(index, _levelProvider.ActionsHub.OnFruitCollected(), 0, null);
                });


                CommandsQueue.Instance.Push(new ParallelCommand(new ICommand[]
                {
                    new DestroyItemsCommand(_fruitsToRemove, new DestroyItemsCommand.RemoveSource(DestroyItemsCommand.RemoveSources.Basket)),
                    scoresCommand
                }));
            }
        }

        protected bool HasFruitsToRemove()
        {
            return _fruitsToRemove != null && _fruitsToRemove.Count > 0;
        }

        protected bool IsFruitInBasket(Index2D index)
        {
            // The fruit test comes first, so the cell is cast to FreeCell only when it holds a
            // fruit.
            return _field.Candies.GetItem(index) is IFruit && (((FreeCell)_field.Cells.GetItem(index)).IsFruitsBasket);
        }

        protected bool CellIsImpassable(int x, int y)
        {
            // An index off the field counts as impassable, as does a locked cell.
            return !_field.Cells.Contains(x, y) || _field.Cells.GetItem(x, y).IsLockedForActions;
        }

        protected bool CellIsImpassable(Index2D index)
        {
            return CellIsImpassable(index.x, index.y);
        }

        protected bool IsSpawnPoint(int x, int y)
        {
            var cell = _field.Cells.GetItem(x, y);
            return (cell is FreeCell) && ((FreeCell)cell).IsSpawnPoint;
        }

        #region Moving 

        private void PushFruitToRemove(Index2D index)
        {
            if (_fruitsToRemove == null)
                _fruitsToRemove = new List<Index2D>();

            var fruit = _field.Candies.GetItem(index);
            if (fruit is BlackberryFruit)
                _levelProvider.LevelStats.CollectedBlackberryCount++;
            if (fruit is WatermelonFruit)
                _levelProvider.LevelStats.CollectedWatermelonsCount++;

            _fruitsToRemove.Add(index);
        }

        /// <summary>
        /// A negative y is rejected before Contains is called. The place must hold a candy, accept
        /// candies and not be locked.
        /// </summary>
        protected bool CandyCanBeMoved(Index2D index)
        {
            if ((index.y < 0) || (!_field.Cells.Contains(index)))
                return false;
            var cell = _field.Cells.GetItem(index);
            return (_field.Candies.GetItem(index) != null) && cell.IsAvailableForCandy && !cell.IsLockedForActions;
        }

        /// <summary>
        /// The target is stamped only when it is on the field (y &gt;= 0). A fruit landing on a
        /// basket is queued for removal.
        /// </summary>
        protected void MoveCandy(Index2D from, Index2D to)
        {
            var candy = _field.Candies.GetItem(from);
            _field.Candies.SetItem(from, null);
            _field.Candies.SetItem(to, candy);
            if (to.y >= 0)
                UpdateCellsStateIndex(to.x, to.y);
            if (IsFruitInBasket(to))
                PushFruitToRemove(to);
        }

        /// <summary>
        /// Removes a basket fruit from the field at once and queues it for the OnDestroy
        /// collection.
        /// </summary>
        protected void ProcessFruitInCell(Index2D index)
        {
            if (IsFruitInBasket(index))
            {
                PushFruitToRemove(index);
                _field.Candies.SetItem(index, null);
            }
        }

        #region Moving down

        /// <summary>
        /// A candy can move when its cell is passable and one of these holds: the place below is
        /// free, a diagonal slot exists, or it stands on an unlocked portal entry whose exit is
        /// free.
        /// </summary>
        protected bool CanBeMoved(int x, int y)
        {
            var cell = _field.Cells.GetItem(x, y) as FreeCell;
            return !CellIsImpassable(x, y) &&
                   (CellIsFreeForCandy(x, y + 1) || FindAvailableDiagonalCell(x, y) != null ||
                    (cell != null && cell.IsPortalIn && CellIsFreeForCandy(cell.PortalOutIndex) && !cell.IsLockedForActions));
        }

        /// <summary>
        /// Only computes a path and moves no candy. It updates x and y to the resting place and
        /// records turning points. For example, from (2,0) with (2,1) free and then a slide to
        /// (3,2), then (3,3) free: the result is (3,3) with intermediates (2,1) and (3,2). It
        /// returns true if at least one step was taken.
        /// </summary>
        protected bool MoveCandyDown(ref int x, ref int y, List<Index2D> intermediateIndexes, int lastXDirection = 0)
        {
            if (CellIsFreeForCandy(x, y + 1))
            {
                if (lastXDirection != 0)
                    intermediateIndexes.Add(new Index2D(x, y));
                y = y + 1;
                MoveCandyDown(ref x, ref y, intermediateIndexes);
                return true;
            }
            var availableCell = FindAvailableDiagonalCell(x, y);
            if (availableCell == null)
                return false;
            var xDirection = (availableCell.Value.x > x) ? 1 : -1;
            if (xDirection != lastXDirection)
                intermediateIndexes.Add(new Index2D(x, y));
            x = availableCell.Value.x;
            y = availableCell.Value.y;
            MoveCandyDown(ref x, ref y, intermediateIndexes, xDirection);
            return true;
        }

        /// <summary>
        /// Scans up from the place itself. It returns false at a blocked or locked cell. It returns
        /// true at a spawn point, at a candy, or at a portal exit whose entry can itself be filled
        /// from above.
        /// </summary>
        protected bool CellCanBeFilledFromTop(int x, int y)
        {
            for (var i = y; i >= 0; i--)
            {
                var cell = _field.Cells.GetItem(x, i);
                if (!cell.IsAvailableForCandy || cell.IsLockedForActions)
                    return false;
                if ((cell is FreeCell) && (cell as FreeCell).IsSpawnPoint)
                    return true;
                if (_field.Candies.GetItem(x, i) != null)
                    return true;
                if ((cell is FreeCell) && ((cell as FreeCell).IsPortalOut) &&
                    CellCanBeFilledFromTop(((cell as FreeCell).PortaInIndex.x), ((cell as FreeCell).PortaInIndex.y)))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// A lower diagonal qualifies only when it is empty, unlocked and cannot be filled from
        /// above, so candies slide only into places a straight fall cannot reach. A tie is settled
        /// by a coin flip.
        /// </summary>
        protected Index2D? FindAvailableDiagonalCell(int x, int y)
        {
            var leftBottom = new Index2D(x - 1, y + 1);
            var rightBottom = new Index2D(x + 1, y + 1);
            var leftBottomAvailable = (x > 0) && (y < Field.HEIGHT - 1) &&
                                      (_field.Candies.GetItem(leftBottom) == null) &&
                                      (!_field.Cells.GetItem(leftBottom).IsLockedForActions) &&
                                      (!CellCanBeFilledFromTop(leftBottom.x, leftBottom.y));
            var rightBottomAvailable = (x < Field.WIDTH - 1) && (y < Field.HEIGHT - 1) &&
                                      (_field.Candies.GetItem(rightBottom) == null) &&
                                      (!_field.Cells.GetItem(rightBottom).IsLockedForActions) &&
                                      (!CellCanBeFilledFromTop(rightBottom.x, rightBottom.y));

            if (leftBottomAvailable && rightBottomAvailable)
                return UnityEngine.Random.value < 0.5 ? leftBottom : rightBottom;
            if (leftBottomAvailable)
                return leftBottom;
            if (rightBottomAvailable)
                return rightBottom;
            return null;
        }

        /// <summary>
        /// Logs the colors down column x, writing "0" for uncolored or empty places.
        /// </summary>
        protected void DebugLogRow(int x)
        {
            var rowText = "row x = " + x + " : ";
            for (var i = 0; i < Field.HEIGHT; i++)
            {
                var candy = _field.Candies.GetItem(x, i);
                rowText += (candy is BaseColoredCandy) ? (candy as BaseColoredCandy).Color.ToString() : "0";
                rowText += ",";
            }
            DebugUtils.Log(rowText, DebugLevel.Debug);
        }

        #endregion
        #endregion
    }



}
