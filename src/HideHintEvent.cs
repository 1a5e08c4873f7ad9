/// <summary>
/// An event with no fields; raising it is the whole signal.
/// </summary>
public class HideHintEvent : IEvent
{
}
