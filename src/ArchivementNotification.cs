using UnityEngine;
using UnityEngine.UI;

public class ArchivementNotification : MonoBehaviour {

    public Text Num;
    public GameObject Ballon;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        // Polled every frame. The balloon shows only while at least one reward is unclaimed.
        var num = ZS.archivement.GetNotification();       
        Num.text = num.ToString();                
        if (num > 0)
        {
            Ballon.gameObject.SetActive(true);
        }else
        {
            Ballon.gameObject.SetActive(false);
        }
        
    }
}
