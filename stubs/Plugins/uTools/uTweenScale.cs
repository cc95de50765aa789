// Stand-in for uTools (uTween): tweens the local scale
using UnityEngine;

namespace uTools
{
    public class uTweenScale : uTween<Vector3>
    {
        protected override void OnUpdate(float factor)
        {
            transform.localScale = from + (to - from) * factor;
        }

        public static uTweenScale Begin(GameObject go, Vector3 from, Vector3 to, float duration = 1f, float delay = 0f)
        {
            return Begin<uTweenScale>(go, from, to, duration, delay);
        }
    }
}
