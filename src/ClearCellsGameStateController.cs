/*
 * Sets up and judges light-up levels. The constructor takes the first score target, turns each
 * light-up item into a counter target and a displayed Target, and publishes the list.
 * ProcessGameState sets Win when the score and every cleared-cell counter reach their targets and,
 * if popcorn was listed, none is left on the field, then defers to the base loss check.
 */
using System;

public class ClearCellsGameStateController : BaseGameStateController
{
    private readonly int _targetScore;

    private int _targetJelly;
    private int _targetJellyStars;
    private int _targetLocks;
    private int _targetIce;

    private bool _clearPopcornNeeded;

    public ClearCellsGameStateController(ILevelProvider levelProvider)
        : base(levelProvider)
    {
        _targetScore = 
			AppModel.LevelModel.Metadata.ScoreTargets[0];

        // Items that are not listed keep a target of 0, which any count of zero or more meets; ids
        // outside these five are ignored.
        Array.ForEach(AppModel.LevelModel.Metadata.LightUpItems, metadata =>
        {
            switch (metadata.Id)
            {
                case ItemId.Jelly:
                    _targetJelly = metadata.Quantity;
                    _targets.Add (new Target(TargetType.Jelly, _targetJelly));
                    break;

                case ItemId.JellyStar:
                    _targetJellyStars = metadata.Quantity;
                    _targets.Add (new Target(TargetType.JellyStars, _targetJellyStars));
                    break;

                case ItemId.Lock:
                    _targetLocks = metadata.Quantity;
                    _targets.Add (new Target(TargetType.Locks, _targetLocks));
                    break;

                case ItemId.Ice:
                    _targetIce = metadata.Quantity;
                    _targets.Add (new Target(TargetType.Ice, _targetIce));
                    break;

                case ItemId.Popcorn:
                    _targets.Add (new Target(TargetType.Popcorn, metadata.Quantity));
                    _clearPopcornNeeded = true;
                    break;
            }
        });

        EventsBus.Publish(new InitTargetsEvent(_targets));
    }

    public override GameState ProcessGameState()
    {
        if (_levelProvider.LevelStats.GameStatus != GameState.InProcess)
        {
            return _levelProvider.LevelStats.GameStatus;
        }

        if (_levelProvider.ActionsHub.Score >= _targetScore &&
            _levelProvider.LevelStats.ClearedJelly >= _targetJelly &&
            _levelProvider.LevelStats.ClearedJellyStars >= _targetJellyStars &&
            _levelProvider.LevelStats.ClearedIce >= _targetIce &&
            _levelProvider.LevelStats.ClearedLocks >= _targetLocks)
        {
            // For popcorn only the count on the field matters; the listed quantity is shown as a
            // target but is not compared.
            if (!_clearPopcornNeeded || AppModel.LevelModel.PopcornsOnFieldCount <= 0)
            {
				SetGameStateTo (GameState.Win);
            }
        }

        // After a Win the base method returns it unchanged.
        return base.ProcessGameState();
    }
}
