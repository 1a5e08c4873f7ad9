/// <summary>
/// The view of a twist (a line-clearing special).
/// </summary>
public class TwistCandyView : BaseColoredCandyView
{
}
