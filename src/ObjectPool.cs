using UnityEngine;

/// <summary>
/// A poolable object. ObjectPoolManager reuses it while Active is false; a positive LifeTime
/// ends it by itself, -1 keeps it until Destroying.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public GameObject Prefab;
    public bool Active;
    public float LifeTime = -1;

    private float spawnTime;

    public void OnSpawn(Vector3 position, Vector3 scale, Quaternion rotation, GameObject prefab, float lifeTime)
    {
        transform.position = position;
        transform.rotation = rotation;
        transform.localScale = scale;
        Prefab = prefab;
        LifeTime = lifeTime;
        spawnTime = Time.time;
        Active = true;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the object and frees it for the next spawn of its prefab.
    /// </summary>
    public void Destroying()
    {
        Active = false;
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (Active && LifeTime > 0 && Time.time >= spawnTime + LifeTime)
        {
            Destroying();
        }
    }
}
