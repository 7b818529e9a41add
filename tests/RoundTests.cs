using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A round in the "Bunker" scene: spawning, shooting and scoring, the win, the loss, the world.</summary>
public class RoundTests
{
	static GamePlay Game => ZS.gamePlay;
	static int Score => Game.Score + Game.ScoreKey;
	static GameObject[] Zombies() => GameObject.FindGameObjectsWithTag("Enemy");
	static int Count(string name) => Object.FindObjectsOfType<GameObject>().Count(g => g.name == name);
	static bool Shown(string text) => Object.FindObjectsOfType<Text>().Any(t => t.text == text);

	/// <summary>A zombie from the pool at that spot, as a spawner makes one.</summary>
	static DamageManager Zombie(float x, float z)
	{
		GameObject prefab = Object.FindObjectOfType<EnemySpawner>().Objectman[0];
		return ZS.pool.Instantiate(prefab, new Vector3(x, 0, z), Quaternion.identity).GetComponent<DamageManager>();
	}

	/// <summary>One gun shot (as Gun makes it) that hits the zombie's part; returns the points it scored.</summary>
	static int Shot(DamageManager zombie, string part)
	{
		int before = Score;
		Game.Shoot();
		zombie.ApplyDamage(200, part);
		return Score - before;
	}

	static RagdollController RagdollAt(DamageManager zombie) =>
		Object.FindObjectsOfType<RagdollController>().Single(r => r.transform.position == zombie.transform.position);

	[Fact]
	public void ZombiesSpawnThroughThePoolAndWalkToTheBunker()
	{
		Play.Start();
		Play.Run("click Start StartGame", "frames 3");
		Assert.Equal("13 Zombies", Play.Text("CutSceneOpening/Zombies"));
		Assert.Null(Host.Find("HUD"));

		Play.Run("click CutSceneOpening StartGame", "frames 610");
		Assert.Equal("13", Play.Text("HUD/Remaining"));
		GameObject zombie = Assert.Single(Zombies());
		EnemySpawner[] spawners = Object.FindObjectsOfType<EnemySpawner>();
		Assert.Contains(spawners, s => Vector3.Distance(s.transform.position, zombie.transform.position) < 5);
		Assert.Same(spawners[0].Objectman[0], zombie.GetComponent<ObjectPool>().Prefab);
		Transform target = GameObject.Find("GameTarget").transform;
		Assert.Same(target.gameObject, zombie.GetComponent<EnemyMecanim>().Target);

		float far = Vector3.Distance(zombie.transform.position, target.position);
		Play.Run("frames 120");
		Assert.InRange(far - Vector3.Distance(zombie.transform.position, target.position), 5.5f, 6.5f);

		// A dead zombie goes back to the pool; the next spawn takes it again with full HP.
		DamageManager damage = zombie.GetComponent<DamageManager>();
		damage.ApplyDamage(150, "Untagged");
		Assert.False(zombie.activeSelf);
		Assert.Same(zombie, spawners[0].Spawning());
		Assert.Equal(100, damage.HP);
	}

	[Fact]
	public void KillingTheDaysCountWinsTheDay()
	{
		Settings settings = Play.Start();
		Play.StartRound();
		Play.Run("frames 610");
		Game.MaxEnemy = 1;
		int corpses = Count("Corpse(Clone)");
		Play.Run("aim Head", "press Fire1", "frames 130");
		Assert.Equal("0", Play.Text("HUD/Remaining"));
		Assert.True(Shown("Headshot chain x 1"));

		Play.Run("frames 120");
		Assert.Equal(corpses + 1, Count("Corpse(Clone)"));
		Assert.False(Game.Player.gameObject.activeSelf);
		Assert.Equal("Kills 1 Headshot 1", Play.Text("WinPanel/Kills"));
		Assert.Equal("Accuracy 100%", Play.Text("WinPanel/Accuracy"));
		Assert.Equal(4, Host.Find("Stars").transform.childCount);
		Play.Run("frames 200");
		Assert.True(Play.Logged("Snap screen"));

		Play.Run("frames 300");
		Assert.Equal(Scenes.Menu, Engine.ActiveScene);
		Assert.True(Host.Find("Landing").activeSelf);
		Assert.Equal("Day complete", Play.Text("Landing/Complete"));
		Play.Start(settings);
		Assert.Equal(2, ZS.gameData.Day);
		Assert.True(ZS.archivement.GetArchivement("ar1").Unlocked);
	}

