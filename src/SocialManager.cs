/*
 * Connects the game to Facebook and to the game's own score server. Start picks a player name and
 * uses the device ID as the player ID, then starts the Facebook SDK. OnInitComplete either loads
 * the Facebook profile, which replaces the ID and name and pushes the locally saved score, or
 * registers the local identity with the server. Server calls go through SendEncrypt, which
 * encrypts a comma-joined payload with ZS.gameData.aes and hands the decrypted reply, or the raw
 * transport error text, to a callback. The share and leaderboard methods first check login and
 * permissions, show a SetPopup prompt when something is missing, and run again once it is granted.
 * Leaderboard results are written into ScoreManager.Players and reported through its
 * IsLoadingScore, IsLoadingScoreFail and IsNewList flags.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using System;
using UnityEngine.Networking;
using System.Collections.Generic;
using System.Linq;

public class SocialManager : MonoBehaviour
{
    /// <summary>
    /// Base address for server requests. VersionCheck and updateUserData build a host-resolution
    /// error message from it and compare replies against that message, so changing it also changes
    /// what those checks match.
    /// </summary>
    public string HOST = "http://www.game-server.example";
    /// <summary>
    /// Set by Start and UpdateUserName through SafeName, or by the Facebook profile name, which is
    /// not passed through SafeName.
    /// </summary>
    public string PlayerName;
    /// <summary>
    /// Holds the device unique identifier until a Facebook profile loads, then the Facebook user
    /// ID. It is the first field of both server payloads built here.
    /// </summary>
    public string PlayerId;
    /// <summary>
    /// Assigned only by ProfilePhotoCallback, and only when the result has no error and carries a
    /// texture.
    /// </summary>
    public Texture2D PlayerImage;

    public ScoreManager ScoreManager;
    public GameObject Preloader;

    /// <summary>
    /// Non-empty only while a /me/score request from UpdateMyFacebookScore is pending.
    /// myScoresCallback treats it as the go-ahead to compare scores and clears it on every return.
    /// </summary>
    string scoreTmp;
    /// <summary>
    /// Filled by Callback when ApiQuery refers to a picture.
    /// </summary>
    public Texture2D lastResponseTexture;

    /// <summary>
    /// Read only by Callback, which treats a result as a picture when this string contains
    /// "/picture".
    /// </summary>
    string ApiQuery = string.Empty;    
    /// <summary>
    /// Publishes this instance as ZS.social. LoadFacebookScores itself calls IsFBLogedIn through
    /// that reference.
    /// </summary>
    private void Awake()
    {        
        ZS.social = this;
    }
    void OnDestroy()    {
        Destroy(ZS.social);        
    }
    // Use this for initialization
    void Start()
    {
        // Name priority is saved game data, then the PLAYERNAME pref, then the device name. Each
        // passes through SafeName, so none can carry the comma that separates server payload
        // fields.
        if (ZS.gameData.PlayerName != string.Empty)
        {
            PlayerName = SafeName(ZS.gameData.PlayerName);
        }
        else if (PlayerPrefs.HasKey("PLAYERNAME"))
        {
            PlayerName = SafeName(PlayerPrefs.GetString("PLAYERNAME"));
        }
        else
        {
            PlayerName = SafeName(SystemInfo.deviceName);
        }

        // Written back so that a fallback name chosen on first run is stored in the game data.
        ZS.gameData.PlayerName = PlayerName;

        // Identity used for players who are not logged in; ProfileDataCallback overwrites it with
        // the Facebook user ID.
        PlayerId = SystemInfo.deviceUniqueIdentifier;


        // FB.Init finishes asynchronously, and nothing is sent to the server until OnInitComplete
        // runs.
        FB.Init(this.OnInitComplete, this.OnHideUnity);
    }

    /// <summary>
    /// Sends "PlayerId,version" encrypted. A decrypted reply of exactly "fail" shows a popup with
    /// no decline option, whose confirm opens the store listing and then loads the "update" scene.
    /// </summary>
    public void VersionCheck()
    {
          	
     	string s = PlayerId + "," +Application.version;
         SendEncrypt(HOST + "/ZS/versioncheck.php", s, (response) =>            
            {
                // Transport errors arrive here as plain error text, not decrypted data. The two
                // host-resolution messages are skipped so an offline device gets no update prompt.
                if (response != "Could not resolve host: " + HOST && response != "Could not resolve host: www.game-server.example")
                {
                Debug.Log("Version Check:" + response);
                if (response == "fail")
                {
                  
                        ZS.popup.SetPopupNoDecline("New version is avairable", 
                            ()=> {
                                    RateApp();
                                    ZS.sceneLoader.StartLoadScene("update");                                   

                                }                              
                            ,null
                            );
                    
                }
            }
            });
    }




    /// <summary>
    /// When logged in, the profile fetch leads to UpdateUserScore with the saved score. Otherwise
    /// updateUserData registers the device ID and local name with a score of 0.
    /// </summary>
    private void OnInitComplete()
    {
        if (FB.IsLoggedIn)
        {
            getFacebookData();
        }
        else
        {            
            updateUserData();
        }

    }

    public void LogOut()
    {
        FB.LogOut();
    }
    public void Login()
    {
        PromptForLogin();
    }

    /// <summary>
    /// Sends the profile and picture requests together. ProfileDataCallback sets identity and
    /// score, and ProfilePhotoCallback sets the avatar.
    /// </summary>
    public void getFacebookData()
    {

        FB.API("/me", HttpMethod.GET, this.ProfileDataCallback);
        FB.API("/me/picture", HttpMethod.GET, this.ProfilePhotoCallback);
    }

    private void ProfilePhotoCallback(IGraphResult result)
    {
        if (String.IsNullOrEmpty(result.Error) && result.Texture != null)
        {
            PlayerImage = result.Texture;
        }
    }




    /// <summary>
    /// An empty RawResult counts as no data and leaves PlayerId, PlayerName and the score
    /// untouched.
    /// </summary>
    protected void ProfileDataCallback(IResult result)
    {
        if (result == null)
        {
            Debug.Log("result null");
            return;
        }

        if (!String.IsNullOrEmpty(result.RawResult))
        {
            // The ID comes from the current access token, not from the /me response body.
            PlayerId = AccessToken.CurrentAccessToken.UserId;

            if (result.ResultDictionary != null && result.ResultDictionary.ContainsKey("name"))
            {
                PlayerName = result.ResultDictionary["name"].ToString();
            }
            else
                Debug.Log("no name");
            Debug.Log("Login facebook " + PlayerName);

            // The saved score is stored encrypted. If the decrypted text is not a number,
            // int.TryParse sets score to 0 and "0" is still sent; decrypted "1520" sends "1520".
            int score = 0;
            if (!string.IsNullOrEmpty(ZS.gameData.ScoreSaveEncrypted))
            {
                string s = ZS.gameData.aes.Decrypt(ZS.gameData.ScoreSaveEncrypted);
                int.TryParse(s, out score);
            }

            ScoreManager.UpdateUserScore(score.ToString());
        }
    }

    /// <summary>
    /// Asks for read permissions. The optional callback runs after the result is handled, whether
    /// or not login succeeded, so callers must check FB.IsLoggedIn again themselves, as ShareImage
    /// and ShareScreenshot do.
    /// </summary>
    public void PromptForLogin(Action callback = null)
    {
        var perms = new List<string>() { "public_profile","email","user_friends" ,"user_games_activity"};
        FB.LogInWithReadPermissions(perms,(result) =>
        {
            Debug.Log("LoginCallback");
            if (FB.IsLoggedIn)
            {
                getFacebookData();
            }
            else
            {
                if (result.Error != null)
                    Debug.LogError(result.Error);
                Debug.Log("Not Logged In");
            }
         
            

            if (callback != null)
                callback();
        });
    }


    /// <summary>
    /// Renames only players without a Facebook session. The comparison uses the raw input, so
    /// PlayerName "Bob" and input "Bob," differ; SafeName then turns the input back into "Bob" and
    /// the data is resent.
    /// </summary>
    public void UpdateUserName(string thename)
    {
        if (thename != PlayerName && thename!=string.Empty && !IsFBLogedIn())
        {
            PlayerName = SafeName(thename);
            updateUserData();
        }
    }
    /// <summary>
    /// Payload is "id,name,0", for example "abc123,Bob,0", so the score field sent from here is 0.
    /// </summary>
    void updateUserData()
    {
        string s = PlayerId + "," + PlayerName + ",0";
      
        SendEncrypt(HOST + "/ZS/updatescore.php", s, (response) =>
           {
               // Any reply other than this exact host-resolution message, including other error
               // text, leads to ScoreManager.LoadScore(5, "").
               if (response != "Could not resolve host: " + HOST)
               {
                   Debug.Log("Update user data");
                   ScoreManager.LoadScore(5, string.Empty);                
               }
           });
    }


    #region Face book Share stuff
    /// <summary>
    /// Posts the score to /me/scores when the token has publish_actions. Otherwise it prompts,
    /// requests that permission and calls itself again once granted. If the permission is refused,
    /// nothing more happens.
    /// </summary>
    public void PublicScoreToFacebook(string score)
    {
        if (AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
        {

            Dictionary<string, string> query = new Dictionary<string, string>();
            query["score"] = score;
            FB.API("/me/scores", Facebook.Unity.HttpMethod.POST,
              (IGraphResult result) =>
              {
                  Debug.Log("PostScore Result: " + result.RawResult);
              }, query);
        }
        else
        {            
            ZS.popup.SetPopup("Prompting for Publish Permissions for Scores",
                () =>
                {
                    var perms = new List<string>() { "publish_actions" };
                    FB.LogInWithPublishPermissions(perms, (result) =>
                    {
                        if (AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
                        {
                            //now can post score                 
                            Debug.Log("Permission Ok now Pos Score again");
                            PublicScoreToFacebook(score);
                        }
                    });
                },
                null
                );            
        }
    }

    /// <summary>
    /// The argument only marks a request as pending. myScoresCallback compares the Facebook score
    /// with the locally saved encrypted score, not with this value.
    /// </summary>
    public void UpdateMyFacebookScore(string score)
    {

        if (IsFBLogedIn())
        {
            scoreTmp = score;
            FB.API("/me/score", HttpMethod.GET, this.myScoresCallback);
        }
    }


    private void myScoresCallback(IGraphResult result)
    {
        if (null != result.Error)
        {
            Debug.LogError(result.Error);
            scoreTmp = string.Empty;
            return;
        }
         

        List<object> scoresList = new List<object>();
        object tmp;
        if (result.ResultDictionary.TryGetValue("data", out tmp))
        {
            scoresList = (List<object>)tmp;
            // Only the first entry of "data" is checked, on the assumption that /me/score returns
            // the player's own entry first. An empty list (no score posted yet) counts as a score of 0.
            var scoreInfo = scoresList.Count > 0 ? (Dictionary<string, object>)scoresList[0]
                : new Dictionary<string, object> { ["user"] = new Dictionary<string, object> { ["id"] = AccessToken.CurrentAccessToken.UserId, ["name"] = PlayerName } };
            var user = (Dictionary<string, object>)scoreInfo["user"];
            string uid = (string)user["id"];
            string userName = (string)user["name"];
            int score = GraphUtil.GetScoreFromEntry(scoreInfo);

            if (string.Equals(uid, AccessToken.CurrentAccessToken.UserId))
            {
                Debug.Log("Check score " + userName + " " + score);
                int scoreFB = 0;
                if (!string.IsNullOrEmpty(scoreTmp))
                {
                    string s = ZS.gameData.aes.Decrypt(ZS.gameData.ScoreSaveEncrypted);
                    int.TryParse(s, out scoreFB);

                    // Posts only when the saved local score is higher: Facebook 300 and saved 450
                    // posts "450", while an equal or lower saved score posts nothing.
                    if (score < scoreFB)
                    {
                        PublicScoreToFacebook(scoreFB.ToString());
                        Debug.Log("New high score...");
                    }
                }

            }
        }
        scoreTmp = string.Empty;
    }

    /// <summary>
    /// Requests a 128x128 picture. The callback runs only on success with a texture, so after an
    /// error or a missing texture the caller is never called back.
    /// </summary>
    public void LoadFriendImgFromID(string userID,Action<Texture > callback)
    {
       
        FB.API(GraphUtil.GetPictureQuery(userID, 128, 128), Facebook.Unity.HttpMethod.GET, (result) =>{
            if (null != result.Error)
            {                              
                return;
            }

            
            if (result.Texture == null)
            {                
                return;
            }

            callback(result.Texture);
        });
    }


    /// <summary>
    /// Passed to FB.Init as the hide-Unity handler; it does nothing when Facebook UI hides or shows
    /// the game.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
    }


    /// <summary>
    /// Opens the app's store listing; VersionCheck also calls it before loading the update scene.
    /// </summary>
    public void RateApp()
    {        
        Application.OpenURL("https://itunes.apple.com/us/app/zombies-day/id1217010132");
    }

    /// <summary>
    /// Shares the last run's score and days. The "##,000" format gives at least three digits with a
    /// thousands separator: 42 becomes "042" and 12345 becomes "12,345".
    /// </summary>
    public void ShareScoreData()
    {        
         FB.FeedShare(
            string.Empty,
            new Uri("http://www.studio-site.example/ZS/?id="+PlayerId),
            "Score " + ZS.gameData.ScoreSaveOnce.ToString("##,000"),
            "Become a great sniper in the world after zombie apocalypse",            
            ZS.gameData.DaySaveOnce.ToString() + " days survived",
            new Uri("http://www.studio-site.example/ZS/image.png"),
             string.Empty,
              sharedCallback         
        );
    }


    /// <summary>
    /// Same feed share as ShareScoreData, but built from HighScore and MaxDay.
    /// </summary>
    public void ShareHighScoreData()
    {
        FB.FeedShare(
           string.Empty,
           new Uri("http://www.studio-site.example/ZS/?id=" + PlayerId),
           "Best Score " + ZS.gameData.HighScore.ToString("##,000"),
           "Become a great sniper in the world after zombie apocalypse",
           "Best " + ZS.gameData.MaxDay + " days survived",
           new Uri("http://www.studio-site.example/ZS/image.png"),
            string.Empty,
             sharedCallback
       );
    }


    protected void sharedCallback(IResult result)
    {
        if (result == null)
        {
            Debug.Log("Null");
            return;
        }

        Debug.Log(result.ToString());
    }


    /// <summary>
    /// Runs ShareScreenshot after the player confirms; the decline callback is null.
    /// </summary>
    public void ShareScore()
    {                
        
        ZS.popup.SetPopup("Capture screen and share to facebook?",
            ()=> {
                ShareScreenshot();
            },
            null );   
    
    }


    /// <summary>
    /// Has three paths. Logged in with publish_actions, it uploads. Logged in without it, it asks
    /// for the permission and uploads once granted. Logged out, it prompts a read-permission login
    /// and calls itself again only if the new token already includes publish_actions.
    /// </summary>
    public void ShareImage(Texture2D image)
    {
        if(IsFBLogedIn())
        { 
            if (AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
            {
               StartCoroutine(shareImage(image));
            }
            else 
            {                
                 ZS.popup.SetPopup("Prompting for Publish Permissions for Scores",
                    ()=> {
                        var perms = new List<string>() { "publish_actions" };
                        FB.LogInWithPublishPermissions(perms, (result) =>
                        {
                            if (AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
                            {
                                Debug.Log("Permission Ok now Uplaod image again");
                                StartCoroutine(shareImage(image));                         
                            }
                        });
                    },
                    null
                    
                    );
            }
        }
        else
        {            
            ZS.popup.SetPopup("Need to Log in with Facebook",
                () => {
                    PromptForLogin(
                        ()=> {
                            if (FB.IsLoggedIn && AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
                            { 
                                 ShareImage(image);                           
                            }
                        });
                },
                null                
                );
        }

    }

    IEnumerator shareImage(Texture2D image)
    {        
        // Waits for the end of the frame before encoding and uploading.
        yield return new WaitForEndOfFrame();
        if (image)         {
            // The preloader stays visible until actionCallback hides it when the upload result
            // arrives.
            if (Preloader)
                Preloader.SetActive(true);
                                        
            byte[] bytes = image.EncodeToJPG();
            WWWForm wwwForm = new WWWForm();

             // The JPEG bytes go in the multipart field "image", and a caption goes in "message",
             // in a POST to me/photos.
             wwwForm.AddBinaryData("image", bytes, "InteractiveConsole.jpg");
             wwwForm.AddField("message", "Zombie's Day http://www.studio-site.example/ZS/"
            );

            FB.API("me/photos", Facebook.Unity.HttpMethod.POST, this.actionCallback, wwwForm);

        }
    }

    /// <summary>
    /// Same login and permission flow as ShareImage, but it captures the screen instead of taking a
    /// texture.
    /// </summary>
    public void ShareScreenshot()
    {
        if (IsFBLogedIn())
        {
            if (AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
            {
                StartCoroutine(shareScreenshot());
            }
            else
            {
                ZS.popup.SetPopup("Prompting for Publish Permissions for Scores",
                   () => {
                       var perms = new List<string>() { "publish_actions" };
                       FB.LogInWithPublishPermissions(perms, (result) =>
                       {
                           if (AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
                           {
                               Debug.Log("Permission Ok now Uplaod image again");
                               StartCoroutine(shareScreenshot());
                           }
                           else
                           {
                               Debug.Log("Promission fail");
                           }
                       });
                   },
                   null
                   );
            }
        }
        else
        {
            ZS.popup.SetPopup("Need to Log in with Facebook",
                () => {
                    PromptForLogin(
                        () => {
                            if (FB.IsLoggedIn && AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
                            {
                                ShareScreenshot();
                            }
                        });
                },
                null
                );
        }     

    }

    IEnumerator shareScreenshot()
    {
        // ReadPixels copies from the current render target, so it has to run after the frame has
        // finished rendering.
        yield return new WaitForEndOfFrame();       

        int width = Screen.width;
        int height = Screen.height;
        // A full-screen RGB24 texture with no mipmaps; the capture has no alpha channel.
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();


        if (tex)
        {
            if (Preloader)
                Preloader.SetActive(true);


            byte[] bytes = tex.EncodeToJPG();
            // Destroyed right after encoding, because only the JPEG bytes are uploaded.
            Destroy(tex);
            WWWForm wwwForm = new WWWForm();
            wwwForm.AddBinaryData("image", bytes, "InteractiveConsole.jpg");
            wwwForm.AddField("message", "Zombie's Day http://www.studio-site.example/ZS/"
            );

            // Finally we'll Post the request to Facebook.
            FB.API("me/photos", Facebook.Unity.HttpMethod.POST, this.actionCallback, wwwForm);

        }
    }

    /// <summary>
    /// Hides the preloader shown by the upload coroutines. It is also the login callback for
    /// PublichRequest.
    /// </summary>
    private void actionCallback(IResult result)
    {
        if (Preloader)
            Preloader.SetActive(false);

        Debug.Log(result.ToString());
    }

    public void PublichRequest()
    {
        
        var perms = new List<string>() { "publish_actions" };
        FB.LogInWithPublishPermissions(perms,actionCallback);
    }

    /// <summary>
    /// Logs errors and non-picture results. When ApiQuery names a picture, it keeps the returned
    /// texture instead.
    /// </summary>
    private void Callback(IGraphResult result)
    {
        if (result.Error != null)
        {
            Debug.Log("Error Response:" + result.Error);
        }

        else if (!ApiQuery.Contains("/picture"))
        {
            Debug.Log("Success Response:" + result.RawResult);
        }
        else
        {
            this.lastResponseTexture = result.Texture;            
            Debug.Log("Success Response");
        }
    }

    #endregion

    #region Score

    /// <summary>
    /// Loads the app leaderboard through the /app/scores query, after making sure the token has
    /// user_games_activity.
    /// </summary>
    public void LoadFacebookScores()
    {
        if (ScoreManager == null)
            return;

        // Every path below has to clear IsLoadingScore, whether by a declined or failed permission,
        // not being logged in, or GetScoresCallback.
        ScoreManager.IsLoadingScore = true;

        if (ZS.social.IsFBLogedIn())
        {
            if (AccessToken.CurrentAccessToken.Permissions.Contains("user_games_activity"))
            {
                FB.API("/app/scores?fields=score,user.limit(20)", HttpMethod.GET, GetScoresCallback);
            }else
            {
                ZS.popup.SetPopup("Prompting for Games Activity Permissions for read Scores",
                    () =>
                    {
                        var perms = new List<string>() { "user_games_activity" };
                        FB.LogInWithPublishPermissions(perms, (result) =>
                        {
                            if (AccessToken.CurrentAccessToken.Permissions.Contains("user_games_activity"))
                            {
                                //now can post score                 
                                Debug.Log("Permission Ok now  loadscore again");

                                FB.API("/app/scores?fields=score,user.limit(20)", HttpMethod.GET, GetScoresCallback);
                            }
                            else
                            {
                                Debug.Log("Permission Fail now  loadscore again");                                
                                // A refused permission ends the loading state without a request,
                                // so GetScoresCallback never runs on this path.
                                ScoreManager.IsLoadingScoreFail = false;
                                ScoreManager.IsLoadingScore = false;
                            }
                        });
                    },
                    () =>
                    {
                        ScoreManager.IsLoadingScoreFail = false;
                        ScoreManager.IsLoadingScore = false;
                    }
                    );

            }
            
        }else
        {
            ScoreManager.IsLoadingScoreFail = false;
            ScoreManager.IsLoadingScore = false;
        }
    }

    /// <summary>
    /// Clears the loading flags before checking for an error, so a failed request also ends the
    /// loading state. Only a successful result rebuilds Players and sets IsNewList.
    /// </summary>
    public void GetScoresCallback(IGraphResult result)
    {
        if (ScoreManager == null)
            return;

        ScoreManager.IsLoadingScoreFail = false;
        ScoreManager.IsLoadingScore = false;

        if (null != result.Error)
        {
            Debug.LogError(result.Error);
            return;
        }
        Debug.Log("Score Raw "+result.RawResult);

        List<object> scoresList = new List<object>();
        object tmp;
        // A response without "data" leaves the list empty, and Players becomes a zero-length
        // array.
        if (result.ResultDictionary.TryGetValue("data", out tmp))
        {
            scoresList = (List<object>)tmp;
        }

        this.HandleScoresData(scoresList);
        ScoreManager.IsNewList = true;
    }

    /// <summary>
    /// Replaces Players with a new array sized to the response. RANK is list position plus one, so
    /// ranks follow the server's order; the third entry gets RANK 3.
    /// </summary>
    public void HandleScoresData(List<object> scoresResponse)
    {
        if (ScoreManager == null)
            return;

        int index = 0;

        ScoreManager.Players = new PlayerScoreData[scoresResponse.Count];

        foreach (object score in scoresResponse)
        {
            var scoreInfo = (Dictionary<string, object>)score;
            var user = (Dictionary<string, object>)scoreInfo["user"];

            string uid = (string)user["id"];
            string userName = (string)user["name"];

            ScoreManager.Players[index].IsPlayer = false;
            ScoreManager.Players[index].UID = uid;
            ScoreManager.Players[index].SCORE = GraphUtil.GetScoreFromEntry(scoreInfo);
            ScoreManager.Players[index].USERNAME = userName;
            ScoreManager.Players[index].RANK = index + 1;

            // Marks the entry whose id matches the current token's user ID, so the local player
            // can be picked out in the list.
            if (string.Equals(uid, AccessToken.CurrentAccessToken.UserId))
            {
                ScoreManager.Players[index].IsPlayer = true;
            }

            index++;
        }
    }

    #endregion

    public bool IsFBLogedIn()
    {
 
        return FB.IsLoggedIn;
    }



    /// <summary>
    /// Unencrypted counterpart of SendEncrypt. It posts text as the form field "code".
    /// </summary>
    public void Send(string url,string text ,Action<string> action)
    {
        WWWForm wwwForm = new WWWForm();        
        wwwForm.AddField("code", text);
        WWW www = new WWW(url,wwwForm);
        StartCoroutine(WaitForRequest(www,action));
     
    }



    /// <summary>
    /// Success and failure both arrive as a plain string, so the callback can tell them apart only
    /// by content.
    /// </summary>
    public IEnumerator WaitForRequest(WWW www,Action<string> res)
    {
        yield return www;
        if (www.error == null)
        {

            res(www.text);
        }
        else
        {
            res(www.error);            
            
        }
    }

    /// <summary>
    /// Encrypts the payload into the "code" field. WaitForRequestDecrypt decrypts only successful
    /// replies and passes error text unchanged, which is why callers compare replies against error
    /// messages.
    /// </summary>
    public void SendEncrypt(string url, string text, Action<string> action)
    {
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("code",  ZS.gameData.aes.Encrypt(text));
        WWW www = new WWW(url, wwwForm);
        StartCoroutine(WaitForRequestDecrypt(www, action));
    }

    /// <summary>
    /// GET variant that sends the ciphertext as the "code" query parameter; replies are handled the
    /// same way.
    /// </summary>
    public void SendEncryptGet(string url, string text, Action<string> action)
    { 
        WWW www = new WWW(url+"?code="+ ZS.gameData.aes.Encrypt(text));
        StartCoroutine(WaitForRequestDecrypt(www, action));
    }

    public IEnumerator WaitForRequestDecrypt(WWW www, Action<string> res)
    {
        yield return www;
        // check for errors
        if (www.error == null)
        {
            res( ZS.gameData.aes.Decrypt(www.text));
        }
        else
        {
            res(www.error);

        }
    }

    /// <summary>
    /// Removes &lt;, &gt;, comma, | and apostrophe, so "O'Neil, Jr" becomes "ONeil Jr". Stripping
    /// commas keeps a name from adding fields to the comma-separated payloads.
    /// </summary>
    string SafeName(string text)
    {
        string s = text;
        string[] remove = { "<", ">", ",", "|", "'" };
        for (int i = 0; i < remove.Length; i++)
        {
            s = s.Replace(remove[i], string.Empty);
        }
        
        return s;
    }
}
