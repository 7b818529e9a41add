/*
 * Opening cutscene that shows the current day and zombie count each frame. It hands control to
 * gameplay and removes itself when StartGame is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class CutSceneOpening : MonoBehaviour {

    public Text Day;
    public Text Max;
    public GameObject Actres;
    Animator anim;

    // Use this for initialization
    void Start () {
        anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
        // Runs only when game data and the Day label exist; the Max label is then assumed to be
        // set as well.
        if (ZS.gameData && Day)
        {
            Day.text = "Day " + ZS.gameData.Day;
            Max.text = ZS.gamePlay.MaxEnemy + " Zombies";
        }
    }

    public void StartGame()
    {
        ZS.gamePlay.StartGame();

        if(Actres)
            Destroy(Actres.gameObject);

        // Destroying the cutscene object also ends this component's per-frame updates.
        Destroy(gameObject);
    }

    public void OnLevelLoaded()
    {
        anim.SetBool("Start",true);
    }
}
