/*
 * Swings the object's z rotation back and forth between its starting z angle and that angle plus
 * Length.z, at rotateSpeed.z, leaving x and y untouched.
 */
using UnityEngine;

public class RotationPingpong : MonoBehaviour
{
    public Vector3 rotateSpeed;
    public Vector3 Length;
    Vector3 offset;
    Quaternion rottemp;


    void Start()
    {

        offset = transform.rotation.eulerAngles;
    }


    // Update is called once per frame
    void Update()
    {

        rottemp = transform.rotation;
        rottemp.eulerAngles = new Vector3(rottemp.eulerAngles.x, rottemp.eulerAngles.y, offset.z + Mathf.PingPong(Time.time * rotateSpeed.z, Length.z));
        transform.rotation = rottemp;
    }
}
