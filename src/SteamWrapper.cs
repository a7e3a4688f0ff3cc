/*
 * A plain stand-in for the Steam client wrapper (no Steam here). The user id comes from a setting
 * that the start fills from its --steam-id option. Achievements set are logged once and kept for
 * the run; leaving a lobby only logs, since no Steam lobby exists (online play runs over UNET).
 */
using System.Collections.Generic;
using UnityEngine;
using NGameConstants;

public class SteamWrapper : MonoBehaviour
{
    public static SteamWrapper Instance;

    /// <summary>
    /// The Steam user id of this run; save files are prefixed with it.
    /// </summary>
    public static string UserId = "0";

    private HashSet<EAchievement> mAchievementsSet = new HashSet<EAchievement>();

    /// <summary>
    /// The achievements set so far in this run.
    /// </summary>
    public HashSet<EAchievement> AchievementsSet
    {
        get
        {
            return mAchievementsSet;
        }
    }

    void Awake()
    {
        Instance = this;
    }

    public void SetAchievement(EAchievement aAchievement)
    {
        if (mAchievementsSet.Add(aAchievement))
        {
            Debug.Log("Steam: achievement " + aAchievement + " set");
        }
    }

    public void ClearInLobby()
    {
        Debug.Log("Steam: not in a lobby any more");
    }

    public string GetSteamUserID()
    {
        return UserId;
    }
}
