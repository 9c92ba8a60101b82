using UnityEngine;

/// <summary>
/// Small shared helpers: strings kept in PlayerPrefs.
/// </summary>
public class SGTool
{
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
