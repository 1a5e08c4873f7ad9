// Stand-in for NGUI's EventDelegate: a callback kept in a widget's event list and run by Execute.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    private Callback _callback;

    public EventDelegate(Callback call)
    {
        _callback = call;
    }

    /// <summary>Forgets the callback; the delegate then does nothing when executed.</summary>
    public void Clear()
    {
        _callback = null;
    }

    /// <summary>Adds the callback unless the list already holds it; returns the list's delegate for it.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        foreach (var existing in list)
        {
            if (existing._callback == callback)
            {
                return existing;
            }
        }
        var added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    /// <summary>Runs the list's callbacks in order; one that an earlier callback removed from the list is skipped.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (var del in list.ToArray())
        {
            if (del != null && del._callback != null && list.Contains(del))
            {
                del._callback();
            }
        }
    }
}
