/*
 * Event definitions and challenge texts are set in the inspector, along with the fixed NPC sprite
 * slots for each layout and a pool of transition sprites. The sprite methods fade every filled
 * slot, copy a layout's filled slots into free pool sprites, and slide a new speaker's copy up
 * into place. For challenges, ChooseChallenge either sends a request through the online player,
 * whose answer arrives through OnlineSetChosenChallenge, or calls CalculateAndGetChallenge
 * directly. GetChosenChallengeText then uses up the chosen index: it records it as seen for this
 * run and in overall progress and resets it to -1. The remaining getters report the active event's
 * name and scene only while mEventActive is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using NGameConstants;
 


/*******************************************************************
 * EventManager 
 * ------------------
 * Purpose:  Manages all events, including bookkeeping, selection, progression.
 *******************************************************************/
public partial class EventManager : MonoBehaviour
{
    // Singleton
    public static EventManager Instance;

    /// <summary>
    /// Event definitions; mEventIndexActive indexes into this array while an event is active.
    /// </summary>
    [SerializeField]
    public CEventFlow[] Events;

    [Serializable]
    public partial class CEventFlow
    {
        public string EventName;
        public EEventType EventType;
        /// <summary>
        /// HideInInspector only hides these public fields from the default inspector; Unity still
        /// serializes them with each CEventFlow, so their values persist in the asset.
        /// </summary>
        [HideInInspector]
        public ESchoolLocation Location = ESchoolLocation.None;
        [HideInInspector]
        public EStat StatRequired_Option1;
        [HideInInspector]
        public EStat StatRequired_Option2;
        [HideInInspector]
        public string[] TopicTags;
        [HideInInspector]
        public string[] ArgumentTags;
        [HideInInspector]
        public string[] CharacterTags;
        [HideInInspector]
        public CEventRestriction[] EventRestrictions;

        [HideInInspector]
        public string[] Option1Success_Loves;
        [HideInInspector]
        public string[] Option1Failure_Loves;
        [HideInInspector]
        public string[] Option2Success_Loves;
        [HideInInspector]
        public string[] Option2Failure_Loves;

        [HideInInspector]
        public CEventContinuity ContinuityData;

        [HideInInspector]
        public string[] Option1Success_RuleNoMoreTags;
        [HideInInspector]
        public string[] Option1Failure_RuleNoMoreTags;
        [HideInInspector]
        public string[] Option2Success_RuleNoMoreTags;
        [HideInInspector]
        public string[] Option2Failure_RuleNoMoreTags;

        [HideInInspector]
        public string[] Option1Success_RuleMoreTags;
        [HideInInspector]
        public string[] Option1Failure_RuleMoreTags;
        [HideInInspector]
        public string[] Option2Success_RuleMoreTags;
        [HideInInspector]
        public string[] Option2Failure_RuleMoreTags;

        /// <summary>
        /// New instances start these four scene indices at 9999 rather than 0.
        /// </summary>
        [HideInInspector]
        public int IndexSceneOfOption1Success = 9999;
        [HideInInspector]
        public int IndexSceneOfOption1Failure = 9999;
        [HideInInspector]
        public int IndexSceneOfOption2Success = 9999;
        [HideInInspector]
        public int IndexSceneOfOption2Failure = 9999;

        public CEventScene[] EventScenes;
    }

    /// <summary>
    /// Challenge definitions; a challenge's position in this array is the id stored in the run and
    /// all-time seen lists and in mThisChosenChallenge, so reordering entries changes which
    /// challenges count as seen.
    /// </summary>
    [SerializeField]
    public CTextArray[] Challenges;

