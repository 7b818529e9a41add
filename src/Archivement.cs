/*
 * Serializable achievement record with display data, a money reward, unlocked and claimed flags,
 * plus a parallel temporary pair.
 */
using UnityEngine;

[System.Serializable]
public class Archivement
{
    public string ID;
    public string Name;
    [TextArea]
    public string Description;
    public Sprite Icon;
    public ArchivementType Type;

    public int MoneyReward;

    public bool isClaimed;
    public bool Unlocked;

    public bool isClaimedTmp;
    public bool UnlockedTmp;

    public bool isTmp;
}
