/*
 * MonoBehaviour that runs one level of the candy field. Awake clears the shared command queue,
 * sets the colour policy for the level, and creates the first field state, the game-state
 * controller and the score hub. It then applies the bonus resource and reports the level start.
 * Start builds the cells and candies. Each frame, Update advances the field state machine and then
 * the game timer. OnDestroy tears down the current state and the controller.
 */
using UnityEngine;

public class CandyFieldController : MonoBehaviour, ILevelProvider
{
    private ICandyFieldState _state;
    
    private IGameStateController _gameStateController;
    private IScoreActionsHub _scoreActionsHub;

    private readonly CandyField _candyField = new CandyField();
    private readonly LevelStats _levelStats = new LevelStats();

    public IScoreActionsHub ActionsHub
    {
        get { return _scoreActionsHub; }
    }

    public LevelStats LevelStats
    {
        get { return _levelStats; }
    }

    public IGameStateController GameStateController
    {
        get { return _gameStateController; }
    }

    private void Awake()
    {
        CommandsQueue.Instance.Clear();

        CandyColorHelper.SetupRandomGenerationPolicy(ColorGenerationPolicyFactory.GetPolicy(GameplaySettings.Level));

        _state = new MatchingCandyFieldState(_candyField, this);
        _gameStateController = GameStateControllerFactory.GetActualStateConroller(this);
        _scoreActionsHub = new ScoreActionsHub();

        if (AppModel.LevelModel.Bonuses.BonusResource)
        {
            AddBonusResource();
        }

        Statistic.LevelStarted(GameplaySettings.Level, CandyColorHelper.ActivePolicy.Name, false);
    }

    private void Start()
    {
        DebugUtils.DebugLevel = DebugLevel.None;
        FillField();
    }

    private void ProcessFieldState()
    {
        // ProcessState returns either the current state or its successor. OnDestroy runs on the
        // old state only when the instance changes.
        var newState = _state.ProcessState();
        if (!ReferenceEquals(_state, newState))
        {
            _state.OnDestroy();
        }
        _state = newState;
    }

    private void Update()
    {
        ProcessFieldState();
        _gameStateController.ProcessTime();
    }

    private void OnDestroy()
    {
        // Only the state active at teardown is destroyed here. Earlier states were destroyed when
        // they were replaced.
        _state.OnDestroy();
        _gameStateController.Destroy();
    }

    private void FillField()
    {
        CandyFieldFiller.InitFieldCells(_candyField);
        CandyFieldFiller.FillFieldWithCandies(_candyField, this);
    }

    private void AddBonusResource()
    {
        // Time-limited levels get 15 seconds. Every other level gets 5 extra moves, and the new
        // remaining count is published.
        if (AppModel.LevelModel.Metadata.IsTimeLimitedLevel) //Time limited level
        {
            BonusTimeHelper.UpdateTime(15); //Add 15 seconds
        }
        else
        {
            _levelStats.TotalMoves += 5;
            EventsBus.Publish(new PlayerMovesCountChangedEvent(_levelStats.LeftMoves));
        }
    }
}
