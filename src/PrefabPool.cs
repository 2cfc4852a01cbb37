using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the instances made of each prefab. An instance is free again once it is deactivated.
/// </summary>
public class PrefabPool
{
    Transform poolParent;
    Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

    public PrefabPool(Transform poolParent)
    {
        this.poolParent = poolParent;
    }

    List<GameObject> getPool(GameObject prefab)
    {
        List<GameObject> pool;
        if (!pools.TryGetValue(prefab, out pool))
        {
            pool = new List<GameObject>();
            pools[prefab] = pool;
        }
        return pool;
    }

    public void warmup(GameObject prefab, int count)
    {
        if (prefab == null)
        {
            return;
        }
        List<GameObject> pool = getPool(prefab);
        while (pool.Count < count)
        {
            create(prefab, pool).SetActive(false);
        }
    }

    GameObject create(GameObject prefab, List<GameObject> pool)
    {
        GameObject go = Object.Instantiate(prefab);
        go.transform.SetParent(poolParent, false);
        pool.Add(go);
        return go;
    }

    /// <summary>
    /// Takes an instance already in the scene into the prefab's pool.
    /// </summary>
    public void gatherPrefab(GameObject prefab, GameObject instance)
    {
        getPool(prefab).Add(instance);
    }

    /// <summary>
    /// An inactive instance of the prefab, or a new one, handed back active; null for no prefab.
    /// </summary>
    public GameObject getInstance(GameObject prefab)
    {
        if (prefab == null)
        {
            return null;
        }
        List<GameObject> pool = getPool(prefab);
        GameObject go = pool.Find(instance => !instance.activeSelf) ?? create(prefab, pool);
        go.SetActive(true);
        return go;
    }
}
