/*
 * Drives the menu and the start of a round with Play commands. It checks that the Start panel
 * shows saved progress, that the checkpoint day cycles, and that pause, resume, reload and abort
 * work. It also covers options and stats, free gold offers, the tutorial, and helpers that keep
 * running across a scene load. Tests that relaunch with the same Settings check what was written
 * to the prefs.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	static bool Shown(string name) => Host.Find(name) != null;

	[Fact]
	public void LaunchShowsTheStartPanelWithTheLastRunsProgress()
	{
		Settings settings = Play.Start();
		ZS.gameData.AddMoney(1500);
		ZS.gameData.AddKill(7);
		ZS.gameData.ScoreSave = 900;
		ZS.gameData.Day = 3;
		ZS.gameData.MaxDay = 5;
		ZS.gameData.Save();

		// The relaunch reads back money, kills, score and day from the prefs written by Save.
		Play.Start(settings);
		Assert.Equal("Menu", Engine.ActiveScene);
		// Host.Screen lists the open panels; carriage returns are removed so the check works with
		// either line ending.
		Assert.Contains("panels: Start\n", Host.Screen().Replace("\r", ""));
		Assert.Equal("$1,500", Play.Text("Start/Money"));
		Assert.Equal("7", Play.Text("Start/Kills"));
		Assert.Equal("900", Play.Text("Start/Score"));
		Assert.Equal("Day 3", Play.Text("Start/Day"));
		// The checkpoint is offered only when starting again from day 1.
		Assert.False(Shown("CheckPoint"));
	}

	[Fact]
	public void StartGameLoadsTheRoundWithTheOpeningScreen()
	{
		Play.Start();
		Assert.False(Shown("CheckPoint"));
		// Three frames let the Bunker scene load and show its opening screen.
		Play.Run("click Start StartGame", "frames 3");
		Assert.Equal("Bunker", Engine.ActiveScene);
		Assert.Equal("Day 1", Play.Text("CutSceneOpening/Day"));
		Assert.True(ZS.gamePlay.MaxEnemy > 0);
		Assert.Equal(ZS.gamePlay.MaxEnemy + " Zombies", Play.Text("CutSceneOpening/Zombies"));
		// The HUD stays hidden until StartGame is clicked on the opening screen.
		Assert.False(Shown("HUD"));

		Play.Run("click CutSceneOpening StartGame");
		Assert.False(Shown("CutSceneOpening"));
		Assert.True(Shown("HUD"));
	}

	[Fact]
	public void CheckpointStepsTheStartDayAndTheRoundStartsThere()
	{
		Settings settings = Play.Start();
		ZS.gameData.MaxDay = 12;
		ZS.gameData.Save();
		Play.Start(settings);
		// With MaxDay 12 the checkpoint offers day 11, while the start day stays at 1 until a
		// checkpoint is chosen.
		Assert.True(Shown("CheckPoint"));
		Assert.Equal("11", Play.Text("CheckpointDay"));
		Assert.Equal("Day 1", Play.Text("Start/Day"));

		// MaxDay 12: 11, 1, 6, 11, as UseCheckpoint's comment says.
		foreach (string day in new[] { "Day 11", "Day 1", "Day 6", "Day 11", "Day 1", "Day 6" })
		{
			Play.Run("click Start UseCheckpoint");
			Assert.Equal(day, Play.Text("Start/Day"));
		}
		Play.Run("click Start StartGame", "frames 3");
		// After six clicks the cycle is on Day 6 again, and the round starts on that day.
		Assert.Equal(6, ZS.gameData.Day);
		Assert.Equal("Day 6", Play.Text("CutSceneOpening/Day"));
	}

	[Fact]
	public void PauseResumeReloadAndAbortInARound()
	{
		Play.Start();
		Play.StartRound();
		Play.Run("click GamePlay Pause");
		Assert.True(ZS.IsPaused);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("Paused", Play.Text("Pause/Message"));
		// While paused a shot is not counted.
		Play.Run("press Fire1");
		Assert.Equal(0, ZS.gamePlay.ShootCount);

		// The same button resumes.
		Play.Run("click GamePlay Pause");
		Assert.False(ZS.IsPaused);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Shown("Pause"));

		// Resume clears the pause just as the pause button does.
		Play.Run("click GamePlay Pause", "click GamePlay Resume");
		Assert.False(ZS.IsPaused);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Shown("Pause"));

		Gun gun = ZS.gamePlay.Player.CurrentGun;
		int full = gun.Clip;
		Play.Run("aim Sky", "press Fire1");
		Assert.Equal(1, ZS.gamePlay.ShootCount);
		Assert.Equal(full - 1, gun.Clip);
		// Reload refills the clip to what it held before the shot.
		Play.Run("click GamePlay Reload");
		Assert.Equal(full, gun.Clip);

		// Aborting from a pause returns to the menu with time running again, so the pause's zero
		// time scale does not carry over.
		Play.Run("click GamePlay Pause", "click GamePlay Abord", "frames 3");
		Assert.True(Play.Logged("Aborded"));
		Assert.Equal("Menu", Engine.ActiveScene);
		Assert.Contains("panels: Start\n", Host.Screen().Replace("\r", ""));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void OptionsApplyPersistAndReset()
	{
		Settings settings = Play.Start();
		Play.Run("click Mainmenu OpenPanelByName Option", "set AimSensitivity 1.5", "set SoundVolume 0.3", "set MusicVolume 0.2",
			"set RagdollTime 20", "set ActionCam false", "set PlayerName Zed");
		GameData data = ZS.gameData;
		Assert.Equal(1.5f, data.AimSensitivity);
		Assert.Equal(0.3f, data.SFXVolume);
		// Sound volume also sets the global listener volume, and music volume goes to the music
		// source.
		Assert.Equal(0.3f, AudioListener.volume);
		Assert.Equal(0.2f, Object.FindObjectsOfType<MusicVolumeControl>()[0].MusicSource.volume);
		Assert.Equal(20f, data.RagdollDuration);
		Assert.Equal("Zed", data.PlayerName);
		// With the action cam off, slow motion does nothing.
		AS_SniperKit.ActionCam.SlowmotionNow(0.1f, 2);
		Assert.Equal(1f, Time.timeScale);

		// SaveSetting writes the options; the relaunch reads them back, and the option panel
		// displays them.
		Play.Run("click Option SaveSetting");
		Play.Start(settings);
		data = ZS.gameData;
		Assert.Equal((1.5f, 0.3f, 0.2f, 20f, false), (data.AimSensitivity, data.SFXVolume, data.MusticVolume, data.RagdollDuration, data.ActionCamEnable));
		Assert.Equal("Zed", ZS.social.PlayerName);
		Play.Run("click Mainmenu OpenPanelByName Option");
		Assert.Contains("Canvas/Mainmenu/Option/AimSensitivity: 1.5", Host.Screen());
		Assert.Contains("Canvas/Mainmenu/Option/ActionCam: off", Host.Screen());
		Assert.Contains("Canvas/Mainmenu/Option/PlayerName: Zed", Host.Screen());

		// Reset applies the defaults at once, and the relaunch shows that they were also saved.
		Play.Run("click Option Reset", "frames 1");
		Assert.Equal((1f, 1f, 1f, 60f, true), (data.AimSensitivity, data.SFXVolume, data.MusticVolume, data.RagdollDuration, data.ActionCamEnable));
		Assert.Contains("Canvas/Mainmenu/Option/MusicVolume: 1", Host.Screen());
		Play.Start(settings);
		data = ZS.gameData;
		Assert.Equal((1f, 1f, 1f, 60f, true), (data.AimSensitivity, data.SFXVolume, data.MusticVolume, data.RagdollDuration, data.ActionCamEnable));
	}

	[Fact]
	public void StatsPageShowsTheSavedStats()
	{
		Settings settings = Play.Start();
		Play.Run("click Mainmenu OpenPanelByName Stat");
		// With no data, accuracy is 0 % and the score is padded to three digits.
		Assert.Equal("0 %", Play.Text("Stat/Accuracy"));
		Assert.Equal("000", Play.Text("Stat/Score"));

		// These setters keep the values across the relaunch without a Save call.
		ZS.gameData.MaxDay = 4;
		ZS.gameData.HighScore = 12345;
		ZS.gameData.MaxCombo = 6;
		ZS.gameData.ShootCountSave = 3;
		ZS.gameData.HitCountSave = 2;
		ZS.gameData.AddKill(9);
		Play.Start(settings);
		Play.Run("click Mainmenu OpenPanelByName Stat");
		Assert.Equal("4", Play.Text("Stat/Day"));
		Assert.Equal("9", Play.Text("Stat/Kills"));
		Assert.Equal("12,345", Play.Text("Stat/Score"));
		Assert.Equal("6", Play.Text("Stat/Combo"));
		// 2 hits out of 3 shots shows as 66 %, so the percentage is cut off, not rounded.
		Assert.Equal("66 %", Play.Text("Stat/Accuracy"));
	}

	[Fact]
	public void FreeGoldOffersPayOnceAndHide()
	{
		Settings settings = Play.Start();
		Play.Run("click Mainmenu OpenPanelByName FreeGold");
		Assert.True(Shown("Offer2") && Shown("Offer3"));

		// Each offer pays 2500 once; the offer then hides and a second click on it pays nothing.
		Play.Run("click FreeGold AcceptFreeGold2");
		Assert.Equal(2500, ZS.gameData.Money);
		Assert.False(Shown("Offer2"));
		Assert.True(Shown("Offer3"));
		Play.Run("click FreeGold AcceptFreeGold2", "click FreeGold AcceptFreeGold3", "click FreeGold AcceptFreeGold3", "frames 15");
		Assert.Equal(5000, ZS.gameData.Money);
		Assert.False(Shown("Offer3"));
		// The action text shows the last payment.
		Assert.Equal("Money + 2500", Play.Text("ActionText/Text"));

		// After the relaunch both paid offers stay hidden and pay nothing more, while Offer1
		// shows.
		Play.Start(settings);
		Play.Run("click Mainmenu OpenPanelByName FreeGold", "click FreeGold AcceptFreeGold2");
		Assert.Equal(5000, ZS.gameData.Money);
		Assert.False(Shown("Offer2") || Shown("Offer3"));
		Assert.True(Shown("Offer1"));
	}

	[Fact]
	public void TutorialShowsOnTheFirstRoundOnlyAndATipShows()
	{
		Play.Start();
		Play.Run("click Start StartGame", "frames 3");
		Assert.True(Shown("Tutorial"));
		Assert.Contains(Play.Text("Tips/Tip"), Host.Find("Tips").GetComponent<Tips>().TipsList);
		Play.Run("frames 200");
		// The tutorial is still up 200 frames after the load and is gone 45 frames later.
		Assert.True(Shown("Tutorial"));
		Play.Run("frames 45");
		Assert.False(Shown("Tutorial"));

		// A second round, after aborting, skips the tutorial but still picks a tip.
		Play.Run("click GamePlay Abord", "frames 3", "click Start StartGame", "frames 3");
		Assert.Equal("Bunker", Engine.ActiveScene);
		Assert.False(Shown("Tutorial"));
		Assert.False(string.IsNullOrEmpty(Play.Text("Tips/Tip")));
	}

	[Fact]
	public void PreviewerTurnsAndTheHelpersLockTheMouseAndOutliveALoad()
	{
		Play.Start();
		Play.Run("click Mainmenu OpenPanelByName Store", "frames 60");
		// Sixty frames turn the gun model in the store to about 1 degree.
		Assert.InRange(Host.Find("GunModel").transform.eulerAngles.y, 0.9f, 1.1f);

		// Locking the mouse hides the cursor and locks it; unlocking frees it again.
		MouseLock.MouseLocked = true;
		Assert.False(Cursor.visible);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		MouseLock.MouseLocked = false;
		Assert.Equal(CursorLockMode.None, Cursor.lockState);

		int steps = 0;
		// A coroutine started through Coroutiner keeps stepping across the load into Bunker and
		// finishes its five steps, yet no object named Coroutiner can be found afterwards.
		Coroutiner.StartCoroutine(Count(() => steps++));
		Play.Run("click Mainmenu OpenPanelByName Start", "click Start StartGame", "frames 5");
		Assert.Equal("Bunker", Engine.ActiveScene);
		Assert.Equal(5, steps);
		Assert.False(GameObject.Find("Coroutiner"));
	}

	/// <summary>
	/// Calls step once a frame, five times, then ends.
	/// </summary>
	static System.Collections.IEnumerator Count(System.Action step)
	{
		for (int i = 0; i < 5; i++)
		{
			step();
			yield return null;
		}
	}
}
