using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class DataSerializer
{
    public static string Serialize(Dictionary<string, object> data)
    {
        return JsonConvert.SerializeObject(data);
    }

    public static Dictionary<string, object> Deserialize(string str)
    {
        // Date parsing is off, so a string that looks like a date still reads back as a string.
        JsonReader reader = new JsonTextReader(new StringReader(str)) { DateParseHandling = DateParseHandling.None };
        return (Dictionary<string, object>)ToObject(JToken.ReadFrom(reader));
    }

    /// <summary>
    /// Turns the JSON tree back into the plain types DataContainer stores; whole numbers become int.
    /// </summary>
    private static object ToObject(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.Object:
                return ((JObject)token).Properties().ToDictionary(p => p.Name, p => ToObject(p.Value));
            case JTokenType.Array:
                return token.Select(ToObject).ToList();
            case JTokenType.Integer:
                return (int)token;
            default:
                return ((JValue)token).Value;
        }
    }
}
