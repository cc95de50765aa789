/*
 * Holds one loaded particle prefab and reports through OnCompleted when it arrives; effect ID 0
 * completes at once with a null prefab.
 */
using System;
using UnityEngine;

// 預製物件插槽：讀取特效後由 OnCompleted 產生實體
public class PrefabSlot : MonoBehaviour
{
    public GameObject Prefab;
    public Action<PrefabSlot> OnCompleted;

    // 讀取粒子特效 (0 = 無特效)
    public void LoadParticle(int effectID)
    {
        if (effectID == 0)
        {
            SetPrefab(null);
            return;
        }
        // Effect 12 loads asset "12" from the particle directory path with "12" appended.
        App.Behaviour.StartCoroutine(PrefabManager.Instance.LoadPrefab(GlobalPath.DIR_UI_PARTICLE + effectID, effectID.ToString(), SetPrefab));
    }

    void SetPrefab(GameObject prefab)
    {
        Prefab = prefab;
        if (OnCompleted != null)
        {
            OnCompleted(this);
        }
    }
}
