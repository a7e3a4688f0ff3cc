/*
 * Resolves the player's pick on a two-option event and applies its effects.
 * ManageEventChoiceSelected reads the active event (mEventIndexActive) and takes from it, for the
 * chosen outcome, the scene, the stat, the love names, an optional continuity link and two tag
 * lists. It then plays audio and feedback, applies love modifiers, adjusts interest points by game
 * mode and turn, queues follow-up continuities in mActiveContinuities and merges the tag rules
 * into mBannedTags and mMoreTags. L_ConfirmEventChoice turns a left/right input into one of four
 * outcomes and calls it. It must run before the event is advanced, because it sets
 * mEventSceneCounter, the scene L_AdvanceStepCurrentEvent continues from. ShowEventChoiceOptions,
 * ConfirmEventChoice and OnEventEnd forward to LocalOnlinePlayer when one exists and otherwise
 * call their L_ counterparts directly.
 */
using UnityEngine;
using System.Collections.Generic;

using NGameConstants;
using GameConstants = NGameConstants.GameConstants;

public partial class EventManager : MonoBehaviour
{
    /// <summary>
    /// Applies every effect of one chosen outcome on the active event. The order matters: the
    /// outcome fields are gathered first, mEventSceneCounter is set before the scene sound is read,
    /// and mLastLoveNpc is saved into wTemp before it is overwritten, because the SingleRegular
    /// turn-2 logic compares against the previous value. The method expects mEventIndexActive to
    /// point at the event whose options were just shown.
    /// </summary>
    private void ManageEventChoiceSelected(EEventChoiceSelected aChoiceSelected)
    {
        // Logs the chosen outcome and the event name before any state changes, so the log shows
        // the choice even if a later step fails.
        GeneralManager.Instance.LogToFileOrConsole("- Output chosen: " + aChoiceSelected +
            " for " + Events[mEventIndexActive].EventName, false, false);

        // Normal event, not success or failure of an interactive one.
        if (GeneralManager.Instance.Debug_EnabledLog &&
            GeneralManager.Instance.Debug_LogSuccessPerTurn &&
            Events[mEventIndexActive].EventType != EEventType.Cafeteria &&
            Events[mEventIndexActive].EventType != EEventType.Interactive_A_ChoosePlayer &&
            Events[mEventIndexActive].EventType != EEventType.Interactive_B_HelpOrHarm)
        {
            // The turn is logged as CurrentTurn + 1, so internal turn 0 is logged as turn 1. The
            // flag is true for either success outcome and false for either failure.
            GeneralManager.Instance.Debug_ChoiceSuccess_Log(
                GameManager.Instance.CurrentTurn + 1,
                aChoiceSelected == EEventChoiceSelected.Option1Success ||
                aChoiceSelected == EEventChoiceSelected.Option2Success
            );
        }

        // Keeps the raw outcome as its integer enum value in shared state.
        mLastEventChoiceEnum = (int)aChoiceSelected;

        // Scene index within the active event's EventScenes. It stays -1 unless one of the four
        // cases below assigns it.
        int wIndexOfSceneSelected = -1;

        // Placeholder value that each of the four cases overwrites with the option's own required
        // stat.
        EStat wStatRequired = EStat.Boldness;

        // True only for the two success outcomes. The stat feedback, the generic sounds and most
        // love-modifier calls are driven by it.
        bool wIsSuccessPath = false;
        // Love names attached to the outcome. Element 0 is treated as the outcome's main love
        // throughout the method.
        string [] wLoves = null;

        // -1 means no follow-up continuity. That value later skips continuity queueing, and for
        // BigPlotline and Item events it ends the player's plotline.
        int wContinuityIndex = -1;
        // Passed unchanged into the queued SActiveContinuity.
        bool wIsContinuityForSelf = false;

        // Tag rules from the outcome. They are merged into the shared tag lists at the end of the
        // method.
        string [] wBannedTags = null;
        string [] wMoreTags = null;

        // Each case reads the same group of per-outcome fields. Both outcomes of option 1 share
        // StatRequired_Option1, and both outcomes of option 2 share StatRequired_Option2.
        switch (aChoiceSelected)
        {
            // Option 1 succeeded: for example, the next scene becomes IndexSceneOfOption1Success
            // and the main love becomes Option1Success_Loves[0].
            case EEventChoiceSelected.Option1Success:
                wIsSuccessPath = true;
                wIndexOfSceneSelected = Events[mEventIndexActive].IndexSceneOfOption1Success;
                wStatRequired = Events[mEventIndexActive].StatRequired_Option1;
                wLoves = Events[mEventIndexActive].Option1Success_Loves;

                // Continuity fields are read only when ContinuityData exists and is Initialized.
                // Otherwise wContinuityIndex stays -1 and wIsContinuityForSelf stays false.
                if (Events[mEventIndexActive].ContinuityData != null &&
                    Events[mEventIndexActive].ContinuityData.Initialized)
                {
                    wContinuityIndex = Events[mEventIndexActive].ContinuityData.Option1Success_ContinuityIndex;
                    wIsContinuityForSelf = Events[mEventIndexActive].ContinuityData.Option1Success_IsSelfContinuity;
                }

                wBannedTags = Events[mEventIndexActive].Option1Success_RuleNoMoreTags;
                wMoreTags = Events[mEventIndexActive].Option1Success_RuleMoreTags;

                break;
            // Option 1 failed: same fields as above, taken from the Option1Failure entries.
            case EEventChoiceSelected.Option1Failure:
                wIsSuccessPath = false;
                wIndexOfSceneSelected = Events[mEventIndexActive].IndexSceneOfOption1Failure;
                wStatRequired = Events[mEventIndexActive].StatRequired_Option1;
                wLoves = Events[mEventIndexActive].Option1Failure_Loves;

                if (Events[mEventIndexActive].ContinuityData != null &&
                    Events[mEventIndexActive].ContinuityData.Initialized)
                {
                    wContinuityIndex = Events[mEventIndexActive].ContinuityData.Option1Failure_ContinuityIndex;
                    wIsContinuityForSelf = Events[mEventIndexActive].ContinuityData.Option1Failure_IsSelfContinuity;
                }

                wBannedTags = Events[mEventIndexActive].Option1Failure_RuleNoMoreTags;
                wMoreTags = Events[mEventIndexActive].Option1Failure_RuleMoreTags;

                break;
            // Option 2 succeeded: uses the Option2Success entries and StatRequired_Option2.
            case EEventChoiceSelected.Option2Success:
                wIsSuccessPath = true;
                wIndexOfSceneSelected = Events[mEventIndexActive].IndexSceneOfOption2Success;
                wStatRequired = Events[mEventIndexActive].StatRequired_Option2;
                wLoves = Events[mEventIndexActive].Option2Success_Loves;

                if (Events[mEventIndexActive].ContinuityData != null &&
                    Events[mEventIndexActive].ContinuityData.Initialized)
                {
                    wContinuityIndex = Events[mEventIndexActive].ContinuityData.Option2Success_ContinuityIndex;
                    wIsContinuityForSelf = Events[mEventIndexActive].ContinuityData.Option2Success_IsSelfContinuity;
                }

                wBannedTags = Events[mEventIndexActive].Option2Success_RuleNoMoreTags;
                wMoreTags = Events[mEventIndexActive].Option2Success_RuleMoreTags;

                break;
            // Option 2 failed: uses the Option2Failure entries and StatRequired_Option2.
            case EEventChoiceSelected.Option2Failure:
                wIsSuccessPath = false;
                wIndexOfSceneSelected = Events[mEventIndexActive].IndexSceneOfOption2Failure;
                wStatRequired = Events[mEventIndexActive].StatRequired_Option2;
                wLoves = Events[mEventIndexActive].Option2Failure_Loves;

                if (Events[mEventIndexActive].ContinuityData != null &&
                    Events[mEventIndexActive].ContinuityData.Initialized)
                {
                    wContinuityIndex = Events[mEventIndexActive].ContinuityData.Option2Failure_ContinuityIndex;
                    wIsContinuityForSelf = Events[mEventIndexActive].ContinuityData.Option2Failure_IsSelfContinuity;
                }

                wBannedTags = Events[mEventIndexActive].Option2Failure_RuleNoMoreTags;
                wMoreTags = Events[mEventIndexActive].Option2Failure_RuleMoreTags;

                break;
        }

        // Interactive_B_HelpOrHarm is excluded because it plays its own sound further down, chosen
        // by which option was picked rather than by success.
        if (Events[mEventIndexActive].EventType != EEventType.Interactive_B_HelpOrHarm)
        {
            if (wIsSuccessPath)
            {
                AudioController.Play("Event_SuccessChoice");
            }
            else
            {
                AudioController.Play("Event_FailureChoice");
            }
        }

        // Records the outcome for the current player, guarded against a missing GameManager
        // instance.
        if (GameManager.Instance != null)
        {
            GameManager.Instance.SetEventPlayedForCurrentPlayer(mEventIndexActive, aChoiceSelected);
        }

        // From here on, the outcome scene is the current scene. L_ConfirmEventChoice advances the
        // event from this value after this method returns.
        mEventSceneCounter = wIndexOfSceneSelected;

        // The scene sound plays only when SfxId is neither null nor empty.
        if (Events[mEventIndexActive].EventScenes[mEventSceneCounter].SfxId != null &&
            Events[mEventIndexActive].EventScenes[mEventSceneCounter].SfxId != string.Empty)
        {
            AudioController.Play(Events[mEventIndexActive].EventScenes[mEventSceneCounter].SfxId);
        }

        if (Events[mEventIndexActive].EventType == EEventType.Interactive_A_ChoosePlayer)
        {
            // Interactive_A: the feedback targets the player tied to the picked option (option 1 →
            // mInteractive_Player1, option 2 → mInteractive_Player2). The name is upper-cased, and
            // the flag is always true whether the option succeeded or not.
            ActivateLoveFeedbackFx(
                ((aChoiceSelected == EEventChoiceSelected.Option1Success ||
                aChoiceSelected == EEventChoiceSelected.Option1Failure) ?
                    mInteractive_Player1 : mInteractive_Player2).ToString().ToUpper(),
                true
            );
        }
        else if (Events[mEventIndexActive].EventType == EEventType.Interactive_B_HelpOrHarm)
        {
            // Interactive_B: the feedback always targets mInteractive_Player1. The flag is true
            // for option 1 and false for option 2, regardless of success.
            ActivateLoveFeedbackFx(
                mInteractive_Player1.ToString().ToUpper(),
                (aChoiceSelected == EEventChoiceSelected.Option1Success ||
                aChoiceSelected == EEventChoiceSelected.Option1Failure)
            );

            // Same option-based rule for the sound: option 1 plays the success sound, option 2 the
            // failure sound.
            if (aChoiceSelected == EEventChoiceSelected.Option1Success ||
                aChoiceSelected == EEventChoiceSelected.Option1Failure)
            {
                AudioController.Play("Event_SuccessChoice");
            }
            else
            {
                AudioController.Play("Event_FailureChoice");
            }
        }
        else if (Events[mEventIndexActive].EventType == EEventType.Interactive_C_OtherPlayersStats)
        {
            // Interactive_C shows the stat result like a normal event and also hides the
            // interactive locked sprite.
            ActivateStatFeedbackFx(wStatRequired, wIsSuccessPath);

            StatsManager.Instance.HideInteractiveLockedSprite();
        }
        else if (Events[mEventIndexActive].EventType == EEventType.Cafeteria)
        {
            // Cafeteria feedback appears only when the outcome names exactly one love. Zero or
            // several names show nothing here.
            if (wLoves != null && wLoves.Length == 1)
            {
                ActivateLoveFeedbackFx(wLoves[0], true);
            }
        }
        else
        {
            // Every other event type shows feedback for the required stat, coloured by success.
            ActivateStatFeedbackFx(wStatRequired, wIsSuccessPath);
        }

        // wTemp holds the love chosen on the previous call. The SingleRegular turn-2 branch uses
        // it to tell a repeated choice from a new one.
        string wTemp = mLastLoveNpc;
        // Null-safety.
        if (wLoves != null && wLoves.Length > 0)
        {
            // The first love name becomes the new last love. An empty or null list stores
            // string.Empty.
            mLastLoveNpc = wLoves[0];
        }
        else
        {
            mLastLoveNpc = string.Empty;
        }

        // Only SingleRegular does anything here, and only from turn 4 on, on cafeteria turns. The
        // same NPC chosen twice in a row locks max interest. Example: pick A, so A is stored; pick
        // A again, so A is locked and the stored name is cleared; pick B next, so B is stored and
        // the count restarts.
        switch (GeneralManager.Instance.CurrentGameMode)
        {
            // Any mode not listed falls through with the listed ones and does nothing.
            default:
            case EGameMode.MultiRegular:
            case EGameMode.MultiShort:
            case EGameMode.SingleShort:
                break;
            case EGameMode.SingleRegular:
                if (GameManager.Instance.CurrentTurn >= 4)
                {
                    if (GameManager.Instance.GetCurrentTurnType() == ETurnType.Cafeteria)
                    {
                        if (wLoves != null && wLoves.Length > 0)
                        {
                            if (mLastCafeteriaNpcForChangingLock == wLoves[0])
                            {
                                GameManager.Instance.LockMaxInterestFromPlayerToNpc(
                                    GameManager.Instance.CurrentPlayerColor,
                                    mLastCafeteriaNpcForChangingLock
                                );
                                // Clearing the stored name means a third identical pick counts as
                                // a first pick again, not as another lock.
                                mLastCafeteriaNpcForChangingLock = string.Empty;
                            }
                            else
                            {
                                // A different NPC replaces the stored one, so only consecutive
                                // identical picks trigger the lock.
                                mLastCafeteriaNpcForChangingLock = wLoves[0];
                            }
                        }
                    }
                }
                break;
        }
        // End of recondition of rule GDD-b-05-06.


        // Fix due to event refactor
        if ((Events[mEventIndexActive].EventType == EEventType.BigPlotline && wContinuityIndex == -1)
            || Events[mEventIndexActive].EventType == EEventType.Item && wContinuityIndex == -1)
        // Normal mEventIndexActive is not included since all Normal mEventIndexActive have a continuity index,
        // but not all of them are that of 1 turn (GDD-only considering 2 turn).
        {
            // In spanish or in English it's necessary to have a special preposition considering this naming.
            if (Events[mEventIndexActive].EventType == EEventType.BigPlotline)
            {
                // Finds the event that started the player's active big plotline. -1 means no
                // plotline is active, and then no penalty is registered.
                int wBigPlotlineStartingEvent = GameManager.Instance.TryGetActiveBigPlotlineStartingEventIndexForPlayer(GameManager.Instance.CurrentPlayerColor);
                if (wBigPlotlineStartingEvent != -1)
                {
                    int wPoints = 0;

                    // Counts the steps taken along the plotline: (start length − 1) − (current
                    // length − 1) = start length − current length. A node without initialized
                    // ContinuityData counts as length 1.
                    int wContinuitiesCount = 1;
                    if (Events[wBigPlotlineStartingEvent].ContinuityData != null &&
                        Events[wBigPlotlineStartingEvent].ContinuityData.Initialized)
                    {
                        wContinuitiesCount = Events[wBigPlotlineStartingEvent].ContinuityData.ContinuityEventLengthFromThisNode;
                    }
                    wContinuitiesCount--;

                    int wCurrentContinuitiesCount = 1;
                    if (Events[mEventIndexActive].ContinuityData != null &&
                        Events[mEventIndexActive].ContinuityData.Initialized)
                    {
                        wCurrentContinuitiesCount = Events[mEventIndexActive].ContinuityData.ContinuityEventLengthFromThisNode;
                    }
                    wCurrentContinuitiesCount--;

                    wContinuitiesCount -= wCurrentContinuitiesCount;

                    // Steps taken map to penalty points. Example: start length 4 and current
                    // length 2 give 2 steps, so 3 points. Current length 4 gives 0 steps, so 1
                    // point. Any count of 2 or more, or below 0, falls to the default of 3.
                    switch (wContinuitiesCount)
                    {
                        case 0:
                            wPoints = 1;
                            break;
                        case 1:
                            wPoints = 2;
                            break;
                        // case 2 or case 3
                        default:
                            wPoints = 3;
                            break;
                    }

                    if (wPoints > 0)
                    {
                        // The penalty is keyed by the starting event's name minus its first six
                        // characters, so that name must be at least six characters long.
                        GeneralManager.Instance.RegisterProgress_BigPlotlinePenalty(
                            Events[wBigPlotlineStartingEvent].EventName.Substring(6),
                            wPoints
                        );
                    }
                }
            }

            // Ends the plotline for both BigPlotline and Item events that have no continuity, even
            // when no starting event was found above.
            if (GameManager.Instance != null)
            {
                GameManager.Instance.EndBigPlotlineForPlayer(
                    GameManager.Instance.CurrentPlayerColor
                );
            }
        }

        if (GameManager.Instance != null)
        {
            if (Events[mEventIndexActive].EventType == EEventType.Interactive_A_ChoosePlayer)
            {
                // Interactive_A: the player of the picked option receives the outcome's loves with
                // the flag true, and the other player receives the same loves with the flag false.
                // Success does not change which player gets which flag.
                GameManager.Instance.ApplyLoveModificatorsForPlayer(
                    ((aChoiceSelected == EEventChoiceSelected.Option1Success ||
                    aChoiceSelected == EEventChoiceSelected.Option1Failure) ?
                        mInteractive_Player1 : mInteractive_Player2),
                    wLoves,
                    true,
                    Events[mEventIndexActive].EventType
                );

                // Mirror of the call above: the ternary is reversed, so this targets the player
                // who was not picked.
                GameManager.Instance.ApplyLoveModificatorsForPlayer(
                    ((aChoiceSelected == EEventChoiceSelected.Option1Success ||
                    aChoiceSelected == EEventChoiceSelected.Option1Failure) ?
                        mInteractive_Player2 : mInteractive_Player1),
                    wLoves,
                    false,
                    Events[mEventIndexActive].EventType
                );
            }
            else if (Events[mEventIndexActive].EventType == EEventType.Interactive_B_HelpOrHarm)
            {
                // Interactive_B: only mInteractive_Player1 is affected. The flag is true for
                // option 1 and false for option 2.
                GameManager.Instance.ApplyLoveModificatorsForPlayer(
                    mInteractive_Player1,
                    wLoves,
                    (aChoiceSelected == EEventChoiceSelected.Option1Success ||
                    aChoiceSelected == EEventChoiceSelected.Option1Failure),
                    Events[mEventIndexActive].EventType
                );
            }
            else if (Events[mEventIndexActive].EventType == EEventType.Interactive_C_OtherPlayersStats)
            {
                // Interactive_C: the loves are applied twice, once to the picked player and once
                // to the current player, both with the real success flag.
                GameManager.Instance.ApplyLoveModificatorsForPlayer(
                    ((aChoiceSelected == EEventChoiceSelected.Option1Success ||
                    aChoiceSelected == EEventChoiceSelected.Option1Failure) ?
                        mInteractive_Player1 : mInteractive_Player2),
                    wLoves,
                    wIsSuccessPath,
                    Events[mEventIndexActive].EventType
                );

                GameManager.Instance.ApplyLoveModificatorsForCurrentPlayer(
                    wLoves,
                    wIsSuccessPath,
                    Events[mEventIndexActive].EventType
                );

                // Keeps the stats box visible for the picked player until a new global turn
                // starts.
                StatsManager.Instance.ForceShowBoxUntilNewGlobalTurnForPlayer(
                    ((aChoiceSelected == EEventChoiceSelected.Option1Success ||
                    aChoiceSelected == EEventChoiceSelected.Option1Failure) ?
                        mInteractive_Player1 : mInteractive_Player2)
                );
            }
            else
            {
                // Non-interactive events apply the loves to the current player only.
                GameManager.Instance.ApplyLoveModificatorsForCurrentPlayer(
                    wLoves,
                    wIsSuccessPath,
                    Events[mEventIndexActive].EventType
                );
            }
        }

        // Fix needed because of faulty event writing.
        if (GameManager.Instance != null)
        {
            // Mode-specific interest shaping and continuity queueing. MultiRegular and SingleShort
            // share one block, MultiShort only queues continuities, and SingleRegular has its own
            // turn rules over turns 0 to 3.
            switch (GeneralManager.Instance.CurrentGameMode)
            {
                case EGameMode.MultiRegular:
                case EGameMode.SingleShort:
                    switch (GameManager.Instance.CurrentTurn)
                    {
                        default:
                            break;
                            // First turn, we lock max interests, other must be at 1 point, not 0 (GDD-06-04-05).
                        case 0:
                            // A break inside these turn cases leaves only the turn switch, so the
                            // continuity queueing below still runs after an error is logged.
                            List<string> wAllLoversInEvent = GetAllLoversForEvent(mEventIndexActive);

                            if (wAllLoversInEvent.Count < 2)
                            {
                                GeneralManager.Instance.LogToFileOrConsole("ERROR with love interests count.", true);
                                break;
                            }

                            // Picks the first of the first two listed lovers that is not the
                            // chosen love. wLoves[0] is read without a null check, so turn-0
                            // events are expected to name at least one love per outcome.
                            string wRedundantLoverNpc = (wAllLoversInEvent[0] == wLoves[0]) ? wAllLoversInEvent[1] : wAllLoversInEvent[0];

                            // If the chosen love already has the highest interest, it is set to 1
                            // with the flag true and the other lover to 0. Otherwise the chosen
                            // love is raised to the current maximum and the other lover is zeroed.
                            if (GameManager.Instance.HasHighestInterestPointsFromPlayerToNpc(
                                GameManager.Instance.CurrentPlayerColor, wLoves[0], false))
                            {
                                GameManager.Instance.SetInterestPointsFromPlayerToNpc(
                                    GameManager.Instance.CurrentPlayerColor, wLoves[0], 1, true);

                                GameManager.Instance.SetInterestPointsFromPlayerToNpc(
                                    GameManager.Instance.CurrentPlayerColor, wRedundantLoverNpc, 0, false
                                );
                            }
                            else
                            {
                                int wDummyMax = 0;
                                // wDummyMax receives the current highest interest value, which the
                                // chosen love is then raised to.
                                string wCurrentMaxInterestNpc = GameManager.Instance.GetAnyHighestInterestNpcFromPlayer(
                                    GameManager.Instance.CurrentPlayerColor, out wDummyMax
                                );

                                GameManager.Instance.SetInterestPointsFromPlayerToNpc(
                                    GameManager.Instance.CurrentPlayerColor,
                                    wLoves[0],
                                    wDummyMax,
                                    false
                                );

                                GameManager.Instance.SetInterestPointsFromPlayerToNpc(
                                    GameManager.Instance.CurrentPlayerColor,
                                    wRedundantLoverNpc,
                                    0,
                                    false
                                );
                            }

                            break;
                            // Second turn in Multiplayer/SP1. If the player match the love locked,
                            // we lock it, else we pick a new one to be the priority.
                        case 1:
                            // Turn 1 does nothing when the outcome names no love.
                            if (wLoves != null && wLoves.Length > 0)
                            {
                                // Same love as before: max love priority.
                                if (GameManager.Instance.HasHighestInterestPointsFromPlayerToNpc(
                                    GameManager.Instance.CurrentPlayerColor, wLoves[0], false))
                                {
                                    // The chosen love already leads, so it becomes the locked
                                    // interest.
                                    GameManager.Instance.LockMaxInterestFromPlayerToNpc(
                                        GameManager.Instance.CurrentPlayerColor, wLoves[0]
                                    );
                                }
                                // New love: we should put it to the locked (max) point value,
                                // and discard the previous one.
                                else
                                {
                                    // The chosen love is raised to the current maximum, so the
                                    // previous leader and the new choice tie.
                                    int wDummyMax = 0;
                                    string wCurrentMaxInterestNpc = GameManager.Instance.GetAnyHighestInterestNpcFromPlayer(
                                        GameManager.Instance.CurrentPlayerColor, out wDummyMax
                                    );

                                    GameManager.Instance.SetInterestPointsFromPlayerToNpc(
                                        GameManager.Instance.CurrentPlayerColor,
                                        wLoves[0],
                                        wDummyMax,
                                        false
                                    );

                                    // Zeroes every lovable NPC except the previous leader and the
                                    // new choice. Example: A leads with 2 and B is chosen, so B
                                    // becomes 2, A keeps 2, and all others become 0.
                                    for (int i = 0; i < GameConstants.LovableNpcs.Length; ++i)
                                    {
                                        if (GameConstants.LovableNpcs[i] != wCurrentMaxInterestNpc &&
                                            GameConstants.LovableNpcs[i] != wLoves[0])
                                        {
                                            GameManager.Instance.SetInterestPointsFromPlayerToNpc(
                                                GameManager.Instance.CurrentPlayerColor,
                                                GameConstants.LovableNpcs[i],
                                                0,
                                                false
                                            );
                                        }
                                    }
                                }
                            }

                            break;
                            // To prevent method GetPlayerLockedInterest to return
                            // string.empty in the case it wasn't setted at the optionals,
                            // we manage it here.
                        case 2:
                            // Turn 2 locks the chosen love only when no interest has been locked
                            // yet. It reads wLoves[0] without a null check.
                            if (GameManager.Instance.GetPlayerLockedInterest(GameManager.Instance.CurrentPlayerColor) == string.Empty)
                            {
                                GameManager.Instance.LockMaxInterestFromPlayerToNpc(
                                GameManager.Instance.CurrentPlayerColor,
                                wLoves[0]
                                );
                            }

                            break;
                    }

                    // Update Continuity counter.
                    if (wContinuityIndex != -1)
                    {
                        // Holds the turn number stored with the queued continuity. Each branch
                        // below sets it relative to CurrentTurn or TurnsCount.
                        int wLenghtTurns = 0;

                        if (Events[mEventIndexActive].EventType == EEventType.BigPlotline ||
                            Events[mEventIndexActive].EventType == EEventType.Item ||
                            Events[mEventIndexActive].EventType == EEventType.Special)
                        {
                            // Count remaining free turns boats.
                            int wAvailableTurnsForBoat = 0;
                            // Counts the Free turns after the current one up to TurnsCount − 1.
                            for (int i = GameManager.Instance.CurrentTurn + 1; i < GameManager.Instance.TurnsCount; ++i)
                            {
                                if (GameManager.Instance.TurnRoadmap[i] == ETurnType.Free)
                                {
                                    wAvailableTurnsForBoat++;
                                }
                            }

                            // A next node of length 1 is given the last turn, TurnsCount − 1. This
                            // reads ContinuityData of the target event without a null check.
                            if (Events[wContinuityIndex].ContinuityData.ContinuityEventLengthFromThisNode == 1)
                            {
                                // Example: with TurnsCount 10, the value stored is 9.
                                wLenghtTurns = GameManager.Instance.TurnsCount - 1;
                            }
                            // This condition of necessity of boat or not to swap,
                            // we don't set this for Normal events considering GDD-06-05-04-02-a (exception for x1).
                            else if (Events[wContinuityIndex].ContinuityData.ContinuityEventLengthFromThisNode >= wAvailableTurnsForBoat ||
                                (Events[wContinuityIndex].ContinuityData.ContinuityEventLengthFromThisNode * 2) > wAvailableTurnsForBoat)
                            {
                                // No necessity of boat for the next turn.
                                wLenghtTurns = GameManager.Instance.CurrentTurn + 1;
                            }
                            else
                            {
                                // We use (+2, not +1) because it's in a Continuity,
                                // so we need to count 1 turn for every Event Scene (2),
                                // and 1 more for the turn that we use the boat.
                                wLenghtTurns = GameManager.Instance.CurrentTurn + 2;
                            }
                        }
                        else
                        {
                            // We use (-4, not -2) because it's in a Continuity,
                            // so we need to count 1 turn for every Event Scene (2).
                            if (GameManager.Instance.CurrentTurn < GameManager.Instance.TurnsCount - 4)
                            {
                                // We use (+2, not +1) because it's in a Continuity,
                                // so we need to count 1 turn for every Event Scene (2).
                                wLenghtTurns = GameManager.Instance.CurrentTurn + 2;
                            }
                            else
                            {
                                // Near the end of the game (CurrentTurn ≥ TurnsCount − 4) only one
                                // turn is added. Example: with TurnsCount 12, turns 0 to 7 store
                                // CurrentTurn + 2, and turns 8 and later store CurrentTurn + 1.
                                wLenghtTurns = GameManager.Instance.CurrentTurn + 1;
                            }
                        }

                        // Queues the follow-up for the current player. The continuity index, the
                        // self flag and the computed turn are stored together.
                        mActiveContinuities.Add(new SActiveContinuity(
                            wContinuityIndex,
                            wIsContinuityForSelf,
                            GameManager.Instance.CurrentPlayerColor,
                            wLenghtTurns)
                        );
                    }

                    break;
                // MultiShort skips the turn-based interest shaping entirely and only queues the
                // continuity, using the same rules as the block above.
                case EGameMode.MultiShort:
                    // Due to "GDD-06-04-05", we can not have turn exceptions.

                    // Update Continuity counter.
                    if (wContinuityIndex != -1)
                    {
                        // Same turn computation as the MultiRegular/SingleShort block. Example:
                        // CurrentTurn 3, length 2 and 4 Free turns ahead: 2 ≥ 4 and 4 > 4 are both
                        // false, so the stored turn is 5.
                        int wLenghtTurns = 0;

                        if (Events[mEventIndexActive].EventType == EEventType.BigPlotline ||
                            Events[mEventIndexActive].EventType == EEventType.Item ||
                            Events[mEventIndexActive].EventType == EEventType.Special)
                        {
                            // Count remaining free turns boats.
                            int wAvailableTurnsForBoat = 0;
                            for (int i = GameManager.Instance.CurrentTurn + 1; i < GameManager.Instance.TurnsCount; ++i)
                            {
                                if (GameManager.Instance.TurnRoadmap[i] == ETurnType.Free)
                                {
                                    wAvailableTurnsForBoat++;
                                }
                            }

                            // Length-1 continuities target the last turn, TurnsCount − 1.
                            if (Events[wContinuityIndex].ContinuityData.ContinuityEventLengthFromThisNode == 1)
                            {
                                wLenghtTurns = GameManager.Instance.TurnsCount - 1;
                            }
                            // This condition of necessity of boat or not to swap,
                            // we don't set this for Normal events considering GDD-06-05-04-02-a (exception for x1).
                            else if (Events[wContinuityIndex].ContinuityData.ContinuityEventLengthFromThisNode >= wAvailableTurnsForBoat ||
                                (Events[wContinuityIndex].ContinuityData.ContinuityEventLengthFromThisNode * 2) > wAvailableTurnsForBoat)
                            {
                                // No necessity of boat for the next turn.
                                wLenghtTurns = GameManager.Instance.CurrentTurn + 1;
                            }
                            else
                            {
                                // We use (+2, not +1) because it's in a Continuity,
                                // so we need to count 1 turn for every Event Scene (2),
                                // and 1 more for the turn that we use the boat.
                                wLenghtTurns = GameManager.Instance.CurrentTurn + 2;
                            }
                        }
                        else
                        {
                            // We use (-4, not -2) because it's in a Continuity,
                            // so we need to count 1 turn for every Event Scene (2).
                            if (GameManager.Instance.CurrentTurn < GameManager.Instance.TurnsCount - 4)
                            {
                                // We use (+2, not +1) because it's in a Continuity,
                                // so we need to count 1 turn for every Event Scene (2).
                                wLenghtTurns = GameManager.Instance.CurrentTurn + 2;
                            }
                            else
                            {
                                wLenghtTurns = GameManager.Instance.CurrentTurn + 1;
                            }
                        }

                        // Queued with the same fields as in the other modes.
                        mActiveContinuities.Add(new SActiveContinuity(
                            wContinuityIndex,
                            wIsContinuityForSelf,
                            GameManager.Instance.CurrentPlayerColor,
                            wLenghtTurns)
                        );
                    }

                    break;
                case EGameMode.SingleRegular:

                    // SingleRegular spreads the interest shaping over turns 0 to 3 instead of 0 to
                    // 2.
                    switch (GameManager.Instance.CurrentTurn)
                    {
                        default:
                            break;
                        // First turn, we lock max interests, other must be at 1 point, not 0 (GDD-06-04-05).
                        case 0:
                            // Turn 0 follows the same steps as the turn-0 rule of
                            // MultiRegular/SingleShort.
                            List<string> wAllLoversInEvent = GetAllLoversForEvent(mEventIndexActive);

                            if (wAllLoversInEvent.Count < 2)
                            {
                                GeneralManager.Instance.LogToFileOrConsole("ERROR with love interests count.", true);
                                break;
                            }

                            // The other lover is taken from the first two entries of the event's
                            // lover list.
                            string wRedundantLoverNpc = (wAllLoversInEvent[0] == wLoves[0]) ? wAllLoversInEvent[1] : wAllLoversInEvent[0];

                            if (GameManager.Instance.HasHighestInterestPointsFromPlayerToNpc(
                                GameManager.Instance.CurrentPlayerColor, wLoves[0], false))
                            {
                                GameManager.Instance.SetInterestPointsFromPlayerToNpc(
                                    GameManager.Instance.CurrentPlayerColor, wLoves[0], 1, true);

                                GameManager.Instance.SetInterestPointsFromPlayerToNpc(
                                    GameManager.Instance.CurrentPlayerColor, wRedundantLoverNpc, 0, false
                                );
                            }
                            else
                            {
                                int wDummyMax = 0;
                                string wCurrentMaxInterestNpc = GameManager.Instance.GetAnyHighestInterestNpcFromPlayer(
                                    GameManager.Instance.CurrentPlayerColor, out wDummyMax
                                );

                                GameManager.Instance.SetInterestPointsFromPlayerToNpc(
                                    GameManager.Instance.CurrentPlayerColor,
                                    wLoves[0],
                                    wDummyMax,
                                    false
                                );

                                GameManager.Instance.SetInterestPointsFromPlayerToNpc(
                                    GameManager.Instance.CurrentPlayerColor,
                                    wRedundantLoverNpc,
                                    0,
                                    false
                                );
                            }

                            break;
                        // Second turn in Multiplayer/SP1. If the player match the love locked,
                        // we lock it, else we pick a new one to be the priority.
                        case 1:
                            // Turn 1 in SingleRegular raises values instead of zeroing, so a
                            // change of heart keeps both candidates in play.
                            if (wLoves != null && wLoves.Length > 0)
                            {
                                // Simple case of SP1: Increment wins.

                                List<string> wAllLoversInEvent2 = GetAllLoversForEvent(mEventIndexActive);

                                // The break here leaves the turn switch, so the continuity
                                // queueing still runs.
                                if (wAllLoversInEvent2.Count < 2)
                                {
                                    GeneralManager.Instance.LogToFileOrConsole("ERROR with love interests count.", true);
                                    break;
                                }

                                string wRedundantLoverNpc2 = (wAllLoversInEvent2[0] == wLoves[0]) ? wAllLoversInEvent2[1] : wAllLoversInEvent2[0];

                                if (GameManager.Instance.HasHighestInterestPointsFromPlayerToNpc(
                                    GameManager.Instance.CurrentPlayerColor, wLoves[0], false))
                                {
                                    // The chosen love already leads, so it is set to 1 with the
                                    // flag true and the other lover to 0.
                                    GameManager.Instance.SetInterestPointsFromPlayerToNpc(
                                        GameManager.Instance.CurrentPlayerColor, wLoves[0], 1, true);

                                    GameManager.Instance.SetInterestPointsFromPlayerToNpc(
                                        GameManager.Instance.CurrentPlayerColor, wRedundantLoverNpc2, 0, false
                                    );
                                }
                                else
                                {
                                    int wDummyMax = 0;
                                    string wCurrentMaxInterestNpc = GameManager.Instance.GetAnyHighestInterestNpcFromPlayer(
                                        GameManager.Instance.CurrentPlayerColor, out wDummyMax
                                    );

                                    // Both the chosen love and the previous leader go to max + 1.
                                    // Example: A leads with 1 and B is chosen, so A becomes 2 and
                                    // B becomes 2.
                                    GameManager.Instance.SetInterestPointsFromPlayerToNpc(
                                        GameManager.Instance.CurrentPlayerColor,
                                        wLoves[0],
                                        wDummyMax + 1,
                                        false
                                    );

                                    GameManager.Instance.SetInterestPointsFromPlayerToNpc(
                                        GameManager.Instance.CurrentPlayerColor,
                                        wCurrentMaxInterestNpc,
                                        wDummyMax + 1,
                                        false
                                    );
                                }

                            }

                            break;
                        case 2:

                            // Turn 2 has three branches, depending on whether the chosen love
                            // passes the highest-interest check with the flag true, passes it only
                            // with the flag false, or passes neither.
                            List<string> wAllLoversInEvent1 = GetAllLoversForEvent(mEventIndexActive);

                            if (wAllLoversInEvent1.Count < 2)
                            {
                                GeneralManager.Instance.LogToFileOrConsole("ERROR with love interests count.", true);
                                break;
                            }

                            string wRedundantLoverNpc1 = (wAllLoversInEvent1[0] == wLoves[0]) ? wAllLoversInEvent1[1] : wAllLoversInEvent1[0];

                            // Simple case, only lock it.
                            if (GameManager.Instance.HasHighestInterestPointsFromPlayerToNpc(
                                GameManager.Instance.CurrentPlayerColor, wLoves[0], true))
                            {
                                // Passing the check with the flag true is enough to lock the love
                                // directly.
                                GameManager.Instance.LockMaxInterestFromPlayerToNpc(
                                    GameManager.Instance.CurrentPlayerColor, wLoves[0]
                                );
                            }
                            // Normal case, lock it, assign other max value to other loves if need it.
                            else if (GameManager.Instance.HasHighestInterestPointsFromPlayerToNpc(
                                GameManager.Instance.CurrentPlayerColor, wLoves[0], false))
                            {
                                // Same love as before: max love priority.
                                if (wLoves[0] == wTemp)
                                {
                                    // The same NPC as on the previous call (wTemp) gets 1 with the
                                    // flag true, and the other event lover drops to 0.
                                    GameManager.Instance.SetInterestPointsFromPlayerToNpc(
                                        GameManager.Instance.CurrentPlayerColor, wLoves[0], 1, true);

                                    GameManager.Instance.SetInterestPointsFromPlayerToNpc(
                                        GameManager.Instance.CurrentPlayerColor, wRedundantLoverNpc1, 0, false
                                    );
                                }
                                // Rare case of GDD-06-04-05.
                                else
                                {
                                    int wDummyMax = 0;
                                    string wCurrentMaxInterestNpc = GameManager.Instance.GetAnyHighestInterestNpcFromPlayer(
                                        GameManager.Instance.CurrentPlayerColor, out wDummyMax
                                    );

                                    // The chosen love is raised to the current maximum to tie the
                                    // leader.
                                    GameManager.Instance.SetInterestPointsFromPlayerToNpc(
                                        GameManager.Instance.CurrentPlayerColor,
                                        wLoves[0],
                                        wDummyMax,
                                        false
                                    );

                                    // Unlike the other zeroing loops, this one spares wTemp, the
                                    // previously chosen NPC, rather than the current leader.
                                    for (int i = 0; i < GameConstants.LovableNpcs.Length; ++i)
                                    {
                                        if (GameConstants.LovableNpcs[i] != wTemp &&
                                            GameConstants.LovableNpcs[i] != wLoves[0])
                                        {
                                            GameManager.Instance.SetInterestPointsFromPlayerToNpc(
                                                GameManager.Instance.CurrentPlayerColor,
                                                GameConstants.LovableNpcs[i],
                                                0,
                                                false
                                            );
                                        }
                                    }

                                    GameManager.Instance.HasHighestInterestPointsFromPlayerToNpc(
                                        GameManager.Instance.CurrentPlayerColor, wLoves[0], true
                                    );
                                }
                            }
                            // Second time, it is never the max interest love.
                            else
                            {
                                // The chosen love is not among the leaders: it is raised to the
                                // maximum, and every NPC except the leader and the chosen one is
                                // zeroed.
                                int wDummyMax = 0;
                                string wCurrentMaxInterestNpc = GameManager.Instance.GetAnyHighestInterestNpcFromPlayer(
                                    GameManager.Instance.CurrentPlayerColor, out wDummyMax
                                );

                                GameManager.Instance.SetInterestPointsFromPlayerToNpc(
                                    GameManager.Instance.CurrentPlayerColor,
                                    wLoves[0],
                                    wDummyMax,
                                    false
                                );

                                for (int i = 0; i < GameConstants.LovableNpcs.Length; ++i)
                                {
                                    if (GameConstants.LovableNpcs[i] != wCurrentMaxInterestNpc &&
                                        GameConstants.LovableNpcs[i] != wLoves[0])
                                    {
                                        GameManager.Instance.SetInterestPointsFromPlayerToNpc(
                                            GameManager.Instance.CurrentPlayerColor,
                                            GameConstants.LovableNpcs[i],
                                            0,
                                            false
                                        );
                                    }
                                }
                            }

                            break;
                        case 3:
                            // To prevent method GetPlayerLockedInterest to return
                            // string.empty in the case it wasn't setted at the optionals,
                            // we manage it here.
                            if (GameManager.Instance.GetPlayerLockedInterest(GameManager.Instance.CurrentPlayerColor) == string.Empty)
                            {
                                // Turn 3 locks the chosen love only if nothing has been locked
                                // yet. It reads wLoves[0] without a null check.
                                GameManager.Instance.LockMaxInterestFromPlayerToNpc(
                                GameManager.Instance.CurrentPlayerColor,
                                wLoves[0]
                                );
                            }

                            break;
                    }

                    // Update Continuity counter.
                    if (wContinuityIndex != -1)
                    {
                        // Continuity turn for SingleRegular. It differs from the other modes in
                        // the +3 offset and the fixed turn-12 threshold.
                        int wLenghtTurns = 0;

                        if (Events[mEventIndexActive].EventType == EEventType.BigPlotline ||
                            Events[mEventIndexActive].EventType == EEventType.Item ||
                            Events[mEventIndexActive].EventType == EEventType.Special)
                        {
                            // Count remaining free turns boats.
                            int wAvailableTurnsForBoat = 0;
                            for (int i = GameManager.Instance.CurrentTurn + 1; i < GameManager.Instance.TurnsCount; ++i)
                            {
                                if (GameManager.Instance.TurnRoadmap[i] == ETurnType.Free)
                                {
                                    wAvailableTurnsForBoat++;
                                }
                            }

                            if (Events[wContinuityIndex].ContinuityData.ContinuityEventLengthFromThisNode == 1)
                            {
                                wLenghtTurns = GameManager.Instance.TurnsCount - 1;
                            }
                            // This condition of necessity of boat or not to swap,
                            // we don't set this for Normal events considering GDD-06-05-04-02-a (exception for x1).
                            else if (Events[wContinuityIndex].ContinuityData.ContinuityEventLengthFromThisNode >= wAvailableTurnsForBoat ||
                                (Events[wContinuityIndex].ContinuityData.ContinuityEventLengthFromThisNode * 2) > wAvailableTurnsForBoat)
                            {
                                // No necessity of boat for the next turn.
                                wLenghtTurns = GameManager.Instance.CurrentTurn + 1;
                            }
                            else
                            {
                                // When Free turns are plentiful, this mode stores CurrentTurn + 3
                                // instead of + 2.
                                wLenghtTurns = GameManager.Instance.CurrentTurn + 3;
                            }
                        }
                        // For optional events.
                        else
                        {
                            // We use (-2, not -1) because continuity.
                            if (GameManager.Instance.CurrentTurn < 12)
                            {
                                // We use (-1, not 0) because turn type.
                                wLenghtTurns = GameManager.Instance.CurrentTurn + 2;
                            }
                            else
                            {
                                // The threshold is a fixed 12, not derived from TurnsCount.
                                // Example: turn 11 stores 13, and turn 12 also stores 13.
                                wLenghtTurns = GameManager.Instance.CurrentTurn + 1;
                            }
                        }

                        // Queued with the same fields as in the other modes.
                        mActiveContinuities.Add(new SActiveContinuity(
                            wContinuityIndex,
                            wIsContinuityForSelf,
                            GameManager.Instance.CurrentPlayerColor,
                            wLenghtTurns)
                        );
                    }

                    break;
            }
        }

        // Elections tag processing.

        if (wBannedTags != null && wBannedTags.Length > 0)
        {
            // Adds each banned tag once. mBannedTags accumulates across events, because it is only
            // added to here.
            for (int wBannedTagIndex = 0; wBannedTagIndex < wBannedTags.Length; ++wBannedTagIndex)
            {
                if (!mBannedTags.Contains(wBannedTags[wBannedTagIndex]))
                {
                    mBannedTags.Add(wBannedTags[wBannedTagIndex]);
                }
            }
        }

        if (wMoreTags != null && wMoreTags.Length > 0)
        {
            // Same duplicate-free merge for the extra tags into mMoreTags.
            for (int wMoreTagIndex = 0; wMoreTagIndex < wMoreTags.Length; ++wMoreTagIndex)
            {
                if (!mMoreTags.Contains(wMoreTags[wMoreTagIndex]))
                {
                    mMoreTags.Add(wMoreTags[wMoreTagIndex]);
                }
            }
        }
    }

