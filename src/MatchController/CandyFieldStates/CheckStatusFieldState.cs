/*
 * Runs after the field settles. It ends the game if the status has left InGame and waits for the
 * player if a combination exists. Otherwise it tries up to MixingsLimit shuffles, and the level is
 * lost when none of them yields a combination.
 */
using UnityEngine;
using Utils;

namespace MatchController.CandyFieldStates
{
    public class CheckStatusFieldState : BaseCandyFieldState
    {
        public const int MixingsLimit = 100;

        public CheckStatusFieldState(ICandyField field, ILevelProvider levelProvider)
            : base(field, levelProvider)
        {
            // The game status is refreshed here so that ProcessState reads the current value.
            levelProvider.GameStateController.ProcessGameState();
        }

        public override ICandyFieldState ProcessState()
        {
            if (_levelProvider.LevelStats.GameStatus != GameState.InGame)
                return new GameEndingCandyFieldState(_field, _levelProvider);

            if (CandyFieldCombinations.CheckCobinationsExists(_field))
                return new WaitingActionCandyFieldState(_field, _levelProvider);


            // Mixing field.
            if (CandyFieldCombinations.CanMixWithCombinations(_field))
            {
                // The false marks this as a non-booster shuffle. The field is reshuffled in place
                // on every attempt.
                var command = CandyFieldMixing.MixingWithStatusCheck(_field, false, MixingsLimit);
                if (command != null)
                {
                    CommandsQueue.Instance.Push(command);
                    return new WaitingActionCandyFieldState(_field, _levelProvider);
                }
            }

            Loose();
            return new GameEndedCandyFieldState(_field, _levelProvider);
        }
    }
}
