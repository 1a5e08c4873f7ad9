/*
 * Resolves every special candy that has been triggered on the field, including chain reactions.
 * ProcessState picks a first round in which no two twists of the same direction share a line. Each
 * round runs the candies' matchers, removes the candies and cells they hit, queues effect, removal
 * and activation commands, and collects the special candies hit along the way. Those candies are
 * put back on the field's activated list for the next round. Rounds repeat until only two-stage
 * candies waiting for their second activation remain, and then the field moves on to filling.
 */
using System.Collections.Generic;
using System.Linq;
using MatchController.CandyFieldStates;

public class SpecialCandiesActivationState : BaseCandyFieldState
{
    /// <summary>
    /// Special candies hit during a round, plus two-stage candies carried over, which must be
    /// re-activated once the field's activated list has been cleared.
    /// </summary>
    private readonly HashSet<Index2D> _reactivatedSpecialCandiesIndexes = new HashSet<Index2D>(); 
    public SpecialCandiesActivationState(ICandyField field, ILevelProvider levelProvider) : base(field, levelProvider)
    {
    }

    private List<Index2D> GetFirstActivatedCandy()
    {
        var result = new List<Index2D>();
        result.Add(_field.ActivatedSpecialCandies.FirstOrDefault());
        return result;
    }

    private List<Index2D> GetNotIntersectedActivatedCandies()
    {
        var result = new List<Index2D>();
        foreach (var specialCandyIndex in _field.ActivatedSpecialCandies)
        {
            if (CanActivateSpecialCandyInRound(result, specialCandyIndex))
            {
                result.Add(specialCandyIndex);
            }
        }
        return result;
    }

    /// <summary>
    /// A candy is held back when an already chosen candy is a twist with the same direction on the
    /// same column (vertical) or row (horizontal). Non-twist candies never conflict, because their
    /// null direction fails both line tests.
    /// </summary>
    private bool CanActivateSpecialCandyInRound(List<Index2D> candiesToActivate, Index2D index)
    {
        ISpecialCandy specialCandy = _field.Candies.GetItem(index) as ISpecialCandy;
        Disposition? twistDisposition = (specialCandy as TwistCandy)?.Disposition;
        foreach (var index2D in candiesToActivate)
        {
            ISpecialCandy candyToActivate = _field.Candies.GetItem(index2D) as ISpecialCandy;
            Disposition? candyDisposition = (candyToActivate as TwistCandy)?.Disposition;
            if (twistDisposition == candyDisposition &&
                (twistDisposition == Disposition.Vertical && index2D.x == index.x || 
                 twistDisposition == Disposition.Horisontal && index2D.y == index.y))
            {
                return false;
            }
        }

        return true;
    }

    public override ICandyFieldState ProcessState()
    {
        if (_field.ActivatedSpecialCandies.Count <= 0)
        {
            return new FillingCandiesState(_field, _levelProvider);
        }

        var activatedSpecialCandies = GetNotIntersectedActivatedCandies();


        // Each pass clears the field's activated list and refills it from the collected indexes,
        // so a chain of, say, three linked specials takes three passes.
        do
        {
            ActivateSpecialCandies(activatedSpecialCandies);

            _field.ActivatedSpecialCandies.Clear();
            foreach (var index2D in _reactivatedSpecialCandiesIndexes)
            {
                _field.ActivateCandyAtIndex(index2D, false);
            }

            _reactivatedSpecialCandiesIndexes.Clear();
            activatedSpecialCandies = ActivatedCandiesWithoutCross2();

            // Two-stage candies at their second stage are kept in the set only while other candies
            // still need a round; once they are all that is left, the loop ends.
            if (activatedSpecialCandies.Count > 0)
            {
                foreach (var index2D in _field.ActivatedSpecialCandies)
                {
                    if (IsActiveCrossCandy(index2D))
                    {
                        _reactivatedSpecialCandiesIndexes.Add(index2D);
                    }
                }
            }
        } while (activatedSpecialCandies.Count > 0);
        
        return new FillingCandiesState(_field, _levelProvider);
    }

    /// <summary>
    /// A two-stage candy counts as active once its activation index is above zero, meaning its
    /// first activation has happened.
    /// </summary>
    private bool IsActiveCrossCandy(Index2D index)
    {
        return _field.Candies.GetItem(index) as ITwoActivationCandy != null && (_field.Candies.GetItem(index) as ITwoActivationCandy).ActivationIndex > 0;
    }

    private List<Index2D> ActivatedCandiesWithoutCross2()
    {
        var indexes = new HashSet<Index2D>();
        foreach (var index2D in _field.ActivatedSpecialCandies)
        {
            if (!IsActiveCrossCandy(index2D))
            {
                indexes.Add(index2D);
            }
        }

        return indexes.ToList();
    }

