/// <summary>
/// The pre-game boosters chosen for the level: specials on the board and extra moves or time.
/// </summary>
public class ActivatedBonuses
{
    public bool Jocker;
    public bool Cross;
    public bool Twist;
    public bool BonusResource;
}
