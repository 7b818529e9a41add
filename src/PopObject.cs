/*
 * Emits bursts of random objects for Duration seconds, or without end when Duration is 0. Every
 * Rate seconds it spawns Num objects around itself at random rotations, through ZS.pool when
 * present, and pushes nearby rigidbodies along its forward axis.
 */
using UnityEngine;

public class PopObject : MonoBehaviour
{
    public GameObject[] Objects;
    public float Rate = 0.3f;
    public float Duration = 3;
    public int Num = 1;
    public float LifeTime = 10;
    public float ForceMax = 1000;
    public float ForceRedius = 5;

    float timeTmp;
    float timespawntmp;
    public float Area = 3;
    public float Spread = 1;

    void Start()
    {
        timeTmp = Time.time;
        timespawntmp = Time.time;
    }

    void Update()
    {
        if (Time.time < timeTmp + Duration || Duration == 0)
        {
            if (Time.time >= timespawntmp + Rate)
            {
                timespawntmp = Time.time;

                for (int i = 0; i < Num; i++)
                {
                    GameObject obj = null;

                    if (ZS.pool)
                    {
                        // Offsets range over ±Area on x and z; the pool gets LifeTime, while
                        // without a pool the copy is destroyed after LifeTime.
                        obj = ZS.pool.Instantiate(Objects[Random.Range(0, Objects.Length)], transform.position + new Vector3(Random.Range(-Area, Area), 0, Random.Range(-Area, Area)), Random.rotation, LifeTime);
                    }
                    else
                    {
                        obj = Instantiate(Objects[Random.Range(0, Objects.Length)], transform.position + new Vector3(Random.Range(-Area, Area), 0, Random.Range(-Area, Area)), Random.rotation);
                        Destroy(obj, LifeTime);
                    }

                    AudioSource audio = obj.GetComponent<AudioSource>();
                    if (audio)
                    {
                        // Switches off the spawned object's AudioSource.
                        audio.enabled = false;
                    }

                    // The push runs once per spawned object, so each body in the sphere, centred
                    // one unit below, gets Num pushes per burst.
                    Collider[] colliders = Physics.OverlapSphere(transform.position - Vector3.up, ForceRedius);
                    foreach (Collider col in colliders)
                    {
                        Rigidbody body = col.GetComponent<Rigidbody>();
                        if (body != null)
                        {
                            // The 0.001 factor keeps the spread small: Spread 1 tilts each axis by
                            // at most 0.001.
                            Vector3 temspread = new Vector3(Random.Range(-Spread, Spread), Random.Range(-Spread, Spread), Random.Range(-Spread, Spread)) * 0.001f;

                            // 60 × deltaTime is 1 at 60 frames per second and 2 at 30, so slower
                            // frames push harder.
                            body.AddForce((transform.forward + temspread) * ForceMax * (60 * Time.deltaTime), ForceMode.Force);
                        }
                    }
                }
            }
        }
    }

    void OnDrawGizmos()
    {
    }
}
