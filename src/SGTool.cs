using System.Collections;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Small shared helpers: strings kept in PlayerPrefs, and JSON text read into Hashtable,
/// ArrayList, strings, numbers (double) and bools.
/// </summary>
public class SGTool
{
    public static object jsonDecode(string json)
    {
        using (JsonDocument document = JsonDocument.Parse(json))
            return ToObject(document.RootElement);
    }

    private static object ToObject(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                Hashtable table = new Hashtable();
                foreach (JsonProperty property in element.EnumerateObject())
                    table[property.Name] = ToObject(property.Value);
                return table;
            case JsonValueKind.Array:
                ArrayList list = new ArrayList();
                foreach (JsonElement item in element.EnumerateArray())
                    list.Add(ToObject(item));
                return list;
            case JsonValueKind.String:
                return element.GetString();
            case JsonValueKind.Number:
                return element.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
        }
    }

    public static void saveStringDataToPrefs(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    /// <summary>
    /// Returns an empty string when nothing is stored under the key.
    /// </summary>
    public static string getStringDataFromPrefs(string key)
    {
        return PlayerPrefs.GetString(key, string.Empty);
    }
}
