/*
 * Starts an SDK purchase for a chosen coin pack and reports the outcome in a message box; on
 * success the pack's coin count is added to GameData.GameCoin.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CrossyRoad
{
    public class ShopUIManager : MonoBehaviour
    {
        // 商铺UI父物体列表
        public ShopItem[] shopItems;

        int currentCount;

        // 购买成功的事件
        static System.Action paySuccessAction;
        // 购买失败的事件
        static System.Action payFailAction;
        // 取消支付事件
        static System.Action payCancelAction;

        // 点击第index个选项（选中就点击）
        public void Buy(int index)
        {
            // Kept in a field because the success callback takes no arguments and must read the
            // same item's count; a second Buy before the callback changes which pack is credited.
            currentCount = index;
            Singleton<AndroidSDKManager>.Instance.Buy(shopItems[currentCount].toolId, PaySuccess, PayFail, PayCancel);
        }

        void PaySuccess()
        {
            GameData.GameCoin += shopItems[currentCount].count;

            // This box is parented two levels up the hierarchy, as are the failure and cancel
            // boxes.
            MessageBox.OpenMessageBox(transform.parent.parent, string.Format("成功购买{0}金币！", shopItems[currentCount].count), 1,
                () =>
                {
                    return;
                }, null);
        }

        void PayFail()
        {
            MessageBox.OpenMessageBox(transform.parent.parent, "购买失败！", 1,
                () =>
                {
                    return;
                }, null);
        }

        void PayCancel()
        {
            MessageBox.OpenMessageBox(transform.parent.parent, "支付取消！", 1,
                () =>
                {
                    return;
                }, null);
        }
    }
}
