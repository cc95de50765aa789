/*
 * The explicit interface method lets ICInterface callers reach the hook, while subclasses see only
 * the protected virtual.
 */
using UnityEngine;

/// <summary>
/// 客戶端元件基礎；ICInterface.InitComplete 轉給子類別覆寫的 InitComplete。
/// </summary>
public abstract class IC : MonoBehaviour, ICInterface
{
    protected virtual void InitComplete()
    {
    }

    void ICInterface.InitComplete()
    {
        InitComplete();
    }
}
