/*
 * Carries the level's target list, where each Target pairs a TargetType with a value, and provides
 * mappings from candy colours and special candy views to target types.
 */
using System;
using System.Collections.Generic;

public class InitTargetsEvent : IEvent
{
    public List<Target> Targets { get; private set; }

    public InitTargetsEvent(List<Target> targets)
    {
        // The list reference is kept, not copied, so later changes made by the sender show here.
        Targets = targets;
    }
}

public struct Target
{
    #region Fields

    public TargetType Type;
    public int Value;

    #endregion

    #region Methods

    public Target(TargetType type, int value)
    {
        Type = type;
        Value = value;
    }

    #endregion
}

public static class TartesHelper
{
    #region Methods

    public static TargetType TargetTypeFromColor(CandyColors color)
    {
        switch (color)
        {
            case CandyColors.Red:       return TargetType.RedCandy;
            case CandyColors.Green:     return TargetType.GreenCandy;
            case CandyColors.Blue:      return TargetType.BlueCandy;
            case CandyColors.Yellow:    return TargetType.YellowCandy;
            case CandyColors.Violet:    return TargetType.PurpleCandy;
            // Violet maps to PurpleCandy; Orange and any value not listed fall through to
            // OrangeCandy.
            default:
            case CandyColors.Orange:    return TargetType.OrangeCandy;
        }
    }

    public static TargetType TargetTypeFromCandyType(ICandyView candy)
    {
        if (candy is TwistCandyView)
            return TargetType.Twist;
        
        if (candy is CrossCandyView)
            return TargetType.Bear;
        
        // Any view that is neither twist nor cross, including null, counts as Jocker.
        return TargetType.Jocker;
    }

    #endregion
}
