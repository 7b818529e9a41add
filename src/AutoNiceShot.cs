/*
 * Takes a one-off close-up picture of a target point using a secondary camera with depth of field,
 * and stores it in ZS.gameData.NiceSnapShot. The camera and the effect stay disabled and are
 * switched on only for the single manual render inside RTImage. SnapATarget fires once per
 * instance and places the camera between the target and the player before rendering.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class AutoNiceShot : MonoBehaviour {

    public DepthOfField DOF;
    public Camera Cam;
    public GameObject Focus;
    public bool IsSnaped;
    /// <summary>
    /// Radius is not read in this class.
    /// </summary>
    public int Radius =5;    

	// Use this for initialization
	void Start () {

        IsSnaped = false;
        ZS.gameData.NiceSnapShot = null;
        // Keeps the camera from rendering every frame; it renders only when RTImage calls Render.
        Cam.enabled = false;
        DOF.enabled = false;

    }

    public void SnapShot()
    {
        if (Cam)
        {
            ZS.gameData.NiceSnapShot = RTImage(Cam);
        }
    }

    /// <summary>
    /// The camera must have a targetTexture. The previously active RenderTexture is restored after
    /// ReadPixels, and the camera and the effect are switched off again.
    /// </summary>
    public Texture2D RTImage(Camera cam)
    {
        cam.enabled = true;
        DOF.enabled = true;

        // The Render Texture in RenderTexture.active is the one
        // that will be read by ReadPixels.
        var currentRT = RenderTexture.active;
        RenderTexture.active = cam.targetTexture;

        // Render the camera's view.
        cam.Render();

        // Make a new texture and read the active Render Texture into it.
        Texture2D image = new Texture2D(cam.targetTexture.width, cam.targetTexture.height);
        image.ReadPixels(new Rect(0, 0, cam.targetTexture.width, cam.targetTexture.height), 0, 0);
        image.Apply();

        // Replace the original active Render Texture.
        RenderTexture.active = currentRT;

        cam.enabled = false;
        DOF.enabled = false;

        return image;
    }
    
    // Update is called once per frame
    void Update () {
		
	}

    public void SnapATarget(Vector3 position)
    {
        // IsSnaped is never reset here, so only the first call per instance takes a picture.
        if (!IsSnaped)
        {
            StartCoroutine(snapingShot(position));
            IsSnaped = true;
        }
    }

    /// <summary>
    /// Waits 0.05 seconds before reading the player position.
    /// </summary>
    IEnumerator snapingShot(Vector3 position)
    {
        yield return new WaitForSeconds(0.05f);

        var player = ZS.gamePlay.Player.transform.position;

        Vector3 playerdir = (player - position).normalized;
        Vector3 sidedir = Vector3.Cross(playerdir, Vector3.up).normalized;

        // The camera sits 3 units from the target toward the player and 0.3 units to the side, so
        // it views the target slightly off-axis.
        Vector3 campos = position + playerdir * 3.0f + sidedir * 0.3f;
        transform.position = campos;

        Vector3 invertdir = (campos - position).normalized;
        Vector3 dir = (position - campos).normalized;
        float distance = Vector3.Distance(position, campos);

        RaycastHit hit;
        // If geometry lies between the target and the camera, the camera moves to the hit point,
        // nudged 0.01 toward the target, so the view is not blocked.
        if (Physics.Raycast(position, invertdir, out hit,distance) )
        {
            transform.position = hit.point + dir * 0.01f;
        }

        // Focus is moved onto the target, presumably so the depth-of-field effect keeps the target
        // sharp.
        Focus.transform.position = position;

        transform.LookAt(position);

        ZS.gameData.NiceSnapShot = RTImage(Cam);

    }
}
