/*
 * Constructing any subclass queues a record with GameDbController, built from EventId and the
 * pairs in their given order, e.g. { event_id:'money_changed' delta:'5' }.
 */
using System.Collections.Generic;
using System.Text;

public abstract class BaseSyncEvent : IEvent
{
    public abstract string EventId { get; }

    protected BaseSyncEvent(params KeyValuePair<string, string>[] eventParams)
    {
        // EventId is read before the subclass constructor body runs, so it must not depend on
        // subclass fields.
        GameDbController.Instance.PushUnsyncedEvent(Serialize(eventParams));
    }

    private string Serialize(KeyValuePair<string, string>[] eventParams)
    {
        var builder = new StringBuilder("{ event_id:'");
        builder.Append(EventId);
        builder.Append("' ");

        foreach (var eventParam in eventParams)
        {
            builder.AppendFormat("{0}:'{1}' ", eventParam.Key, eventParam.Value);
        }

        builder.Append("}");
        return builder.ToString();
    }
}
