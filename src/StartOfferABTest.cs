using System;

/// <summary>
/// The starter offer's variants: which pack it sells (see AppModel.StartOffer).
/// </summary>
public class StartOfferABTest : BaseABTest
{
    public static int ABIndex
    {
        get { return new StartOfferABTest().CaseIndex; }
    }

    /// <summary>
    /// How long the offer stays open after its first showing.
    /// </summary>
    public static TimeSpan OfferTime
    {
        get { return TimeSpan.FromDays(3); }
    }

    public override int VariantsCount
    {
        get { return 2; }
    }

    public override string Name
    {
        get { return "StartOfferABTest"; }
    }
}
