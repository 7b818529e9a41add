/*
 * Switches on the game-over cutscene (camera, animator, canvas, audio listener), skipping any part
 * that is not assigned, then plays the death of each listed soldier.
 */
using UnityEngine;

public class CutSceneOver : MonoBehaviour {

    public SolderDead[] Solders;
    public Camera CutSceneCamera;
    public AudioListener listener;
    public Canvas CanvasObject;
    public Animator Animate;

    // Use this for initialization
    void Start () {
        if (!Animate)
        {
            Animate = GetComponent<Animator>();
        }
    }

    public void GameOver()
    {
        if(CutSceneCamera)
            CutSceneCamera.enabled = true;

        if(Animate)
            Animate.enabled = true;

        if(CanvasObject)
            CanvasObject.gameObject.SetActive(true);

        if(listener)
            listener.enabled = true;

        for(int i = 0;i < Solders.Length;i++)
        {
            // Every slot in Solders must be filled, because there is no null check.
            Solders[i].Dead();
        }
        
    }

    // Update is called once per frame
    void Update () {
		
	}
}
