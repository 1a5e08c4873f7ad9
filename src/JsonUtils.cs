/*
 * Helpers for reading the Hashtable and ArrayList values that JSON.JsonDecode returns, as used by
 * the mail parsers.
 */
using System.Collections;
using System.Collections.Generic;

public static class JsonUtils
{
    /// <summary>
    /// Appends to the caller's list without clearing it; a missing key changes nothing. Each
    /// element goes through ToString before int.Parse.
    /// </summary>
    public static void ParseIntArray(Hashtable table, string key, List<int> result)
    {
        if (table.ContainsKey(key))
        {
            ArrayList items = table[key] as ArrayList;
            foreach (var item in items)
            {
                result.Add(int.Parse(item.ToString()));
            }
        }
    }

    public static void ParseStringArray(Hashtable table, string key, List<string> result)
    {
        if (table.ContainsKey(key))
        {
            ArrayList items = table[key] as ArrayList;
            foreach (var item in items)
            {
                result.Add(item.ToString());
            }
        }
    }

    public static int TryParseInt(Hashtable table, string key, int defaultVal)
    {
        // The default is used only when the key is absent; a present value that is not an integer
        // string makes int.Parse throw.
        return table.ContainsKey(key) ? int.Parse(table[key].ToString()) : defaultVal;
    }

    /// <summary>
    /// An array becomes a table keyed by integer index, so [a, b] gives {0: a, 1: b}; any other
    /// value gives null.
    /// </summary>
    public static Hashtable ForceGetHashtable(this object value)
    {
        if (value is Hashtable)
            return value as Hashtable;

        if (value is ArrayList)
        {
            Hashtable table = new Hashtable();
            ArrayList items = value as ArrayList;
            for (int i = 0; i < items.Count; i++)
                table.Add(i, items[i]);

            return table;
        }
        return null;
    }
}
