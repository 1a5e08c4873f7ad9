/// <summary>
/// The coin packs sold in the store, in the order of the money meta's payments.
/// </summary>
public enum MoneySet
{
    coins1,
    coins2,
    coins3,
    coins4
}
