/*
 * Reports a change to one target type; Delta defaults to -1 when not given.
 */
using System;

public class UpdateTargetsEvent : IEvent
{
    public TargetType Type { get; private set; }
    public int Delta = -1;

    public UpdateTargetsEvent(TargetType type, int delta = -1)
    {
        Type = type;
        Delta = delta;
    }
}
