using UnityEngine;

public class MuzzleFlash : MonoBehaviour {

	public float Speed = 1;

	UnityEngine.Light lightComp;

	// Use this for initialization
	void Start () {
		lightComp = GetComponent<UnityEngine.Light>();
	}
	
	// Update is called once per frame
	void Update () {
	
		if(lightComp != null)
		{
			if(lightComp.intensity > 0)
				lightComp.intensity -= Speed * Time.deltaTime;

			// Snapping to zero below 0.05 stops a faint remainder from lingering. The fade rate is
			// Speed per second.
			if(lightComp.intensity < 0.05)
				lightComp.intensity = 0;
		}
	}
}
