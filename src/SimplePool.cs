using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps despawned objects for reuse by the prefab they were made from.
/// </summary>
public static class SimplePool
{
    static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();
    static readonly Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>();

    /// <summary>
    /// Reuses an inactive clone of the prefab, or makes one, and activates it.
    /// </summary>
    public static T Spawn<T>(T prefab) where T : Component
    {
        Stack<GameObject> pool;
        GameObject obj = pools.TryGetValue(prefab.gameObject, out pool) && pool.Count > 0 ? pool.Pop() : Object.Instantiate(prefab).gameObject;
        prefabOf[obj] = prefab.gameObject;
        obj.SetActive(true);
        return obj.GetComponent<T>();
    }

    /// <summary>
    /// Deactivates the object and keeps it for its prefab. An object is kept only once, so it is
    /// never handed out twice at the same time.
    /// </summary>
    public static void Despawn(GameObject obj)
    {
        obj.SetActive(false);
        GameObject prefab;
        if (!prefabOf.TryGetValue(obj, out prefab))
        {
            return;
        }
        prefabOf.Remove(obj);
        if (!pools.ContainsKey(prefab))
        {
            pools[prefab] = new Stack<GameObject>();
        }
        pools[prefab].Push(obj);
    }
}