    // ***** Sprites used ***** //
    public UI2DSprite UISprite_FG;
    // NPCs
    [HideInInspector]
    public UI2DSprite UISprite_Player;
    /// <summary>
    /// Fixed NPC slots, one named group per layout; CopyLayoutToTransitionSprites and
    /// SetAllSpritesAlpha address them by name, so a new layout needs its own fields and a case or
    /// check in both methods.
    /// </summary>
    [HideInInspector]
    public CNPCSprite UISprite_NPC_Solo_1;
    [HideInInspector]
    public CNPCSprite UISprite_NPC_Duo_1, UISprite_NPC_Duo_2;
    [HideInInspector]
    public CNPCSprite UISprite_NPC_Trio_1, UISprite_NPC_Trio_2, UISprite_NPC_Trio_3;
    [HideInInspector]
    public CNPCSprite UISprite_NPC_Quartet_1, UISprite_NPC_Quartet_2, UISprite_NPC_Quartet_3, UISprite_NPC_Quartet_4;
    [HideInInspector]
    public CNPCSprite UISprite_NPC_Team1to2_T1_1, UISprite_NPC_Team1to2_T2_1, UISprite_NPC_Team1to2_T2_2;
    [HideInInspector]
    public CNPCSprite UISprite_NPC_Team2to1_T1_1, UISprite_NPC_Team2to1_T1_2, UISprite_NPC_Team2to1_T2_1;
    [HideInInspector]
    public CNPCSprite UISprite_NPC_Team2to2_T1_1, UISprite_NPC_Team2to2_T1_2, UISprite_NPC_Team2to2_T2_1, UISprite_NPC_Team2to2_T2_2;
    [HideInInspector]
    public CNPCSprite UISprite_NPC_Team1to3_T1_1, UISprite_NPC_Team1to3_T2_1, UISprite_NPC_Team1to3_T2_2, UISprite_NPC_Team1to3_T2_3;
    [HideInInspector]
    public CNPCSprite UISprite_NPC_Team3to1_T1_1, UISprite_NPC_Team3to1_T1_2, UISprite_NPC_Team3to1_T1_3, UISprite_NPC_Team3to1_T2_1;
    // CTransitionsSprites
    [HideInInspector]
    public CTransitionSprite[] UISprite_NPC_Transitions;

