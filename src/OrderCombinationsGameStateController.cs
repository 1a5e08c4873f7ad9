/*
 * Judges order levels. The constructor reads the first score target and each ordered item. It
 * stores colour orders as colour-quantity pairs and each special-candy or combination order in its
 * own target field, adding a displayed Target for every item and publishing the list.
 * ProcessGameState sets Win only when the score, the removed special candies, the combinations and
 * every colour order are reached, then lets the base method apply its loss check.
 */
using System;
using System.Linq;
using System.Collections.Generic;

public class OrderCombinationsGameStateController : BaseGameStateController
{
    private readonly int _targetScore;
    /// <summary>
    /// Orders not listed in the metadata keep 0, which any non-negative counter meets.
    /// </summary>
    private int _twistsRemovedTarget;
    private int _crossRemovedTarget;
    private int _jockersRemovedTarget;

    private int _combinedTwistTwistTarget;
    private int _combinedCrossCrossTarget;
    private int _combinedJockerJockerTarget;
    private int _combinedCrossTwistTarget;
    private int _combinedJockerCrossTarget;
    private int _combinedJockerTwistTarget;

    /// <summary>
    /// This is a list, not a dictionary: a colour listed twice gives two entries, each checked
    /// against the same removed count, so the quantities are not added together.
    /// </summary>
    private readonly List<KeyValuePair<CandyColors, int>> _targetsOrdinary = new List<KeyValuePair<CandyColors, int>>();

    public OrderCombinationsGameStateController(ILevelProvider levelProvider) : base(levelProvider)
    {
		_targetScore = 
			AppModel.LevelModel.Metadata.ScoreTargets[0];

        // Ids not handled in this switch add no target and are ignored.
        Array.ForEach(AppModel.LevelModel.Metadata.ItemsToOrder, metadata =>
        {
            switch (metadata.Id)
            {
				case ItemId.BlueCandy:
					_targetsOrdinary.Add(new KeyValuePair<CandyColors, int>(CandyColors.Blue, metadata.Quantity));
					_targets.Add(new Target(TargetType.BlueCandy, metadata.Quantity));
					break;
				
                case ItemId.GreenCandy:
					_targetsOrdinary.Add(new KeyValuePair<CandyColors, int>(CandyColors.Green, metadata.Quantity));
					_targets.Add(new Target(TargetType.GreenCandy, metadata.Quantity));
					break;
    
				case ItemId.RedCandy:
					_targetsOrdinary.Add(new KeyValuePair<CandyColors, int>(CandyColors.Red, metadata.Quantity));
					_targets.Add(new Target(TargetType.RedCandy, metadata.Quantity));
					break;
				    
				case ItemId.PurpleCandy:
					// Purple orders map to CandyColors.Violet.
					_targetsOrdinary.Add(new KeyValuePair<CandyColors, int>(CandyColors.Violet, metadata.Quantity));
					_targets.Add(new Target(TargetType.PurpleCandy, metadata.Quantity));
					break;
				    
                case ItemId.YellowCandy:
					_targetsOrdinary.Add(new KeyValuePair<CandyColors, int>(CandyColors.Yellow, metadata.Quantity));
					_targets.Add(new Target(TargetType.YellowCandy, metadata.Quantity));
					break;
    
				case ItemId.OrangeCandy:
					_targetsOrdinary.Add(new KeyValuePair<CandyColors, int>(CandyColors.Orange, metadata.Quantity));
					_targets.Add(new Target(TargetType.OrangeCandy, metadata.Quantity));
					break;

                case ItemId.Twist:
                    _twistsRemovedTarget = metadata.Quantity;
					_targets.Add(new Target(TargetType.Twist, metadata.Quantity));
                    break;

                // Bear items feed the cross counters, so Bear, TwistBear, BearBear and BearJocker
                // are checked against RemovedCross and the CombinedCross fields.
                case ItemId.Bear:
                    _crossRemovedTarget = metadata.Quantity;
					_targets.Add(new Target(TargetType.Bear, metadata.Quantity));
                    break;

                case ItemId.Jocker:
                    _jockersRemovedTarget = metadata.Quantity;
					_targets.Add(new Target(TargetType.Jocker, metadata.Quantity));
                    break;

                case ItemId.TwistTwist:
                    _combinedTwistTwistTarget = metadata.Quantity;
				    _targets.Add(new Target(TargetType.TwistTwist, metadata.Quantity));
                    break;

                // LevelStats counts a twist-cross combination in either order, so one target
                // covers both.
                case ItemId.TwistBear:
                    _combinedCrossTwistTarget = metadata.Quantity;
					_targets.Add(new Target(TargetType.TwistBear, metadata.Quantity));
                    break;

                case ItemId.TwistJocker:
                    _combinedJockerTwistTarget = metadata.Quantity;
					_targets.Add(new Target(TargetType.TwistJocker, metadata.Quantity));
                    break;

                case ItemId.BearBear:
                    _combinedCrossCrossTarget = metadata.Quantity;
					_targets.Add(new Target(TargetType.BearBear, metadata.Quantity));
                    break;

                case ItemId.BearJocker:
                    _combinedJockerCrossTarget = metadata.Quantity;
					_targets.Add(new Target(TargetType.BearJocker, metadata.Quantity));
                    break;

                case ItemId.JockerJocker:
                    _combinedJockerJockerTarget = metadata.Quantity;
					_targets.Add(new Target(TargetType.JockerJocker, metadata.Quantity));
                    break;
            }
        });
        
        EventsBus.Publish(new InitTargetsEvent(_targets));
    }
    
    /// <summary>
    /// All three removal targets must be met, each comparing a LevelStats counter with its target.
    /// </summary>
    private bool RemoveSpecCandiesTargetsDone()
    {
        return _levelProvider.LevelStats.RemovedTwists >= _twistsRemovedTarget &&
               _levelProvider.LevelStats.RemovedCross >= _crossRemovedTarget &&
               _levelProvider.LevelStats.RemovedJockers >= _jockersRemovedTarget;
    }

    /// <summary>
    /// Each of the six combination counters must reach its target.
    /// </summary>
    private bool CombineSpecCandiesTargetsDone()
    {
        return _levelProvider.LevelStats.CombinedTwistTwist >= _combinedTwistTwistTarget &&
               _levelProvider.LevelStats.CombinedCrossCross >= _combinedCrossCrossTarget &&
               _levelProvider.LevelStats.CombinedJockerJocker >= _combinedJockerJockerTarget &&
               _levelProvider.LevelStats.CombinedCrossTwist >= _combinedCrossTwistTarget &&
               _levelProvider.LevelStats.CombinedJockerCross >= _combinedJockerCrossTarget &&
               _levelProvider.LevelStats.CombinedJockerTwist >= _combinedJockerTwistTarget;
    }
    
    public override GameState ProcessGameState()
    {
        if (_levelProvider.LevelStats.GameStatus != GameState.InProcess)
        {
            return _levelProvider.LevelStats.GameStatus;
        }

        // The checks stop at the first failure, left to right. All returns true for an empty
        // colour list, so a level without colour orders needs only the other goals.
        if (_levelProvider.ActionsHub.Score >= _targetScore &&
            RemoveSpecCandiesTargetsDone() &&
            CombineSpecCandiesTargetsDone() &&
            _targetsOrdinary.All(pair => _levelProvider.LevelStats.RemovedCandiesByColor[pair.Key] >= pair.Value))
        {
			SetGameStateTo (GameState.Win);
        }

        // A Win set above makes the base method return it without checking for loss.
        return base.ProcessGameState();
    }
}
