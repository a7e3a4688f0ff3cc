using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using NGameConstants;

//--CUSTOMCLASSES AND ENUMS------------------------------>>
//--Events--
//-Enums from now moved to NGameConstants!
//--CUSTOMCLASSES AND ENUMS------------------------------<<



// Class to manage dialogue events to be called from other classes
public partial class EventManager : MonoBehaviour {

    //--METHODS--------------------------------------------->>
    //--Assorted--
    //FUNCTION TO NOTIFY THE EVENT MANAGER THAT THE CURRENT EVENT HAS ENDED
    public void L_OnEventEnd(int aEventEnded) {

        mEventIndexActive = aEventEnded;
        mEventActive = false;

        //Add this event to the list of SeenEvents - exclusively for standards and specials, not ramifications etc.
        if (Events[aEventEnded].EventType != EEventType.Special && Events[aEventEnded].EventType != EEventType.Hidden) {
            GeneralManager.Instance.RegisterProgress_SeenEvent (Events[aEventEnded].EventName.Substring(6), mLastEventChoiceEnum);
        }

        //Add this event to the past coven events if it had a member (even if represented at the end only once)
        if (mLastEventHadCoven) {
            GeneralManager.Instance.RegisterProgress_SeenEventWithCoven (Events[aEventEnded].EventName.Substring(6));
        }

        //Call function in GameMananager to advance the turn - CHANGE: Now only if everyone is done with their weekend interactive event, or not weekends
        if (GameManager.Instance != null && GameManager.Instance.CheckWeekendInteractivePlayingAndResetIfTrue()) {
            GameManager.Instance.AdvanceTurn (true);
            return;
        }

        //--Specific/Customs--
        //If we are in the first event of the scene (very first at the start of the game), do nothing (we keep the default event null here)
        if (mEventIndexActive == 0) {
            return;
        }
        //Check for standard events - we want to finish it and go to the GameScene
        if (IsCurrentEvent_StandardEvent()) {

            //Hide the text container
            EventTextLabel.text = string.Empty;
            mEventTypewriterText.NextIcon.enabled = false;

            //Then start the coroutine to fade out player sprite, and go to game scene
            StopCoroutine("CoFadeOutPlayerSpriteAndStartEvent");
            StartCoroutine("CoFadeOutPlayerSpriteAndStartEvent");
            return;

        //----NOTE2WRITER----
        //--Controlling the flow of preconfigured events--NEWDIALOGS
        //If we are in a prologue, check the special events and what to do after they end, or normal events, if there is custom things
        //We don't care about standard events here, because the nav screen is already shown through PrepareGameManager functions
        } else if (Events[mEventIndexActive].EventType == EEventType.Special) {

            if (Events[mEventIndexActive].ArgumentTags != null && Events[mEventIndexActive].ArgumentTags.Length > 0) {
                for (int i = 0; i < Events[mEventIndexActive].ArgumentTags.Length; i++) {

                    if (Events[mEventIndexActive].ArgumentTags[i].Contains ("ENDING_FAILURE_")) {
                        StartCoroutine (CoStartFailureFinalEndingEventForPlayer(GameManager.Instance.CurrentPlayerColor, Events[mEventIndexActive].ArgumentTags[i].Substring(Events[mEventIndexActive].ArgumentTags[i].LastIndexOf("_") + 1)));
                        return;
                    } else if (Events[mEventIndexActive].ArgumentTags[i].Contains ("ENDING_SUCCESS_")) {
                        StartCoroutine (CoStartSuccessFinalEndingEventForPlayer(GameManager.Instance.CurrentPlayerColor, Events[mEventIndexActive].ArgumentTags[i].Substring(Events[mEventIndexActive].ArgumentTags[i].LastIndexOf("_") + 1)));
                        return;
                    }

                    //Secret endings
                    else if (Events[mEventIndexActive].ArgumentTags[i].Contains ("SECRETENDING_GHOST")) {
                        //failure special ghost ending
                        if (Events[mEventIndexActive].ArgumentTags[i].Contains ("FAILURE")) {
                            string tTagWithoutFailure = Events[mEventIndexActive].ArgumentTags[i].Replace ("_FAILURE", string.Empty);
                            StartCoroutine (CoStartFailureFinalEndingEventForPlayer(GameManager.Instance.CurrentPlayerColor, tTagWithoutFailure.Substring(tTagWithoutFailure.LastIndexOf("_") + 1)));
                            //succesful ghost ending
                        } else { 
                            SteamWrapper.Instance.SetAchievement (EAchievement.BOO);
                            StartCoroutine (CoStartSuccessFinalEndingEventForPlayer(GameManager.Instance.CurrentPlayerColor, Events[mEventIndexActive].ArgumentTags[i].Substring(Events[mEventIndexActive].ArgumentTags[i].LastIndexOf("_") + 1)));
                        }
                        return;

                    } else if (Events[mEventIndexActive].ArgumentTags[i].Contains ("SECRETENDING_ORGY")) {
                        //failure specificorgy ending
                        if (Events[mEventIndexActive].ArgumentTags[i].Contains ("FAILURE")) {
                            StartEvent (GetOrgySpecialEndingFailureFinalEndingEvent());
                        //success!
                        } else {
                            SteamWrapper.Instance.SetAchievement (EAchievement.ORGY_MANAGER);
                            AudioController.Play ("SECRETENDING_EVERYONE_ORGY");
                            StartEvent (GetOrgySpecialEndingSuccessFinalEndingEventForNpc(Events[mEventIndexActive].ArgumentTags[i].Substring(Events[mEventIndexActive].ArgumentTags[i].LastIndexOf("_") + 1)));
                        }
                        return;

                    } else if (Events[mEventIndexActive].ArgumentTags[i].Contains ("ENDING_SPECIALPROM_")) {

                        int tEventN = LastStandardEvent + 1;    //For getting the event back, in case of ghost being altered
                        switch (Events[mEventIndexActive].ArgumentTags[i]) {
                        case "ENDING_SPECIALPROM_SHOPKEEPER":
                            tEventN = Shopkeeper_Ending;
                            SteamWrapper.Instance.SetAchievement (EAchievement.I_WANNA_BUY_YOUR_HEART);
                            AudioController.Play ("Game_SuccessEnding");
                            AudioController.Play ("SECRETENDING_SHOPKEEPER");
                            break;
                        case "ENDING_SPECIALPROM_COVEN":
                            tEventN = Coven_Ending;
                            SteamWrapper.Instance.SetAchievement (EAchievement.ENTER_THE_COVEN);
                            AudioController.Play ("Game_SuccessEnding");
                            break;
                        case "ENDING_SPECIALPROM_BLOBERT":
                            tEventN = Blobert_Ending;
                            SteamWrapper.Instance.SetAchievement (EAchievement.GO_BLOBERT);
                            AudioController.Play ("Game_SuccessEnding");
                            break;
                        case "ENDING_SPECIALPROM_ZGORD":
                            tEventN = Zgord_Ending;
                            SteamWrapper.Instance.SetAchievement (EAchievement.LOVE_FROM_THE_DEPTHS);
                            AudioController.Play ("Game_SuccessEnding");
                            break;
                        case "ENDING_SPECIALPROM_CALCULESTER":
                            tEventN = Calculester_Ending;
                            SteamWrapper.Instance.SetAchievement (EAchievement.CALCULESTER);
                            AudioController.Play ("Game_SuccessEnding");
                            break;
                        default:
                            GeneralManager.Instance.LogToFileOrConsole ("ERROR. Special prom ending not recognized: " + Events[mEventIndexActive].ArgumentTags[i], true, false);
                            break;
                        }
                        CheckSpecialEnding_SpecialProm(GameManager.Instance.CurrentPlayerColor, tEventN);
                        StartEvent (tEventN);
                        return;
                    }

                    //EPILOGUE - look in special events
                    else if (Events[mEventIndexActive].ArgumentTags[i] == "EPILOGUE_INTRO") {
                        mEpilogueCustomLineCount = 1;
                        SetEventContainerActive (false, true);
                        StartCoroutine (CoStartEpilogueCustomLine(mEpilogueCustomLineCount));
                        return;
                    } else if (Events[mEventIndexActive].ArgumentTags[i] == "EPILOGUE_OUTRO") {
                        //Hide the event name container
                        SetEventContainerActive (false, true);
                        //If outro is a success, we activate gallery option and save progress, and if there is, we focus on the actual new gallery item
                        //Check success/gallery pass
                        if (CreditsManager.Instance != null) {
                            CreditsManager.Instance.FinishEpilogueEventAndPlayVideo();
                        }
                        return;
                    } else if (Events[mEventIndexActive].ArgumentTags[i].Contains ("EPILOGUE_")) {
                        mEpilogueCustomLineCount++;
                        SetEventContainerActive (false, true);
                        if (mEpilogueCustomLineCount <= 3) {
                            StartCoroutine (CoStartEpilogueCustomLine(mEpilogueCustomLineCount));
                        } else {
                            StartCoroutine (CoStartEpilogueEventOutro());
                        }
                        return;
                    }

                }
            }

            //NO TAG - BACK TO CHARACTER SELECTION
            //This should only happen with prologue events. All other events must have a tag now
            //--Back to PrepareGameManager
            if (PrepareGameManager.Instance != null) {

                //Chose players
                if (Events[mEventIndexActive].EventName.Contains ("Prologue_1")) {
                    SetEventContainerActive (false, true);
                    PrepareGameManager.Instance.CallbackChoosePlayers();
                    //Check for hiding/showing the skip intro display (particularly for debug/windows extensive play areas)
                    SkipPrologueHelper.Instance.CheckHideSkip ();

                //Start love interests
                } else if (Events[mEventIndexActive].EventName.Contains ("Prologue_2")) {
                    SetEventContainerActive (false, true);
                    PrepareGameManager.Instance.CallbackStartLoveInterests();
                } else if (Events[mEventIndexActive].EventName.Contains ("Prologue_3")) {
                    SetEventContainerActive (false, true);
                    PrepareGameManager.Instance.CallbackLoveInterestMiranda();
                } else if (Events[mEventIndexActive].EventName.Contains ("Prologue_Miranda")) {
                    SetEventContainerActive (false, true);
                    PrepareGameManager.Instance.CallbackLoveInterestDamien();
                } else if (Events[mEventIndexActive].EventName.Contains ("Prologue_Damien")) {
                    SetEventContainerActive (false, true);
                    PrepareGameManager.Instance.CallbackLoveInterestScott();
                } else if (Events[mEventIndexActive].EventName.Contains ("Prologue_Scott")) {
                    SetEventContainerActive (false, true);
                    PrepareGameManager.Instance.CallbackLoveInterestLiam();
                } else if (Events[mEventIndexActive].EventName.Contains ("Prologue_Liam")) {
                    SetEventContainerActive (false, true);
                    PrepareGameManager.Instance.CallbackLoveInterestPolly();
                } else if (Events[mEventIndexActive].EventName.Contains ("Prologue_Polly")) {
                    SetEventContainerActive (false, true);
                    PrepareGameManager.Instance.CallbackLoveInterestVera();
                } else if (Events[mEventIndexActive].EventName.Contains ("Prologue_Vera")) {
                    SetEventContainerActive (false, true);
                    PrepareGameManager.Instance.CallbackEndLoveInterests();

                } else if (Events[mEventIndexActive].EventName.Contains ("Prologue_End")) {
                    SetEventContainerActive (false, true);
                    PrepareGameManager.Instance.CallbackEndPrologue();
                    //Check for hiding/showing the skip intro display (particularly for debug/windows extensive play areas)
                    SkipPrologueHelper.Instance.CheckHideSkip ();
                }

            //Back to mini-game start - only if it's the pre-pop quiz intro
            //Pretty useful on computers to quickly fulfill mini game chances
            }  else if (SceneManager.GetActiveScene().name == "PopQuiz_IntroScene"){
                GeneralManager.Instance.LoadSceneDirectly ("PopQuiz");
            }
        }

        //Advance if GameManager
        if (GameManager.Instance != null) {
            GameManager.Instance.AdvanceTurn (false);
        }
    }
    //NEWEND




