/*
 * Shows achievement popups. AddActionAchivement queues an id. Update resolves one queued id every
 * 0.2 s through ZS.archivement.GetArchivement and spawns a popup from the template. UpdateList
 * stacks the popups upward and destroys each one after its lifetime.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using static AS_SniperKit;
using UnityEngine.UI;
using static GameMenuKit.GMK;


public class GUIArchivementManager : MonoBehaviour {
	public int Limit = 4;

	public RectTransform TextInstance;
	public RectTransform Canvas;
	public AudioClip FXSound;
	public AudioSource audioSource;
	float timeTmp;
	int counttmp;
	
	List<GUIArchivement> actioAchivement = new List<GUIArchivement>(20);
	List<string> actionAchivementWait = new List<string>(20);


	// Use this for initialization
	void Awake () {
		// Registered in Awake, so scripts that call it from their own Start already find it.
		ZS.gameData.ActionArchivement = this;
		actioAchivement = new List<GUIArchivement>();
		
	}

	void Start () {
		
		timeTmp = Time.time;
	}
	
	
	void addActionAchivement (Archivement data) {
		GameObject archivementObj = Instantiate(TextInstance.gameObject, Vector3.zero,Quaternion.identity);
		archivementObj.transform.SetParent(Canvas.transform);
		GUIArchivement tmp = archivementObj.GetComponent<GUIArchivement>();
		tmp.Data = data;
		
		tmp.Rect = archivementObj.GetComponent<RectTransform>();
		tmp.Rect.anchoredPosition = new Vector2(0,0);
		
		tmp.SpawnTime = Time.time;
		// Popups stay for 4 s; over Limit, the oldest popup's lifetime is set to zero and the next
		// UpdateList removes it.
		tmp.LifeTime = 4.0f;
		actioAchivement.Add(tmp);
		
		if(actioAchivement.Count > Limit){
			actioAchivement[0].LifeTime = 0;
		}
		
	}

	public void AddActionAchivement(string id){
		
		actionAchivementWait.Add(id);
	}
	
	// Update is called once per frame
	void Update () {
		UpdateList();
		if(Time.time > (timeTmp+0.2f)){
			foreach(string s in actionAchivementWait){
				// The sound plays even when the id resolves to no achievement; an unknown id is
				// simply dropped from the queue.
				if(audioSource && FXSound){
					audioSource.PlayOneShot(FXSound);
				}
				Archivement tmp = ZS.archivement.GetArchivement(s);
				if(tmp!=null){

					addActionAchivement(tmp);
				}
				
				actionAchivementWait.RemoveRange(0,1);
				timeTmp = Time.time;
				break;
			}
		}
		
	}
	public void UpdateList () {
		int counter = 0;
		for (int i = 0; i < actioAchivement.Count; i++) {
			if (actioAchivement[i] != null ){
				if(actioAchivement[i].Rect){
					// Unlike the action text, slots grow upward: a height of 80 gives y 2, 82 and
					// 162.
					actioAchivement[i].AnchorTarget = new Vector2(0,(counter*TextInstance.sizeDelta.y)+2);
					actioAchivement[i].Rect.anchoredPosition  = Vector2.Lerp(actioAchivement[i].Rect.anchoredPosition,actioAchivement[i].AnchorTarget,0.2f);
					actioAchivement[i].Rect.anchoredPosition3D = new Vector3(actioAchivement[i].Rect.anchoredPosition3D.x,actioAchivement[i].Rect.anchoredPosition3D.y,0);
					actioAchivement[i].Rect.localScale = TextInstance.gameObject.transform.localScale;
				}
				
				if(Time.time >= actioAchivement[i].SpawnTime+actioAchivement[i].LifeTime){
					// Popups are always instantiated, so they are destroyed outright rather than
					// returned to a pool.
					Destroy(actioAchivement[i].gameObject);
					actioAchivement.Remove(actioAchivement[i]);
				}
				counter++;
				
			}
		}
		
	}
}
