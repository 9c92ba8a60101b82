/*
 * Starts store purchases through AndroidSDKManager and applies what was bought when the payment
 * callback reports success. Buy and BuyPackage record the chosen item in currentCount before
 * charging, and the success callbacks read it back, so each result applies to the latest request.
 * Coin items add shopItems[n].count. Packages add coins, fill GameData.rewardSnakerList with one
 * or three random skins, and add strength or days of unlimited strength. After the message box is
 * confirmed, they open the ShopPackage group that shows the rewards. Failure and cancel only show
 * a message.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Snaker;

namespace Snaker
{
    public class ShopUIManager : MonoBehaviour
    {
        public ShopItem[] shopItems;
        int currentCount;
        public Color[] lightColors;
        public Image[] lightSprites;
        public CoinDataUI coinDataUI;
        public StrengthDataUI strengthDataUI;

        public void Buy(int index)
        {
            currentCount = index;
            Singleton<AndroidSDKManager>.Instance.Buy(shopItems[currentCount].toolId, PaySuccess, PayFail, PayCancel);
        }

        public void BuyPackage(int index)
        {
            // Package numbers 1 to 3 become 5 to 7, the cases PackagePaySuccess checks. Any other
            // index sets currentCount but starts no purchase.
            currentCount = 4 + index;
            switch (index)
            {
                case 1:
                    Singleton<AndroidSDKManager>.Instance.Buy("TOOL6", PackagePaySuccess, PayFail, PayCancel);
                    break;
                case 2:
                    Singleton<AndroidSDKManager>.Instance.Buy("TOOL7", PackagePaySuccess, PayFail, PayCancel);
                    break;
                case 3:
                    Singleton<AndroidSDKManager>.Instance.Buy("TOOL8", PackagePaySuccess, PayFail, PayCancel);
                    break;
            }
        }

        void PaySuccess()
        {
            GameData.GameCoin += shopItems[currentCount].count;
            // The coin display is refreshed only when the message box callback runs.
            MessageBox.OpenMessageBox(transform.parent.parent, string.Format("成功购买{0}金币！", shopItems[currentCount].count), 1, () =>
            {
                coinDataUI.UpdateCoin();
            }, null);
        }

        void PackagePaySuccess()
        {
            switch (currentCount)
            {
                case 5:
                    GameData.GameCoin += 50;
                    // A new list holding one quality-3 skin, which ShopPackageUIManager later
                    // shows, credits and clears.
                    GameData.rewardSnakerList = new List<SnakerData>();
                    GameData.rewardSnakerList.Add(GameData.RandomSnaker(3));
                    GameData.Strength += 5;
                    MessageBox.OpenMessageBox(transform.parent.parent, "您已获得50金币和1个紫色皮肤+5点体力", 1,()=>{
						Singleton<GameManager>.Instance.menuUIManager.SendMessage("AddUIGroup", "ShopPackage");
						coinDataUI.UpdateCoin();
						strengthDataUI.UpdateStrength();
					}, null);
                    break;
                case 6:
                    GameData.GameCoin += 500;
                    GameData.rewardSnakerList = new List<SnakerData>();
                    GameData.rewardSnakerList.Add(GameData.RandomSnaker(4));
                    // EndlessTimeLimit is kept as a date string: it is parsed, moved one day later
                    // and written back as a string.
                    GameData.EndlessTimeLimit = System.DateTime.Parse(GameData.EndlessTimeLimit).AddDays(1).ToString();
                    MessageBox.OpenMessageBox(transform.parent.parent, "您已获得500金币和1个橙色皮肤+无限体力(1天)", 1,()=>{
						Singleton<GameManager>.Instance.menuUIManager.SendMessage("AddUIGroup", "ShopPackage");
						coinDataUI.UpdateCoin();
						strengthDataUI.UpdateStrength();
					}, null);
                    break;
                case 7:
                    GameData.GameCoin += 1500;
                    GameData.rewardSnakerList = new List<SnakerData>();
                    // Three quality-4 skins, the count that ShopPackageUIManager's multi-reward
                    // layout expects.
                    for (int i = 0; i < 3; ++i)
                    {
                        GameData.rewardSnakerList.Add(GameData.RandomSnaker(4));
                    }
                    GameData.EndlessTimeLimit = System.DateTime.Parse(GameData.EndlessTimeLimit).AddDays(2).ToString();
                    MessageBox.OpenMessageBox(transform.parent.parent, "您已获得1500金币和3个橙色皮肤+无限体力(2天)", 1,()=>{
						Singleton<GameManager>.Instance.menuUIManager.SendMessage("AddUIGroup", "ShopPackage");
						coinDataUI.UpdateCoin();
						strengthDataUI.UpdateStrength();
					}, null);
                    break;
            }
        }

        void PayFail()
        {
            MessageBox.OpenMessageBox(transform.parent.parent, "购买失败！", 1, () => { }, null);
        }
        void PayCancel()
        {
            MessageBox.OpenMessageBox(transform.parent.parent, "支付取消！", 1, () => { }, null);
        }

        void OnDisable()
        {
        }
    }
}
