// Stand-in for MarchingBytes EasyObjectPool: hands out copies of each pool's prefab and reuses the ones given back
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MarchingBytes
{
    public class EasyObjectPool : MonoBehaviour
    {
        // 場景中的物件池，LoopScrollRect 依 prefabPoolName 找到它
        internal static readonly List<EasyObjectPool> s_Pools = new List<EasyObjectPool>();

        public PoolInfo[] poolInfo;

        readonly Dictionary<GameObject, string> m_InUse = new Dictionary<GameObject, string>();
        readonly Dictionary<string, Stack<GameObject>> m_Free = new Dictionary<string, Stack<GameObject>>();

        internal static EasyObjectPool Find(string poolName)
        {
            return s_Pools.Find(p => p.poolInfo != null && Array.Exists(p.poolInfo, i => i.poolName == poolName));
        }

        void Awake()
        {
            s_Pools.Add(this);
        }

        void OnDestroy()
        {
            s_Pools.Remove(this);
        }

        /// <summary>
        /// Reuses the copy returned last, else makes a new one, so a pool grows without limit and
        /// nothing is made ahead; the library fills each pool to its set size when it wakes.
        /// </summary>
        public GameObject GetObjectFromPool(string poolName)
        {
            GameObject go;
            Stack<GameObject> free;
            if (m_Free.TryGetValue(poolName, out free) && free.Count > 0)
            {
                go = free.Pop();
            }
            else
            {
                PoolInfo info = Array.Find(poolInfo, i => i.poolName == poolName);
                if (info == null)
                {
                    Debug.LogError("Invalid pool name specified: " + poolName);
                    return null;
                }
                go = (GameObject)Instantiate(info.prefab);
            }
            m_InUse[go] = poolName;
            go.SetActive(true);
            return go;
        }

        public void ReturnObjectToPool(GameObject go)
        {
            string poolName;
            if (!m_InUse.TryGetValue(go, out poolName))
            {
                Debug.LogWarning("Specified object is not a pooled instance: " + go.name);
                return;
            }
            m_InUse.Remove(go);
            go.SetActive(false);
            go.transform.SetParent(transform, false);

            Stack<GameObject> free;
            if (!m_Free.TryGetValue(poolName, out free))
                m_Free[poolName] = free = new Stack<GameObject>();
            free.Push(go);
        }
    }
}
