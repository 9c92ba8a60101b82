/*
 * Each frame, unless a message box is open, Escape or the Fire2 button plays the back sound and
 * loads the Game level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CrossyRoad
{
    public class ShopBackButton : MonoBehaviour
    {
        // Update is called once per frame
        void Update()
        {
            if (MessageBox.instance != null)
                return;

            if ((Input.GetKeyDown(KeyCode.Escape)) || (Input.GetButtonDown("Fire2")))
            {
                // 播放返回音
                Singleton<AudioManager>.Instance.PlayGoBack();

                Singleton<GameManager>.Instance.LoadLevel("Game");
            }
        }
    }
}
