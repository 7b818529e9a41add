/*
 * Records where dead bodies lay (position, rotation and prefab index) so they can be spawned again
 * later from the DeadBody prefabs.
 */
using System.Collections.Generic;
using UnityEngine;
public struct ObjectPoolTmp
{
    public Vector3 Position;
    public Quaternion Rotation;
    /// <summary>
    /// Type is an index into DeadBody and must be in range when ReloadDead runs.
    /// </summary>
    public int Type;
}

public class DeadPool : MonoBehaviour {

    public GameObject[] DeadBody;
    private List<ObjectPoolTmp> usedTmp;
   
    // Use this for initialization
    void Start () {
        // Start creates the list, so SaveDead must not be called before Start.
        usedTmp = new List<ObjectPoolTmp>(10);
    }

    public void ClearDead()
    {
        usedTmp.Clear();
        usedTmp = new List<ObjectPoolTmp>(10);
    }

    void OnDestroy()
    {
        ClearDead();
    }

    public void SaveDead(Vector3 position,Quaternion rotation,int type)
    {
        var tmp = new ObjectPoolTmp();
        tmp.Position = position;
        tmp.Rotation = rotation;
        tmp.Type = type;

        usedTmp.Add(tmp);
    }

    /// <summary>
    /// Spawns one new body for each record; the records remain, so each call spawns them all again.
    /// </summary>
    public void ReloadDead()
    {
        foreach(ObjectPoolTmp tmp in usedTmp)
        {
            Instantiate(DeadBody[tmp.Type].gameObject,tmp.Position,tmp.Rotation);
        }        
    }

   
}
