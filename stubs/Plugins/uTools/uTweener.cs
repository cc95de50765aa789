// Stand-in for uTools (uTween): base of the tweens; moves from `from` to `to` over the engine's frames and raises onFinished
using System;
using UnityEngine;
using UnityEngine.Events;

namespace uTools
{
    public abstract class uTweener : MonoBehaviour
    {
        public enum Style
        {
            Once,
            PingPong,
        }

        public EaseType method = EaseType.linear;
        public Style style = Style.Once;
        public float delay = 0f;
        public float duration = 1f;
        public UnityEvent onFinished = new UnityEvent();

        float mElapsed;

        // factor 0 為起點、1 為終點
        protected abstract void OnUpdate(float factor);

        void Update()
        {
            mElapsed += Time.deltaTime;
            float time = mElapsed - delay;
            if (time < 0f)
                return;

            float factor = duration > 0f ? time / duration : 1f;
            if (style == Style.PingPong)
            {
                factor %= 2f;
                Sample(factor > 1f ? 2f - factor : factor);
            }
            else if (factor < 1f)
            {
                Sample(factor);
            }
            else
            {
                Sample(1f);
                enabled = false;
                onFinished.Invoke();
            }
        }

        void Sample(float factor)
        {
            // Only these two eases are applied here; any other method stays linear, unlike uTools.
            switch (method)
            {
                case EaseType.easeInOutSine:
                    factor = -0.5f * ((float)Math.Cos(Math.PI * factor) - 1f);
                    break;
                case EaseType.easeInOutExpo:
                    if (factor > 0f && factor < 1f)
                        factor = factor < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * factor - 10) : 1f - 0.5f * (float)Math.Pow(2, 10 - 20 * factor);
                    break;
            }
            OnUpdate(factor);
        }

        public void Play()
        {
            enabled = true;
        }

        public void PlayForward()
        {
            enabled = true;
        }

        public void ResetToBeginning()
        {
            mElapsed = 0f;
            Sample(0f);
        }

        public void SetOnFinished(UnityEvent finishedEvent)
        {
            onFinished = finishedEvent;
        }
    }
}
