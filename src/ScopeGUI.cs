/*
 * Shows the scope image only while GunCam exists, is enabled and IsZoom is true. Otherwise it
 * hides the image every frame.
 */
using UnityEngine;

public class ScopeGUI : MonoBehaviour {

	public bool IsZoom;
	public UnityEngine.UI.Image Scope;

	public Camera GunCam;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(GunCam != null)
		{
			if(GunCam.enabled)
			{
				if(Scope)
					Scope.gameObject.SetActive(IsZoom);
			}
			else
			{
				if(Scope)
					Scope.gameObject.SetActive(false);
			}
		}else
		{
			if(Scope)
				Scope.gameObject.SetActive(false);
		}
	}
}
