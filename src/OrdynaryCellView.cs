/// <summary>
/// The background view of a free cell; a basket cell carries the "Basket" status sprite.
/// </summary>
public class OrdynaryCellView : BaseCellView
{
    public BasketView GetBasket()
    {
        var basket = transform.FindChild("Basket");
        return basket == null ? null : basket.GetComponent<BasketView>();
    }
}
