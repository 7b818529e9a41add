/*
 * Drives the results page, shop, in-app purchase, achievement and level panels with Play.Run
 * commands ("click", "set", "frames") and checks GameData, the prefs and the on-screen text. Item,
 * Rows, Shown and Showing read the current state. AfterRound enters the Bunker round, lets a
 * callback write the round's values, encrypts the score and reloads the Menu scene on a given
 * panel. Tests that relaunch with the same Settings check what was written to the prefs.
 */
using System.Globalization;
using System.Linq;
using GameMenuKit;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>Results page, shop, in-app purchases, achievements and levels, driven as the player does.</summary>
public class EconomyTests
{
	static GameData Data => ZS.gameData;

	/// <summary>
	/// First throws when no item has exactly that name.
	/// </summary>
	static ItemData Item(string name) => ZS.itemManager.Items.First(i => i.Name == name);

	static bool Shown(string name) => Host.Find(name) != null;

	/// <summary>
	/// Item names of the rows under Store/Rows in child order, so the asserts check both which
	/// items are listed and their order.
	/// </summary>
	static string[] Rows() => Host.Find("Store").transform.Find("Rows").Cast<Transform>().Select(r => r.GetComponent<ItemInstance>().Item.Name).ToArray();

	/// <summary>
	/// Matches the whole text of any Text component, not a substring.
	/// </summary>
	static bool Showing(string text) => Object.FindObjectsOfType<Text>().Any(t => t.text == text);

	/// <summary>Into a round, set what the round writes, then back to the menu with that panel, as the round's end does.</summary>
	static void AfterRound(string panel, System.Action results = null)
	{
		// The round is entered before the callback runs, so the values it writes are the ones left
		// in GameData when the menu loads.
		Play.Run("click Start StartGame", "frames 3");
		results?.Invoke();
		// Encrypts ScoreSaveOnce after the callback, so a score set in the callback is the one
		// that gets encrypted.
		Data.ScoreSaveEncrypted = Data.aes.Encrypt(Data.ScoreSaveOnce.ToString());
		// Sixty frames give the reopened panel time to fill in.
		GMK.GameMenuKitManager.LoadScene("Menu", panel);
		Play.Run("frames 60");
	}

	[Fact]
	public void ResultsPageCreditsTheRewardOnce()
	{
		Play.Start();
		AfterRound("Landing", () =>
		{
			Data.Level = 25;
			Data.KillSaveOnce = 20;
			Data.MaxComboOnce = 5;
			Data.MoneyBonus = 30;
			Data.MaxDistance = 90;
			Data.MaxDistanceOnce = 60;
			Data.ShootCountOnce = 8;
			Data.HitCountOnce = 6;
			Data.ScoreSaveOnce = 1234;
			Data.IsGameComplete = true;
		});

		// (20 + 10 x 5 + 30) x 1.25 at level 25, then 80 for this round's shot over 50 m (not the best
		// of all rounds, 90 m).
		Assert.Equal("$205", Play.Text("Landing/Reward"));
		Assert.Equal(205, Data.Money);
		// 6 hits out of 8 shots shows as 75 %.
		Assert.Equal("75 %", Play.Text("Landing/Accuracy"));
		Assert.Equal("1,234", Play.Text("Landing/Score"));
		Assert.Equal("20", Play.Text("Landing/Kills"));
		// IsGameComplete was true and no snapshot was set, so only the Complete stamp shows.
		Assert.True(Shown("Complete"));
		Assert.False(Shown("Failed"));
		Assert.False(Shown("Snapshot"));

		// Leaving the results page and opening it again must not pay a second time: money stays
		// 205 in memory and in the encrypted prefs.
		Play.Run("click Mainmenu OpenPanelByName Start", "click Mainmenu OpenPanelByName Landing", "frames 2");
		Assert.Equal(205, Data.Money);
		Assert.Equal("205", Data.aes.Decrypt(PlayerPrefs.GetString("Money")));
	}

	[Fact]
	public void ResultsPageFailStampKillTotalsAndSnapshot()
	{
		Play.Start();
		AfterRound("Landing", () =>
		{
			// A thousand kills and no shots recorded in this round.
			Data.AddKill(1000);
			Data.MoneyBonus = 5000;
			Data.IsGameComplete = false;
			Data.NiceSnapShot = new Texture2D(4, 4);
		});

		Assert.True(Shown("Failed"));
		Assert.False(Shown("Complete"));
		// With no shots recorded, accuracy shows 0 %.
		Assert.Equal("0 %", Play.Text("Landing/Accuracy"));
		Assert.True(Shown("Snapshot"));
		Assert.True(Shown("Captured"));
		// Achievements are checked here by position: after a thousand kills, those at 15, 16 and
		// 22 unlock and those at 17 and 23 stay locked.
		Archivement[] a = ZS.archivement.Archinvements;
		Assert.True(a[15].Unlocked && a[16].Unlocked && a[22].Unlocked);
		Assert.False(a[17].Unlocked || a[23].Unlocked);
		// The ARCH_UNLOCK string records ar17 with a 0, which matches its locked state.
		Assert.Contains("ar17|0", PlayerPrefs.GetString("ARCH_UNLOCK"));
	}

