/*
 * Carries a request to apply a booster, with TargetIndex left null when no cell is given, and
 * reports the bool outcome through Callback.
 */
using System;

public class ApplyBoosterEvent : IEvent
{
    public Boosters Booster;
    public Action<bool> Callback;
    public Index2D? TargetIndex;
    public bool IsFreeFromAd;

    public ApplyBoosterEvent(Boosters booster,
                             Action<bool> callback,
                             Index2D? targetIndex = null,
                             bool isFreeFromAd = false)
    {
        Booster = booster;
        Callback = callback;
        TargetIndex = targetIndex;
        IsFreeFromAd = isFreeFromAd;
    }
}