    // Sets the alpha of all used UISprites with NPCs (optionally also player and foreground)
    void SetAllSpritesAlpha(float aAlpha, bool aIncludePlayer, bool aIncludeForeground)
    {
        // Determine player transition
        if (aIncludePlayer && UISprite_Player.sprite2D != null)
        {
            // The && short-circuits, so the player (and, below, the foreground) is never
            // dereferenced when its flag is false; the NPC slots have no such flag and must all be
            // assigned.
            UISprite_Player.alpha = aAlpha;
        }

        // Determine foreground transition
        if (aIncludeForeground && UISprite_FG.sprite2D != null)
        {
            UISprite_FG.alpha = aAlpha;
        }

        // Determine solo people transition 
        if (UISprite_NPC_Solo_1.uiSprite.sprite2D != null)
        {
            // Slots with no sprite2D are treated as unused by the current layout and keep their
            // alpha, so only slots holding a picture are faded.
            UISprite_NPC_Solo_1.uiSprite.alpha = aAlpha;
        }

        // Determine duo people transition 
        if (UISprite_NPC_Duo_1.uiSprite.sprite2D != null)
        {
            UISprite_NPC_Duo_1.uiSprite.alpha = aAlpha;
        }
        if (UISprite_NPC_Duo_2.uiSprite.sprite2D != null)
        {
            UISprite_NPC_Duo_2.uiSprite.alpha = aAlpha;
        }

        // Determine trio people transition 
        if (UISprite_NPC_Trio_1.uiSprite.sprite2D != null)
        {
            UISprite_NPC_Trio_1.uiSprite.alpha = aAlpha;
        }
        if (UISprite_NPC_Trio_2.uiSprite.sprite2D != null)
        {
            UISprite_NPC_Trio_2.uiSprite.alpha = aAlpha;
        }
        if (UISprite_NPC_Trio_3.uiSprite.sprite2D != null)
        {
            UISprite_NPC_Trio_3.uiSprite.alpha = aAlpha;
        }

        // Determine quartet people transition 
        if (UISprite_NPC_Quartet_1.uiSprite.sprite2D != null)
        {
            UISprite_NPC_Quartet_1.uiSprite.alpha = aAlpha;
        }
        if (UISprite_NPC_Quartet_2.uiSprite.sprite2D != null)
        {
            UISprite_NPC_Quartet_2.uiSprite.alpha = aAlpha;
        }
        if (UISprite_NPC_Quartet_3.uiSprite.sprite2D != null)
        {
            UISprite_NPC_Quartet_3.uiSprite.alpha = aAlpha;
        }
        if (UISprite_NPC_Quartet_4.uiSprite.sprite2D != null)
        {
            UISprite_NPC_Quartet_4.uiSprite.alpha = aAlpha;
        }

        // Determine Team1to2 people transition 
        if (UISprite_NPC_Team1to2_T1_1.uiSprite.sprite2D != null)
        {
            UISprite_NPC_Team1to2_T1_1.uiSprite.alpha = aAlpha;
        }
        if (UISprite_NPC_Team1to2_T2_1.uiSprite.sprite2D != null)
        {
            UISprite_NPC_Team1to2_T2_1.uiSprite.alpha = aAlpha;
        }
        if (UISprite_NPC_Team1to2_T2_2.uiSprite.sprite2D != null)
        {
            UISprite_NPC_Team1to2_T2_2.uiSprite.alpha = aAlpha;
        }

        // Determine Team2to1 people transition 
        if (UISprite_NPC_Team2to1_T1_1.uiSprite.sprite2D != null)
        {
            UISprite_NPC_Team2to1_T1_1.uiSprite.alpha = aAlpha;
        }
        if (UISprite_NPC_Team2to1_T1_2.uiSprite.sprite2D != null)
        {
            UISprite_NPC_Team2to1_T1_2.uiSprite.alpha = aAlpha;
        }
        if (UISprite_NPC_Team2to1_T2_1.uiSprite.sprite2D != null)
        {
            UISprite_NPC_Team2to1_T2_1.uiSprite.alpha = aAlpha;
        }

        // Determine Team2to2 people transition 
        if (UISprite_NPC_Team2to2_T1_1.uiSprite.sprite2D != null)
        {
            UISprite_NPC_Team2to2_T1_1.uiSprite.alpha = aAlpha;
        }
        if (UISprite_NPC_Team2to2_T1_2.uiSprite.sprite2D != null)
        {
            UISprite_NPC_Team2to2_T1_2.uiSprite.alpha = aAlpha;
        }
        if (UISprite_NPC_Team2to2_T2_1.uiSprite.sprite2D != null)
        {
            UISprite_NPC_Team2to2_T2_1.uiSprite.alpha = aAlpha;
        }
        if (UISprite_NPC_Team2to2_T2_2.uiSprite.sprite2D != null)
        {
            UISprite_NPC_Team2to2_T2_2.uiSprite.alpha = aAlpha;
        }

        // Determine Team1to3 people transition 
        if (UISprite_NPC_Team1to3_T1_1.uiSprite.sprite2D != null)
        {
            UISprite_NPC_Team1to3_T1_1.uiSprite.alpha = aAlpha;
        }
        if (UISprite_NPC_Team1to3_T2_1.uiSprite.sprite2D != null)
        {
            UISprite_NPC_Team1to3_T2_1.uiSprite.alpha = aAlpha;
        }
        if (UISprite_NPC_Team1to3_T2_2.uiSprite.sprite2D != null)
        {
            UISprite_NPC_Team1to3_T2_2.uiSprite.alpha = aAlpha;
        }
        if (UISprite_NPC_Team1to3_T2_3.uiSprite.sprite2D != null)
        {
            UISprite_NPC_Team1to3_T2_3.uiSprite.alpha = aAlpha;
        }

        // Determine Team3to1 people transition 
        if (UISprite_NPC_Team3to1_T1_1.uiSprite.sprite2D != null)
        {
            UISprite_NPC_Team3to1_T1_1.uiSprite.alpha = aAlpha;
        }
        if (UISprite_NPC_Team3to1_T1_2.uiSprite.sprite2D != null)
        {
            UISprite_NPC_Team3to1_T1_2.uiSprite.alpha = aAlpha;
        }
        if (UISprite_NPC_Team3to1_T1_3.uiSprite.sprite2D != null)
        {
            UISprite_NPC_Team3to1_T1_3.uiSprite.alpha = aAlpha;
        }
        if (UISprite_NPC_Team3to1_T2_1.uiSprite.sprite2D != null)
        {
            UISprite_NPC_Team3to1_T2_1.uiSprite.alpha = aAlpha;
        }
    }

