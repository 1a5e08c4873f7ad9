/// <summary>
/// An event published on the EventsBus.
/// </summary>
public interface IEvent
{
}
