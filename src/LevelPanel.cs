/*
 * Each frame copies level, experience and bonus rates into the level panel and reacts to level
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPanel : MonoBehaviour
{
    public ValueBar LvBar;
    public Text LvText;
    public Text LvOptionText;
    public AudioClip LevelUpSound;
    public AudioSource Audio;

    float lvTmp;

    void Start()
    {
        
    }

    void Update()
    {
        if(LvBar)
        {
            LvBar.Value = ZS.gameData.Exp;
            LvBar.ValueMax = ZS.gameData.ExpMax;
        }

        if (LvText)
        {
            LvText.text = "Level " + ZS.gameData.Level;
        }

        if (LvOptionText)
        {
            // Rates show as floored percents, so 0.256 shows 25%.
            LvOptionText.text = "Money gain + " + Mathf.Floor(ZS.gameData.GoldBonusRate * 100) + "% Score +" + Mathf.Floor(ZS.gameData.ScoreBonusRate * 100) + "%"; 
        }

        // lvTmp starts at 0, so any other level also triggers the reset and sound on the first
        // frame.
        if(lvTmp != ZS.gameData.Level)
        {
            if (LvBar)
                LvBar.ResetWidth();

            if (Audio)
            {
                Audio.PlayOneShot(LevelUpSound);
            }
        }
        lvTmp = ZS.gameData.Level;
    }
}
