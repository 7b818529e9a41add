/*
 * Fills the stats texts from saved game data once in Start and forwards button presses to the
 * social manager, doing nothing when it is absent. Enabling the page reloads the scoreboard, and
 * each frame shows exactly one of the login and share buttons, based on the login state.
 */
using GameMenuKit;
using UnityEngine;
using UnityEngine.UI;

public class StaticPage : MonoBehaviour
{
	public Text Day;

	public Text Kill;

	public Text Score;

	public Text Combo;

	public Text Longest;

	public Text Accuracy;

	public GameObject LoginButton;

	public GameObject ShareButton;

	private void OnEnable()
	{
		if (ZS.social)
		{
			ZS.social.ScoreManager.ReloadScoreboard(string.Empty);
		}
	}

	private void Start()
	{
		Day.text = ZS.gameData.MaxDay.ToString();
		Kill.text = ZS.gameData.KillSave.ToString();
		Score.text = ZS.gameData.HighScore.ToString("##,000");
		Combo.text = ZS.gameData.MaxCombo.ToString();
		Longest.text = ZS.gameData.MaxDistanceOnce + " Meter."; 
		int accuracy = 0;
		if (ZS.gameData.ShootCountSave > 0)
		{
			// The percentage is truncated: 7 hits from 9 shots gives 77.7, shown as 77 %, and with
			// zero shots it stays 0 so there is no division by zero.
			accuracy = (int)(100f * ((float)ZS.gameData.HitCountSave / ZS.gameData.ShootCountSave));
		}
		Accuracy.text = accuracy + " %";
	}

	public void FacebookLogin()
	{
		if (ZS.social)
		{
			ZS.social.Login();
		}
	}

	public void RateApp()
	{
		if (ZS.social)
		{
			ZS.social.RateApp();
		}
	}

	public void ShareScore()
	{
		if (ZS.social)
		{
			ZS.social.ShareScore();
		}
	}

	public void Update()
	{
		if (ZS.social)
		{
			if (LoginButton != null)
			{
				LoginButton.SetActive(!ZS.social.IsFBLogedIn());
			}
			if (ShareButton != null)
			{
				ShareButton.SetActive(ZS.social.IsFBLogedIn());
			}
		}
	}
}
