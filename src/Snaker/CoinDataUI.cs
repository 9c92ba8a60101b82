using UnityEngine;
using UnityEngine.UI;

namespace Snaker
{
    /// <summary>
    /// A coin label on the menu pages.
    /// </summary>
    public class CoinDataUI : MonoBehaviour
    {
        public Text coinTxt;

        void OnEnable()
        {
            UpdateCoin();
        }

        public void UpdateCoin()
        {
            coinTxt.text = GameData.GameCoin.ToString();
        }
    }
}
