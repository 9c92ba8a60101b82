/*
 * One leaderboard row that shows a name and score, drawn in red when the name equals the local
 * player snake's name.
 */
using UnityEngine;
using UnityEngine.UI;
using Snaker;

namespace Snaker
{
    public class HighBoardItem : MonoBehaviour
    {

        public Text nameTxt;

        public Text scoreTxt;

        /// <summary>
        /// Captured in Awake, before any ShowBoard call, so a row turned red can be restored when
        /// it later shows another entry.
        /// </summary>
        private Color initColor;

        private void Awake()
        {
            this.initColor = this.nameTxt.color;
        }

        public void ShowBoard(string _name, int _score)
        {
            this.nameTxt.text = _name;
            this.scoreTxt.text = _score.ToString();
            if (_name == PlayerSnaker.Instance.snakerName)
            {
                this.nameTxt.color = Color.red;
                this.scoreTxt.color = Color.red;
            }
            else
            {
                this.nameTxt.color = this.initColor;
                this.scoreTxt.color = this.initColor;
            }
        }
    }
}
