/// <summary>
/// Carries whether wrong time mode has been switched on or off.
/// </summary>
public class WrongTimeModeEnabledEvent : IEvent
{
    public bool IsEnabled;

    public WrongTimeModeEnabledEvent(bool isEnabled)
    {
        IsEnabled = isEnabled;
    }
}
