/// <summary>
/// The game server's answer about a store receipt.
/// </summary>
public enum PaymentsStatus
{
    Undefined,
    Success,
    Fail,
    Duplicate,
    Invalid
}
