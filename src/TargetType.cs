/// <summary>
/// What a level's goal counts; order goals are the types from RedCandy onward. Fruit1 and Fruit2
/// are Blackberry and Watermelon.
/// </summary>
public enum TargetType
{
    Score,
    Time,
    Turn,
    Blackberry,
    Watermelon,
    Jelly,
    JellyStars,
    Locks,
    Ice,
    Popcorn,
    RedCandy,
    BlueCandy,
    GreenCandy,
    PurpleCandy,
    YellowCandy,
    OrangeCandy,
    Twist,
    Bear,
    Jocker,
    TwistTwist,
    TwistBear,
    TwistJocker,
    BearBear,
    BearJocker,
    JockerJocker,
    Fruit1 = Blackberry,
    Fruit2 = Watermelon
}
