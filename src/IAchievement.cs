/// <summary>
/// An achievement the AchievemntsService runs: Init at start, Process periodically, OnDestroy at
/// teardown.
/// </summary>
public interface IAchievement
{
    void Init();

    void Process();

    void OnDestroy();
}
