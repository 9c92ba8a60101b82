using System.Globalization;
using UnityEngine;

/// <summary>
/// Conversions for level data.
/// </summary>
public class ZHZUtilities
{
    /// <summary>
    /// "x,y" (brackets and spaces allowed) to a Vector2, e.g. "(1.5, -2)".
    /// </summary>
    public static Vector2 ConvertStringToVector2(string text)
    {
        string[] parts = text.Trim('(', ')', ' ').Split(',');
        return new Vector2(float.Parse(parts[0].Trim(), CultureInfo.InvariantCulture), float.Parse(parts[1].Trim(), CultureInfo.InvariantCulture));
    }
}
