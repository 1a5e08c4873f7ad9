/// <summary>
/// Playable cell whose flags (spawn point, fruit basket, portal entrance, portal exit) are fixed at
/// construction. Portal partner indexes are set afterwards through InitPortalIn and InitPortalOut
/// and stay at the Index2D default until then. It is destructible only through a child that is
/// destructible.
/// </summary>
public class FreeCell : BaseContainerCell
{
    private readonly bool _isSpawnPoint;
    private readonly bool _isFruitsBasket;
    private readonly bool _isPortalIn;
    private readonly bool _isPortalOut;
    private Index2D _portalOutIndex;
    private Index2D _portalInIndex;

    public FreeCell(bool isSpawnPoint = false, bool isFruitsBasket = false, bool isPortalOut = false, bool isPortalIn = false)
    {
        _isSpawnPoint = isSpawnPoint;
        _isFruitsBasket = isFruitsBasket;
        _isPortalIn = isPortalIn;
        _isPortalOut = isPortalOut;
    }

    public FreeCell(CellMetadata meta)
    {
        _isSpawnPoint = meta.IsSpawnPoint;
        // The metadata's IsIngredientOut flag becomes the fruit-basket flag.
        _isFruitsBasket = meta.IsIngredientOut;
        _isPortalIn = meta.IsPortalIn;
        _isPortalOut = meta.IsPortalOut;
    }

    public void InitPortalIn(Index2D portalOutIndex)
    {
        _portalOutIndex = portalOutIndex;
    }

    public void InitPortalOut(Index2D portalInIndex)
    {
        _portalInIndex = portalInIndex;
    }

    public bool IsSpawnPoint
    {
        get { return _isSpawnPoint; }
    }

    public bool IsFruitsBasket
    {
        get { return _isFruitsBasket; }
    }

    public bool IsPortalIn
    {
        get { return _isPortalIn; }
    }

    public bool IsPortalOut
    {
        get { return _isPortalOut; }
    }

    public Index2D PortalOutIndex
    {
        get { return _portalOutIndex; }
    }

    public Index2D PortaInIndex
    {
        get { return _portalInIndex; }
    }

    public override bool IsDestructable
    {
        get { return base.GetChild != null && base.GetChild.IsDestructable; }
    }
}
