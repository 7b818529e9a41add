/*
 * Drives the in-game HUD from a GamePlay component on the same object. Each frame it writes the
 * ammo count, a counting-up score, remaining enemies and the win and pause panel states. It also
 * offers button handlers to pause, resume, abort to the menu and reload, with pausing done by
 * switching ZS.IsPaused and Time.timeScale together.
 */
using UnityEngine;
using UnityEngine.UI;
using static AS_SniperKit;
using GameMenuKit;

public class GameHUD : MonoBehaviour
{
    public GamePlay gamePlay;
    public Text AmmoText;
    public Text AmmoMaxText;
    public Text ScoreText;
    public Text KillText;
    public GameObject GameOverPanel;
    public GameObject GameWinPanel;
    public GameObject GamePausePanel;
    private int scorecal;
    private Color scorecolortmp;
 
    void Start()
	{
        // Replaces any inspector value, so GamePlay must sit on this same GameObject.
        gamePlay = GetComponent<GamePlay>();
        if (ScoreText)
        {
            scorecolortmp = ScoreText.color;
        }
	}

    public void Pause()
    {
        ZS.IsPaused = !ZS.IsPaused;
        
        if (ZS.IsPaused)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    public void Resume()
    {
        Time.timeScale = 1;
        ZS.IsPaused = false;
    }

    public void Abord()
    {
        Time.timeScale = 1;
        ActionCam.ClearTarget();
        GMK.GameMenuKitManager.LoadScene("Menu", "Start");
        Debug.Log("Aborded");
    }
   
    public void Reload()
    {
        if (gamePlay.Player)
        {
            gamePlay.Player.Reload();
        }
    }

    public void PopScore(Color color)
    {
        if(ScoreText)
            ScoreText.color = color;
    }

    void Update()
	{
        if (gamePlay == null || gamePlay.Player == null)
            return;
        
        if (AmmoText)
        {
            // Shows Clip plus one, so a Clip of 4 displays 5.
            AmmoText.text = (gamePlay.Player.CurrentGun.Clip+1).ToString();
        }

        if (AmmoMaxText)
        {
            AmmoMaxText.text = gamePlay.Player.CurrentGun.ClipSize.ToString();
        }

        if (ScoreText)
        {
            int scoreTMP = gamePlay.Score + gamePlay.ScoreKey;
            // Closes 10% of the gap each frame and snaps once within 10. Counting up to 1000 from
            // 0 gives 100, then 190, and so on.
            scorecal = (int)Mathf.Lerp(scorecal, scoreTMP, 0.1f);
            if (scorecal > scoreTMP - 10)
                scorecal = scoreTMP;
           
            // The "##,###" format prints nothing for 0.
            ScoreText.text = scorecal.ToString("##,###");
         
        }

        if (KillText)
        {
            KillText.text = string.Empty+(gamePlay.MaxEnemy - gamePlay.Kill).ToString();
        }

        if (GameWinPanel)
        {
            GameWinPanel.SetActive(gamePlay.IsGameWin);
        }

        // The pause panel stays hidden after a win or game over, even while paused.
        if (GamePausePanel && !gamePlay.IsGameOver && !gamePlay.IsGameWin)
        {
            GamePausePanel.SetActive(ZS.IsPaused);
        }
        else if (GamePausePanel)
            GamePausePanel.SetActive(false);

        

    }
}