    //--DIALOGS--
    //FUNCTION TO QUERY THE DIALOG MANAGER FOR THE NEXT DIALOG TO PLAY - mComingFromNormal tells us if it is coming from the normal events flow or if it is 
    // different (like end prologue etc), to check out current container print flag
    private void ChooseSuitableEvent () {
        //Bypass for online
        if (GeneralManager.Instance.LocalOnlinePlayer != null) {
            GeneralManager.Instance.LocalOnlinePlayer.N_ChooseSuitableEvent (Network.player.guid);
        //Choose normal/local way
        } else {
            //--Calc choice--
            //Call function to calculate all the possible events of the day or chances of miniquiz and return a int with the chosen
            mThisChosenEvent = CalculateAndGetSuitableEvent();
        }
    }
    //--Version for external caller--, used for cafeteria assigned event (which can't happen online) and online client receiving the event chosen by the server
    public void OnlineSetChosenEvent (int aEventChosenByServer) {
        mThisChosenEvent = aEventChosenByServer;
    }
    public int CalculateAndGetSuitableEvent() {

        //NOTE2WRITER: Here it is the main connection between triggers for events and event choices; I want triggered events to have a higher weight than unseen ones (but exhausting built dialogs);
        //also I should consider the time turn (in first weeks mostly ramifications of passed dialogs etc, big plot lines wait)

        //Event choosing can be different from mini-options storyline existance, which means events
        //must be chosen randomly (perhaps with weight for the ones targeted before, and with enough time passed)

        //Also the opposite, storyline exists, but in the given day mini games are played, which means events can be played (e.g. colors), and in this case the players can move freely through tables or not.


        //Usual check
        if (GameManager.Instance == null){
            GeneralManager.Instance.LogToFileOrConsole("ERROR. CalculateAndGetSuitableEvent Function not supported if no GameManager", true, false);
            return (LastStandardEvent + 1);
        }

        //Pass this function only if one is the continuity events, that overrides any other kind of event choosing
        int tChosenContinuityEvent = CheckContinuityEvents();
        if (tChosenContinuityEvent != -1){return (tChosenContinuityEvent);}

        //Calculate ranking for speed selection
        // - 2 First places: Ramifications, skewed to seen, skewed to failed (dependin on this player progress)
        // - 1 Player seen events, with progress if not seen before, with target and failure
        // - 0 Unseen events, with progress

        System.Collections.Generic.List<int>[] tAllSuitableEvents = new System.Collections.Generic.List<int>[3];
        tAllSuitableEvents[0] = new System.Collections.Generic.List<int>();
        tAllSuitableEvents[1] = new System.Collections.Generic.List<int>();
        tAllSuitableEvents[2] = new System.Collections.Generic.List<int>();

        for (int i = LastStandardEvent + 1; i < Events.Length; i++) {

            if (IsEventSuitableForPlaying (i, true)) {
                if (mPastProgressEventsSeen.Contains(i)) {
                    tAllSuitableEvents[2].Add (i);
                } else if (mPastProgressEventsFailed.Contains(i)) {
                    tAllSuitableEvents[1].Add (i);
                } else {
                    tAllSuitableEvents[0].Add (i);
                }
            }
        }

        //No events - Return normal order (windows5 for prepopquiz)
        if (tAllSuitableEvents[0].Count == 0 && tAllSuitableEvents[1].Count == 0 && tAllSuitableEvents[2].Count == 0) {
            GeneralManager.Instance.LogToFileOrConsole ("No suitable event found!!! Playing default", false, true);
            return (LastStandardEvent + 1);
        }

        //Calculate random event chosen, depending on game mode, type of turn and settings
        int tAvailableEventN = LastStandardEvent + 1;   //The first option (LÚCIA'S INTRO) is passed as the default

        switch (GeneralManager.Instance.CurrentGameMode) {

        case EGameMode.MultiRegular:
        case EGameMode.SingleShort:
            //First turn - npc choices event - Do nothing if there isn't a player, but avoid null reference.
            if (GameManager.Instance.CurrentTurn == 0) {
                tAvailableEventN = GetLoveChoiceEventForCurrentPlayerHighestInterestNpcs(tAllSuitableEvents, string.Empty);
            //Interaction turn - Check chicken/part/minigame - With interest we can have ramifications and Bigplotlines
            } else if (GameManager.Instance.CurrentTurn == 2) {

                //Check if player interest is done
                string tLockedInterest = GameManager.Instance.GetPlayerLockedInterest(GameManager.Instance.CurrentPlayerColor);
                if (tLockedInterest != string.Empty) {
                    //Try to get some item starting event (order)
                    tAvailableEventN = TryGetItemStartingEvent(tAllSuitableEvents);
                    if (tAvailableEventN != (LastStandardEvent + 1)) {
                        //--GOT ITEM STARTING EVENT--
                    } else {
                        //New code: If no plotlines exit AND bigplotline not played...
                        if (GameManager.Instance.GetActiveBigPlotlinesCount() < GameConstants.SimultaneousActiveBigPlotlinesAllowed && !GameManager.Instance.HasCurrentPlayerAnActiveBigPlotline() && !GameManager.Instance.HasCurrentPlayerAnEndedBigPlotline()) {
                            //Check random chances for bigplotline
                            if (UnityEngine.Random.value < GameConstants.BigPlotlineChance) {
                                tAvailableEventN = GetBigPlotlineStartingEventForCurrentPlayerLockedInterest(tAllSuitableEvents);
                            } else {
                                tAvailableEventN = GetNormalEventForCurrentPlayerLockedInterest(tAllSuitableEvents);
                            }
                        //We already have plotlines, so normal event directly
                        } else {
                            tAvailableEventN = GetNormalEventForCurrentPlayerLockedInterest(tAllSuitableEvents);    //Also against the possible null reference of player choosing no interest
                        }
                    }

                //No locked interest - Check 1npc choice
                } else {
                    tAvailableEventN = GetLoveChoiceEventForCurrentPlayerHighestInterestNpcs(tAllSuitableEvents, string.Empty);
                }

            //Last turn - check good relationship (all ramis for everyone) + League #1
            } else if (GameManager.Instance.CurrentTurn == (GameManager.Instance.TurnsCount - 1)) {

                //This only gets done once per function (this is why the flag exists)
                CalculateGoodRelationshipEventsToPlay();
                //--Return good relation if any, return current player - //NOTE2WRITER: This should check if the player  collection is not empty besides not being null
                if (mGoodRelationshipPlayersChosen != null && mGoodRelationshipPlayersChosen.Contains(GameManager.Instance.CurrentPlayerColor)) {
                    tAvailableEventN = GetGoodRelationshipEventForCurrentPlayerLockedInterest(tAllSuitableEvents, mGoodRelationshipPlayersChosen_Npcs[mGoodRelationshipPlayersChosen.IndexOf(GameManager.Instance.CurrentPlayerColor)]);

                //--NO GOOD RELATIONSHIP EVENT, GET NORMAL--
                } else {
                    tAvailableEventN = GetNormalEventForCurrentPlayerLockedInterest(tAllSuitableEvents);
                }

            //Usual generic turn - By logic, if we got here, there has to be a player with a closed version
            } else if (GameManager.Instance.GetCurrentTurnType() == ETurnType.Interaction) {

                //Try to get some item starting event (order)
                tAvailableEventN = TryGetItemStartingEvent(tAllSuitableEvents);
                if (tAvailableEventN != (LastStandardEvent + 1)) {
                    //--GOT ITEM STARTING EVENT--
                } else {

                    //New code: First turn type, ignoring "no interest" locked interests for now
                    if (GameManager.Instance.CurrentTurn <= (GameManager.Instance.TurnsCount - 4) && GameManager.Instance.GetActiveBigPlotlinesCount() < GameConstants.SimultaneousActiveBigPlotlinesAllowed && !GameManager.Instance.HasCurrentPlayerAnActiveBigPlotline() && !GameManager.Instance.HasCurrentPlayerAnEndedBigPlotline()) {
                        //Check random chances for bigplotline
                        if (UnityEngine.Random.value < GameConstants.BigPlotlineChance) {
                            tAvailableEventN = GetBigPlotlineStartingEventForCurrentPlayerLockedInterest(tAllSuitableEvents);
                        } else {
                            tAvailableEventN = GetNormalEventForCurrentPlayerLockedInterest(tAllSuitableEvents);
                        }
                    //We already have plotlines, so normal event directly
                    } else {
                        tAvailableEventN = GetNormalEventForCurrentPlayerLockedInterest(tAllSuitableEvents);    //Also against the possible null reference of player choosing no interest
                    }
                }

            ////--MINI GAME TURN-- - Each cafeteria table started the old way, this is not necessary anymore (but keep general and specific flags for checking purposes)
            //If cafeteria turn, we do the same as in CheckCafeteriaStartingEvent function (can't be from this one)
            } else if (GameManager.Instance.GetCurrentTurnType() == ETurnType.Cafeteria) {

                int tGotEvent;
                if (mCafeteriaEventsChosenForThisTurn.TryGetValue (GameManager.Instance.GetPlayerCurrentCafeteriaLocation_Table(GameManager.Instance.CurrentPlayerColor), out tGotEvent))
                {
                    tAvailableEventN = tGotEvent;
                    if (GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_PrintEventsChosen) {
                        GeneralManager.Instance.LogToFileOrConsole ("-EVENTCHOOSE: Chose cafeteria: " + Events[tAvailableEventN].EventName, false, false);
                    }
                } else {
                    //Return normal order (first is for prepopquiz)
                    GeneralManager.Instance.LogToFileOrConsole ("No suitable event found!!! Playing default", false, true);
                    return (LastStandardEvent + 1);
                }
            }
        break;

        case EGameMode.MultiShort:

            //Last turn - check good relationship (all ramis for everyone) + League #1
            if (GameManager.Instance.CurrentTurn == (GameManager.Instance.TurnsCount - 1)) {

                //This only gets done once per function (this is why the flag exists)
                CalculateGoodRelationshipEventsToPlay();
                //--Return good relation if any, return current player - //NOTE2WRITER: This should check if the player  collection is not empty besides not being null
                if (mGoodRelationshipPlayersChosen != null && mGoodRelationshipPlayersChosen.Contains(GameManager.Instance.CurrentPlayerColor)) {
                    tAvailableEventN = GetGoodRelationshipEventForCurrentPlayerLockedInterest(tAllSuitableEvents, mGoodRelationshipPlayersChosen_Npcs[mGoodRelationshipPlayersChosen.IndexOf(GameManager.Instance.CurrentPlayerColor)]);

                    //--NO GOOD RELATIONSHIP EVENT, GET NORMAL--
                } else {
                    tAvailableEventN = GetNormalEventForCurrentPlayerLockedInterest(tAllSuitableEvents);
                }

                //Usual generic turn - By logic, if we got here, there has to be a player with a closed version
            } else if (GameManager.Instance.GetCurrentTurnType() == ETurnType.Interaction) {

                //Try to get some item starting event (order)
                tAvailableEventN = TryGetItemStartingEvent(tAllSuitableEvents);
                if (tAvailableEventN != (LastStandardEvent + 1)) {
                    //--GOT ITEM STARTING EVENT--
                } else {

                    //New code: First turn type, ignoring "no interest" locked interests for now
                    if (GameManager.Instance.CurrentTurn <= (GameManager.Instance.TurnsCount - 4) && GameManager.Instance.GetActiveBigPlotlinesCount() < GameConstants.SimultaneousActiveBigPlotlinesAllowed && !GameManager.Instance.HasCurrentPlayerAnActiveBigPlotline() && !GameManager.Instance.HasCurrentPlayerAnEndedBigPlotline()) {
                        //Check random chances for bigplotline
                        if (UnityEngine.Random.value < GameConstants.BigPlotlineChance) {
                            tAvailableEventN = GetBigPlotlineStartingEventForCurrentPlayerLockedInterest(tAllSuitableEvents);
                        } else {
                            tAvailableEventN = GetNormalEventForCurrentPlayerLockedInterest(tAllSuitableEvents);
                        }
                    //We already have plotlines, so normal event directly
                    } else {
                        tAvailableEventN = GetNormalEventForCurrentPlayerLockedInterest(tAllSuitableEvents);    //Also against the possible null reference of player choosing no interest
                    }
                }

                ////--MINI GAME TURN-- - Each cafeteria table started the old way, this is not necessary anymore (but keep general and specific flags for checking purposes)
                //If cafeteria turn, we do the same as in CheckCafeteriaStartingEvent function (can't be from this one)
            } else if (GameManager.Instance.GetCurrentTurnType() == ETurnType.Cafeteria) {

                int tGotEvent;
                if (mCafeteriaEventsChosenForThisTurn.TryGetValue (GameManager.Instance.GetPlayerCurrentCafeteriaLocation_Table(GameManager.Instance.CurrentPlayerColor), out tGotEvent))
                {
                    tAvailableEventN = tGotEvent;
                    if (GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_PrintEventsChosen) {
                        GeneralManager.Instance.LogToFileOrConsole ("-EVENTCHOOSE: Chose cafeteria: " + Events[tAvailableEventN].EventName, false, false);
                    }
                } else {
                    //Return normal order (first is for prepopquiz)
                    GeneralManager.Instance.LogToFileOrConsole ("No suitable event found!!! Playing default", false, true);
                    return (LastStandardEvent + 1);
                }
            }

        break;

        case EGameMode.SingleRegular:

            //First turn - npc choices event - Do nothing if there isn't a player, but avoid null reference.
            if (GameManager.Instance.CurrentTurn == 0 || GameManager.Instance.CurrentTurn == 2) {
                tAvailableEventN = GetLoveChoiceEventForCurrentPlayerHighestInterestNpcs(tAllSuitableEvents, string.Empty);
                //Interaction turn - Check chicken/part/minigame - With interest we can have ramifications and Bigplotlines
            } else if (GameManager.Instance.CurrentTurn == 3) {

                //Check if player interest is done
                string tLockedInterest = GameManager.Instance.GetPlayerLockedInterest(GameManager.Instance.CurrentPlayerColor);
                if (tLockedInterest != string.Empty) {
                    //Try to get some item starting event (order)
                    tAvailableEventN = TryGetItemStartingEvent(tAllSuitableEvents);
                    if (tAvailableEventN != (LastStandardEvent + 1)) {
                        //--GOT ITEM STARTING EVENT--
                    } else {
                        //New code: If no plotlines exit AND bigplotline not played...
                        if (GameManager.Instance.GetActiveBigPlotlinesCount() < GameConstants.SimultaneousActiveBigPlotlinesAllowed && !GameManager.Instance.HasCurrentPlayerAnActiveBigPlotline() && !GameManager.Instance.HasCurrentPlayerAnEndedBigPlotline()) {
                            //Check random chances for bigplotline
                            if (UnityEngine.Random.value < GameConstants.BigPlotlineChance) {
                                tAvailableEventN = GetBigPlotlineStartingEventForCurrentPlayerLockedInterest(tAllSuitableEvents);
                            } else {
                                tAvailableEventN = GetNormalEventForCurrentPlayerLockedInterest(tAllSuitableEvents);
                            }
                            //We already have plotlines, so normal event directly
                        } else {
                            tAvailableEventN = GetNormalEventForCurrentPlayerLockedInterest(tAllSuitableEvents);    //Also against the possible null reference of player choosing no interest
                        }
                    }

                    //No locked interest - Check 1npc choice
                } else {
                    tAvailableEventN = GetLoveChoiceEventForCurrentPlayerHighestInterestNpcs(tAllSuitableEvents, string.Empty);
                }

                //Last turn - check good relationship (all ramis for everyone) + League #1
            } else if (GameManager.Instance.CurrentTurn == (GameManager.Instance.TurnsCount - 1)) {

                //This only gets done once per function (this is why the flag exists)
                if (!mGoodRelationshipCalculatedFlag) {
                    CalculateGoodRelationshipEventsToPlay();
                    //--Return good relation if any, return current player - //NOTE2WRITER: This should check if the player  collection is not empty besides not being null
                    if (mGoodRelationshipPlayersChosen != null && mGoodRelationshipPlayersChosen.Contains(GameManager.Instance.CurrentPlayerColor)) {
                        tAvailableEventN = GetGoodRelationshipEventForCurrentPlayerLockedInterest(tAllSuitableEvents, mGoodRelationshipPlayersChosen_Npcs[mGoodRelationshipPlayersChosen.IndexOf(GameManager.Instance.CurrentPlayerColor)]);
                    }
                }
                if (tAvailableEventN == (LastStandardEvent + 1)) {
                    //--NO GOOD RELATIONSHIP EVENT, GET NORMAL--
                    tAvailableEventN = GetNormalEventForCurrentPlayerLockedInterest(tAllSuitableEvents);
                }

                //Usual generic turn - By logic, if we got here, there has to be a player with a closed version
            } else if (GameManager.Instance.GetCurrentTurnType() == ETurnType.Interaction) {

                //Try to get some item starting event (order)
                tAvailableEventN = TryGetItemStartingEvent(tAllSuitableEvents);
                if (tAvailableEventN != (LastStandardEvent + 1)) {
                    //--GOT ITEM STARTING EVENT--
                } else {

                    //If five turns for the game left and has a bigplotline, check good relationship... 
                    if (GameManager.Instance.CurrentTurn == (GameManager.Instance.TurnsCount -3) && GameManager.Instance.HasCurrentPlayerAnActiveBigPlotline()) {
                        //This only gets done once per function (this is why the flag exists)
                        CalculateGoodRelationshipEventsToPlay();
                        //--Return good relation if any, return current player - //NOTE2WRITER: This should check if the player  collection is not empty besides not being null
                        if (mGoodRelationshipPlayersChosen != null && mGoodRelationshipPlayersChosen.Contains(GameManager.Instance.CurrentPlayerColor)) {
                            tAvailableEventN = GetGoodRelationshipEventForCurrentPlayerLockedInterest(tAllSuitableEvents, mGoodRelationshipPlayersChosen_Npcs[mGoodRelationshipPlayersChosen.IndexOf(GameManager.Instance.CurrentPlayerColor)]);
                        }
                    }

                    if (tAvailableEventN == (LastStandardEvent + 1)) {
                        //No plotline turn on 11th - Give it to someone (invididual or all players coexist a bit)
                        if (GameManager.Instance.CurrentTurn == 11 && !GameManager.Instance.HasCurrentPlayerAnActiveBigPlotline() && !GameManager.Instance.HasCurrentPlayerAnEndedBigPlotline()) {
                            tAvailableEventN = GetBigPlotlineStartingEventForCurrentPlayerLockedInterest(tAllSuitableEvents);

                        }

                        //New code: First turn type, ignoring "no interest" locked interests for now
                        if (tAvailableEventN == (LastStandardEvent + 1) && GameManager.Instance.CurrentTurn <= (GameManager.Instance.TurnsCount - 4) && GameManager.Instance.GetActiveBigPlotlinesCount() < GameConstants.SimultaneousActiveBigPlotlinesAllowed && !GameManager.Instance.HasCurrentPlayerAnActiveBigPlotline() && GameManager.Instance.CurrentPlayerEndedBigPlotlinesCount() < 2) {
                            //Check random chances for bigplotline
                            if (UnityEngine.Random.value < GameConstants.BigPlotlineChance) {
                                tAvailableEventN = GetBigPlotlineStartingEventForCurrentPlayerLockedInterest(tAllSuitableEvents);
                            } else {
                                tAvailableEventN = GetNormalEventForCurrentPlayerLockedInterest(tAllSuitableEvents);
                            }
                            //We already have plotlines, so normal event directly
                        } else if (tAvailableEventN == (LastStandardEvent + 1)) {
                            tAvailableEventN = GetNormalEventForCurrentPlayerLockedInterest(tAllSuitableEvents);    //Also against the possible null reference of player choosing no interest
                        }
                    }
                }

                ////--MINI GAME TURN-- - Each cafeteria table started the old way, this is not necessary anymore (but keep general and specific flags for checking purposes)
                //If cafeteria turn, we do the same as in CheckCafeteriaStartingEvent function (can't be from this one)
            } else if (GameManager.Instance.GetCurrentTurnType() == ETurnType.Cafeteria) {

                int tGotEvent;
                if (mCafeteriaEventsChosenForThisTurn.TryGetValue (GameManager.Instance.GetPlayerCurrentCafeteriaLocation_Table(GameManager.Instance.CurrentPlayerColor), out tGotEvent))
                {
                    tAvailableEventN = tGotEvent;
                    if (GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_PrintEventsChosen) {
                        GeneralManager.Instance.LogToFileOrConsole ("-EVENTCHOOSE: Chose cafeteria: " + Events[tAvailableEventN].EventName, false, false);
                    }
                } else {
                    //Return normal order (first is for prepopquiz)
                    GeneralManager.Instance.LogToFileOrConsole ("No suitable event found!!! Playing default", false, true);
                    return (LastStandardEvent + 1);
                }
            }
            break;
        }//End switch

        //If it didn't get any event
        if (GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_PrintEventsChosen && tAvailableEventN == (LastStandardEvent + 1)){
            GeneralManager.Instance.LogToFileOrConsole ("Error choosing event...", true, false);
        }

        //Return the chosen event
        return (tAvailableEventN);
    }

