/// <summary>
/// One step of the board state machine; ProcessState returns the state for the next frame.
/// </summary>
public interface ICandyFieldState
{
    ICandyFieldState ProcessState();
    void OnDestroy();
}