    /// <summary>
    /// Takes one pool sprite per slot of the given layout, in slot order, and copies the slot into
    /// it; a layout not listed in the switch copies nothing.
    /// </summary>
    void CopyLayoutToTransitionSprites(NGameConstants.EEventLayoutType aLayout)
    {
        switch (aLayout)
        {
            case NGameConstants.EEventLayoutType.Solo:
                // Argument order matters: GetAndEnableFreeTransitionSprite runs first, then
                // CopySpriteValues sets its sprite2D, which is what keeps the next call from
                // returning the same pool sprite.
                CopySpriteValues(UISprite_NPC_Solo_1, GetAndEnableFreeTransitionSprite());
                break;
            case NGameConstants.EEventLayoutType.Duo:
                CopySpriteValues(UISprite_NPC_Duo_1, GetAndEnableFreeTransitionSprite());
                CopySpriteValues(UISprite_NPC_Duo_2, GetAndEnableFreeTransitionSprite());
                break;
            case NGameConstants.EEventLayoutType.Trio:
                CopySpriteValues(UISprite_NPC_Trio_1, GetAndEnableFreeTransitionSprite());
                CopySpriteValues(UISprite_NPC_Trio_2, GetAndEnableFreeTransitionSprite());
                CopySpriteValues(UISprite_NPC_Trio_3, GetAndEnableFreeTransitionSprite());
                break;
            case NGameConstants.EEventLayoutType.Quartet:
                CopySpriteValues(UISprite_NPC_Quartet_1, GetAndEnableFreeTransitionSprite());
                CopySpriteValues(UISprite_NPC_Quartet_2, GetAndEnableFreeTransitionSprite());
                CopySpriteValues(UISprite_NPC_Quartet_3, GetAndEnableFreeTransitionSprite());
                CopySpriteValues(UISprite_NPC_Quartet_4, GetAndEnableFreeTransitionSprite());
                break;
            case NGameConstants.EEventLayoutType.Team1to2:
                // If the pool runs short, later calls get null and CopySpriteValues logs an error
                // and skips that slot, so the first slots of a layout are the ones that get
                // copied.
                CopySpriteValues(UISprite_NPC_Team1to2_T1_1, GetAndEnableFreeTransitionSprite());
                CopySpriteValues(UISprite_NPC_Team1to2_T2_1, GetAndEnableFreeTransitionSprite());
                CopySpriteValues(UISprite_NPC_Team1to2_T2_2, GetAndEnableFreeTransitionSprite());
                break;
            case NGameConstants.EEventLayoutType.Team2to1:
                CopySpriteValues(UISprite_NPC_Team2to1_T1_1, GetAndEnableFreeTransitionSprite());
                CopySpriteValues(UISprite_NPC_Team2to1_T1_2, GetAndEnableFreeTransitionSprite());
                CopySpriteValues(UISprite_NPC_Team2to1_T2_1, GetAndEnableFreeTransitionSprite());
                break;
            case NGameConstants.EEventLayoutType.Team2to2:
                CopySpriteValues(UISprite_NPC_Team2to2_T1_1, GetAndEnableFreeTransitionSprite());
                CopySpriteValues(UISprite_NPC_Team2to2_T1_2, GetAndEnableFreeTransitionSprite());
                CopySpriteValues(UISprite_NPC_Team2to2_T2_1, GetAndEnableFreeTransitionSprite());
                CopySpriteValues(UISprite_NPC_Team2to2_T2_2, GetAndEnableFreeTransitionSprite());
                break;
            case NGameConstants.EEventLayoutType.Team1to3:
                CopySpriteValues(UISprite_NPC_Team1to3_T1_1, GetAndEnableFreeTransitionSprite());
                CopySpriteValues(UISprite_NPC_Team1to3_T2_1, GetAndEnableFreeTransitionSprite());
                CopySpriteValues(UISprite_NPC_Team1to3_T2_2, GetAndEnableFreeTransitionSprite());
                CopySpriteValues(UISprite_NPC_Team1to3_T2_3, GetAndEnableFreeTransitionSprite());
                break;
            case NGameConstants.EEventLayoutType.Team3to1:
                CopySpriteValues(UISprite_NPC_Team3to1_T1_1, GetAndEnableFreeTransitionSprite());
                CopySpriteValues(UISprite_NPC_Team3to1_T1_2, GetAndEnableFreeTransitionSprite());
                CopySpriteValues(UISprite_NPC_Team3to1_T1_3, GetAndEnableFreeTransitionSprite());
                CopySpriteValues(UISprite_NPC_Team3to1_T2_1, GetAndEnableFreeTransitionSprite());
                break;
            default:
                break;
        }
    }

