/// <summary>
/// String ids for the four bonuses and five boosters, plus arrays grouping each kind for code that
/// walks all of them. The numeric suffixes do not follow array order; for example, the mixer is
/// bonus2 but is listed first.
/// </summary>
public static class InventoryItems {
	#region bonus id
    public const string MixerBonusId = "bonus2";
    public const string ManipulatorBonusId = "bonus1";
    public const string RandomizerBonusId = "bonus3";
    public const string BonusResourceBonusId = "bonus4";
	#endregion

	#region booster id
	public const string BearBoosterId = "booster3";
	public const string TwistBoosterId = "booster7";
	public const string JockerBoosterId = "booster4";
	public const string BonusTimeBoosterId = "booster5";
	public const string BonusMovesBoosterId = "booster1";
	#endregion

	public static string[] AllBoosters = {
		BearBoosterId, TwistBoosterId, JockerBoosterId,
		BonusTimeBoosterId, BonusMovesBoosterId
	};

	public static string[] AllBonuses = { 
        InventoryItems.MixerBonusId,
        InventoryItems.ManipulatorBonusId,
        InventoryItems.RandomizerBonusId, 
        InventoryItems.BonusResourceBonusId 
    };
}
