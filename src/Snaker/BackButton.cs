/*
 * Returns to the main menu with a back sound when Escape or the Fire2 button is pressed, unless a
 * message box is open.
 */
using UnityEngine;

namespace Snaker
{
    public class BackButton : MonoBehaviour
    {//返回上一级 主界面->选关界面（说明界面）/选关界面->回主界面
        void Update()
        {
            if (MessageBox.instance != null)
            {
                return;
            }
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("Fire2"))
            {
                Singleton<AudioManager>.Instance.PlayGoBack();
                Singleton<GameManager>.Instance.menuUIManager.LoadMainMenu();
            }
        }
    }
}
