/// <summary>
/// What the board states read of the level being played.
/// </summary>
public interface ILevelProvider
{
    IScoreActionsHub ActionsHub { get; }
    LevelStats LevelStats { get; }
    IGameStateController GameStateController { get; }
}
