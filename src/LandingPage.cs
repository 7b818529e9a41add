/*
 * Shows end-of-round results. Start computes and awards the round's money, checks money and
 * total-kill achievements, sends the score to the social service and picks the complete or fail
 * stamp. Update then counts the shown money, score and kills up toward their targets and matches
 * the login and share buttons to login state.
 */
using UnityEngine;
using UnityEngine.UI;

public class LandingPage : MonoBehaviour
{
    public Text Money;
    public Text Day;
    public Text Kill;
    public Text Score;
    public Text Combo;
    public Text Longest;
    public Text Accuracy;
    private int MoneyAdding;

    public GameObject LoginButton;
    public GameObject ShareButton;
    public GameObject StampComplete;
    public GameObject StampFail;
    public GameObject ButtonImage;
    public CapturedImage Captured;

    int moneycal;
    int killcal;
    int scorecal;
    int longestcal;
    int combocal;
    int accuracy;

    public void FacebookLogin()
    {
        if (ZS.social)
        {
            ZS.social.Login();
        }
    }

    public void ShareScore()
    {
        if (ZS.social)
        {
            ZS.social.ShareScore();
        }
    }

    public void RateApp()
    {
        if (ZS.social)
        {
            ZS.social.RateApp();
        }
    }

    public void ShowImage()
    {
        if (Captured)
        {
            Captured.Show();
        }
    }

    void Start()
    {
        if (Captured)
        {
            Captured.Show();
        }

        Day.text = ZS.gameData.DaySaveOnce.ToString();
        Combo.text = ZS.gameData.MaxComboOnce.ToString();
        Longest.text = ZS.gameData.MaxDistanceOnce.ToString() + " Meter.";

        // Payout is kills + combo × 10 + MoneyBonus, raised by GoldBonusRate; distance bonuses
        // come after and are not multiplied. For example, 20 kills, combo 5 and bonus 30 give 100,
        // rate 0.2 makes 120, and a 90-meter shot adds 80 and 150 for 350.
        MoneyAdding = ZS.gameData.KillSaveOnce + (ZS.gameData.MaxComboOnce * 10) + ZS.gameData.MoneyBonus;
        MoneyAdding += (int)(MoneyAdding * ZS.gameData.GoldBonusRate);

        int allshot = ZS.gameData.ShootCountOnce;
        int allhit = ZS.gameData.HitCountOnce;
        // A truncated whole percent: 7 hits from 9 shots gives 77, and no shots gives 0.
        accuracy = allshot > 0 ? (int)(100f * ((float)allhit / allshot)) : 0;

        if (ZS.gameData.MaxDistanceOnce > 50)
        {
            MoneyAdding += 80;
        }

        if (ZS.gameData.MaxDistanceOnce > 80)
        {
            MoneyAdding += 150;
        }

        ZS.gameData.AddMoney(MoneyAdding);

        // The thresholds overlap, so a payout of 12000 unlocks both.
        if (MoneyAdding >= 5000)
        {
            ZS.archivement.GetUnlocking("ar23");
        }

        if (MoneyAdding >= 10000)
        {
            ZS.archivement.GetUnlocking("ar24");
        }

        if (ZS.social)
        {
            ZS.social.ScoreManager.UpdateUserScore(ZS.gameData.aes.Decrypt(ZS.gameData.ScoreSaveEncrypted));

            ZS.social.UpdateMyFacebookScore(ZS.gameData.ScoreSaveEncrypted);
        }

        if (ZS.gameData.IsGameComplete)
        {
            StampComplete.SetActive(true);
            StampFail.SetActive(false);
        }
        else
        {
            StampComplete.SetActive(false);
            StampFail.SetActive(true);
        }

        // Chackarchavements
        int allkill = ZS.gameData.GetAllKill();
        // These use total kills, not this round's; 6000 kills unlocks the first three.
        if (allkill >= 500)
        {
            ZS.archivement.GetUnlocking("ar16");
        }

        if (allkill >= 1000)
        {
            ZS.archivement.GetUnlocking("ar17");
        }

        if (allkill >= 5000)
        {
            ZS.archivement.GetUnlocking("ar18");
        }

        if (allkill >= 10000)
        {
            ZS.archivement.GetUnlocking("ar19");
        }

        ZS.archivement.SaveArchivement();

        if (ButtonImage)
        {
            if (ZS.gameData.NiceSnapShot)
            {
                ButtonImage.SetActive(true);
            }
            else
            {
                ButtonImage.SetActive(false);
            }
        }
    }

    void Update()
    {
        if (ZS.social)
        {
            if (LoginButton != null)
                LoginButton.SetActive(!ZS.social.IsFBLogedIn());


            if (ShareButton != null)
                ShareButton.SetActive(ZS.social.IsFBLogedIn());
        }

        // Each frame the counter moves 10% of the remaining gap, truncated; near the target the
        // step would round to zero, so it snaps once within 10. From 0 toward 100 it shows 10, 19,
        // 27 and on.
        moneycal = (int)Mathf.Lerp(moneycal, MoneyAdding, 0.1f);
        if (moneycal > MoneyAdding - 10)
        {
            moneycal = MoneyAdding;
        }
        // "C0" is currency with no decimals in the current culture.
        Money.text = moneycal.ToString("C0");

        if (Accuracy)
        {
            Accuracy.text = accuracy + " %";
        }

        scorecal = (int)Mathf.Lerp(scorecal, ZS.gameData.ScoreSaveOnce, 0.1f);
        if (scorecal > ZS.gameData.ScoreSaveOnce - 10)
        {
            scorecal = ZS.gameData.ScoreSaveOnce;
        }
        // Pads to at least three digits and groups thousands: 5 shows "005" and 12345 shows
        // "12,345".
        Score.text = scorecal.ToString("##,000");

        killcal = (int)Mathf.Lerp(killcal, ZS.gameData.KillSaveOnce, 0.1f);
        if (killcal > ZS.gameData.KillSaveOnce - 10)
        {
            killcal = ZS.gameData.KillSaveOnce;
        }
        Kill.text = killcal.ToString();
    }
}
