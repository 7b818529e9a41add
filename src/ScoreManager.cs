/*
 * Fetches and ranks an online leaderboard. It registers with ZS.social while alive, sends
 * encrypted requests for the score list and parses the XML reply into Players, then removes
 * duplicates, sorts by score and numbers the rows around the local player's rank. IsLoadingScore,
 * IsLoadingScoreFail and IsNewList are the flags that let other code follow a request.
 */
using UnityEngine;
using System.Xml.Serialization;
using NET.EarthwormGames.NativeXML;
using System.Collections.Generic;

public class ScoreManager : MonoBehaviour
{
    #region Public fields

    public PlayerScoreData[] Players;

    [HideInInspector()]
    public bool IsNewList;

    [HideInInspector()]
    public bool IsLoadingScore;

    [HideInInspector()]
    public bool IsLoadingScoreFail;

    [HideInInspector()]
    public int indexplayer = -1;

    #endregion

    #region Private fields

    /// <summary>
    /// The local player's server rank from the last reply, which SortPlayers uses to number every
    /// row.
    /// </summary>
    int currentRank;

    #endregion

    #region Unity methods
    void Awake()
    {
        if (ZS.social)
        {
            ZS.social.ScoreManager = this;
        }
    }

    void OnDestroy()
    {
        if (ZS.social)
        {
            ZS.social.ScoreManager = null;
        }
    }

    void Start()
    {
        Players = null;
    }
    #endregion

    #region Public methods

    public void ReloadScoreboard(string type)
    {
        // Ignored while a request is in flight, so repeated presses send only one.
        if (!IsLoadingScore)
        {
            LoadScore(5, type);
        }
    }

    public void UpdateUserScore(string score)
    {
        string content =
            ZS.social.PlayerId + "," +
            ZS.social.PlayerName + "," +
            score;

        // The payload is "id,name,score"; after any reply except the unresolved-host message, the
        // board reloads with offset 5 and an empty type.
        ZS.social.SendEncrypt(ZS.social.HOST + "/ZS/updatescore.php", content, (response) => {

            if (response != "Could not resolve host: " + ZS.social.HOST)
            {
                Debug.Log("Update user score");

                LoadScore(5, string.Empty);

            }

            });

        
    }

    public void LoadScore(int offset, string type)
    {
        string content =
            ZS.social.PlayerId + "," +
            offset + "," +
            type;


        // Cleared only inside the reply callback, so ReloadScoreboard stays blocked until the
        // server answers.
        IsLoadingScore = true;
        IsLoadingScoreFail = false;

        ZS.social.SendEncrypt(ZS.social.HOST + "/ZS/getscore.php", content, (response) => {
            Debug.Log("Load score board : " + response);

            IsLoadingScore = false;

            // Not-found and unresolved-host replies leave Players as they were and do not raise
            // IsNewList.
            if (response != "Could not resolve host: www.scoreboard-host.example" && response != "404 Not Found")
            {

                XMLInStream inStream = new XMLInStream(response);

                if (inStream.Children != null && inStream.Children.Count > 0)
                {
                    IsLoadingScoreFail = false;

                    // Sized from all child nodes of the reply, while count advances only once per
                    // player node.
                    Players = new PlayerScoreData[inStream.Children.Count];
                    int count = 0;
                    string sctext = string.Empty;

                    inStream.List("player", entryStream =>
                    {
                        entryStream.Content("UID", out Players[count].UID);
                        entryStream.Content("USERNAME", out Players[count].USERNAME);
                        entryStream.Content("SCORE", out sctext);
                        int.TryParse(sctext, out Players[count].SCORE);
                        count++;
                    });

                    inStream.List("rank", entryStream =>
                    {
                        entryStream.Content("RANK", out currentRank);

                        // Unlocks achievement ar31 when the reported rank is 10 or better and the
                        // local player appears in the list with a positive score.
                        if (currentRank <= 10 && System.Array.Exists(Players, p => p.UID == ZS.social.PlayerId && p.SCORE > 0))
                        {
                            ZS.archivement.GetUnlocking("ar31");
                        }
                    });


                }

                else
                {
                    IsLoadingScoreFail = true;
                }

                // Runs on both branches, so after a failed parse it sorts the previous list, or
                // returns if there is none.
                SortPlayers();

                IsNewList = true;
            }

            });
    }

    public void SortPlayers()
    {
        if (Players == null)
            return;

        List<PlayerScoreData> ScoreTmp = new List<PlayerScoreData>();

        // Drops duplicate UIDs, keeping the first occurrence, and flags the local player's entry
        // on the way.
        for (int i = 0; i < Players.Length - 1; i++)
        {
            if (Players[i].UID == ZS.social.PlayerId)
            {
                Players[i].IsPlayer = true;
            }

            bool alreadyAdded = false;

            foreach (var score in ScoreTmp)
            {
                if (score.UID == Players[i].UID)
                {
                    alreadyAdded = true;
                    break;
                }
            }

            if (!alreadyAdded)
            {                
                ScoreTmp.Add(Players[i]);
            }
        }

        Players = new PlayerScoreData[ScoreTmp.Count];

        int rankMax = ScoreTmp.Count;

        // Selection sort: each pass takes the highest score left, with >= choosing the later entry
        // among ties, and removes it, so Players ends in descending score order.
        for (int i = 0; i < rankMax; i++)
        {
            int rankindex = 0;
            int SCORE = 0;

            for(int z = 0; z < ScoreTmp.Count; z++)
            {
                if(ScoreTmp[z].SCORE >= SCORE)
                {
                    SCORE = ScoreTmp[z].SCORE;
                    rankindex = z;
                }
            }

            

            Players[i].IsPlayer = ScoreTmp[rankindex].IsPlayer;
            Players[i].RANK = ScoreTmp[rankindex].RANK;
            Players[i].SCORE = ScoreTmp[rankindex].SCORE;
            Players[i].UID = ScoreTmp[rankindex].UID;
            Players[i].USERNAME = ScoreTmp[rankindex].USERNAME;

            ScoreTmp.RemoveAt(rankindex);

        }

        for(int i = 0; i < Players.Length; i++)
        {
            if(Players[i].IsPlayer)
            {
                Players[i].RANK = currentRank;
                indexplayer = i;
                break;
            }
        }

        // Rows are numbered so the local player keeps the server rank: rank 12 at index 3 gives a
        // first row of 9, and the rows read 9, 10, 11, 12, 13 and so on.
        int firstrank = currentRank - indexplayer;

        for (int i = 0; i < Players.Length; i++)
        {
            Players[i].RANK = firstrank;
            firstrank++;
        }

        

            
    }
    #endregion
   
}
