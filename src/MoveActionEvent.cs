/*
 * Carries the swiped candy's index and direction; ResultCallback, null unless given, receives the
 * move's bool result, so handlers must check it.
 */
using System;

public class MoveActionEvent : IEvent
{
    public Index2D MovedCandyIndex;
    public InputUtils.TouchDirection Direction;
    public Action<bool> ResultCallback;
    
    public MoveActionEvent(Index2D movedCandyIndex, InputUtils.TouchDirection direction, Action<bool> resultCallback = null)
    {
        MovedCandyIndex = movedCandyIndex;
        Direction = direction;
        ResultCallback = resultCallback;
    }
}