    // Helper function to fetch free transition sprite {return null if all sprites are used}
    // A sprite counts as free if it is disabled or has no sprite assigned.
    CTransitionSprite GetAndEnableFreeTransitionSprite()
    {
        // Scans the pool by index and hands out the first sprite that is disabled or has no
        // sprite2D, enabling it. Enabling alone does not mark it taken: it stays free until a
        // sprite2D is assigned, so a copy from an empty NPC slot leaves it free for the next call.
        for (int i = 0; i < UISprite_NPC_Transitions.Length; ++i)
        {
            if (!UISprite_NPC_Transitions[i].uiSprite.enabled || UISprite_NPC_Transitions[i].uiSprite.sprite2D == null)
            {
                // We found a free (null or disabled) sprite
                UISprite_NPC_Transitions[i].uiSprite.enabled = true;
                // Returns the pool entry itself, not a copy, so the caller's changes apply to the
                // pooled sprite.
                return UISprite_NPC_Transitions[i];
            }
        }

        // No free sprites, return null
        return null;
    }

    // Helper function to copy properties of one NPC sprite to a transition sprite
    void CopySpriteValues(CNPCSprite aFrom, CTransitionSprite aTo)
    {
        // Null here means the pool had no free sprite; the copy is skipped with an error log
        // instead of throwing.
        if (aTo == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR, not enough transition sprites.", false, true);
            return;
        }
        // Sprite, size and color
        aTo.uiSprite.sprite2D = aFrom.uiSprite.sprite2D;
        // Copies picture, aspect ratio, width, colour, the width tween's endpoints and local
        // position. The position tween is left alone; FillTransitionWithNewSpeaker sets it
        // separately.
        aTo.uiSprite.aspectRatio = aFrom.uiSprite.aspectRatio;
        aTo.uiSprite.width = aFrom.uiSprite.width;
        aTo.uiSprite.color = aFrom.uiSprite.color;
        // Tweens
        aTo.tweenW.from = aFrom.tweenW.from;
        aTo.tweenW.to = aFrom.tweenW.to;
        // Position
        aTo.uiSprite.transform.localPosition = aFrom.uiSprite.transform.localPosition;
    }

    // Helper function to handle transitions when speaker changes
    void FillTransitionWithNewSpeaker(CNPCSprite aNpcSprite)
    {
        // Set only when a free pool sprite is found, so the appear sound plays only if a
        // transition actually starts.
        bool playedSound = false;

        // Try to find a free transition sprite to use
        for (int i = 0; i < UISprite_NPC_Transitions.Length; ++i)
        {
            // Uses the same free test as GetAndEnableFreeTransitionSprite, written inline here
            // because the chosen index is needed for the tween and the mapping.
            if (!UISprite_NPC_Transitions[i].uiSprite.enabled || UISprite_NPC_Transitions[i].uiSprite.sprite2D == null)
            {
                // We found a free (null or disabled) sprite
                playedSound = true;
                // Activate
                UISprite_NPC_Transitions[i].uiSprite.enabled = true;
                // Copy all necessary properties
                CopySpriteValues(aNpcSprite, UISprite_NPC_Transitions[i]);
                // Setup transition follows
                UISprite_NPC_Transitions[i].tweenP.from = aNpcSprite.uiSprite.transform.localPosition - (Vector3.up * UISprite_NPC_Transitions[i].uiSprite.height);
                // Slides up from one sprite height below the NPC's spot to the spot itself.
                // Example: NPC at y=100, transition height 200, so the tween runs from y=-100 to
                // y=100. The height is read after CopySpriteValues has run.
                UISprite_NPC_Transitions[i].tweenP.to = aNpcSprite.uiSprite.transform.localPosition;
                UISprite_NPC_Transitions[i].tweenP.ResetAndPlayForward();
                
                // Register position and element
                if (!mTransitionSpritesCorrespondency.ContainsKey(aNpcSprite)) {
                    // Only the first mapping for an NPC sprite is kept; if the same NPC is filled
                    // again, a new pool sprite animates but the dictionary still points to the
                    // earlier one. The dictionary has no initializer here, so it must be created
                    // before this runs.
                    mTransitionSpritesCorrespondency.Add(aNpcSprite, UISprite_NPC_Transitions[i]);
                }
                // Only one pool sprite is used per call.
                break;
            }
        }

        // Play animation sound to say that NPC appears to talk
        if (playedSound)
        {
            AudioController.Play("Event_NpcAppears");
        }
    }


