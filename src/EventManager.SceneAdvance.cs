/*
 * Advances the active event's scene sequence by one step and redraws the event screen for the
 * scene it lands on. A call either reveals the rest of the text still being typed, confirms a
 * pending choice, ends the event, or moves to the next or a requested scene and then sets the
 * backgrounds, NPC sprites, text, focus highlights and speaker sticker for it. The shared state is
 * mEventIndexActive and mEventSceneCounter, which select Events[index].EventScenes[counter],
 * together with mPreviousSceneLayout, which carries the previous scene's layout into the next
 * call. A separate helper shows a stat feedback sprite and restarts its scale and alpha tweens.
 */
using UnityEngine;
using GameElements;
using System;
using System.Linq;
using NGameConstants;
using CosmicUNET;

public partial class EventManager : MonoBehaviour {

    #region ADVANCE SCENE
    /// <summary>
    /// Moves the active event forward one step. With aForceNextScene false, the first call on a
    /// scene that is still typing only completes the text, and a later call advances. With
    /// aForceNextScene true on a shown choice scene, it confirms the selected option.
    /// aNewSceneIndex set to anything other than -1 jumps straight to that scene instead of
    /// stepping by one. A counter of -1 stands for an event that has not started, so the first
    /// advance lands on scene 0. For scenes with no text, the method calls itself again to step
    /// past them.
    /// </summary>
    public void L_AdvanceStepCurrentEvent(bool aForceNextScene, int aNewSceneIndex = -1)
    {
        // A negative counter means no scene has been shown yet, so leftover tween and flag state
        // from an earlier event is cleared before the first scene is drawn.
        if (mEventSceneCounter < 0) {
            ResetAllTweenW();
            ResetAllTweenC();
            ResetAllTweenFlags();
        }

        // Short-circuit order matters here: Events[mEventIndexActive] is read only after the index
        // is known to be in range. A negative scene counter is allowed through, because it is the
        // "not started" value.
        if(mEventIndexActive < 0 || mEventIndexActive >= Events.Length || mEventSceneCounter >= Events[mEventIndexActive].EventScenes.Length)
        {
            // In online mode a bad index or counter is only logged and the call returns, so the
            // event stays open rather than being ended here.
            if (GeneralManager.Instance.IsInOnlineMode)            {
                GeneralManager.Instance.LogToFileOrConsole("COMM WARNING, Event invalid: " + mEventIndexActive + ", " + mEventSceneCounter, false, true);
                return;
            }
            else {
                // Outside online mode the invalid event is logged as an error and closed through
                // OnEventEnd, so play does not stay stuck on a scene that cannot be drawn.
                GeneralManager.Instance.LogToFileOrConsole("ERROR, Event invalid, ending it: " + mEventIndexActive + ", " + mEventSceneCounter, true, false);
                OnEventEnd(mEventIndexActive);
                return;
            }
        }

        // In online mode, the visible container is brought back in line with the current scene's
        // type before advancing. The options view and the normal text view can otherwise disagree
        // with the scene the counter points at.
        if (GeneralManager.Instance.IsInOnlineMode)
        {
            if (mEventIndexActive >= Events.Length) {
                GeneralManager.Instance.LogToFileOrConsole("COMM WARNING, Event invalid: " + mEventIndexActive + ", " + mEventSceneCounter, false, true);
                return;
            }
            // A choice scene whose options panel is hidden gets the options panel shown. Both
            // option texts are loaded into their labels and the selection arrow is reset. The
            // scene's main text fills the first option.
            if (mEventSceneCounter >= 0 && Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene && !OptionsEventContainer.activeInHierarchy)            {
                NormalEventContainer.SetActive(false);
                OptionsEventContainer.SetActive(true);
                TransferEventTextToLabel(Events[mEventIndexActive].EventScenes[mEventSceneCounter].GetText(), EventTextOption1Label);
                TransferEventTextToLabel(Events[mEventIndexActive].EventScenes[mEventSceneCounter].GetTextOption2(), EventTextOption2Label);
                InitOptionArrow();

            }
            else if (mEventSceneCounter >= 0 && !Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene && OptionsEventContainer.activeInHierarchy)            {
                // A plain scene shown while the options panel is up is switched back to the normal
                // container and its text label.
                NormalEventContainer.SetActive(true);
                OptionsEventContainer.SetActive(false);
                TransferEventTextToLabel(Events[mEventIndexActive].EventScenes[mEventSceneCounter].GetText(), EventTextLabel);
            }
        }

        // All five conditions must hold for this call to only complete the typewriter: not forced,
        // text still typing, no target scene, an event already started, and not a choice scene.
        // For example, pressing once during typing shows the full line, and pressing again moves
        // on.
        if (!aForceNextScene && !mEventTypewriterText.IsTextFinished() && aNewSceneIndex == -1 && mEventSceneCounter >= 0 && !Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene)
        {
            // Completes the typing of the current line and returns without changing the scene
            // counter.
            mEventTypewriterText.Finish();
        }
        else {           
            // Leaving a final scene ends the event. With aNewSceneIndex of -1 and a counter of 0
            // or more, the two values can never be equal, so a plain advance from a final scene
            // always ends the event. A jump to the scene's own index skips this check.
            if (mEventSceneCounter >= 0 && mEventSceneCounter != aNewSceneIndex && Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsFinalScene)
            {
                OnEventEnd(mEventIndexActive);
                AudioController.Play("Event_AdvanceText");
                return;
            }

            // On a choice scene the counter is not stepped here. The choice decides where the
            // event goes next.
            if (mEventSceneCounter >= 0 && Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene)
            {
                // Only a forced advance with the options panel already visible confirms
                // mSelectedEventOption. Any other call on a choice scene falls through and redraws
                // the same scene.
                if(aForceNextScene && OptionsEventContainer.activeInHierarchy)
                {
                    ConfirmEventChoice(mSelectedEventOption);
                    return;
                }
            }
            else
            {
                // An explicit target replaces the counter outright. Its bounds are only checked
                // against the upper end, further down.
                if (aNewSceneIndex != -1)
                {
                    mEventSceneCounter = aNewSceneIndex;
                }
                else
                {
                    // Stepping from -1 gives 0, which starts the event at its first scene.
                    mEventSceneCounter++;
                }

                // The advance sound plays only when the counter actually moved. Choice scenes that
                // fall through stay silent.
                AudioController.Play("Event_AdvanceText");
            }

            // Running past the last scene ends the event even if no scene was marked final. For
            // example, with 5 scenes, a counter of 4 steps to 5, and 5 >= 5 closes the event.
            if (mEventSceneCounter >= Events[mEventIndexActive].EventScenes.Length)
            {
                OnEventEnd(mEventIndexActive);
                return;
            }

            // Special events may start a title music cue when a certain kind of scene begins,
            // worked out from the event name and the background image names.
            if (Events[mEventIndexActive].EventType == EEventType.Special)
            {
                bool startTitleTrack = false;
                // Names are lowercased so the substring tests below ignore case.
                string sEventName = Events[mEventIndexActive].EventName.ToLower();

                // The cue can fire only on a scene whose background is not the named bright
                // background.
                if (sEventName.Contains("secretending") &&
                    Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_BG.name != "generic_bg_bright")
                {
                    // The cue starts either on the event's first scene or on the first scene right
                    // after one with the bright background. For example, backgrounds bright,
                    // bright, X, X fire the cue only at index 2.
                    if (mEventSceneCounter == 0 || // start "secret ending" scene
                        (mEventSceneCounter > 0 &&
                        Events[mEventIndexActive].EventScenes[mEventSceneCounter - 1].Illustration_BG.name == "generic_bg_bright"))
                    {
                        startTitleTrack = true; // runs "showing scene narrators title card" track
                    }
                }
                // The cue is picked by substring match in the written order, and the first match
                // wins. An event name that matches none of these plays nothing.
                if (startTitleTrack) {
                    if (sEventName.Contains("secretending_damien_fight")){
                        AudioController.Play("SECRETENDING_DAMIEN_FIGHT");
                    }
                    else if (sEventName.Contains("secretending_damien_hairstylist")){
                        AudioController.Play("SECRETENDING_DAMIEN_HAIR");
                    }
                    else if (sEventName.Contains("secretending_vera_cultring")){
                        AudioController.Play("SECRETENDING_ITEM_RING");
                    }
                    else if (sEventName.Contains("secretending_liam_promking")){
                        AudioController.Play("SECRETENDING_LIAM_PROMKING");
                    }
                    else if (sEventName.Contains("secretending_liam_yaoiartist")){
                        AudioController.Play("SECRETENDING_LIAM_YAOI");
                    }
                    else if (sEventName.Contains("secretending_miranda_promqueen")){
                        AudioController.Play("SECRETENDING_MIRANDA_THRONE");
                    }
                    else if (sEventName.Contains("secretending_miranda_secretagenda")){
                        AudioController.Play("SECRETENDING_MIRANDA_VENDETTA");
                    }
                    else if (sEventName.Contains("secretending_polly_bestparty")){
                        AudioController.Play("SECRETENDING_POLLY_PARTY");
                    }
                    else if (sEventName.Contains("secretending_polly_reverseromanianwilkinson")){
                        AudioController.Play("SECRETENDING_POLLY_WILKINSON");
                    }
                    else if (sEventName.Contains("secretending_scott_cocaine")){
                        AudioController.Play("SECRETENDING_SCOTT_COKE");
                    }
                    else if (sEventName.Contains("secretending_scott_furryking")){
                        AudioController.Play("SECRETENDING_SCOTT_FURRYKING");
                    }
                    else if (sEventName.Contains("secretending_vera_bloodritual")){
                        AudioController.Play("SECRETENDING_VERA_BLOOD");
                    }
                    else if (sEventName.Contains("secretending_vera_crimequeen")){
                        AudioController.Play("SECRETENDING_VERA_CRIME");
                    }
                }
            }

            // A scene's own sound effect plays only when SfxId holds a non-empty id.
            if (Events[mEventIndexActive].EventScenes[mEventSceneCounter].SfxId != null && Events[mEventIndexActive].EventScenes[mEventSceneCounter].SfxId != string.Empty)
            {
                AudioController.Play(Events[mEventIndexActive].EventScenes[mEventSceneCounter].SfxId);
            }
            // Love-choice events show the love feedback effect for mLastLoveNpc when the last
            // scene, or a scene marked final, is reached.
            if (Events[mEventIndexActive].EventType == EEventType.LoveChoice && mLastLoveNpc != string.Empty)
            {
                // This is true on the array's last index or on a final scene. For example, with 3
                // scenes, a counter of 2 gives 2 + 1 >= 3, so the effect fires even if scene 2 is
                // not marked final.
                if (mEventSceneCounter + 1 >= Events[mEventIndexActive].EventScenes.Length || Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsFinalScene)
                {
                    ActivateLoveFeedbackFx(mLastLoveNpc, true);
                }
            }

            // gigantoTween is set when the event type is not the enum's default value and either
            // the previous or the new scene uses an NPC layout. Going from None to Duo sets it,
            // going from None to None does not, and an event of the default type never sets it.
            bool gigantoTween = false;
            if (Events[mEventIndexActive].EventType != default(EEventType) && (mPreviousSceneLayout != EEventLayoutType.None || Events[mEventIndexActive].EventScenes[mEventSceneCounter].SceneLayout != EEventLayoutType.None))
            {
                gigantoTween = true;
            }
            // The background, foreground and player images are replaced directly from the new
            // scene's data.
            UISprite_BG.sprite2D = Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_BG;
            UISprite_FG.sprite2D = Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_FG;
            UISprite_Player.sprite2D = Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_Player;
            // NPC sprites for the new scene are set up before the focus pass below, which only
            // dims or highlights the slots.
            SetAllNPCSpritesToCurrentScene(gigantoTween);
            // The fade-in for NPC sprites runs only when an NPC event opens at scene 0.
            if (mEventSceneCounter == 0 && IsCurrentEvent_NPCEvent())
            {
                // Stopping the coroutine by name first restarts the fade-in instead of running a
                // second copy beside the first.
                StopCoroutine("CoFadeInNpcSprite");
                StartCoroutine("CoFadeInNpcSprite");
            }
            // Plain scenes show the normal container, load their text and restart the typewriter
            // from the start. That typing state is what the "finish typing" check uses on the next
            // call.
            if (!Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene)
            {
                NormalEventContainer.SetActive(true);
                OptionsEventContainer.SetActive(false);
                TransferEventTextToLabel(Events[mEventIndexActive].EventScenes[mEventSceneCounter].GetText(), EventTextLabel);
                mEventTypewriterText.OverrideCurrentAndResetToBeginningAndPlay();
            }
            else if (!OptionsEventContainer.activeInHierarchy)
            {
                // The first arrival on a choice scene shows the choices and returns early. Focus,
                // sticker and mPreviousSceneLayout are then left as they were until a later call
                // redraws this scene.
                ShowEventChoiceOptions(mEventSceneCounter);
                return;
            }
            // A scene with empty text is passed over at once by calling this method again, not
            // forced and with no target.
            if (Events[mEventIndexActive].EventScenes[mEventSceneCounter].GetText() == string.Empty)
            {
                // The return skips the mPreviousSceneLayout update, so the next drawn scene
                // compares its layout against the scene before the empty one. Each empty scene in
                // a row adds one nested call.
                L_AdvanceStepCurrentEvent(false);
                return;
            }
            // Highlights the speaking NPC slot and dims the rest according to the scene layout.
            // Layouts without a case here, such as None, leave the focus untouched.
            switch (Events[mEventIndexActive].EventScenes[mEventSceneCounter].SceneLayout)
            {
                // Solo has one slot. It is highlighted when the speaker counts as an NPC or when
                // the scene is a choice.
                case EEventLayoutType.Solo:
                    if (IsSpeakerNPC(Events[mEventIndexActive].EventScenes[mEventSceneCounter].WhoSpeaksNPC) || Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene)
                    {
                        CheckFocusNPCSprite(true, UISprite_NPC_Solo_1);
                    }
                    else
                    {
                        CheckFocusNPCSprite(false, UISprite_NPC_Solo_1);
                    }
                    break;
                // In each multi-slot layout below, a choice scene highlights every slot at once,
                // so all characters stay lit while the player picks.
                case EEventLayoutType.Duo:
                    if (Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene)
                    {
                        CheckFocusNPCSprite(true, UISprite_NPC_Duo_1);
                        CheckFocusNPCSprite(true, UISprite_NPC_Duo_2);
                    }
                    else
                    {
                        // WhoSpeaksSprite must match a slot name exactly, including case. The
                        // matched slot is highlighted and every other slot is dimmed.
                        switch (Events[mEventIndexActive].EventScenes[mEventSceneCounter].WhoSpeaksSprite)
                        {
                            case "Duo_1":
                                CheckFocusNPCSprite(true, UISprite_NPC_Duo_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Duo_2);
                                break;
                            case "Duo_2":
                                CheckFocusNPCSprite(false, UISprite_NPC_Duo_1);
                                CheckFocusNPCSprite(true, UISprite_NPC_Duo_2);
                                break;
                            // A speaker name that fits no slot, such as a narrator line, dims
                            // every slot in the layout.
                            default:
                                CheckFocusNPCSprite(false, UISprite_NPC_Duo_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Duo_2);
                                break;
                        }
                    }
                    break;
                // Trio follows the same pattern with three slots.
                case EEventLayoutType.Trio:
                    if (Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene)
                    {
                        CheckFocusNPCSprite(true, UISprite_NPC_Trio_1);
                        CheckFocusNPCSprite(true, UISprite_NPC_Trio_2);
                        CheckFocusNPCSprite(true, UISprite_NPC_Trio_3);
                    }
                    else
                    {
                        switch (Events[mEventIndexActive].EventScenes[mEventSceneCounter].WhoSpeaksSprite)
                        {
                            case "Trio_1":
                                CheckFocusNPCSprite(true, UISprite_NPC_Trio_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Trio_2);
                                CheckFocusNPCSprite(false, UISprite_NPC_Trio_3);
                                break;
                            case "Trio_2":
                                CheckFocusNPCSprite(false, UISprite_NPC_Trio_1);
                                CheckFocusNPCSprite(true, UISprite_NPC_Trio_2);
                                CheckFocusNPCSprite(false, UISprite_NPC_Trio_3);
                                break;
                            case "Trio_3":
                                CheckFocusNPCSprite(false, UISprite_NPC_Trio_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Trio_2);
                                CheckFocusNPCSprite(true, UISprite_NPC_Trio_3);
                                break;
                            default:
                                CheckFocusNPCSprite(false, UISprite_NPC_Trio_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Trio_2);
                                CheckFocusNPCSprite(false, UISprite_NPC_Trio_3);
                                break;
                        }
                    }
                    break;
                // Quartet follows the same pattern with four slots.
                case EEventLayoutType.Quartet:
                    if (Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene)
                    {
                        CheckFocusNPCSprite(true, UISprite_NPC_Quartet_1);
                        CheckFocusNPCSprite(true, UISprite_NPC_Quartet_2);
                        CheckFocusNPCSprite(true, UISprite_NPC_Quartet_3);
                        CheckFocusNPCSprite(true, UISprite_NPC_Quartet_4);
                    }
                    else
                    {
                        switch (Events[mEventIndexActive].EventScenes[mEventSceneCounter].WhoSpeaksSprite)
                        {
                            case "Quartet_1":
                                CheckFocusNPCSprite(true, UISprite_NPC_Quartet_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Quartet_2);
                                CheckFocusNPCSprite(false, UISprite_NPC_Quartet_3);
                                CheckFocusNPCSprite(false, UISprite_NPC_Quartet_4);
                                break;
                            case "Quartet_2":
                                CheckFocusNPCSprite(false, UISprite_NPC_Quartet_1);
                                CheckFocusNPCSprite(true, UISprite_NPC_Quartet_2);
                                CheckFocusNPCSprite(false, UISprite_NPC_Quartet_3);
                                CheckFocusNPCSprite(false, UISprite_NPC_Quartet_4);
                                break;
                            case "Quartet_3":
                                CheckFocusNPCSprite(false, UISprite_NPC_Quartet_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Quartet_2);
                                CheckFocusNPCSprite(true, UISprite_NPC_Quartet_3);
                                CheckFocusNPCSprite(false, UISprite_NPC_Quartet_4);
                                break;
                            case "Quartet_4":
                                CheckFocusNPCSprite(false, UISprite_NPC_Quartet_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Quartet_2);
                                CheckFocusNPCSprite(false, UISprite_NPC_Quartet_3);
                                CheckFocusNPCSprite(true, UISprite_NPC_Quartet_4);
                                break;
                            default:
                                CheckFocusNPCSprite(false, UISprite_NPC_Quartet_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Quartet_2);
                                CheckFocusNPCSprite(false, UISprite_NPC_Quartet_3);
                                CheckFocusNPCSprite(false, UISprite_NPC_Quartet_4);
                                break;
                        }
                    }
                    break;
                // The team layouts name slots by team and position. Team1to2 has one slot on team
                // 1 and two on team 2.
                case EEventLayoutType.Team1to2:
                    if (Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene)
                    {
                        CheckFocusNPCSprite(true, UISprite_NPC_Team1to2_T1_1);
                        CheckFocusNPCSprite(true, UISprite_NPC_Team1to2_T2_1);
                        CheckFocusNPCSprite(true, UISprite_NPC_Team1to2_T2_2);
                    }
                    else
                    {
                        switch (Events[mEventIndexActive].EventScenes[mEventSceneCounter].WhoSpeaksSprite)
                        {
                            case "Team1to2_T1_1":
                                CheckFocusNPCSprite(true, UISprite_NPC_Team1to2_T1_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team1to2_T2_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team1to2_T2_2);
                                break;
                            case "Team1to2_T2_1":
                                CheckFocusNPCSprite(false, UISprite_NPC_Team1to2_T1_1);
                                CheckFocusNPCSprite(true, UISprite_NPC_Team1to2_T2_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team1to2_T2_2);
                                break;
                            case "Team1to2_T2_2":
                                CheckFocusNPCSprite(false, UISprite_NPC_Team1to2_T1_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team1to2_T2_1);
                                CheckFocusNPCSprite(true, UISprite_NPC_Team1to2_T2_2);
                                break;
                            default:
                                CheckFocusNPCSprite(false, UISprite_NPC_Team1to2_T1_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team1to2_T2_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team1to2_T2_2);
                                break;
                        }
                    }
                    break;
                // Team2to1 has two slots on team 1 and one on team 2.
                case EEventLayoutType.Team2to1:
                    if (Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene)
                    {
                        CheckFocusNPCSprite(true, UISprite_NPC_Team2to1_T1_1);
                        CheckFocusNPCSprite(true, UISprite_NPC_Team2to1_T1_2);
                        CheckFocusNPCSprite(true, UISprite_NPC_Team2to1_T2_1);
                    }
                    else
                    {
                        switch (Events[mEventIndexActive].EventScenes[mEventSceneCounter].WhoSpeaksSprite)
                        {
                            case "Team2to1_T1_1":
                                CheckFocusNPCSprite(true, UISprite_NPC_Team2to1_T1_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team2to1_T1_2);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team2to1_T2_1);
                                break;
                            case "Team2to1_T1_2":
                                CheckFocusNPCSprite(false, UISprite_NPC_Team2to1_T1_1);
                                CheckFocusNPCSprite(true, UISprite_NPC_Team2to1_T1_2);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team2to1_T2_1);
                                break;
                            case "Team2to1_T2_1":
                                CheckFocusNPCSprite(false, UISprite_NPC_Team2to1_T1_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team2to1_T1_2);
                                CheckFocusNPCSprite(true, UISprite_NPC_Team2to1_T2_1);
                                break;
                            default:
                                CheckFocusNPCSprite(false, UISprite_NPC_Team2to1_T1_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team2to1_T1_2);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team2to1_T2_1);
                                break;
                        }
                    }
                    break;
                // Team2to2 has two slots on each team.
                case EEventLayoutType.Team2to2:
                    if (Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene)
                    {
                        CheckFocusNPCSprite(true, UISprite_NPC_Team2to2_T1_1);
                        CheckFocusNPCSprite(true, UISprite_NPC_Team2to2_T1_2);
                        CheckFocusNPCSprite(true, UISprite_NPC_Team2to2_T2_1);
                        CheckFocusNPCSprite(true, UISprite_NPC_Team2to2_T2_2);
                    }
                    else
                    {
                        switch (Events[mEventIndexActive].EventScenes[mEventSceneCounter].WhoSpeaksSprite)
                        {
                            case "Team2to2_T1_1":
                                CheckFocusNPCSprite(true, UISprite_NPC_Team2to2_T1_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team2to2_T1_2);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team2to2_T2_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team2to2_T2_2);
                                break;
                            case "Team2to2_T1_2":
                                CheckFocusNPCSprite(false, UISprite_NPC_Team2to2_T1_1);
                                CheckFocusNPCSprite(true, UISprite_NPC_Team2to2_T1_2);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team2to2_T2_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team2to2_T2_2);
                                break;
                            case "Team2to2_T2_1":
                                CheckFocusNPCSprite(false, UISprite_NPC_Team2to2_T1_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team2to2_T1_2);
                                CheckFocusNPCSprite(true, UISprite_NPC_Team2to2_T2_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team2to2_T2_2);
                                break;
                            case "Team2to2_T2_2":
                                CheckFocusNPCSprite(false, UISprite_NPC_Team2to2_T1_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team2to2_T1_2);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team2to2_T2_1);
                                CheckFocusNPCSprite(true, UISprite_NPC_Team2to2_T2_2);
                                break;
                            default:
                                CheckFocusNPCSprite(false, UISprite_NPC_Team2to2_T1_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team2to2_T1_2);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team2to2_T2_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team2to2_T2_2);
                                break;
                        }
                    }
                    break;
                // Team1to3 has one slot on team 1 and three on team 2.
                case EEventLayoutType.Team1to3:
                    if (Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene)
                    {
                        CheckFocusNPCSprite(true, UISprite_NPC_Team1to3_T1_1);
                        CheckFocusNPCSprite(true, UISprite_NPC_Team1to3_T2_1);
                        CheckFocusNPCSprite(true, UISprite_NPC_Team1to3_T2_2);
                        CheckFocusNPCSprite(true, UISprite_NPC_Team1to3_T2_3);
                    }
                    else
                    {
                        switch (Events[mEventIndexActive].EventScenes[mEventSceneCounter].WhoSpeaksSprite)
                        {
                            case "Team1to3_T1_1":
                                CheckFocusNPCSprite(true, UISprite_NPC_Team1to3_T1_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team1to3_T2_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team1to3_T2_2);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team1to3_T2_3);
                                break;
                            case "Team1to3_T2_1":
                                CheckFocusNPCSprite(false, UISprite_NPC_Team1to3_T1_1);
                                CheckFocusNPCSprite(true, UISprite_NPC_Team1to3_T2_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team1to3_T2_2);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team1to3_T2_3);
                                break;
                            case "Team1to3_T2_2":
                                CheckFocusNPCSprite(false, UISprite_NPC_Team1to3_T1_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team1to3_T2_1);
                                CheckFocusNPCSprite(true, UISprite_NPC_Team1to3_T2_2);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team1to3_T2_3);
                                break;
                            case "Team1to3_T2_3":
                                CheckFocusNPCSprite(false, UISprite_NPC_Team1to3_T1_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team1to3_T2_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team1to3_T2_2);
                                CheckFocusNPCSprite(true, UISprite_NPC_Team1to3_T2_3);
                                break;
                            default:
                                CheckFocusNPCSprite(false, UISprite_NPC_Team1to3_T1_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team1to3_T2_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team1to3_T2_2);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team1to3_T2_3);
                                break;
                        }
                    }
                    break;
                // Team3to1 has three slots on team 1 and one on team 2.
                case EEventLayoutType.Team3to1:
                    if (Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene)
                    {
                        CheckFocusNPCSprite(true, UISprite_NPC_Team3to1_T1_1);
                        CheckFocusNPCSprite(true, UISprite_NPC_Team3to1_T1_2);
                        CheckFocusNPCSprite(true, UISprite_NPC_Team3to1_T1_3);
                        CheckFocusNPCSprite(true, UISprite_NPC_Team3to1_T2_1);
                    }
                    else
                    {
                        switch (Events[mEventIndexActive].EventScenes[mEventSceneCounter].WhoSpeaksSprite)
                        {
                            case "Team3to1_T1_1":
                                CheckFocusNPCSprite(true, UISprite_NPC_Team3to1_T1_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team3to1_T1_2);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team3to1_T1_3);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team3to1_T2_1);
                                break;
                            case "Team3to1_T1_2":
                                CheckFocusNPCSprite(false, UISprite_NPC_Team3to1_T1_1);
                                CheckFocusNPCSprite(true, UISprite_NPC_Team3to1_T1_2);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team3to1_T1_3);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team3to1_T2_1);
                                break;
                            case "Team3to1_T1_3":
                                CheckFocusNPCSprite(false, UISprite_NPC_Team3to1_T1_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team3to1_T1_2);
                                CheckFocusNPCSprite(true, UISprite_NPC_Team3to1_T1_3);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team3to1_T2_1);
                                break;
                            case "Team3to1_T2_1":
                                CheckFocusNPCSprite(false, UISprite_NPC_Team3to1_T1_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team3to1_T1_2);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team3to1_T1_3);
                                CheckFocusNPCSprite(true, UISprite_NPC_Team3to1_T2_1);
                                break;
                            default:
                                CheckFocusNPCSprite(false, UISprite_NPC_Team3to1_T1_1);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team3to1_T1_2);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team3to1_T1_3);
                                CheckFocusNPCSprite(false, UISprite_NPC_Team3to1_T2_1);
                                break;
                        }
                    }
                    break;
            }
            // The sticker is cleared first, so choice scenes and unknown speaker names end up with
            // no sticker rather than the previous speaker's.
            WhoSpeaksSticker.sprite2D = null;
            if (!Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsOptionScene)
            {
                // The speaker is matched by exact uppercase name. Any name not listed leaves the
                // sticker empty.
                switch (Events[mEventIndexActive].EventScenes[mEventSceneCounter].WhoSpeaksNPC)
                {
                    case "NARRATOR":
                        WhoSpeaksSticker.sprite2D = SpriteSticker_Narrator;
                        break;
                    case "POLLY":
                        WhoSpeaksSticker.sprite2D = SpriteSticker_Polly;
                        break;
                    case "VERA":
                        WhoSpeaksSticker.sprite2D = SpriteSticker_Vera;
                        break;
                    case "LIAM":
                        WhoSpeaksSticker.sprite2D = SpriteSticker_Liam;
                        break;
                    case "DAMIEN":
                        WhoSpeaksSticker.sprite2D = SpriteSticker_Damien;
                        break;
                    case "SCOTT":
                        WhoSpeaksSticker.sprite2D = SpriteSticker_Scott;
                        break;
                    case "MIRANDA":
                        WhoSpeaksSticker.sprite2D = SpriteSticker_Miranda;
                        break;
                    case "SHOPKEEPER":
                        WhoSpeaksSticker.sprite2D = SpriteSticker_Shopkeeper;
                        break;
                    case "COACH":
                        WhoSpeaksSticker.sprite2D = SpriteSticker_Coach;
                        break;
                    case "COVEN":
                        WhoSpeaksSticker.sprite2D = SpriteSticker_Coven;
                        // This flag is only ever set to true in this method. It stays set for the
                        // rest of the event and is never cleared here.
                        mLastEventHadCoven = true;
                        break;
                    case "HUNTER":
                        WhoSpeaksSticker.sprite2D = SpriteSticker_Hunter;
                        break;
                    case "PRINCE":
                        WhoSpeaksSticker.sprite2D = SpriteSticker_Prince;
                        break;
                    case "WOLFPACK":
                        WhoSpeaksSticker.sprite2D = SpriteSticker_WolfPack;
                        break;
                    case "BLOBERT":
                        WhoSpeaksSticker.sprite2D = SpriteSticker_Blobert;
                        break;
                    case "CALCULESTER":
                        WhoSpeaksSticker.sprite2D = SpriteSticker_Calculester;
                        break;
                    case "FAITH":
                        WhoSpeaksSticker.sprite2D = SpriteSticker_Faith;
                        break;
                    case "HOPE":
                        WhoSpeaksSticker.sprite2D = SpriteSticker_Hope;
                        break;
                    case "JOY":
                        WhoSpeaksSticker.sprite2D = SpriteSticker_Coven;
                        break;
                }
            }
            // The layout is saved so the next call can tell whether the NPC layout changed when it
            // decides gigantoTween. Paths that return early above skip this update.
            mPreviousSceneLayout = Events[mEventIndexActive].EventScenes[mEventSceneCounter].SceneLayout;
        }
    }
    #endregion

    #region STAT FEEDBACK
    /// <summary>
    /// Shows the feedback icon for a stat check: the stat picks the icon family, and aSuccess picks
    /// its good or bad version. The heart icons are hidden first so only the stat icon plays.
    /// </summary>
    private void ActivateStatFeedbackFx(EStat aStat, bool aSuccess)
    {
        StatFeedbackHeart.enabled = false;
        StatFeedbackHeartBreak.enabled = false;
        // A stat value with no case here leaves StatFeedbackSprite showing whatever sprite it had
        // from the previous call.
        switch (aStat)
        {
            case EStat.Smarts:
                if (aSuccess)
                {
                    StatFeedbackSprite.sprite2D = SpriteStatFeedback_Smarts_Good;
                }
                else
                {
                    StatFeedbackSprite.sprite2D = SpriteStatFeedback_Smarts_Bad;
                }
                break;
            case EStat.Boldness:
                if (aSuccess)
                {
                    StatFeedbackSprite.sprite2D = SpriteStatFeedback_Boldness_Good;
                }
                else
                {
                    StatFeedbackSprite.sprite2D = SpriteStatFeedback_Boldness_Bad;
                }
                break;
            case EStat.Creativity:
                if (aSuccess)
                {
                    StatFeedbackSprite.sprite2D = SpriteStatFeedback_Creativity_Good;
                }
                else
                {
                    StatFeedbackSprite.sprite2D = SpriteStatFeedback_Creativity_Bad;
                }
                break;
            case EStat.Charm:
                if (aSuccess)
                {
                    StatFeedbackSprite.sprite2D = SpriteStatFeedback_Charm_Good;
                }
                else
                {
                    StatFeedbackSprite.sprite2D = SpriteStatFeedback_Charm_Bad;
                }
                break;
            case EStat.Fun:
                if (aSuccess)
                {
                    StatFeedbackSprite.sprite2D = SpriteStatFeedback_Fun_Good;
                }
                else
                {
                    StatFeedbackSprite.sprite2D = SpriteStatFeedback_Fun_Bad;
                }
                break;
            case EStat.Money:
                if (aSuccess)
                {
                    StatFeedbackSprite.sprite2D = SpriteStatFeedback_Money_Good;
                }
                else
                {
                    StatFeedbackSprite.sprite2D = SpriteStatFeedback_Money_Bad;
                }
                break;
        }
        // Size and position are copied from StatFeedbackReference every time, which puts the icon
        // back in place if the last tween moved or scaled it.
        StatFeedbackSprite.width = StatFeedbackReference.width;
        StatFeedbackSprite.height = StatFeedbackReference.height;
        StatFeedbackSprite.transform.position = StatFeedbackReference.transform.position;
        // Turning the object off and then on again resets its enabled state, so the feedback
        // starts again even if it was still visible from the previous call.
        StatFeedbackSprite.gameObject.SetActive(false);
        StatFeedbackSprite.gameObject.SetActive(true);
        // Both tweens are reset before playing forward, so each call starts the scale and fade
        // from their first frame.
        StatFeedbackSprite.GetComponent<TweenScale>().ResetAndPlayForward();
        StatFeedbackSprite.GetComponent<TweenAlpha>().ResetAndPlayForward();
    }
    #endregion

}
