/*
 * Prepares editor-side data on an EventManager. SetTweens caches each NPC group sprite's tween
 * components, so later code can reach them without looking them up. The two Parse methods read a
 * named text source through InitParsing and split it into rows with ConstructTextMatrix. A row
 * whose first cell contains ">>>" starts a new entry, and the tagged rows after it fill local
 * variables. The entry is flushed through a Close helper when the next header arrives and once
 * more after the last row. The collected list is then passed to a Write helper, and the method
 * returns whether every row parsed cleanly.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using NGameConstants;

/// <summary>
/// Helper for the EventManager editor script (EventManagerEditor).
/// For organization purposes it is just clutter otherwise.
/// </summary>
public partial class EventManagerEditor_Helper : MonoBehaviour
{
    /// <summary>
    /// Get the tweens already set on the group sprites.
    /// </summary>
    private void SetTweens(EventManager aEventManager)
    {
        // Each named slot gets the TweenWidth and TweenColorNoAlpha found on its uiSprite's
        // GameObject, and its tweenFlag is set back to false. Every slot's uiSprite must be
        // assigned, because each lookup goes through it.
        aEventManager.UISprite_NPC_Solo_1.tweenW = aEventManager.UISprite_NPC_Solo_1.uiSprite.GetComponent<TweenWidth>();
        aEventManager.UISprite_NPC_Solo_1.tweenC = aEventManager.UISprite_NPC_Solo_1.uiSprite.GetComponent<TweenColorNoAlpha>();
        aEventManager.UISprite_NPC_Solo_1.tweenFlag = false;

        aEventManager.UISprite_NPC_Duo_1.tweenW = aEventManager.UISprite_NPC_Duo_1.uiSprite.GetComponent<TweenWidth>();
        aEventManager.UISprite_NPC_Duo_1.tweenC = aEventManager.UISprite_NPC_Duo_1.uiSprite.GetComponent<TweenColorNoAlpha>();
        aEventManager.UISprite_NPC_Duo_1.tweenFlag = false;
        aEventManager.UISprite_NPC_Duo_2.tweenW = aEventManager.UISprite_NPC_Duo_2.uiSprite.GetComponent<TweenWidth>();
        aEventManager.UISprite_NPC_Duo_2.tweenC = aEventManager.UISprite_NPC_Duo_2.uiSprite.GetComponent<TweenColorNoAlpha>();
        aEventManager.UISprite_NPC_Duo_2.tweenFlag = false;

        aEventManager.UISprite_NPC_Trio_1.tweenW = aEventManager.UISprite_NPC_Trio_1.uiSprite.GetComponent<TweenWidth>();
        aEventManager.UISprite_NPC_Trio_1.tweenC = aEventManager.UISprite_NPC_Trio_1.uiSprite.GetComponent<TweenColorNoAlpha>();
        aEventManager.UISprite_NPC_Trio_1.tweenFlag = false;
        aEventManager.UISprite_NPC_Trio_2.tweenW = aEventManager.UISprite_NPC_Trio_2.uiSprite.GetComponent<TweenWidth>();
        aEventManager.UISprite_NPC_Trio_2.tweenC = aEventManager.UISprite_NPC_Trio_2.uiSprite.GetComponent<TweenColorNoAlpha>();
        aEventManager.UISprite_NPC_Trio_2.tweenFlag = false;
        aEventManager.UISprite_NPC_Trio_3.tweenW = aEventManager.UISprite_NPC_Trio_3.uiSprite.GetComponent<TweenWidth>();
        aEventManager.UISprite_NPC_Trio_3.tweenC = aEventManager.UISprite_NPC_Trio_3.uiSprite.GetComponent<TweenColorNoAlpha>();
        aEventManager.UISprite_NPC_Trio_3.tweenFlag = false;

        aEventManager.UISprite_NPC_Quartet_1.tweenW = aEventManager.UISprite_NPC_Quartet_1.uiSprite.GetComponent<TweenWidth>();
        aEventManager.UISprite_NPC_Quartet_1.tweenC = aEventManager.UISprite_NPC_Quartet_1.uiSprite.GetComponent<TweenColorNoAlpha>();
        aEventManager.UISprite_NPC_Quartet_1.tweenFlag = false;
        aEventManager.UISprite_NPC_Quartet_2.tweenW = aEventManager.UISprite_NPC_Quartet_2.uiSprite.GetComponent<TweenWidth>();
        aEventManager.UISprite_NPC_Quartet_2.tweenC = aEventManager.UISprite_NPC_Quartet_2.uiSprite.GetComponent<TweenColorNoAlpha>();
        aEventManager.UISprite_NPC_Quartet_2.tweenFlag = false;
        aEventManager.UISprite_NPC_Quartet_3.tweenW = aEventManager.UISprite_NPC_Quartet_3.uiSprite.GetComponent<TweenWidth>();
        aEventManager.UISprite_NPC_Quartet_3.tweenC = aEventManager.UISprite_NPC_Quartet_3.uiSprite.GetComponent<TweenColorNoAlpha>();
        aEventManager.UISprite_NPC_Quartet_3.tweenFlag = false;
        aEventManager.UISprite_NPC_Quartet_4.tweenW = aEventManager.UISprite_NPC_Quartet_4.uiSprite.GetComponent<TweenWidth>();
        aEventManager.UISprite_NPC_Quartet_4.tweenC = aEventManager.UISprite_NPC_Quartet_4.uiSprite.GetComponent<TweenColorNoAlpha>();
        aEventManager.UISprite_NPC_Quartet_4.tweenFlag = false;

        // Team matching
        aEventManager.UISprite_NPC_Team1to2_T1_1.tweenW = aEventManager.UISprite_NPC_Team1to2_T1_1.uiSprite.GetComponent<TweenWidth>();
        // The team slots follow the counts in their names: Team1to2 has one T1 slot and two T2
        // slots, Team2to2 has two of each, and Team1to3 and Team3to1 have one and three.
        aEventManager.UISprite_NPC_Team1to2_T1_1.tweenC = aEventManager.UISprite_NPC_Team1to2_T1_1.uiSprite.GetComponent<TweenColorNoAlpha>();
        aEventManager.UISprite_NPC_Team1to2_T1_1.tweenFlag = false;
        aEventManager.UISprite_NPC_Team1to2_T2_1.tweenW = aEventManager.UISprite_NPC_Team1to2_T2_1.uiSprite.GetComponent<TweenWidth>();
        aEventManager.UISprite_NPC_Team1to2_T2_1.tweenC = aEventManager.UISprite_NPC_Team1to2_T2_1.uiSprite.GetComponent<TweenColorNoAlpha>();
        aEventManager.UISprite_NPC_Team1to2_T2_1.tweenFlag = false;
        aEventManager.UISprite_NPC_Team1to2_T2_2.tweenW = aEventManager.UISprite_NPC_Team1to2_T2_2.uiSprite.GetComponent<TweenWidth>();
        aEventManager.UISprite_NPC_Team1to2_T2_2.tweenC = aEventManager.UISprite_NPC_Team1to2_T2_2.uiSprite.GetComponent<TweenColorNoAlpha>();
        aEventManager.UISprite_NPC_Team1to2_T2_2.tweenFlag = false;

        aEventManager.UISprite_NPC_Team2to1_T1_1.tweenW = aEventManager.UISprite_NPC_Team2to1_T1_1.uiSprite.GetComponent<TweenWidth>();
        aEventManager.UISprite_NPC_Team2to1_T1_1.tweenC = aEventManager.UISprite_NPC_Team2to1_T1_1.uiSprite.GetComponent<TweenColorNoAlpha>();
        aEventManager.UISprite_NPC_Team2to1_T1_1.tweenFlag = false;
        aEventManager.UISprite_NPC_Team2to1_T1_2.tweenW = aEventManager.UISprite_NPC_Team2to1_T1_2.uiSprite.GetComponent<TweenWidth>();
        aEventManager.UISprite_NPC_Team2to1_T1_2.tweenC = aEventManager.UISprite_NPC_Team2to1_T1_2.uiSprite.GetComponent<TweenColorNoAlpha>();
        aEventManager.UISprite_NPC_Team2to1_T1_2.tweenFlag = false;
        aEventManager.UISprite_NPC_Team2to1_T2_1.tweenW = aEventManager.UISprite_NPC_Team2to1_T2_1.uiSprite.GetComponent<TweenWidth>();
        aEventManager.UISprite_NPC_Team2to1_T2_1.tweenC = aEventManager.UISprite_NPC_Team2to1_T2_1.uiSprite.GetComponent<TweenColorNoAlpha>();
        aEventManager.UISprite_NPC_Team2to1_T2_1.tweenFlag = false;

        aEventManager.UISprite_NPC_Team2to2_T1_1.tweenW = aEventManager.UISprite_NPC_Team2to2_T1_1.uiSprite.GetComponent<TweenWidth>();
        aEventManager.UISprite_NPC_Team2to2_T1_1.tweenC = aEventManager.UISprite_NPC_Team2to2_T1_1.uiSprite.GetComponent<TweenColorNoAlpha>();
        aEventManager.UISprite_NPC_Team2to2_T1_1.tweenFlag = false;
        aEventManager.UISprite_NPC_Team2to2_T1_2.tweenW = aEventManager.UISprite_NPC_Team2to2_T1_2.uiSprite.GetComponent<TweenWidth>();
        aEventManager.UISprite_NPC_Team2to2_T1_2.tweenC = aEventManager.UISprite_NPC_Team2to2_T1_2.uiSprite.GetComponent<TweenColorNoAlpha>();
        aEventManager.UISprite_NPC_Team2to2_T1_2.tweenFlag = false;
        aEventManager.UISprite_NPC_Team2to2_T2_1.tweenW = aEventManager.UISprite_NPC_Team2to2_T2_1.uiSprite.GetComponent<TweenWidth>();
        aEventManager.UISprite_NPC_Team2to2_T2_1.tweenC = aEventManager.UISprite_NPC_Team2to2_T2_1.uiSprite.GetComponent<TweenColorNoAlpha>();
        aEventManager.UISprite_NPC_Team2to2_T2_1.tweenFlag = false;
        aEventManager.UISprite_NPC_Team2to2_T2_2.tweenW = aEventManager.UISprite_NPC_Team2to2_T2_2.uiSprite.GetComponent<TweenWidth>();
        aEventManager.UISprite_NPC_Team2to2_T2_2.tweenC = aEventManager.UISprite_NPC_Team2to2_T2_2.uiSprite.GetComponent<TweenColorNoAlpha>();
        aEventManager.UISprite_NPC_Team2to2_T2_2.tweenFlag = false;

        aEventManager.UISprite_NPC_Team1to3_T1_1.tweenW = aEventManager.UISprite_NPC_Team1to3_T1_1.uiSprite.GetComponent<TweenWidth>();
        aEventManager.UISprite_NPC_Team1to3_T1_1.tweenC = aEventManager.UISprite_NPC_Team1to3_T1_1.uiSprite.GetComponent<TweenColorNoAlpha>();
        aEventManager.UISprite_NPC_Team1to3_T1_1.tweenFlag = false;
        aEventManager.UISprite_NPC_Team1to3_T2_1.tweenW = aEventManager.UISprite_NPC_Team1to3_T2_1.uiSprite.GetComponent<TweenWidth>();
        aEventManager.UISprite_NPC_Team1to3_T2_1.tweenC = aEventManager.UISprite_NPC_Team1to3_T2_1.uiSprite.GetComponent<TweenColorNoAlpha>();
        aEventManager.UISprite_NPC_Team1to3_T2_1.tweenFlag = false;
        aEventManager.UISprite_NPC_Team1to3_T2_2.tweenW = aEventManager.UISprite_NPC_Team1to3_T2_2.uiSprite.GetComponent<TweenWidth>();
        aEventManager.UISprite_NPC_Team1to3_T2_2.tweenC = aEventManager.UISprite_NPC_Team1to3_T2_2.uiSprite.GetComponent<TweenColorNoAlpha>();
        aEventManager.UISprite_NPC_Team1to3_T2_2.tweenFlag = false;
        aEventManager.UISprite_NPC_Team1to3_T2_3.tweenW = aEventManager.UISprite_NPC_Team1to3_T2_3.uiSprite.GetComponent<TweenWidth>();
        aEventManager.UISprite_NPC_Team1to3_T2_3.tweenC = aEventManager.UISprite_NPC_Team1to3_T2_3.uiSprite.GetComponent<TweenColorNoAlpha>();
        aEventManager.UISprite_NPC_Team1to3_T2_3.tweenFlag = false;

        aEventManager.UISprite_NPC_Team3to1_T1_1.tweenW = aEventManager.UISprite_NPC_Team3to1_T1_1.uiSprite.GetComponent<TweenWidth>();
        aEventManager.UISprite_NPC_Team3to1_T1_1.tweenC = aEventManager.UISprite_NPC_Team3to1_T1_1.uiSprite.GetComponent<TweenColorNoAlpha>();
        aEventManager.UISprite_NPC_Team3to1_T1_1.tweenFlag = false;
        aEventManager.UISprite_NPC_Team3to1_T1_2.tweenW = aEventManager.UISprite_NPC_Team3to1_T1_2.uiSprite.GetComponent<TweenWidth>();
        aEventManager.UISprite_NPC_Team3to1_T1_2.tweenC = aEventManager.UISprite_NPC_Team3to1_T1_2.uiSprite.GetComponent<TweenColorNoAlpha>();
        aEventManager.UISprite_NPC_Team3to1_T1_2.tweenFlag = false;
        aEventManager.UISprite_NPC_Team3to1_T1_3.tweenW = aEventManager.UISprite_NPC_Team3to1_T1_3.uiSprite.GetComponent<TweenWidth>();
        aEventManager.UISprite_NPC_Team3to1_T1_3.tweenC = aEventManager.UISprite_NPC_Team3to1_T1_3.uiSprite.GetComponent<TweenColorNoAlpha>();
        aEventManager.UISprite_NPC_Team3to1_T1_3.tweenFlag = false;
        aEventManager.UISprite_NPC_Team3to1_T2_1.tweenW = aEventManager.UISprite_NPC_Team3to1_T2_1.uiSprite.GetComponent<TweenWidth>();
        aEventManager.UISprite_NPC_Team3to1_T2_1.tweenC = aEventManager.UISprite_NPC_Team3to1_T2_1.uiSprite.GetComponent<TweenColorNoAlpha>();
        aEventManager.UISprite_NPC_Team3to1_T2_1.tweenFlag = false;

        // Transition sprites are held in an array, not in named fields, so every element is
        // covered whatever the array's length. Each one also caches a TweenPosition, and its
        // tweenFlag is not touched here.
        for(int i = 0; i < aEventManager.UISprite_NPC_Transitions.Length; i++)
        {
            aEventManager.UISprite_NPC_Transitions[i].tweenW = aEventManager.UISprite_NPC_Transitions[i].uiSprite.GetComponent<TweenWidth>();
            aEventManager.UISprite_NPC_Transitions[i].tweenC = aEventManager.UISprite_NPC_Transitions[i].uiSprite.GetComponent<TweenColorNoAlpha>();
            aEventManager.UISprite_NPC_Transitions[i].tweenP = aEventManager.UISprite_NPC_Transitions[i].uiSprite.GetComponent<TweenPosition>();
        }
    }

    /// <summary>
    /// Reads "secret_endings_conditions" and builds one CSecretEndingConditions per "&gt;&gt;&gt;"
    /// header, using the rows that follow it: &gt;EVENT (event name and accepted choices), &gt;NPC,
    /// &gt;LOVE and &gt;CONTINUITY_SUCCESS. Rows with any other tag are ignored. Each header closes
    /// the entry before it, and the final entry is closed after the loop.
    /// </summary>
    private bool ParseSecretEndingsConditions(EventManager aEventManager)
    {
        // success only ever moves from true to false. No error stops the loop, so a single run
        // logs every faulty row instead of only the first one.
        bool success = true;

        string text;
        // If initialisation fails, the method returns before the loop and before
        // WriteSecretEndingsConditionsArray, so nothing is written.
        if (!this.InitParsing(out text, "secret_endings_conditions"))
        {
            Debug.LogError("Error initialising.");
            return false;
        }

        // Every space in the file is removed before the rows are split, including spaces inside
        // cells. A cell "A, B" therefore becomes "A,B" before the comma splits below.
        text = text.Replace(" ", string.Empty);

        // The result is indexed as row, then cell. Cell 0 holds the tag, such as ">EVENT", and the
        // following cells hold its values.
        string[][] textMatrixOriginal = this.ConstructTextMatrix(text);

        List<EventManager.CSecretEndingConditions> secretEndingsConditionsList = new List<EventManager.CSecretEndingConditions>();

        //Used during parsing
        string lCurrentSecretEndingName = string.Empty;
        // This list and the next one stay parallel. Entry n of lEventsChoicesForConditions holds
        // the accepted choices for the event index at entry n of lConditionsEventsIndexes, because
        // both are appended together below.
        List<int> lConditionsEventsIndexes = new List<int>();
        List<List<NGameConstants.EEventChoiceSelected>> lEventsChoicesForConditions = new List<List<NGameConstants.EEventChoiceSelected>>();
        List<string> lNpcs = new List<string>();
        // These defaults are restored at every header, so an entry that has no >NPC, >LOVE or
        // >CONTINUITY_SUCCESS row closes with Normal, 0 and 0.
        NGameConstants.ESecretEndingNpcRestriction lNpcRestriction = NGameConstants.ESecretEndingNpcRestriction.Normal;
        int lLoveRequired = 0;
        int lContinuityForSuccessRequired = 0;

        //Iterate through text
        for(int i = 0; i < textMatrixOriginal.Length; i++)
        {
            // The row array is changed in place below, with its tag and NPC cells uppercased, so
            // later reads of currentRow see the uppercased values.
            string[] currentRow = textMatrixOriginal[i];

            //Skip blank ones
            if (currentRow[0] == string.Empty)
                continue;

            //Make category uppercase
            currentRow[0] = currentRow[0].ToUpper();

            //Check for secret ending name
            if (currentRow[0].Contains(">>>"))
            {
                //Close open conditions, if needed
                if (lCurrentSecretEndingName != string.Empty)
                {
                    // Nothing is closed at the first header, because no name has been set yet. The
                    // state is reset after this block whether the close succeeded, threw, or was
                    // skipped.
                    try
                    {
                        // success is passed by ref so the helper can mark failures itself. If it
                        // throws, the exception is only logged, so that entry is lost while
                        // parsing goes on.
                        CloseCurrentSecretEndingConditions(ref secretEndingsConditionsList, aEventManager, lCurrentSecretEndingName,
                            lConditionsEventsIndexes, lEventsChoicesForConditions, lNpcs, lNpcRestriction, lLoveRequired, lContinuityForSuccessRequired, ref success);
                    }
                    catch
                    {
                        Debug.LogError("ERROR writing secret ending condition.");
                        success = false;
                    }
                }

                //Reset the variables
                lCurrentSecretEndingName = string.Empty;
                // The same list instances are cleared in place and reused for the next entry, not
                // replaced. This happens only after the previous entry has been handed to the
                // close helper.
                lConditionsEventsIndexes.Clear();
                lEventsChoicesForConditions.Clear();
                lNpcs.Clear();
                lNpcRestriction = NGameConstants.ESecretEndingNpcRestriction.Normal;
                lLoveRequired = 0;
                lContinuityForSuccessRequired = 0;

                //Add the new secret ending conditions
                if (currentRow.Length < 2)
                {
                    // A header without a name leaves lCurrentSecretEndingName empty. The rows
                    // under it are collected, but because the close step at the next header is
                    // skipped for an empty name, they are simply cleared there.
                    Debug.LogError("ERROR. Secret ending missing name!");
                    success = false;
                }
                else
                    lCurrentSecretEndingName = currentRow[1].ToUpper();
            }
            //Check for the event
            else if (currentRow[0] == ">EVENT")
            {
                // An >EVENT row needs three cells: the tag, the event name, and a comma-separated
                // list of accepted choices.
                if (currentRow.Length < 3)
                {
                    Debug.LogError("ERROR. Not enough data for secret ending >EVENT: " + lCurrentSecretEndingName);
                    success = false;
                }
                else
                {
                    // -1 means not found. Because of the break below, the first matching event
                    // wins.
                    int targetEventIndex = -1;

                    //Find out which is the index for the requested event
                    for (int j = 0; j < aEventManager.Events.Length; j++)
                    {
                        // An event name counts as numbered when its first four characters parse as
                        // an int. A name shorter than four characters throws in Substring, and
                        // that throw is caught here as "not numbered".
                        bool isNumerical = false;

                        //Check if the name as an id before (if not, it will trow an exception)
                        try
                        {
                            //Check for an existing number
                            int.Parse(aEventManager.Events[j].EventName.Substring(0, 4));
                            isNumerical = true;
                        }
                        catch
                        {
                            isNumerical = false;
                        }

                        // For numbered names, the first six characters are dropped before
                        // comparing, which are the four digits and the next two characters. Both
                        // sides are uppercased, so the match ignores case.
                        string fixedName = aEventManager.Events[j].EventName.ToUpper();

                        //Remove the id from the event name
                        if (isNumerical)
                            fixedName = fixedName.Substring(6);

                        //Check for a match
                        if (fixedName == currentRow[1].ToUpper())
                        {
                            targetEventIndex = j;
                            break;
                        }
                    }

                    //Check if the index was found
                    if (targetEventIndex == -1)
                    {
                        // When no event matches, neither an index nor a choice list is added, so
                        // the choices on this row are dropped.
                        Debug.LogError("ERROR. Event not found for secret ending: " + lCurrentSecretEndingName + " -> " + currentRow[1]);
                        success = false;
                    }
                    else
                    {
                        // The third cell is split on commas, and each part is parsed as an
                        // EEventChoiceSelected. For example, "a_b,c" gives "ab" and "c", each
                        // matched without regard to case.
                        char[] tokens = { ',' };
                        string[] choicesRequired = currentRow[2].Split(tokens);

                        // The index and an empty choice list are added before the choices are
                        // parsed. If every choice then fails, the event is still recorded, with an
                        // empty list.
                        lConditionsEventsIndexes.Add(targetEventIndex);
                        lEventsChoicesForConditions.Add(new List<NGameConstants.EEventChoiceSelected>());

                        //Add the choices
                        for (int j = 0; j < choicesRequired.Length; j++)
                        {
                            try
                            {
                                choicesRequired[j] = choicesRequired[j].Replace("_", string.Empty);
                                choicesRequired[j] = choicesRequired[j].Replace(" ", string.Empty);
                                NGameConstants.EEventChoiceSelected choice = (NGameConstants.EEventChoiceSelected)Enum.Parse(typeof(NGameConstants.EEventChoiceSelected), choicesRequired[j], true);
                                // The choice is appended to the list added just above, the last
                                // one, which keeps it paired with this row's event index.
                                lEventsChoicesForConditions[lEventsChoicesForConditions.Count - 1].Add(choice);
                            }
                            catch (Exception e)
                            {
                                // A bad choice is logged and skipped, and the other choices on the
                                // row are still kept.
                                Debug.LogError("ERROR recognizing secret ending condition - event choice ::: " + choicesRequired[j] + " in " + lCurrentSecretEndingName + " :: " + e);
                                success = false;
                            }
                        }
                    }
                }
            }
            //Check for the NPC (lover(s))
            else if (currentRow[0] == ">NPC")
            {
                // An >NPC row carries a comma-separated list of NPCs in cell 1. Several >NPC rows
                // in one entry all append to lNpcs.
                if (currentRow.Length < 2)
                {
                    Debug.LogError("ERROR. Not enough data for secret ending >NPC: " + lCurrentSecretEndingName);
                    success = false;
                }
                else
                {
                    // The list is uppercased to match the entries of GameConstants.LovableNpcs.
                    // The literal "NONE" is accepted without looking it up.
                    currentRow[1] = currentRow[1].ToUpper();

                    char[] tokens = { ',' };
                    string[] npcRequired = currentRow[1].Split(tokens);

                    // ---- CHECK FOR VALID NPCs ----
                    bool allNpcsOk = true;

                    //Check if there is correct npc(s)
                    for (int j = 0; j < npcRequired.Length; j++)
                    {
                        //Check for NONE first
                        if (npcRequired[j] == "NONE")
                            continue;

                        // Each entry must be "NONE" or exactly equal to an entry of LovableNpcs.
                        // The first entry that fails stops the check and marks the whole row
                        // invalid.
                        bool continueFlag = false;

                        //Check the list with lovable npcs
                        for (int k = 0; k < NGameConstants.GameConstants.LovableNpcs.Length; k++)
                        {
                            if (NGameConstants.GameConstants.LovableNpcs[k] == npcRequired[j])
                            {
                                continueFlag = true;
                                break;
                            }
                        }

                        //Check if something isn't ok
                        if (!continueFlag)
                        {
                            allNpcsOk = false;
                            break;
                        }
                    }

                    // ---- CHECK FOR THE NEGATION ACTIONS ----
                    //Check special action for negated NPCs
                    if (!allNpcsOk && npcRequired.Length > 0 && npcRequired[0].Contains("NOT_"))
                    {
                        //Check if there are more NPCs restrictions
                        if(npcRequired.Length > 1)
                        {
                            // The negation path runs only when the normal check failed and the
                            // first entry contains "NOT_". It accepts a single entry, so a value
                            // such as "NOT_X,Y" is rejected here.
                            Debug.LogError("ERROR. Negated NPCs don't support several lovers: " + lCurrentSecretEndingName + " -> " + currentRow[1]);
                            success = false;
                        }
                        else
                        {
                            //Remove the "negation"
                            npcRequired[0] = npcRequired[0].Replace("NOT_", string.Empty);

                            //Check if the NPC also has an "NPC" attached - makes it an "and"
                            if(npcRequired[0].Contains("_NPC"))
                            {
                                // For example, "NOT_X_NPC" becomes "X_NPC" and then "X", with
                                // NegatedAndNpc. "NOT_X" becomes "X" with NegatedAny. Replace
                                // removes every occurrence of the substring, not only the first
                                // one.
                                npcRequired[0] = npcRequired[0].Replace("_NPC", string.Empty);
                                lNpcRestriction = NGameConstants.ESecretEndingNpcRestriction.NegatedAndNpc;
                            }
                            else
                                lNpcRestriction = NGameConstants.ESecretEndingNpcRestriction.NegatedAny;

                            //Test again the lover
                            bool continueFlag = false;
                            for (int k = 0; k < NGameConstants.GameConstants.LovableNpcs.Length; k++)
                            {
                                if (NGameConstants.GameConstants.LovableNpcs[k] == npcRequired[0])
                                {
                                    continueFlag = true;
                                    break;
                                }
                            }

                            // If the stripped name is still not a lovable NPC, the restriction
                            // goes back to Normal and the row is rejected below.
                            if (!continueFlag)
                            {
                                allNpcsOk = false;
                                lNpcRestriction = NGameConstants.ESecretEndingNpcRestriction.Normal;
                            }
                            else
                                allNpcsOk = true;
                        }
                    }

                    //Check the flag
                    if (!allNpcsOk)
                    {
                        // An invalid row adds nothing to lNpcs. A valid row adds every entry,
                        // including "NONE", and a negated row adds the stripped name.
                        Debug.LogError("ERROR. Some NPC not valid for secret ending: " + lCurrentSecretEndingName + " -> " + currentRow[1]);
                        success = false;
                    }
                    else
                    {
                        for (int j = 0; j < npcRequired.Length; j++)
                            lNpcs.Add(npcRequired[j]);
                    }
                }
            }
            //Check for the love
            else if (currentRow[0] == ">LOVE")
            {
                if (currentRow.Length < 2)
                {
                    Debug.LogError("ERROR. Not enough data for secret ending >LOVE: " + lCurrentSecretEndingName);
                    success = false;
                }
                else
                {
                    // If an entry has several >LOVE rows, the last one wins.
                    lLoveRequired = Int32.Parse(currentRow[1]);
                }
            }
            //Check for the Continuity for Null ending (unlocks the Success ending)
            else if (currentRow[0] == ">CONTINUITY_SUCCESS")
            {
                if (currentRow.Length < 2)
                {
                    Debug.LogError("ERROR. Not enough data for secret ending >CONTINUITY_SUCCESS: " + lCurrentSecretEndingName);
                    success = false;
                }
                else if (lConditionsEventsIndexes.Count != 1)
                {
                    // >CONTINUITY_SUCCESS is accepted only when exactly one event has been
                    // recorded so far in this entry. It must therefore come after a single
                    // successful >EVENT row, and a second event row makes it fail.
                    Debug.LogError("ERROR. >CONTINUITY_SUCCESS needs an existing event condition: " + lCurrentSecretEndingName);
                    success = false;
                }
                else
                {
                    lContinuityForSuccessRequired = Int32.Parse(currentRow[1]);
                }
            }
        }

        //Add the last one
        try
        {
            // The last entry has no following header to close it, so it is closed here after the
            // loop.
            CloseCurrentSecretEndingConditions(ref secretEndingsConditionsList, aEventManager, lCurrentSecretEndingName,
                            lConditionsEventsIndexes, lEventsChoicesForConditions, lNpcs, lNpcRestriction, lLoveRequired, lContinuityForSuccessRequired, ref success);
        }
        catch
        {
            Debug.LogError("ERROR writing secret ending condition.");
            success = false;
        }

        //Save the array
        WriteSecretEndingsConditionsArray(aEventManager, secretEndingsConditionsList);

        // The collected list was passed to WriteSecretEndingsConditionsArray just before this,
        // whatever the value of success, so a false result still comes with every entry that
        // closed.
        return success;
    }

    //Write the Unlockables conditions text file
    private bool ParseUnlockablesConditions(EventManager aEventManager)
    {
        // Builds a CUnlockableConditions for each ">>>" header in "unlockables_conditions" from
        // the >UNLOCK, >REQUIREMENT and >DESCRIPTION_TEXT rows under it. It uses the same header,
        // close and reset cycle as the secret-endings parser.
        bool success = true;

        string text;
        if (!this.InitParsing(out text, "unlockables_conditions"))
        {
            Debug.LogError("Error initialising.");
            return false;
        }

        // Unlike the secret-endings parser, spaces are not stripped here, so cells keep their
        // spacing and description text stays as written.
        string[][] textMatrixOriginal = this.ConstructTextMatrix(text);

        List<GeneralManager.CUnlockableConditions> unlockablesConditions = new List<GeneralManager.CUnlockableConditions>();

        //Used during parsing
        string lCurrentUnlockableName = string.Empty;
        // lParsedTarget records whether a valid >UNLOCK type was read for the current entry.
        // lUnlockableType is not reset at headers, so it keeps the previous entry's value until a
        // new >UNLOCK parses.
        bool lParsedTarget = false;
        NGameConstants.EUnlockableType lUnlockableType = NGameConstants.EUnlockableType.Event;
        string lUnlockableTarget = string.Empty;
        Sprite lThumbnail = null;
        string lDescription = string.Empty;
        List<GeneralManager.CUnlockableRequirement> lRequirements = new List<GeneralManager.CUnlockableRequirement>();

        //Iterate through text
        for (int i = 0; i < textMatrixOriginal.Length; i++)
        {
            string[] currentRow = textMatrixOriginal[i];

            //Skip blank ones
            if (currentRow[0] == string.Empty)
                continue;

            //Make category uppercase
            currentRow[0] = currentRow[0].ToUpper();

            //Check for unlockable name
            if (currentRow[0].Contains(">>>"))
            {
                //Close open conditions, if needed
                if (lCurrentUnlockableName != string.Empty)
                {
                    // At a header, an open entry is closed only if its >UNLOCK type parsed.
                    // Otherwise it is logged and dropped.
                    if (lParsedTarget == false)
                    {
                        Debug.LogError("ERROR writing unlockable condition (Unlockable target not present): " + lCurrentUnlockableName);
                        success = false;
                    }
                    else
                    {
                        try
                        {
                            // This follows the same pattern as the secret-endings close: failures
                            // are reported through ref success, a throw is logged, and the reset
                            // below runs either way.
                            CloseCurrentUnlockableConditions(ref unlockablesConditions, aEventManager, lCurrentUnlockableName,
                                lUnlockableType, lUnlockableTarget, lRequirements, lThumbnail, lDescription, ref success);
                        }
                        catch
                        {
                            Debug.LogError("ERROR writing unlockable condition. " + lCurrentUnlockableName);
                            success = false;
                        }
                    }
                }

                //Reset the variables
                lCurrentUnlockableName = string.Empty;
                // The requirements list is cleared in place, after the close, and reused for the
                // next entry.
                lParsedTarget = false;
                lUnlockableTarget = string.Empty;
                lThumbnail = null;
                lDescription = string.Empty;
                lRequirements.Clear();

                //Add the new unlockable conditions
                if (currentRow.Length < 2)
                {
                    Debug.LogError("ERROR. Unlockable missing name!");
                    success = false;
                }
                else
                    lCurrentUnlockableName = currentRow[1].ToUpper();
            }
            //Check for the unlock target
            else if (currentRow[0] == ">UNLOCK")
            {
                // The row must have exactly two cells, and the target is written as "TYPE:NAME".
                // For example, "Event:SomeName" splits into "Event" and "SomeName", and any other
                // number of colon-separated parts is rejected.
                if (currentRow.Length != 2)
                {
                    Debug.LogError("ERROR. Not enough data for unlockable >UNLOCK: " + lCurrentUnlockableName);
                    success = false;
                }
                else
                {
                    char[] colonTokens = { ':' };
                    string[] unlockableTarget = currentRow[1].Split(colonTokens);

                    if (unlockableTarget.Length != 2)
                    {
                        Debug.LogError("ERROR. Unlock target not valid: " + lCurrentUnlockableName + " -> " + currentRow[1]);
                        success = false;
                    }
                    else
                    {
                        //Parse unlockable type. Show errors if target doesn't exist
                        try
                        {
                            // The type is parsed without regard to case. lParsedTarget becomes
                            // true only when the parse succeeds, while the target name on the next
                            // line is stored in both cases.
                            lUnlockableType = (NGameConstants.EUnlockableType)Enum.Parse(typeof(NGameConstants.EUnlockableType), unlockableTarget[0], true);
                            lParsedTarget = true;
                        }
                        catch
                        {
                            Debug.LogError("ERROR recognizing unlockable target: " + unlockableTarget[0] + " -> " + lCurrentUnlockableName);
                            success = false;
                        }

                        lUnlockableTarget = unlockableTarget[1];

                        //Check if target exists
                        //Event case
                        if (lParsedTarget && lUnlockableType == NGameConstants.EUnlockableType.Event)
                        {
                            bool foundEvent = false;

                            //Find if event exists
                            for (int j = 0; j < aEventManager.Events.Length; j++)
                            {
                                bool isEventNumerated = false;

                                //Check if the name as an id before (if not, it will trow an exception)
                                try
                                {
                                    //Check for an existing number
                                    int.Parse(aEventManager.Events[j].EventName.Substring(0, 4));
                                    isEventNumerated = true;
                                }
                                catch
                                {
                                    isEventNumerated = false;
                                }

                                // The numbered-prefix removal matches the secret-endings parser,
                                // but nothing is uppercased, so this comparison is case-sensitive.
                                string fixedName = aEventManager.Events[j].EventName;

                                //Remove the id from the event name
                                if (isEventNumerated)
                                    fixedName = fixedName.Substring(6);

                                //Check for a match
                                if (fixedName == lUnlockableTarget)
                                {
                                    foundEvent = true;
                                    break;
                                }
                            }

                            // A missing event is logged, but lParsedTarget stays true, so the
                            // entry still closes at the next header with this target.
                            if (!foundEvent)
                            {
                                Debug.LogError("ERROR. Event not found for unlockable: " + unlockableTarget[1] + " -> " + lCurrentUnlockableName);
                                success = false;
                            }
                        }
                    }
                }
            }
            //Check for Requirements
            else if (currentRow[0] == ">REQUIREMENT")
            {
                //Requirement format is REQUIREMENT_TYPE:DATA...
                if (currentRow.Length != 2)
                {
                    // The row must have exactly two cells. A requirement is written as
                    // "TYPE:DATA", or "TYPE:NPC:COUNT" for EventsSeenWithNpc.
                    Debug.LogError("ERROR. Not enough data for unlockable requirement in: " + lCurrentUnlockableName);
                    success = false;
                }
                else
                {
                    char[] semiColonTokens = { ':' };
                    string[] requirementExpanded = currentRow[1].Split(semiColonTokens);

                    if (requirementExpanded.Length < 2)
                    {
                        Debug.LogError("ERROR. Not enough data for unlockable requirement in: " + lCurrentUnlockableName);
                        success = false;
                    }
                    else
                    {
                        // These are the fallbacks. If the type name fails to parse,
                        // requirementType stays EventsSeen, so the switch runs the EventsSeen
                        // branch on the data.
                        NGameConstants.EUnlockableRequirementType requirementType = NGameConstants.EUnlockableRequirementType.EventsSeen;
                        string dataStr = string.Empty;
                        int dataInt = 0;

                        //Parse requirement type. Show errors if target doesn't exist
                        try
                        {
                            requirementType = (NGameConstants.EUnlockableRequirementType)Enum.Parse(typeof(NGameConstants.EUnlockableRequirementType), requirementExpanded[0], true);
                        }
                        catch
                        {
                            Debug.LogError("ERROR recognizing unlockable requirement: " + requirementExpanded[0] + " -> " + lCurrentUnlockableName);
                            success = false;
                        }

                        //Check the requirements
                        switch (requirementType)
                        {
                            // This branch needs three parts. For example, "EventsSeenWithNpc:x:3"
                            // gives dataStr "X", checked against NpcSpeakers, and dataInt 3.
                            case EUnlockableRequirementType.EventsSeenWithNpc:

                                if(requirementExpanded.Length != 3)
                                {
                                    Debug.LogError("ERROR. Not enough data for unlockable requirement EventsSeenWithNpc in: " + lCurrentUnlockableName);
                                    success = false;
                                }
                                else
                                {
                                    dataStr = requirementExpanded[1].ToUpper();
                                    if (!new List<string>(NGameConstants.GameConstants.NpcSpeakers).Contains(dataStr))
                                    {
                                        Debug.LogError("ERROR Unrecognized npc: " + requirementExpanded[1] + " -> " + lCurrentUnlockableName);
                                        success = false;
                                    }

                                    try
                                    {
                                        dataInt = int.Parse(requirementExpanded[2]);
                                    }
                                    catch
                                    {
                                        Debug.LogError("ERROR recognizing unlockable requirement (numerical data not int): " + requirementExpanded[2] + " -> " + lCurrentUnlockableName);
                                        success = false;
                                    }
                                }

                                break;

                            case EUnlockableRequirementType.EventsSeen:
                            case EUnlockableRequirementType.SecretEndingsCount:
                            case EUnlockableRequirementType.BuyShopItems:

                                // A percent sign is removed before parsing, so "EventsSeen:50%"
                                // gives dataInt 50. Any parts after the second are ignored.
                                requirementExpanded[1] = requirementExpanded[1].Replace("%", string.Empty);

                                try
                                {
                                    dataInt = int.Parse(requirementExpanded[1]);
                                }
                                catch
                                {
                                    Debug.LogError("ERROR recognizing unlockable requirement (numerical data not int): " + requirementExpanded[1] + " -> " + lCurrentUnlockableName);
                                    success = false;
                                }

                                break;

                            case EUnlockableRequirementType.SecretEndingWithNpc:
                            case EUnlockableRequirementType.SuccessEndingWithNpc:
                            case EUnlockableRequirementType.SuccessOrSecretEndingWithNpc:

                                // These types take only an NPC name, which may also be "ALLNPCS".
                                // dataInt stays 0.
                                dataStr = requirementExpanded[1].ToUpper();

                                //Check if it is an existing npc
                                if (dataStr != "ALLNPCS" && !new List<string>(NGameConstants.GameConstants.NpcSpeakers).Contains(dataStr))
                                {
                                    Debug.LogError("ERROR Unrecognized npc: " + requirementExpanded[1] + " -> " + lCurrentUnlockableName);
                                    success = false;
                                }

                                break;

                            default:
                                // This catches EUnlockableRequirementType values that the cases
                                // above do not handle.
                                Debug.LogError("REQUIREMENT NOT SUPPORTED (update the code!): " + requirementType + " -> " + lCurrentUnlockableName);
                                success = false;
                                break;
                        }

                        // The requirement is added even after errors, carrying whatever type and
                        // data were parsed, so the list holds one requirement per well-formed row.
                        lRequirements.Add(new GeneralManager.CUnlockableRequirement(
                            requirementType,
                            dataStr,
                            dataInt));
                    }
                }
            }
            //Optional - Thumbnail
            else if (currentRow[0] == ">SPRITE_PATH")
            {
            }
            //Optional - Description
            else if (currentRow[0] == ">DESCRIPTION_TEXT")
            {
                // The row must have exactly two cells. The text is kept exactly as written, with
                // its case and spaces, and a later description row overwrites an earlier one.
                if (currentRow.Length != 2)
                {
                    Debug.LogError("ERROR. Not enough data for unlockable requirement in: " + lCurrentUnlockableName);
                    success = false;
                }
                else
                {
                    lDescription = currentRow[1];
                }
            }
        }

        //Add the last one
        try
        {
            // The last entry has no following header to close it, so it is closed here after the
            // loop.
            CloseCurrentUnlockableConditions(ref unlockablesConditions, aEventManager, lCurrentUnlockableName,
                lUnlockableType, lUnlockableTarget, lRequirements, lThumbnail, lDescription, ref success);
        }
        catch
        {
            Debug.LogError("ERROR writing unlockable condition.");
            success = false;
        }

        //Save the array
        WriteUnlockablesConditionsArray(aEventManager, unlockablesConditions);

        // WriteUnlockablesConditionsArray ran just before this whatever the value of success, so
        // the caller gets the written list together with a flag telling whether any row failed.
        return success;
    }
}
