/// <summary>
/// The Mixer booster: turns the ordinary candy the player picks into a twist of its colour.
/// </summary>
public static class ChangeCandyBooster
{
    /// <summary>
    /// False, with nothing changed, when the cell holds no ordinary candy or is locked.
    /// </summary>
    public static bool Apply(ICandyField field, Index2D index)
    {
        var candy = field.Candies.GetItem(index) as OrdynaryCandy;
        if (candy == null || field.Cells.GetItem(index).IsLockedForActions)
        {
            return false;
        }

        var twist = new TwistCandy(candy.Color, UnityEngine.Random.value > 0.5f ? Disposition.Vertical : Disposition.Horisontal);
        field.Candies.SetItem(index, twist);
        CommandsQueue.Instance.Push(new ChangeCandyBoosterCommand(index, twist));
        return true;
    }
}
