/*
 * Builds the leaderboard UI from ZS.social.ScoreManager. Each frame it redraws when the manager
 * flags a new list, and it mirrors the loading, failure and Facebook login states on the
 * preloader, reload and friend buttons. DrawItemList destroys the old rows under Canvas and
 * creates one row per player, stacked downward. LoadScore remembers the board type so Retry can
 * ask for the same one.
 */
using UnityEngine;

public class SocialLoader : MonoBehaviour {
	
	public GameObject Preloader;
	public GameObject ButtonReload;
	public GameObject FriendButton;
	public RectTransform itemInstance;
	public Transform Canvas;
	string typeTmp;
	// Use this for initialization
	void Start () {
		
		Reload();
		
	}
	
	// Update is called once per frame
	public void Update () {

		if(!ZS.social || !ZS.social.ScoreManager)
			return;

		if(ZS.social.ScoreManager.IsNewList)
		{
			Reload();
			// Clearing the flag after redrawing means each new list is drawn only once.
			ZS.social.ScoreManager.IsNewList = false;
		}
			
		if(Preloader && ZS.social)
			this.Preloader.SetActive(ZS.social.ScoreManager.IsLoadingScore);

		if(ButtonReload)
		{
			ButtonReload.SetActive(ZS.social.ScoreManager.IsLoadingScoreFail);
		}

		if(FriendButton)
		{
			FriendButton.SetActive(ZS.social.IsFBLogedIn());
		}
	}

	public void Purchase(ItemData item)
	{
		if(ZS.gameData.PurchseItem(item))
		{

		}
	}

	public void Retry()
	{
		if(ZS.social)
		{
			// typeTmp stays null until LoadScore has run at least once.
			ZS.social.ScoreManager.ReloadScoreboard(typeTmp);
		}
	}

	public void LoadScore(string type)
	{
		if(ZS.social)
		{
			ZS.social.ScoreManager.ReloadScoreboard(type);
			typeTmp = type;
		}
	}

	public void LoadFacebookScore()
	{
		if(ZS.social)
		{
			ZS.social.LoadFacebookScores();
		}
	}
	
	public void Reload()
	{		
		DrawItemList();
	}

	void ClearCanvas()
	{
		if(Canvas == null)
			return;

		foreach(Transform child in Canvas.transform)
		{
			// Destroy takes effect at the end of the frame, so the old rows are still children
			// while the new ones are built.
			Destroy(child.gameObject);
		}
	}
	
	public void DrawItemList()
	{
		if(Canvas == null || itemInstance == null || !ZS.social || ZS.social.ScoreManager == null || ZS.social.ScoreManager.Players == null)
			return;
		
		ClearCanvas();
		
		
		int index = 0;
		for(int i = 0; i < ZS.social.ScoreManager.Players.Length; i++)
		{
			GameObject gameobjectInstance= Instantiate (itemInstance.gameObject, Vector3.zero, Quaternion.identity);
			
			gameobjectInstance.transform.SetParent(Canvas.transform);
			
			ScoreInstance inst = gameobjectInstance.GetComponent<ScoreInstance>();
			
			if(inst)
			{
                // The format pads to at least three digits with group separators: 5 gives "005"
                // and 12345 gives "12,345".
                inst.Score.text = ZS.social.ScoreManager.Players[i].SCORE.ToString("##,000");

                inst.Name.text = ZS.social.ScoreManager.Players[i].USERNAME;
				inst.Rank.text = ZS.social.ScoreManager.Players[i].RANK.ToString() + ".";
				inst.LoadFBImage(ZS.social.ScoreManager.Players[i].UID);
				inst.OwnerTab.SetActive(ZS.social.ScoreManager.Players[i].IsPlayer);
			}
			
			RectTransform rect = gameobjectInstance.GetComponent<RectTransform>();
			
			if(rect)
			{
				// Rows are spaced by the template height plus 2, so a height of 40 puts them at y
				// 0, -42, -84.
				rect.anchoredPosition = new Vector2(0, -(itemInstance.sizeDelta.y + 2) * index);
				
				rect.anchoredPosition3D = new Vector3(rect.anchoredPosition3D.x,rect.anchoredPosition3D.y,0);
				
				rect.localScale =  itemInstance.gameObject.transform.localScale;
			}
			
			RectTransform canvasRect =  Canvas.gameObject.GetComponent<RectTransform>();
			
			
			// These values are overwritten on every pass, so the last row decides them. For
			// example, 3 rows of height 40 give a size of 135, and the content is shifted up by
			// indexplayer rows.
			canvasRect.anchoredPosition = new Vector2( 0, (ZS.social.ScoreManager.indexplayer) * (itemInstance.sizeDelta.y));
			canvasRect.sizeDelta = new Vector2(canvasRect.sizeDelta.x, (itemInstance.sizeDelta.y + 5) * (index + 1));
			index++;
		}
		
		
	}
	
	
}
