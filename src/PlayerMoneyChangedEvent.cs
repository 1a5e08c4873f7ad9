/*
 * Queues a money_changed record on construction and keeps the delta for listeners; -50 gives {
 * event_id:'money_changed' delta:'-50' }.
 */
using System.Collections.Generic;

public class PlayerMoneyChangedEvent : BaseSyncEvent
{
    #region Fields

    public int DeltaMoney;

    #endregion

    #region Methods

    public PlayerMoneyChangedEvent(int deltaMoney) : base(new KeyValuePair<string, string>("delta", deltaMoney.ToString()))
    {
        DeltaMoney = deltaMoney;
    }

    #endregion

    #region Methods: BaseSyncEvents

    public override string EventId
    {
        get { return "money_changed"; }
    }

    #endregion
}
