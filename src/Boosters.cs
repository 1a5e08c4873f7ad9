/// <summary>
/// The in-game boosters, in the order of the booster buttons (PartBooster casts the button's
/// index); the last chance's BonusMoves and BonusTime are Moves and Time.
/// </summary>
public enum Boosters
{
    Mixer,
    Manipulator,
    Retake,
    Time,
    Moves,
    BonusMoves = Moves,
    BonusTime = Time
}
