using UnityEngine;

/// <summary>
/// The ball puzzle's root: it switches between the "Home" and "Game" groups and holds the level
/// chosen and the page the home opens on ("Menu" or "Level").
/// </summary>
public class BallGameManager : Singleton<BallGameManager>
{
    public int currentLevel = 1;
    public string firstShowPage = "Menu";

    void Awake()
    {
        SendMessage("HideAllUIGroup");
    }

    void Start()
    {
        LoadLevel("Home");
    }

    public void LoadLevel(string key)
    {
        SendMessage("ShowUIGroup", key);
    }
}
