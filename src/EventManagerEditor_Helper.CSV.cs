/*
 * Parses one event script, read by InitParsing and split by ConstructTextMatrix into rows of
 * columns, into EventManager.Events, writing one CEventFlow for each row whose first column
 * contains ">>>". A first pass collects the event names the file declares and deletes stale events
 * before anything is written. The main pass is a single loop with running state. Property rows,
 * whose first column contains ">", set event data or state that later rows use: layout, outfits,
 * backgrounds and the current option path. Other rows fill EventScenes[lIndexScene], and speaker
 * and second-choice rows advance to the next scene. Each event is finished by
 * CloseCurrentWrittenEvent at the next ">>>" row or at the end, and errors clear result while
 * parsing carries on.
 */
using System;
using System.Collections.Generic;
using NGameConstants;
using UnityEditor;
using UnityEngine;

public partial class EventManagerEditor_Helper : MonoBehaviour
{
    /// <summary>
    /// Returns true only when InitParsing succeeds and no check along the way cleared result.
    /// aVerboseOnConclusion controls the final summary log and is also passed to
    /// CloseCurrentWrittenEvent. Events is changed in place as parsing goes, so a false return can
    /// still leave events written, replaced or deleted.
    /// </summary>
    private bool BuildEvents(EventManager aEventManager, string aFileName, bool aVerboseOnConclusion)
    {
        // Starts true and is only ever cleared. After the InitParsing check, no failure returns
        // early: each check sets this to false and continues, so the remaining rows are still
        // validated in the same run.
        bool result = true;

        //read file
        string lContent;
        // Failing here returns before the cleanup and main passes, so aEventManager has not been
        // touched yet.
        if (!InitParsing(out lContent, aFileName))
        {
            Debug.LogError("Error initialising.");
            return false;
        }
        // Column 0 holds the command or speaker, and column 1 the event name, the command value,
        // or the stat on choice rows. Column 2 holds the text, and columns 3 and 4 hold optional
        // further text for SetTextByLanguage. Columns 0 and 1 are read for every row and column 2
        // for every scene row, with no length check.
        string[][] lMatrix = ConstructTextMatrix(lContent);

        // First pass: gathers the names declared on ">>>" rows so events that this file no longer
        // declares can be pruned before anything is written.
        List<string> lExistingEventNames = new List<string>();
        for (int i = 0; i < lMatrix.Length; i++)
        {
            string[] lLine = lMatrix[i];
            // Spaces are stripped in place on the shared row arrays. The main loop strips them
            // again, but the scene-count lookahead reads rows ahead of the main loop and relies on
            // this pass having already removed their spaces.
            lLine[0] = lLine[0].Replace(" ", string.Empty);
            lLine[1] = lLine[1].Replace(" ", string.Empty);

            if (lLine[0].Contains(">>>"))
            {
                // A repeated name is logged and kept only once in the list. This log does not
                // clear result.
                if (!lExistingEventNames.Contains(lLine[1]))
                    lExistingEventNames.Add(lLine[1]);
                else
                    Debug.LogError("ERROR! Several events with same name: "+ lLine[1]);
            }
        }

        // Repeats full scans until one scan deletes nothing. Events whose type is None are never
        // removed. Any other event survives only if its name has six characters or fewer, or if
        // its name from the seventh character on (Substring(6)) equals a collected name. Each
        // deletion breaks out and restarts from index 0, so the scan never continues with an index
        // taken before DeleteEvent changed Events.
        bool cleanup_finished = false;
        while (!cleanup_finished)
        {
            cleanup_finished = true;
            for (int i = 0; i < aEventManager.Events.Length; i++)
            {
                if (aEventManager.Events[i].EventType == NGameConstants.EEventType.None)
                    continue;

                bool lList = false;
                for (int j = 0; j < lExistingEventNames.Count; j++)
                {
                    // Edge case: when the file has no ">>>" rows, this inner loop never runs,
                    // lList stays false, and every event whose type is not None is deleted, short
                    // names included. Example: with collected name "ABC", an event named
                    // "XXXXXXABC" is kept because its text from index 6 is "ABC", while
                    // "XXXXXXABD" is deleted.
                    if (aEventManager.Events[i].EventName.Length <= 6 ||
                        aEventManager.Events[i].EventName.Substring(6) == lExistingEventNames[j])
                    {
                        lList = true;
                        break;
                    }
                }
                if (!lList)
                {
                    cleanup_finished = false;
                    DeleteEvent(aEventManager, i);
                    break;
                }
            }
        }

        //running variables
        string lLocation = string.Empty;
        // Per-event running state, reset at every ">>>" row. lLocation above holds the current
        // event's name, not a place. This one holds the uppercased value of the last >LOCATION
        // row: empty means none was given, and "ANY" skips the location lookup for scenes.
        string lForcedBackground = string.Empty;
        // Set by >BACKGROUND_FORCED. While it is non-empty it takes priority over every other
        // background source for the following scene rows; NONE or NORMAL clears it.
        string lForcedBackjackEvent = string.Empty;
        // Layout in force and up to four speaker names. Scene rows copy lLayout into SceneLayout,
        // and non-narrator speakers must match one of the four slots. Unused slots hold empty
        // strings after a LAYOUT row.
        EEventLayoutType lLayout = EEventLayoutType.None;
        string[] lLayoutCharacters = new string[4];
        // Snapshot of the layout set before any option path begins. Each OPTIONx marker restores
        // it, so every path starts from the pre-branch layout rather than from whatever the
        // previous path left.
        EEventLayoutType lLayout_Default = EEventLayoutType.None;
        string[] lLayoutCharacters_Default = new string[4];
        // Set by >SECRETENDING_PICTURE. It makes secret-ending scenes load the picture named after
        // the event instead of the generic background.
        bool lCloseable = false;
        // Value of a pending >VOICE_SFX row; null or empty means none. The next scene row takes it
        // as its SfxId and resets it to null, so each VOICE_SFX applies to one row only.
        string lReadingFlowPath = null;
        // -1 means no CHOICE_OPTION row has been seen in the current event. Otherwise it is the
        // scene index that holds the choice, and the path markers and the order check both use it.
        mOptionSceneIndex = -1;
        // Scene slot that the next scene row writes into. Only speaker rows and CHOICE_OPTION2
        // rows advance it.
        int lIndexScene = 0;
        // Slot in Events of the event being written. It starts one past the end, so a name not yet
        // present is appended there. It is moved to an existing slot when an event with that name
        // already exists.
        int lWrittenEventsOffset = aEventManager.Events.Length;
        // Entries are whole uppercased >OUTFIT values such as "A:COAT". The list is edited in
        // place, so the default and the restore at each path marker work with copies.
        List<string> lForcedOutfits = new List<string>();
        List<string> lForcedOutfits_Default = new List<string>();
        // NPCs placed in a layout or heard speaking in this event, without repeats. The list is
        // handed to CloseCurrentWrittenEvent.
        List<string> lSpeakersInformation = new List<string>();
        // NPCs named by >LOVE rows across all paths of the event. Together with lCameoNPCs_Flows
        // it stops a name from being both a love target and a cameo, whichever row comes first.
        List<string> lSpeakers_Flows = new List<string>();
        List<string> lCameoNPCs_Flows = new List<string>();
        // Option path being read: empty before the first OPTIONx marker, otherwise
        // OPTION1_SUCCESS, OPTION1_FAILURE, OPTION2_SUCCESS or OPTION2_FAILURE. LOVE, CONTINUITY
        // and the RULE commands use it to pick where to write, and LAYOUT and OUTFIT use it to
        // decide whether to update the defaults.
        string lReadingFlow = string.Empty;
        // Each of these flags lets TOPIC_TAGS and ARGUMENT_TAGS appear at most once per event.
        bool lFlag_TopicsPresent = false;
        bool lFlag_ArgumentsPresent = false;

        //MAIN PROCESSING LOOP
        for (int i = 0; i < lMatrix.Length; i++)
        {
            string[] lLine = lMatrix[i];
            lLine[0] = lLine[0].Replace(" ", string.Empty);

            lLine[1] = lLine[1].Replace(" ", string.Empty);

            // A row with an empty first column neither writes a scene nor advances lIndexScene.
            // The scene-count lookahead skips such rows as well, so the count and the writes stay
            // in step.
            if (lLine[0] == string.Empty)
            {
                continue;
            }

            // Set only by rows that fill a whole scene, which are speaker rows and CHOICE_OPTION2.
            // When it is set, the bottom of the loop stamps forced outfits on the scene and moves
            // to the next one.
            bool lYieldHasBeenCalled = false;

            // Only the current row's column 0 is uppercased, so commands and speaker names match
            // in any case. Later rows seen by the lookahead below still keep their original case.
            lLine[0] = lLine[0].ToUpper();

            #region NEW EVENT / NEW SCENE

            // A ">>>" row starts a new event named by column 1. The order matters: the previous
            // event is closed first, then the slot for the new one is chosen, its scenes are
            // allocated from a lookahead count, and only then are the running variables cleared.
            if (lLine[0].Contains(">>>"))
            {
                #region NEW EVENT

                //wrap up previous events
                if (lLocation != string.Empty)
                {
                    // Closing runs only when the previous event had a name. Afterwards the offset
                    // moves one past the end so that a new name is appended. If the previous
                    // event's name was empty, it is not closed here and the offset keeps pointing
                    // at that event's slot.
                    CloseCurrentWrittenEvent(aEventManager, lWrittenEventsOffset, lLocation, lSpeakersInformation,
                        lCameoNPCs_Flows, ref result, aVerboseOnConclusion);

                    //advance event count
                    lWrittenEventsOffset = aEventManager.Events.Length;
                }

                //clear variables for new event
                lIndexScene = 0;
                mOptionSceneIndex = -1;

                //setup for new event
                lLocation = lLine[1];
                // An empty name is logged, but the event is still built under it, and the next
                // ">>>" row will skip closing it.
                if (lLocation == string.Empty)
                {
                    Debug.LogError("ERROR! Event has no name! " + lWrittenEventsOffset);
                    result = false;
                }
                // Counts the rows up to the next ">>>" row that will need a scene, skipping rows
                // with an empty first column, property rows (any ">") and rows listed in
                // mCommandsToExcludeForNewScene. EventScenes is sized from this count, so it must
                // equal the number of rows that later advance lIndexScene. A larger count leaves
                // trailing scenes unfilled, and a smaller one runs EventScenes[lIndexScene] past
                // the end.
                int anscene = 0;
                for (int isline = i + 1; isline < lMatrix.Length; isline++)
                {
                    if (lMatrix[isline][0].Contains(">>>"))
                        break;

                    // Lookahead rows had their spaces removed in the first pass but are not
                    // uppercased yet. Entries in mCommandsToExcludeForNewScene therefore have to
                    // match the case used in the file.
                    if (lMatrix[isline][0] == string.Empty || lMatrix[isline][0].Contains(">") ||
                        new List<string>(mCommandsToExcludeForNewScene).Contains(lMatrix[isline][0]))
                        continue;

                    anscene++;
                }

                // Looks for events already carrying this name, compared from the seventh character
                // on as in the cleanup. The first match becomes the slot to overwrite, and each
                // further match is logged and clears result.
                bool repeated = false;
                for (int e = 0; e < aEventManager.Events.Length; e++)
                {
                    if (aEventManager.Events[e].EventName.Length > 6 &&
                        aEventManager.Events[e].EventName.Substring(6) == lLocation)
                    {
                        if (!repeated)
                        {
                            repeated = true;
                            lWrittenEventsOffset = e;
                        }
                        else
                        {
                            Debug.LogError("Error! Event is repeated! " + lLocation);
                            result = false;
                        }
                    }
                }

                // No match: Events is rebuilt one element longer, leaving a free slot at
                // lWrittenEventsOffset. Example: with 3 events and offset 1, old items 0, 1 and 2
                // move to 0, 2 and 3, and slot 1 is left for the new event. With offset 3 (one
                // past the end), the items keep their indices and slot 3 becomes the new last
                // element.
                if (!repeated)
                {
                    //save olds
                    EventManager.CEventFlow[] lOlds = new EventManager.CEventFlow[aEventManager.Events.Length];
                    for (int e = 0; e < aEventManager.Events.Length; e++)
                        lOlds[e] = new EventManager.CEventFlow(aEventManager.Events[e]);

                    //make room for new
                    aEventManager.Events = new EventManager.CEventFlow[lOlds.Length + 1];
                    int index = -1;
                    for (int o = 0; o < lOlds.Length; o++)
                    {
                        if (o == lWrittenEventsOffset)
                            index += 2;
                        else
                            index++;
                        aEventManager.Events[index] = new EventManager.CEventFlow(lOlds[o]);
                    }
                }

                //new events must overwrite prev
                aEventManager.Events[lWrittenEventsOffset] = new EventManager.CEventFlow();
                // The slot always gets a fresh CEventFlow, whether it was reused or inserted, so
                // nothing from an earlier event of the same name carries over. Every scene is
                // created up front so that later rows can set fields by index.
                aEventManager.Events[lWrittenEventsOffset].EventScenes = new EventManager.CEventFlow.CEventScene[anscene];
                for (int scn = 0; scn < anscene; scn++)
                {
                    aEventManager.Events[lWrittenEventsOffset].EventScenes[scn] = new EventManager.CEventFlow.CEventScene();
                }
                // The name is stored as written in column 1, with spaces removed and case kept,
                // while the lookups above compare from the seventh character on.
                aEventManager.Events[lWrittenEventsOffset].EventName = lLocation;

                //clear out run vars
                lForcedBackground = string.Empty;
                // Every running variable is reset so that nothing carries over between events.
                // mContinuitiesBuffer is not cleared in this method; its entries are keyed by
                // event name.
                lForcedBackjackEvent = string.Empty;
                lLayout = EEventLayoutType.None;
                lLayoutCharacters = new string[4];
                lLayout_Default = EEventLayoutType.None;
                lLayoutCharacters_Default = new string[4];
                lForcedOutfits.Clear();
                lForcedOutfits_Default.Clear();
                lFlag_TopicsPresent = false;
                lFlag_ArgumentsPresent = false;
                lSpeakersInformation.Clear();
                lSpeakers_Flows.Clear();
                lCameoNPCs_Flows.Clear();
                lReadingFlow = string.Empty;
                lCloseable = false;
                lReadingFlowPath = null;
                #endregion NEW EVENT
            }
            #endregion NEW EVENT / NEW SCENE
            else if (lLine[0].Contains(">")) //EVENT PROPERTY
            {
                // Keeps the value before uppercasing. Only >VOICE_SFX uses it, so the sound
                // identifier keeps its original case.
                string lUpperBeforeToupper = lLine[1];

                // Every other command value is matched, and stored where it is stored, in upper
                // case.
                lLine[1] = lLine[1].ToUpper();

                switch (lLine[0])
                {
                    case ">EVENT_TYPE":
                        try
                        {
                            // Enum.Parse ignores case, and an unknown type throws and is caught
                            // below. A second EVENT_TYPE row is rejected once the type is
                            // something other than None. LOVE, SECRETENDING_PICTURE, the choice
                            // stats and the Cafeteria background all read this type, so EVENT_TYPE
                            // has to come before them in the event.
                            if (aEventManager.Events[lWrittenEventsOffset].EventType == NGameConstants.EEventType.None)
                                aEventManager.Events[lWrittenEventsOffset].EventType = (NGameConstants.EEventType)Enum.Parse(typeof(NGameConstants.EEventType), lLine[1], true);
                            else
                            {
                                Debug.LogError("ERROR! Event type already defined! ::: " + lLine[1] + " in " + lLocation);
                                result = false;
                            }
                        }
                        catch (Exception e)
                        {
                            Debug.LogError("ERROR recognizing Event type! ::: " + lLine[1] + " ::: " + lLocation + " :: " + e);
                            result = false;
                        }
                        break;
                    
                    case ">LOCATION":
                        // A second LOCATION row is reported, yet the later value still replaces
                        // the earlier one.
                        if (lForcedBackground != string.Empty)
                        {
                            Debug.LogError("ERROR! Several locations on same event: " + lLocation);
                            result = false;
                        }
                        lForcedBackground = lLine[1];
                        break;

                    #region LAYOUT
                    // Value format is LAYOUT:NAME_NAME... For example, "DUO:A_B" parses to Duo
                    // with an expected count of 2 and names A and B, leaving the slots as A, B,
                    // empty, empty.
                    case ">LAYOUT":
                    {
                        char[] sep1 = { ':' };
                        string[] layoutNPCs = lLine[1].Split(sep1);

                        string characterLayout = layoutNPCs[0];

                        try
                        {
                            // When parsing fails, the layout falls back to None, whose expected
                            // count is 0, so any names that were given are also reported as a
                            // count mismatch.
                            lLayout = (EEventLayoutType) Enum.Parse(typeof (EEventLayoutType), characterLayout, true);
                        }
                        catch (Exception e)
                        {
                            Debug.LogError("ERROR recognizing Layout [Format: Layout:speaker1_speaker2_speakerN] ::: " +
                                           characterLayout + " in " + lLocation + " :: " + e);
                            lLayout = EEventLayoutType.None;
                            result = false;
                        }

                        // Number of names each layout needs. Solo needs 1 and Duo needs 2. Trio,
                        // Team1to2 and Team2to1 need 3. Quartet, Team2to2, Team1to3 and Team3to1
                        // need 4. Any layout not listed keeps 0.
                        int charCount = 0;
                        switch (lLayout)
                        {
                            case NGameConstants.EEventLayoutType.None:
                                charCount = 0;
                                break;
                            case NGameConstants.EEventLayoutType.Solo:
                                charCount = 1;
                                break;
                            case NGameConstants.EEventLayoutType.Duo:
                                charCount = 2;
                                break;
                            case NGameConstants.EEventLayoutType.Trio:
                            case NGameConstants.EEventLayoutType.Team1to2:
                            case EEventLayoutType.Team2to1:
                                charCount = 3;
                                break;
                            case NGameConstants.EEventLayoutType.Quartet:
                            case EEventLayoutType.Team2to2:
                            case EEventLayoutType.Team1to3:
                            case EEventLayoutType.Team3to1:
                                charCount = 4;
                                break;
                        }

                        string[] layoutNPC = new string[0];

                        if (layoutNPCs.Length > 1)
                        {
                            char[] sep2 = { '_' };
                            layoutNPC = layoutNPCs[1].Split(sep2);
                        }

                        // A wrong count is reported, but the names are still used: at most four
                        // are copied, and extra names are dropped.
                        if (layoutNPC.Length != charCount)
                        {
                            Debug.LogError("ERROR! Incorrect number of NPCs for Layout ::: " + lLayout + " expected " +
                                           charCount + " got " + layoutNPC.Length + " :: " + lLine[1] + " in " +
                                           lLocation);
                            result = false;
                        }

                        // A new array is allocated every time, so lLayoutCharacters_Default, which
                        // may share the previous array, is not changed by a later LAYOUT row.
                        lLayoutCharacters = new string[4];
                        lLayoutCharacters[0] = string.Empty;
                        lLayoutCharacters[1] = string.Empty;
                        lLayoutCharacters[2] = string.Empty;
                        lLayoutCharacters[3] = string.Empty;
                        for (int k = 0; k < layoutNPC.Length && k < lLayoutCharacters.Length; k++)
                        {
                            lLayoutCharacters[k] = layoutNPC[k];
                            // Every layout name counts as present in the event even if that NPC
                            // never speaks.
                            if (!lSpeakersInformation.Contains(layoutNPC[k]))
                                lSpeakersInformation.Add(layoutNPC[k]);
                        }

                        // Only layouts set before the first OPTIONx marker become the default. A
                        // layout set inside a path lasts until the next marker restores the
                        // default.
                        if (lReadingFlow == string.Empty)
                        {
                            lLayout_Default = lLayout;
                            lLayoutCharacters_Default = lLayoutCharacters;
                        }
                        break;
                    }
                        #endregion LAYOUT

                    // Value format is NPC:OUTFIT. NONE or NORMAL removes that NPC's forced outfit;
                    // any other outfit replaces the NPC's entry or adds a new one. The stored
                    // entry is the whole value, such as "A:COAT", and only the part before the
                    // colon reaches the scenes.
                    case ">OUTFIT":
                    {
                        char[] sep1 = { ':' };
                        string[] oNPC = lLine[1].Split(sep1);

                        // A value without a colon is reported and replaced by a fixed pair whose
                        // outfit is NONE, so the row takes the reset branch below.
                        if (oNPC.Length < 2)
                        {
                            Debug.LogWarning("Error! Incorrect outfit command: " + lLine[1] + " -> in " + lLocation);
                            result = false;
                            oNPC = new string[2];
                            oNPC[0] = "polly"; oNPC[1] = "NONE";
                        }

                        if (oNPC[1] == "NONE" || oNPC[1] == "NORMAL")
                        {
                            bool found = false;

                            // Matching uses Contains on the whole stored entry, so the first entry
                            // whose text includes the NPC name anywhere is treated as that NPC's
                            // entry. Resetting an NPC that has no forced outfit is reported.
                            for (int o = 0; o < lForcedOutfits.Count; o++)
                            {
                                if (lForcedOutfits[o].Contains(oNPC[0]))
                                {
                                    found = true;
                                    lForcedOutfits.RemoveAt(o);
                                    break;
                                }
                            }
                            if (!found)
                            {
                                Debug.LogWarning("Error! Resetting outfit for " + oNPC[0] + ", but it was already reseted: " + lLine[1] + " in " + lLocation);
                                result = false;
                            }
                        }
                        else
                        {
                            bool found = false;

                            for (int o = 0; o < lForcedOutfits.Count; o++)
                            {
                                if (lForcedOutfits[o].Contains(oNPC[0]))
                                {
                                    found = true;
                                    lForcedOutfits[o] = lLine[1];
                                    break;
                                }
                            }
                            if (!found)
                                lForcedOutfits.Add(lLine[1]);
                        }

                        // Outside option paths the default becomes a copy rather than the same
                        // list, because this list is edited in place and each option marker copies
                        // the default back.
                        if (lReadingFlow == string.Empty)
                            lForcedOutfits_Default = new List<string>(lForcedOutfits);

                        break;
                    }
                    case ">BACKGROUND_FORCED":
                        // NONE or NORMAL clears the forced background, so scenes fall back to the
                        // secret-ending or LOCATION logic.
                        if (lLine[1] == "NONE" || lLine[1] == "NORMAL")
                            lForcedBackjackEvent = string.Empty;
                        else
                            lForcedBackjackEvent = lLine[1];
                        break;

                    case ">TOPIC_TAGS":
                        // Allowed once per event. The comma-separated value is split and a copy of
                        // the array is stored, so "X,Y" becomes two tags. A second row is reported
                        // and ignored.
                        if (!lFlag_TopicsPresent)
                        {
                            lFlag_TopicsPresent = true;
                            lLine[1] = lLine[1].Replace(" ",string.Empty);
                            char[] sep1 = { ',' };
                            string[] topics = lLine[1].Split(sep1);

                            aEventManager.Events[lWrittenEventsOffset].TopicTags = (string[])topics.Clone();
                        }
                        else
                        {
                            Debug.LogWarning("Error! Topic_tags already present before for this event! " + lLocation);
                            result = false;
                        }
                        break;

                    case ">ARGUMENT_TAGS":
                        // Same single-use rule as TOPIC_TAGS. ArgumentTags[0] is later extended by
                        // EPILOGUECONDITION and searched for SECRETENDING when a background is
                        // chosen.
                        if (!lFlag_ArgumentsPresent)
                        {
                            lFlag_ArgumentsPresent = true;
                            lLine[1] = lLine[1].Replace(" ", string.Empty);
                            char[] sep1 = { ',' };
                            string[] arguments = lLine[1].Split(sep1);

                            aEventManager.Events[lWrittenEventsOffset].ArgumentTags = (string[])arguments.Clone();
                        }
                        else
                        {
                            Debug.LogWarning("Error! Argument_tags already present before for this event! " + lLocation);
                            result = false;
                        }
                        break;

                    // Value format is TYPE:VALUE, for example "LOVE:A>3" or "EVENT:NOT_X". Only
                    // the text between the first and second colon is passed on as the value.
                    case ">RESTRICTION":
                    {
                        lLine[1] = lLine[1].Replace(" ", string.Empty);
                        char[] sep2 = { ':' };
                        string[] subResult = lLine[1].Split(sep2);

                        bool recognized = false;

                        // This initial type is never used as it stands: recognized stays false
                        // unless the case-insensitive Enum.Parse succeeds.
                        EEventRestrictionType restrictionType = EEventRestrictionType.Event;
                        try
                        {
                            restrictionType = (EEventRestrictionType)Enum.Parse(typeof(EEventRestrictionType), subResult[0], true);
                            recognized = true;
                        }
                        catch (Exception e)
                        {
                            Debug.LogError("ERROR recognizing restriction : " + subResult[0] + " ::: " + lLine[1] + " in " + lLocation + " :: " + e);
                            result = false;
                        }

                        // A known type with no value is reported and not added.
                        if (recognized && subResult.Length < 2)
                        {
                            Debug.LogError("ERROR restriction without value : " + lLine[1] + " in " + lLocation);
                            result = false;
                            recognized = false;
                        }

                        if (recognized)
                        {
                            bool restrictiongreater = true;
                            // Love restrictions compare a named NPC with a value: "<" clears the
                            // greater flag and ">" keeps it set. Tracing "A>3": both operators
                            // become "_", giving "A_3", which splits into A and 3, and A must
                            // appear in GameConstants.NpcSpeakers. AddNewRestrictionToEvent
                            // receives the full "A>3". A value with no operator is reported but
                            // still added with the flag set.
                            if (restrictionType == EEventRestrictionType.Love)
                            {
                                if (subResult[1].Contains("<"))
                                    restrictiongreater = false;
                                else if (subResult[1].Contains(">"))
                                    restrictiongreater = true;
                                else
                                {
                                    Debug.LogError("ERROR with love restriction. It has no comparison operator : " + subResult[1] + " ::: " + lLine[1] + " in " + lLocation);
                                    result = false;
                                }

                                string lov = subResult[1].Replace("<", "_");
                                lov = lov.Replace(">", "_");
                                sep2 = new char[] { '_' };
                                string[] sublov = lov.Split(sep2);
                                bool recognizedNPC = false;
                                for (int i1 = 0; i1 < GameConstants.NpcSpeakers.Length; i1++)
                                {
                                    if (GameConstants.NpcSpeakers[i1] == sublov[0].ToUpper())
                                    {
                                        recognizedNPC = true;
                                        break;
                                    }
                                }
                                if (!recognizedNPC)
                                {
                                    Debug.LogError("ERROR with love restriction. Unrecognized NPC : " + sublov[0] + " ::: " + lLine[1] + " in " + lLocation);
                                    result = false;
                                }
                            }
                            else
                            {
                                // Every other type except From_Turn treats "NOT_" as negation:
                                // every occurrence is removed and the flag is cleared, so "NOT_X"
                                // adds X as a negative restriction. From_Turn values are passed on
                                // unchanged.
                                if (restrictionType != EEventRestrictionType.From_Turn)
                                {
                                    if (subResult[1].Contains("NOT_"))
                                    {
                                        restrictiongreater = false;
                                        subResult[1] = subResult[1].Replace("NOT_", string.Empty);
                                    }
                                }
                            }

                            // The value arrives uppercased and without spaces. Through ref result,
                            // the helper can clear result for its own failures.
                            AddNewRestrictionToEvent(aEventManager, lWrittenEventsOffset, restrictionType, restrictiongreater, subResult[1], lLocation, ref result);
                        }
                        break;
                    }

                    // LOVE only counts inside an option path, where lReadingFlow names the path
                    // that AddNewLoveModificatorToEvent stores it under.
                    case ">LOVE":

                        if (lReadingFlow == string.Empty)
                        {
                            Debug.LogError("Error! Love command present outside an option path: " + lLine[1] + " in " + lLocation);
                            result = false;
                        }
                        else
                        {
                            lLine[1] = lLine[1].Replace(" ", string.Empty);
                            // Each NPC is remembered once across all paths of the event. Naming an
                            // NPC that is already a cameo is reported.
                            if (!lSpeakers_Flows.Contains(lLine[1]))
                                lSpeakers_Flows.Add(lLine[1]);

                            if (lCameoNPCs_Flows.Contains(lLine[1]))
                            {
                                Debug.LogError("ERROR! Conflicting Love with Cameo: " + lLine[1] + " in " + lLocation);
                                result = false;
                            }

                            // A LoveChoice event may name at most two different NPCs across its
                            // paths. A third distinct NPC triggers this message, listing the names
                            // joined by ", " with the trailing separator cut off. The modifier is
                            // still added.
                            if (lSpeakers_Flows.Count > 2 && aEventManager.Events[lWrittenEventsOffset].EventType ==
                                EEventType.LoveChoice)
                            {
                                string lovers = string.Empty;
                                for (int k = 0; k < lSpeakers_Flows.Count; k++)
                                    lovers += lSpeakers_Flows[k] + ", ";
                                lovers = lovers.Substring(0, lovers.Length - 2);

                                Debug.LogError("ERROR. Love choice event with more than 2 possible lovers:  : " + lovers + " in " + lLocation);
                                result = false;
                            }

                            AddNewLoveModificatorToEvent(aEventManager, lWrittenEventsOffset, lReadingFlow, lLine[1], lLocation, ref result);
                        }
                        break;

                    // The value is one or more NPC names joined by "_", such as "A_B". Each name
                    // must be in GameConstants.LovableNpcs and must not already be a LOVE target.
                    // Unlike LOVE, a cameo is accepted outside option paths, and a repeated name
                    // is added again.
                    case ">CAMEO":

                        lLine[1] = lLine[1].Replace(" ", string.Empty);
                        lLine[1] = lLine[1].ToUpper();

                        char[] sepc = { '_' };
                        string[] cameos = lLine[1].Split(sepc);

                        for (int c = 0; c < cameos.Length; c++)
                        {
                            bool recognized = false;

                            for (int n = 0; n < GameConstants.LovableNpcs.Length; n++)
                            {
                                if(cameos[c] == GameConstants.LovableNpcs[n])
                                {
                                    recognized = true;
                                    break;
                                }
                            }

                            if (!recognized)
                            {
                                Debug.LogError("ERROR! Unrecognized NPC in Cameo: " + cameos[c] + " in " + lLocation);
                                result = false;
                            }
                            else if (lSpeakers_Flows.Contains(cameos[c]))
                            {
                                Debug.LogError("ERROR! Conflicting Love with Cameo: " + cameos[c] + " in " + lLocation);
                                result = false;
                            }
                            else
                            {
                                lCameoNPCs_Flows.Add(cameos[c]);
                            }
                        }
                        break;

                    // Both forms store the uppercased value plus ":true" (CONTINUITY_SELF) or
                    // ":false" in a four-slot array in mContinuitiesBuffer, keyed by event name.
                    // The slots follow the order OPTION1_SUCCESS, OPTION1_FAILURE,
                    // OPTION2_SUCCESS, OPTION2_FAILURE, and outside any path (999) all four are
                    // set. Example: CONTINUITY_SELF "X" inside OPTION2_SUCCESS sets slot 2 to
                    // "X:true", and a later row for the same slot overwrites it.
                    case ">CONTINUITY":
                    case ">CONTINUITY_SELF":
                    
                        try
                        {
                            int lindexFlow = -1;
                            switch (lReadingFlow)
                            {
                                case "OPTION1_SUCCESS":
                                    lindexFlow = 0;
                                    break;
                                case "OPTION1_FAILURE":
                                    lindexFlow = 1;
                                    break;
                                case "OPTION2_SUCCESS":
                                    lindexFlow = 2;
                                    break;
                                case "OPTION2_FAILURE":
                                    lindexFlow = 3;
                                    break;
                                case "":
                                    lindexFlow = 999;        //means all
                                    break;
                            }

                            if (lindexFlow == -1)
                            {
                                Debug.LogError("ERROR with continuity, wrong flow path ::: " + lLine[1] + " ; " + lReadingFlow + " in " + lLocation);
                                result = false;
                            }

                            string ismainfrag = "false";
                            if (lLine[0] == ">CONTINUITY_SELF")
                                ismainfrag = "true";

                            // The array is created the first time the event name is seen. Slots
                            // that no row has set stay null.
                            if (!mContinuitiesBuffer.ContainsKey(lLocation))
                            {
                                string[] fragments = new string[4];
                                if (lindexFlow == 999)
                                {
                                    fragments[0] = lLine[1] + ":" + ismainfrag;
                                    fragments[1] = lLine[1] + ":" + ismainfrag;
                                    fragments[2] = lLine[1] + ":" + ismainfrag;
                                    fragments[3] = lLine[1] + ":" + ismainfrag;
                                }
                                else
                                {
                                    fragments[lindexFlow] = lLine[1] + ":" + ismainfrag;
                                }
                                mContinuitiesBuffer.Add(lLocation, fragments);
                            }
                            else
                            {
                                if (lindexFlow == 999)
                                {
                                    mContinuitiesBuffer[lLocation][0] = lLine[1] + ":" + ismainfrag;
                                    mContinuitiesBuffer[lLocation][1] = lLine[1] + ":" + ismainfrag;
                                    mContinuitiesBuffer[lLocation][2] = lLine[1] + ":" + ismainfrag;
                                    mContinuitiesBuffer[lLocation][3] = lLine[1] + ":" + ismainfrag;
                                }
                                else
                                {
                                    mContinuitiesBuffer[lLocation][lindexFlow] = lLine[1] + ":" + ismainfrag;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Debug.LogError("ERROR with continuity ::: " + lLine[1] + " in " + lLocation + " :: " + e);
                            result = false;
                        }
                        break;

                    // Appends comma-separated tags to the current path's list, keeping tags
                    // already there. Outside any path, the four existing lists are merged with the
                    // new tags and the merged result is given to every path.
                    case ">RULE_NOMORETAGS":

                        try
                        {
                            char[] sep = { ',' };

                            switch (lReadingFlow)
                            {
                                case "OPTION1_SUCCESS":
                                {
                                    List<string> b = new List<string>();
                                    if (aEventManager.Events[lWrittenEventsOffset].Option1Success_RuleNoMoreTags != null)
                                    {
                                        for (int k = 0;
                                            k < aEventManager.Events[lWrittenEventsOffset].Option1Success_RuleNoMoreTags.Length;
                                            k++)
                                            b.Add(aEventManager.Events[lWrittenEventsOffset].Option1Success_RuleNoMoreTags[k]);
                                    }
                                    string[] a = lLine[1].Split(sep);
                                    for (int k = 0; k < a.Length; k++)
                                        b.Add(a[k]);
                                    aEventManager.Events[lWrittenEventsOffset].Option1Success_RuleNoMoreTags = b.ToArray();
                                    break;
                                }
                                case "OPTION1_FAILURE":
                                {
                                    List<string> b = new List<string>();
                                    if (aEventManager.Events[lWrittenEventsOffset].Option1Failure_RuleNoMoreTags != null)
                                    {
                                        for (int k = 0;
                                            k < aEventManager.Events[lWrittenEventsOffset].Option1Failure_RuleNoMoreTags.Length;
                                            k++)
                                            b.Add(aEventManager.Events[lWrittenEventsOffset].Option1Failure_RuleNoMoreTags[k]);
                                    }
                                    string[] a = lLine[1].Split(sep);
                                    for (int k = 0; k < a.Length; k++)
                                        b.Add(a[k]);
                                    aEventManager.Events[lWrittenEventsOffset].Option1Failure_RuleNoMoreTags = b.ToArray();
                                    break;
                                }
                                case "OPTION2_SUCCESS":
                                {
                                    List<string> b = new List<string>();
                                    if (aEventManager.Events[lWrittenEventsOffset].Option2Success_RuleNoMoreTags != null)
                                    {
                                        for (int k = 0;
                                            k < aEventManager.Events[lWrittenEventsOffset].Option2Success_RuleNoMoreTags.Length;
                                            k++)
                                            b.Add(aEventManager.Events[lWrittenEventsOffset].Option2Success_RuleNoMoreTags[k]);
                                    }
                                    string[] a = lLine[1].Split(sep);
                                    for (int k = 0; k < a.Length; k++)
                                        b.Add(a[k]);
                                    aEventManager.Events[lWrittenEventsOffset].Option2Success_RuleNoMoreTags = b.ToArray();
                                    break;
                                }
                                case "OPTION2_FAILURE":
                                {
                                    List<string> b = new List<string>();
                                    if (aEventManager.Events[lWrittenEventsOffset].Option2Failure_RuleNoMoreTags != null)
                                    {
                                        for (int k = 0;
                                            k < aEventManager.Events[lWrittenEventsOffset].Option2Failure_RuleNoMoreTags.Length;
                                            k++)
                                            b.Add(aEventManager.Events[lWrittenEventsOffset].Option2Failure_RuleNoMoreTags[k]);
                                    }
                                    string[] a = lLine[1].Split(sep);
                                    for (int k = 0; k < a.Length; k++)
                                        b.Add(a[k]);
                                    aEventManager.Events[lWrittenEventsOffset].Option2Failure_RuleNoMoreTags = b.ToArray();
                                    break;
                                }
                                // Example: Option1Success [A] and Option2Failure [B] plus value
                                // "C" give [A, B, C] on all four paths. Repeats are kept, so if
                                // all four already held [A] the result is [A, A, A, A, C]. Each
                                // path gets its own ToArray copy, so later per-path rows change
                                // only that path's list.
                                case "":
                                {
                                    List<string> b = new List<string>();
                                    if (aEventManager.Events[lWrittenEventsOffset].Option1Success_RuleNoMoreTags != null)
                                    {
                                        for (int k = 0;
                                            k < aEventManager.Events[lWrittenEventsOffset].Option1Success_RuleNoMoreTags.Length;
                                            k++)
                                            b.Add(aEventManager.Events[lWrittenEventsOffset].Option1Success_RuleNoMoreTags[k]);
                                    }
                                    if (aEventManager.Events[lWrittenEventsOffset].Option1Failure_RuleNoMoreTags != null)
                                    {
                                        for (int k = 0;
                                            k < aEventManager.Events[lWrittenEventsOffset].Option1Failure_RuleNoMoreTags.Length;
                                            k++)
                                            b.Add(aEventManager.Events[lWrittenEventsOffset].Option1Failure_RuleNoMoreTags[k]);
                                    }
                                    if (aEventManager.Events[lWrittenEventsOffset].Option2Success_RuleNoMoreTags != null)
                                    {
                                        for (int k = 0;
                                            k < aEventManager.Events[lWrittenEventsOffset].Option2Success_RuleNoMoreTags.Length;
                                            k++)
                                            b.Add(aEventManager.Events[lWrittenEventsOffset].Option2Success_RuleNoMoreTags[k]);
                                    }
                                    if (aEventManager.Events[lWrittenEventsOffset].Option2Failure_RuleNoMoreTags != null)
                                    {
                                        for (int k = 0;
                                            k < aEventManager.Events[lWrittenEventsOffset].Option2Failure_RuleNoMoreTags.Length;
                                            k++)
                                            b.Add(aEventManager.Events[lWrittenEventsOffset].Option2Failure_RuleNoMoreTags[k]);
                                    }
                                    string[] a = lLine[1].Split(sep);
                                    for (int k = 0; k < a.Length; k++)
                                        b.Add(a[k]);
                                    aEventManager.Events[lWrittenEventsOffset].Option1Success_RuleNoMoreTags = b.ToArray();
                                    aEventManager.Events[lWrittenEventsOffset].Option1Failure_RuleNoMoreTags = b.ToArray();
                                    aEventManager.Events[lWrittenEventsOffset].Option2Success_RuleNoMoreTags = b.ToArray();
                                    aEventManager.Events[lWrittenEventsOffset].Option2Failure_RuleNoMoreTags = b.ToArray();
                                    break;
                                }
                                default:
                                    Debug.LogError("ERROR with rule, wrong flow path ::: " + lLine[1] + " ; " + lReadingFlow +
                                                   " in " + lLocation);
                                    result = false;
                                    break;
                            }
                        }
                        catch (Exception e)
                        {
                            Debug.LogError("ERROR with rule ::: " + lLine[1] + " in " + lLocation + " :: " +
                                           e);
                            result = false;
                        }
                        break;

                    // Same scheme as RULE_NOMORETAGS, applied to each path's RuleMoreTags fields,
                    // including the merge onto all four paths outside any path.
                    case ">RULE_MORETAGS":

                        try
                        {
                            char[] sep = { ',' };

                            switch (lReadingFlow)
                            {
                                case "OPTION1_SUCCESS":
                                {
                                    List<string> b = new List<string>();
                                    if (aEventManager.Events[lWrittenEventsOffset].Option1Success_RuleMoreTags != null)
                                    {
                                        for (int k = 0; k < aEventManager.Events[lWrittenEventsOffset].Option1Success_RuleMoreTags.Length; k++)
                                            b.Add(aEventManager.Events[lWrittenEventsOffset].Option1Success_RuleMoreTags[k]);
                                    }
                                    string[] a = lLine[1].Split(sep);
                                    for (int k = 0; k < a.Length; k++)
                                        b.Add(a[k]);
                                    aEventManager.Events[lWrittenEventsOffset].Option1Success_RuleMoreTags = b.ToArray();
                                    break;
                                }
                                case "OPTION1_FAILURE":
                                {
                                    List<string> b = new List<string>();
                                    if (aEventManager.Events[lWrittenEventsOffset].Option1Failure_RuleMoreTags != null)
                                    {
                                        for (int k = 0; k < aEventManager.Events[lWrittenEventsOffset].Option1Failure_RuleMoreTags.Length; k++)
                                            b.Add(aEventManager.Events[lWrittenEventsOffset].Option1Failure_RuleMoreTags[k]);
                                    }
                                    string[] a = lLine[1].Split(sep);
                                    for (int k = 0; k < a.Length; k++)
                                        b.Add(a[k]);
                                    aEventManager.Events[lWrittenEventsOffset].Option1Failure_RuleMoreTags = b.ToArray();
                                    break;
                                }
                                case "OPTION2_SUCCESS":
                                {
                                    List<string> b = new List<string>();
                                    if (aEventManager.Events[lWrittenEventsOffset].Option2Success_RuleMoreTags != null)
                                    {
                                        for (int k = 0;
                                            k < aEventManager.Events[lWrittenEventsOffset].Option2Success_RuleMoreTags.Length;
                                            k++)
                                            b.Add(aEventManager.Events[lWrittenEventsOffset].Option2Success_RuleMoreTags[k]);
                                    }
                                    string[] a = lLine[1].Split(sep);
                                    for (int k = 0; k < a.Length; k++)
                                        b.Add(a[k]);
                                    aEventManager.Events[lWrittenEventsOffset].Option2Success_RuleMoreTags = b.ToArray();
                                    break;
                                }
                                case "OPTION2_FAILURE":
                                {
                                    List<string> b = new List<string>();
                                    if (aEventManager.Events[lWrittenEventsOffset].Option2Failure_RuleMoreTags != null)
                                    {
                                        for (int k = 0;
                                            k < aEventManager.Events[lWrittenEventsOffset].Option2Failure_RuleMoreTags.Length;
                                            k++)
                                            b.Add(aEventManager.Events[lWrittenEventsOffset].Option2Failure_RuleMoreTags[k]);
                                    }
                                    string[] a = lLine[1].Split(sep);
                                    for (int k = 0; k < a.Length; k++)
                                        b.Add(a[k]);
                                    aEventManager.Events[lWrittenEventsOffset].Option2Failure_RuleMoreTags = b.ToArray();
                                    break;
                                }
                                case "":
                                {
                                    List<string> b = new List<string>();
                                    if (aEventManager.Events[lWrittenEventsOffset].Option1Success_RuleMoreTags != null)
                                    {
                                        for (int k = 0;
                                            k < aEventManager.Events[lWrittenEventsOffset].Option1Success_RuleMoreTags.Length;
                                            k++)
                                            b.Add(aEventManager.Events[lWrittenEventsOffset].Option1Success_RuleMoreTags[k]);
                                    }
                                    if (aEventManager.Events[lWrittenEventsOffset].Option1Failure_RuleMoreTags != null)
                                    {
                                        for (int k = 0;
                                            k < aEventManager.Events[lWrittenEventsOffset].Option1Failure_RuleMoreTags.Length;
                                            k++)
                                            b.Add(aEventManager.Events[lWrittenEventsOffset].Option1Failure_RuleMoreTags[k]);
                                    }
                                    if (aEventManager.Events[lWrittenEventsOffset].Option2Success_RuleMoreTags != null)
                                    {
                                        for (int k = 0;
                                            k < aEventManager.Events[lWrittenEventsOffset].Option2Success_RuleMoreTags.Length;
                                            k++)
                                            b.Add(aEventManager.Events[lWrittenEventsOffset].Option2Success_RuleMoreTags[k]);
                                    }
                                    if (aEventManager.Events[lWrittenEventsOffset].Option2Failure_RuleMoreTags != null)
                                    {
                                        for (int k = 0;
                                            k < aEventManager.Events[lWrittenEventsOffset].Option2Failure_RuleMoreTags.Length;
                                            k++)
                                            b.Add(aEventManager.Events[lWrittenEventsOffset].Option2Failure_RuleMoreTags[k]);
                                    }
                                    string[] a = lLine[1].Split(sep);
                                    for (int k = 0; k < a.Length; k++)
                                        b.Add(a[k]);
                                    aEventManager.Events[lWrittenEventsOffset].Option1Success_RuleMoreTags = b.ToArray();
                                    aEventManager.Events[lWrittenEventsOffset].Option1Failure_RuleMoreTags = b.ToArray();
                                    aEventManager.Events[lWrittenEventsOffset].Option2Success_RuleMoreTags = b.ToArray();
                                    aEventManager.Events[lWrittenEventsOffset].Option2Failure_RuleMoreTags = b.ToArray();
                                    break;
                                }
                                default:
                                    Debug.LogError("ERROR with rule, wrong flow path ::: " + lLine[1] + " ; " + lReadingFlow +
                                                   " in " + lLocation);
                                    result = false;
                                    break;
                            }
                        }
                        catch (Exception e)
                        {
                            Debug.LogError("ERROR with rule ::: " + lLine[1] + " in " + lLocation + " :: " +
                                           e);
                            result = false;
                        }
                        break;

                    // Extends ArgumentTags[0], so ARGUMENT_TAGS must come first. The prefix is
                    // swapped for a marker and appended after "|": with ArgumentTags[0] "T",
                    // "MINORNPC:X" gives "T|#MINORNPC#X". At most one condition of each kind is
                    // accepted, and a single row may not hold both.
                    case ">EPILOGUECONDITION":
                        if (aEventManager.Events[lWrittenEventsOffset].ArgumentTags.Length > 0)
                        {
                            if ((lLine[1].Contains("MINORNPC:") && lLine[1].Contains("EVENT:")) ||
                                (lLine[1].Contains("MINORNPC:") && aEventManager.Events[lWrittenEventsOffset].ArgumentTags[0].Contains("#MINORNPC#")) ||
                                (lLine[1].Contains("EVENT:") && aEventManager.Events[lWrittenEventsOffset].ArgumentTags[0].Contains("#EVENT#")))
                            {
                                Debug.LogError("ERROR Epilogue event has 2 conditions! ::: " + lLocation);
                                result = false;
                            }
                            else
                            {
                                if (lLine[1].Contains("MINORNPC:"))
                                {
                                    lLine[1] = lLine[1].ToUpper().Replace("MINORNPC:", "#MINORNPC#");
                                    aEventManager.Events[lWrittenEventsOffset].ArgumentTags[0] = aEventManager.Events[lWrittenEventsOffset].ArgumentTags[0] + "|" + lLine[1];
                                }
                                else if (lLine[1].Contains("EVENT:"))
                                {
                                    lLine[1] = lLine[1].ToUpper().Replace("EVENT:", "#EVENT#");
                                    aEventManager.Events[lWrittenEventsOffset].ArgumentTags[0] = aEventManager.Events[lWrittenEventsOffset].ArgumentTags[0] + "|" + lLine[1];
                                }
                                else
                                {
                                    Debug.LogError("ERROR Epilogue event has invalid condition! (Must be MINORNPC: or EVENT:) ::: " + lLocation);
                                    result = false;
                                }
                            }
                            
                        }
                        else
                        {
                            Debug.LogError("ERROR Epilogue event without argument tags! ::: " + lLocation);
                            result = false;
                        }
                        break;

                    case ">SECRETENDING_PICTURE":
                        // Only Special events may carry this command. It sets lCloseable, which
                        // makes later scenes of a secret-ending event load the picture named after
                        // the event.
                        if (aEventManager.Events[lWrittenEventsOffset].EventType != NGameConstants.EEventType.Special)
                        {
                            Debug.LogError("ERROR, SecretEnding_Picture command present in non ending event. ::: " + lLocation);
                            result = false;
                        }
                        else
                        {
                            lCloseable = true;
                        }
                        break;

                    case ">VOICE_SFX":
                        // Original case is kept, and the value is attached to the next scene row's
                        // SfxId.
                        lReadingFlowPath = lUpperBeforeToupper;
                        break;

                    // Unknown commands are reported, but processing goes on with the next row.
                    default:
                        Debug.LogWarning("Error! Unrecognized command: " + lLine[0] + " in " + lLocation);
                        result = false;
                        break;
                }

            }
            else
            {
                // Every scene row, whether speaker, choice, path marker or unrecognized, passes
                // its text column through CheckGenreTags before being classified.
                CheckGenreTags(lLine[2]);

                #region EXECUTION


                // A speaker row fills one whole scene (speaker, sprites and text) and then
                // advances lIndexScene.
                if (IsSpeaker(lLine[0]))
                {
                    //Little character test
                    if (lLine[0] != "NARRATOR")
                    {
                        // NARRATOR skips only the layout check. Any other speaker needs a layout
                        // and must be one of its four slots, so with "DUO:A_B" a row spoken by C
                        // is reported.
                        if (lLayout == EEventLayoutType.None)
                        {
                            Debug.LogError("Error! Event layout not set (LAYOUT NONE) when NPC speaks! " + lLocation + " -> " + lLine[0] + " ::: " + lLine[2]);
                            result = false;
                        }
                        else
                        {
                            bool foundspeaker = false;
                            for (int l = 0; l < lLayoutCharacters.Length; l++)
                            {
                                if (lLayoutCharacters[l] == lLine[0])
                                {
                                    foundspeaker = true;
                                    break;
                                }
                            }
                            if (!foundspeaker)
                            {
                                Debug.LogError("Error! Speaker NPC not present on current layout! " + lLocation + " -> " + lLine[0] + " ::: " + lLine[2]);
                                result = false;
                            }
                        }
                    }

                    string whos = string.Empty;

                    // The speaker is then looked up in GameConstants.NpcSpeakers, NARRATOR
                    // included. An unknown name leaves whos empty, which is reported but still
                    // written to WhoSpeaksNPC.
                    for (int k = 0; k < GameConstants.NpcSpeakers.Length; k++)
                    {
                        if (lLine[0] == GameConstants.NpcSpeakers[k])
                        {
                            whos = GameConstants.NpcSpeakers[k];
                            break;
                        }
                    }

                    if (whos == string.Empty)
                    {
                        Debug.LogError("Error! Speaker not recognized! " + lLocation + " -> " + lLine[0] + " ::: " + lLine[2]);
                        result = false;
                    }

                    aEventManager.Events[lWrittenEventsOffset].EventScenes[lIndexScene].WhoSpeaksNPC = whos;

                    if (!lSpeakersInformation.Contains(whos))
                        lSpeakersInformation.Add(whos);

                    //set sprites!
                    if (!SetNpcSprites(aEventManager, lWrittenEventsOffset, lIndexScene, lLocation, lForcedBackground, whos,
                        lLayout, lLayoutCharacters, lForcedOutfits, lLine, ref result))
                    {
                        // SetNpcSprites receives the current layout, forced background and forced
                        // outfits. Its false return clears result on top of any failure it reports
                        // through ref result.
                        result = false;
                    }

                    // Column 2 is always passed. Columns 3 and 4 are passed when the row has them
                    // and as empty strings otherwise.
                    SetTextByLanguage(ref aEventManager.Events[lWrittenEventsOffset].EventScenes[lIndexScene].Text, lLine[2], lLine.Length >= 4 ? lLine[3] : string.Empty, lLine.Length >= 5 ? lLine[4] : string.Empty);

                    lYieldHasBeenCalled = true;
                }
                else if (lLine[0].Contains("CHOICE_OPTION")) //CHOICE! GAMEPLAY ON EVENT
                {
                    // Both choice rows write to the same scene. CHOICE_OPTION1 does not advance
                    // lIndexScene, so CHOICE_OPTION2 lands on the same scene and then advances.
                    // Example: OPTION1 at scene 4 sets Text and mOptionSceneIndex 4; OPTION2 is
                    // also at 4, passes the order check, sets TextOption2 and moves lIndexScene to
                    // 5. Any other name containing CHOICE_OPTION only marks the scene.
                    aEventManager.Events[lWrittenEventsOffset].EventScenes[lIndexScene].IsOptionScene = true;

                    // A choice on a different scene from an earlier choice in the same event is
                    // reported, and the index then moves to the new scene anyway.
                    if (mOptionSceneIndex != -1 && mOptionSceneIndex != lIndexScene)
                    {
                        Debug.LogError("ERROR! Option choices in bad order. " + lLine[0] + " : " + lLine[2] + "  ->  " + lLocation);
                        result = false;
                    }

                    mOptionSceneIndex = lIndexScene;

                    if (lLine[0] == "CHOICE_OPTION1")   //A CHOICES PATH
                    {
                        SetTextByLanguage(ref aEventManager.Events[lWrittenEventsOffset].EventScenes[lIndexScene].Text, lLine[2], lLine.Length >= 4 ? lLine[3] : string.Empty, lLine.Length >= 5 ? lLine[4] : string.Empty);

                        // Cafeteria and the two Interactive types need no stat. For every other
                        // type, column 1 must name an EStat, matched without regard to case.
                        if(aEventManager.Events[lWrittenEventsOffset].EventType != EEventType.Cafeteria &&
                            aEventManager.Events[lWrittenEventsOffset].EventType != NGameConstants.EEventType.Interactive_A_ChoosePlayer &&
                            aEventManager.Events[lWrittenEventsOffset].EventType != NGameConstants.EEventType.Interactive_B_HelpOrHarm)
                        {
                            try
                            {
                                aEventManager.Events[lWrittenEventsOffset].StatRequired_Option1 = (EStat)Enum.Parse(typeof(EStat), lLine[1], true);
                            }
                            catch (Exception e)
                            {
                                Debug.LogError("ERROR Unknown or missing Stat for choice ::: " + lLine[1] + " ::: " + lLine[0] + " -> " + lLine[2] + " in " + lLocation + " :: " + e);
                                result = false;
                            }
                        }
                    }
                    else if (lLine[0] == "CHOICE_OPTION2")  //B CHOICES PATH
                    {
                        SetTextByLanguage(ref aEventManager.Events[lWrittenEventsOffset].EventScenes[lIndexScene].TextOption2, lLine[2], lLine.Length >= 4 ? lLine[3] : string.Empty, lLine.Length >= 5 ? lLine[4] : string.Empty);

                        if (aEventManager.Events[lWrittenEventsOffset].EventType != EEventType.Cafeteria &&
                            aEventManager.Events[lWrittenEventsOffset].EventType != NGameConstants.EEventType.Interactive_A_ChoosePlayer &&
                            aEventManager.Events[lWrittenEventsOffset].EventType != NGameConstants.EEventType.Interactive_B_HelpOrHarm)
                        {
                            try
                            {
                                aEventManager.Events[lWrittenEventsOffset].StatRequired_Option2 = (EStat)Enum.Parse(typeof(EStat), lLine[1], true);
                            }
                            catch (Exception e)
                            {
                                Debug.LogError("ERROR Unknown or missing Stat for choice ::: " + lLine[1] + " ::: " + lLine[0] + " -> " + lLine[2] + " in " + lLocation + " :: " + e);
                                result = false;
                            }
                        }

                        //set sprites!
                        if (!SetNpcSprites(aEventManager, lWrittenEventsOffset, lIndexScene, lLocation, lForcedBackground, string.Empty,
                            lLayout, lLayoutCharacters, lForcedOutfits, lLine, ref result))
                        {
                            // Sprites for the choice scene are set once, from the CHOICE_OPTION2
                            // row, with no speaker.
                            result = false;
                        }

                        lYieldHasBeenCalled = true;
                    }

                }
                else if (lLine[0] == "OPTION1_SUCCESS") //MOST DIFFICULT TO HANDLE. MAKE SURE OPTIONS ARE BEING USED.
                {
                    // Path markers do not fill a scene. They record the scene where the path
                    // starts, bring back the pre-branch layout and outfits, and switch
                    // lReadingFlow so that per-path commands go to this path. A marker with no
                    // earlier choice row is reported.
                    if (mOptionSceneIndex != -1)
                    {
                        aEventManager.Events[lWrittenEventsOffset].IndexSceneOfOption1Success = lIndexScene;
                        //Layout reset
                        lLayout = lLayout_Default;
                        lLayoutCharacters = lLayoutCharacters_Default;
                        lForcedOutfits = new List<string>(lForcedOutfits_Default);

                        lReadingFlow = "OPTION1_SUCCESS";

                    }
                    else
                    {
                        Debug.LogError("ERROR! Choice options not found! " + lLocation);
                        result = false;
                    }

                    // When scenes lie between the choice scene and this marker, the scene just
                    // before the marker ends the previous path and is marked final. Example:
                    // choice at 4 and OPTION1_SUCCESS at 5 (4 equals 4, nothing marked); its
                    // scenes run 5 to 7; then OPTION1_FAILURE at 8 marks scene 7. With no choice
                    // and lIndexScene 0 the test is -1 != -1, so index -1 is never used.
                    if (lIndexScene - 1 != mOptionSceneIndex)
                    {
                        aEventManager.Events[lWrittenEventsOffset].EventScenes[lIndexScene-1].IsFinalScene = true;
                    }
                }
                else if (lLine[0] == "OPTION1_FAILURE") //MOST DIFFICULT TO HANDLE. MAKE SURE OPTIONS ARE BEING USED.
                {
                    if (mOptionSceneIndex != -1)
                    {
                        // Same handling as OPTION1_SUCCESS, recording where the option 1 failure
                        // path starts.
                        aEventManager.Events[lWrittenEventsOffset].IndexSceneOfOption1Failure = lIndexScene;
                        //Layout reset
                        lLayout = lLayout_Default;
                        lLayoutCharacters = lLayoutCharacters_Default;
                        lForcedOutfits = new List<string>(lForcedOutfits_Default);

                        lReadingFlow = "OPTION1_FAILURE";
                    }
                    else
                    {
                        Debug.LogError("ERROR! Choice options not found! " + lLocation);
                        result = false;
                    }

                    if (lIndexScene - 1 != mOptionSceneIndex)
                    {
                        aEventManager.Events[lWrittenEventsOffset].EventScenes[lIndexScene-1].IsFinalScene = true;
                    }
                }
                else if (lLine[0] == "OPTION2_SUCCESS")         //MOST DIFFICULT TO HANDLE. MAKE SURE OPTIONS ARE BEING USED.
                {
                    if (mOptionSceneIndex != -1)
                    {
                        // Same handling as OPTION1_SUCCESS, recording where the option 2 success
                        // path starts.
                        aEventManager.Events[lWrittenEventsOffset].IndexSceneOfOption2Success = lIndexScene;
                        //Layout reset
                        lLayout = lLayout_Default;
                        lLayoutCharacters = lLayoutCharacters_Default;
                        lForcedOutfits = new List<string>(lForcedOutfits_Default);

                        lReadingFlow = "OPTION2_SUCCESS";
                    }
                    else
                    {
                        Debug.LogError("ERROR! Choice options not found! " + lLocation);
                        result = false;
                    }

                    if (lIndexScene - 1 != mOptionSceneIndex)
                    {
                        aEventManager.Events[lWrittenEventsOffset].EventScenes[lIndexScene-1].IsFinalScene = true;
                    }
                }
                else if (lLine[0] == "OPTION2_FAILURE")          //MOST DIFFICULT TO HANDLE. MAKE SURE OPTIONS ARE BEING USED.
                {
                    if (mOptionSceneIndex != -1)
                    {
                        // Same handling as OPTION1_SUCCESS, recording where the option 2 failure
                        // path starts.
                        aEventManager.Events[lWrittenEventsOffset].IndexSceneOfOption2Failure = lIndexScene;
                        //Layout reset
                        lLayout = lLayout_Default;
                        lLayoutCharacters = lLayoutCharacters_Default;
                        lForcedOutfits = new List<string>(lForcedOutfits_Default);

                        lReadingFlow = "OPTION2_FAILURE";
                    }
                    else
                    {
                        Debug.LogError("ERROR! Choice options not found! " + lLocation);
                        result = false;
                    }

                    if (lIndexScene - 1 != mOptionSceneIndex)
                    {
                        aEventManager.Events[lWrittenEventsOffset].EventScenes[lIndexScene-1].IsFinalScene = true;
                    }
                }
                else
                {
                    // Unrecognized rows are reported. Like the markers, they do not advance
                    // lIndexScene but still fall through to the layout and background writes
                    // below.
                    Debug.LogError("Error! Unrecognized line: " + lLine[0] + " in " + lLocation);
                    result = false;
                }

                // This and the background code below run for every non-command row. Rows that do
                // not advance lIndexScene, such as CHOICE_OPTION1 and the markers, therefore write
                // into the scene that the next advancing row will fill.
                aEventManager.Events[lWrittenEventsOffset].EventScenes[lIndexScene].SceneLayout = lLayout;

                #region BACKGROUND CHOICE
                // Background priority: a forced background comes first. Next comes a secret-ending
                // picture when ArgumentTags[0] contains SECRETENDING in any case. Otherwise the
                // LOCATION value is used unless it is "ANY". A Cafeteria event then replaces
                // whatever was chosen.
                if (lForcedBackjackEvent != string.Empty)
                {
                    try
                    {
                        string lPathBG, lPathFG;
                        // GetLocationSpritesPath yields a background path and a foreground path
                        // that is empty when there is none. Sprites are loaded and
                        // HasForcedLocation is set only when it returns true.
                        if (GetLocationSpritesPath(lLocation, lForcedBackjackEvent, out lPathBG, out lPathFG, ref result))
                        {
                            aEventManager.Events[lWrittenEventsOffset].EventScenes[lIndexScene].HasForcedLocation = true;
                            aEventManager.Events[lWrittenEventsOffset].EventScenes[lIndexScene].Illustration_BG = (Sprite)Resources.Load(lPathBG, typeof(Sprite));
                            if (lPathFG != string.Empty)
                            {
                                aEventManager.Events[lWrittenEventsOffset].EventScenes[lIndexScene].Illustration_FG = (Sprite)Resources.Load(lPathFG, typeof(Sprite));
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("Error! Unrecognized Forced Location: " + lForcedBackground + " in " + lLocation + " ::: " + e);
                        result = false;
                    }
                }
                else if (aEventManager.Events[lWrittenEventsOffset].ArgumentTags != null && aEventManager.Events[lWrittenEventsOffset].ArgumentTags.Length > 0 && aEventManager.Events[lWrittenEventsOffset].ArgumentTags[0].ToUpper().Contains("SECRETENDING"))
                {
                    // Without SECRETENDING_PICTURE, the generic background is used. With it, the
                    // picture name comes from the lowercased event name with everything from
                    // "_extra" on cut away, so "SecretEnding_X_Extra2" becomes "secretending_x".
                    // Two specific names share one picture.
                    if (!lCloseable)
                        aEventManager.Events[lWrittenEventsOffset].EventScenes[lIndexScene].Illustration_BG = (Sprite)Resources.Load(GetGenericBG(), typeof(Sprite));
                    else
                    {
                        string lpngnam = aEventManager.Events[lWrittenEventsOffset].EventName.ToLower();
                        if (lpngnam.Contains("_extra"))
                            lpngnam = lpngnam.Substring(0, lpngnam.IndexOf("_extra"));
                        if (lpngnam.Contains("secretending_failureorgy") || lpngnam.Contains("secretending_successorgy"))
                            lpngnam = "secretending_orgy";
                        aEventManager.Events[lWrittenEventsOffset].EventScenes[lIndexScene].Illustration_BG = (Sprite)Resources.Load("Illustrations/Endings/Secret/" + lpngnam, typeof(Sprite));
                    }

                }
                #endregion BACKGROUND CHOICE
                else if (lForcedBackground != "ANY")
                {
                    try
                    {
                        // Every scene row parses LOCATION into the event's Location again. An
                        // event with no LOCATION row reaches this point with an empty string,
                        // which Enum.Parse rejects, so each of its scene rows is reported as an
                        // unrecognized location.
                        aEventManager.Events[lWrittenEventsOffset].Location = (ESchoolLocation)Enum.Parse(typeof(ESchoolLocation), lForcedBackground, true);
                        string lPathBG, lPathFG;
                        if (GetLocationSpritesPath(lLocation, lForcedBackground, out lPathBG, out lPathFG, ref result))
                        {
                            aEventManager.Events[lWrittenEventsOffset].EventScenes[lIndexScene].Illustration_BG = (Sprite)Resources.Load(lPathBG, typeof(Sprite));
                            if (lPathFG != string.Empty)
                            {
                                aEventManager.Events[lWrittenEventsOffset].EventScenes[lIndexScene].Illustration_FG = (Sprite)Resources.Load(lPathFG, typeof(Sprite));
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("Error! Unrecognized location: " + lForcedBackground + " in " + lLocation + " ::: " + e);
                        result = false;
                    }
                }

                // Cafeteria events always use the cafeteria background, overriding any choice made
                // above.
                if (aEventManager.Events[lWrittenEventsOffset].EventType == EEventType.Cafeteria)
                    aEventManager.Events[lWrittenEventsOffset].EventScenes[lIndexScene].Illustration_BG = (Sprite)Resources.Load(GetCafeteriaBG(), typeof(Sprite));


                #region VOICE SFX
                // A pending VOICE_SFX goes to this row's scene and is then cleared.
                if (lReadingFlowPath != null && lReadingFlowPath != string.Empty)
                {
                    aEventManager.Events[lWrittenEventsOffset].EventScenes[lIndexScene].SfxId = lReadingFlowPath;
                    lReadingFlowPath = null;
                }
                #endregion VOICE SFX

                #endregion EXECUTION
            }

            //we need to increment a scene count
            if (lYieldHasBeenCalled)
            {
                //add forced outfit change at this scene (cloah to dw, etc)
                if (lForcedOutfits.Count > 0)
                {
                    // Only NPC names are kept, so entry "A:COAT" gives "A". Scenes written while
                    // no outfit is forced are left with the ForcedOutfitForCharacters value they
                    // were created with.
                    aEventManager.Events[lWrittenEventsOffset].EventScenes[lIndexScene].ForcedOutfitForCharacters = new string[lForcedOutfits.Count];
                    for (int k = 0; k < lForcedOutfits.Count; k++)
                    {
                        char[] sep = { ':' };
                        string[] oNPC = lForcedOutfits[k].Split(sep);
                        aEventManager.Events[lWrittenEventsOffset].EventScenes[lIndexScene].ForcedOutfitForCharacters[k] = oNPC[0];
                    }
                }

                // The scene index advances last, after every write above has targeted the current
                // scene.
                lIndexScene++;
            }
        }  //end main loop

        // Closes the last event. Unlike the call inside the loop, this one does not check that
        // lLocation is non-empty, so it also runs when the file declared no event.
        CloseCurrentWrittenEvent(aEventManager, lWrittenEventsOffset, lLocation, lSpeakersInformation, lCameoNPCs_Flows, ref result, aVerboseOnConclusion);

        // The summary is logged only when aVerboseOnConclusion is set, and the return value
        // matches result either way.
        if (result)
        {
            if (aVerboseOnConclusion)
                Debug.Log("---> Events finished processing correctly. Used file: <b>" + mLastFileNameUsed + "</b>");
            return true;
        }
        else
        {
            if (aVerboseOnConclusion)
                Debug.LogWarning("---> Events finished processing with some errors. Used file: <b>" + mLastFileNameUsed + "</b>");
            return false;
        }
    }
}
