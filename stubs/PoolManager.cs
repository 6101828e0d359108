// Replacement for the PathologicalGames PoolManager plug-in: named pools that the scene creates,
// which re-use despawned instances of a Resources prefab before instantiating new ones.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    /// <summary>A pool, registered under its GameObject's name.</summary>
    public class SpawnPool : MonoBehaviour
    {
        readonly Dictionary<Transform, string> m_Prefabs = new Dictionary<Transform, string>();
        readonly List<Transform> m_Despawned = new List<Transform>();

        void Awake() => PoolManager.Pools[name] = this;

        void OnDestroy()
        {
            if (PoolManager.Pools.TryGetValue(name, out var pool) && ReferenceEquals(pool, this))
                PoolManager.Pools.Remove(name);
        }

        public Transform Spawn(string prefabName)
        {
            var instance = m_Despawned.Find(t => t != null && m_Prefabs.TryGetValue(t, out var p) && p == prefabName);
            if (instance != null)
            {
                m_Despawned.Remove(instance);
                instance.gameObject.SetActive(true);
                return instance;
            }
            instance = Instantiate(Resources.Load<GameObject>(prefabName), transform).transform;
            m_Prefabs[instance] = prefabName;
            return instance;
        }

        public void Despawn(Transform instance)
        {
            instance.gameObject.SetActive(false);
            if (!m_Despawned.Contains(instance))
                m_Despawned.Add(instance);
        }
    }
}
