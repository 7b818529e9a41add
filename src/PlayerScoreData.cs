/*
 * Serializable scoreboard row holding an id, name, score, rank and player flag.
 */
using System;
using UnityEngine;

[Serializable]
public struct PlayerScoreData {
    public string UID;
    public string USERNAME;
    public int SCORE;
    public int RANK;
    public bool IsPlayer;
}
