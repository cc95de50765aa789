// Stand-in for uTools (uTween): tweens the local rotation (Euler angles)
using UnityEngine;

namespace uTools
{
    public class uTweenRotation : uTween<Vector3>
    {
        protected override void OnUpdate(float factor)
        {
            transform.localEulerAngles = from + (to - from) * factor;
        }

        public static uTweenRotation Begin(GameObject go, Vector3 from, Vector3 to, float duration = 1f, float delay = 0f)
        {
            return Begin<uTweenRotation>(go, from, to, duration, delay);
        }
    }
}
