/*
 * Reuses spawned objects. Instantiate looks for an inactive tracked ObjectPool made from the same
 * prefab and respawns it; otherwise it creates a copy and tracks it if the copy has an ObjectPool
 * component. In Start the manager registers itself as ZS.pool, clearing and destroying any earlier
 * manager component.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPoolManager : MonoBehaviour
{
    List<ObjectPool> usedObject;
    public DeadPool deadPool;

    void Start()
    {
        if (ZS.pool != null)
        {
            ZS.pool.ClearPool();
            // Destroy gets the component, so the old manager's GameObject stays.
            Destroy(ZS.pool);
            ZS.pool = null;
        }

        ZS.pool = this;
        usedObject = new List<ObjectPool>(10);
    }

    /// <summary>
    /// Only drops the references; tracked objects stay in the scene but are no longer reused.
    /// </summary>
    public void ClearPool()
    {
        Debug.Log("### Clear Object :" + usedObject.Count);

        usedObject.Clear();
        usedObject = new List<ObjectPool>(10);
    }

    void OnDestroy()
    {
        ClearPool();
    }

    public GameObject Instantiate(GameObject obj, Vector3 position, Quaternion rotation, float lifeTime)
    {
        // The list is null until Start runs, so no object is created before then.
        if (usedObject == null)
        {
            return null;
        }

        foreach (ObjectPool pooled in usedObject)
        {
            if (pooled != null)
            {
                // A linear search that takes the first inactive match.
                if (pooled.Prefab.gameObject == obj.gameObject && !pooled.Active)
                {
                    pooled.OnSpawn(position, obj.transform.localScale, rotation, obj, lifeTime);
                    return pooled.gameObject;
                }
            }
        }

        // New copies start with the prefab's rotation; OnSpawn then gets the requested rotation.
        GameObject temObj = Object.Instantiate(obj.gameObject, position, obj.transform.rotation);

        ObjectPool objPool = temObj.GetComponent<ObjectPool>();
        if (objPool != null)
        {
            objPool.OnSpawn(position, temObj.transform.localScale, rotation, obj, lifeTime);

            // Objects without an ObjectPool are returned but not tracked, so each request for them
            // makes a new copy.
            usedObject.Add(objPool);
        }

        return temObj;
    }

    public GameObject Instantiate(GameObject obj, Vector3 position, Quaternion rotation)
    {
        if (usedObject == null)
        {
            return null;
        }

        foreach (ObjectPool pooled in usedObject)
        {
            if (pooled != null)
            {
                if (pooled.Prefab.gameObject == obj.gameObject && !pooled.Active)
                {
                    // Passes -1 as the lifetime where the other overload passes the caller's
                    // value.
                    pooled.OnSpawn(position, obj.transform.localScale, rotation, obj, -1);
                    return pooled.gameObject;
                }
            }
        }

        GameObject temObj = Object.Instantiate(obj.gameObject, position, obj.transform.rotation);

        ObjectPool objPool = temObj.GetComponent<ObjectPool>();
        if (objPool != null)
        {
            objPool.OnSpawn(position, temObj.transform.localScale, rotation, obj, -1);

            usedObject.Add(objPool);
        }

        return temObj;
    }
}
