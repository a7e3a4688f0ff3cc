/*
 * Picks and launches the event a player gets on reaching a school location, and resets the event
 * presentation before any event starts. StartStandardEvent runs a coroutine that asks
 * ChooseStandardEvent for an event index. When a local online player exists, the request goes to
 * the server and the answer arrives later through OnlineSetChosenStandardEvent; otherwise
 * CalculateAndGetStandardEvent computes it at once. The coroutine waits while
 * mThisChosenStandardEvent is -1, marks the location as visited, calls StartEvent and sets the
 * field back to -1. Per-location lists of used line indices keep lines from repeating until a
 * whole table has been used.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;


public partial class EventManager : MonoBehaviour {

    // ACTIONS
    //////////////////////////////////////////
    //////////////////////////////////////////
    #region public void StartEvent(int aEventIndex)
    //////////////////////////////////////////
    // Starts a particular event with all the corresponding settings.
    // Pre-requisite : A CEventFlow should have been created for the event that we are about to start.
    public void StartEvent(int aEventIndex)
    {
        // Out-of-range indices are rejected here, before the many Events[aEventIndex] reads below.
        // An invalid index only logs and leaves every field untouched.
        if (aEventIndex < 0 || aEventIndex >= Events.Length)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Trying to start invalid event!! " + aEventIndex);
            return;
        }

        // This only logs. Index LastStandardEvent + 1 during a game is reported, but the event
        // still starts.
        if (aEventIndex == LastStandardEvent + 1 && GameManager.Instance != null)
        {
            GeneralManager.Instance.LogToFileOrConsole("StartEvent default: Something went wrong...");
        }

        // The previous event's choice and coven flag are reset to -1 and false before the new
        // event, so they don't carry over into it.
        mLastEventChoiceEnum = -1;
        mLastEventHadCoven = false;

        // Any open shop on the map is closed first. MapNavigation may not exist in every scene,
        // hence the null check.
        if (MapNavigation.Instance != null)
        {
            MapNavigation.Instance.SafeCheckAndCloseShop();
        }

        // In online mode the local player is told that this start point was reached, before any
        // event UI is set up.
        if (GeneralManager.Instance.IsInOnlineMode)
        {
            GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
        }

        // A standard-event animation is destroyed only when a non-standard event starts.
        // CoStartStandardEvent instantiates the animation just before calling StartEvent with a
        // standard event, so that call must leave it alone. A later non-standard event removes it.
        if (Events[aEventIndex].EventType != NGameConstants.EEventType.StandardEvent && mCurrentStandardAnimationGO != null)
        {
            Destroy(mCurrentStandardAnimationGO);
            mCurrentStandardAnimationGO = null;
        }

        // INITIALIZATION
        UISprite_Frame.enabled = true;
        UISprite_BG.enabled = true;
        UISprite_FG.enabled = true;

        
        // By default the stickers are hidden and the frame, background and foreground sprites
        // above are shown. The interactive branch below reverses both settings.
        if (BorderStickersContainer != null)
        {
            BorderStickersContainer.SetActive(false);
        }        

        // Special case for Interactive events: no frame and backgrounds, border stickers instead
        if (Events[aEventIndex].EventType == NGameConstants.EEventType.Interactive_A_ChoosePlayer ||
            Events[aEventIndex].EventType == NGameConstants.EEventType.Interactive_B_HelpOrHarm ||
            Events[aEventIndex].EventType == NGameConstants.EEventType.Interactive_C_OtherPlayersStats)
        {
            // The three interactive types draw without frame, background or foreground sprites and
            // show the border stickers. BorderStickersContainer is optional, so it is null-checked
            // in both places.
            UISprite_Frame.enabled = false;
            UISprite_BG.enabled = false;
            UISprite_FG.enabled = false;

            if (BorderStickersContainer != null)
            {
                BorderStickersContainer.SetActive(true);
            }
        }

        // Tween flags and tween state are cleared before the container is enabled, so no tween
        // from the previous event keeps running on the new one.
        ResetAllTweenFlags();
        ResetAllTweenW();
        ResetAllTweenC();

        // The previous layout is cleared, so no layout from the last event counts as the layout
        // before this event's first scene.
        mPreviousSceneLayout = NGameConstants.EEventLayoutType.None;

        // ENABLE CONTAINER
        SetEventContainerActive(true);

        // init flag
        mEventActive = true;


        // Fade-in only for events other than the comix-like events
        if (Events[aEventIndex].EventType == NGameConstants.EEventType.Interactive_A_ChoosePlayer ||
            Events[aEventIndex].EventType == NGameConstants.EEventType.Interactive_B_HelpOrHarm ||
            Events[aEventIndex].EventType == NGameConstants.EEventType.Interactive_C_OtherPlayersStats)
        {
            // Only the three interactive types reach this fade, and both branches call
            // FadeToAlpha(0f, 1.5f, 0f). Blur mode also turns the blur texture off.
            if (GeneralManager.Instance.UseBlurMode)
            {
                FaderManager.Instance.FadeToAlpha(0f, 1.5f, 0f);
                BlurBackground.Instance.DeactivateBlurTexture();
            }
            else
            {
                FaderManager.Instance.FadeToAlpha(0f, 1.5f, 0f);
            }
        }


        ////
        mIsTransitioning = false;

        // Every NPC transition sprite is hidden, so none stays visible from the previous event.
        for (int i = 0; i < UISprite_NPC_Transitions.Length; i++)
        {
            UISprite_NPC_Transitions[i].uiSprite.enabled = false;
        }
        
        // The stat feedback sprite is hidden at every event start.
        StatFeedbackSprite.gameObject.SetActive(false);


        ////

        mEventIndexActive = aEventIndex;
        // The scene counter and the last advanced scene both start at -1, before any valid scene
        // index. L_AdvanceStepCurrentEvent moves on from there.
        mEventSceneCounter = -1;

        mLastEventSceneAdvanced = -1;

        // A plotline is registered for the current player in three cases, and each needs non-null,
        // Initialized ContinuityData marked as continuity root. The cases are a BigPlotline event,
        // an Item event, or a LoveChoice event whose first argument tag is LOVECHOICE_BIGPLOTLINE
        // in any letter case. For example, tags ["lovechoice_bigplotline"] match after ToUpper,
        // but the same tag at index 1 does not.
        if (
               (Events[mEventIndexActive].EventType == NGameConstants.EEventType.BigPlotline &&
                Events[mEventIndexActive].ContinuityData != null && Events[mEventIndexActive].ContinuityData.Initialized &&
                Events[mEventIndexActive].ContinuityData.IsContinuityRoot)
            || (Events[mEventIndexActive].EventType == NGameConstants.EEventType.Item &&
                Events[mEventIndexActive].ContinuityData != null && Events[mEventIndexActive].ContinuityData.Initialized &&
                Events[mEventIndexActive].ContinuityData.IsContinuityRoot)
            || (Events[mEventIndexActive].EventType == NGameConstants.EEventType.LoveChoice &&
                Events[mEventIndexActive].ArgumentTags != null && Events[mEventIndexActive].ArgumentTags.Length > 0 && Events[mEventIndexActive].ArgumentTags[0].ToUpper() == "LOVECHOICE_BIGPLOTLINE" &&
                Events[mEventIndexActive].ContinuityData != null && Events[mEventIndexActive].ContinuityData.Initialized &&
                Events[mEventIndexActive].ContinuityData.IsContinuityRoot)
            )
        {
            if (GameManager.Instance != null)
            {
                GameManager.Instance.RegisterNewBigPlotlineActiveForCurrentPlayer(mEventIndexActive);
            }
        }

        // PrepareNewEvent reads mEventIndexActive, so it must come after that field is set and
        // before the first scene is advanced.
        PrepareNewEvent();

        // The first step of the event is run right away with the flag set to true.
        L_AdvanceStepCurrentEvent(true);


        if (mEventSceneCounter >= Events[mEventIndexActive].EventScenes.Length)
        {
            // This is where the event should  have ended
            return;
        }
        
        return;
    }
    #endregion


    /// <summary>
    /// The branch depends on LocalOnlinePlayer being non-null, not on IsInOnlineMode. The online
    /// path sends the player's guid and the location as an int, and leaves mThisChosenStandardEvent
    /// unchanged. The server's answer comes back through OnlineSetChosenStandardEvent. The offline
    /// path sets the field before returning.
    /// </summary>
    private void ChooseStandardEvent(NGameConstants.ESchoolLocation aPlayerLocation)
    {
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            // To be reaffirmed from the server...
            GeneralManager.Instance.LocalOnlinePlayer.N_ChooseStandardEvent(Network.player.guid, (int)aPlayerLocation);
        }
        else
        {
            mThisChosenStandardEvent = CalculateAndGetStandardEvent(aPlayerLocation);
        }
    }

    /// <summary>
    /// This is the entry point for the server's choice. It writes the field that
    /// CoStartStandardEvent polls, which ends that coroutine's wait.
    /// </summary>
    public void OnlineSetChosenStandardEvent(int aStandardEventChosenByServer)
    {
        mThisChosenStandardEvent = aStandardEventChosenByServer;
    }

    /// <summary>
    /// On the first visit to a location, each non-library case returns element 0 of the current
    /// colour's table. Later visits take an unused line through GetSuitableStandardEventLineIndex.
    /// This method neither sets the visited flags nor records index 0 as used; CoStartStandardEvent
    /// does both. An unmatched location or colour returns 0. For example, a Red player on a second
    /// Gym visit, with Standard_Gym_Red of length 3 and {0} used, gets element 1 or 2.
    /// </summary>
    public int CalculateAndGetStandardEvent(NGameConstants.ESchoolLocation aPlayerLocation)
    {
        int chosenStandardEvent = 0;

        switch (aPlayerLocation)
        {
            case NGameConstants.ESchoolLocation.Bathrooms:
                switch (GameManager.Instance.CurrentPlayerColor)
                {
                    case NGameConstants.EPlayerColor.Blue:
                        chosenStandardEvent = mVisitedBathrooms ? Standard_Bathrooms_Blue[GetSuitableStandardEventLineIndex(Standard_Bathrooms_Blue, aPlayerLocation)] : Standard_Bathrooms_Blue[0];
                        break;
                    case NGameConstants.EPlayerColor.Green:
                        chosenStandardEvent = mVisitedBathrooms ? Standard_Bathrooms_Green[GetSuitableStandardEventLineIndex(Standard_Bathrooms_Green, aPlayerLocation)] : Standard_Bathrooms_Green[0];
                        break;
                    case NGameConstants.EPlayerColor.Red:
                        chosenStandardEvent = mVisitedBathrooms ? Standard_Bathrooms_Red[GetSuitableStandardEventLineIndex(Standard_Bathrooms_Red, aPlayerLocation)] : Standard_Bathrooms_Red[0];
                        break;
                    case NGameConstants.EPlayerColor.Yellow:
                        chosenStandardEvent = mVisitedBathrooms ? Standard_Bathrooms_Yellow[GetSuitableStandardEventLineIndex(Standard_Bathrooms_Yellow, aPlayerLocation)] : Standard_Bathrooms_Yellow[0];
                        break;
                }
                break;
            case NGameConstants.ESchoolLocation.Class:
                switch (GameManager.Instance.CurrentPlayerColor)
                {
                    case NGameConstants.EPlayerColor.Blue:
                        chosenStandardEvent = mVisitedClass ? Standard_Class_Blue[GetSuitableStandardEventLineIndex(Standard_Class_Blue, aPlayerLocation)] : Standard_Class_Blue[0];
                        break;
                    case NGameConstants.EPlayerColor.Green:
                        chosenStandardEvent = mVisitedClass ? Standard_Class_Green[GetSuitableStandardEventLineIndex(Standard_Class_Green, aPlayerLocation)] : Standard_Class_Green[0];
                        break;
                    case NGameConstants.EPlayerColor.Red:
                        chosenStandardEvent = mVisitedClass ? Standard_Class_Red[GetSuitableStandardEventLineIndex(Standard_Class_Red, aPlayerLocation)] : Standard_Class_Red[0];
                        break;
                    case NGameConstants.EPlayerColor.Yellow:
                        chosenStandardEvent = mVisitedClass ? Standard_Class_Yellow[GetSuitableStandardEventLineIndex(Standard_Class_Yellow, aPlayerLocation)] : Standard_Class_Yellow[0];
                        break;
                }
                break;
            case NGameConstants.ESchoolLocation.Gym:
                switch (GameManager.Instance.CurrentPlayerColor)
                {
                    case NGameConstants.EPlayerColor.Blue:
                        chosenStandardEvent = mVisitedGym ? Standard_Gym_Blue[GetSuitableStandardEventLineIndex(Standard_Gym_Blue, aPlayerLocation)] : Standard_Gym_Blue[0];
                        break;
                    case NGameConstants.EPlayerColor.Green:
                        chosenStandardEvent = mVisitedGym ? Standard_Gym_Green[GetSuitableStandardEventLineIndex(Standard_Gym_Green, aPlayerLocation)] : Standard_Gym_Green[0];
                        break;
                    case NGameConstants.EPlayerColor.Red:
                        chosenStandardEvent = mVisitedGym ? Standard_Gym_Red[GetSuitableStandardEventLineIndex(Standard_Gym_Red, aPlayerLocation)] : Standard_Gym_Red[0];
                        break;
                    case NGameConstants.EPlayerColor.Yellow:
                        chosenStandardEvent = mVisitedGym ? Standard_Gym_Yellow[GetSuitableStandardEventLineIndex(Standard_Gym_Yellow, aPlayerLocation)] : Standard_Gym_Yellow[0];
                        break;
                }
                break;
            case NGameConstants.ESchoolLocation.Auditorium:
                switch (GameManager.Instance.CurrentPlayerColor)
                {
                    case NGameConstants.EPlayerColor.Blue:
                        chosenStandardEvent = mVisitedAuditorium ? Standard_Auditorium_Blue[GetSuitableStandardEventLineIndex(Standard_Auditorium_Blue, aPlayerLocation)] : Standard_Auditorium_Blue[0];
                        break;
                    case NGameConstants.EPlayerColor.Green:
                        chosenStandardEvent = mVisitedAuditorium ? Standard_Auditorium_Green[GetSuitableStandardEventLineIndex(Standard_Auditorium_Green, aPlayerLocation)] : Standard_Auditorium_Green[0];
                        break;
                    case NGameConstants.EPlayerColor.Red:
                        chosenStandardEvent = mVisitedAuditorium ? Standard_Auditorium_Red[GetSuitableStandardEventLineIndex(Standard_Auditorium_Red, aPlayerLocation)] : Standard_Auditorium_Red[0];
                        break;
                    case NGameConstants.EPlayerColor.Yellow:
                        chosenStandardEvent = mVisitedAuditorium ? Standard_Auditorium_Yellow[GetSuitableStandardEventLineIndex(Standard_Auditorium_Yellow, aPlayerLocation)] : Standard_Auditorium_Yellow[0];
                        break;
                }
                break;
            case NGameConstants.ESchoolLocation.Outdoors:
                switch (GameManager.Instance.CurrentPlayerColor)
                {
                    case NGameConstants.EPlayerColor.Blue:
                        chosenStandardEvent = mVisitedOutdoors ? Standard_Outdoors_Blue[GetSuitableStandardEventLineIndex(Standard_Outdoors_Blue, aPlayerLocation)] : Standard_Outdoors_Blue[0];
                        break;
                    case NGameConstants.EPlayerColor.Green:
                        chosenStandardEvent = mVisitedOutdoors ? Standard_Outdoors_Green[GetSuitableStandardEventLineIndex(Standard_Outdoors_Green, aPlayerLocation)] : Standard_Outdoors_Green[0];
                        break;
                    case NGameConstants.EPlayerColor.Red:
                        chosenStandardEvent = mVisitedOutdoors ? Standard_Outdoors_Red[GetSuitableStandardEventLineIndex(Standard_Outdoors_Red, aPlayerLocation)] : Standard_Outdoors_Red[0];
                        break;
                    case NGameConstants.EPlayerColor.Yellow:
                        chosenStandardEvent = mVisitedOutdoors ? Standard_Outdoors_Yellow[GetSuitableStandardEventLineIndex(Standard_Outdoors_Yellow, aPlayerLocation)] : Standard_Outdoors_Yellow[0];
                        break;
                }
                break;
            // The library has no first-visit rule. A line index from 0 to 3 selects one of four
            // tables for the player's colour, then Random.Range(0, Length) picks a uniform
            // element, because the integer overload excludes its upper bound. No lineIndex case
            // outside 0 to 3 exists, and the helper only returns values in that range.
            case NGameConstants.ESchoolLocation.Library:
                int lineIndex = GetSuitableStandardEventLineIndexForLibrary();
                
                switch (GameManager.Instance.CurrentPlayerColor)
                {
                    case NGameConstants.EPlayerColor.Blue:
                        switch (lineIndex)
                        {
                            case 0:
                                chosenStandardEvent = Standard_Library_KS_Blue[UnityEngine.Random.Range(0, Standard_Library_KS_Blue.Length)];
                                break;
                            case 1:
                                chosenStandardEvent = Standard_Library_Bitcoin_Blue[UnityEngine.Random.Range(0, Standard_Library_Bitcoin_Blue.Length)];
                                break;
                            case 2:
                                chosenStandardEvent = Standard_Library_Poker_Blue[UnityEngine.Random.Range(0, Standard_Library_Poker_Blue.Length)];
                                break;
                            case 3:
                                chosenStandardEvent = Standard_Library_Scam_Blue[UnityEngine.Random.Range(0, Standard_Library_Scam_Blue.Length)];
                                break;
                        }
                                
                        break;
                    case NGameConstants.EPlayerColor.Green:
                        switch (lineIndex)
                        {
                            case 0:
                                chosenStandardEvent = Standard_Library_KS_Green[UnityEngine.Random.Range(0, Standard_Library_KS_Green.Length)];
                                break;
                            case 1:
                                chosenStandardEvent = Standard_Library_Bitcoin_Green[UnityEngine.Random.Range(0, Standard_Library_Bitcoin_Green.Length)];
                                break;
                            case 2:
                                chosenStandardEvent = Standard_Library_Poker_Green[UnityEngine.Random.Range(0, Standard_Library_Poker_Green.Length)];
                                break;
                            case 3:
                                chosenStandardEvent = Standard_Library_Scam_Green[UnityEngine.Random.Range(0, Standard_Library_Scam_Green.Length)];
                                break;
                        }
                                
                        break;
                    case NGameConstants.EPlayerColor.Red:
                        switch (lineIndex)
                        {
                            case 0:
                                chosenStandardEvent = Standard_Library_KS_Red[UnityEngine.Random.Range(0, Standard_Library_KS_Red.Length)];
                                break;
                            case 1:
                                chosenStandardEvent = Standard_Library_Bitcoin_Red[UnityEngine.Random.Range(0, Standard_Library_Bitcoin_Red.Length)];
                                break;
                            case 2:
                                chosenStandardEvent = Standard_Library_Poker_Red[UnityEngine.Random.Range(0, Standard_Library_Poker_Red.Length)];
                                break;
                            case 3:
                                chosenStandardEvent = Standard_Library_Scam_Red[UnityEngine.Random.Range(0, Standard_Library_Scam_Red.Length)];
                                break;
                        }
                                
                        break;
                    case NGameConstants.EPlayerColor.Yellow:
                        switch (lineIndex)
                        {
                            case 0:
                                chosenStandardEvent = Standard_Library_KS_Yellow[UnityEngine.Random.Range(0, Standard_Library_KS_Yellow.Length)];
                                break;
                            case 1:
                                chosenStandardEvent = Standard_Library_Bitcoin_Yellow[UnityEngine.Random.Range(0, Standard_Library_Bitcoin_Yellow.Length)];
                                break;
                            case 2:
                                chosenStandardEvent = Standard_Library_Poker_Yellow[UnityEngine.Random.Range(0, Standard_Library_Poker_Yellow.Length)];
                                break;
                            case 3:
                                chosenStandardEvent = Standard_Library_Scam_Yellow[UnityEngine.Random.Range(0, Standard_Library_Scam_Yellow.Length)];
                                break;
                        }
                                
                        break;
                }
                break;
        }

        return chosenStandardEvent;
    }

    /// <summary>
    /// Each location has one occurrence list, shared by all four colours' tables, because it stores
    /// positions in a table and not event ids. Library and any other location return 0 here;
    /// library picks go through GetSuitableStandardEventLineIndexForLibrary.
    /// </summary>
    private int GetSuitableStandardEventLineIndex(int[] aStandardEvents, NGameConstants.ESchoolLocation aPlayerLocation)
    {
        switch (aPlayerLocation)
        {
            case NGameConstants.ESchoolLocation.Bathrooms:
                return CalculateSuitableStandardEventLineIndex(aStandardEvents, ref mStandardEventsOccurredInThisRun_Bathrooms);
            case NGameConstants.ESchoolLocation.Class:
                return CalculateSuitableStandardEventLineIndex(aStandardEvents, ref mStandardEventsOccurredInThisRun_Class);
            case NGameConstants.ESchoolLocation.Gym:
                return CalculateSuitableStandardEventLineIndex(aStandardEvents, ref mStandardEventsOccurredInThisRun_Gym);
            case NGameConstants.ESchoolLocation.Auditorium:
                return CalculateSuitableStandardEventLineIndex(aStandardEvents, ref mStandardEventsOccurredInThisRun_Auditorium);
            case NGameConstants.ESchoolLocation.Outdoors:
                return CalculateSuitableStandardEventLineIndex(aStandardEvents, ref mStandardEventsOccurredInThisRun_Outdoors);

            default:
                return 0;
        }
    }

    /// <summary>
    /// Tracks which of the four library lines have been used in this run and picks uniformly among
    /// the unused ones. For example, with {0, 2} used the result is 1 or 3, and that line is then
    /// recorded. Once all four are used, the result is a random 0 to 3 that is not recorded.
    /// </summary>
    private int GetSuitableStandardEventLineIndexForLibrary()
    {
        List<int> suitableCandidatesForLibrary = new List<int>();
        
        for (int i = 0; i < 4; i++)
        {
            if (mStandardEventsOccurredInThisRun_Library.Contains(i)) continue;

            suitableCandidatesForLibrary.Add(i);
        }

        if (suitableCandidatesForLibrary.Count > 0)
        {
            int chosenLine = suitableCandidatesForLibrary[UnityEngine.Random.Range(0, suitableCandidatesForLibrary.Count)];
            mStandardEventsOccurredInThisRun_Library.Add(chosenLine);
            
            return chosenLine;
        }

        // It was full! return a random line
        return UnityEngine.Random.Range(0, 4);
    }

    /// <summary>
    /// Builds the indices of aStandardEvents not yet in aOccurences, picks one uniformly and
    /// records it. For example, with length 4 and occurrences {0, 1, 3}, the only candidate is 2,
    /// and the list becomes {0, 1, 3, 2}. From then on every call falls through to a uniform pick
    /// over the whole table, which is not recorded.
    /// </summary>
    private int CalculateSuitableStandardEventLineIndex(int[] aStandardEvents, ref List<int> aOccurences)
    {
        List<int> suitableCandidates = new List<int>();
        for (int i = 0; i < aStandardEvents.Length; i++)
        {
            if (aOccurences.Contains(i)) continue;

            suitableCandidates.Add(i);
        }

        if (suitableCandidates.Count > 0)
        {
            int chosenStandardEventLine = suitableCandidates[UnityEngine.Random.Range(0, suitableCandidates.Count)];
            aOccurences.Add(chosenStandardEventLine);

            return chosenStandardEventLine;
        }

        // It was full! return a random standard event
        return UnityEngine.Random.Range(0, aStandardEvents.Length);
    }
    
    /// <summary>
    /// A GameManager is required, because the choice reads the current player colour from it. The
    /// work runs in a coroutine because the online choice arrives asynchronously.
    /// </summary>
    public void StartStandardEvent(NGameConstants.ESchoolLocation aPlayerLocation)
    {
        if (GameManager.Instance == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR. Starting standard event without GameManager.");
            return;
        }

        StartCoroutine(CoStartStandardEvent(aPlayerLocation));
    }

    // Coroutine-ception
    IEnumerator CoStartStandardEvent(NGameConstants.ESchoolLocation aPlayerLocation)
    {
        // Then, pick the event
        ChooseStandardEvent(aPlayerLocation);

        // Offline, ChooseStandardEvent has already set the field, so this loop exits at once.
        // Online, it yields one frame at a time until OnlineSetChosenStandardEvent delivers the
        // server's index. The loop has no timeout.
        while (mThisChosenStandardEvent == -1)
        {
            yield return null;
        }

        // With standard-event animations turned on, the player sprite is hidden. Only the Green
        // Class and Green Gym cases below then instantiate an animation under its transform.
        if (GeneralManager.Instance.UseStandardEventsAnimations)
        {
            UISprite_Player.enabled = false;
        }
        else
        {
            UISprite_Player.enabled = true;
        }

        switch (aPlayerLocation)
        {
            // Adding index 0 to the used list matches the first-visit rule in
            // CalculateAndGetStandardEvent, which returns element 0 without recording it. Later
            // visits therefore skip that line. The Contains check stops duplicates on repeat
            // visits. Library has no case here, so it gets no visited flag.
            case NGameConstants.ESchoolLocation.Bathrooms:
                mVisitedBathrooms = true;

                if (!mStandardEventsOccurredInThisRun_Bathrooms.Contains(0))
                {
                    mStandardEventsOccurredInThisRun_Bathrooms.Add(0);
                }
                break;
            
            case NGameConstants.ESchoolLocation.Class:
                switch (GameManager.Instance.CurrentPlayerColor)
                {
                    case NGameConstants.EPlayerColor.Green:
                        if (GeneralManager.Instance.UseStandardEventsAnimations)
                        {
                            // The animation prefab is loaded from Resources, parented under
                            // UISprite_Player with its local position zeroed, and kept in
                            // mCurrentStandardAnimationGO. StartEvent keeps it for this standard
                            // event and destroys it when a later non-standard event starts.
                            mCurrentStandardAnimationGO = Instantiate(Resources.Load("Illustrations/Locations/Class/StandardAnimations/Green/GreenClassAnim"), UISprite_Player.transform) as GameObject;
                            mCurrentStandardAnimationGO.transform.localPosition = Vector3.zero;
                        }
                        break;

                    default: break;
                }


                mVisitedClass = true;

                if (!mStandardEventsOccurredInThisRun_Class.Contains(0))
                {
                    mStandardEventsOccurredInThisRun_Class.Add(0);
                }
                break;
            case NGameConstants.ESchoolLocation.Gym:
                switch (GameManager.Instance.CurrentPlayerColor)
                {
                    case NGameConstants.EPlayerColor.Green:
                        if (GeneralManager.Instance.UseStandardEventsAnimations)
                        {
                            mCurrentStandardAnimationGO = Instantiate(Resources.Load("Illustrations/Locations/Gym/StandardAnimations/Green/GreenGymAnim"), UISprite_Player.transform) as GameObject;
                            mCurrentStandardAnimationGO.transform.localPosition = Vector3.zero;
                        }
                        break;

                    default: break;
                }

                mVisitedGym = true;

                if (!mStandardEventsOccurredInThisRun_Gym.Contains(0))
                {
                    mStandardEventsOccurredInThisRun_Gym.Add(0);
                }
                break;
            case NGameConstants.ESchoolLocation.Auditorium:
                mVisitedAuditorium = true;

                if (!mStandardEventsOccurredInThisRun_Auditorium.Contains(0))
                {
                    mStandardEventsOccurredInThisRun_Auditorium.Add(0);
                }
                break;
            case NGameConstants.ESchoolLocation.Outdoors:
                mVisitedOutdoors = true;

                if (!mStandardEventsOccurredInThisRun_Outdoors.Contains(0))
                {
                    mStandardEventsOccurredInThisRun_Outdoors.Add(0);
                }
                break;
        }

        // Finally, start it.
        StartEvent(mThisChosenStandardEvent);

        // The field goes back to -1 only after StartEvent, so the next call to this coroutine
        // waits for a fresh choice again.
        mThisChosenStandardEvent = -1;
    }


    /// <summary>
    /// Outfits for the active event are chosen in a fixed order. If the player or the event is in
    /// the Gym, every character gets outfit 2. Otherwise, if either is in the Bathrooms, every
    /// character gets outfit 3. Interactive types skip both of these. Gym is checked first and wins
    /// when both conditions hold. If neither applies, each lover is handled on its own.
    /// </summary>
    private void CheckChangeOutfits()
    {
        if (GameManager.Instance == null) return;

        if (GameManager.Instance.GetPlayerCurrentLocation(GameManager.Instance.CurrentPlayerColor) == NGameConstants.ESchoolLocation.Gym || Events[mEventIndexActive].Location == NGameConstants.ESchoolLocation.Gym)
        {
            if (Events[mEventIndexActive].EventType != NGameConstants.EEventType.Interactive_A_ChoosePlayer && Events[mEventIndexActive].EventType != NGameConstants.EEventType.Interactive_B_HelpOrHarm && Events[mEventIndexActive].EventType != NGameConstants.EEventType.Interactive_C_OtherPlayersStats)
            {
                ChangeOutfitsForEvent_All(2, mEventIndexActive);
                return;
            }
        }

        if (GameManager.Instance.GetPlayerCurrentLocation(GameManager.Instance.CurrentPlayerColor) == NGameConstants.ESchoolLocation.Bathrooms || Events[mEventIndexActive].Location == NGameConstants.ESchoolLocation.Bathrooms)
        {
            if (Events[mEventIndexActive].EventType != NGameConstants.EEventType.Interactive_A_ChoosePlayer && Events[mEventIndexActive].EventType != NGameConstants.EEventType.Interactive_B_HelpOrHarm && Events[mEventIndexActive].EventType != NGameConstants.EEventType.Interactive_C_OtherPlayersStats)
            {
                ChangeOutfitsForEvent_All(3, mEventIndexActive);
                return;
            }
        }

        // Lover names are upper-cased before every dictionary use, so names differing only in case
        // share one entry. For an NPC across three events, the first event only adds the key with
        // false and changes nothing. The second switches to outfit 1 and sets the flag. The third
        // switches with a 50% chance from Random.value.
        List<string> loversForEvent = GetAllLoversForEvent(mEventIndexActive);
        for (int i = 0; i < loversForEvent.Count; i++)
        {
            if (!mNpcShowedDefaultOutfit.ContainsKey(loversForEvent[i].ToUpper()))
            {
                mNpcShowedDefaultOutfit.Add(loversForEvent[i].ToUpper(), false);
            }
            else
            {
                if (!mNpcShowedDefaultOutfit[loversForEvent[i].ToUpper()])
                {
                    mNpcShowedDefaultOutfit[loversForEvent[i].ToUpper()] = true;
                    ChangeOutfitsForEvent_NPC(loversForEvent[i].ToUpper(), 1, mEventIndexActive);
                }
                else
                {
                    if (UnityEngine.Random.value < 0.5f)
                    {
                        ChangeOutfitsForEvent_NPC(loversForEvent[i].ToUpper(), 1, mEventIndexActive);
                    }
                }
            }
        }
    }

    #region private void PrepareNewEvent()
    ///////////////////////////////////////////////////////////////////////////////////////////////
    // (mEvent IndexActive previously set) - (Transitions data previously formatted accordingly)
    private void PrepareNewEvent()
    {
        
        // Outfits are checked before the missing location is filled in. For an event whose
        // Location is None, the Gym or Bathrooms test therefore rests on the player's current
        // location alone.
        CheckChangeOutfits();

        if (Events[mEventIndexActive].Location == NGameConstants.ESchoolLocation.None)
        {
            SetCurrentLocationForCurrentEvent();
        }
        
        // Only the interactive types get work here: all three play Ambient_City, and Interactive_C
        // also shows the locked stats sprite for the current player's colour. Other event types
        // fall through with no audio started here.
        switch (Events[mEventIndexActive].EventType)
        {
            case NGameConstants.EEventType.Interactive_C_OtherPlayersStats:
                StatsManager.Instance.ShowInteractiveLockedSprite(GameManager.Instance.CurrentPlayerColor);
                AudioController.Play("Ambient_City");
                break;

            case NGameConstants.EEventType.Interactive_A_ChoosePlayer:
            case NGameConstants.EEventType.Interactive_B_HelpOrHarm:
                AudioController.Play("Ambient_City");
                break;
        }
    }
    #endregion
}
