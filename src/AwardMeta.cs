using System.Collections;
using System.Collections.Generic;

/// <summary>
/// An award: an item id ("money", "lifes", a booster...) and its count. JustNotify marks an award
/// that is only shown, since it was applied already.
/// </summary>
public class AwardMeta
{
    public AwardMeta(string id, int count, bool justNotify = false)
    {
        Id = id;
        Count = count;
        JustNotify = justNotify;
    }

    public string Id { get; private set; }

    public int Count { get; private set; }

    public bool JustNotify { get; set; }

    /// <summary>
    /// One award for each key of the table: the item id and its count.
    /// </summary>
    public static List<AwardMeta> ParseFromJson(Hashtable table)
    {
        var awards = new List<AwardMeta>();
        foreach (DictionaryEntry entry in table)
        {
            awards.Add(new AwardMeta(entry.Key.ToString(), int.Parse(entry.Value.ToString())));
        }
        return awards;
    }

    /// <summary>
    /// The award as JSON, which ParseFromJson reads back; a notify-only award adds "justNotify".
    /// </summary>
    public override string ToString()
    {
        return "{\"" + Id + "\":" + Count + (JustNotify ? ",\"justNotify\":1}" : "}");
    }
}
