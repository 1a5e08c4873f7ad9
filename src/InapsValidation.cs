using System;

/// <summary>
/// Asks the game server whether a store receipt is a real payment.
/// </summary>
public static class InapsValidation
{
    /// <summary>
    /// Only a "success" answer validates the purchase; a failed, duplicate, invalid or unknown
    /// answer, or no answer, does not.
    /// </summary>
    public static void ValidatePurchase(string productId, string receipt, Action<bool> onValidated)
    {
        new CheckPaymentIosRequest(receipt,
            status => onValidated(status == PaymentsStatus.Success),
            () => onValidated(false)).Execute();
    }
}
