/// <summary>
/// just a blocked cell
/// </summary>
public class BlockedCell : BaseBlockedCell
{
}
