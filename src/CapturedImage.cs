/*
 * Panel that shows the stored snapshot. It opens only when a snapshot exists, and it can close
 * itself or send the image to ZS.social for sharing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CapturedImage : MonoBehaviour {

    public RawImage Picture;

	// Use this for initialization
	void Start () {
        // The texture is assigned only once, at Start.
        Picture.texture = ZS.gameData.NiceSnapShot;	
	}

    public void Show()
    {
        if (ZS.gameData.NiceSnapShot != null)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
        
    }

    public void Cancel()
    {
        gameObject.SetActive(false);
    }

    public void Share()
    {
        ZS.social.ShareImage(ZS.gameData.NiceSnapShot);
        gameObject.SetActive(false);
    }
    
    // Update is called once per frame
    void Update () {
		
	}
}
