/*
 * Pressing Escape or Fire2 sends ShowUIGroup "Menu" to groupUIManager, returning to the menu.
 */
using UnityEngine;

public class LevelUIManager : MonoBehaviour 
{
    public GameObject groupUIManager;
    

    void Update ()
    {
        if(Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("Fire2"))
        {
            groupUIManager.SendMessage("ShowUIGroup", "Menu");
        }
    }
}
