// The host's part that Unity's editor would hold: the scenes' objects with their inspector values and
// the prefabs. Art, sounds and sprites are blank placeholders.
using System;
using System.Linq;
using Facebook.Unity;
using GameMenuKit;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Builds every scene and prefab in code, with the objects, components and field values a scene
/// file would otherwise hold. Register gives the engine one builder per scene name and then runs
/// MakePrefabs through Engine.Build. The scene builders read the static prefab fields that
/// MakePrefabs fills, and Host.Start loads the loader scene only after Register has returned. Obj,
/// UI, Label, Add and Box are small factories that handle parenting, the RectTransform on UI nodes
/// and inspector-style field setup in single calls. BuildLoader creates the game services and
/// achievements, BuildMenu the menu canvas with one page under Mainmenu for each screen, and
/// BuildRound the bunker level with its player, enemies, HUD and cut scenes.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// These names are used both for registration and as the values wired into
	/// GameLoader.firstScene and GameStartMenu.gamePlayScenes.
	/// </summary>
	public const string Loader = "Loader";
	public const string Menu = "Menu";
	public const string Round = "Bunker";

	/// <summary>
	/// Filled by MakePrefabs and read by the scene builders; they are null until MakePrefabs has
	/// run.
	/// </summary>
	static GameObject enemyPrefab, ragdollPrefab, corpsePrefab, actionTextPrefab, achievementPrefab,
		itemRowPrefab, iapRowPrefab, scoreRowPrefab, specialRoundPrefab, barrelFxPrefab, shellPrefab, deadSoldierPrefab;

	/// <summary>Registers the scenes under their names and makes the prefabs.</summary>
	public static void Register(Settings settings)
	{
		// The lambda captures settings so that BuildLoader can pass the server address to
		// SocialManager.
		Engine.RegisterScene(Loader, () => BuildLoader(settings));
		Engine.RegisterScene(Menu, BuildMenu);
		Engine.RegisterScene(Round, BuildRound);
		Engine.Build(MakePrefabs);
	}

	static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name);
		// With worldPositionStays false, the child keeps its local position, rotation and scale as
		// they are; a null parent leaves the object at the scene root.
		if (parent) go.transform.SetParent(parent, false);
		// Passing active false makes the object start hidden; the builders rely on this for pages
		// and panels that are opened later.
		go.SetActive(active);
		return go;
	}

	static GameObject UI(string name, Transform parent, bool active = true)
	{
		GameObject go = Obj(name, parent, active);
		// Every UI node gets a RectTransform, which is why Bar, the action text and the gauge can
		// set sizeDelta on these nodes.
		go.AddComponent<RectTransform>();
		return go;
	}

	static Text Label(string name, Transform parent, string text = "")
	{
		Text t = UI(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static T Add<T>(GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.AddComponent<T>();
		// The setter runs on the new component before it is returned, which lets builders create
		// child objects and assign fields the way an inspector would.
		set?.Invoke(c);
		return c;
	}

	static Collider Box(GameObject go, Vector3 center, Vector3 size, string tag = null)
	{
		// The tag is changed only when one is given, so a tag already set on the object stays as
		// it is.
		if (tag != null) go.tag = tag;
		return Add<BoxCollider>(go, b => { b.center = center; b.size = size; });
	}

	static void MakePrefabs()
	{
		// Ragdoll: the body pieces, the head and its blood effect (shown on a headshot).
		ragdollPrefab = Obj("Ragdoll");
		Add<ObjectPool>(ragdollPrefab);
		var ragdoll = Add<RagdollController>(ragdollPrefab);
		// rootRagdoll is a Rigidbody on the prefab root itself, not on a child.
		ragdoll.rootRagdoll = Add<Rigidbody>(ragdollPrefab);
		ragdoll.Head = Obj("Head", ragdollPrefab.transform);
		ragdoll.HeadFX = Obj("HeadFX", ragdollPrefab.transform, false);
		Add<ParticleSystem>(ragdoll.HeadFX);
		// The bonus effect is registered as its own prefab inline; Engine.Prefab returns the
		// object, which is then assigned to BonusFX.
		Add<RagdollBonus>(ragdollPrefab, b => { b.MoneyPlus = 5; b.BonusFX = Engine.Prefab(Add<ObjectPool>(Obj("BonusFX")).gameObject); });
		// The body lies low: just above the ground, and under the zombies' attack ray (0.2 up).
		Box(ragdollPrefab, new Vector3(0, 0.1f, 0), new Vector3(0.6f, 0.15f, 1.6f));
		// With its centre at 0.1 and a height of 0.15, the box above spans y 0.025 to 0.175.
		Engine.Prefab(ragdollPrefab);

		corpsePrefab = Engine.Prefab(Obj("Corpse"));

		enemyPrefab = Obj("Zombie");
		// The root's tag is set directly because the root's Box call below passes no tag.
		enemyPrefab.tag = "Enemy";
		Add<ObjectPool>(enemyPrefab);
		Add<NavMeshAgent>(enemyPrefab);
		Add<Animator>(enemyPrefab);
		Add<AudioSource>(enemyPrefab);
		// DeadRagdoll refers to ragdollPrefab, so the ragdoll must be built before the zombie.
		Add<DamageManager>(enemyPrefab, d => { d.HP = 100; d.Score = 100; d.DeadRagdoll = ragdollPrefab; d.DeadBodyIndex = 0; });
		Add<EnemyMecanim>(enemyPrefab, e => { e.Speed = 3; e.Damage = 5; e.AttackRate = 1; });
		Add<RandomIdle>(enemyPrefab, r => r.IdleRandom = 3);
		// The body on the root takes explosions and sentry fire; the parts keep clear of the feet,
		// where the zombie's own attack ray runs.
		Box(enemyPrefab, new Vector3(0, 1.2f, 0), new Vector3(0.6f, 0.6f, 0.4f));
		// The head box spans y 1.55 to 1.85, the leg box 0.3 to 0.9 and the root body 0.9 to 1.5;
		// all of them lie above 0.2.
		Box(Obj("Head", enemyPrefab.transform), new Vector3(0, 1.7f, 0), new Vector3(0.3f, 0.3f, 0.3f), "Head");
		Box(Obj("Leg", enemyPrefab.transform), new Vector3(0, 0.6f, 0), new Vector3(0.5f, 0.6f, 0.4f), "Leg");
		Engine.Prefab(enemyPrefab);

		actionTextPrefab = UI("ActionText", null);
		Add<GUIActionText>(actionTextPrefab, a => a.TextAction = Label("Text", actionTextPrefab.transform));
		// Set after Add returns, once the label child exists.
		actionTextPrefab.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 30);
		Engine.Prefab(actionTextPrefab);

		achievementPrefab = UI("AchievementPopup", null);
		Add<GUIArchivement>(achievementPrefab, a =>
		{
			a.Name = Label("Name", achievementPrefab.transform);
			a.Text = Label("Description", achievementPrefab.transform);
			a.Icon = Add<Image>(UI("Icon", achievementPrefab.transform));
		});
		Engine.Prefab(achievementPrefab);

		itemRowPrefab = UI("ItemRow", null);
		Add<ItemInstance>(itemRowPrefab, i =>
		{
			Transform t = itemRowPrefab.transform;
			i.Icon = Add<Image>(UI("Icon", t));
			i.MoneyText = Label("Price", t);
			i.NameText = Label("Name", t);
			i.NameText2 = Label("UpgradeName", t);
			i.UpgradeDes = Label("UpgradeValue", t);
			i.PurchaseButton = Add<Button>(UI("Buy", t));
			i.Tog = Add<Toggle>(UI("Use", t));
			// Added as a persistent listener that passes the toggle itself to SetUse, the form an
			// event wired in the inspector takes.
			UnityEngine.Events.UnityEventTools.AddObjectPersistentListener<Toggle>(i.Tog.onValueChanged, i.SetUse, i.Tog);
			i.LevelProgress = Bar(UI("Progress", t));
			// The Max and Star images start hidden.
			i.MaxUpgrademage = Add<Image>(UI("Max", t, false));
			i.Star = Add<Image>(UI("Star", t, false));
		});
		Engine.Prefab(itemRowPrefab);

		iapRowPrefab = UI("PackRow", null);
		Add<IAPInstance>(iapRowPrefab, i =>
		{
			i.Icon = Add<Image>(UI("Icon", iapRowPrefab.transform));
			i.MoneyText = Label("Price", iapRowPrefab.transform);
			i.NameText = Label("Name", iapRowPrefab.transform);
			i.PurchaseButton = Add<Button>(UI("Buy", iapRowPrefab.transform));
		});
		Engine.Prefab(iapRowPrefab);

		scoreRowPrefab = UI("ScoreRow", null);
		Add<ScoreInstance>(scoreRowPrefab, s =>
		{
			s.ProfileIMG = Add<RawImage>(UI("Picture", scoreRowPrefab.transform));
			s.Rank = Label("Rank", scoreRowPrefab.transform);
			s.Name = Label("Name", scoreRowPrefab.transform);
			s.Score = Label("Score", scoreRowPrefab.transform);
			s.OwnerTab = UI("You", scoreRowPrefab.transform);
		});
		Engine.Prefab(scoreRowPrefab);

		specialRoundPrefab = Obj("SpecialRound");
		// A special round deals 200 damage within a radius of 4.
		Add<ExplosiveDamage>(specialRoundPrefab, e => { e.Damage = 200; e.Radius = 4; });
		Engine.Prefab(specialRoundPrefab);

		barrelFxPrefab = Obj("Explosion");
		Add<ParticleSystem>(barrelFxPrefab);
		// Each sound array here and below holds one blank clip, so none of them is empty.
		Add<SoundFX>(barrelFxPrefab, s => s.SoundHit = new[] { new AudioClip() });
		Engine.Prefab(barrelFxPrefab);

		shellPrefab = Obj("Shell");
		Add<ObjectPool>(shellPrefab);
		Add<ShellDrop>(shellPrefab, s => s.Sounds = new[] { new AudioClip() });
		Add<HitSoundFX>(shellPrefab, h => h.Sounds = new[] { new AudioClip() });
		Add<Rigidbody>(shellPrefab);
		Box(shellPrefab, Vector3.zero, new Vector3(0.05f, 0.05f, 0.15f));
		Add<TorqueForce>(shellPrefab);
		Engine.Prefab(shellPrefab);

		deadSoldierPrefab = Obj("DeadSoldier");
		Add<RagdollForce>(deadSoldierPrefab, r => r.startingVelocity = new Vector3(0, 2, -2));
		// The child is named like the pelvis child that each soldier in the lost-round cut scene
		// gets.
		Add<Rigidbody>(Obj("Bip001 Pelvis", deadSoldierPrefab.transform));
		Engine.Prefab(deadSoldierPrefab);
	}

	/// <summary>
	/// The background is 200 wide and the fill starts at zero width; both are 20 high.
	/// </summary>
	static ValueBar Bar(GameObject go)
	{
		return Add<ValueBar>(go, v =>
		{
			v.BarBG = UI("Background", go.transform).GetComponent<RectTransform>();
			v.Bar = UI("Fill", go.transform).GetComponent<RectTransform>();
			v.BarBG.sizeDelta = new Vector2(200, 20);
			v.Bar.sizeDelta = new Vector2(0, 20);
		});
	}

	/// <summary>
	/// Each entry is "Name|Description". BuildLoader splits each entry at the bar and numbers the
	/// 31 entries from ar1 ("First day") to ar31 ("Top ten").
	/// </summary>
	static readonly string[] achievements =
	{
		"First day|Start a round", "Head hunter|Headshot chain 10 or win a day", "Head master|Headshot chain 20",
		"Head legend|Headshot chain 30", "Survivor|Survive day 1", "Veteran|Survive day 10", "Hero|Survive day 20",
		"Legend|Survive day 30", "Multi kill|5 kills with one shot", "Mass kill|10 kills with one shot",
		"Carnage|20 kills with one shot", "Double head|2 headshots with one shot", "Quick|5 quick kills",
		"Quicker|10 quick kills", "Quickest|20 quick kills", "Killer|500 kills", "Slayer|1000 kills",
		"Exterminator|5000 kills", "Apocalypse|10000 kills", "Long shot|A kill at 60 meters",
		"No scope|15 kills without the scope", "No scope master|30 kills without the scope", "Rich day|Earn 5000 in a day",
		"Richer day|Earn 10000 in a day", "Upgraded|Max an upgrade", "Fully upgraded|Max every upgrade",
		"Flawless|50 kills without a miss", "Squad|30 teammate kills", "Level 10|Reach level 10", "Level 20|Reach level 20",
		"Top ten|Rank in the top ten",
	};

	static void BuildLoader(Settings settings)
	{
		// The loader object is told to open the menu scene first.
		Add<GameLoader>(Obj("Loader"), l => l.firstScene = Menu);

		GameObject game = Obj("Game");
		var sceneLoader = game.AddComponent<SceneLoader>();
		// The SceneLoader is created first so that GameData can hold a reference to it.
		Add<GameData>(game, g => g.sceneLoader = sceneLoader);
		Add<GMKManager>(game);
		Add<GMKLevelManager>(game);
		// Every achievement gets a reward of 500 and the History type.
		Add<ArchivementManager>(game, a => a.Archinvements = achievements.Select((s, i) => new Archivement
		{
			ID = "ar" + (i + 1), Name = s.Split('|')[0], Description = s.Split('|')[1], MoneyReward = 500, Type = ArchivementType.History,
		}).ToArray());
		// The server address comes from ZS_SERVER, or from its fallback in Settings.
		Add<SocialManager>(game, s => s.HOST = settings.Server);
		Add<AS_ActionCamera>(game);
		Add<AS_Environment>(game);

		GameObject canvas = UI("Canvas", game.transform);
		Add<Canvas>(canvas);
		Add<GUIArchivementManager>(canvas, a =>
		{
			// Popups are made from the achievement prefab and placed under the Achievements node.
			a.TextInstance = achievementPrefab.GetComponent<RectTransform>();
			a.Canvas = UI("Achievements", canvas.transform).GetComponent<RectTransform>();
			a.FXSound = new AudioClip();
			a.audioSource = Add<AudioSource>(canvas);
		});
		GameObject popup = UI("Popup", canvas.transform);
		Add<PopupScript>(popup, p =>
		{
			p.popupText = Label("Message", popup.transform);
			p.CloseButton = UI("Close", popup.transform);
			UI("Accept", popup.transform);
		});
	}

	static void BuildMenu()
	{
		GameObject canvas = UI("Canvas", null);
		Add<Canvas>(canvas);
		Add<GUISoundFX>(canvas, s => s.ButtonSound = new AudioClip());
		Add<MusicVolumeControl>(canvas, m => m.MusicSource = canvas.GetComponent<AudioSource>());
		// The menu and the round each build their own action-text container from the same prefab.
		ActionTexts(canvas.transform);

		Add<ItemManager>(Obj("Items"), m => m.Items = Catalogue());
		GameObject iap = Obj("Purchases");
		Add<IAPManager>(iap, m =>
		{
			// Range(1, 4) gives packs 1 to 4 with IDs iap1 to iap4; the price is taken at index i
			// - 1, so pack 1 costs "$0.99" and pack 4 "$9.99".
			m.IAPs = Enumerable.Range(1, 4).Select(i => new IAPData
			{
				Name = "Gold pack " + i, ID = "iap" + i, Type = UnityEngine.Purchasing.ProductType.Consumable,
				Price = new[] { "$0.99", "$2.99", "$4.99", "$9.99" }[i - 1], Descript = "Gold for the shop",
			}).ToArray();
			m.Preload = Label("Preload", canvas.transform, "Waiting for the store...").gameObject;
			// The preload label is created and then hidden at once.
			m.Preload.SetActive(false);
			GameObject popup = UI("PurchasePopup", canvas.transform, false);
			m.Popup = Add<IAPpopup>(popup, p => p.Next = Label("Amount", popup.transform));
		});
		Add<ScoreManager>(Obj("Scores"));

		GameObject badge = UI("Achievement", canvas.transform);
		Add<ArchivementNotification>(badge, n => { n.Ballon = UI("Badge", badge.transform); n.Num = Label("Count", n.Ballon.transform); });
		GameObject level = UI("Level", canvas.transform);
		Add<LevelPanel>(level, l =>
		{
			l.LvBar = Bar(UI("Bar", level.transform));
			l.LvText = Label("LevelText", level.transform);
			l.LvOptionText = Label("Rates", level.transform);
			l.Audio = Add<AudioSource>(level);
			l.LevelUpSound = new AudioClip();
		});

		// Host.Screen finds this node by its name and lists its active children as panels; of
		// those children, only Start begins active.
		GameObject menu = UI("Mainmenu", canvas.transform);
		Add<PanelsManager>(menu);
		Transform m = menu.transform;

		GameObject start = UI("Start", m);
		Add<GameStartMenu>(start, g =>
		{
			// Starting a game loads the Bunker scene, the only entry in this list.
			g.gamePlayScenes = new[] { Round };
			g.ScoreSave = Label("Score", start.transform);
			g.KillSave = Label("Kills", start.transform);
			g.Money = Label("Money", start.transform);
			g.DaySave = Label("Day", start.transform);
			g.CheckPoint = UI("CheckPoint", start.transform);
			g.DayCheckpoint = Label("CheckpointDay", g.CheckPoint.transform);
		});
		Add<SpecialOffer>(start);

		// Every page below starts inactive.
		GameObject landing = UI("Landing", m, false);
		Add<LandingPage>(landing, l =>
		{
			Transform t = landing.transform;
			l.Money = Label("Reward", t);
			l.Day = Label("Day", t);
			l.Kill = Label("Kills", t);
			l.Score = Label("Score", t);
			l.Combo = Label("Combo", t);
			l.Longest = Label("Longest", t);
			l.Accuracy = Label("Accuracy", t);
			l.LoginButton = UI("Login", t);
			l.ShareButton = UI("Share", t);
			// The stamp and snapshot fields take the labels' GameObjects rather than the Text
			// components.
			l.StampComplete = Label("Complete", t, "Day complete").gameObject;
			l.StampFail = Label("Failed", t, "Day failed").gameObject;
			l.ButtonImage = Label("Snapshot", t, "Nice shot").gameObject;
			GameObject captured = UI("Captured", t, false);
			l.Captured = Add<CapturedImage>(captured, c => c.Picture = Add<RawImage>(UI("Picture", captured.transform)));
		});

		GameObject store = UI("Store", m, false);
		Add<ItemLoader>(store, l =>
		{
			l.itemInstance = itemRowPrefab.GetComponent<RectTransform>();
			l.Canvas = UI("Rows", store.transform).transform;
			l.DescriptText = Label("Description", store.transform);
			l.Audio = Add<AudioSource>(store);
			// The same blank clip object is used for all three sounds.
			l.SoundBuy = l.SoundCantBuy = l.SoundSelect = new AudioClip();
		});
		Add<GunPreviewer>(store, g => g.Gun = Obj("GunModel", store.transform));

		GameObject iapPage = UI("IAP", m, false);
		Add<IAPpage>(iapPage, p => p.Money = Label("Money", iapPage.transform));
		Add<IAPLoader>(iapPage, l =>
		{
			l.itemInstance = iapRowPrefab.GetComponent<RectTransform>();
			l.Canvas = UI("Rows", iapPage.transform).transform;
			l.DescriptText = Label("Description", iapPage.transform);
		});

		GameObject option = UI("Option", m, false);
		Add<GameOption>(option, o =>
		{
			Transform t = option.transform;
			// Aim sensitivity is capped at 2 and ragdoll time at 120; the volume sliders keep the
			// slider's own maximum.
			o.AimControl = Add<Slider>(UI("AimSensitivity", t), s => s.maxValue = 2);
			o.SoundFX = Add<Slider>(UI("SoundVolume", t));
			o.SoundMusic = Add<Slider>(UI("MusicVolume", t));
			o.RagDuration = Add<Slider>(UI("RagdollTime", t), s => s.maxValue = 120);
			o.ActionCam = Add<Toggle>(UI("ActionCam", t));
			o.FacebookProfile = UI("Profile", t);
			o.ProfileImage = Add<RawImage>(UI("Picture", o.FacebookProfile.transform));
			o.Name = Label("ProfileName", o.FacebookProfile.transform);
			o.FacebookLoginBT = UI("Login", t);
			// An input field, so it can be filled with "set PlayerName NAME".
			o.PlayerName = Add<InputField>(UI("PlayerName", t));
		});

		GameObject stat = UI("Stat", m, false);
		Add<StaticPage>(stat, s =>
		{
			Transform t = stat.transform;
			s.Day = Label("Day", t);
			s.Kill = Label("Kills", t);
			s.Score = Label("Score", t);
			s.Combo = Label("Combo", t);
			s.Longest = Label("Longest", t);
			s.Accuracy = Label("Accuracy", t);
			s.LoginButton = UI("Login", t);
			s.ShareButton = UI("Share", t);
		});

		GameObject board = UI("Leaderboard", m, false);
		Add<SocialLoader>(board, l =>
		{
			Transform t = board.transform;
			l.itemInstance = scoreRowPrefab.GetComponent<RectTransform>();
			l.Canvas = UI("Rows", t).transform;
			l.Preloader = UI("Loading", t);
			l.ButtonReload = UI("Reload", t);
			l.FriendButton = UI("Friends", t);
		});

		GameObject free = UI("FreeGold", m, false);
		Add<FreeGoldPage>(free, f =>
		{
			f.FreeGold1 = Label("Offer1", free.transform, "Free gold").gameObject;
			f.FreeGold2 = Label("Offer2", free.transform, "Like the game's page: 2500 gold").gameObject;
			f.FreeGold3 = Label("Offer3", free.transform, "Like the studio's page: 2500 gold").gameObject;
		});
	}

	static void ActionTexts(Transform canvas)
	{
		// The container is both the parent object and the Canvas rectangle the manager uses for
		// spawned texts.
		GameObject texts = UI("ActionTexts", canvas);
		Add<GUIActionTextManager>(texts, a =>
		{
			a.TextInstance = actionTextPrefab.GetComponent<RectTransform>();
			a.Canvas = texts.GetComponent<RectTransform>();
			a.audioSource = Add<AudioSource>(texts);
			a.FXSound = new AudioClip();
		});
	}

	static ItemData Item(string name, ItemType type, string tag, int price, int store, int require = 0)
	{
		var item = new ItemData
		{
			Name = name, Type = type, OptionTag = tag, Price = price, StoreType = store, Require = require,
			Descript = name, OptionText = name, isUseAble = type != ItemType.Upgrade, itemImage = new Sprite(),
		};
		// Only upgrades get these values; isUseAble above is false for upgrades and true for guns
		// and items.
		if (type == ItemType.Upgrade)
		{
			item.UpgradeValue = 1;
			item.UpgradeValueMax = 2;
			item.UpgradeAdd = 0.5f;
			item.PriceMult = 0.5f;
		}
		return item;
	}

	static ItemData[] Catalogue()
	{
		ItemData m24 = Item("M24", ItemType.GunEquip, "m24", 0, 0);
		// M24 is free and is the only item marked as already purchased and in use by default.
		m24.isPurchased = m24.DefaultUse = true;
		// StoreType is 0 for guns, 1 for upgrades and 2 for items; the last argument sets Require
		// to 2 for Dragunov, 1 for Laser and 0 for all other items.
		return new[]
		{
			m24,
			Item("Barrett", ItemType.GunEquip, "bartt", 5000, 0),
			Item("Dragunov", ItemType.GunEquip, "drav", 8000, 0, 2),
			Item("Damage", ItemType.Upgrade, "amp", 500, 1),
			Item("Clip size", ItemType.Upgrade, "clp", 500, 1),
			Item("Cooldown", ItemType.Upgrade, "cod", 500, 1),
			Item("Bunker armor", ItemType.Upgrade, "lst1", 500, 1),
			Item("Squad expert", ItemType.Upgrade, "sqe1", 500, 1),
			Item("Barrel blast", ItemType.Upgrade, "bxp", 500, 1),
			Item("Special round", ItemType.Upgrade, "spr", 500, 1),
			Item("Hold breath", ItemType.Upgrade, "hob", 500, 1),
			Item("Scope", ItemType.Upgrade, "sc1", 500, 1),
			Item("Stabilizer", ItemType.Upgrade, "stb", 500, 1),
			Item("Recoil", ItemType.Upgrade, "rec", 500, 1),
			Item("Gold bonus", ItemType.Upgrade, "gbs", 500, 1),
			Item("Score bonus", ItemType.Upgrade, "sbs", 500, 1),
			Item("Silencer", ItemType.Item, "sil", 1500, 2),
			Item("Laser", ItemType.Item, "lsr", 1000, 2, 1),
		};
	}

	static void BuildRound()
	{
		// The ground is 200 by 200 and centred at z 50, so it spans x -100 to 100 and z -50 to
		// 150, with its top at y 0.
		Box(Obj("Ground", null), new Vector3(0, -0.5f, 50), new Vector3(200, 1, 200));
		Obj("Sky").transform.position = new Vector3(0, 200, 100);

		// The bunker faces the field (+z); zombies come from far away and stop at its front.
		GameObject bunker = Obj("Bunker");
		// The bunker's box spans y 0 to 4 and z -1 to 1 and is tagged PlayerObject.
		Box(bunker, new Vector3(0, 2, 0), new Vector3(10, 4, 2), "PlayerObject");
		Add<AudioSource>(bunker);
		Add<ShieldDamage>(bunker, s => { s.HP = 250; s.SoundHit = new[] { new AudioClip() }; s.DeadObject = barrelFxPrefab; });
		// GameTarget sits at z 1, the bunker's front face, and GameTarget2 at z 150, the far edge
		// of the ground.
		Obj("GameTarget").transform.position = new Vector3(0, 0, 1);
		Obj("GameTarget2").transform.position = new Vector3(0, 0, 150);

		GameObject poolObj = Obj("Pool");
		// The DeadPool is added to the same object and handed straight to the pool manager.
		Add<ObjectPoolManager>(poolObj, p => p.deadPool = Add<DeadPool>(poolObj, d => d.DeadBody = new[] { corpsePrefab }));

		GameObject spawn = Obj("Spawn");
		// Three spawners at x -20, 0 and 20 on the line z 70, each scaled 6 by 6; each spawns only
		// the zombie prefab, with no special enemies.
		EnemySpawner[] spawners = new[] { -20f, 0f, 20f }.Select((x, i) =>
		{
			GameObject s = Obj("Spawner" + (i + 1), spawn.transform);
			s.transform.position = new Vector3(x, 0, 70);
			s.transform.localScale = new Vector3(6, 1, 6);
			return Add<EnemySpawner>(s, e => { e.Objectman = new[] { enemyPrefab }; e.Specialman = new GameObject[0]; e.TimeSpawn = 1; });
		}).ToArray();
		var spawnManager = Add<EnemySpawnManager>(spawn, m => m.Spawners = spawners);

		// The player on the bunker roof, looking over the field.
		GameObject player = Obj("Player");
		// The player stands at y 6, above the bunker's top at 4.
		player.transform.position = new Vector3(0, 6, 0);
		GameObject cam = Obj("Camera", player.transform);
		// Every gun's NormalCamera is this camera, so it is the one Host.Aim turns.
		Camera camera = Add<Camera>(cam);
		Add<AudioListener>(cam);
		GameObject laser = Obj("Laser", cam.transform);
		Add<LaserPointer>(laser, l => l.PointerObject = Obj("LaserDot", laser.transform, false));
		// Each tuple is a name, damage, fire rate and clip size; M24 has 100 damage, a rate of 1
		// and 5 rounds. The names match the guns in Catalogue, and each clip starts full.
		var handle = Add<GunHanddle>(player, h => h.Guns = new[] { ("M24", 100, 1f, 5), ("Barrett", 200, 1.5f, 4), ("Dragunov", 120, 0.6f, 8) }
			.Select(g => Add<Gun>(Obj(g.Item1, player.transform), gun =>
			{
				gun.Damage = g.Item2; gun.FireRate = g.Item3; gun.ClipSize = gun.Clip = g.Item4;
				gun.NormalCamera = camera; gun.SpecialRound = specialRoundPrefab;
				GameObject flash = Obj("MuzzleFlash", gun.transform);
				Add<Light>(flash, f => f.intensity = 1);
				Add<MuzzleFlash>(flash, f => f.Speed = 2);
			})).ToArray());
		Add<PlayerOption>(player);

		GameObject canvas = UI("HUD Canvas", null);
		Add<Canvas>(canvas);
		// The HUD starts inactive, as do its hit marker and its kill and headshot effects.
		GameObject hud = UI("HUD", canvas.transform, false);
		var hudFx = Add<HUDFXmanager>(hud, h =>
		{
			h.audiosource = Add<AudioSource>(hud);
			h.Hited = UI("Hit", hud.transform, false);
			h.ShootFX = Add<ParticleSystem>(UI("ShootFX", hud.transform));
			h.Headshot = HudFx("HeadshotFX", hud.transform);
			h.Multikill = HudFx("MultikillFX", hud.transform);
			h.Normalkill = HudFx("KillFX", hud.transform);
		});
		GameObject scope = UI("Scope", canvas.transform);
		var scopeGui = Add<ScopeGUI>(scope, s => s.Scope = Add<Image>(UI("ScopeImage", scope.transform, false)));
		// The reticle text sits under the scope image, which starts hidden.
		Label("Reticle", scopeGui.Scope.transform, "-( + )-");
		GameObject guage = UI("SpecialMeter", hud.transform);
		Add<UltimateGuage>(guage, u =>
		{
			u.BarBG = UI("Background", guage.transform).GetComponent<RectTransform>();
			u.Bar = UI("Fill", guage.transform).GetComponent<RectTransform>();
			// Only the background gets a size here; the fill keeps whatever size its RectTransform
			// starts with.
			u.BarBG.sizeDelta = new Vector2(200, 20);
		});
		ActionTexts(canvas.transform);

		GameObject play = Obj("GamePlay");
		Add<GamePlay>(play, g =>
		{
			g.EnemySpawnManager = spawnManager; g.Player = handle; g.Objective = bunker; g.HudFX = hudFx; g.ScopeHUD = scopeGui;
			// SpawnTicketStart is set to 10.
			g.SpawnTicketStart = 10;
		});
		Add<GameHUD>(play, h =>
		{
			h.AmmoText = Label("Ammo", hud.transform);
			h.AmmoMaxText = Label("AmmoMax", hud.transform);
			h.ScoreText = Label("Score", hud.transform);
			h.KillText = Label("Remaining", hud.transform);
			// The pause panel holds a "Paused" label; the win and over panels start empty and
			// inactive.
			h.GamePausePanel = UI("Pause", canvas.transform, false);
			Label("Message", h.GamePausePanel.transform, "Paused");
			h.GameWinPanel = UI("Win", canvas.transform, false);
			h.GameOverPanel = UI("Over", canvas.transform, false);
		});

		GameObject opening = UI("CutSceneOpening", canvas.transform);
		Add<Animator>(opening);
		Add<CutSceneOpening>(opening, c =>
		{
			c.Day = Label("Day", opening.transform);
			c.Max = Label("Zombies", opening.transform);
			// The actress object is made at the scene root, not under the canvas.
			c.Actres = Obj("Actress");
		});
		GameObject tutorial = UI("Tutorial", canvas.transform);
		Label("Hint", tutorial.transform, "Aim with the view, Fire1 shoots, Fire2 zooms the scope.");
		Add<Tutorial>(tutorial);
		GameObject tips = UI("Tips", canvas.transform);
		Add<Tips>(tips, t => { t.text = Label("Tip", tips.transform); t.TipsList = new[] { "Aim for the head.", "Hold your breath to slow time.", "Shoot the barrels." }; });

		GameObject win = Obj("CutSceneWin");
		Add<CutSceneWin>(win, c =>
		{
			c.CameraPoint = new[] { Obj("WinPoint1", win.transform).transform, Obj("WinPoint2", win.transform).transform };
			// The cut-scene camera and the Animator both start disabled.
			c.CutSceneCamera = Add<Camera>(Obj("WinCamera", win.transform), x => x.enabled = false);
			GameObject panel = UI("WinPanel", canvas.transform, false);
			c.CanvasObject = Add<Canvas>(panel);
			c.Animate = Add<Animator>(win, a => a.enabled = false);
			c.Day = Label("Day", panel.transform);
			c.Accuracy = Label("Accuracy", panel.transform);
			c.Score = Label("Score", panel.transform);
			c.Combo = Label("Combo", panel.transform);
			c.Kill = Label("Kills", panel.transform);
			c.Name = Label("Name", panel.transform);
			c.Level = Label("Level", panel.transform);
			c.PictureProfile = Add<RawImage>(UI("Picture", panel.transform));
			GameObject stars = UI("Stars", panel.transform);
			c.PictureGun = Add<Image>(UI("Star", stars.transform));
			c.SFX = Obj("WinSound", win.transform, false);
		});

		GameObject over = Obj("CutSceneOver");
		Add<CutSceneOver>(over, c =>
		{
			c.CutSceneCamera = Add<Camera>(Obj("OverCamera", over.transform), x => x.enabled = false);
			GameObject panel = UI("OverPanel", canvas.transform, false);
			Label("Message", panel.transform, "The bunker has fallen");
			c.CanvasObject = Add<Canvas>(panel);
			// Two soldiers at x -3 and 3, on the bunker's top at y 4, each with a pelvis child and
			// the dead-soldier prefab.
			c.Solders = new[] { -3f, 3f }.Select((x, i) =>
			{
				GameObject s = Obj("Soldier" + (i + 1), over.transform);
				s.transform.position = new Vector3(x, 4, 0);
				Obj("Bip001 Pelvis", s.transform);
				return Add<SolderDead>(s, d => d.DeadBody = deadSoldierPrefab);
			}).ToArray();
		});

		foreach (float x in new[] { -8f, 8f })
		{
			GameObject sentry = Obj("Sentry", null);
			// Two sentries at x -8 and 8, eight units in front of the bunker, each with a Distance
			// of 8.
			sentry.transform.position = new Vector3(x, 0, 8);
			Add<AudioSource>(sentry);
			Add<Animator>(sentry);
			Add<SoldierSentry>(sentry, s => { s.Distance = 8; s.Damage = 2; s.SoundHit = new[] { new AudioClip() }; s.GunEffect = Add<ParticleSystem>(sentry); });
		}

		GameObject barrel = Obj("Barrel");
		barrel.transform.position = new Vector3(5, 0, 11);
		// The box's centre at 0.5 places the unit cube from y 0 to 1 at the barrel's position.
		Box(barrel, new Vector3(0, 0.5f, 0), new Vector3(1, 1, 1));
		Add<ExplosiveObject>(barrel, e => { e.HP = 10; e.Radius = 4; e.FX = barrelFxPrefab; });

		GameObject niceShot = Obj("NiceShot");
		Add<AutoNiceShot>(niceShot, n =>
		{
			// The camera renders into a 320 by 180 texture with a 24-bit depth buffer.
			n.Cam = Add<Camera>(niceShot, c => c.targetTexture = new RenderTexture(320, 180, 24));
			n.DOF = Add<UnityStandardAssets.ImageEffects.DepthOfField>(niceShot);
			n.Focus = Obj("Focus", niceShot.transform);
		});

		// Scenery that runs by itself.
		GameObject shells = Obj("ShellRain");
		shells.transform.position = new Vector3(-15, 10, 30);
		Add<PopObject>(shells, p => { p.Objects = new[] { shellPrefab }; p.Duration = 2; p.Rate = 0.5f; p.LifeTime = 3; p.ForceRedius = 2; });
		GameObject crates = Obj("Crates");
		crates.transform.position = new Vector3(15, 0, 30);
		crates.transform.localScale = new Vector3(4, 1, 4);
		// The crates area is scaled 4 by 4, in the same way the spawner areas are scaled.
		Add<ItemSpawner>(crates, s => { s.Objectman = new[] { corpsePrefab }; s.Num = 2; });
		GameObject drops = Obj("SupplyDrops");
		Add<RespawnObject>(drops, r =>
		{
			r.ObjectSpawn = shellPrefab;
			r.RespawnTime = 5;
			r.ObjectSpawner = new[] { Obj("Supply", drops.transform) };
		});
		GameObject nav = Obj("NavBlockers");
		Add<NavDirector>(nav, n => { n.SwitchTime = 5; n.Blockers = new[] { Obj("Blocker1", nav.transform), Obj("Blocker2", nav.transform) }; });
		GameObject flag = Obj("Flag");
		Add<RotationPingpong>(flag, r => { r.rotateSpeed = new Vector3(0, 0, 20); r.Length = new Vector3(0, 0, 30); });
		GameObject ambience = Obj("Ambience");
		Add<AudioSource>(ambience);
		Add<SoundRandom>(ambience, s => s.Sounds = new[] { new AudioClip() });
		GameObject music = Obj("Music");
		// This MusicVolumeControl gets its own AudioSource on the same object.
		Add<MusicVolumeControl>(music, m => m.MusicSource = Add<AudioSource>(music));
		GameObject walls = Obj("Walls");
		Add<MeshFilter>(walls);
		Add<MeshRenderer>(walls);
		// CombineMesh sits on the parent; each wall child below carries a new empty mesh and one
		// material.
		Add<CombineMesh>(walls);
		foreach (string w in new[] { "WallLeft", "WallRight" })
		{
			GameObject part = Obj(w, walls.transform);
			Add<MeshFilter>(part, f => f.sharedMesh = new Mesh());
			Add<MeshRenderer>(part, r => r.materials = new[] { new Material() });
		}
	}

	static HUDFX HudFx(string name, Transform parent)
	{
		GameObject go = UI(name, parent, false);
		// Each effect is an inactive node with a text label and one blank clip.
		return Add<HUDFX>(go, h => { h.OptionText = Label("Text", go.transform); h.Sounds = new[] { new AudioClip() }; });
	}
}
