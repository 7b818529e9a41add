/*
 * Queues short HUD messages and shows them as a stack of fading text lines. AddActionText only
 * queues a message. Update releases at most one message every 0.2 s, plays FXSound and spawns a
 * line from the TextInstance template. UpdateList slides each live line toward its slot and
 * removes it once its lifetime has passed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using static AS_SniperKit;
using UnityEngine.UI;
using static GameMenuKit.GMK;


public class GUIActionTextManager : MonoBehaviour {
	public int Limit = 4;
	List<GUIActionText> actioTexts = new List<GUIActionText>(20);
	List<string> actionWait = new List<string>(20);

	//Root Text
	public RectTransform TextInstance;
	public RectTransform Canvas;
	public AudioClip FXSound;
	public AudioSource audioSource;
	float timeTmp;
	int counttmp;
	// Use this for initialization
	void Start () {
		ZS.gameData.ActionText = this;
		timeTmp = Time.time;
		actioTexts = new List<GUIActionText>();
	}
	

	void addActionText (string text) {
		GameObject actionTextObj;
		// Uses the shared pool when there is one; GamePlay sets ZS.pool to null at round end, and
		// after that plain Instantiate is used.
		if(ZS.pool){
			actionTextObj = ZS.pool.Instantiate(TextInstance.gameObject, Vector3.zero,Quaternion.identity);
			
		}else{

			actionTextObj = Instantiate(TextInstance.gameObject, Vector3.zero,Quaternion.identity);
			
		}
		
		actionTextObj.transform.SetParent(Canvas.transform);
		GUIActionText tmp = actionTextObj.GetComponent<GUIActionText>();
		tmp.TextAction.text = text;
		
		
		tmp.Rect = actionTextObj.GetComponent<RectTransform>();
		tmp.Rect.anchoredPosition = new Vector2(0,0);
		
		tmp.SpawnTime = Time.time;
		tmp.LifeTime = 2.0f;
		actioTexts.Add(tmp);
		
		// Over Limit, the oldest line's lifetime is set to zero, so the next UpdateList removes
		// it.
		if(actioTexts.Count > Limit){
			actioTexts[0].LifeTime = 0;
		}
		
	}

	public void AddActionText(string text){

		actionWait.Add(text);
	}

	// Update is called once per frame
	void Update () {
		UpdateList();
		if(Time.time > (timeTmp+0.2f)){
			foreach(string s in actionWait){
				if(audioSource && FXSound){
					audioSource.PlayOneShot(FXSound);
				}
				addActionText(s);
				
				actionWait.RemoveRange(0,1);
				timeTmp = Time.time;
				// Only the first queued message is handled per release. Breaking right after the
				// removal also stops the foreach from going on over a list that has just changed.
				break;
			}
		}
		
	}
	public void UpdateList () {
		int counter = 0;
		for (int i = 0; i < actioTexts.Count; i++) {
			if (actioTexts[i] != null ){
				if(actioTexts[i].Rect){
					// Slots stack downward by the template height: with a height of 30, lines sit
					// at y 2, -28 and -58. A lerp factor of 0.2 closes a fifth of the gap each
					// frame.
					actioTexts[i].AnchorTarget = new Vector2(0,(-counter*TextInstance.sizeDelta.y)+2);
					actioTexts[i].Rect.anchoredPosition  = Vector2.Lerp(actioTexts[i].Rect.anchoredPosition,actioTexts[i].AnchorTarget,0.2f);
					actioTexts[i].Rect.anchoredPosition3D = new Vector3(actioTexts[i].Rect.anchoredPosition3D.x,actioTexts[i].Rect.anchoredPosition3D.y,0);
					// Copies the template's scale, since reparenting to the canvas can change the
					// local scale.
					actioTexts[i].Rect.localScale = TextInstance.gameObject.transform.localScale;
				}
				
				if(Time.time >= actioTexts[i].SpawnTime+actioTexts[i].LifeTime){
					actioTexts[i].Destroying();
					actioTexts.Remove(actioTexts[i]);
				}
				counter++;
				
			}
		}
		
	}
}
