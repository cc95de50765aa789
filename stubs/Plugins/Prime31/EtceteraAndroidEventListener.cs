// Stand-in for Prime31 Etcetera for Android: the component that would receive the plug-in's Java callbacks
using UnityEngine;

namespace Prime31
{
    public class EtceteraAndroidEventListener : MonoBehaviour
    {
    }
}
