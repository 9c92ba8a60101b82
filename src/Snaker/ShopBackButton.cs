/*
 * Each frame, unless a MessageBox is open, Escape or Fire2 plays the OK sound and loads the Game
 * scene.
 */
using UnityEngine;

namespace Snaker
{
    public class ShopBackButton : MonoBehaviour
    {
        void Update()
        {
            if (MessageBox.instance != null)
                return;
            
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("Fire2"))
            {
                Singleton<AudioManager>.Instance.PlayOK();
                Singleton<GameManager>.Instance.LoadLevel("Game");
            }
        }
    }
}
