/*
 * Holds one coin pack's tool id, coin count and price, and rewrites its coin and price labels from
 * those fields whenever the item is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CrossyRoad
{
    public class ShopItem : GameObjectCacher
    {
        // 游戏内该购买项的工具名
        public string toolId;

        // 该物品的数量
        public int count;

        // 该物品的价格（元）
        public int price;

        // 商品描述文字
        public Text countTxt;

        // 商品优惠描述文字
        public Text priceTxt;

        Vector3 normalScale = new Vector3(0.9f, 0.9f, 1);
        Vector3 selectScale = Vector3.one;

        void OnEnable()
        {
            // Edits to count or price show only on the next enable.
            countTxt.text = string.Format("{0}金币", count.ToString());
            priceTxt.text = string.Format("￥{0}", price.ToString());
        }
    }
}
