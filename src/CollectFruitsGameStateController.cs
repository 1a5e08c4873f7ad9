/*
 * Judges drop-down levels. Targets come from the two fruit counts and the first score target, and
 * Win is set once collected watermelons, collected blackberries and score all reach them, before
 * the base loss check.
 */
using UnityEngine;

public class CollectFruitsGameStateController : BaseGameStateController
{
    private readonly int _targetWatermelons;
    private readonly int _targetBlackberry;
    private readonly int _targetScore;
    
    public CollectFruitsGameStateController(ILevelProvider levelProvider) : base(levelProvider)
    {
		_targetBlackberry = 
			AppModel.LevelModel.Metadata.BlackberryCount;
		_targetWatermelons = 
			AppModel.LevelModel.Metadata.WatermelonsCount;
		_targetScore = 
			AppModel.LevelModel.Metadata.ScoreTargets[0];

        // A zero count adds no displayed target, but the win check still compares it, and any
        // non-negative count passes.
        if (_targetBlackberry != 0)
        	_targets.Add(new Target(TargetType.Blackberry, _targetBlackberry));
        
        if (_targetWatermelons != 0)
        	_targets.Add(new Target(TargetType.Watermelon, _targetWatermelons));

        EventsBus.Publish(new InitTargetsEvent(_targets));
    }

    public override GameState ProcessGameState()
    {
        if (_levelProvider.LevelStats.GameStatus != GameState.InProcess)
        {
            return _levelProvider.LevelStats.GameStatus;
        }

        if (_levelProvider.LevelStats.CollectedWatermelonsCount >= _targetWatermelons &&
            _levelProvider.LevelStats.CollectedBlackberryCount >= _targetBlackberry &&
            _levelProvider.ActionsHub.Score >= _targetScore)
        {
			SetGameStateTo (GameState.Win);
        }

        return base.ProcessGameState();
    }
}