    /// <summary>
    /// Effects for the whole round are queued first, then removals together with the activation
    /// display for newly triggered candies, so effects play before candies disappear.
    /// </summary>
    private void ActivateSpecialCandies(IEnumerable<Index2D> activatedSpecialCandies)
    {
        var effectsCommand = new ParallelCommand();
        var removeCommand = new ParallelCommand();
        var activateSpecialCandiesCommand = new ActivateSpecialCandiesCommand();

        foreach (var index2D in activatedSpecialCandies)
        {
            ProcessSpecialCandy(index2D, effectsCommand, removeCommand);
        }

        foreach (var specialCandyIndex in _reactivatedSpecialCandiesIndexes)
        {
            // Only candies that will fire next round are shown as activated: active two-stage
            // candies and candies already processed in this round are excluded.
            if (!IsActiveCrossCandy(specialCandyIndex) && !activatedSpecialCandies.Contains(specialCandyIndex))
            {
                activateSpecialCandiesCommand.Append(specialCandyIndex);
            }
        }

        if (effectsCommand.Commands.Count > 0)
        {
            CommandsQueue.Instance.Push(effectsCommand);
        }

        if (removeCommand.Commands.Count > 0 || activateSpecialCandiesCommand.Indexes.Count > 0)
        {
            CommandsQueue.Instance.Push(removeCommand);
            CommandsQueue.Instance.Push(activateSpecialCandiesCommand);
        }
    }

    /// <summary>
    /// Asks the candy's registered matcher what its activation hits, then removes those candies and
    /// cells from the model and adds the animations to the shared batches. Empty cells and candies
    /// with no matcher are ignored.
    /// </summary>
    private void ProcessSpecialCandy(Index2D index, ParallelCommand effectsCommand, ParallelCommand removeCommand)
    {
        ICandy candy = _field.Candies.GetItem(index);
        if (candy == null)
        {
            return;
        }
        ICandyMatcher matcher = CandyMatchersRegistry.GetCandyMatcher(candy);
        if (matcher == null)
        {
            return;
        }
        SpecialCandyMatchInfo matchInfo = matcher.OnCandyMatched(candy, index, _field);
        // Staggers each candy by 0.05 s per candy already processed in this round; the third candy
        // processed gets 0.1 s.
        float timeout = 0.05f * removeCommand.Commands.Count;
        if (matchInfo.EffectCommand != null)
        {
            matchInfo.EffectCommand.Timeout = timeout;
            effectsCommand.Append(matchInfo.EffectCommand);
        }
        matchInfo.DestroyItemsCommand.CandyIndexes.ForEach(index2D =>
        {
            // Each removed candy other than the activating candy itself counts as removed by a
            // special candy.
            if (matchInfo.DestroyItemsCommand.Source != null && matchInfo.DestroyItemsCommand.Source.SourceIndex != index2D)
            {
                _levelProvider.ActionsHub.OnCandyRemovedFromSpecial();
            }

            RemoveCandy(index2D);
        });

        // A bonus twist firing after the level is won awards an extra line score.
        if (_levelProvider.LevelStats.GameStatus == GameState.Win && candy is TwistCandy && (candy as TwistCandy).IsBonus)
        {
            ProcessBonusTwistActivation(index, candy);
        }

        List<KeyValuePair<Index2D, ICell>> cells = RemoveCellsInIndexes(matchInfo.CellsToProcess);
        matchInfo.DestroyItemsCommand.AppendCells(cells);
        GetScoresForRmeovedCells(cells);
        matchInfo.DestroyItemsCommand.Timeout = timeout;
        
        removeCommand.Append(matchInfo.DestroyItemsCommand);

        // Special candies caught by this activation are collected for the next round.
        matchInfo.SpecialCandies.ForEach(ind => { _reactivatedSpecialCandiesIndexes.Add(ind); });

        if (matchInfo.AdditionalCommand != null)
        {
            CommandsQueue.Instance.Push(matchInfo.AdditionalCommand);
        }
    }

    /// <summary>
    /// The score depends on how long the twist's field line is and how many win twists have fired,
    /// and it is shown at the twist's cell in its colour.
    /// </summary>
    private void ProcessBonusTwistActivation(Index2D index, ICandy candy)
    {
        TwistCandy twist = candy as TwistCandy;
        int lineSize = AppModel.LevelModel.Metadata.GetFieldLineSize(index, twist.Disposition);
        int score = _levelProvider.ActionsHub.FinishTwistFreeCellsBonus(lineSize, _levelProvider.LevelStats.WinTwistsCount);
        CommandsQueue.Instance.Push(new AddScoreCommand(new List<AddScoreCommand.AddScoreInfo> {new AddScoreCommand.AddScoreInfo(index, score, 0, twist.Color)}));
    }
}
