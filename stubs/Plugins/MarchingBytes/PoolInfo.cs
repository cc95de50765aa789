// Stand-in for MarchingBytes EasyObjectPool: one named pool and the prefab it copies
using System;
using UnityEngine;

namespace MarchingBytes
{
    [Serializable]
    public class PoolInfo
    {
        public string poolName;
        public GameObject prefab;
    }
}
