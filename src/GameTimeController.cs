/*
 * On time-limited levels, plays a warning sound and publishes a warning event once the shown time
 * left drops to 5 seconds or less, while the game is not paused and not ending. The two handlers
 * re-register each other through AddLoadAction, so the warning switches on and off in turn.
 */
using AppModel;

/// <summary>
/// Вешать на поле. На нем в Awake подписывается на проверку оставшегося времени.
/// </summary>
public class GameTimeController : AdvancedGameBehaviour
{
    private void Awake()
    {
        if (LevelModel.Metadata.IsTimeLimitedLevel)
        {
            AddLoadAction(OnTimeEnding, () => LevelModel.ViewTimeLeft <= 5.0f && 
                                              !PauseController.Paused && 
                                              !LevelModel.GameIsEnding);
        }
    }

    private void OnTimeEnding()
    {
        GameSoundsManager.PlayTimerOutSound();
        // Game end also ends the warning, so the sound stops even if time never rises above 5
        // again.
        AddLoadAction(OnTimeRestored, () => LevelModel.ViewTimeLeft > 5.0f || LevelModel.GameIsEnding);
        EventsBus.Publish(new WrongTimeModeEnabledEvent(true));
    }

    private void OnTimeRestored()
    {
        GameSoundsManager.StopTimerOutSound();
        AddLoadAction(OnTimeEnding, () => LevelModel.ViewTimeLeft <= 5.0f &&
                                          !PauseController.Paused &&
                                          !LevelModel.GameIsEnding);
        EventsBus.Publish(new WrongTimeModeEnabledEvent(false));
    }
}
