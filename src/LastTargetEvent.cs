/// <summary>
/// Carries a single read-only status flag about the last target.
/// </summary>
public class LastTargetEvent : IEvent
{
    public readonly bool Status;

	public LastTargetEvent(bool status)
    {
        Status = status;
    }
}
