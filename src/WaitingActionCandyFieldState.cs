/*
 * Board state that waits for player input between cascades. The constructor subscribes to move,
 * combination-check and booster events, and OnDestroy unsubscribes them. A move swaps two candies
 * and keeps the swap when it fuses joker or special candies or forms a match near the swap;
 * otherwise it swaps back. Accepted moves increase the move count used by the special-cell upkeep.
 * ProcessState is polled and returns this state until a booster chose a next state, specials were
 * activated, matches were found or the game ended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MatchController.CandyFieldStates;

public class WaitingActionCandyFieldState : BaseMovingCandyFieldState
{
    public const int MaxNotMatchedCandies = 2;

    /// <summary>
    /// Matches found by the last accepted swap; they are handed to the matching state on the next
    /// poll.
    /// </summary>
    private List<ICombinationInfo> _findedMatches;
    private Action<List<KeyValuePair<Index2D, Index2D>>> _checkCombinationsCallback;
    /// <summary>
    /// Set by boosters that need a particular follow-up state, and it takes priority over
    /// everything else in ProcessState.
    /// </summary>
    private ICandyFieldState _nextState; 
    public WaitingActionCandyFieldState(ICandyField field, ILevelProvider levelProvider) : base(field, levelProvider)
    {
        levelProvider.ActionsHub.ResetScoreMultiplier();
        EventsBus.AddEventListener(typeof(MoveActionEvent), OnUserActionEvent);
        EventsBus.AddEventListener(typeof(CheckCombinationsEvent), OnCheckCombinations);
        EventsBus.AddEventListener(typeof(ApplyBoosterEvent), OnApplyBoosterEvent);
        CommandsQueue.Instance.Push(new StartNextTutorCommand());
    }

    public override void OnDestroy()
    {
        EventsBus.RemoveEventListener(OnUserActionEvent);
        EventsBus.RemoveEventListener(OnCheckCombinations);
        EventsBus.RemoveEventListener(OnApplyBoosterEvent);

        // A combination check that is still pending is answered with null so its caller is not
        // left waiting.
        if (_checkCombinationsCallback != null)
        {
            _checkCombinationsCallback(null);
        }
        base.OnDestroy();
    }

    public void OnUserActionEvent(IEvent @event)
    {
        var actionEvent = @event as MoveActionEvent;
        DebugUtils.Log("OnUserActionEvent " + actionEvent.MovedCandyIndex + " dir = " + actionEvent.Direction, DebugLevel.Debug);
        _levelProvider.GameStateController.OnUserAction();
        // The second cell is the neighbour of the moved candy in the swipe direction.
        if (ProcessCandiesMatching(actionEvent.MovedCandyIndex, Index2DUtility.GetIndexFromDirection(actionEvent.MovedCandyIndex, actionEvent.Direction)))
        {
            // The raised CandyMoves is what lets the special-cell upkeep run once for this move.
            _levelProvider.LevelStats.CandyMoves++;
            if (!AppModel.LevelModel.Metadata.IsTimeLimitedLevel)
                EventsBus.Publish(new PlayerMovesCountChangedEvent(_levelProvider.LevelStats.LeftMoves));

            if (actionEvent.ResultCallback != null)
                actionEvent.ResultCallback(true);
            _levelProvider.LevelStats.SpawnPopcornAwailable = true;
        }
        else
        {
            if (actionEvent.ResultCallback != null)
                actionEvent.ResultCallback(false);
        }
    }

    private void OnCheckCombinations(IEvent @event)
    {
        _checkCombinationsCallback = ((CheckCombinationsEvent) @event).Callback;
        _checkCombinationsCallback.Invoke(CandyFieldCombinations.GetAllAvailableCombinations(_field));
        // Answered: it is no longer pending.
        _checkCombinationsCallback = null;
    }

    private void OnApplyBoosterEvent(IEvent @event)
    {
        ApplyBoosterEvent boosterEvent = @event as ApplyBoosterEvent;
        switch (boosterEvent.Booster)
        {
            case Boosters.Mixer:
                var mixerResult = ChangeCandyBooster.Apply(_field, boosterEvent.TargetIndex.Value);
                if (boosterEvent.Callback != null)
                {
                    boosterEvent.Callback.Invoke(mixerResult);
                }
                break;
            case Boosters.Manipulator:
                // The manipulator may set the next state through the ref argument.
                var manipulatorResult = RemoveCandyBooster.Apply(_field, boosterEvent.TargetIndex.Value, this, _levelProvider, ref _nextState);
                if (boosterEvent.Callback != null)
                {
                    boosterEvent.Callback.Invoke(manipulatorResult);
                }
                break;
            case Boosters.Retake:
                // Reshuffles the field and forces a status check on the next poll.
                var command = CandyFieldMixing.MixingWithStatusCheck(_field, true, 1000);
                CommandsQueue.Instance.Push(command);
                _nextState = new CheckStatusFieldState(_field, _levelProvider);
                if (boosterEvent.Callback != null)
                {
                    boosterEvent.Callback.Invoke(true);
                }
                break;
            case Boosters.Moves:
                if (!AppModel.LevelModel.Metadata.IsTimeLimitedLevel)
                {
                    // Adds five moves, only on levels limited by moves; the callback reports
                    // whether the booster applied.
                    _levelProvider.LevelStats.TotalMoves += 5;
                    EventsBus.Publish(new PlayerMovesCountChangedEvent(_levelProvider.LevelStats.LeftMoves));
                }
                if (boosterEvent.Callback != null)
                {
                    boosterEvent.Callback.Invoke(!AppModel.LevelModel.Metadata.IsTimeLimitedLevel);
                }
                break;
            case Boosters.Time:
                if (AppModel.LevelModel.Metadata.IsTimeLimitedLevel)
                {
                    // Adds fifteen seconds to both the controller and view clocks, only on timed
                    // levels.
                    AppModel.LevelModel.ControllerTimeLeft += 15f;
                    AppModel.LevelModel.ViewTimeLeft += 15f;
                }
                if (boosterEvent.Callback != null)
                {
                    boosterEvent.Callback.Invoke(AppModel.LevelModel.Metadata.IsTimeLimitedLevel);
                }
                break;
        }


    }

    public override ICandyFieldState ProcessState()
    {
        if (_nextState != null)
        {
            return _nextState;
        }
        if (_field.ActivatedSpecialCandies.Count > 0)
        {
            return new SpecialCandiesActivationState(_field, _levelProvider);
        }
        if (_findedMatches != null && _findedMatches.Count > 0)
        {
            return new MatchingCandyFieldState(_field, _levelProvider, _findedMatches);
        }
        if (_levelProvider.LevelStats.GameStatus != GameState.Game)
        {
            return new GameEndingCandyFieldState(_field, _levelProvider);
        }
        return this;
    }

    /// <summary>
    /// Returns true when the swap is kept. The candies are swapped first, then joker fusion, then
    /// special plus special fusion are tried, and only otherwise are the nearby lines searched;
    /// without a match the swap is reversed.
    /// </summary>
    private bool ProcessCandiesMatching(Index2D first, Index2D second)
    {
        if (!CandyCanBeMoved(first) || !CandyCanBeMoved(second))
        {
            return false;
        }
        ICandy firstCandy = _field.Candies.GetItem(first);
        ICandy secondCandy = _field.Candies.GetItem(second);
        SwitchCandies(first, second, true);
        bool hasJocker = firstCandy is JockerCandy;
        if (hasJocker || secondCandy is JockerCandy)
        {
            if (firstCandy.IsMatchable && secondCandy.IsMatchable)
            {
                // The swap has already happened, so a joker that started at first now sits at
                // second, and the other way round.
                Index2D jockerIndex = hasJocker ? second : first;
                Index2D otherIndex = hasJocker ? first : second;
                ProcessJocker(jockerIndex, otherIndex);
                return true;
            }
        }

        if (firstCandy is ISpecialCandy && secondCandy is ISpecialCandy)
        {
            CombineSpecialCandies(first, second);
            return true;
        }

        _findedMatches = FindFieldMatches(first, second);
        if (_findedMatches.Count <= 0)
        {
            // The swap back is not flagged as a user action and the found matches are dropped.
            SwitchCandies(second, first, false);
            _findedMatches = null;
            return false;
        }
        ProcessFruitInCell(first);
        ProcessFruitInCell(second);
        return true;
    }

    private void SwitchCandies(Index2D first, Index2D second, bool fromUserAction)
    {
        ICandy temp = _field.Candies.GetItem(first);
        _field.Candies.SetItem(first, _field.Candies.GetItem(second));
        _field.Candies.SetItem(second, temp);
        UpdateCellsStateIndexes(first, second);
        CommandsQueue.Instance.Push(new SwitchCandiesCommand(first, second, fromUserAction));
    }

    private void CombineSpecialCandies(Index2D first, Index2D second)
    {
        ICandy firstCandy = _field.Candies.GetItem(first);
        ICandy secondCandy = _field.Candies.GetItem(second);
        ICandy newCandy = CandyAggregator.AggregateCandies(firstCandy, secondCandy);
        _levelProvider.LevelStats.OnCandiesCombined(firstCandy, secondCandy);
        RemoveCandy(first);
        RemoveCandy(second);
        // Both originals are removed, and the fused candy takes the second cell and is activated
        // right away.
        _field.Candies.SetItem(second, newCandy);
        UpdateCellsStateIndexes(second);
        CommandsQueue.Instance.Push(new AggregateCandiesCommand(first, second));
        _field.ActivateCandyAtIndex(second, true);
        CommandsQueue.Instance.Push(new ActivateSpecialCandiesCommand(new List<Index2D> {second}));
    }

    private void ProcessJocker(Index2D jockerIndex, Index2D otherIndex)
    {
        JockerCandy jocker = _field.Candies.GetItem(jockerIndex) as JockerCandy;
        ICandy otherCandy = _field.Candies.GetItem(otherIndex);
        _levelProvider.LevelStats.OnCandiesCombined(jocker, otherCandy);
        if (otherCandy is BaseColoredCandy)
        {
            // The joker takes the other candy's colour and, for a special candy, also its type
            // before the other candy is removed and the joker is activated.
            jocker.MatchColor = (otherCandy as BaseColoredCandy).Color;
        }

        if (otherCandy is ISpecialCandy)
        {
            jocker.CandyType = otherCandy.GetType();
        }

        CommandsQueue.Instance.Push(new AggregateCandiesCommand(otherIndex, jockerIndex));
        RemoveCandy(otherIndex);
        UpdateCellsStateIndexes(jockerIndex);
        _field.ActivateCandyAtIndex(jockerIndex, true);
        CommandsQueue.Instance.Push(new ActivateSpecialCandiesCommand(new List<Index2D> {jockerIndex}));
    }

    private List<ICombinationInfo> FindFieldMatches(Index2D first, Index2D second)
    {
        // The search window covers two cells around both swapped cells, clamped to indices 0 to 9;
        // swapping (0,5) and (1,5) gives x 0 to 3 and y 3 to 7, so a width of 4 and a height of 5.
        int minX = Mathf.Clamp(Mathf.Min(first.x, second.x) - 2, 0, 9);
        int minY = Mathf.Clamp(Mathf.Min(first.y, second.y) - 2, 0, 9);

        int maxX = Mathf.Clamp(Mathf.Max(first.x, second.x) + 2, 0, 9);
        int maxY = Mathf.Clamp(Mathf.Max(first.y, second.y) + 2, 0, 9);

        return MatchesFinder.FindAllMatches(_field, minX, minY, maxX - minX + 1, maxY - minY + 1);
    }
}
