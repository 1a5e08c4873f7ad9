/*
 * Asks for the board's combinations and receives them as a list of index pairs through Callback.
 */
using System;
using System.Collections.Generic;

public class CheckCombinationsEvent : IEvent
{
    public Action<List<KeyValuePair<Index2D, Index2D>>> Callback;

    public CheckCombinationsEvent(Action<List<KeyValuePair<Index2D, Index2D>>> callback)
    {
        Callback = callback;
    }
}
