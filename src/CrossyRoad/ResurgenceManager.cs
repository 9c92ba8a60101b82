/*
 * Runs the revive panel: each revive is free, costs 20 coins, or goes through the Android SDK
 * purchase, chosen by a static count of revives so far. UpdatePriceText keeps the label and
 * confirm text in step with that count, and BuyResurgence picks the payment path from the same
 * count. Every path ends in ApplyResurgence, which hides the panel, resumes play and advances the
 * count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CrossyRoad
{
    public class ResurgenceManager : MonoBehaviour
    {

        public GameObject firstSelected;

        // 现在复活的次数（静态变量）
        static int ResurgenceCount = 0;

        public Text priceTxt;

        string dialogueString = string.Empty;

        // Use this for initialization
        IEnumerator Start()
        {
            UpdatePriceText();
            // Waits one frame so the selection is made after this frame's Start calls have run.
            yield return 0;
            EventSystem.current.SetSelectedGameObject(firstSelected);
        }

        public void BuyResurgence()
        {
            // Count 0 is free, odd counts pay 20 coins, and even non-zero counts use the SDK, so
            // counts 1, 2, 3 give coins, SDK, coins.
            if (ResurgenceCount == 0)
            {
                ApplyResurgence();
            }
            else if (ResurgenceCount % 2 == 1)
            {
                MessageBox.OpenMessageBox(transform, dialogueString, 2,
                    () =>
                    {
                        if (GameData.GameCoin < 20)
                        {
                            MessageBox.OpenMessageBox(transform.parent, "金币不足", 1, null, null);
                        }
                        else
                        {
                            GameData.GameCoin -= 20;
                            Singleton<PlayerDataUI>.Instance.UpdateCoin();
                            ApplyResurgence();
                        }
                    }, null, Vector3.zero);
            }
            else
            {
                // ApplyResurgence runs only as the success callback; failure and cancel pass null.
                Singleton<AndroidSDKManager>.Instance.Buy("TOOL9", ApplyResurgence, null, null);
            }
        }

        public void ApplyResurgence()
        {
            gameObject.SetActive(false);
            
            // 将游戏状态修改为游戏中
            Singleton<GameCtrl>.Instance.gameState.CurState = PublicDefinitions.GameStateClass.GameState.GAMING;

            // 使角色开始移动
            Singleton<Player>.Instance.PlayerResurgence();

            // Incremented after the revive so the refreshed label shows the price of the next one.
            ResurgenceCount++;
            UpdatePriceText();
        }

        public void UpdatePriceText()
        {
            if (ResurgenceCount == 0)
            {
                priceTxt.text = "免费复活";
                dialogueString = string.Empty;
            }
            else if (ResurgenceCount % 2 == 1)
            {
                priceTxt.text = "花费20金币复活";
                dialogueString = string.Format("确定花费{0}金币复活吗？", string.Format("<color=#FF5C38FF>{0}</color>", 20));
            }
            else
            {
                priceTxt.text = "花费1元复活";
                dialogueString = string.Format("确定花费{0}元复活吗？", string.Format("<color=#FF5C38FF>{0}</color>", 1));
            }

        }

    }
}
