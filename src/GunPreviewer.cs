using UnityEngine;
using UnityEngine.UI;

public class GunPreviewer : MonoBehaviour {
	public GameObject Gun;
	/// <summary>
	/// Degrees per second. The default turns 1° per second around Y.
	/// </summary>
	public Vector3 RotationSpeed = new Vector3(0,1,0);
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Gun){
			Gun.transform.Rotate(RotationSpeed*Time.deltaTime);
		}
	}
}
