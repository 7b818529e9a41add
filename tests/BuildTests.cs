/*
 * Checks that progress saved with Save survives a relaunch on the same Settings, unreadable money
 * reads back as zero, and a headshot scores while a shot into the sky only counts as a miss.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BuildTests
{
	[Fact]
	public void ProgressPersistsEncrypted()
	{
		Settings settings = Play.Start();
		ZS.gameData.AddMoney(1234);
		ZS.gameData.AddKill(7);
		ZS.gameData.Day = 4;
		ZS.gameData.Level = 3;
		ZS.gameData.AccuracySave = 75.5f;
		ZS.gameData.Save();
		// The prefs file must not hold the money amount as plain text.
		Assert.DoesNotContain("1234", File.ReadAllText(settings.Prefs));

		Play.Start(settings);
		Assert.Equal(1234, ZS.gameData.Money);
		Assert.Equal(7, ZS.gameData.GetAllKill());
		Assert.Equal(4, ZS.gameData.Day);
		Assert.Equal(3, ZS.gameData.Level);
		Assert.Equal(75.5f, ZS.gameData.AccuracySave);

		PlayerPrefs.SetString("Money", "not a cipher");
		Play.Start(settings);
		Assert.Equal(0, ZS.gameData.Money);
	}

	[Fact]
	public void HeadshotKillsAndAMissIsReverted()
	{
		Play.Start();
		Play.StartRound();
		Play.Run("frames 900", "aim Head", "press Fire1");
		Assert.Equal(1, ZS.gamePlay.Kill);
		Assert.Equal(1, ZS.gamePlay.HeadShotCount);
		Assert.Equal(1, ZS.gamePlay.HitCount);

		// The missed shot counts as a shot but not as a hit, and it ends the headshot combo.
		Play.Run("frames 120", "aim Sky", "press Fire1", "frames 2");
		Assert.Equal(2, ZS.gamePlay.ShootCount);
		Assert.Equal(1, ZS.gamePlay.HitCount);
		Assert.Equal(0, ZS.gamePlay.HeadCombo);
		Assert.Equal(1, ZS.gamePlay.misscount);
	}
}
