/*
 * Shows free-gold offers whose one-time rewards are tracked by PlayerPrefs integer flags. The
 * second and third accept handlers open an external page, grant 2500 coins through ZS.gameData
 * while their flag is still 0, then set the flag to 1 and call Check to hide that offer.
 */
using UnityEngine;

public class FreeGoldPage : MonoBehaviour
{
    public GameObject FreeGold1;
    public GameObject FreeGold2;
    public GameObject FreeGold3;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Runs whenever the object becomes active, including through Open, so offer visibility follows
    /// flags saved in earlier sessions.
    /// </summary>
    void OnEnable()
    {
        Check();
    }


    public void AcceptFreeGold1()
    {
        PlayerPrefs.SetInt("FG_1", 1);

        

    }

    public void AcceptFreeGold2()
    {
        Application.OpenURL("https://www.facebook.com/examplegame/");
        // GetInt returns 0 for a missing key, so coins are granted only on the first tap; later
        // taps still open the page.
        if (PlayerPrefs.GetInt("FG_2") == 0)
        {
            int numberOfCoins = 2500;
            ZS.gameData.ActionText.AddActionText("Money + " + numberOfCoins);
            ZS.gameData.AddMoney(numberOfCoins);
        }
        PlayerPrefs.SetInt("FG_2", 1);
        Check();
    }

    public void AcceptFreeGold3()
    {
        Application.OpenURL("https://www.facebook.com/examplestudio/");
        if (PlayerPrefs.GetInt("FG_3") == 0)
        {
            int numberOfCoins = 2500;
            ZS.gameData.ActionText.AddActionText("Money + " + numberOfCoins);
            ZS.gameData.AddMoney(numberOfCoins);

        }
        PlayerPrefs.SetInt("FG_3", 1);
        Check();
    }



    /// <summary>
    /// An offer's object stays visible while its flag is 0 or less, e.g. FG_2 = 1 hides FreeGold2.
    /// </summary>
    private void Check()
    {
        if (PlayerPrefs.GetInt("FG_3") <= 0)
        {
            FreeGold3.SetActive(true);
        }
        else
        {
            FreeGold3.SetActive(false);
        }


        if (PlayerPrefs.GetInt("FG_2") <= 0)
        {
            FreeGold2.SetActive(true);
        }
        else
        {
            FreeGold2.SetActive(false);
        }
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