	[Fact]
	public void ShopTabsFollowTheRequireRules()
	{
		Play.Start();
		Play.Run("click Mainmenu OpenPanelByName Store");
		// With nothing bought, the gun tab lists only M24 and Barrett.
		Assert.Equal(new[] { "M24", "Barrett" }, Rows());

		Data.AddMoney(25000);
		// Buying the second row, Barrett, adds Dragunov to the list when the gun tab (tab 0) is
		// opened again.
		Play.Run("click ItemRow#2 Purchase", "click Store ChooseStore 0");
		Assert.Equal(new[] { "M24", "Barrett", "Dragunov" }, Rows());

		// Laser (Require 1) waits for every upgrade at its max.
		Play.Run("click Store ChooseStore 2");
		Assert.Equal(new[] { "Silencer" }, Rows());
		// Buys each upgrade through the item manager until it reaches its max; every purchase must
		// succeed with the money left.
		foreach (ItemData up in ZS.itemManager.Items.Where(i => i.Type == ItemType.Upgrade))
			while (up.UpgradeValue < up.UpgradeValueMax) Assert.True(ZS.itemManager.PurchseItem(up));
		Play.Run("click Store ChooseStore 2");
		Assert.Equal(new[] { "Silencer", "Laser" }, Rows());
		// Maxing every upgrade also unlocks ar26.
		Assert.True(ZS.archivement.GetArchivement("ar26").Unlocked);
	}

	[Fact]
	public void BuyingAnUpgradeSpendsSavesAndStopsAtItsMax()
	{
		Settings settings = Play.Start();
		Data.AddMoney(1000);
		// Damage is the first row of the upgrade tab (tab 1).
		Play.Run("click Mainmenu OpenPanelByName Store", "click Store ChooseStore 1", "click ItemRow#1 Purchase");
		ItemData damage = Item("Damage");
		// One purchase raises Damage to 1.5, and the game data's damage multiplier follows it; the
		// next step is now priced at 750.
		Assert.Equal(1.5f, damage.UpgradeValue);
		Assert.Equal(1.5f, Data.DamageMult);
		Assert.Equal("$750", Play.Text("ItemRow#1/Price"));
		Assert.Equal("Damage 150%", Play.Text("ItemRow#1/UpgradeValue"));
		// Of the 1000, the 500 price leaves 500 in the encrypted prefs, and 500 is added as
		// experience.
		Assert.Equal("500", Data.aes.Decrypt(PlayerPrefs.GetString("Money")));
		Assert.Equal(500, Data.Exp);

		// 500 does not pay 750: nothing changes and the in-app purchase page opens.
		Play.Run("click ItemRow#1 Purchase");
		Assert.Equal(1.5f, damage.UpgradeValue);
		Assert.Equal(500, Data.Money);
		Assert.True(Shown("IAP"));
		Assert.False(Shown("Store"));

		Data.AddMoney(250);
		// The extra 250 makes up the 750, so Damage reaches 2, its max: the row shows Max, its Buy
		// button hides and ar25 unlocks.
		Play.Run("click Mainmenu OpenPanelByName Store", "click Store ChooseStore 1", "click ItemRow#1 Purchase", "frames 1");
		Assert.Equal(2f, damage.UpgradeValue);
		Assert.True(Shown("Max"));
		Assert.False(Host.Find("ItemRow#1").transform.Find("Buy").gameObject.activeSelf);
		Assert.True(ZS.archivement.GetArchivement("ar25").Unlocked);

		// After the relaunch the upgrade level, its price step, money and experience are all read
		// back from the prefs.
		Play.Start(settings);
		Assert.Equal(2f, Item("Damage").UpgradeValue);
		Assert.Equal(500, Item("Damage").PriceAdd);
		Assert.Equal(0, Data.Money);
		Assert.Equal(1000, Data.Exp);

		// Under a locale with a decimal comma, a half step is saved and read back the same.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("") { NumberFormat = { NumberDecimalSeparator = "," } };
		Data.AddMoney(500);
		Assert.True(ZS.itemManager.PurchseItem(Item("Clip size")));
		Play.Start(settings);
		// The culture is restored before the asserts, so a failing assert cannot leave the comma
		// culture set for later tests.
		CultureInfo.CurrentCulture = culture;
		Assert.Equal(1.5f, Item("Clip size").UpgradeValue);
		// Cooldown, which was never bought, stays at 1.
		Assert.Equal(1f, Item("Cooldown").UpgradeValue);
	}

