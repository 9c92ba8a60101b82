using UnityEngine;

/// <summary>
/// Reads text resources (UTF-8, so Chinese text comes through).
/// </summary>
public class SGResourceCache
{
    private static SGResourceCache instance;
    public static SGResourceCache getInstance
    {
        get
        {
            if (instance == null)
                instance = new SGResourceCache();
            return instance;
        }
    }

    public string readToStringChinese(string resourcePath)
    {
        TextAsset text = Resources.Load<TextAsset>(resourcePath);
        return System.Text.Encoding.UTF8.GetString(text.bytes);
    }
}
