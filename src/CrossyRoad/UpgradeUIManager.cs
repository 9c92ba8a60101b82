/*
 * Plays the level-up panel: each enable replays its scale tween, shows the level computed from
 * experience, and fires a burst of random success effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CrossyRoad
{
    public class UpgradeUIManager : MonoBehaviour
    {
        // 升级界面动画相关
        public TweenScale panelTs;
        public Text levelTxt;
        int level;

        // 此脚本不是单例模式，因为不挂载在canvas里，而是挂载在canvas下UpgradeUI的物体，返回时会销毁，不好用单例模式

        public void OnEnable()
        {
            panelTs.ResetToBeginning();
            panelTs.Play();
            level = GameData.GetLevelByExperience(GameData.Experience);
            levelTxt.text = level.ToString();
            StartCoroutine("PlayEffect");
        }

        IEnumerator PlayEffect()
        {
            // Twenty effects 0.05 s apart in scaled time, about one second in all, each at a
            // random point in the middle half of the screen.
            for (int i = 0; i < 20; i++)
            {
                Vector3 randomPos = new Vector3(Random.Range(Screen.width * 0.25f, Screen.width * 0.75f),
                    Random.Range(Screen.height * 0.25f, Screen.height * 0.75f),
                    Random.Range(-30f, 20f) - Singleton<EffectManager>.Instance.effectCamera.transform.localPosition.z);

                // Random.Range with ints excludes the upper bound, so names run from Success1 to
                // Success5.
                Singleton<EffectManager>.Instance.PlayEffect("Success" + Random.Range(1, 6),
                    Singleton<EffectManager>.Instance.effectCamera.ScreenToWorldPoint(randomPos), true);

                yield return new WaitForSeconds(0.05f);
            }
        }
    }
}
