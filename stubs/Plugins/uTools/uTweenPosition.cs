// Stand-in for uTools (uTween): tweens the local position
using UnityEngine;

namespace uTools
{
    public class uTweenPosition : uTween<Vector3>
    {
        protected override void OnUpdate(float factor)
        {
            transform.localPosition = from + (to - from) * factor;
        }

        public static uTweenPosition Begin(GameObject go, Vector3 from, Vector3 to, float duration = 1f, float delay = 0f)
        {
            return Begin<uTweenPosition>(go, from, to, duration, delay);
        }
    }
}
