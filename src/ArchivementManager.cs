/*
 * Keeps the achievement list from the inspector array and a dictionary keyed by ID; both point to
 * the same objects, so a change made through either one shows in the other. Start builds the
 * dictionary, registers the manager as ZS.archivement and restores state saved under PlayerPrefs
 * key "ARCH_UNLOCK". There are two tracks: the real flags (Unlocked, isClaimed) and the temporary
 * flags (UnlockedTmp, isClaimedTmp). SetTmp copies the real flags into the temporary ones,
 * GetUnlockingTmp changes only the temporary ones, and ClaimTmp commits them. Claiming pays the
 * money reward and saves.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArchivementManager : MonoBehaviour {

    public Archivement[] Archinvements;
    public Dictionary<string, Archivement> Archive = new Dictionary<string, Archivement>();

    // Use this for initialization
    void Start () {
        // Builds a fresh dictionary so the index always reflects the array at startup. Null slots
        // are skipped; Dictionary.Add throws if two entries share an ID.
        Archive = new Dictionary<string, Archivement>();
		for (int i = 0; i < Archinvements.Length; i ++)
        {
            if (Archinvements[i] != null)
            {
                Archive.Add(Archinvements[i].ID, Archinvements[i]);
            }
        }

        // Registered before loading, so other scripts reach this instance through ZS.archivement.
        ZS.archivement = this;

        // On a first run there is no saved key, so everything keeps its inspector state.
        if (PlayerPrefs.HasKey("ARCH_UNLOCK"))
        {
            LoadArchivement();
        }
    }

    /// <summary>
    /// The id must be a key registered in Start, because the dictionary indexer throws for an
    /// unknown id. A first unlock marks the entry unclaimed and returns true. An Ingame achievement
    /// that was already claimed is reopened as unclaimed, so it can be earned and paid again. Every
    /// other case returns false.
    /// </summary>
    public bool GetUnlocking(string id)
    {
        var archive = Archive[id];

        if (archive != null)
        {
            if (!archive.Unlocked)
            {
                archive.Unlocked = true;
                archive.isClaimed = false;

                if (ZS.gameData.ActionArchivement)
                {
                    ZS.gameData.ActionArchivement.AddActionAchivement(id);
                }                

                return true;
            }
            else
            {
                if (archive.Type == ArchivementType.Ingame && archive.isClaimed)
                {
                    archive.isClaimed = false;
                    if (ZS.gameData.ActionArchivement)
                        ZS.gameData.ActionArchivement.AddActionAchivement(id);
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Same rules as GetUnlocking, but applied only to the temporary flags. isTmp marks the entry
    /// so that ClaimTmp will commit it.
    /// </summary>
    public bool GetUnlockingTmp(string id)
    {
        var archive = Archive[id];

        if (archive != null)
        {
            archive.isTmp = true;
            if (!archive.UnlockedTmp)
            {
                archive.UnlockedTmp = true;
                archive.isClaimedTmp = false;

                if (ZS.gameData.ActionArchivement)
                {
                    ZS.gameData.ActionArchivement.AddActionAchivement(id);
                }                

                return true;
            }
            else
            {
                if (archive.Type == ArchivementType.Ingame && archive.isClaimedTmp)
                {
                    archive.isClaimedTmp = false;
                    if (ZS.gameData.ActionArchivement)
                        ZS.gameData.ActionArchivement.AddActionAchivement(id);
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// For flagged entries, the claim flag is copied over and Unlocked is only ever raised, never
    /// cleared. For example, UnlockedTmp=true and isClaimedTmp=false yield Unlocked=true and
    /// isClaimed=false.
    /// </summary>
    public void ClaimTmp()
    {
        for (int i = 0; i < Archinvements.Length; i++)
        {
            if (Archinvements[i] != null)
            {
                if (Archinvements[i].isTmp) {
                    
                    Archinvements[i].isClaimed = Archinvements[i].isClaimedTmp;
                    if (Archinvements[i].UnlockedTmp)
                    {
                        Archinvements[i].Unlocked = true;
                    }
                    
                    Archinvements[i].isTmp = false;
                }
            }
        }
    }

    /// <summary>
    /// Syncs the temporary flags with the real state and clears isTmp, so a new temporary pass
    /// starts from what is saved.
    /// </summary>
    public void SetTmp()
    {
        for (int i = 0; i < Archinvements.Length; i++)
        {
            if (Archinvements[i] != null)
            {
                Archinvements[i].isClaimedTmp = Archinvements[i].isClaimed;
                Archinvements[i].UnlockedTmp = Archinvements[i].Unlocked;
                Archinvements[i].isTmp = false;
            }
        }
    }

    /// <summary>
    /// Each non-null entry adds a trailing comma; unlocked entries write "ID|1" (claimed) or "ID|0"
    /// first. For A unlocked and claimed, B locked, and C unlocked and unclaimed, the result is
    /// "A|1,,C|0,".
    /// </summary>
    public void SaveArchivement()
    {
        string Txt = string.Empty;

        for (int i = 0; i < Archinvements.Length; i++)
        {
            if (Archinvements[i] != null)
            {
                if (Archinvements[i].Unlocked)
                {
                    Txt += Archinvements[i].ID + "|";

                    if (Archinvements[i].isClaimed)
                    {
                        Txt += "1";
                    }
                    else
                    {
                        Txt += "0";
                    }
                }

                Txt += ",";
            }
        }

        PlayerPrefs.SetString("ARCH_UNLOCK", Txt);


    }    

    public Archivement GetArchivement(string id)
    {
        return Archive[id];
    }

    public void LoadArchivement()
    {
        // Splits on the ',' character. The empty pieces left by locked entries and the trailing
        // comma are skipped below.
        string[] lines = PlayerPrefs.GetString("ARCH_UNLOCK").Split(","[0]);

        for (int i = 0; i < lines.Length; i++)
        {
            if (!string.IsNullOrEmpty(lines[i]))
            {
                // forms[0] is the ID and forms[1] is the claim digit. Every saved ID must still
                // exist in Archive.
                string[] forms = lines[i].Split("|"[0]);

                bool IsClaimed = false;

                if (forms[1] == "1")
                {
                    IsClaimed = true;
                }

                Archive[forms[0]].isClaimed = IsClaimed;
                Archive[forms[0]].Unlocked = true;
            }
        }        


    }

    public void ArchivementUnlock(string id)
    {
        if (Archive[id] != null)
        {
            Archive[id].Unlocked = true;            
        }
    }


    /// <summary>
    /// Counts achievements that are unlocked but not yet claimed; ArchivementNotification shows
    /// this number on a badge every frame.
    /// </summary>
    public int GetNotification()
    {
        var num = 0;
        for (int i = 0; i < Archinvements.Length; i++)
        {
            if (Archinvements[i] != null)
            {
                if (Archinvements[i].Unlocked && !Archinvements[i].isClaimed)
                    num += 1;
            }
        }

        return num;
    }

    /// <summary>
    /// The state is saved whether the claim is set or cleared. The reward text uses the "C0"
    /// format, which is currency with no decimal places.
    /// </summary>
    public void ArchivementClaim(string id, bool claim)
    {
        if (Archive[id] != null)
        {
            Archive[id].isClaimed = claim;
            if (claim)
            {
                ZS.gameData.AddMoney(Archive[id].MoneyReward);
                ZS.gameData.ActionText.AddActionText("Achievement Reward + " + Archive[id].MoneyReward.ToString("C0"));
            }
            SaveArchivement();
        }
    }
}
