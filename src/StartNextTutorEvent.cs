/// <summary>
/// Event carrying one flag, false by default and set only at construction.
/// </summary>
public class StartNextTutorEvent : IEvent
{
    public StartNextTutorEvent(bool isActiveAction = false)
    {
        IsActiveAction = isActiveAction;
    }

    public bool IsActiveAction { get; private set; }
}
