/*
 * On each enable, replays the panel scale tween and shows the level computed from current
 * experience. It then spawns 20 random Success effects, 0.05 seconds apart.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Snaker
{
    public class UpgradeUIManager : MonoBehaviour
    {
        public TweenScale panelTs;
        public Text levelTxt;
        private int level;

        public void OnEnable()
        {
            panelTs.ResetToBeginning();
            panelTs.Play();

            level = GameData.GetLevelByExperience(GameData.Experience);

            levelTxt.text = level.ToString();
            StartCoroutine("PlayEffect");
        }

        private IEnumerator PlayEffect()
        {
            for (int i = 0; i < 20; i++)
            {
                // Picks a point in the middle half of the screen. z is the depth from the effect
                // camera for ScreenToWorldPoint, offset by the camera's local z. Random.Range(1,
                // 6) excludes 6, giving Success1 to Success5.
                Vector3 randomPos = new Vector3(Random.Range(Screen.width * 0.25f, Screen.width * 0.75f), Random.Range(Screen.height * 0.25f, Screen.height * 0.75f), Random.Range(-30f, 20f) - Singleton<EffectManager>.Instance.effectCamera.transform.localPosition.z);
                Singleton<EffectManager>.Instance.PlayEffect("Success" + Random.Range(1, 6), Singleton<EffectManager>.Instance.effectCamera.ScreenToWorldPoint(randomPos), true);
                yield return new WaitForSeconds(0.05f);
            }
        }
    }
}
