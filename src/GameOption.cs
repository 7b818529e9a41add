/*
 * Binds option-panel widgets to the settings on ZS.gameData. Start copies the current values into
 * the sliders, toggle and name field, and Update copies the widget values back every frame. As a
 * result, settings change live, while PlayerPrefs changes only in SaveSetting or Reset. The keys
 * written here are the ones GameData.Load reads, so saved values return on the next launch. Update
 * also shows either the social profile or the login button by login state, and hides the name
 * field while logged in.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Script for attach at option panel. 
/// most of this script is for prefererence configuration option panel.
/// mostly I recomend  use PlayerPrefreces for saving or loading configuration. 
/// and there sceme script to handle with any component that you've added an a Panel element.
/// </summary>
public class GameOption : MonoBehaviour 
{
    public Slider AimControl;
    public Slider SoundFX;
    public Slider SoundMusic;
    public Slider RagDuration;
    public Toggle ActionCam;
    public GameObject FacebookProfile;
    public GameObject FacebookLoginBT;
    public RawImage ProfileImage;
    public Text Name;
    public InputField PlayerName;
    
    void Start()
    {
        // Each widget is optional; a missing one is skipped here and in Update.
        if (AimControl)
        {
            AimControl.value = ZS.gameData.AimSensitivity;
        }
        if (SoundFX)
        {
            SoundFX.value = ZS.gameData.SFXVolume;
        }
        if (SoundMusic)
        {
            SoundMusic.value = ZS.gameData.MusticVolume;
        }
        if (RagDuration)
        {
            RagDuration.value = ZS.gameData.RagdollDuration;
        }
        if (ActionCam)
        {
            ActionCam.isOn = ZS.gameData.ActionCamEnable;
        }
        if (PlayerName)
        {
            PlayerName.text = ZS.gameData.PlayerName;
        }
    }

    /// <summary>
    /// Writes the defaults to gameData and PlayerPrefs, then moves the widgets to match. Without
    /// that, Update would copy the old widget values back over the defaults on the next frame. The
    /// player name is not reset.
    /// </summary>
    public void Reset()
    {
        ZS.gameData.AimSensitivity = 1;
        ZS.gameData.SFXVolume = 1;
        ZS.gameData.MusticVolume = 1;
        ZS.gameData.ActionCamEnable = true;
        ZS.gameData.RagdollDuration = 60;
        PlayerPrefs.SetFloat("RAGDU", ZS.gameData.RagdollDuration);

        PlayerPrefs.SetFloat("AIMSEN", ZS.gameData.AimSensitivity);
        PlayerPrefs.SetFloat("SFXVOL", ZS.gameData.SFXVolume);
        PlayerPrefs.SetFloat("MUSICVOL", ZS.gameData.MusticVolume);
        // PlayerPrefs has no bool, so the flag is stored as 1 or 0.
        int tmpProp = 0;
        if (ZS.gameData.ActionCamEnable)
        {
            tmpProp = 1;
        }
        PlayerPrefs.SetInt("AC", tmpProp);

        if (AimControl)
        {
            AimControl.value = ZS.gameData.AimSensitivity;
        }
        if (SoundFX)
        {
            SoundFX.value = ZS.gameData.SFXVolume;
        }
        if (SoundMusic)
        {
            SoundMusic.value = ZS.gameData.MusticVolume;
        }
        if (RagDuration)
        {
            RagDuration.value = ZS.gameData.RagdollDuration;
        }
        if (ActionCam)
        {
            ActionCam.isOn = ZS.gameData.ActionCamEnable;
        }
     
    }

    /// <summary>
    /// Saves from gameData rather than from the widgets, relying on Update having copied the latest
    /// widget values.
    /// </summary>
    public void SaveSetting()
    {
        int tmpProp = 0;
        if (ZS.gameData.ActionCamEnable)
        {
            tmpProp = 1;
        }
        PlayerPrefs.SetInt("AC", tmpProp);
        PlayerPrefs.SetFloat("RAGDU", ZS.gameData.RagdollDuration);
        PlayerPrefs.SetFloat("AIMSEN", ZS.gameData.AimSensitivity);
        PlayerPrefs.SetFloat("SFXVOL", ZS.gameData.SFXVolume);
        PlayerPrefs.SetFloat("MUSICVOL", ZS.gameData.MusticVolume);
        PlayerPrefs.SetString("PLAYERNAME", ZS.gameData.PlayerName);
        ZS.social.UpdateUserName(ZS.gameData.PlayerName);
    }

    void Update()
    {
        // The login state is queried every frame.
        bool isLogin = ZS.social.IsFBLogedIn();
        if (FacebookProfile)
        {
            FacebookProfile.SetActive(isLogin);
            if (ProfileImage)
            {
                ProfileImage.texture = ZS.social.PlayerImage;
            }
            if (Name)
            {
                Name.text = ZS.social.PlayerName;
            }
            
        }
        if (FacebookLoginBT)
        {
            FacebookLoginBT.SetActive(!isLogin);
        }

        // These widget-to-data copies are what make a slider move take effect before anything is
        // saved.
        if (ActionCam)
        {
            ZS.gameData.ActionCamEnable = ActionCam.isOn;
        }
        if (SoundMusic)
        {
            ZS.gameData.MusticVolume = SoundMusic.value;
        }
        if (SoundFX)
        {
            ZS.gameData.SFXVolume = SoundFX.value;
        }
        if (AimControl)
        {
            ZS.gameData.AimSensitivity = AimControl.value;
        }
        if (RagDuration)
        {
            ZS.gameData.RagdollDuration = RagDuration.value;
        }
        if (PlayerName)
        {
            // The name field shows only when logged out, and while logged in PlayerName is left
            // untouched.
            PlayerName.gameObject.SetActive(!isLogin);
            if (!isLogin)
            {
                ZS.gameData.PlayerName = PlayerName.text;
            }
        }
    }

    public void LogOut()
    {
        ZS.social.LogOut();

    }

    public void LogIn()
    {
        ZS.social.Login();
    }

    /// <summary>
    /// Opens an external page in the browser.
    /// </summary>
    public void GoToWeb()
    {
        Application.OpenURL("http://www.studio.example");
    }
}
