/*
 * Queues a boosters_count_changed record holding the booster name and signed delta and keeps both
 * values as fields; mixer with -1 gives { event_id:'boosters_count_changed' booster:'mixer'
 * delta:'-1' }.
 */
using System.Collections.Generic;

public class BoostersCountChangedEvent : BaseSyncEvent
{
    #region Fields

    /// <summary>
    /// Member names are sent verbatim through ToString, so renaming one changes the stored text.
    /// </summary>
    public enum Boosters
    {
        bonus_twist,
        bonus_bear,
        bonus_jocker,
        bonus_time,
        bonus_moves,
        mixer,
        manipulator,
        randomizer,
        moves,
        time
    }

    public Boosters BoosterType;
    public int DeltaEmount;

    #endregion

    #region Methods

    public BoostersCountChangedEvent(Boosters booster, int deltaEmount)
        : base(
            new KeyValuePair<string, string>("booster", booster.ToString()),
            new KeyValuePair<string, string>("delta", deltaEmount.ToString()))
    {
        BoosterType = booster;
        DeltaEmount = deltaEmount;
    }

    #endregion

    #region Methods: BaseSyncEvents

    public override string EventId { get { return "boosters_count_changed"; } }

    #endregion
}
