/*
 * Runs the pre-run offer panel for a starting shield and double experience. One frame after Start
 * it checks a saved free-start counter: when free, both boosts are granted at once and the save is
 * updated; otherwise both are offered as 50-coin buys. The Buy methods confirm, charge coins and
 * call the same Bought methods that grant the boost and lock its button in the active look.
 * StartGame hides the panel and advances the game state one frame later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace CrossyRoad
{
    public class StartBuyManager : MonoBehaviour
    {
        public Button buy1;
        public Button buy2;

        public Text shieldPrice;
        public Text doubleEXPPrice;
        public Image shieldImg;
        public Image doubleEXPImg;
        public Sprite freeBtnBg;
        public Sprite buyBtnBg;

        public GameObject lock1;
        public GameObject lock2;
        public GameObject free1;
        public GameObject free2;

        public GameObject shieldBuff;
        public GameObject doubleEXPBuff;
        bool freeStartBuy;

        // 免费价格和购买价格的文字颜色
        Color freeColor = new Color(0.05f, 0.32f, 0.145f, 1);
        Color buyColor = new Color(0.43f, 0.165f, 0.155f, 1);

        string freePrice = "祝福已开启";
        string buyPrice = "50金币购买";

        // Use this for initialization
        IEnumerator Start()
        {
            // A stored value of 0 or less means the free start is available.
            freeStartBuy = PlayerPrefsManager.CrossyRoadPrefs.LoadFreeStartBuy() <= 0;

            // Granting waits one frame, so other objects have run their Start first.
            yield return 0;

            InitStartBuy();
        }

        // 初始化开局购买
        void InitStartBuy()
        {
            if (freeStartBuy)
            {
                BoughtShield();
                BoughtDoubleEXP();
                PlayerPrefsManager.CrossyRoadPrefs.SaveFreeStartBuy();
            }
            else
            {
                free1.SetActive(false);
                free2.SetActive(false);

                shieldPrice.text = buyPrice;
                shieldPrice.color = buyColor;
                doubleEXPPrice.text = buyPrice;
                doubleEXPPrice.color = buyColor;

                buy1.interactable = true;
                buy2.interactable = true;

                (buy1.targetGraphic as Image).sprite = buyBtnBg;
                (buy2.targetGraphic as Image).sprite = buyBtnBg;

                // Boost icons stay gray until bought; the Bought methods restore the normal
                // material.
                MaterialManager.SetGrayMat(shieldImg);
                MaterialManager.SetGrayMat(doubleEXPImg);
            }
        }

        // 赠送开局护盾
        void BoughtShield()
        {
            // Applies the effect first, then switches the button to the non-interactable active
            // look so it can't be bought twice.
            Singleton<Player>.Instance.PlayerGetShield();

            lock1.SetActive(false);
            shieldPrice.text = freePrice;
            shieldPrice.color = freeColor;
            (buy1.targetGraphic as Image).sprite = freeBtnBg;
            MaterialManager.SetNormalMat(shieldImg);
            buy1.interactable = false;

            shieldBuff.SetActive(true);
        }

        // 赠送开局双倍经验
        void BoughtDoubleEXP()
        {
            // The double-experience boost is just this GameCtrl flag set to true.
            Singleton<GameCtrl>.Instance.boughtDoubleEXP = true;

            lock2.SetActive(false);
            doubleEXPPrice.text = freePrice;
            doubleEXPPrice.color = freeColor;
            (buy2.targetGraphic as Image).sprite = freeBtnBg;
            MaterialManager.SetNormalMat(doubleEXPImg);
            buy2.interactable = false;

            doubleEXPBuff.SetActive(true);
        }

        // 游戏内购买金币护盾
        public void BuyShield()
        {
            MessageBox.OpenMessageBox(transform.parent.parent, string.Format("确定花费{0}金币购买护盾吗？", string.Format("<color=#FF5C38FF>{0}</color>", 50)), 2,
                () =>
                {
                    // 金币不足
                    if (GameData.GameCoin < 50)
                    {
                        MessageBox.OpenMessageBox(transform.parent.parent, "金币不足，是否前往金币商店？", 2,
                            () => { Invoke("LoadShop", 0.2f); },
                            null, 100 * Vector3.up);
                    }
                    else
                    {
                        // Coins are deducted and the coin display refreshed before the shield is
                        // granted.
                        GameData.GameCoin -= 50;
                        Singleton<PlayerDataUI>.Instance.UpdateCoin();
                        BoughtShield();
                    }
                },
                null, 100 * Vector3.up);
        }

        // 游戏内购买双倍经验
        public void BuyDoubleEXP()
        {
            // Same flow as BuyShield, for double experience at the same 50-coin price.
            MessageBox.OpenMessageBox(transform.parent.parent, string.Format("确定花费{0}金币购买双倍经验吗？", string.Format("<color=#FF5C38FF>{0}</color>", 50)), 2,
                () =>
                {
                    // 金币不足
                    if (GameData.GameCoin < 50)
                    {
                        MessageBox.OpenMessageBox(transform.parent.parent, "金币不足，是否前往金币商店？", 2,
                            () => { Invoke("LoadShop", 0.2f); },
                            null, 100 * Vector3.up);
                    }
                    else
                    {
                        GameData.GameCoin -= 50;
                        Singleton<PlayerDataUI>.Instance.UpdateCoin();
                        BoughtDoubleEXP();
                    }
                },
                null, 100 * Vector3.up);
        }

        public void StartGame()
        {
            gameObject.SetActive(false);
            // The coroutine runs on GameCtrl because this GameObject was just deactivated, and an
            // inactive object cannot start coroutines.
            Singleton<GameCtrl>.Instance.StartCoroutine(YieldStartGame());
        }

        void LoadShop()
        {
            // Sets GameManager's static start scene and page, then reloads the active scene rather
            // than loading a shop scene directly.
            GameManager.startScene = "Home";
            GameManager.startPage = "ShopFromGame";
            UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        IEnumerator YieldStartGame()
        {
            // Waits one frame after the panel closes before moving to the next game state.
            yield return 0;
            Singleton<GameCtrl>.Instance.gameState.EnterToNextState();
        }
    }
}
