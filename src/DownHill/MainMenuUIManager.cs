/*
 * Whenever the menu is enabled, it hides the menu entries and replays the logo tween.
 * ShowMenuObjects later reveals the entries and focuses the second one, unless MessageBox.instance
 * is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DownHill
{
    public class MainMenuUIManager : MonoBehaviour
    {
        public GameObject[] menuObjects;

        public TweenPos logoTp;

        public EventSystem eventSystem;

        private void OnEnable()
        {
            foreach (var item in menuObjects)
            {
                item.SetActive(false);
            }

            logoTp.ResetToBeginning();
            logoTp.Play();
        }

        public void ShowMenuObjects()
        {
            foreach (var item in menuObjects)
            {
                item.SetActive(true);
            }

			if(MessageBox.instance == null)
            eventSystem.SetSelectedGameObject(menuObjects[1]);
        }
    }
}