    private int CheckContinuityEvents () { //++
        //Usual check
        if (GameManager.Instance == null){
            GeneralManager.Instance.LogToFileOrConsole("ERROR. CheckContinuityEvents Function not supported if no GameManager", true, false);
            return (LastStandardEvent + 1);
        }

        //Support for items (still being played at least by one player in the day turn) or ramifications triggered with choices
        if (GameManager.Instance.GetPlayerLockedInterest(GameManager.Instance.CurrentPlayerColor) == string.Empty) {
            return -1;
        }

        //Not morning event
        if (GameManager.Instance.GetCurrentTurnType() != ETurnType.Interaction) { return -1; }

        //Continuity
        if (mActiveContinuities.Count > 0) {

            //Order the active continuities into items, bigplotlin ramis and ramis, if there is more than one
            List<int> tActiveContinuityOrder_Items = new List<int>();
            List<int> tActiveContinuityOrder_Bigplotlines = new List<int>();
            List<int> tActiveContinuityOrder_Ramis = new List<int>();
            if (mActiveContinuities.Count > 1) {
                for (int i = 0; i < mActiveContinuities.Count; i++) {
                    if (Events[mActiveContinuities[i].EventIndexContinuation].EventType == EEventType.Item) {   //NEWEVENTTYPE
                        tActiveContinuityOrder_Items.Add(i);
                    } else if (Events[mActiveContinuities[i].EventIndexContinuation].EventType == EEventType.BigPlotline) {    //NEWEVENTTYPE
                        tActiveContinuityOrder_Bigplotlines.Add(i);
                    } else {
                        tActiveContinuityOrder_Ramis.Add(i);
                    }
                }

                //Shuffle items order, but keep ramis on top
                //Code from Fisher-Yates shuffle. Candidate for optimisation?
                if (tActiveContinuityOrder_Items.Count > 1) {
                    int j = tActiveContinuityOrder_Items.Count;
                    while(j > 1) {
                        j--;
                        int k = UnityEngine.Random.Range(0, j+1);
                        int value = tActiveContinuityOrder_Items[k];
                        tActiveContinuityOrder_Items[k] = tActiveContinuityOrder_Items[j];
                        tActiveContinuityOrder_Items[j] = value;
                    }
                }

                //Shuffle bigplotlines order, but keep ramis on top
                //Code from Fisher-Yates shuffle. Candidate for optimisation?
                if (tActiveContinuityOrder_Bigplotlines.Count > 1) {
                    int j = tActiveContinuityOrder_Bigplotlines.Count;
                    while(j > 1) {
                        j--;
                        int k = UnityEngine.Random.Range(0, j+1);
                        int value = tActiveContinuityOrder_Bigplotlines[k];
                        tActiveContinuityOrder_Bigplotlines[k] = tActiveContinuityOrder_Bigplotlines[j];
                        tActiveContinuityOrder_Bigplotlines[j] = value;
                    }
                }

                //Shuffle ramis order
                //Code from Fisher-Yates shuffle. Candidate for optimisation?
                if (tActiveContinuityOrder_Ramis.Count > 1) {
                    int j = tActiveContinuityOrder_Ramis.Count;
                    while(j > 1) {
                        j--;
                        int k = UnityEngine.Random.Range(0, j+1);
                        int value = tActiveContinuityOrder_Ramis[k];
                        tActiveContinuityOrder_Ramis[k] = tActiveContinuityOrder_Ramis[j];
                        tActiveContinuityOrder_Ramis[j] = value;
                    }
                }

            //Activecontinuity order is just 0 if only 1 active continuity
            } else {
                tActiveContinuityOrder_Items.Add(0);
            }

            //Go through the element order for getting candidates
            for (int i = 0; i < tActiveContinuityOrder_Items.Count; i++) {
                if (GameManager.Instance.CurrentTurn >= mActiveContinuities[tActiveContinuityOrder_Items[i]].TargetTurnToTrigger) {

                    //Check if it is self continuity and current player... skip if so
                    if (mActiveContinuities[tActiveContinuityOrder_Items[i]].IsSelfContinuity) {
                        if (mActiveContinuities[tActiveContinuityOrder_Items[i]].PlayerForSelfContinuity != GameManager.Instance.CurrentPlayerColor) {
                            continue;
                        }
                    }

                    //NOTE2WRITER NOTE: This doesn't check player continuity. No need in actual content, since I'm "forbidding" multiple
                    // players in continuity overlaps. Anyway a nice feature would be to announce (item feedback, item delivers) that a event
                    // of the past was completed by other player different from the originator, and if any of the future about to be triggered
                    // events that were interrupted has by chance player continuity, it defeats the purpose. Solve it in Dialog Making, probably.
                    if (IsEventSuitableForPlaying(mActiveContinuities[tActiveContinuityOrder_Items[i]].EventIndexContinuation, false)) {

                        //Tracking
                        int tContinuityIdx = mActiveContinuities[tActiveContinuityOrder_Items[i]].EventIndexContinuation; 
                        if (GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_PrintEventsChosen) {
                            GeneralManager.Instance.LogToFileOrConsole ("-EVENTCHOOSE: Chose continuity: " + Events[tContinuityIdx].EventName, false, false);
                        }

                        //Remove and return for triggering
                        mActiveContinuities.RemoveAt(tActiveContinuityOrder_Items[i]);
                        return tContinuityIdx;
                    }
                }
            }//End for items in continuity

            //Check bigplotline the same way (after items, regardless of player)
            for (int i = 0; i < tActiveContinuityOrder_Bigplotlines.Count; i++) {
                if (GameManager.Instance.CurrentTurn >= mActiveContinuities[tActiveContinuityOrder_Bigplotlines[i]].TargetTurnToTrigger) {

                    //Check if it is self continuity and current player... skip if so
                    if (mActiveContinuities[tActiveContinuityOrder_Bigplotlines[i]].IsSelfContinuity) {
                        if (mActiveContinuities[tActiveContinuityOrder_Bigplotlines[i]].PlayerForSelfContinuity != GameManager.Instance.CurrentPlayerColor) {
                            continue;
                        }
                    }

                    //NOTE2WRITER NOTE: This doesn't check player continuity. No need in actual content, since I'm "forbidding" multiple
                    // players in continuity overlaps. Anyway a nice feature would be to announce (item feedback, item delivers) that a event
                    // of the past was completed by other player different from the originator, and if any of the future about to be triggered
                    // events that were interrupted has by chance player continuity, it defeats the purpose. Solve it in Dialog Making, probably.
                    if (IsEventSuitableForPlaying(mActiveContinuities[tActiveContinuityOrder_Bigplotlines[i]].EventIndexContinuation, false)) {

                        //Tracking
                        int tContinuityIdx = mActiveContinuities[tActiveContinuityOrder_Bigplotlines[i]].EventIndexContinuation; 
                        if (GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_PrintEventsChosen) {
                            GeneralManager.Instance.LogToFileOrConsole ("-EVENTCHOOSE: Chose continuity: " + Events[tContinuityIdx].EventName, false, false);
                        }

                        //Remove and return for triggering
                        mActiveContinuities.RemoveAt(tActiveContinuityOrder_Bigplotlines[i]);
                        return tContinuityIdx;
                    }
                }
            }

            //Check ramis the same way (after items, regardless of player)
            for (int i = 0; i < tActiveContinuityOrder_Ramis.Count; i++) {
                if (GameManager.Instance.CurrentTurn >= mActiveContinuities[tActiveContinuityOrder_Ramis[i]].TargetTurnToTrigger) {

                    //Check if it is self continuity and current player... skip if so
                    if (mActiveContinuities[tActiveContinuityOrder_Ramis[i]].IsSelfContinuity) {
                        if (mActiveContinuities[tActiveContinuityOrder_Ramis[i]].PlayerForSelfContinuity != GameManager.Instance.CurrentPlayerColor) {
                            continue;
                        }
                    }

                    //NOTE2WRITER NOTE: This doesn't check player continuity. No need in actual content, since I'm "forbidding" multiple
                    // players in continuity overlaps. Anyway a nice feature would be to announce (item feedback, item delivers) that a event
                    // of the past was completed by other player different from the originator, and if any of the future about to be triggered
                    // events that were interrupted has by chance player continuity, it defeats the purpose. Solve it in Dialog Making, probably.
                    if (IsEventSuitableForPlaying(mActiveContinuities[tActiveContinuityOrder_Ramis[i]].EventIndexContinuation, false)) {

                        //Tracking
                        int tContinuityIdx = mActiveContinuities[tActiveContinuityOrder_Ramis[i]].EventIndexContinuation; 
                        if (GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_PrintEventsChosen) {
                            GeneralManager.Instance.LogToFileOrConsole ("-EVENTCHOOSE: Chose continuity: " + Events[tContinuityIdx].EventName, false, false);
                        }

                        //Remove and return for triggering
                        mActiveContinuities.RemoveAt(tActiveContinuityOrder_Ramis[i]);
                        return tContinuityIdx;
                    }
                }
            }//End for ramis in continuity

        }//End of any continuity

        //No continuity to trigger
        return -1;
    }//End functions

