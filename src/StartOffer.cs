using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AppModel
{
    /// <summary>
    /// The starter offer: one pack of awards sold once, for a time counted from its first showing.
    /// </summary>
    public static class StartOffer
    {
        private const string FirstOpenTimeKey = "StartOfferFirstOpenTime";
        private const string OfferBuyedKey = "StartOfferBuyed";

        /// <summary>
        /// Stored on the first read, so the offer's time runs from then.
        /// </summary>
        public static DateTime FirstOpenTime
        {
            get
            {
                if (!PlayerPrefs.HasKey(FirstOpenTimeKey))
                {
                    PlayerPrefs.SetString(FirstOpenTimeKey, DateTime.Now.ToString());
                    PlayerPrefs.Save();
                }
                return DateTime.Parse(PlayerPrefs.GetString(FirstOpenTimeKey));
            }
        }

        public static bool IsOfferShow
        {
            get { return PlayerPrefs.GetInt(OfferBuyedKey, 0) == 0; }
        }

        public static bool IsTimeOff
        {
            get { return DateTime.Now - FirstOpenTime > StartOfferABTest.OfferTime; }
        }

        /// <summary>
        /// The pack's awards, by the test's variant: variant 0 shows the bonuses, variant 1 the gold.
        /// They are marked JustNotify: the purchase applies them, the dialogs only show them.
        /// </summary>
        public static List<AwardMeta> GetOfferAwards()
        {
            var ids = StartOfferABTest.ABIndex == 0
                ? new[] { InventoryItems.MixerBonusId, InventoryItems.ManipulatorBonusId, InventoryItems.RandomizerBonusId, InventoryItems.BonusResourceBonusId }
                : new[] { "money", InventoryItems.BearBoosterId, InventoryItems.JockerBoosterId, InventoryItems.TwistBoosterId };
            return ids.Select(id => new AwardMeta(id, id == "money" ? 300 : 3, true)).ToList();
        }

        public static string GetOfferPackage()
        {
            return "start_offer" + StartOfferABTest.ABIndex;
        }

        public static void SetOfferBuyed()
        {
            PlayerPrefs.SetInt(OfferBuyedKey, 1);
            PlayerPrefs.Save();
        }
    }
}
