/*
 * Logs through Unity's console, but any enumerable other than a string (which would yield its
 * characters) is first flattened. Its items' trimmed texts are joined by spaces, with null items
 * written as "null". Example: {1, null, " a "} gives "1 null a".
 */
using UnityEngine;

/// <summary>
/// Debug output; arrays are written out item by item.
/// </summary>
public class SGDebug
{
    public static void Log(object message)
    {
        System.Collections.IEnumerable items = message as System.Collections.IEnumerable;
        if (items != null && !(message is string))
        {
            System.Collections.Generic.List<string> texts = new System.Collections.Generic.List<string>();
            foreach (object item in items)
                texts.Add(item == null ? "null" : item.ToString().Trim());
            message = string.Join(" ", texts.ToArray());
        }
        Debug.Log(message);
    }
}
