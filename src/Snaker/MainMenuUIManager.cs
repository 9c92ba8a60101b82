/*
 * Replays the main menu intro on every enable: the logo scale tween restarts and the snake tweens
 * play again from the positions saved at the first enable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Snaker
{
    public class MainMenuUIManager : MonoBehaviour
    {
        public TweenScale logoTS;

        public TweenPos[] snakerTs;

        /// <summary>
        /// False only on the first enable, when the start positions are saved; later enables
        /// restore those positions and rewind the tweens before playing.
        /// </summary>
        private bool reset;
        /// <summary>
        /// Three slots, one per snake tween, so snakerTs must not hold more than three.
        /// </summary>
        private Vector3[] initPos = new Vector3[3];

        private void OnEnable()
        {
            this.logoTS.ResetToBeginning();
            this.logoTS.Play();
            if(!reset)
            {
                for (int i = 0; i < snakerTs.Length; i++)
                {
                    this.initPos[i] = this.snakerTs[i].transform.localPosition;
                }
            }
            else
            {
                for(int i = 0; i < snakerTs.Length; i++)
                {
                    this.snakerTs[i].transform.localPosition = this.initPos[i];
                }
            }
            foreach (var st in this.snakerTs)
            {
                if(reset)
                {
                    st.ResetToBeginning();
                }
                st.Play();
            }
            this.reset = true;
        }
    }
}
