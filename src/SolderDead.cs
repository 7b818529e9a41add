/*
 * Swaps a live soldier for a ragdoll. Dead spawns DeadBody at the same spot, copies the current
 * pose into it bone by bone, pushes the root bone backward and destroys the original object.
 */
using UnityEngine;

public class SolderDead : MonoBehaviour {
    public GameObject DeadBody;

    public string RootName = "Bip001 Pelvis";
    // Use this for initialization
    void Start () {	
	}

    public void Dead() {
        if (DeadBody)
        {
            GameObject go = Instantiate(DeadBody, transform.position, transform.rotation);            
            CopyTransformsRecurse(transform, go);
        }

        Destroy(this.gameObject);
    }

    /// <summary>
    /// Children are matched by name under the source, so bones with no match keep their prefab
    /// pose. The impulse direction is this soldier's backward direction, not the bone's.
    /// </summary>
    public void CopyTransformsRecurse(Transform src, GameObject dst)
    {
        dst.transform.position = src.position;
        dst.transform.rotation = src.rotation;
        foreach (Transform child in dst.transform)
        {
            Transform curSrc = src.Find(child.name);
            if (curSrc)
            {
                CopyTransformsRecurse(curSrc, child.gameObject);
            }
        }

        if (dst.name == RootName)
        {
            Rigidbody rg = dst.GetComponent<Rigidbody>();
            if (rg)
            {
                rg.AddForce(-transform.forward* 100f, ForceMode.Impulse);
            }
        }
    }
}
