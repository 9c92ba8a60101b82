/*
 * Watches the frame rate early in a match. If it is low, it sets
 * GameController.enableOptimization, calls ReduceFood(50) on the item spawner and disables itself.
 * It takes one sample per elapsed second of smoothed time. Each check that passes widens the
 * window by 5 seconds, up to 120.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Snaker
{
    public class FPSDisplay : MonoBehaviour
    {
        public Text mFPSText;
        private float deltaTime = 0.0f;
        private bool startCountFPS = false;
        private int currentCountTime = 0;
        private float startCountTime;
        private int lastSec;
        public float totalFPSCount;
        public int fpsCount;
        private int countFPSTimes = 5;

        void OnEnable()
        {
            currentCountTime = 0;
            StartCountFPS();
        }

        void StartCountFPS()
        {
            lastSec = 0;
            startCountTime = 0;
            totalFPSCount = 0;
            currentCountTime++;
            fpsCount = 0;
        }

        void Update()
        {
            if (lastSec >= countFPSTimes)
            {
                float avgFPS = totalFPSCount / fpsCount;
                // Low means an average under 10, or under 18 once at least 30 samples exist; for
                // example, 20 samples averaging 15 still pass.
                if (avgFPS < 10 || (avgFPS < 18 && fpsCount >= 30))
                {
                    GameController.enableOptimization = true;
                    Singleton<GameController>.Instance.itemSpawner.ReduceFood(50);
                    this.enabled = false;
                }
                else if (countFPSTimes < 120)
                {
                    countFPSTimes += 5;
                }
            }

            if (Time.timeScale == 1)
            {
                // Moves the smoothed frame time 10% toward the latest one: 0.02 and a 0.04 frame
                // give 0.022.
                deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
                startCountTime += deltaTime;
                float fps = 1.0f / deltaTime;
                if ((int)startCountTime > lastSec)
                {
                    lastSec = (int)startCountTime;
                    totalFPSCount += fps;
                    fpsCount++;
                    mFPSText.text = (totalFPSCount / fpsCount).ToString();
                }
            }
        }
    }
}