    //NOTE2WRITER: New function made by me that actually adds a little "margin of error", it makes events dynamic even on normal chat, and it doesnt repeat
    // actually always so much the ones with more progress
    private List<int>[] CalculateChanceLocatedEvents (List<int>[] aSuitableEvents) {

        if (aSuitableEvents == null || aSuitableEvents.Length <= 0 || aSuitableEvents[0] == null) {
            return aSuitableEvents;
        }

        //Calc chances for events with location and events without location
        List<int>[] tPosibleLocatedEvents = new List<int>[3];
        tPosibleLocatedEvents[0] = new List<int> (aSuitableEvents[0]);
        tPosibleLocatedEvents[1] = new List<int> (aSuitableEvents[1]);
        tPosibleLocatedEvents[2] = new List<int> (aSuitableEvents[2]);
        //New code: Drop less in locations
        if (UnityEngine.Random.value < 0.9f) {
            for (int i = 0; i < 3; i++) {
                for (int j = tPosibleLocatedEvents[i].Count - 1; j >= 0; j--) {
                    if (Events[tPosibleLocatedEvents[i][j]].Location == ESchoolLocation.None) {
                        tPosibleLocatedEvents[i].RemoveAt (j);
                    }
                }
            }

        //Drop located
        } else {
            for (int i = 0; i < 3; i++) {
                for (int j = tPosibleLocatedEvents[i].Count - 1; j >= 0; j--) {
                    if (Events[tPosibleLocatedEvents[i][j]].Location != ESchoolLocation.None) {
                        tPosibleLocatedEvents[i].RemoveAt (j);
                    }
                }
            }
        }

        //Check the drop didn't get us empty
        if (tPosibleLocatedEvents[0].Count <= 0 && tPosibleLocatedEvents[1].Count <= 0 && tPosibleLocatedEvents[2].Count <= 0) {
            return aSuitableEvents;
        } else {
            return tPosibleLocatedEvents;
        }
    }
}
