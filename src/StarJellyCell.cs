/// <summary>
/// Star jelly layer child with no overrides of its container base.
/// </summary>
public class StarJellyCell : BaseContainerCell 
{
    public StarJellyCell()
    { }
}
