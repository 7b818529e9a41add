/*
 * Keeps a fixed set of scene objects replenished. Each slot's starting position is recorded, and
 * once a slot's object has been gone for RespawnTime seconds, a fresh ObjectSpawn copy drops in 20
 * units above that spot with a random spin.
 */
using UnityEngine;

public class RespawnObject : MonoBehaviour {

    public float RespawnTime = 10;

    public GameObject[] ObjectSpawner;
    public GameObject ObjectSpawn;

    Vector3[] Positions;
    float[] TimeTmp;
    bool[] Spawning;

    // Use this for initialization
    void Start () {
        // Every slot must hold an object here, since its position is read once and reused for all
        // later respawns.
        TimeTmp = new float[ObjectSpawner.Length];
        Spawning = new bool[ObjectSpawner.Length];
        Positions = new Vector3[ObjectSpawner.Length];

        for(int i = 0; i < ObjectSpawner.Length; i++)
        {
            Spawning[i] = false;
            TimeTmp[i] = Time.time;
            Positions[i] = ObjectSpawner[i].transform.position;
        }
	}
	
	// Update is called once per frame
	void Update () {

        for (int i = 0; i < ObjectSpawner.Length; i++)
        {
            if (ObjectSpawner[i].gameObject != null)
            {
                Spawning[i] = false;
            }

            else
            {
                // The time stamp is taken only on the first empty frame, so the delay counts from
                // when the object disappeared.
                if (!Spawning[i])
                {
                    TimeTmp[i] = Time.time;
                    Spawning[i] = true;
                }
            }


            if (Spawning[i] && Time.time >= TimeTmp[i] + RespawnTime)
            {

                ObjectSpawner[i] = Instantiate(ObjectSpawn.gameObject, Positions[i] + new Vector3(0, 20, 0), ObjectSpawn.transform.rotation);
                Rigidbody body = ObjectSpawner[i].GetComponent<Rigidbody>();

                if (body)
                {
                    body.AddTorque(new Vector3(Random.Range(-100, 100), Random.Range(-100, 100), Random.Range(-100, 100)));

                }

                Spawning[i] = false;
            }
        }
	}
}
