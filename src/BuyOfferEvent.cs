/// <summary>
/// An event with no data; raising it is the whole signal.
/// </summary>
public class BuyOfferEvent : IEvent
{
}
