/*
 * Switches menu screens by sending ShowUIGroup, AddUIGroup or HideAllUIGroup messages, with a
 * group name, to the components on its own GameObject. It also swaps the background sprite to
 * match the screen. The main background is used for the main menu, the shop background for both
 * shop screens, and the sub background elsewhere.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Snaker
{
    public class MenuUIManager : MonoBehaviour
    {
        public SpriteRenderer bgSR;

        public Sprite bgSprite;

        public Sprite subBgSprite;

        public Sprite shopBgSprite;

        public EventSystem eventSystem;

        public GameObject luckyBoxesObj;

        private void OnEnable()
        {
            AudioManager.Instance.PlayMenuMusic();
            // Everything is hidden on enable, so one of the Load methods has to run afterwards to
            // show a screen.
            this.SendMessage("HideAllUIGroup");
        }

        public void LoadMainMenu()
        {
            this.SendMessage("ShowUIGroup", "MainMenu");
            // The lucky box entry appears only while boxes remain.
            this.luckyBoxesObj.SetActive(GameData.BoxCount > 0);
            this.bgSR.sprite = this.bgSprite;
            // With no saved name, the nickname prompt is added on top of the main menu through
            // AddUIGroup rather than replacing it.
            if(string.IsNullOrEmpty(GameData.PlayerName))
            {
                this.SendMessage("AddUIGroup", "Nickname");
            }
        }

        public void LoadSelectLevel()
        {
            this.SendMessage("ShowUIGroup", "SelectLevel");
            this.bgSR.sprite = this.subBgSprite;

        }

        public void LoadChapter(int chapterIndex)
        {
            // The group name is "Chapter" plus the index; for example, 2 gives "Chapter2", so a
            // group with that name must exist.
            this.SendMessage("ShowUIGroup", "Chapter" + chapterIndex);
            this.bgSR.sprite = this.subBgSprite;
        }

        public void LoadSkin()
        {
            this.SendMessage("ShowUIGroup", "Skin");
            this.bgSR.sprite = this.subBgSprite;
        }

        public void LoadLuckyBoxes()
        {
            this.SendMessage("ShowUIGroup", "LuckyBoxes");
            this.bgSR.sprite = this.subBgSprite;
        }

        public void LoadHead()
        {
            this.SendMessage("ShowUIGroup", "Head");
            this.bgSR.sprite = this.subBgSprite;
        }

        public void LoadShop()
        {
            this.SendMessage("ShowUIGroup", "Shop");
            this.bgSR.sprite = this.shopBgSprite;
        }

        public void LoadShopFromGame()
        {
            this.SendMessage("ShowUIGroup", "ShopFromGame");
            this.bgSR.sprite = this.shopBgSprite;
        }
    }
}
