/*
 * Places every queued special candy, then always hands over to MovingCandyFieldState.
 */
using System;
using UnityEngine;
using System.Linq;





namespace MatchController.CandyFieldStates
{
    public class FillingCandiesState : BaseCandyFieldState
    {
        public FillingCandiesState(ICandyField field, ILevelProvider levelProvider) : base(field, levelProvider)
        {
        }

        public override ICandyFieldState ProcessState()
        {
            SpawnSpecialCandies();
            return new MovingCandyFieldState(_field, _levelProvider);
        }

        #region special candies spawning

        void SpawnSpecialCandies()
        {
            if (_field.SpawnCandyQueue.Count <= 0)
                return;
            var command = new SpawnCandiesCommand();
            foreach (var candyInfo in _field.SpawnCandyQueue)
            {
                _field.Candies.SetItem(candyInfo.CandyIndex, candyInfo.Candy);
                command.Add(candyInfo);
                // The stamp marks each spawned place as changed in this state.
                UpdateCellsStateIndexes(candyInfo.CandyIndex);
            }
            // The queue is cleared after the loop, because clearing it while enumerating would
            // break the foreach.
            _field.SpawnCandyQueue.Clear();
            CommandsQueue.Instance.Push(command);
        }
        #endregion

    }
}