    ///// INTERNAL STUFF /////
    private bool mEventActive = false;
    /// <summary>
    /// Meaningful only while mEventActive is true; the getters below check that flag before reading
    /// these two.
    /// </summary>
    private int mEventIndexActive;
    private int mEventSceneCounter;

    // Stores challenges seen in this run for repetition prevention
    private List<int> mChallengesOccurredInThisRun;

    // Contains the correspondency of which NPC Sprite was assigned to which Transitions Sprite
    private Dictionary<CNPCSprite, CTransitionSprite> mTransitionSpritesCorrespondency;
    
    // Internal challenge chosen, set locally or by the server
    private int mThisChosenChallenge = -1;
    /// <summary>
    /// In online play only a request goes out and mThisChosenChallenge keeps its current value
    /// until the server's reply reaches OnlineSetChosenChallenge. Offline, it is set immediately.
    /// </summary>
    public void ChooseChallenge()
    {
        // Check for online initialization
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_ChooseChallenge(Network.player.guid);
        }
        else
        {
            mThisChosenChallenge = CalculateAndGetChallenge();
        }
    }

    public void OnlineSetChosenChallenge(int aChallengeChosenByServer)
    {
        mThisChosenChallenge = aChallengeChosenByServer;
    }

    /// <summary>
    /// Returns -1 before a choice arrives and after GetChosenChallengeText has used it.
    /// </summary>
    public int GetChosenChallenge()
    {
        return mThisChosenChallenge;
    }

    // NOTE: Should only be called once per round!
    public int CalculateAndGetChallenge()
    {
        // Builds candidates in three stages: all indices, minus those seen in overall progress,
        // refilled if that empties the list. It shuffles them, then takes the first one not seen
        // in this run.
        List<int> possibleChallenges = new List<int>();

        // Construct unlocked challenge list
        for (int i = 0; i < Challenges.Length ; ++i)
        {
            possibleChallenges.Add(i);
        }

        // If not all challenges seen, remove already seen challenges from possible list
        if (GeneralManager.Instance.Progress_ChallengesSeenAllTime != null && possibleChallenges.Count != GeneralManager.Instance.Progress_ChallengesSeenAllTime.Count) {
            // Walks backwards so RemoveAt does not shift candidates that have not been checked
            // yet.
            for (int i = possibleChallenges.Count - 1; i >= 0; --i ) {
                for (int j = 0; j < GeneralManager.Instance.Progress_ChallengesSeenAllTime.Count; ++j) {
                    if (possibleChallenges[i] == GeneralManager.Instance.Progress_ChallengesSeenAllTime[j]) {
                        possibleChallenges.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        // Check if all challenges were seen, if so, reset possible challenge list
        if (possibleChallenges.Count == 0)
        {
            // Everything was seen at least once overall, so all indices become candidates again.
            possibleChallenges.Clear();
            for (int i = 0; i < Challenges.Length; ++i)
            {
                possibleChallenges.Add(i);
            }
        }

        // Randomly shuffle challenges
        int n = possibleChallenges.Count;
        // Fisher–Yates shuffle; Random.Range with ints excludes the max, so k falls in 0..n and
        // every position can swap with itself or an earlier one.
        while (n > 1)
        {
            n--;
            int k = UnityEngine.Random.Range(0, n + 1);
            int value = possibleChallenges[k];
            possibleChallenges[k] = possibleChallenges[n];
            possibleChallenges[n] = value;
        }

        // Try to choose a challenge that was not seen this run, -1 if none is left
        int indexOfChallenge = -1;
        // The shuffled order makes this a random pick among candidates not yet seen in this run.
        for (int i = 0; i < possibleChallenges.Count; ++i)
        {
            if (!mChallengesOccurredInThisRun.Contains(possibleChallenges[i]))
            {
                indexOfChallenge = possibleChallenges[i];
                break;
            }
        }
        
        // Otherwise fall back to any challenge not seen this run
        if (indexOfChallenge == -1)
        {
            // Ignores overall progress and scans every index from a random start, wrapping around.
            // Example: 5 challenges, start 3, scan order 3,4,0,1,2. If all were seen this run, or
            // Challenges is empty, the result stays -1.
            int start = UnityEngine.Random.Range(0, Challenges.Length);
            for (int i = 0; i < Challenges.Length; ++i)
            {
                int candidate = (start + i) % Challenges.Length;
                if (!mChallengesOccurredInThisRun.Contains(candidate))
                {
                    indexOfChallenge = candidate;
                    break;
                }
            }
        }
        
        // return challenge
        return indexOfChallenge;
    }

    // Used to be compatible with "different" challenges being the same underneath.
    public string[] GetChosenChallengeText()
    {
        // Callers must handle null, which is also what a second call returns after the reset
        // below.
        if (mThisChosenChallenge == -1){
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Trying to get uninitialized challenge!", true, false);
            return null;
        }

        // Add to challenges seen in this event
        mChallengesOccurredInThisRun.Add(mThisChosenChallenge);
        // Save challenge as seen in overall progress
        GeneralManager.Instance.RegisterProgress_ChallengeSeen(mThisChosenChallenge);

        // Check if challenge has more than one text line
        if (Challenges[mThisChosenChallenge].TextLines.Length > 1) {
            // Check all other challenges for this specific challenge text
            string challengeText = Challenges[mThisChosenChallenge].TextLines[0][ELanguage.English];
            // Only for multi-line challenges: every challenge whose first English line matches is
            // marked seen for this run, including the chosen one again. Example: if 4 and 7 share
            // that line, choosing 4 marks both for the run, but only 4 goes to overall progress.
            for (int i = 0; i < Challenges.Length; ++i)
            {
                if (Challenges[i].TextLines[0][ELanguage.English] == challengeText)
                {
                    // Mark challenges with the same text as seen too
                    mChallengesOccurredInThisRun.Add(i);
                }
            }
        }

        // Evaluate and return string with correct language
        string[] text = new string[Challenges[mThisChosenChallenge].TextLines.Length];
        // One output string per text line, taken in the current GameLanguage, with tags expanded
        // in place through the ref parameter.
        for (int i = 0; i < Challenges[mThisChosenChallenge].TextLines.Length; ++i)
        {
            text[i] = Challenges[mThisChosenChallenge].TextLines[i][GeneralManager.Instance.GameLanguage];
            // Process tags
            ProcessTextTagsPatterns(ref text[i]);
        }
        
        // Finally, reset validity of challenge so no dead levels come up
        mThisChosenChallenge = -1;
        // mThisChosenChallenge was already reset to -1, so each choice yields its text once; a new
        // ChooseChallenge is needed for the next challenge.
        return text;
    }

    public bool IsAnyEventActive(){
        return mEventActive;
    }

    public string GetCurrentActiveEventName()
    {
        if (mEventActive)
        {
            // Returns an empty string rather than null when no event is active.
            return Events[mEventIndexActive].EventName;
        }
        else
        {
            return string.Empty;
        }
    }

    public int GetCurrentActiveEventScene()
    {
        if (mEventActive)
        {
            // Returns -1 when no event is active, so callers can tell "no event" apart from scene
            // 0.
            return mEventSceneCounter;
        }
        else
        {
            return -1;
        }
    }
}
