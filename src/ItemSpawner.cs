/*
 * Spawns Num random prefabs at random points within this object's x/z scale, dropped onto the
 * ground below: once in Start, or every TimeSpawn seconds when Runtime is set.
 */
using UnityEngine;

public class ItemSpawner : MonoBehaviour
{
    public GameObject[] Objectman;
    public int Num = 1;
    public float TimeSpawn = 3f;
    private float timetemp;
    public bool Runtime = false;

    void Start()
    {
        timetemp = Time.time;
        if (!Runtime)
            Spawn();
    }

    void Update()
    {
        if (!Runtime)
            return;

        if (Time.time > timetemp + TimeSpawn)
        {
            timetemp = Time.time;
            Spawn();
        }
    }

    public void Spawn()
    {
        for (int i = 0; i < Num; i++)
        {
            // Half-extents are cut to whole units and the int Random.Range excludes its maximum,
            // so a scale of 5 gives offsets from -2 to 1.
            Vector3 tempPos = DetectGround(transform.position + new Vector3(Random.Range((int)-(transform.localScale.x / 2), (int)(transform.localScale.x / 2)), 0, Random.Range((int)-(transform.localScale.z / 2), (int)(transform.localScale.z / 2))));

            Instantiate(Objectman[Random.Range(0, Objectman.Length)], tempPos, Quaternion.identity);
        }
    }

    Vector3 DetectGround(Vector3 position)
    {
        RaycastHit hit;
        // Casts straight down from the spawner's height up to 1000 units; on a miss the point is
        // used as is.
        if (Physics.Raycast(position, -Vector3.up, out hit, 1000))
        {
            return hit.point;
        }
        return position;
    }

    void OnDrawGizmos()
    {
    }
}
