/*
 * Places a marker where a forward ray from this object hits, while the laser setting is on or no
 * ZS.gameData exists.
 */
using UnityEngine;

public class LaserPointer : MonoBehaviour
{
    public GameObject PointerObject;

    public float Length = 100000;

    void Start()
    {

    }

    void Update()
    {
        if (ZS.gameData)
        {
            if (!ZS.gameData.LaserPoint)
                return;
        }

        RaycastHit hit;

        if (Physics.Raycast(transform.position, transform.forward, out hit, Length))
        {
            if (PointerObject)
            {
                PointerObject.SetActive(!ZS.gameData || ZS.gameData.LaserPoint);
                // The marker sits 0.2 units in front of the hit point and faces back toward the
                // source; when the ray hits nothing it keeps its last position.
                PointerObject.transform.position = hit.point - (transform.forward * 0.2f);

                PointerObject.transform.forward = -transform.forward;
            }
        }
    }
}
