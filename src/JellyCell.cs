/// <summary>
/// Jelly layer child that overrides no behaviour of its container base.
/// </summary>
public class JellyCell : BaseContainerCell 
{
    public JellyCell()
    { }
}
