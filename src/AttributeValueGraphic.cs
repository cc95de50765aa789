using UnityEngine;

/// <summary>
/// 屬性雷達圖，五個頂點的比例
/// </summary>
public class AttributeValueGraphic : MonoBehaviour
{
    public float[] values = new float[5];
}
