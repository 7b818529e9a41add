/*
 * Runs the game against a separate server process on a loopback port and checks the request lines
 * that process prints, along with the Facebook calls. The constructor and Dispose both call
 * FB.Reset, so login state, scores and posts from one test do not reach another. Dispose also
 * kills any server the test started. Player builds Settings with a new prefs file, so each launch
 * starts without saved progress unless the same Settings are passed again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Facebook.Unity;
using UnityEngine;
using Xunit;

/// <summary>The leaderboard from the game server, the server calls at start, Facebook.</summary>
public class OnlineTests : IDisposable
{
	/// <summary>The server stand-in's program on a free loopback port; Requests holds what it logged.</summary>
	sealed class Server : IDisposable
	{
		readonly Process process;
		readonly List<string> lines = new List<string>();
		public readonly string Url;

		public Server(string version = "1.0")
		{
			// Port 0 lets the system pick a free port; the listener is stopped at once so the
			// server process can bind to it.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Url = "http://127.0.0.1:" + port;
			// The server's dll path comes from the test assembly's GameServer metadata, and First
			// throws when that entry is missing.
			string dll = typeof(OnlineTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "GameServer").Value;
			// The port and version go on the command line; the version lets a test run a server
			// that is newer than the client.
			process = new Process { StartInfo = new ProcessStartInfo("dotnet", dll + " " + port + " " + version) { RedirectStandardOutput = true } };
			// Output lines arrive on another thread, so lines is locked both here and in Requests.
			process.OutputDataReceived += (_, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
			process.Start();
			process.BeginOutputReadLine();
			var clock = Stopwatch.StartNew();
			// Waits up to 10 s for a line containing "listening"; if it never appears, the
			// constructor goes on without failing.
			while (!Requests.Any(l => l.Contains("listening")) && clock.ElapsedMilliseconds < 10000)
				System.Threading.Thread.Sleep(20);
		}

		/// <summary>
		/// Returns a copy taken under the lock, so callers can count it while more lines arrive.
		/// </summary>
		public string[] Requests { get { lock (lines) return lines.ToArray(); } }

		/// <summary>Waits (at most 5 s) for that many logged requests containing the text; true when exactly that many.</summary>
		public bool Received(string text, int times = 1)
		{
			var clock = Stopwatch.StartNew();
			while (Requests.Count(l => l.Contains(text)) < times && clock.ElapsedMilliseconds < 5000)
				System.Threading.Thread.Sleep(10);
			// Counts again after the wait, so more matching requests than expected also give
			// false.
			return Requests.Count(l => l.Contains(text)) == times;
		}

		public void Dispose()
		{
			// Kill(true) ends the whole process tree before the wait and dispose.
			process.Kill(true);
			process.WaitForExit();
			process.Dispose();
		}
	}

	/// <summary>
	/// Set only by tests that start a server, which is why Dispose uses ?.
	/// </summary>
	Server server;

	public OnlineTests() => FB.Reset();

	public void Dispose()
	{
		server?.Dispose();
		FB.Reset();
	}

	/// <summary>
	/// Without a url the game points at loopback port 9, where the no-server test expects nothing
	/// to answer; the Guid gives every call its own prefs file.
	/// </summary>
	static Settings Player(string device, string url = "http://127.0.0.1:9", string version = "1.0") => new Settings
	{
		Prefs = Path.Combine(Path.GetTempPath(), "zs-test-" + Guid.NewGuid() + ".prefs"), Server = url, DeviceId = device, Version = version,
		FacebookId = "555", FacebookName = "Dana Fb",
	};

	/// <summary>A round with one headshot; then the bunker takes a zombie's fatal blow and the results page shows.</summary>
	static void PlayRound()
	{
		// Waits 900 frames before the headshot; the bunker then takes 1000 damage, and 700 frames
		// let the results page load.
		Play.StartRound();
		Play.Run("frames 900", "aim Head", "press Fire1");
		Host.Find("Bunker").GetComponent<ShieldDamage>().ApplyDamage(new ZDamage { Dm = 1000 });
		Play.Run("frames 700");
		Assert.NotNull(Host.Find("Landing"));
	}

	static ScoreInstance[] Rows() => Host.Find("Leaderboard").transform.Find("Rows").GetComponentsInChildren<ScoreInstance>();

	[Fact]
	public void LaunchRegistersThePlayerAndSaveSettingSendsANewName()
	{
		server = new Server();
		Settings settings = Play.Start(Player("dev-r", server.Url));
		Play.Run("frames 1");
		// The launch registers the device id with the device name as the player name and a score
		// of 0.
		Assert.True(server.Received("updatescore.php [dev-r," + SystemInfo.deviceName + ",0]"));

		// Saving the same name twice sends it only once; the relaunch then sends it again, for two
		// requests in all.
		Play.Run("click Mainmenu OpenPanelByName Option", "set PlayerName Ann", "click Option SaveSetting", "click Option SaveSetting", "frames 1");
		Assert.True(server.Received("updatescore.php [dev-r,Ann,0]"));

		Play.Start(settings);
		Play.Run("frames 1");
		Assert.True(server.Received("updatescore.php [dev-r,Ann,0]", 2));
	}

	[Fact]
	public void VersionCheckFailsAgainstANewerServerAndAcceptOpensTheUpdate()
	{
		server = new Server("2.0");
		Play.Start(Player("dev-v", server.Url, "2.0"));
		Play.Run("frames 1");
		// Client and server have the same version, so the check passes and no popup shows.
		Assert.True(Play.Logged("Version Check:ok"));
		Assert.Null(Host.Find("Popup"));

		Play.Start(Player("dev-v", server.Url, "1.0"));
		Play.Run("frames 1");
		// An older client gets a popup without a close button; accepting opens the update link and
		// tries to load the update scene, which cannot be loaded here.
		Assert.Equal("New version is avairable", Play.Text("Popup/Message"));
		Assert.False(ZS.popup.CloseButton.activeSelf);
		Play.Run("click Popup Accept", "frames 1");
		Assert.True(Play.Logged("OpenURL: https://itunes.apple.com/"));
		Assert.True(Play.Logged("Scene 'update' couldn't be loaded"));
	}

	[Fact]
	public void ARoundUploadsTheScoreAndTheLeaderboardListsPlayersByScore()
	{
		server = new Server();
		Play.Start(Player("dev-a", server.Url));
		PlayRound();
		int score = ZS.gameData.ScoreSaveOnce;
		Assert.True(score > 0);
		// The round's score is uploaded under the device id and device name.
		Assert.True(server.Received("updatescore.php [dev-a," + SystemInfo.deviceName + "," + score + "]"));
		// Ranked first with a score: the top-ten achievement.
		Assert.True(server.Received("getscore.php [dev-a,5,]", 2));
		Play.Run("frames 2");
		Assert.True(ZS.archivement.GetArchivement("ar31").Unlocked);

		// A second player, named through the options, ranks behind with no score; the owner tab
		// marks only that player's own row.
		Play.Start(Player("dev-b", server.Url));
		Play.Run("click Mainmenu OpenPanelByName Option", "set PlayerName Bob", "click Option SaveSetting",
			"click Mainmenu OpenPanelByName Leaderboard", "click Leaderboard LoadScore all", "frames 2");
		ScoreInstance[] rows = Rows();
		Assert.Equal(new[] { "1.", "2." }, rows.Select(r => r.Rank.text));
		Assert.Equal(new[] { SystemInfo.deviceName, "Bob" }, rows.Select(r => r.Name.text));
		// The "##,000" format pads a zero score to "000".
		Assert.Equal(new[] { score.ToString("##,000"), "000" }, rows.Select(r => r.Score.text));
		Assert.Equal(new[] { false, true }, rows.Select(r => r.OwnerTab.activeSelf));

		// A window around the player's rank (2 here), unsorted and with a duplicate, as LoadScore fills
		// it (one slot more than the players): sorted, the duplicate dropped, ranks from the player's.
		ScoreManager scores = ZS.social.ScoreManager;
		scores.Players = new[]
		{
			new PlayerScoreData { UID = "dev-b", SCORE = 10 }, new PlayerScoreData { UID = "x", SCORE = 30 },
			new PlayerScoreData { UID = "dev-b", SCORE = 10 }, new PlayerScoreData { UID = "y", SCORE = 5 }, new PlayerScoreData(),
		};
		// The empty slot and the repeated dev-b entry are dropped; sorting 30, 10, 5 in descending
		// order gives ranks 1 to 3, with dev-b flagged as the player.
		scores.SortPlayers();
		Assert.Equal(new[] { "x", "dev-b", "y" }, scores.Players.Select(p => p.UID));
		Assert.Equal(new[] { 1, 2, 3 }, scores.Players.Select(p => p.RANK));
		Assert.Equal(new[] { false, true, false }, scores.Players.Select(p => p.IsPlayer));
	}

	[Fact]
	public void WithNoServerTheCallsFailAndRetryReloadsOnceTheServerAnswers()
	{
		Play.Start(Player("dev-n"));
		Play.Run("click Mainmenu OpenPanelByName Leaderboard", "click Leaderboard LoadScore all", "frames 2");
		// Nothing listens, so the leaderboard shows Reload instead of Loading and no popup; the
		// version check logs an empty result, and no exception is logged.
		Assert.NotNull(Host.Find("Reload"));
		Assert.Null(Host.Find("Loading"));
		Assert.Null(Host.Find("Popup"));
		Assert.True(Play.Logged("Version Check:"));
		Assert.False(Play.Logged("Exception"));

		// A "404 Not Found" answer ends the load too, so a retry asks again.
		server = new Server();
		ZS.social.HOST = server.Url + "/old";
		Play.Run("click Leaderboard Retry", "frames 2");
		Assert.True(server.Received("/old/ZS/getscore.php [dev-n,5,all] -> 404"));
		ZS.social.HOST = server.Url;
		Play.Run("click Leaderboard Retry", "frames 2");
		// With the right host the retry reaches getscore a second time, and Reload hides.
		Assert.True(server.Received("getscore.php [dev-n,5,all]", 2));
		Assert.Null(Host.Find("Reload"));

		// Without its score manager the leaderboard panel waits and does not fail.
		UnityEngine.Object.Destroy(ZS.social.ScoreManager.gameObject);
		Play.Run("frames 2");
		Assert.False(Play.Logged("Exception"));
	}

	[Fact]
	public void FacebookLoginFromOptionsAndStatsUsesTheProfileAndLogsOut()
	{
		server = new Server();
		Play.Start(Player("dev-f", server.Url));
		// Logging in from the options shows the profile name, hides the PlayerName field and
		// registers the player under the Facebook id 555.
		Play.Run("click Mainmenu OpenPanelByName Option", "click Option LogIn", "frames 1");
		Assert.Equal("Dana Fb", Play.Text("Option/Profile/ProfileName"));
		Assert.Null(Host.Find("PlayerName"));
		Assert.True(server.Received("updatescore.php [555,Dana Fb,0]"));

		// After logging out, the options show the Login button again.
		Play.Run("click Option LogOut");
		Assert.False(FB.IsLoggedIn);
		Assert.True(Host.Find("Option").transform.Find("Login").gameObject.activeSelf);

		// Logging in from the stats page shows its Share button.
		Play.Run("click Mainmenu OpenPanelByName Stat", "click Stat FacebookLogin");
		Assert.True(FB.IsLoggedIn);
		Assert.True(Host.Find("Stat").transform.Find("Share").gameObject.activeSelf);

		// Declining the games-activity permission ends the friends' score load.
		FB.LogOut();
		FB.LogInWithReadPermissions(new List<string> { "public_profile" });
		Play.Run("frames 3", "click Mainmenu OpenPanelByName Leaderboard", "click Leaderboard LoadFacebookScore");
		Assert.Equal("Prompting for Games Activity Permissions for read Scores", Play.Text("Popup/Message"));
		// The friends' score load stays in progress while the permission popup is open, and
		// cancelling the popup ends it.
		Assert.True(ZS.social.ScoreManager.IsLoadingScore);
		Play.Run("click Popup Cancel");
		Assert.False(ZS.social.ScoreManager.IsLoadingScore);
	}

	[Fact]
	public void ARoundPostsABetterScoreToFacebookAndSharesTheSnapshot()
	{
		// No server is started here; only the Facebook side is checked.
		Play.Start(Player("dev-p"));
		Play.Run("click Mainmenu OpenPanelByName Option", "click Option LogIn", "click Mainmenu OpenPanelByName Start");
		PlayRound();
		// A round's score asks for publish permission, and accepting posts it as the player's
		// Facebook score.
		Assert.Equal("Prompting for Publish Permissions for Scores", Play.Text("Popup/Message"));
		Play.Run("click Popup Accept");
		Assert.Equal(ZS.gameData.ScoreSaveOnce, FB.Scores["555"].score);

		// Sharing the results page's capture posts one photo with a non-empty image.
		Play.Run("click Captured Share", "frames 1");
		Assert.Equal("photo", FB.Posts.Single().Kind);
		Assert.NotEmpty(FB.Posts[0].Image);

		// Facebook already holds a better score: nothing is posted.
		FB.Scores["555"] = ("Dana Fb", 99999);
		ZS.social.UpdateMyFacebookScore(ZS.gameData.ScoreSaveEncrypted);
		Assert.Null(Host.Find("Popup"));
		Assert.Equal(99999, FB.Scores["555"].score);

		// A friend with a lower score is listed second, and only the player's row has the owner
		// tab.
		FB.Scores["777"] = ("Fay", 50);
		Play.Run("click Mainmenu OpenPanelByName Leaderboard", "click Leaderboard LoadFacebookScore", "frames 1");
		ScoreInstance[] rows = Rows();
		Assert.Equal(new[] { "Dana Fb", "Fay" }, rows.Select(r => r.Name.text));
		Assert.Equal(new[] { "1.", "2." }, rows.Select(r => r.Rank.text));
		Assert.Equal(new[] { true, false }, rows.Select(r => r.OwnerTab.activeSelf));
	}

	[Fact]
	public void SharingAsksToLogInThenForPublishingAndPosts()
	{
		Play.Start(Player("dev-s"));
		// The player cancels the login dialog: nothing is shared and nothing fails.
		FB.CancelLogin = true;
		// Accepts the share and login popups, and also shares an image directly, while every login
		// is cancelled.
		Play.Run("click Mainmenu OpenPanelByName Stat", "click Stat ShareScore", "click Popup Accept", "click Popup Accept");
		ZS.social.ShareImage(new Texture2D(4, 4));
		Play.Run("click Popup Accept", "frames 1");
		Assert.False(FB.IsLoggedIn);
		Assert.False(Play.Logged("Exception"));
		FB.CancelLogin = false;

		// Logged out, sharing first asks to capture the screen and then asks to log in; the login
		// itself posts nothing.
		Play.Run("click Stat ShareScore");
		Assert.Equal("Capture screen and share to facebook?", Play.Text("Popup/Message"));
		Play.Run("click Popup Accept");
		Assert.Equal("Need to Log in with Facebook", Play.Text("Popup/Message"));
		Play.Run("click Popup Accept");
		Assert.True(FB.IsLoggedIn);
		Assert.Empty(FB.Posts);

		// Logged in but without publish permission, sharing asks for that permission before the
		// photo is posted.
		Play.Run("click Stat ShareScore", "click Popup Accept");
		Assert.Equal("Prompting for Publish Permissions for Scores", Play.Text("Popup/Message"));
		Play.Run("click Popup Accept", "frames 1");
		Assert.Equal("photo", FB.Posts.Single().Kind);

		// Score and best score go out as feed posts, both shown as 000 since no score has been
		// made yet.
		Play.Run("click Game ShareScoreData", "click Game ShareHighScoreData");
		Assert.Equal(new[] { "Score 000", "Best Score 000" }, FB.Posts.Skip(1).Select(p => p.Fields["name"]));
		Assert.All(FB.Posts.Skip(1), p => Assert.Equal("feed", p.Kind));
	}
}
