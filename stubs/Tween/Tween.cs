// Stand-in for the outside tween plug-in (TweenMain, TweenPos, TweenScale, TweenRot in namespace
// UnityEngine.UI): a tween plays while enabled, on unscaled time, from `from` to `to` over `duration`
// after `delay`; at the end it disables itself and raises onFinished.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class TweenMain : MonoBehaviour
    {
        public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
        public enum Style { Once, Loop, PingPong }
        public Method method = Method.Linear;
        public Style style = Style.Once;
        public float duration = 1f;
        public float delay;
        public UnityEvent onFinished = new UnityEvent();

        float factor;
        float direction = 1;
        bool started;
        float startTime;

        void OnEnable() { started = false; }

        void Update()
        {
            if (!started) { started = true; startTime = Time.unscaledTime + delay; }
            if (Time.unscaledTime < startTime - 1e-5f) return;
            factor += direction * (duration > 0 ? Time.unscaledDeltaTime / duration : 1);
            bool ended = factor >= 1 || factor <= 0;
            if (ended && style == Style.Loop) { factor = direction > 0 ? factor - 1 : factor + 1; ended = false; }
            else if (ended && style == Style.PingPong) { factor = Mathf.Clamp01(factor); direction = -direction; ended = false; }
            factor = Mathf.Clamp01(factor);
            Sample(factor);
            if (ended)
            {
                enabled = false;
                onFinished.Invoke();
            }
        }

        void Sample(float f)
        {
            float v = f;
            switch (method)
            {
                case Method.EaseIn: v = 1 - Mathf.Cos(f * Mathf.PI / 2); break;
                case Method.EaseOut: v = Mathf.Sin(f * Mathf.PI / 2); break;
                case Method.EaseInOut: v = f * f * (3 - 2 * f); break;
            }
            OnUpdate(v);
        }
        protected abstract void OnUpdate(float value);

        /// <summary>Back to the start of the current direction, with the delay to wait again.</summary>
        public void ResetToBeginning()
        {
            factor = direction > 0 ? 0 : 1;
            started = false;
            Sample(factor);
        }
        public void Play() => PlayForward();
        public void Play(bool forward) { if (forward) PlayForward(); else PlayReverse(); }
        public void PlayForward() { direction = 1; enabled = true; }
        public void PlayReverse() { direction = -1; enabled = true; }
    }

    public class TweenPos : TweenMain
    {
        public Vector3 from, to;
        protected override void OnUpdate(float v) { transform.localPosition = Vector3.LerpUnclamped(from, to, v); }

        /// <summary>Moves the object from where it is to pos over duration seconds.</summary>
        public static TweenPos Tween(GameObject go, float duration, Vector3 pos)
        {
            TweenPos tp = go.GetComponent<TweenPos>() ?? go.AddComponent<TweenPos>();
            tp.from = go.transform.localPosition;
            tp.to = pos;
            tp.duration = duration;
            tp.delay = 0;
            tp.PlayForward();
            tp.ResetToBeginning();
            return tp;
        }
    }

    public class TweenScale : TweenMain
    {
        public Vector3 from = Vector3.one, to = Vector3.one;
        protected override void OnUpdate(float v) { transform.localScale = Vector3.LerpUnclamped(from, to, v); }
    }

    public class TweenRot : TweenMain
    {
        public Vector3 from, to;
        protected override void OnUpdate(float v) { transform.localEulerAngles = Vector3.LerpUnclamped(from, to, v); }
    }
}
