/// <summary>
/// The board's and the map's behaviours: an AdvancedBehaviour under another name.
/// </summary>
public class AdvancedGameBehaviour : AdvancedBehaviour
{
}