    /// <summary>
    /// Registers one penalty reduction for each entry in mBigPlotlinePenaltiesToReduceOnEnd. A null
    /// list does nothing. The list is not cleared here, so a second call registers every entry
    /// again.
    /// </summary>
    public void PerformPenaltyReductions()
    {
        if (mBigPlotlinePenaltiesToReduceOnEnd != null)
        {
            for (int i = 0; i < mBigPlotlinePenaltiesToReduceOnEnd.Count; ++i)
            {
                GeneralManager.Instance.RegisterProgress_ReduceBigPlotlinePenalty(mBigPlotlinePenaltiesToReduceOnEnd[i]);
            }
        }
    }

    /// <summary>
    /// Ends a turn that had no event. If the player has no locked interest by the mode's deadline,
    /// the current highest-interest NPC is locked. The deadline is turn 2 for
    /// MultiRegular/SingleShort, turn 3 for SingleRegular and any turn for MultiShort, matching the
    /// last locking turns of the event path.
    /// </summary>
    public void ManageEndTurnWithoutEvent()
    {
        // Nothing happens without a GameManager instance.
        if (GameManager.Instance == null)
        {
            return;
        }

        switch (GeneralManager.Instance.CurrentGameMode)
        {
            case EGameMode.MultiRegular:
            case EGameMode.SingleShort:
                if (GameManager.Instance.CurrentTurn == 2 &&
                    GameManager.Instance.GetPlayerLockedInterest(GameManager.Instance.CurrentPlayerColor) == string.Empty)
                {
                    // The out value, the highest interest amount, is discarded. Only the NPC name
                    // is used.
                    int dummy;
                    GameManager.Instance.LockMaxInterestFromPlayerToNpc(
                        GameManager.Instance.CurrentPlayerColor,
                        GameManager.Instance.GetAnyHighestInterestNpcFromPlayer(GameManager.Instance.CurrentPlayerColor, out dummy)
                    );
                }
                break;
            case EGameMode.MultiShort:
                // MultiShort has no turn condition, so the first event-less turn with nothing
                // locked triggers the lock.
                if (GameManager.Instance.GetPlayerLockedInterest(GameManager.Instance.CurrentPlayerColor) == string.Empty)
                {
                    int dummy;
                    GameManager.Instance.LockMaxInterestFromPlayerToNpc(
                        GameManager.Instance.CurrentPlayerColor,
                        GameManager.Instance.GetAnyHighestInterestNpcFromPlayer(GameManager.Instance.CurrentPlayerColor, out dummy)
                    );
                }
                break;
            case EGameMode.SingleRegular:
                if (GameManager.Instance.CurrentTurn == 3 &&
                    GameManager.Instance.GetPlayerLockedInterest(GameManager.Instance.CurrentPlayerColor) == string.Empty)
                {
                    int dummy;
                    GameManager.Instance.LockMaxInterestFromPlayerToNpc(
                        GameManager.Instance.CurrentPlayerColor,
                        GameManager.Instance.GetAnyHighestInterestNpcFromPlayer(GameManager.Instance.CurrentPlayerColor, out dummy)
                    );
                }
                break;
        }
    }

