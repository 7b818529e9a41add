/*
 * Every SwitchTime seconds turns all blockers off and turns on the one at Index, cycling in order;
 * all stay off until the first switch.
 */
using UnityEngine;

public class NavDirector : MonoBehaviour
{
    public int Index = 0;
    public float SwitchTime = 5f;
    private float timeTmp;
    public GameObject[] Blockers;

    void Start()
    {
        timeTmp = Time.time;
        for (int i = 0; i < Blockers.Length; i++)
        {
            Blockers[i].SetActive(false);
        }
    }

    void Update()
    {
        if (Time.time > timeTmp + SwitchTime)
        {
            for (int i = 0; i < Blockers.Length; i++)
            {
                Blockers[i].SetActive(false);
            }

            Blockers[Index].SetActive(true);
            Index++;
            // With three blockers the active one runs 0, 1, 2, 0.
            if (Index >= Blockers.Length)
            {
                Index = 0;
            }

            timeTmp = Time.time;
        }
    }
}
