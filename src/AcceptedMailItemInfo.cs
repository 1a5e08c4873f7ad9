/*
 * Holds what an accepted mail item grants: lifeCount, which defaults to 0, and the awards parsed
 * from an optional award object.
 */
using System.Collections.Generic;

public class AcceptedMailItemInfo
{
    public int LifeCount;
    public List<AwardMeta> Awards;

    public AcceptedMailItemInfo()
    {
    }

    public AcceptedMailItemInfo(object jsonObj)
    {
        var table = JsonUtils.ForceGetHashtable(jsonObj);
        LifeCount = JsonUtils.TryParseInt(table, "lifeCount", 0);
        // Awards stays null when the reply has no award key.
        if (table.ContainsKey("award"))
        {
            var awardTable = JsonUtils.ForceGetHashtable(table["award"]);
            Awards = AwardMeta.ParseFromJson(awardTable);
        }
    }
}
