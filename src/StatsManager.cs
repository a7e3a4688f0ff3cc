/*
 * Holds each player's six stats (EStat: Smarts, Boldness, Creativity, Charm, Fun, Money), the items a
 * player has bought (shown as sprites in the player's stat box), the global turn and its time of day,
 * and the players' stat boxes on screen.
 * Stats: Money may go below 0 (a purchase passes aAllowNegative = true, an event's "-N MONEY" too);
 * every other stat stops at 0. Stat names in event text are the upper-case EStat names ("SMARTS",
 * "MONEY"); a name that is no stat (e.g. "+1 CREATIVE STORY") changes nothing.
 * Turns: three a week, morning (School), noon (Cafeteria) and evening (School), so turn % 3 == 2 is
 * the evening and every other turn is day.
 * Boxes: only the current player's box shows, plus the boxes forced on until the next global turn;
 * FullyLockShowAllStatsBoxes (results page) shows every player's box and LockHideAllStatBoxes
 * (epilogue) hides them all, and both hold until InitStats.
 * The PopQuiz scene holds one too (StoreStatsForNextScene on): it keeps the stats in PlayerPrefs
 * (<Color>_Stat_<Stat>), where InitStats in InGame_School reads them as the starting stats.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NGameConstants;

public class StatsManager : MonoBehaviour
{
    [Serializable]
    public class CStatBox
    {
        public GameObject Box;                          // shown or hidden as a whole
        public UILabel[] StatLabels;                    // indexed by EStat
        public UI2DSprite[] ItemSprites;                // one slot per item bought, in buying order
        public GameObject InteractiveLockedSprite;      // shown over the box while its stats don't count
    }

    public static StatsManager Instance;

    public CStatBox[] StatBoxes;                        // indexed by EPlayerColor
    public bool StoreStatsForNextScene;                 // on in PopQuiz: the stats go on to InGame_School

    private static readonly int PLAYERS_COUNT = Enum.GetValues(typeof(EPlayerColor)).Length;
    private static readonly int STATS_COUNT = Enum.GetValues(typeof(EStat)).Length;

    private int[,] mStats = new int[PLAYERS_COUNT, STATS_COUNT];
    private List<EPlayerColor> mPlayersOrder = new List<EPlayerColor>();
    private List<EPlayerColor> mForcedShownPlayers = new List<EPlayerColor>();
    private Vector3[] mBoxSlotPositions;
    private EPlayerColor mCurrentPlayer;
    private int mTurn;
    private bool mLockHideAll;
    private bool mLockShowAll;

    void Awake()
    {
        Instance = this;

        // The boxes' places in the scene are the slots of the turn order, first player first.
        mBoxSlotPositions = new Vector3[StatBoxes.Length];
        for (int i = 0; i < StatBoxes.Length; i++)
        {
            mBoxSlotPositions[i] = StatBoxes[i].Box.transform.localPosition;
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    #region Stats

    public void InitStats(List<EPlayerColor> aPlayers)
    {
        for (int p = 0; p < PLAYERS_COUNT; p++)
        {
            for (int s = 0; s < STATS_COUNT; s++)
            {
                mStats[p, s] = 0;
            }
        }

        for (int i = 0; i < aPlayers.Count; i++)
        {
            for (int s = 0; s < STATS_COUNT; s++)
            {
                if (StoreStatsForNextScene)
                {
                    SetStat(aPlayers[i], (EStat)s, 0);
                }
                else
                {
                    mStats[(int)aPlayers[i], s] = PlayerPrefs.GetInt(GetStatPrefsKey(aPlayers[i], (EStat)s), 0);
                }
            }
        }

        for (int i = 0; i < StatBoxes.Length; i++)
        {
            for (int j = 0; j < StatBoxes[i].ItemSprites.Length; j++)
            {
                StatBoxes[i].ItemSprites[j].sprite2D = null;
                StatBoxes[i].ItemSprites[j].enabled = false;
            }
        }

        mTurn = 0;
        mLockHideAll = false;
        mLockShowAll = false;
        if (aPlayers.Count > 0)
        {
            mCurrentPlayer = aPlayers[0];
        }
        SetOrderAndReset(aPlayers);
    }

    public int GetStatInt(EPlayerColor aPlayer, EStat aStat)
    {
        return mStats[(int)aPlayer, (int)aStat];
    }

    public void IncreaseStat(EPlayerColor aPlayer, EStat aStat, int aAmount)
    {
        SetStat(aPlayer, aStat, GetStatInt(aPlayer, aStat) + aAmount);
        UpdateLabelsWithStats();
    }

    public void IncreaseStat(EPlayerColor aPlayer, string aStatName, int aAmount)
    {
        EStat lStat;
        if (TryGetStat(aStatName, out lStat))
        {
            IncreaseStat(aPlayer, lStat, aAmount);
        }
    }

    public void IncreaseStat(EPlayerColor aPlayer, string aStatName, string aAmount)
    {
        IncreaseStat(aPlayer, aStatName, int.Parse(aAmount));
    }

    public void DecreaseStat(EPlayerColor aPlayer, string aStatName, int aAmount)
    {
        EStat lStat;
        if (TryGetStat(aStatName, out lStat))
        {
            DecreaseStat(aPlayer, lStat, aAmount, lStat == EStat.Money);
        }
    }

    /// <summary>
    /// aAllowNegative: the stat may go below 0 (only Money is ever passed true); otherwise it stops at 0.
    /// </summary>
    public void DecreaseStat(EPlayerColor aPlayer, EStat aStat, int aAmount, bool aAllowNegative)
    {
        int lValue = GetStatInt(aPlayer, aStat) - aAmount;
        if (!aAllowNegative && lValue < 0)
        {
            lValue = 0;
        }
        SetStat(aPlayer, aStat, lValue);
        UpdateLabelsWithStats();
    }

    private void SetStat(EPlayerColor aPlayer, EStat aStat, int aValue)
    {
        mStats[(int)aPlayer, (int)aStat] = aValue;
        if (StoreStatsForNextScene)
        {
            PlayerPrefs.SetInt(GetStatPrefsKey(aPlayer, aStat), aValue);
        }
    }

    private bool TryGetStat(string aStatName, out EStat aStat)
    {
        if (Enum.TryParse(aStatName, true, out aStat) && Enum.IsDefined(typeof(EStat), aStat))
        {
            return true;
        }
        Debug.LogWarning("Not a stat: " + aStatName);
        return false;
    }

    private string GetStatPrefsKey(EPlayerColor aPlayer, EStat aStat)
    {
        return aPlayer + "_Stat_" + aStat;
    }

    #endregion

    #region Items

    public void SetNewItemForPlayer(EPlayerColor aPlayer, int aItemIndex, Sprite aItemSprite)
    {
        CStatBox lBox = GetBox(aPlayer);
        if (lBox == null || aItemIndex >= lBox.ItemSprites.Length)
        {
            Debug.LogWarning("No item slot " + aItemIndex + " for " + aPlayer);
            return;
        }
        lBox.ItemSprites[aItemIndex].sprite2D = aItemSprite;
        lBox.ItemSprites[aItemIndex].enabled = true;
    }

    #endregion

    #region Turns

    public void SetTurn(int aTurn)
    {
        mTurn = aTurn;
    }

    public ETimeOfDay GetTimeOfDay()
    {
        return (mTurn % 3 == 2) ? ETimeOfDay.Evening : ETimeOfDay.Day;
    }

    public void SetCurrentPlayer(EPlayerColor aPlayer)
    {
        mCurrentPlayer = aPlayer;
        UpdateBoxesVisibility();
    }

    /// <summary>
    /// A new global turn: the boxes take the places of the new order, the forced boxes and the
    /// locked sprite go away.
    /// </summary>
    public void SetOrderAndReset(List<EPlayerColor> aPlayersOrder)
    {
        mPlayersOrder = new List<EPlayerColor>(aPlayersOrder);
        mForcedShownPlayers.Clear();

        for (int i = 0; i < mPlayersOrder.Count && i < mBoxSlotPositions.Length; i++)
        {
            CStatBox lBox = GetBox(mPlayersOrder[i]);
            if (lBox != null)
            {
                lBox.Box.transform.localPosition = mBoxSlotPositions[i];
            }
        }

        HideInteractiveLockedSprite();
        UpdateBoxesVisibility();
        UpdateLabelsWithStats();
    }

    #endregion

    #region Stat boxes

    public void UpdateLabelsWithStats()
    {
        for (int i = 0; i < StatBoxes.Length; i++)
        {
            for (int s = 0; s < StatBoxes[i].StatLabels.Length && s < STATS_COUNT; s++)
            {
                StatBoxes[i].StatLabels[s].text = ((EStat)s == EStat.Money ? "$" : string.Empty) + mStats[i, s];
            }
        }
    }

    public void ShowInteractiveLockedSprite(EPlayerColor aPlayer)
    {
        HideInteractiveLockedSprite();
        CStatBox lBox = GetBox(aPlayer);
        if (lBox != null)
        {
            lBox.InteractiveLockedSprite.SetActive(true);
        }
    }

    public void HideInteractiveLockedSprite()
    {
        for (int i = 0; i < StatBoxes.Length; i++)
        {
            StatBoxes[i].InteractiveLockedSprite.SetActive(false);
        }
    }

    public void ForceShowBoxUntilNewGlobalTurnForPlayer(EPlayerColor aPlayer)
    {
        if (!mForcedShownPlayers.Contains(aPlayer))
        {
            mForcedShownPlayers.Add(aPlayer);
        }
        UpdateBoxesVisibility();
    }

    public void LockHideAllStatBoxes()
    {
        mLockHideAll = true;
        mLockShowAll = false;
        UpdateBoxesVisibility();
    }

    public void FullyLockShowAllStatsBoxes()
    {
        mLockShowAll = true;
        mLockHideAll = false;
        UpdateLabelsWithStats();
        UpdateBoxesVisibility();
    }

    private void UpdateBoxesVisibility()
    {
        for (int i = 0; i < StatBoxes.Length; i++)
        {
            EPlayerColor lPlayer = (EPlayerColor)i;
            bool lShow = false;
            if (!mLockHideAll && mPlayersOrder.Contains(lPlayer))
            {
                lShow = mLockShowAll || lPlayer == mCurrentPlayer || mForcedShownPlayers.Contains(lPlayer);
            }
            StatBoxes[i].Box.SetActive(lShow);
        }
    }

    private CStatBox GetBox(EPlayerColor aPlayer)
    {
        return ((int)aPlayer < StatBoxes.Length) ? StatBoxes[(int)aPlayer] : null;
    }

    #endregion
}
