/// <summary>
/// blocked cell that has a color
/// </summary>
public class CrystalCell : BaseBlockedCell
{
    public CandyColors Color;
    public CrystalCell(CandyColors color)
    {
        Color = color;
    }
}
