using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Snaker
{
    /// <summary>
    /// An eyelid that closes and opens once through its frames on each Open, then calls back.
    /// </summary>
    public class AutoPlayAnim : MonoBehaviour
    {
        public Sprite[] frames;
        public float frameTime = 0.04f;

        public void Open(Action onFinish)
        {
            StartCoroutine(PlayFrames(onFinish));
        }

        private IEnumerator PlayFrames(Action onFinish)
        {
            Image image = GetComponent<Image>();
            foreach (Sprite frame in frames)
            {
                image.sprite = frame;
                yield return new WaitForSeconds(frameTime);
            }
            if (frames.Length > 0)
                image.sprite = frames[0];
            if (onFinish != null)
                onFinish();
        }
    }
}
