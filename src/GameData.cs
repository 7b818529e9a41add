/*
 * Holds the player's saved progress, settings and upgrade multipliers in one component. It reads
 * them from PlayerPrefs in Load when it starts, and writes them back through Save and SaveMoney.
 * Awake puts this component and its scene loader on ZS before Start loads the data and keeps the
 * object alive across scene loads. Money and the lifetime kill count exist both as plain ints and
 * as strings passed through aes, and only the string form is stored. AddMoney and AddKill rebuild
 * the int from that string before adding to it. Update recomputes bonus rates and the experience
 * threshold every frame, and raises Level when Exp reaches the threshold.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GameMenuKit;
using static AS_SniperKit;

public class GameData : MonoBehaviour
{
    public GameMenuKit.SceneLoader sceneLoader;

    public string PlayerName = string.Empty;
    // Score
    public int HighScore = 0;
    public int HighKill = 0;
    public int MaxDay = 0;
    public int MaxCombo = 0;
    public float MaxDistance = 0;
    public int ShootCountSave;
    public int HitCountSave;
    public float AccuracySave;
    public int ScoreSave;
    public int KillSave;
    /// <summary>
    /// Stored string form of KillSave. GetAllKill and AddKill read the count from this string, not
    /// from the KillSave field.
    /// </summary>
    public string KillSaveEncrypted;
    public int Day;

    // in game
    public int MoneyBonus;
    public int HeadShotOnce;
    public int ShootCountOnce;

    public int HitCountOnce;
    public float AccuracyOnce;
    public int ScoreSaveOnce;
    public string ScoreSaveEncrypted;
    public int KillSaveOnce;
    public int DaySaveOnce;

    public int MaxComboOnce;
    public int MaxDistanceOnce;
    public bool IsGameComplete = false;

    // Store
    public int Money;
    /// <summary>
    /// Stored string form of Money. SaveMoney writes this string, so changing Money alone persists
    /// nothing.
    /// </summary>
    public string MoneyEncrypt;
    public float RagdollDuration = 60;

    public float AimSensitivity = 1;

    public float BarrelExplose = 1;
    public float CooldownReduce = 1;
    public float ClipsizeMult = 1;
    public float RecoilReduce = 1;
    public float ScopeLevel = 1;
    public float Stabilizer = 1;
    public float DamageMult = 1;
    public float SqurdExpert = 1;
    public float BunkerLevel = 1;
    public float GoldBonusRate = 1;
    public float SpecialRoundRad = 1;

    [HideInInspector]
    public float MusticVolume = 1;
    [HideInInspector]
    public float SFXVolume = 1;
    public bool ActionCamEnable = true;

    public int GunIndex;
    public Sprite GunImage;
    public float Holdbreathtime;
    public float ScoreBonusRate;

    /// <summary>
    /// Base of the level threshold. With the defaults, ExpMax = (int)(1000 * 1.4 * Level), which is
    /// 1400 at Level 1 and 2800 at Level 2.
    /// </summary>
    public float ExpBase = 1000;
    public float ExpMult = 1.4f;
    public float Level = 1;

    public bool LaserPoint;
    public bool Silencer;
    public bool Barrett;

    public float ExpMax;
    public float Exp;
    [HideInInspector]
    public AES aes;

    /// <summary>
    /// When true, Awake deletes every PlayerPrefs key before Start loads, so the game begins from
    /// default values.
    /// </summary>
    public bool Clear = false;
    [HideInInspector]
    public GUIActionTextManager ActionText;
    [HideInInspector]
    public GUIArchivementManager ActionArchivement;

    [HideInInspector]
    public float TimeTmpSiceGameStart;
    public Texture2D NiceSnapShot;

    /// <summary>
    /// Time.time of the last level-up. Update waits 0.8 s after it before granting another.
    /// </summary>
    private float timeTmp = 0;

    void Awake()
    {
        TimeTmpSiceGameStart = Time.realtimeSinceStartup;
        // aes is created in Awake because Load, called from Start, needs it to decrypt the stored
        // money and kill strings.
        aes = new AES("REPLACE_WITH_32_CHAR_AES_KEY_XXX", "REPLACE_WITH_32_CHAR_AES_IV_XXXX");

        ZS.gameData = this;
        ZS.sceneLoader = sceneLoader;
        if (Clear)
            PlayerPrefs.DeleteAll();
    }
    void Start()
    {
        Load();
        // Keeps this object and its loaded values alive through later scene changes.
        DontDestroyOnLoad(gameObject);
        Application.targetFrameRate = 60;
    }

    public void Restart()
    {
        // Only Day is reset. Scores, money and kill totals are kept, and Save writes them all at
        // once.
        Day = 1;
        Save();
    }
    /// <summary>
    /// KillSave is stored as its encrypted string. SaveMoney at the end also writes money, Exp and
    /// Level.
    /// </summary>
    public void Save()
    {
        PlayerPrefs.SetInt("ScoreSave", ScoreSave);
        PlayerPrefs.SetInt("Day", Day);
        PlayerPrefs.SetString("KillSave", KillSaveEncrypted);
        PlayerPrefs.SetInt("MaxDay", MaxDay);
        PlayerPrefs.SetFloat("MaxDistance", MaxDistance);
        PlayerPrefs.SetInt("MaxCombo", MaxCombo);
        PlayerPrefs.SetInt("HighKill", HighKill);
        PlayerPrefs.SetInt("HighScore", HighScore);
        PlayerPrefs.SetFloat("Accuracy", AccuracySave);
        PlayerPrefs.SetInt("ShootCount", ShootCountSave);
        PlayerPrefs.SetInt("HitCount", HitCountSave);
        SaveMoney();
    }

    public void SaveMoney()
    {
        PlayerPrefs.SetString("Money", MoneyEncrypt);
        PlayerPrefs.SetFloat("EXP", Exp);
        PlayerPrefs.SetFloat("Level", Level);
    }

    public void Load()
    {
        PlayerPrefs.SetFloat("ADSTIME", 0);
        // PlayerPrefs returns 0 or an empty string for missing keys, so a first run loads zeros,
        // which the checks below correct.
        ScoreSave = PlayerPrefs.GetInt("ScoreSave");
        Day = PlayerPrefs.GetInt("Day");
        KillSaveEncrypted = PlayerPrefs.GetString("KillSave");
        MaxDay = PlayerPrefs.GetInt("MaxDay");
        MaxDistance = PlayerPrefs.GetFloat("MaxDistance");
        MaxCombo = PlayerPrefs.GetInt("MaxCombo");
        HighKill = PlayerPrefs.GetInt("HighKill");
        HighScore = PlayerPrefs.GetInt("HighScore");
        MoneyEncrypt = PlayerPrefs.GetString("Money");
        AccuracySave = PlayerPrefs.GetFloat("Accuracy");
        ShootCountSave = PlayerPrefs.GetInt("ShootCount");
        HitCountSave = PlayerPrefs.GetInt("HitCount");
        Exp = PlayerPrefs.GetFloat("EXP");
        Level = PlayerPrefs.GetFloat("Level");
        //security  
        if (!string.IsNullOrEmpty(MoneyEncrypt))
        {
            // If the decrypted text is not an integer, TryParse leaves Money at 0.
            int.TryParse(aes.Decrypt(MoneyEncrypt), out Money);
        }
        else
        {
            // With nothing stored, the current Money is encrypted now, so AddMoney has a string to
            // decrypt later.
            MoneyEncrypt = aes.Encrypt(Money.ToString());
        }

        if (!string.IsNullOrEmpty(KillSaveEncrypted))
        {
            int.TryParse(aes.Decrypt(KillSaveEncrypted), out KillSave);
        }
        else
        {
            KillSaveEncrypted = aes.Encrypt(KillSave.ToString());
        }

        // Prevents Level 0, which would make ExpMax 0 in Update.
        if (Level <= 0)
            Level = 1;

        if (Day <= 0)
            Day = 1;

        // Load configuration.
        if (PlayerPrefs.HasKey("RAGDU"))
            ZS.gameData.RagdollDuration = PlayerPrefs.GetFloat("RAGDU");
        else
            ZS.gameData.RagdollDuration = 60;

        if (PlayerPrefs.HasKey("AIMSEN"))
            ZS.gameData.AimSensitivity = PlayerPrefs.GetFloat("AIMSEN");
        else
            ZS.gameData.AimSensitivity = 1;

        if (PlayerPrefs.HasKey("SFXVOL"))
            ZS.gameData.SFXVolume = PlayerPrefs.GetFloat("SFXVOL");
        else
            ZS.gameData.SFXVolume = 1;

        if (PlayerPrefs.HasKey("MUSICVOL"))
            ZS.gameData.MusticVolume = PlayerPrefs.GetFloat("MUSICVOL");
        else
            ZS.gameData.MusticVolume = 1;

        // AC is stored as an int. Only 1 turns the action camera on; a missing key also means on.
        if (PlayerPrefs.HasKey("AC"))
        {
            int load = PlayerPrefs.GetInt("AC");
            if (load == 1)
            {
                ZS.gameData.ActionCamEnable = true;
            }
            else
            {
                ZS.gameData.ActionCamEnable = false;
            }
        }
        else
            ZS.gameData.ActionCamEnable = true;
    }

    /// <summary>
    /// Decrypts on every call and returns 0 when nothing is stored or the text does not parse.
    /// </summary>
    public int GetAllKill()
    {
        int allkill = 0;
        if (!string.IsNullOrEmpty(KillSaveEncrypted))
        {
            int.TryParse(aes.Decrypt(KillSaveEncrypted), out allkill);
        }
        return allkill;
    }

    public void AddKill(int kill)
    {
        KillSave = 0;
        // The stored string is the source of truth. For example, a stored 5 with AddKill(3) gives
        // 8, which is re-encrypted and then written by a full Save.
        int.TryParse(aes.Decrypt(KillSaveEncrypted), out KillSave);
        KillSave += kill;
        KillSaveEncrypted = aes.Encrypt(KillSave.ToString());
        Save();
    }

    public void ApplyEXP(float exp)
    {
        // The fraction is dropped, so ApplyEXP(12.9) adds 12.
        Exp += (int)exp;
    }

    public void AddMoney(int money)
    {   
        Money = 0;
        // Same decrypt, add and encrypt pattern as AddKill, so a negative amount subtracts. Only
        // SaveMoney runs afterwards, not a full Save.
        int.TryParse(aes.Decrypt(MoneyEncrypt), out Money);
        Money += money;
        MoneyEncrypt = aes.Encrypt(Money.ToString());
        SaveMoney();
    }

    public bool PurchseItem(ItemData item)
    {
        // Returns false when ZS.itemManager is null; otherwise returns that manager's result for
        // the item.
        if (ZS.itemManager == null)
        {
            return false;
        }

       return ZS.itemManager.PurchseItem(item);
      
    }

	void OnGUI()
	{
       
    }


    void Update()
    {
        // Rates follow Level each frame, overriding other writes. Level 5 gives 0.05, shown as 5%.
        ScoreBonusRate = Level * 0.01f;
        GoldBonusRate = Level * 0.01f;
        // The global listener volume follows SFXVolume.
        AudioListener.volume = SFXVolume;
       
        // This check uses last frame's ExpMax and Time.time, which stops while timeScale is 0. For
        // example, at ExpMax 1400 and Exp 1500, Level becomes 2 and 100 Exp carries over.
        if (Exp >= ExpMax && Time.time > timeTmp + 0.8f)
        {
            Level += 1;
            ScoreBonusRate = Level * 0.01f;
            GoldBonusRate = Level * 0.01f;
            if (ActionText)
            {
                ActionText.AddActionText(" Level up! " + Level);
                ActionText.AddActionText("Money bonus +" + Mathf.Floor(GoldBonusRate * 100) + "%");
                ActionText.AddActionText("Score bonus +" + Mathf.Floor(ScoreBonusRate * 100) + "%");
            }
            Exp -= ExpMax;
            timeTmp = Time.time;
        }

        // Recomputed after the level check, so a new Level raises the threshold for the next
        // frame.
        ExpMax = (int)(ExpBase * ExpMult * Level);

        //archivement
        if (Level >= 10 && ZS.archivement.GetUnlocking("ar29"))
        {
            ZS.archivement.SaveArchivement();
        }
        if (Level >= 20 && ZS.archivement.GetUnlocking("ar30"))
        {
            ZS.archivement.SaveArchivement();
        }
    }
}