	[Fact]
	public void OneGunInUseAndTogglesApplyToGameData()
	{
		Settings settings = Play.Start();
		Data.AddMoney(6500);
		// Buying Barrett also puts it in use and takes M24 out of use, so GunIndex moves to 1.
		Play.Run("click Mainmenu OpenPanelByName Store", "click ItemRow#2 Purchase");
		Assert.True(Item("Barrett").isUsed);
		Assert.False(Item("M24").isUsed);
		Assert.Equal(1, Data.GunIndex);

		// Turning on the first row's Use toggle switches back to M24 and to GunIndex 0.
		Play.Run("set Use#1 true");
		Assert.True(Item("M24").isUsed);
		Assert.False(Item("Barrett").isUsed);
		Assert.Equal(0, Data.GunIndex);
		// The gun in use cannot be switched off: some gun is always in use.
		Play.Run("set Use#1 false", "frames 1");
		Assert.True(Item("M24").isUsed);

		// The first row of tab 2 is the Silencer: buying it switches it on in the game data, and
		// turning its toggle on and then off switches it off again.
		Play.Run("click Store ChooseStore 2", "click ItemRow#1 Purchase");
		Assert.True(Data.Silencer);
		Play.Run("set Use#1 true", "set Use#1 false");
		Assert.False(Data.Silencer);

		Play.Start(settings);
		// The gun in use, the purchase and the silencer being off are all read back after the
		// relaunch.
		Assert.True(Item("M24").isUsed && Item("Barrett").isPurchased && !Item("Silencer").isUsed);
	}

	[Fact]
	public void BoughtValuesReachThePlay()
	{
		Play.Start();
		Data.AddMoney(6000);
		// Buys Barrett and the first two upgrade rows, then goes back to Start before the round.
		Play.Run("click Mainmenu OpenPanelByName Store", "click ItemRow#2 Purchase", "click Store ChooseStore 1",
			"click ItemRow#1 Purchase", "click ItemRow#2 Purchase", "click Mainmenu OpenPanelByName Start");
		Play.StartRound();

		Gun gun = ZS.gamePlay.Player.CurrentGun;
		Assert.Equal("Barrett", gun.name);
		Assert.Equal(4 + 15, gun.ClipSize);
		// The recoil upgrade lowers the kick.
		Assert.Equal(1f / (1f + Data.RecoilReduce), gun.KickPower);
		Assert.True(gun.KickPower < 1f);
		ExplosiveObject barrel = Host.Find("Barrel").GetComponent<ExplosiveObject>();
		Play.Run("aim Barrel", "press Fire1");
		// 200 x (1 + 1.5) from a barrel of 10.
		Assert.Equal(-490, barrel.HP);
	}

	[Fact]
	public void PackPurchaseIsUnpaidUntilTheStoreApproves()
	{
		Play.Start();
		// The menu loaded again: the store answers this page, not the first one.
		AfterRound("IAP");
		Assert.Equal(new[] { "Gold pack 1", "Gold pack 2", "Gold pack 3", "Gold pack 4" },
			Host.Find("IAP").transform.Find("Rows").Cast<Transform>().Select(r => r.GetComponent<IAPInstance>().Item.Name));

		// With no store to approve it, buying the second pack logs a failure, clears Buying and
		// the preload overlay, and credits nothing.
		Play.Run("click PackRow#2 Purchase");
		Assert.True(Play.Logged("OnPurchaseFailed: FAIL. Product: 'iap2'"));
		Assert.False(ZS.iap.Buying);
		Assert.False(Shown("Preload"));
		Assert.Equal(0, Data.Money);

		// An approval that comes later still pays: on the next frame 62000 is credited, shown in
		// the pop-up and saved encrypted.
		UnityPurchasing.TestApprovePurchase("iap2");
		Play.Run("frames 1");
		Assert.Equal(62000, Data.Money);
		Assert.Equal("+ $62,000", Play.Text("PurchasePopup/Amount"));
		Assert.Equal("62000", Data.aes.Decrypt(PlayerPrefs.GetString("Money")));
	}

