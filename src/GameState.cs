/// <summary>
/// A level's state; InProcess, InGame and Game are one value: still playing.
/// </summary>
public enum GameState
{
    InProcess = 0,
    InGame = 0,
    Game = 0,
    Win,
    Loose
}
