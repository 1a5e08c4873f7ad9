/// <summary>
/// The view of a jocker (the colour bomb).
/// </summary>
public class JockerCandyView : BaseCandyView
{
}