	[Fact]
	public void CancelEndsAStuckPurchaseAndRestoreAnswers()
	{
		Play.Start();
		// Buying the unknown iap9 fails but leaves the preload overlay up, and while it is up a
		// pack purchase is not attempted.
		Play.Run("click Mainmenu OpenPanelByName IAP", "click Purchases Buy iap9");
		Assert.True(Play.Logged("BuyProductID: FAIL. Not purchasing product"));
		Assert.True(Shown("Preload"));
		Play.Run("click PackRow#1 Purchase");
		Assert.False(Play.Logged("Purchasing product asychronously"));

		// CancelPurchase clears the overlay, and the next pack purchase goes through.
		Play.Run("click IAP CancelPurchase");
		Assert.False(Shown("Preload"));
		Play.Run("click PackRow#1 Purchase");
		Assert.True(Play.Logged("Purchasing product asychronously: 'iap1'"));

		Play.Run("click Purchases RestorePurchases");
		// Restoring is not supported on the Linux player, and the log says so.
		Assert.True(Play.Logged("RestorePurchases FAIL. Not supported on this platform. Current = LinuxPlayer"));
	}

	[Fact]
	public void AchievementPopsUpCountsAndPaysOnceClaimed()
	{
		Settings settings = Play.Start();
		// A fresh launch already has ar16 unlocking; 15 frames later its pop-up shows and the
		// badge count is 1.
		Assert.True(ZS.archivement.GetUnlocking("ar16"));
		Play.Run("frames 15");
		Assert.Equal("Killer", Play.Text("AchievementPopup/Name"));
		Assert.Equal("500 kills", Play.Text("AchievementPopup/Description"));
		Assert.Equal("1", Play.Text("Achievement/Badge/Count"));

		// Claiming pays the 500 and shows the reward text; the badge then hides.
		Play.Run("click Game ArchivementClaim ar16 true", "frames 15");
		Assert.Equal(500, Data.Money);
		Assert.True(Showing("Achievement Reward + $500"));
		Assert.False(Shown("Badge"));

		// An in-game achievement is earned again once claimed, with or without a pop-up display.
		Archivement again = ZS.archivement.GetArchivement("ar16");
		again.Type = ArchivementType.Ingame;
		Data.ActionArchivement = null;
		// SetTmp with no ActionArchivement counts ar16 as unlocking again, both in the temporary
		// set and in the main one.
		ZS.archivement.SetTmp();
		Assert.True(ZS.archivement.GetUnlockingTmp("ar16"));
		Assert.True(ZS.archivement.GetUnlocking("ar16"));
		Assert.False(again.isClaimed);
		// Puts back the claimed flag and History type, which were changed above for this check.
		again.isClaimed = true;
		again.Type = ArchivementType.History;

		// After the relaunch the claim is kept, the 500 is not paid again, and ar16 neither
		// unlocks again nor shows the badge.
		Play.Start(settings);
		Archivement killer = ZS.archivement.GetArchivement("ar16");
		Assert.True(killer.Unlocked && killer.isClaimed);
		Assert.Equal(500, Data.Money);
		Assert.False(ZS.archivement.GetUnlocking("ar16"));
		Assert.False(Shown("Badge"));
	}

	[Fact]
	public void PurchaseExperienceLevelsUpWithTheRates()
	{
		Play.Start();
		Data.AddMoney(5000);
		// The panel's bar is optional: without it the panel still follows the levels.
		LevelPanel panel = Object.FindObjectOfType<LevelPanel>();
		ValueBar bar = panel.LvBar;
		panel.LvBar = null;
		// Barrett's 5000 price goes entirely into experience.
		Assert.True(ZS.itemManager.PurchseItem(Item("Barrett")));
		Assert.Equal(5000, Data.Exp);

		// 1400 at level 1, then 2800: one level each 0.8 s.
		Play.Run("frames 65");
		Assert.Equal(2, Data.Level);
		Assert.False(Play.Logged("LevelPanel"));
		panel.LvBar = bar;
		Assert.True(Showing(" Level up! 2"));
		Assert.True(Showing("Money bonus +2%"));
		Play.Run("frames 50");
		Assert.Equal(3, Data.Level);
		// 5000 - 1400 - 2800 leaves 800; the next level needs 4200 (1400 x 3), and the rates
		// become 3 %.
		Assert.Equal(800, Data.Exp);
		Assert.Equal(4200, Data.ExpMax);
		Assert.Equal(0.03f, Data.GoldBonusRate);
		Assert.Equal("Level 3", Play.Text("Level/LevelText"));
		Assert.Equal("Money gain + 3% Score +3%", Play.Text("Level/Rates"));
		Play.Run("frames 120");
		// The fill's width settles to 800/4200 of the 200-wide bar, about 38.1, checked to one
		// decimal.
		Assert.Equal(200f * 800 / 4200, Host.Find("Level").transform.Find("Bar/Fill").GetComponent<RectTransform>().sizeDelta.x, 1);
	}
}
