/// <summary>
/// Ids of level goal items (ItemMetadata.Id): the cells of LightUp levels and the items of Order
/// levels, each set numbered on its own.
/// </summary>
public static class ItemId
{
    public const int Jelly = 2;
    public const int JellyStar = 3;
    public const int Ice = 5;
    public const int Lock = 7;
    public const int Popcorn = 13;

    public const int RedCandy = 1;
    public const int BlueCandy = 2;
    public const int GreenCandy = 3;
    public const int PurpleCandy = 4;
    public const int YellowCandy = 5;
    public const int OrangeCandy = 6;
    public const int Twist = 7;
    public const int Bear = 8;
    public const int Jocker = 9;
    public const int TwistTwist = 10;
    public const int TwistBear = 11;
    public const int TwistJocker = 12;
    public const int BearBear = 13;
    public const int BearJocker = 14;
    public const int JockerJocker = 15;
}
