// Stand-in for the JSON decoder the game's requests call (JSON.JsonDecode), handing on to Newtonsoft.Json.
using System.Collections;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// Decodes JSON text into Hashtable (objects), ArrayList (arrays), string, double (every number),
/// bool and null; answers null when the text is not JSON.
/// </summary>
public static class JSON
{
    public static object JsonDecode(string json)
    {
        if (json == null)
        {
            return null;
        }
        try
        {
            using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
            {
                var token = JToken.ReadFrom(reader);
                if (reader.Read())
                {
                    return null;
                }
                return Convert(token);
            }
        }
        catch (JsonException)
        {
            return null;
        }
    }

    private static object Convert(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.Object:
                var table = new Hashtable();
                foreach (var property in (JObject)token)
                {
                    table[property.Key] = Convert(property.Value);
                }
                return table;
            case JTokenType.Array:
                var list = new ArrayList();
                foreach (var item in (JArray)token)
                {
                    list.Add(Convert(item));
                }
                return list;
            case JTokenType.Integer:
            case JTokenType.Float:
                return (double)token;
            case JTokenType.Boolean:
                return (bool)token;
            case JTokenType.Null:
                return null;
            default:
                return (string)token;
        }
    }
}
