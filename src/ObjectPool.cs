using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools instances per prefab: Spawn reuses an inactive instance or instantiates one, Recycle
/// deactivates an instance and hands it back to its prefab's pool.
/// </summary>
public static class ObjectPool
{
    static readonly Dictionary<GameObject, List<GameObject>> _pools = new Dictionary<GameObject, List<GameObject>>();
    static readonly Dictionary<GameObject, GameObject> _prefabOf = new Dictionary<GameObject, GameObject>();

    public static GameObject Spawn(this GameObject prefab)
    {
        return prefab.Spawn(prefab.transform.position);
    }

    public static GameObject Spawn(this GameObject prefab, Vector3 position)
    {
        if (!_pools.TryGetValue(prefab, out var pool))
        {
            pool = _pools[prefab] = new List<GameObject>();
        }
        // Instances destroyed elsewhere (a scene load, Destroy) leave the pool.
        pool.RemoveAll(o => o == null);
        GameObject obj = pool.Find(o => !o.activeSelf);
        if (obj == null)
        {
            obj = Object.Instantiate(prefab);
            pool.Add(obj);
            _prefabOf[obj] = prefab;
        }
        obj.transform.position = position;
        // A reused instance is enabled again, so its OnEnable runs on every spawn.
        obj.SetActive(true);
        return obj;
    }

    public static void Recycle(this GameObject obj)
    {
        if (_prefabOf.ContainsKey(obj))
        {
            obj.SetActive(false);
        }
        else
        {
            Object.Destroy(obj);
        }
    }

    public static void Recycle(this Component component)
    {
        component.gameObject.Recycle();
    }
}
