/// <summary>
/// Judges classic levels with the first score threshold as the target. Win is set only once moves
/// or time have run out and the score has been reached. If the score falls short, the base method
/// then sets Loose.
/// </summary>
public class GetTargetScoreGameStateController : BaseGameStateController
{
    private readonly int _targetScore;

    public GetTargetScoreGameStateController(ILevelProvider levelProvider) : base(levelProvider)
    {
        _targetScore = 
			AppModel.LevelModel.Metadata.ScoreTargets[0];
        _targets.Add(new Target(TargetType.Score, _targetScore));

        EventsBus.Publish(new InitTargetsEvent(_targets));
    }

    public override GameState ProcessGameState()
    {
        if (_levelProvider.LevelStats.GameStatus != GameState.InProcess)
        {
            return _levelProvider.LevelStats.GameStatus;
        }

        if (_levelProvider.ActionsHub.Score >= _targetScore && GameResourceIsLeft)
        {
			SetGameStateTo (GameState.Win);
        }

        return base.ProcessGameState();
    }
}
