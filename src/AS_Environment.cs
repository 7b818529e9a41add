/*
 * Registers this object as AS_SniperKit.Environment on Awake, nothing else.
 */
using UnityEngine;

public class AS_Environment : MonoBehaviour
{
    void Awake()
    {
        AS_SniperKit.Environment = this;
    }
}
