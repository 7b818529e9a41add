/*
 * Start menu controller: shows saved score, kills, money and the chosen start day, lets the player
 * cycle a checkpoint day, and loads a random gameplay scene at that day.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;


public class GameStartMenu : MonoBehaviour {
	
	public string gamePlayScene;
	public string[] gamePlayScenes;
	public int DayStart = 1;
	public Text ScoreSave;
	public Text DaySave;
	public Text DayCheckpoint;
	public Text KillSave;
	public Text Money;
	public GameObject CheckPoint;
	int DayCheck;
	
	// Use this for initialization
	void Start () {
		DayStart = ZS.gameData.Day;
		if(ScoreSave){

			ScoreSave.text  = ZS.gameData.ScoreSave.ToString();
		}
		if(KillSave){
			KillSave.text  = ZS.gameData.KillSave.ToString();
		}
		ZS.archivement.SaveArchivement();
	}

	private void OnEnable() {
		// The checkpoint choice appears only on a fresh run (day 1 or lower) after a later day has
		// been reached.
		if(ZS.gameData.Day <= 1 && ZS.gameData.MaxDay > ZS.gameData.Day){
			CheckPoint.SetActive(true);
		}else{
			CheckPoint.SetActive(false);
		}

		if(ZS.gameData.MaxDay > 1){
			DayCheck = ZS.gameData.MaxDay -1;
			Debug.Log("check point "+DayStart);
		}
	}
	public void UseCheckpoint(){
		// With MaxDay 13, DayCheck starts at 12; starting from day 1, successive presses give 12,
		// 1, 6, 11, 12 (clamped), then 1 again.
		if(DayCheck < ZS.gameData.MaxDay-1){
			DayCheck +=5;
		}else{
			if(DayStart != 1){
				DayCheck=1;
			}
		}
		
		DayCheck = Mathf.Clamp(DayCheck,1,ZS.gameData.MaxDay-1);
		DayStart = DayCheck;
	}
	public void StartGame(){
		//Purchase Upgrade
		if(ZS.itemManager){
			ZS.itemManager.SetupItem();
		}
		ZS.gameData.Day = DayStart;
		// Integer Random.Range excludes the maximum, so every entry of gamePlayScenes can be
		// picked.
		ZS.sceneLoader.StartLoadScene(gamePlayScenes[UnityEngine.Random.Range(0,gamePlayScenes.Length)]);
	}
	
	// Update is called once per frame
	void Update () {
		if(Money){
			Money.text = ZS.gameData.Money.ToString("C0");
		}
		if(DayCheckpoint){
			DayCheckpoint.text = DayCheck.ToString();
		}
		if(DaySave){
			DaySave.text = "Day "+DayStart.ToString();
		}
	}

}
