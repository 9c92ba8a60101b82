/*
 * Loads the stacker level table from a JSON resource and reads fields of one level from it; Init
 * must run before any getter. Each getter looks up the key "Level" plus the index and returns one
 * field as text, except the spawn position, which is turned into a Vector2. Lists, sizes and
 * angles come back unparsed for the caller to split.
 */
using UnityEngine;
using System.Collections;

public class StackerData : MonoBehaviour
{

    public Hashtable levelTable;

    public void Init()
    {
        // A JSON root that is not an object leaves levelTable null, and every getter then throws.
        levelTable = SGTool.jsonDecode(SGResourceCache.getInstance.readToStringChinese("Json/json_StackerLevel")) as Hashtable;
    }

    public int GetLevelCount()
    {
        // Counts all top-level keys, so it equals the number of levels only if every key is a
        // level entry.
        return levelTable.Count;
    }

    // level index from 1 to n

    public Vector2 GetLevelSpawnPosByIndex(int levelIndex)
    {

        // Example: index 3 reads key "Level3"; a missing key gives null levelData and the next
        // line throws.
        Hashtable levelData = levelTable["Level" + levelIndex] as Hashtable;

        string spawnPos = levelData["SpawnPos"].ToString();

        return ZHZUtilities.ConvertStringToVector2(spawnPos);
    }

    public string GetLevelStackerByIndex(int levelIndex)
    {
        Hashtable levelData = levelTable["Level" + levelIndex] as Hashtable;

        // A missing field throws on ToString rather than returning null or empty.
        return levelData["StackerList"].ToString();
    }

    public string GetLevelStackerSizeByIndex(int levelIndex)
    {
        Hashtable levelData = levelTable["Level" + levelIndex] as Hashtable;

        return levelData["StackerSize"].ToString();
    }

    public string GetLevelStackerEulerByIndex(int levelIndex)
    {
        Hashtable levelData = levelTable["Level" + levelIndex] as Hashtable;

        return levelData["StackerEuler"].ToString();
    }

    public string GetLevelFixedStackerByIndex(int levelIndex)
    {
        Hashtable levelData = levelTable["Level" + levelIndex] as Hashtable;

        return levelData["FixedStackerList"].ToString();
    }

    public string GetLevelFixedStackerSizeByIndex(int levelIndex)
    {
        Hashtable levelData = levelTable["Level" + levelIndex] as Hashtable;

        return levelData["FixedStackerSize"].ToString();
    }

    public string GetLevelFixedStackerEulerByIndex(int levelIndex)
    {
        Hashtable levelData = levelTable["Level" + levelIndex] as Hashtable;

        return levelData["FixedStackerEuler"].ToString();
    }

    public string GetLevelFixedStackerPosByIndex(int levelIndex)
    {
        Hashtable levelData = levelTable["Level" + levelIndex] as Hashtable;

        return levelData["FixedStackerPos"].ToString();
    }

    public string GetLevelNameByIndex(int levelIndex)
    {
        Hashtable levelData = levelTable["Level" + levelIndex] as Hashtable;

        // Same lookup as the getters above, returning the level's display name.
        return levelData["LevelName"].ToString();
    }
}