    /// <summary>
    /// Routes the display through LocalOnlinePlayer with this peer's network guid when such a
    /// player exists. Otherwise it calls L_ShowEventChoiceOptions directly.
    /// </summary>
    void ShowEventChoiceOptions(int aOptionSceneIndex)
    {
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_ShowEventChoiceOptions(Network.player.guid, aOptionSceneIndex);
        }
        else
        {
            L_ShowEventChoiceOptions(aOptionSceneIndex);
        }
    }

    /// <summary>
    /// Switches from the normal event panel to the options panel. Both option labels are filled
    /// from the same scene, via GetText and GetTextOption2. The event then advances with that scene
    /// index.
    /// </summary>
    public void L_ShowEventChoiceOptions(int aOptionSceneIndex)
    {
        NormalEventContainer.SetActive(false);
        OptionsEventContainer.SetActive(true);

        // Restarts the timer that measures how long the options have been shown.
        mChoicesShownTimer = 0;

        // Set labels.
        TransferEventTextToLabel(Events[mEventIndexActive].EventScenes[aOptionSceneIndex].GetText(), EventTextOption1Label);
        TransferEventTextToLabel(Events[mEventIndexActive].EventScenes[aOptionSceneIndex].GetTextOption2(), EventTextOption2Label);

        // The choice arrow is reset after the labels are set and before the event is advanced.
        InitOptionArrow();

        if (GeneralManager.Instance.IsInOnlineMode)
        {
            // In online mode this assumes LocalOnlinePlayer is set, since it is dereferenced
            // without a check.
            GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
        }

        // Advances using the options scene itself, not mEventSceneCounter.
        L_AdvanceStepCurrentEvent(false, aOptionSceneIndex);
    }

    /// <summary>
    /// Same network-or-local routing as ShowEventChoiceOptions, carrying the raw choice index.
    /// </summary>
    void ConfirmEventChoice(int aChoiceSelected)
    {
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_ConfirmEventChoice(Network.player.guid, aChoiceSelected);
        }
        else
        {
            L_ConfirmEventChoice(aChoiceSelected);
        }
    }

    /// <summary>
    /// Index 0 maps to option 1. Any other value, not just 1, maps to option 2.
    /// CheckIfSucceedOption then decides between the success and failure outcome.
    /// </summary>
    public void L_ConfirmEventChoice(int aChoiceSelected)
    {
        // 0 it is left
        if (aChoiceSelected == 0)
        {
            // The success check receives the raw index, 0 here.
            if (CheckIfSucceedOption(aChoiceSelected))
            {
                ManageEventChoiceSelected(EEventChoiceSelected.Option1Success);
            }
            else
            {
                ManageEventChoiceSelected(EEventChoiceSelected.Option1Failure);
            }
        }
        // if its 1 it is right
        else
        {
            // The success check receives the raw index, which may be any non-zero value.
            if (CheckIfSucceedOption(aChoiceSelected))
            {
                ManageEventChoiceSelected(EEventChoiceSelected.Option2Success);
            }
            else
            {
                ManageEventChoiceSelected(EEventChoiceSelected.Option2Failure);
            }
        }

        // Returns to the normal event panel after the outcome has been applied.
        NormalEventContainer.SetActive(true);
        OptionsEventContainer.SetActive(false);

        if (GeneralManager.Instance.IsInOnlineMode)
        {
            // Same online start-point signal as when the options were shown.
            GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
        }

        // Uses mEventSceneCounter, which ManageEventChoiceSelected just set to the outcome scene,
        // so the story continues from the chosen result.
        L_AdvanceStepCurrentEvent(false, mEventSceneCounter);
    }

    /// <summary>
    /// Same network-or-local routing for the end of an event, carrying the index of the event that
    /// ended.
    /// </summary>
    private void OnEventEnd(int aEventEnded)
    {
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_OnEventEnd(Network.player.guid, aEventEnded);
        }
        else
        {
            L_OnEventEnd(aEventEnded);
        }
    }
}
