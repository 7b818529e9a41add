/*
 * Win screen. Start chooses the camera pose by rotating through CameraPoint across sessions and
 * frees the previous snapshot. GameWin fills in the run's stats, awards stars from the headshot
 * ratio, shows the cutscene and, three seconds later, captures the screen into
 * ZS.gameData.NiceSnapShot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CutSceneWin : MonoBehaviour {

    public Transform[] CameraPoint;
    public Camera CutSceneCamera;
    public AudioListener listener;
    public Canvas CanvasObject;
    public Animator Animate;

    public Text Day;
    public Text Accuracy;
    public Text Score;
    public Text Combo;
    public Text Kill;

    public Text Name;
    public Text Level;
    public RawImage PictureProfile;
    public Image PictureGun;
    public GameObject SFX;

    bool isRendered;
    float renderTime;

    // Use this for initialization
    void Start() {

        if (!Animate)
        {
            Animate = GetComponent<Animator>();
        }

        // Destroys the previous snapshot texture to free it; GameWin later stores a new one.
        Destroy(ZS.gameData.NiceSnapShot);

        // "LCP" stores the next camera index. It wraps to 0 once past the end, so with 3 points
        // the sequence is 0, 1, 2, 0, and so on.
        int CP = PlayerPrefs.GetInt("LCP");
        if (CP >= CameraPoint.Length)
        {
            CP = 0;
        }

        transform.position = CameraPoint[CP].position;
        transform.rotation = CameraPoint[CP].rotation;

        CP += 1;
        PlayerPrefs.SetInt("LCP",CP);
    }

    public void GameWin()
    {
        

        var shoot = ZS.gameData.ShootCountOnce;
        var hit = ZS.gameData.HitCountOnce;
        // Hit ratio as a whole-number percent; for example, 45 hits on 60 shots gives 75.
        var acc = (int)(100f * ( (float)hit/shoot));

        var headshot = ZS.gameData.HeadShotOnce;

        // The "##,000" format pads to at least three digits and adds group separators: 5 becomes
        // "005" and 12345 becomes "12,345".
        Score.text = "Score " + ZS.gameData.ScoreSaveOnce.ToString("##,000");
        Combo.text = "Combo " + ZS.gameData.MaxComboOnce;
        Accuracy.text = "Accuracy " + acc + "%";
        Kill.text = "Kills " + ZS.gameData.KillSaveOnce + " Headshot " + headshot;

        Name.text = ZS.social.PlayerName;
        Level.text = "LEVEL " + (int)ZS.gameData.Level;
        PictureProfile.texture = ZS.social.PlayerImage;
        PictureGun.sprite = ZS.gameData.GunImage;

        // Stars by headshot ratio: 0.8 or more gives 4, 0.75 up to 0.8 gives 3, 0.55 up to 0.75
        // gives 2, and below 0.55 gives 1. For example, 7 headshots in 10 kills is 0.7, which
        // gives 2 stars.
        int star = 4;
        float headshotRatio = (float)headshot / ZS.gameData.KillSaveOnce;

        if(headshotRatio < 0.8f)
        {
            star = 3;
        }

        if(headshotRatio < 0.75f)
        {
            star = 2;
        }

        if(headshotRatio < 0.65f)
        {
            star = 2;
        }

        if(headshotRatio < 0.55f)
        {
            star = 1;
        }


        // The gun image counts as the first star. Each extra copy is shifted left by one image
        // width per step.
        for(int i =1;i<star;i++){
            GameObject NewTag = Instantiate(PictureGun.gameObject, PictureGun.transform.position, PictureGun.transform.rotation, PictureGun.transform.parent);

            RectTransform rect = NewTag.GetComponent<RectTransform>();
            rect.anchoredPosition = new Vector2(-rect.sizeDelta.x * i,0);
        }

        if (CutSceneCamera)
            CutSceneCamera.enabled = true;

        if(SFX)
            SFX.SetActive(true);

        if (Day)
        {
            Day.text = "Day " + ZS.gameData.Day;
        }

        if (Animate)
            Animate.enabled = true;

        if (CanvasObject)
            CanvasObject.gameObject.SetActive(true);


        if (listener)
            listener.enabled = true;

        // The capture starts after everything is shown, so the picture includes the result panel.
        StartCoroutine(snapScreen());
    }

    /// <summary>
    /// Renders the given camera into its targetTexture and copies the result into a new Texture2D,
    /// then restores the previously active RenderTexture.
    /// </summary>
    public Texture2D RTImage(Camera cam)
    {
        // The Render Texture in RenderTexture.active is the one
        // that will be read by ReadPixels.
        var currentRT = RenderTexture.active;
        RenderTexture.active = cam.targetTexture;

        // Render the camera's view.
        cam.Render();

        // Make a new texture and read the active Render Texture into it.
        Texture2D image = new Texture2D(cam.targetTexture.width, cam.targetTexture.height);
        image.ReadPixels(new Rect(0, 0, cam.targetTexture.width, cam.targetTexture.height), 0, 0);
        image.Apply();

        // Replace the original active Render Texture.
        RenderTexture.active = currentRT;

        return image;
    }

    IEnumerator snapScreen()
    {
        yield return new WaitForSeconds(3f);
        // Waiting for the end of the frame lets ReadPixels copy the fully drawn screen.
        yield return new WaitForEndOfFrame();

        Debug.Log("Snap screen");
        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        ZS.gameData.NiceSnapShot = tex;
    }

   
}
