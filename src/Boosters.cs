/// <summary>
/// The in-game boosters; the last chance's BonusMoves and BonusTime are Moves and Time.
/// </summary>
public enum Boosters
{
    Mixer,
    Manipulator,
    Retake,
    Moves,
    Time,
    BonusMoves = Moves,
    BonusTime = Time
}