	[Fact]
	public void LeftAloneTheZombiesDestroyTheBunkerAndTheDayIsLost()
	{
		Play.Start();
		Play.StartRound();
		ZS.gameData.Day = 4;
		Game.EnemySpawnManager.SpawnDelay = 1;
		Object.FindObjectOfType<ShieldDamage>().HP = 10;
		Play.Run("frames 1620");
		Assert.Null(GameObject.Find("Bunker"));
		Assert.False(Game.Player.gameObject.activeSelf);
		Assert.Equal("The bunker has fallen", Play.Text("OverPanel/Message"));
		Assert.Null(GameObject.Find("Soldier1"));
		Assert.Equal(2, Count("DeadSoldier(Clone)"));
		GameObject retreat = GameObject.Find("GameTarget2");
		Assert.All(Zombies(), z => Assert.Same(retreat, z.GetComponent<EnemyMecanim>().Target));

		Play.Run("frames 480");
		Assert.Equal(Scenes.Menu, Engine.ActiveScene);
		Assert.Equal("Day failed", Play.Text("Landing/Failed"));
		Assert.Equal(1, ZS.gameData.Day);
		Assert.False(ZS.gameData.IsGameComplete);
	}

	[Fact]
	public void KillsScoreByTheHitPartAndSentryKillsAreTeammateKills()
	{
		Play.Start();
		Play.StartRound();
		ZS.gameData.RagdollDuration = 2;
		AutoNiceShot niceShot = Object.FindObjectOfType<AutoNiceShot>();

		// A sentry shoots a zombie in its range: a teammate kill scores the day bonus only, with no
		// slow motion and no snapshot.
		Zombie(-6, 12).HP = 4;
		Play.Run("frames 62");
		Assert.Equal((1, 1, 101), (Game.teammatekill, Game.Kill, Score));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(niceShot.IsSnaped);

		// Body and leg: x (1 + quick kills); head: x (headshot chain + quick kills), with the head effect.
		DamageManager body = Zombie(0, 30), leg = Zombie(4, 30), head = Zombie(8, 30);
		// A wall stands between the first kill and the snapshot camera's place (it leaves no ragdoll).
		body.DeadRagdoll = null;
		GameObject wall = new GameObject("Wall");
		wall.transform.position = new Vector3(0, 0.3f, 28.5f);
		wall.AddComponent<BoxCollider>().size = new Vector3(3, 3, 0.2f);
		Assert.Equal(202, Shot(body, "Untagged"));
		Assert.Equal(303, Shot(leg, "Leg"));
		Assert.Equal(404, Shot(head, "Head"));
		Assert.Equal((1, 1, 1, 5), (Game.HeadShotCount, Game.HeadCombo, Game.specialcount, Game.MoneyBonus));
		Assert.True(RagdollAt(leg).Head.activeSelf);
		Assert.False(RagdollAt(leg).HeadFX.activeSelf);
		Assert.False(RagdollAt(head).Head.activeSelf);
		Assert.True(RagdollAt(head).HeadFX.activeSelf);
		Assert.Equal(0.1f, Time.timeScale);
		Assert.True(niceShot.IsSnaped);

		// The snapshot is taken from in front of the wall; the ragdolls go back to the pool after the
		// options' ragdoll time.
		Play.Run("frames 200");
		Assert.NotNull(ZS.gameData.NiceSnapShot);
		Assert.InRange(niceShot.transform.position.z, 28.6f, 30f);
		Assert.Empty(Object.FindObjectsOfType<RagdollController>());
	}

