/*
 * Fades a protection bubble's particle systems in line with the bubble's scale, then fades them
 * out and destroys the bubble on request. OnEnable records each system's starting alpha, Update
 * scales it by size while the bubble is alive, and StartHide stops that and runs a timed fade
 * before calling back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Snaker
{
    public class ProtectionBall : GameObjectCacher
    {
        public ParticleSystem[] totalPs;

        bool isAlive;
        /// <summary>
        /// Starting alpha of each particle system, with room for three.
        /// </summary>
        float[] startEffectAlpha = new float[3];
        void OnEnable()
        {
            isAlive = true;
            for (int i = 0; i < totalPs.Length; i++)
            {
                startEffectAlpha[i] = totalPs[i].startColor.a;
            }
        }

        public void Init(Transform parentTrans)
        {
            transform.SetParent(parentTrans);
            transform.localScale = Vector3.one;
        }

        void Update()
        {
            if (isAlive)
            {
                for (int i = 0; i < totalPs.Length; i++)
                {
                    // Alpha follows the scale: 0.7 or less gives zero, 1 gives the full starting
                    // alpha, and 0.85 gives half.
                    totalPs[i].startColor = new Color(totalPs[i].startColor.r, totalPs[i].startColor.g, totalPs[i].startColor.b, Mathf.Lerp(0f, startEffectAlpha[i], Mathf.InverseLerp(0.7f, 1, transform.localScale.x)));
                }
            }
        }

        /// <summary>
        /// Stops the scale-driven alpha in Update, then fades from the current alpha to zero,
        /// destroys the bubble, and calls onFinish.
        /// </summary>
        public IEnumerator StartHide(float hideTime, System.Action onFinish)
        {
            isAlive = false;
            for (int i = 0; i < totalPs.Length; i++)
            {
                // The alpha is captured again here, so the fade starts from whatever value Update
                // last set.
                startEffectAlpha[i] = totalPs[i].startColor.a;
            }
            float time = 0;
            while (time < hideTime)
            {
                for (int i = 0; i < totalPs.Length; i++)
                {
                    // The fade runs over the whole hideTime.
                    totalPs[i].startColor = new Color(totalPs[i].startColor.r, totalPs[i].startColor.g, totalPs[i].startColor.b, Mathf.Lerp(startEffectAlpha[i], 0f, time / hideTime));
                }
                time += Time.deltaTime;
                yield return 0;
            }
            // The object is destroyed before onFinish runs, so the callback must not rely on it.
            Destroy(gameObject);
            if (onFinish != null)
            {
                onFinish();
            }
        }
    }
}
