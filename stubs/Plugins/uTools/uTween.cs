// Stand-in for uTools (uTween): a tween of a value of type T, and the Begin that starts one on a GameObject
using UnityEngine;

namespace uTools
{
    public abstract class uTween<T> : uTweener
    {
        public T from;
        public T to;

        protected static U Begin<U>(GameObject go, T from, T to, float duration, float delay) where U : uTween<T>
        {
            U comp = go.GetComponent<U>();
            if (comp == null)
                comp = go.AddComponent<U>();
            comp.from = from;
            comp.to = to;
            comp.duration = duration;
            comp.delay = delay;
            comp.ResetToBeginning();
            comp.enabled = true;
            return comp;
        }
    }
}
