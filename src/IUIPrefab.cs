using UnityEngine;

public interface IUIPrefab
{
    /// <summary>
    /// 1:local pos 2:local scale 3:Top Canvas
    /// </summary>
    void Attach(GameObject[] allObject);
}
