using UnityEngine;

// 背景音樂播放元件
public class AudioPlay : MonoBehaviour
{
}
