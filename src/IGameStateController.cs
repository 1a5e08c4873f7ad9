/// <summary>
/// Judges a level by its goal and runs its clock.
/// </summary>
public interface IGameStateController
{
    GameState ProcessGameState();
    void ProcessTime();
    void OnUserAction();
    void Destroy();
}