	[Fact]
	public void OneShotCanKillSeveral()
	{
		Play.Start();
		Play.StartRound();
		// Two headshot kills on one shot: the second is a multiple head kill (+100 per extra kill, +2000).
		DamageManager first = Zombie(0, 30), second = Zombie(4, 30);
		Game.Shoot();
		first.ApplyDamage(200, "Head");
		int before = Score;
		second.ApplyDamage(200, "Head");
		Assert.Equal(101 + 100 + 2000, Score - before);
		Assert.Equal((2, 2), (Game.HeadShotCount, Game.specialcount));

		// The barrel's blast (4 m, 6 m with the BarrelExplose upgrade) kills both zombies by it; the shot
		// hit no zombie, but it killed, so it is not taken back as a miss.
		DamageManager close = Zombie(6, 11), far = Zombie(10, 11);
		Play.Run("aim Barrel", "press Fire1", "frames 2");
		Assert.Null(GameObject.Find("Barrel"));
		Assert.False(close.gameObject.activeSelf);
		Assert.False(far.gameObject.activeSelf);
		Assert.Equal((4, 2, 2, 0), (Game.Kill, Game.ShootCount, Game.HitCount, Game.misscount));
	}

	[Fact]
	public void FiveHeadshotsArmTheSpecialRoundForTheNextShot()
	{
		Play.Start();
		Play.StartRound();
		Gun gun = Game.Player.CurrentGun;
		for (int i = 0; i < 4; i++) Shot(Zombie(4 * i, 40), "Head");
		Zombie(0, 30);
		Play.Run("aim Head", "press Fire1");
		Assert.True(gun.UseSpecialBulelt);
		Assert.Equal(0, Game.specialcount);
		Play.Run("frames 90");
		Assert.InRange(Host.Find("SpecialMeter").transform.Find("Fill").GetComponent<RectTransform>().sizeDelta.x, 100, 200);

		// Zoomed in, the shot kills its target and the special round's blast the zombie beside it.
		DamageManager target = Zombie(0, 30), beside = Zombie(2, 30);
		int noScope = Game.noscopekill, before = Score;
		Play.Run("press Fire2");
		Assert.NotNull(Host.Find("ScopeImage"));
		Play.Run("aim Head", "press Fire1", "frames 2");
		Assert.False(target.gameObject.activeSelf);
		Assert.False(beside.gameObject.activeSelf);
		Assert.Equal((7, 6), (Game.Kill, Game.HeadShotCount));
		// The head: x (6 chain + 6 quick); the blast: x (1 + 6 chain / 2).
		Assert.Equal(101 * 12 + 101 * 4, Score - before);
		Assert.Equal(noScope, Game.noscopekill);
		Assert.False(gun.UseSpecialBulelt);
		Play.Run("press Fire2");
		Assert.Null(Host.Find("ScopeImage"));
	}

