using UnityEngine;

#if !(UNITY_WINRT)
using UnityEngine.UI;
#endif

public class ScoreInstance : MonoBehaviour
{
	
	public RawImage ProfileIMG;
	public Text Name;
	public Text Rank;
	public Text Score;
	public GameObject OwnerTab;

	void Start () {
	}
	
	public void LoadFBImage(string id)
		{
            ZS.social.LoadFriendImgFromID(id, (pictureTexture) => {
                if (pictureTexture != null && ProfileIMG != null)
                {
                    ProfileIMG.texture = pictureTexture;
                }
                });


        }
	
}
