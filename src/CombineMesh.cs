using UnityEngine;

/// <summary>
/// At Start, merges the child meshes into this object's mesh and hides the children.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]

public class CombineMesh : MonoBehaviour {

    void Start(){
        //make sure to store the transforms original values in local variables
        Vector3 objPos = transform.position;
        Quaternion objRot = transform.rotation;
 
        //-- set the transform to the zero matrix position/rotation, 
        // combine all (world transform) meshes with a resulting matrix of 4x4.IDENTITY
        transform.rotation = Quaternion.identity;
        // With an identity transform, the children's world matrices are relative to this object,
        // so the merged mesh lines up once position and rotation are restored. Scale is not reset.
        transform.position = Vector3.zero;
 
        //-Get children filters
       MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
 
        //-- Combine the meshes
       Mesh finalMesh = new Mesh();
       Matrix4x4 myTransform = transform.localToWorldMatrix;
       Material[] mats = null;
 
       CombineInstance[] combine = new CombineInstance[meshFilters.Length];
       for(int i = 0; i  <meshFilters.Length; i++){
            // This object's own filter is also returned and must not be merged into itself.
            if(meshFilters[i].transform == transform)
                continue;
           
            combine[i].subMeshIndex = 0;
            combine[i].mesh = meshFilters[i].sharedMesh;
            combine[i].transform =  meshFilters[i].transform.localToWorldMatrix;
            // Materials come from the last child only, so the children should share one material
            // set. Only submesh 0 of each child is used.
            mats = meshFilters[i].gameObject.GetComponent<MeshRenderer>().materials;
            meshFilters[i].gameObject.SetActive(false);
       }
       finalMesh.CombineMeshes (System.Array.FindAll(combine, c => c.mesh != null));
 
        //-- Set the Mesh Filter
       GetComponent<MeshFilter>().sharedMesh = finalMesh;
       GetComponent<MeshRenderer>().materials = mats;
 
        //add mesh collider if needed.
        if(GetComponent<MeshCollider>())//add a collider is there was one before
            GetComponent<MeshCollider>().sharedMesh = finalMesh;
           
        //-- Clean and set the final location/rotation
        transform.rotation = objRot;
        transform.position = objPos;
    }
}
