/// <summary>
/// BaseBlockedCell variant that adds no behaviour of its own.
/// </summary>
public class PopcornPecsCell : BaseBlockedCell
{
    public PopcornPecsCell()
    {}
}
