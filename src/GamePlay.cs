/*
 * Runs one sniper round. Start resets the per-round statistics, sets up the player's gun from
 * saved upgrades and asks the spawn manager for the enemy count; StartGame then shows the HUD and
 * the player. Shoot, Miss and AddScore are called for each shot and each kill to update score,
 * combos, accuracy counters and pending achievements. Update watches Kill against MaxEnemy and
 * watches the Objective reference. It starts one end coroutine, which writes the round results
 * into ZS.gameData, broadcasts GameWin or GameOver, waits, then advances or resets the day and
 * loads the menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using static AS_SniperKit;
using System.Linq;
using UnityEngine.UI;
using static GameMenuKit.GMK;


public class GamePlay : MonoBehaviour {
	public int Score;
	/// <summary>
	/// Random offset from 10 to 99 chosen in Start. Score is kept shifted down by this amount, so
	/// the real score is Score + ScoreKey.
	/// </summary>
	public int ScoreKey;
	public float MaxDistance;
	public int MaxCombo;
	public int Kill;
	public float GameTime;
	public int MoneyBonus;
	public int Ammo = 30;
	public int SpawnTicketStart = 10;

	
	public EnemySpawnManager EnemySpawnManager;
	public bool IsGameOver;
	public bool IsGameWin;
	public GunHanddle Player;
	
	public int MaxEnemy;
	public GameObject Objective;
	public HUDFXmanager HudFX;
	public ScopeGUI ScopeHUD;
	public int ShootCount;
	public int HitCount;
	public int HeadShotCount;
	public int HeadCombo;
	public bool GameStarted;

	private bool rusted;
	private bool isPlaying;
	/// <summary>
	/// ShootCount at the last kill; another kill while it still equals ShootCount counts as part of
	/// the same shot.
	/// </summary>
	private int latestShot;
	private int doubulekillcount;
	private int doubleheadcount;
	public int specialcount;
	/// <summary>
	/// Unscaled time of the last kill; Update clears quickkillcount once more than 3 real seconds
	/// have passed since then.
	/// </summary>
	[SerializeField] private float quickkillTmp;
	public int quickkillcount;
	public int specialcountMax = 5;
	public int misscount;
	public int teammatekill;
	public int noscopekill;

	/// <summary>
	/// Miss handshake: Shoot clears these, Miss sets isMissed, and Update waits one frame so that a
	/// kill from the same shot can set killsomething before the miss is counted.
	/// </summary>
	private bool killsomething;
	private bool isMissed;
	private int missDelay;

	// Use this for initialization
	void Start () {
		Time.timeScale = 1f;
		ScoreKey = Random.Range (10, 100);
		// Example: with ScoreKey 37, Score starts at -37; after 500 points it is 463, and round
		// end adds 37 back to get 500.
		Score = -ScoreKey;
		ZS.gamePlay = this;
		isPlaying = true;
		MaxCombo = 0;
		MaxDistance = 0;
		HeadShotCount = 0;

		// Clears the per-round "Once" records in shared game data; the end coroutines fill them in
		// again.
		ZS.gameData.DaySaveOnce = ZS.gameData.Day;
		ZS.gameData.ScoreSaveOnce = 0;
		ZS.gameData.KillSaveOnce = 0;
		ZS.gameData.MaxComboOnce = 0;
		ZS.gameData.MaxDistanceOnce = 0;
		ZS.gameData.AccuracyOnce = 0;
		ZS.gameData.ShootCountOnce = 0;
		ZS.gameData.HitCountOnce = 0;
		ZS.gameData.HeadShotOnce = 0;
		ZS.IsPaused = false;
		// Paired with ClaimTmp in both end coroutines.
		ZS.archivement.SetTmp();


		IsGameWin = false;
		IsGameOver = false;
		if (Player) {
			Player.SetCurrentGun (ZS.gameData.GunIndex);
			Player.CurrentGun.IsSilencer = ZS.gameData.Silencer;
			Player.CurrentGun.UseSpecialBulelt = false;
			Player.CurrentGun.InfinityAmmo = true;
			//Setting ammo
			Player.CurrentGun.AmmoPackMax =  Ammo;
			Player.CurrentGun.AmmoPack = Ammo;
			// ClipsizeMult is multiplied by 10 and truncated, so 0.55 adds 5 rounds.
			Player.CurrentGun.ClipSize += (int)(ZS.gameData.ClipsizeMult*10f);
			Player.CurrentGun.Clip = Player.CurrentGun.ClipSize;
				
			//Setting Recoil + Scope
			Player.CurrentGun.KickPower /= 1f+ (1f * ZS.gameData.RecoilReduce);

			Player.CurrentGun.scopeHUD = ScopeHUD;
			ScopeHUD.GunCam = Player.CurrentGun.NormalCamera;	
			// The player stays hidden until StartGame.
			Player.gameObject.SetActive(false);
		}
		Kill = 0;
		if (EnemySpawnManager) {
			// SetTicket returns this round's enemy count, which Update uses as the win threshold.
			MaxEnemy = EnemySpawnManager.SetTicket(SpawnTicketStart);

		}
		
	}
	 
	public void StartGame(){
		GameStarted = true;
		if (HudFX) {
			HudFX.gameObject.SetActive(true);
		} 
		if (Player) {
			Player.gameObject.SetActive(true);
		}
		ZS.archivement.GetUnlockingTmp("ar1");
	}

	public void StopGame(){
		GameStarted = false;
		if (HudFX) {
			HudFX.gameObject.SetActive(false);
		}
		if (Player) {
			Player.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The rusted flag makes this run once per round: after day 28 it sets SpawnBrutal, otherwise
	/// RandomRun.
	/// </summary>
	public void RustModeStart(){

		if (!rusted) {
			if(ZS.gameData.Day>28){
				EnemySpawnManager.SpawnBrutal = true;
			}else{
				EnemySpawnManager.RandomRun = true;
			}

			rusted = true;
		}
		
	}

	public void BackToMenu(){
		GameMenuKit.GMK.GameMenuKitManager.LoadScene("Menu", new string[]{ "Start" });
	}
	public void Complete(){
		Debug.Log ("Complete");
		GameMenuKit.GMK.GameMenuKitManager.LoadScene("Menu", new string[]{ "Landing" });
	}
	public void Fail(){
		Debug.Log ("Fail");
		GameMenuKit.GMK.GameMenuKitManager.LoadScene("Menu", new string[]{ "Landing" });
	}

	/// <summary>
	/// Win sequence: day achievements, a 2 s pause, recording of results, a GameWin broadcast, a 7
	/// s pause for listeners, then pool teardown, day advance, save and loading the menu's Landing
	/// screen.
	/// </summary>
	IEnumerator waitForTheEndRound(){
		GameStarted = false;

		// Each threshold is checked on its own, so day 20 unlocks ar5, ar6 and ar7 together.
		if(ZS.gameData.Day >= 1){
			ZS.archivement.GetUnlocking("ar5");
		}
		
		if(ZS.gameData.Day >= 10){
			ZS.archivement.GetUnlocking("ar6");
		}

		if(ZS.gameData.Day >= 20){
			ZS.archivement.GetUnlocking("ar7");
		}
		
		if(ZS.gameData.Day >= 30){
			ZS.archivement.GetUnlocking("ar8");
		}
		

		yield return new WaitForSeconds(2);
		//DEAD
		ZS.pool.deadPool.ReloadDead();
		ZS.archivement.GetUnlocking("ar2");
		//GameWin
		
		StopGame();
		ZS.gameData.IsGameComplete = true;
		ZS.gameData.AddKill(Kill);
		//Reward

		ZS.gameData.MoneyBonus = MoneyBonus;
		

		// Removes the offset, then adds the bonus: a real score of 500 with a ScoreBonusRate of
		// 0.5 saves 750 (the bonus part is truncated).
		ZS.gameData.ScoreSaveOnce = (Score+ScoreKey)+(int)((Score+ScoreKey)*ZS.gameData.ScoreBonusRate);
		ZS.gameData.ScoreSave+= ZS.gameData.ScoreSaveOnce;
		// The round score is also stored encrypted through gameData.aes.
		ZS.gameData.ScoreSaveEncrypted = ZS.gameData.aes.Encrypt( ZS.gameData.ScoreSaveOnce.ToString());
		
		ZS.gameData.KillSaveOnce = Kill;
		ZS.gameData.MaxDistanceOnce = (int)MaxDistance;
		ZS.gameData.MaxComboOnce = MaxCombo;
		ZS.gameData.ShootCountOnce = ShootCount;
		ZS.gameData.HitCountOnce = HitCount;
		ZS.gameData.ShootCountSave += ShootCount;
		ZS.gameData.HitCountSave += HitCount;
		ZS.gameData.HeadShotOnce = HeadShotCount;
		ZS.archivement.ClaimTmp();
		ZS.archivement.SaveArchivement();
		// Lifetime bests are only ever raised here, never lowered.
		if (ZS.gameData.MaxDay < ZS.gameData.Day) {
			ZS.gameData.MaxDay = ZS.gameData.Day;
		}
		if (ZS.gameData.HighKill < Kill) {
			ZS.gameData.HighKill = Kill;
		}
		if (ZS.gameData.HighScore < ZS.gameData.ScoreSaveOnce) {
			ZS.gameData.HighScore = ZS.gameData.ScoreSaveOnce;
		}
		if (ZS.gameData.MaxDistance < MaxDistance) {
			ZS.gameData.MaxDistance = MaxDistance;
		}
		if (ZS.gameData.MaxCombo < MaxCombo) {
			ZS.gameData.MaxCombo = MaxCombo;
		}
		//Setting gameover event for other that required
		GameObject[] gameobj = (GameObject[])FindObjectsOfType(typeof(GameObject));
		for (int i = 0; i < gameobj.Length; i++) {
			gameobj[i].gameObject.SendMessage("GameWin",SendMessageOptions.DontRequireReceiver);
		}
		//Setting delay til finished event of other
		
		
		yield return new WaitForSeconds(7);
		//ResetData
		IsGameWin = true;
		Destroy(ZS.pool.gameObject);
		// Once ZS.pool is null, spawners such as GUIActionTextManager fall back to Instantiate.
		ZS.pool= null;
		
		ZS.gameData.Day++;
		ZS.gameData.Save();
		Complete();
		Player.gameObject.SetActive(false);
	}

	/// <summary>
	/// Mirrors the win sequence without the day achievements or the first pause: HUD and player are
	/// hidden at once, slow motion plays, GameOver is broadcast, and after 7 s the run resets to
	/// day 1.
	/// </summary>
	IEnumerator waitForTheLoseRound(){
		GameStarted = false;
		StopGame();

		//SlowMotion
		ActionCam.SlowmotionNow(0.1f,2);


		ZS.gameData.IsGameComplete = false;

		ZS.gameData.AddKill(Kill);
		//Reward
		
		ZS.gameData.MoneyBonus = MoneyBonus;
		
		
		ZS.gameData.ScoreSaveOnce = (Score+ScoreKey)+(int)((Score+ScoreKey)*ZS.gameData.ScoreBonusRate);
		ZS.gameData.ScoreSave+= ZS.gameData.ScoreSaveOnce;
		ZS.gameData.ScoreSaveEncrypted = ZS.gameData.aes.Encrypt( ZS.gameData.ScoreSaveOnce.ToString());
		ZS.gameData.KillSaveOnce = Kill;
		ZS.gameData.MaxDistanceOnce = (int)MaxDistance;
		ZS.gameData.MaxComboOnce = MaxCombo;
		ZS.gameData.ShootCountOnce = ShootCount;
		ZS.gameData.HitCountOnce = HitCount;
		ZS.gameData.ShootCountSave += ShootCount;
		ZS.gameData.HitCountSave += HitCount;
		ZS.gameData.HeadShotOnce = HeadShotCount;
		ZS.archivement.ClaimTmp();
		ZS.archivement.SaveArchivement();
		if (ZS.gameData.MaxDay < ZS.gameData.Day) {
			ZS.gameData.MaxDay = ZS.gameData.Day;
		}
		if (ZS.gameData.HighKill < Kill) {
			ZS.gameData.HighKill = Kill;
		}
		if (ZS.gameData.HighScore < ZS.gameData.ScoreSaveOnce) {
			ZS.gameData.HighScore = ZS.gameData.ScoreSaveOnce;
		}
		if (ZS.gameData.MaxDistance < MaxDistance) {
			ZS.gameData.MaxDistance = MaxDistance;
		}
		if (ZS.gameData.MaxCombo < MaxCombo) {
			ZS.gameData.MaxCombo = MaxCombo;
		}
		//Setting gameover event for other that required

		GameObject[] gameobj = (GameObject[])FindObjectsOfType(typeof(GameObject));
		for (int i = 0; i < gameobj.Length; i++) {
			gameobj[i].gameObject.SendMessage("GameOver",SendMessageOptions.DontRequireReceiver);
		}
		//Setting delay til finished event of other

		
		yield return new WaitForSeconds(7);
		IsGameOver = true;
		Destroy(ZS.pool.gameObject);
		ZS.pool= null;
		
		ZS.gameData.Day=1;
		ZS.gameData.Restart();
		Fail();
		Player.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		// Spawning follows GameStarted every frame, so StopGame also halts spawning.
		this.EnemySpawnManager.IsPlaying = GameStarted;
		// isPlaying is cleared before an end coroutine starts, so Update launches only one of
		// them.
		if(isPlaying){
			if(Objective){
				//Objective not killed yet!

				if(Kill >= MaxEnemy && !IsGameWin){
					//Objective killed and not win screen
					isPlaying = false;
					StartCoroutine(waitForTheEndRound());

				}

				//Check if reach terget to spawn rush run
				if(Kill >= MaxEnemy*0.7f){
					// The rush starts at 70% of the enemy count, which is the 14th kill when
					// MaxEnemy is 20; RustModeStart ignores repeat calls.
					RustModeStart();
				}

			}else{
				// A destroyed Objective compares equal to null under Unity's object check, which
				// ends the round as a loss.
				if(!IsGameOver){
					//If not objective; Player = fail
					isPlaying = false;
					StartCoroutine(waitForTheLoseRound());
				}

			}

			// Uses unscaled time, so slow motion does not stretch the 3 s quick-kill window.
			if(Time.unscaledTime > (quickkillTmp + 3f))
			{
				quickkillcount = 0;
			}

			//Reset LatestShot buffer
			if(isMissed){
				if(missDelay>0){
					if(!killsomething){
						
						specialcount = 0;
						HeadCombo = 0;
						doubulekillcount = 0;
						doubleheadcount = 0;
						

						latestShot = ShootCount;
						

						misscount++;

						
						// Takes back the hit that Shoot counted in advance.
						HitCount--;
						
					}
					
					isMissed = false;
				}else{
					
					missDelay++;
				}
			}
		}
		
	}
	
	/// <summary>
	/// Counts the shot as a hit in advance (Update takes it back on a miss) and clears the per-shot
	/// multi-kill counters.
	/// </summary>
	public void Shoot () {

		ShootCount++;
		HitCount++;
		doubulekillcount = 0;
		doubleheadcount = 0;
		killsomething = false;
		isMissed = false;
		if (HudFX) {
			if(HudFX.ShootFX){
				HudFX.ShootFX.Play();
			}
		}

	}

	/// <summary>
	/// Arms the delayed miss check in Update; a kill reported before that check cancels it.
	/// </summary>
	public void Miss(){
		missDelay = 0;
		isMissed = true;
	}

	
	//KillType 0:body ; 1:leg; 2:head (Check from tag)
	public void AddScore (int score, float distance,int killtype, Vector3 position) {
		
		// Every kill starts from its base score plus the current day, before any multiplier: a
		// base of 100 on day 3 gives 103.
		score += ZS.gameData.Day;
		
		//Kill
		
		
		if(killtype!=-1){
			
			// Any killtype except -1 counts as a kill for combos; -1 goes to the teammate branch
			// below, but still adds score and increments Kill.
			killsomething = true;
			
			//Slowmotion
			if(!ActionCam.InAction){
				ActionCam.SlowmotionNow(0.1f,1.0f);
			}
			// The same ShootCount as the previous kill means this bullet has already killed, so
			// the multi-kill path is taken.
			if(latestShot==ShootCount){
				//Double kill!

				HudFX.PlaySoundFX(HudFX.Multikill,false);


				doubulekillcount++;
				// shotkills counts all kills from this shot, so the first repeat shows X2.
				int shotkills = doubulekillcount+1;
				HudFX.AddActionTextTmp("Multiple kills X"+shotkills);
				if(shotkills>=5){
					ZS.archivement.GetUnlockingTmp("ar9");
				}
				if(shotkills>=10){
					ZS.archivement.GetUnlockingTmp("ar10");
				}
				if(shotkills>=20){
					ZS.archivement.GetUnlockingTmp("ar11");
				}


				//Special bullet

				if(killtype==7){
					// HeadCombo/2 is integer division: a combo of 3 doubles the score, and a combo
					// of 1 leaves it unchanged.
					score *= (1+(HeadCombo/2));
				}else{
					if(killtype==2){
						//Double head!
						HeadShotCount++;
						quickkillcount++;
						HeadCombo++;
						doubleheadcount++;
						MoneyBonus += (HeadCombo * 20);

						// On the second kill of a shot, a head adds 100 × 1 + 2000 points and
						// HeadCombo × 20 money.
						score += (doubulekillcount*100);
						score += 2000;
						// specialcount grows by the multi-kill count, so longer chains reach
						// specialcountMax sooner.
						specialcount+= doubulekillcount;
						HudFX.AddActionTextTmp("Multiple head X"+doubleheadcount);
						if(doubleheadcount>=2){
							ZS.archivement.GetUnlockingTmp("ar12");
						}
					}else{
						quickkillcount++;
						score += (doubulekillcount*10);
					}
				}

				
			}else{
				if(killtype==7){
					//Scoring
					score *= (1+(HeadCombo/2));
				}else{
					if(killtype==2){
					//Headshot!
					HeadShotCount++;
					quickkillcount++;
					HeadCombo++;
					doubleheadcount = 1;
						specialcount ++;
					// Both counters are raised first: HeadCombo going from 1 to 2 and
					// quickkillcount from 0 to 1 give ×3, so 103 becomes 309 and MoneyBonus gains
					// 10.
					score *= (HeadCombo+quickkillcount) ;
						MoneyBonus += (HeadCombo * 5);
						//Play Headshot Sound

						HudFX.PlaySoundFX(HudFX.Headshot,true);
						HudFX.AddActionText("Headshot chain x "+HeadCombo);
						if(quickkillcount>0){
							HudFX.AddActionText("Quick kill x "+quickkillcount);
						}

					}else{
						// A body or leg kill breaks the head chain. The multiplier is 1 +
						// quickkillcount, so the first kill in a window doubles the score and the
						// second triples it.
						doubleheadcount = 0;
						quickkillcount++;
						HeadCombo = 0;
						score *= (1+quickkillcount);
						if(quickkillcount>0){
							HudFX.AddActionText("Quick kill x "+quickkillcount);
						}
					}
				}

				// No-scope kills are counted only on the single-kill path.
				if(!Player.CurrentGun.Zooming){
					//Not zoom!
					noscopekill++;
					if(noscopekill>=15){
						ZS.archivement.GetUnlockingTmp("ar21");
					}
					if(noscopekill>=30){
						ZS.archivement.GetUnlockingTmp("ar22");
					}
				}

			}
			
			
			if(MaxDistance<distance){
				HudFX.AddActionText("New longest shot "+((int)distance)+" Meter.");
				// The announced record is truncated to whole metres; the comparison after the
				// branch then keeps the exact distance.
				MaxDistance = ((int)distance);	
			}
			
			if(MaxCombo < HeadCombo){
				MaxCombo = HeadCombo;
			}

			// Every specialcountMax qualifying kills enables the gun's special bullet and restarts
			// the count.
			if(specialcount >= specialcountMax){
				specialcount = 0;
				Player.CurrentGun.UseSpecialBulelt = true;
			}
			
			if(distance >= 60f){
				ZS.archivement.GetUnlockingTmp("ar20");
			}

			if(HeadCombo>= 10){
				ZS.archivement.GetUnlockingTmp("ar2");
			}
			if(HeadCombo>= 20){
				ZS.archivement.GetUnlockingTmp("ar3");
			}
			if(HeadCombo>= 30){
				ZS.archivement.GetUnlockingTmp("ar4");
			}
			if(quickkillcount>= 5){
				ZS.archivement.GetUnlockingTmp("ar13");
			}
			if(quickkillcount>= 10){
				ZS.archivement.GetUnlockingTmp("ar14");
			}
			if(quickkillcount>= 20){
				ZS.archivement.GetUnlockingTmp("ar15");
			}
			
			// Marks this shot as having killed and restarts the quick-kill window.
			latestShot = ShootCount;
			quickkillTmp = Time.unscaledTime;
		}else{
			// A killtype of -1 only counts toward the 30-kill achievement; combos are left
			// untouched.
			teammatekill++;
			if(teammatekill>=30){
				ZS.archivement.GetUnlockingTmp("ar28");
			}
		}
		
		// Adds the real points; the ScoreKey offset set in Start is unaffected.
		Score += score;
		HudFX.AddActionText("+ "+score);
		
		if(distance>MaxDistance){
			MaxDistance = distance;
		}
		Kill++;

		// Needs 50 kills with no miss counted so far this round.
		if(Kill >= 50 && misscount<=0){
			ZS.archivement.GetUnlockingTmp("ar27");
		}
		
	}
}
