using UnityEngine;

public class RandomIdle : MonoBehaviour
{
    Animator anim;


    public int IdleRandom;
    public string IdlePose = "Idle";

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();

        if (anim)
        {
            // The integer Range excludes its upper bound, so it picks 0 to IdleRandom-1.
            anim.SetInteger(IdlePose, Random.Range(0, IdleRandom));
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
