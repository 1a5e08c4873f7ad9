/*
 * Slides candies diagonally into empty places that nothing directly above can fill. If any candy
 * moved, processing goes to FillingCandiesState; otherwise it goes to MatchingCandyFieldState.
 * Each move is a MoveItemsCommand, and all moves run together in one ParallelCommand.
 */
using System;
using UnityEngine;
using System.Collections.Generic;




namespace MatchController.CandyFieldStates
{
    public class DiagonalMovingCandyFieldState : BaseMovingCandyFieldState
    {
        public DiagonalMovingCandyFieldState(ICandyField field, ILevelProvider levelProvider) : base(field, levelProvider){}


        /// <summary>
        /// Static, so the scan direction alternates across passes and instances, and neither side
        /// always gets the first pick.
        /// </summary>
        static bool _forwardXDirection = true;

        public override ICandyFieldState ProcessState()
        {
            var commands = GetMoveDiagonalsCommands();
            if (commands.Count > 0)
            {
                CommandsQueue.Instance.Push(new ParallelCommand(commands));
                return new FillingCandiesState(_field, _levelProvider);
            }
            return new MatchingCandyFieldState(_field, _levelProvider);
        }

        private List<ICommand> GetMoveDiagonalsCommands()
        {
            var commands = new List<ICommand>();

            var fromX = _forwardXDirection ? 0 : Field.WIDTH - 1;
            var toX = _forwardXDirection ? Field.WIDTH - 1 : 0;
            for (var x = fromX; _forwardXDirection ? (x <= toX) : (x >= toX); x += _forwardXDirection ? 1 : -1)
            {
                for (var y = 0; y < Field.HEIGHT; y++)
                {
                    var to = new Index2D(x, y);
                    // Skips places that are occupied or unusable, and places a straight fall from
                    // above will fill.
                    if (!CellIsFreeForCandy(x, y) || CellCanBeFilledFromTop(x, y))
                        continue;
                    var from = FindAvailableDiagonalCandy(x, y);
                    if (from == null)
                        continue;
                    // The offset is (x - from.x, 1). For example, moving from (3,4) to (4,5) gives
                    // (1,1).
                    commands.Add(new MoveItemsCommand(from.Value, 1, 1, new Index2D(x - from.Value.x, 1)));
                    // MoveCandy stamps the target with the current state index. That stops the
                    // same candy from being picked again in this pass.
                    MoveCandy(from.Value, to);
                }
            }
            _forwardXDirection = !_forwardXDirection;
            return commands;
        }

        private Index2D? FindAvailableDiagonalCandy(int x, int y)
        {
            // Looks at the two places diagonally at row y - 1. A source must hold a candy, be
            // unlocked and not have been stamped in this state.
            var leftBottomAvailable = x > 0 && y > 0 && _field.Candies.GetItem(x - 1, y - 1) != null && !_field.Cells.GetItem(x - 1, y - 1).IsLockedForActions && (_field.Cells.GetItem(x - 1, y - 1).ChangeStateIndex < _field.CurrentProcessingStateIndex);
            var rightBottomAvailable = x < Field.WIDTH - 1 && y > 0 && _field.Candies.GetItem(x + 1, y - 1) != null &&
                                       !_field.Cells.GetItem(x + 1, y - 1).IsLockedForActions && (_field.Cells.GetItem(x + 1, y - 1).ChangeStateIndex < _field.CurrentProcessingStateIndex);
            if (leftBottomAvailable && rightBottomAvailable)
                return ((UnityEngine.Random.value < 0.5) ? new Index2D(x - 1, y - 1) : new Index2D(x + 1, y - 1));
            if (leftBottomAvailable)
                return new Index2D(x - 1, y - 1);
            if (rightBottomAvailable)
                return new Index2D(x + 1, y - 1);
            return null;
        }

        /// <summary>
        /// This private version shadows the base one. It starts one row above the place and ignores
        /// portals.
        /// </summary>
        private bool CellCanBeFilledFromTop(int x, int y)
        {
            for (var i = y - 1; i >= 0; i--)
            {
                var cell = _field.Cells.GetItem(x, i);
                if (!cell.IsAvailableForCandy || cell.IsLockedForActions)
                    return false;
                if ((cell is FreeCell) && (cell as FreeCell).IsSpawnPoint)
                    return true;
                if (_field.Candies.GetItem(x, i) != null)
                    return true;
            }
            return false;
        }
    }
}
