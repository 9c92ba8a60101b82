/*
 * Each time it is enabled, fills its two labels from the count and price fields, showing count as
 * a coin amount and price with a currency sign.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Snaker{
public class ShopItem : GameObjectCacher {
	public string toolId;
	public int count;
	public int price;

	public Text countTxt;
	public Text priceTxt;

	private Vector3 normalScale = new Vector3 (0.9f, 0.9f, 1f);
	private Vector3 selectScale = Vector3.one;

	void OnEnable () {
		countTxt.text = string.Format ("{0}金币", count.ToString ());
		priceTxt.text = string.Format ("￥{0}", price.ToString ());
	}
}
}
