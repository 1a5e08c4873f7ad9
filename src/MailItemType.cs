/// <summary>
/// What a mail item carries; the numbers are the server's.
/// </summary>
public enum MailItemType
{
    Life = 1,
    Award = 2,
    DailyBonus = 3
}