	[Fact]
	public void SlowMotionAndTheQuickKillWindowRunOnUnscaledTime()
	{
		Play.Start();
		Play.StartRound();
		Assert.Equal(202, Shot(Zombie(0, 30), "Untagged"));
		Play.Run("frames 59");
		Assert.Equal(0.1f, Time.timeScale);
		Play.Run("frames 2");
		Assert.Equal(1f, Time.timeScale);

		// 2.7 s after a kill (only 1.8 s of game time) is still a quick kill; 3 s after, the chain breaks.
		Play.Run("frames 100");
		Assert.Equal(303, Shot(Zombie(0, 30), "Untagged"));
		Play.Run("frames 170");
		Assert.Equal(2, Game.quickkillcount);
		Play.Run("frames 15");
		Assert.Equal(0, Game.quickkillcount);

		// Holding breath slows time for 3 s plus 3 s per upgrade level.
		ZS.gameData.Holdbreathtime = 1;
		Play.Run("click Player Holdbreath", "frames 350");
		Assert.Equal(0.2f, Time.timeScale);
		Play.Run("frames 15");
		Assert.Equal(1f, Time.timeScale);

		// With the options' action cam off a kill does not slow time.
		ZS.gameData.ActionCamEnable = false;
		Shot(Zombie(0, 30), "Untagged");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TheWorldComponentsDoTheirPart()
	{
		Play.Start();
		Play.StartRound();
		ZS.gameData.MusticVolume = 0.25f;
		Object.Destroy(GameObject.Find("Supply"));
		Object.FindObjectOfType<PopObject>().Objects[0].GetComponent<ShellDrop>().ParticleHit = new GameObject("ShellHit");
		Play.Run("aim Barrel", "frames 60");
		GameObject[] shells = Object.FindObjectsOfType<ShellDrop>().Select(s => s.gameObject).ToArray();
		Assert.Equal(2, shells.Length);
		Assert.All(shells, s => Assert.False(s.GetComponent<AudioSource>().enabled));
		Assert.Equal(2, Count("Corpse(Clone)"));
		Object.FindObjectOfType<ItemSpawner>().Runtime = true;
		ZS.gameData.LaserPoint = true;
		Play.Run("frames 1");
		Assert.InRange(Vector3.Distance(GameObject.Find("LaserDot").transform.position, GameObject.Find("Barrel").transform.position), 0.5f, 1.5f);
		// With no game data the pointer keeps tracking.
		GameObject dot = GameObject.Find("LaserDot");
		dot.SetActive(false);
		GameData data = ZS.gameData;
		ZS.gameData = null;
		Object.FindObjectOfType<LaserPointer>().SendMessage("Update", SendMessageOptions.RequireReceiver);
		ZS.gameData = data;
		Assert.True(dot.activeSelf);
		Assert.Equal(0.25f, GameObject.Find("Music").GetComponent<AudioSource>().volume);
		Assert.False(GameObject.Find("WallLeft"));
		Assert.NotNull(GameObject.Find("Walls").GetComponent<MeshFilter>().sharedMesh);
		Assert.Equal(0f, Game.Player.CurrentGun.GetComponentInChildren<Light>().intensity);
		float swing = GameObject.Find("Flag").transform.eulerAngles.z;

		Play.Run("frames 260");
		Assert.InRange(GameObject.Find("Flag").transform.eulerAngles.z, 0.5f, 30f);
		Assert.NotEqual(swing, GameObject.Find("Flag").transform.eulerAngles.z);
		Assert.DoesNotContain(Object.FindObjectsOfType<ObjectPool>(), p => p.Active && p.GetComponent<ShellDrop>());
		Assert.NotEqual(0, Count("ShellHit(Clone)"));
		// The crates spawner at run time: two more each 3 s.
		Assert.Equal(4, Count("Corpse(Clone)"));
		Assert.True(Object.FindObjectOfType<RespawnObject>().ObjectSpawner[0].transform.position.y > 15);
		Assert.True(GameObject.Find("Blocker1"));
		Assert.False(GameObject.Find("Blocker2"));

		// The barrel's blast throws the ragdoll beside it at 12.5 m/s: it pays once, when it lands.
		Zombie(6, 11).ApplyDamage(200, "Body");
		Play.Run("aim Barrel", "press Fire1");
		// The shot lit the muzzle flash again.
		Assert.InRange(Game.Player.CurrentGun.GetComponentInChildren<Light>().intensity, 0.9f, 1f);
		Play.Run("frames 100");
		Assert.Equal(0, Game.MoneyBonus);
		Play.Run("frames 140");
		Assert.Equal((5, 1), (Game.MoneyBonus, Count("BonusFX(Clone)")));
	}
}
