/*
 * Filters candidate story events for the current player by event type and by the npcs they
 * involve, then passes what is left to shared selection helpers and returns an index into Events,
 * or LastStandardEvent + 1 as the default when nothing fits. Every picker takes the same
 * three-tier array of candidate indices, and each kept event stays in the tier it came from before
 * CheckMoreTagsRule and GetSuitableEventFromPriorities choose one. The good relationship and big
 * plotline pickers fall back to the normal-event picker, and the love-choice and big plotline
 * pickers call themselves again with narrower input. CalculateGoodRelationshipEventsToPlay
 * separately fills the shared mGoodRelationshipPlayersChosen lists, and GetInteractive_A_Event
 * reports through ref parameters which players take part.
 */
using UnityEngine;
using System.Collections.Generic;
using NGameConstants;

public partial class EventManager : MonoBehaviour {

    //*********************************************************************************************
    #region GOOD RELATIONSHIP FLOW

    private void CalculateGoodRelationshipEventsToPlay()
    {
        // Picks the players that qualify for good relationship events and pairs each with one npc.
        // The results go into the parallel lists mGoodRelationshipPlayersChosen and
        // mGoodRelationshipPlayersChosen_Npcs, where entry k of one belongs with entry k of the
        // other. The flag makes this work run only once while it stays set.
        if (mGoodRelationshipCalculatedFlag)
            return;

        // The flag is set before any early return, so a turn with nobody eligible or a failed
        // lookup still counts as computed. In those cases the result lists keep whatever they held
        // before.
        mGoodRelationshipCalculatedFlag = true;
        List<EPlayerColor> lPlayersToPlay = new List<EPlayerColor>();
        List<List<string>> lChosenNpcsFromPlayers = new List<List<string>>();
        // Collects every active player whose top love score reaches
        // LovePointsNeededForGoodRelationship, along with that player's top npcs. lPlayersToPlay
        // and lChosenNpcsFromPlayers stay index-aligned.
        for (int i = 0; i < GameManager.Instance.ActivePlayers.Count; i++)
        {
            int lCurrentPlayerLovePoints = 0;
            List<string> lCurrentPlayerNpcsWithMostLovePoints = GameManager.Instance.GetNpcsWithMostLovePoints(
                GameManager.Instance.ActivePlayers[i], out lCurrentPlayerLovePoints);

            if (lCurrentPlayerLovePoints >= GameManager.Instance.LovePointsNeededForGoodRelationship)
            {
                lPlayersToPlay.Add(GameManager.Instance.ActivePlayers[i]);
                lChosenNpcsFromPlayers.Add(lCurrentPlayerNpcsWithMostLovePoints);
            }
        }

        if (lPlayersToPlay.Count == 0)
        {//No one to play
            return;
        }
        else if (lPlayersToPlay.Count == 1)
        {//Only one player to play
            // A qualifying player with no top npc is logged and skipped, and the result lists are
            // not created.
            if (lChosenNpcsFromPlayers[0].Count <= 0)
            {
                GeneralManager.Instance.LogToFileOrConsole("ERROR getting lovers for good relationship.", true, false);
                return;
            }

            // The result lists are built fresh here and replace any earlier selection.
            mGoodRelationshipPlayersChosen = new List<EPlayerColor>();
            mGoodRelationshipPlayersChosen_Npcs = new List<string>();

            mGoodRelationshipPlayersChosen.Add(lPlayersToPlay[0]);
            // When top npcs are tied, the locked interest wins if it is among them; otherwise a
            // prearranged random pick chooses among the tied npcs.
            if (lChosenNpcsFromPlayers[0].Count == 1)
            {//1 Love interest
                mGoodRelationshipPlayersChosen_Npcs.Add(lChosenNpcsFromPlayers[0][0]);
            }
            else if (lChosenNpcsFromPlayers[0].Contains(GameManager.Instance.GetPlayerLockedInterest(lPlayersToPlay[0])))
            {//2 Love interests. Locked one is in. He is the one to play. 
                mGoodRelationshipPlayersChosen_Npcs.Add(GameManager.Instance.GetPlayerLockedInterest(lPlayersToPlay[0]));
            }
            else
            {//2 Love interests. Neither are locked. Choose random.
                mGoodRelationshipPlayersChosen_Npcs.Add(
              lChosenNpcsFromPlayers[0][GeneralManager.Instance.GetPrearrangedRandom(0, lChosenNpcsFromPlayers[0].Count)]
              );
            }
        }
        else
        {//Both playes are eligible for the good relationship events.
            // With two or more eligible players, the players are ranked by love points toward
            // their first top npc. They are then paired so that the two chosen npcs differ.
            mGoodRelationshipPlayersChosen = new List<EPlayerColor>();
            mGoodRelationshipPlayersChosen_Npcs = new List<string>();
            int lHighestLovePoints = 0;
            int lHighestIndex = 0;
            //Get the player with the highest npc love points.
            for (int i = 0; i < lPlayersToPlay.Count; i++)
            {
                int lCurrentplayerLovePoints = GameManager.Instance.GetLovePointsFromPlayerToNpc(
               lPlayersToPlay[i],
               lChosenNpcsFromPlayers[i][0]);
                // Because of >=, a tie goes to the later player: scores of 6 and 6 give
                // lHighestIndex 1.
                if (lCurrentplayerLovePoints >= lHighestLovePoints)
                {
                    lHighestLovePoints = lCurrentplayerLovePoints;
                    lHighestIndex = i;
                }
            }
            //Get second player with their highest love points
            lHighestLovePoints = 0;
            // Starts as the other of the first two indices, so it holds a valid index even if
            // every remaining score is zero. The loop then takes the best-scoring player other
            // than lHighestIndex.
            int lSecondIndex = (lHighestIndex == 0) ? 1 : 0;
            for (int i = 0; i < lPlayersToPlay.Count; i++)
            {
                if (i != lHighestIndex)
                {
                    int lCurrentplayerLovePoints = GameManager.Instance.GetLovePointsFromPlayerToNpc(
                    lPlayersToPlay[i],
                    lChosenNpcsFromPlayers[i][0]);
                    if (lCurrentplayerLovePoints >= lHighestLovePoints)
                    {
                        lHighestLovePoints = lCurrentplayerLovePoints;
                        lSecondIndex = i;
                    }
                }
            }

            // Whichever player has a single top npc keeps it, and the other player takes the first
            // candidate that differs. Example: highest [X] and second [X, Y] give highest X and
            // second Y. If second had only [X], no second pair is added and only one player is
            // chosen.
            if (lChosenNpcsFromPlayers[lHighestIndex].Count == 1)
            {//If player with highest love points only has 1 option to play, that one is the npc of that player to play 
                //Add that player/npc
                mGoodRelationshipPlayersChosen.Add(lPlayersToPlay[lHighestIndex]);
                mGoodRelationshipPlayersChosen_Npcs.Add(lChosenNpcsFromPlayers[lHighestIndex][0]);

                //Now search for a suitable player for his npc
                for (int i = 0; i < lChosenNpcsFromPlayers[lSecondIndex].Count; i++)
                {
                    // Skips the npc already taken, so the two chosen players never share one.
                    if (lChosenNpcsFromPlayers[lSecondIndex][i] != lChosenNpcsFromPlayers[lHighestIndex][0])
                    {//First found is suitable
                        mGoodRelationshipPlayersChosen.Add(lPlayersToPlay[lSecondIndex]);
                        mGoodRelationshipPlayersChosen_Npcs.Add(lChosenNpcsFromPlayers[lSecondIndex][i]);
                        break;
                    }
                }
            }
            else if (lChosenNpcsFromPlayers[lSecondIndex].Count == 1)
            {//Do the same with second player
                //Add that player/npc
                mGoodRelationshipPlayersChosen.Add(lPlayersToPlay[lSecondIndex]);
                mGoodRelationshipPlayersChosen_Npcs.Add(lChosenNpcsFromPlayers[lSecondIndex][0]);

                //Now search for a suitable player for his npc
                for (int i = 0; i < lChosenNpcsFromPlayers[lHighestIndex].Count; i++)
                {
                    if (lChosenNpcsFromPlayers[lHighestIndex][i] != lChosenNpcsFromPlayers[lSecondIndex][0])
                    {//First found is suitable
                        mGoodRelationshipPlayersChosen.Add(lPlayersToPlay[lHighestIndex]);
                        mGoodRelationshipPlayersChosen_Npcs.Add(lChosenNpcsFromPlayers[lHighestIndex][i]);
                        break;
                    }
                }
            }
            else
            {//If both players hav no lock. We had the highest love points player
                //Add that player/npc
                mGoodRelationshipPlayersChosen.Add(lPlayersToPlay[lHighestIndex]);
                // Both players have several tied npcs. The highest player takes their first one,
                // and the second player takes their first npc that differs from it.
                mGoodRelationshipPlayersChosen_Npcs.Add(lChosenNpcsFromPlayers[lHighestIndex][0]);

                //Now search for a suitable player for his npc
                for (int i = 0; i < lChosenNpcsFromPlayers[lSecondIndex].Count; i++)
                {
                    if (lChosenNpcsFromPlayers[lSecondIndex][i] != lChosenNpcsFromPlayers[lHighestIndex][0])
                    {//First found is suitable
                        mGoodRelationshipPlayersChosen.Add(lPlayersToPlay[lSecondIndex]);
                        mGoodRelationshipPlayersChosen_Npcs.Add(lChosenNpcsFromPlayers[lSecondIndex][i]);

                        break;
                    }
                }
            }


        }
    }


    /// <summary>
    /// Returns a LoveChoice event whose lovers include both of the current player's two
    /// highest-interest npcs, with aIgnoreNpc kept out of that pair. An empty aIgnoreNpc marks the
    /// first attempt. If the first attempt fails, one retry is made that ignores the second npc.
    /// </summary>
    private int GetLoveChoiceEventForCurrentPlayerHighestInterestNpcs(List<int>[] aSuitableEvents, string aIgnoreNpc = "")
    {
        if (GameManager.Instance == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR. GetLoveChoiceEventForCurrentPlayerHighestInterestNpcs Function not supported if no GameManager", true);
            // Without a GameManager there is no player data to filter by, so the default event is
            // returned.
            return LastStandardEvent + 1;
        }

        //****************************************************
        //Check to avoid crash if nothing found in previous steps (and event to update stanion not found)
        //****************************************************
        if (aSuitableEvents == null || aSuitableEvents.Length <= 0 || aSuitableEvents[0] == null)
        {
            // Returns the default when there are no candidate tiers to filter.
            return LastStandardEvent + 1;
        }

        // The three result tiers mirror the three input tiers, so an event keeps the priority
        // level it came in with.
        List<int>[] lList = new List<int>[3];
        lList[0] = new List<int>();
        lList[1] = new List<int>();
        lList[2] = new List<int>();

        int[] lPoints;
        string[] lNpcs = GameManager.Instance.GetAny2HighestInterestNpcsFromPlayer(
            GameManager.Instance.CurrentPlayerColor, out lPoints, aIgnoreNpc);

        // When no first-interest npc comes back, a random lovable npc is used instead. The npc in
        // the second slot and the ignored npc are left out, so the pair stays distinct.
        // Random.Range with int bounds excludes the upper bound, so the index stays within the
        // list.
        if (lNpcs[0] == string.Empty)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! No Love interests for player!", false, true);

            List<string> lPossibles = new List<string>(GameConstants.LovableNpcs);

            for (int i = lPossibles.Count - 1; i >= 0; i--)
            {
                if (lPossibles[i] == lNpcs[1] || lPossibles[i] == aIgnoreNpc)
                {
                    lPossibles.RemoveAt(i);
                }
            }

            lNpcs[0] = lPossibles[Random.Range(0, lPossibles.Count)];
        }

        // Same fallback for the second slot, which now excludes the npc placed in the first slot.
        if (lNpcs[1] == string.Empty)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! No Love interests for player!", false, true);

            List<string> lPossibles = new List<string>(GameConstants.LovableNpcs);

            for (int i = lPossibles.Count - 1; i >= 0; i--)
            {
                if (lPossibles[i] == lNpcs[0] || lPossibles[i] == aIgnoreNpc)
                {
                    lPossibles.RemoveAt(i);
                }
            }

            lNpcs[1] = lPossibles[Random.Range(0, lPossibles.Count)];
        }

        for (int j = 0; j < 3; j++)
        {
            for (int i = 0; i < aSuitableEvents[j].Count; i++)
            {
                // Keeps only LoveChoice events that involve both chosen npcs.
                if (Events[aSuitableEvents[j][i]].EventType == EEventType.LoveChoice)
                {
                    List<string> lLovers = GetAllLoversForEvent(aSuitableEvents[j][i]);
                    if (lLovers.Contains(lNpcs[0]) && lLovers.Contains(lNpcs[1]))
                    {
                        lList[j].Add(aSuitableEvents[j][i]);
                    }
                }
            }
        }

        if (lList[0].Count == 0 && lList[1].Count == 0 && lList[2].Count == 0)
        {
            // Example: top npcs X and Y share no LoveChoice event, so the retry passes Y as
            // aIgnoreNpc. If the retry also fails, its non-empty aIgnoreNpc sends it to the
            // default branch, so the recursion never goes deeper than one level.
            if (aIgnoreNpc == string.Empty)
            {
                GeneralManager.Instance.LogToFileOrConsole("Love choice " + GameManager.Instance.CurrentTurn + ": No love choice available for "
                  + lNpcs[0] + " & " + lNpcs[1] + ". Trying with other npcs.", false, true);
                return GetLoveChoiceEventForCurrentPlayerHighestInterestNpcs(aSuitableEvents, lNpcs[1]);
            }
            else
            {
                GeneralManager.Instance.LogToFileOrConsole("Love choice " + GameManager.Instance.CurrentTurn + ": No suitable event found!!! "
               + "(with " + lNpcs[0] + " & " + lNpcs[1] + ") Playing default.", false, true);
                return LastStandardEvent + 1;
            }
        };

        //Only 3 different outcomes possible
        CheckMoreTagsRule(ref lList);

        // Unlike the good relationship, item, big plotline and interactive pickers, this path also
        // runs CalculateChanceLocatedEvents, which returns a replacement tier array.
        lList = CalculateChanceLocatedEvents(lList);

        int lPosibleEvent = GetSuitableEventFromPriorities(lList, EEventType.LoveChoice);

        if (GeneralManager.Instance.DebugMode &&
            GeneralManager.Instance.Debug_PrintEventsChosen)
        {
            GeneralManager.Instance.LogToFileOrConsole("-EVENTCHOOSE: Chose LoveChoice: " + Events[lPosibleEvent].EventName);
        }

        return lPosibleEvent;
    }


    /// <summary>
    /// used to get posible normal event to play for current player. Locked interest has priority for this event
    /// </summary>
    /// <param name="aSuitableEvents"></param>
    /// <returns></returns>
    private int GetNormalEventForCurrentPlayerLockedInterest(List<int>[] aSuitableEvents)
    {
        if (GameManager.Instance == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR. GetNormalEventForCurrentPlayerLockedInterest Function not supported if no GameManager", true);
            return LastStandardEvent + 1;
        }

        //****************************************************
        //Check to avoid crash if nothing found in previous steps (and event to update stanion not found)
        //****************************************************
        if (aSuitableEvents == null || aSuitableEvents.Length <= 0 || aSuitableEvents[0] == null)
        {
            return LastStandardEvent + 1;
        }

        List<int>[] lList = new List<int>[3];
        lList[0] = new List<int>();
        lList[1] = new List<int>();
        lList[2] = new List<int>();

        // A missing locked interest is repaired by locking a prearranged random lovable npc for
        // the player, and then the method starts over. The restart reads the lock again, so ending
        // the recursion depends on that lock taking effect.
        string lNpc = GameManager.Instance.GetPlayerLockedInterest(GameManager.Instance.CurrentPlayerColor);
        if (lNpc == string.Empty)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Player should have a locked interest npc by now.", true, false);
            GameManager.Instance.LockMaxInterestFromPlayerToNpc(
                GameManager.Instance.CurrentPlayerColor,
                GameConstants.LovableNpcs[GeneralManager.Instance.GetPrearrangedRandom(0,GameConstants.LovableNpcs.Length)]);
            return GetNormalEventForCurrentPlayerLockedInterest(aSuitableEvents);
        }

        for (int j = 0; j < 3; j++)
        {
            for (int i = 0; i < aSuitableEvents[j].Count; i++)
            {
                // Only Normal events that involve the locked npc are kept, each in its original
                // tier.
                if (Events[aSuitableEvents[j][i]].EventType == EEventType.Normal)
                {
                    List<string> lLovers = GetAllLoversForEvent(aSuitableEvents[j][i]);
                    if (lLovers.Contains(lNpc))
                    {
                        lList[j].Add(aSuitableEvents[j][i]);
                    }
                }
            }
        }

        // Unlike the love-choice picker, there is no retry with another npc; an empty result goes
        // straight to the default event.
        if (lList[0].Count == 0 && lList[1].Count == 0 && lList[2].Count == 0)
        {
            GeneralManager.Instance.LogToFileOrConsole("Normal event " + GameManager.Instance.CurrentTurn + ": No suitable event found!!!"
           + " Playing default", false, true);
            return LastStandardEvent + 1;
        };

       

        //Only 3 different outcomes possible
        CheckMoreTagsRule(ref lList);

        lList = CalculateChanceLocatedEvents(lList);

        int lPosibleEvent = GetSuitableEventFromPriorities(lList, EEventType.Normal);

        if (GeneralManager.Instance.DebugMode &&
            GeneralManager.Instance.Debug_PrintEventsChosen)
        {
            GeneralManager.Instance.LogToFileOrConsole("-EVENTCHOOSE: Chose Normal: " + Events[lPosibleEvent].EventName);
        }

        return lPosibleEvent;
    }

    /// <summary>
    /// returns event from aSuitablesEvents which are good relationships tryinf to get the npc locked of current player
    /// </summary>
    /// <param name="aSuitableEvents">possible events</param>
    /// <param name="aNpcToSearch">npc the event must involve</param>
    /// <returns></returns>
    private int GetGoodRelationshipEventForCurrentPlayerLockedInterest(List<int>[] aSuitableEvents, string aNpcToSearch)
    {
        if (GameManager.Instance == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR. GetGoodRelationshipEventForCurrentPlayerLockedInterest Function not supported if no GameManager", true);
            return LastStandardEvent + 1;
        }

        //****************************************************
        //Check to avoid crash if nothing found in previous steps (and event to update stanion not found)
        //****************************************************
        if (aSuitableEvents == null || aSuitableEvents.Length <= 0 || aSuitableEvents[0] == null)
        {
            return LastStandardEvent + 1;
        }

        //Ensure theres an event to play
        List<int>[] lList = new List<int>[3];
        lList[0] = new List<int>();
        lList[1] = new List<int>();
        lList[2] = new List<int>();

        for (int j = 0; j < 3; j++)
            for (int i = 0; i < aSuitableEvents[j].Count; i++)
            {
                // The npc comes from the caller rather than from the locked interest, so any
                // GoodRelationship event whose lovers include aNpcToSearch matches.
                if (Events[aSuitableEvents[j][i]].EventType == EEventType.GoodRelationship)
                {
                    List<string> lLovers = GetAllLoversForEvent(aSuitableEvents[j][i]);
                    if (lLovers.Contains(aNpcToSearch))
                        lList[j].Add(aSuitableEvents[j][i]);
                }
            }

        if (lList[0].Count == 0 && lList[1].Count == 0 && lList[2].Count == 0)
        {
            GeneralManager.Instance.LogToFileOrConsole("Good relationship event " + GameManager.Instance.CurrentTurn + ": No suitable event found."
             ,false ,true);
            // With no matching event, the player still gets a turn through the normal-event picker
            // for their locked interest, which has its own default fallback.
            return GetNormalEventForCurrentPlayerLockedInterest(aSuitableEvents);
        }


        CheckMoreTagsRule(ref lList);

        int lPosibleEvent = GetSuitableEventFromPriorities(lList, EEventType.GoodRelationship);

        if (GeneralManager.Instance.DebugMode &&
            GeneralManager.Instance.Debug_PrintEventsChosen)
        {
            GeneralManager.Instance.LogToFileOrConsole("-EVENTCHOOSE: Chose GoodRelationship: " + Events[lPosibleEvent].EventName);
        }
        return lPosibleEvent;
    }

    /// <summary>
    /// Trys to get a starting event for a Item event for the current player. Returns LastStandardEvent + 1 if not found;
    /// </summary>
    /// <param name="aSuitableEvents"></param>
    /// <returns></returns>
    private int TryGetItemStartingEvent(List<int>[] aSuitableEvents)
    {
        if (GameManager.Instance == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR. TryGetItemStartingEvent Function not supported if no GameManager", true);
            return LastStandardEvent + 1;
        }

        //****************************************************
        //Check to avoid crash if nothing found in previous steps (and event to update stanion not found)
        //****************************************************
        if (aSuitableEvents == null || aSuitableEvents.Length <= 0 || aSuitableEvents[0] == null)
        {
            return LastStandardEvent + 1;
        }

        List<int>[] lList = new List<int>[3];
        lList[0] = new List<int>();
        lList[1] = new List<int>();
        lList[2] = new List<int>();

        for (int j = 0; j < 3; j++)
            for (int i = 0; i < aSuitableEvents[j].Count; i++)
            {
                // An item event qualifies only as the initialized root of a continuity chain that
                // fits in the remaining turns. Example: TurnsCount 20 and CurrentTurn 17 leave 3,
                // so a chain length of 3 is kept and a length of 4 is not.
                if (Events[aSuitableEvents[j][i]].EventType == EEventType.Item &&
                    Events[aSuitableEvents[j][i]].ContinuityData != null &&
                    Events[aSuitableEvents[j][i]].ContinuityData.Initialized &&
                    Events[aSuitableEvents[j][i]].ContinuityData.IsContinuityRoot &&
                    Events[aSuitableEvents[j][i]].ContinuityData.ContinuityEventLengthFromThisNode <= GameManager.Instance.TurnsCount - GameManager.Instance.CurrentTurn)
                {
                    lList[j].Add(aSuitableEvents[j][i]);
                }
            }

        // Unlike the other pickers, nothing is logged here when no item event fits.
        if (lList[0].Count == 0 && lList[1].Count == 0 && lList[2].Count == 0)
        {
            return LastStandardEvent + 1;
        };



        //Check if cult ring has more conditions
        for (int j = 0; j < 3; j++)
            for (int i = lList[j].Count - 1; i >= 0; i--)
            {
                // The loop runs backwards so that RemoveAt does not shift entries not yet visited.
                // Events whose name contains CultRing are dropped when the current player has an
                // active or ended big plotline.
                if (Events[lList[j][i]].EventName.Contains("CultRing"))
                {
                    if (GameManager.Instance.HasCurrentPlayerAnActiveBigPlotline() ||
                        GameManager.Instance.HasCurrentPlayerAnEndedBigPlotline())
                    {
                        lList[j].RemoveAt(i);
                    }
                }
            }

        // CheckMoreTagsRule takes the tiers by ref, so it can replace the array itself as well as
        // change its lists.
        CheckMoreTagsRule(ref lList);

        //Only 3 different outcomes possible
        int lPosibleEvent = GetSuitableEventFromPriorities(lList, EEventType.Item);

        if (GeneralManager.Instance.DebugMode &&
            GeneralManager.Instance.Debug_PrintEventsChosen)
        {
            GeneralManager.Instance.LogToFileOrConsole("-EVENTCHOOSE: Chose Item: " + Events[lPosibleEvent].EventName);
        }
        return lPosibleEvent;
    }

    /// <summary>
    /// used to get posible bigplotline to play for current player. Locked interest has priority for this event
    /// </summary>
    /// <param name="aSuitableEvents"></param>
    /// <returns></returns>
    private int GetBigPlotlineStartingEventForCurrentPlayerLockedInterest(List<int>[] aSuitableEvents)
    {
        if (GameManager.Instance == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR. GetBigPlotlineStartingEventForCurrentPlayerLockedInterest Function not supported if no GameManager", true);
            return LastStandardEvent + 1;
        }

        //****************************************************
        //Check to avoid crash if nothing found in previous steps (and event to update stanion not found)
        //****************************************************
        if (aSuitableEvents == null || aSuitableEvents.Length <= 0 || aSuitableEvents[0] == null)
        {
            return LastStandardEvent + 1;
        }

        List<int>[] lList = new List<int>[3];
        lList[0] = new List<int>();
        lList[1] = new List<int>();
        lList[2] = new List<int>();

        string lNpc = GameManager.Instance.GetPlayerLockedInterest(GameManager.Instance.CurrentPlayerColor);
        // Same repair as in the normal-event picker: a random lovable npc is locked and the method
        // restarts, reading the lock again.
        if (lNpc == string.Empty)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Player should have a locked interest npc by now.", true, false);
            GameManager.Instance.LockMaxInterestFromPlayerToNpc(
                GameManager.Instance.CurrentPlayerColor,
                GameConstants.LovableNpcs[GeneralManager.Instance.GetPrearrangedRandom(0, GameConstants.LovableNpcs.Length)]);
            return GetBigPlotlineStartingEventForCurrentPlayerLockedInterest(aSuitableEvents);
        }

        for (int j = 0; j < 3; j++)
        {
            for (int i = 0; i < aSuitableEvents[j].Count; i++)
            {
                //if event is null, was deleted (plot blocks) or not plot block specified
                if (Events[aSuitableEvents[j][i]] != null &&
                    Events[aSuitableEvents[j][i]].EventType == EEventType.BigPlotline &&
                    Events[aSuitableEvents[j][i]].ContinuityData != null &&
                    Events[aSuitableEvents[j][i]].ContinuityData.Initialized &&
                    Events[aSuitableEvents[j][i]].ContinuityData.IsContinuityRoot &&
                    Events[aSuitableEvents[j][i]].ContinuityData.ContinuityEventLengthFromThisNode <= GameManager.Instance.TurnsCount - GameManager.Instance.CurrentTurn)
                {//Is a good big plotlines
                    // Events forbidden earlier by a pending penalty are skipped here. This is what
                    // lets the penalty retry below make progress.
                    if (mBigPlotlinesForbidden != null && mBigPlotlinesForbidden.Contains(aSuitableEvents[j][i]))
                    {
                        continue;
                    }

                    List<string> lLovers = GetAllLoversForEvent(aSuitableEvents[j][i]);
                    if (lLovers != null && lLovers.Contains(lNpc) && lList[j] != null)
                    {
                        lList[j].Add(aSuitableEvents[j][i]);
                    }
                }
            }
        }

        // If no plotline exists for the locked npc, a normal event for the same npc is used
        // instead.
        if (lList != null && lList[0] != null && lList[0].Count == 0 && lList[1] != null && lList[1].Count == 0 && lList[2] != null && lList[2].Count == 0)
        {
            GeneralManager.Instance.LogToFileOrConsole("Big plotline event " + GameManager.Instance.CurrentTurn + ": No suitable event found."
     ,false ,false);
            return GetNormalEventForCurrentPlayerLockedInterest(aSuitableEvents);
        }

        //ILLUMINATI do not let have verdelets
        if (lNpc == EChoosableInterests.VERA.ToString() &&
            GameManager.Instance.DoesPlayerHaveItem(GameManager.Instance.CurrentPlayerColor, "illuminati"))
        {
            // When the locked interest is VERA and the player holds the item named illuminati, big
            // plotlines are skipped in favour of a normal event.
            return GetNormalEventForCurrentPlayerLockedInterest(aSuitableEvents);
        }

        // For DAMIEN, an event whose name contains Hair1 is kept only if secretending_damien_fight
        // appears in the all-time seen endings; otherwise it is removed. The break after RemoveAt
        // ends that tier's scan, so at most one such event per tier is removed and the index shift
        // never matters.
        if(lNpc == EChoosableInterests.DAMIEN.ToString())
        {
            for (int j = 0; j < 3; j++)
            {
                for (int i = 0; i < lList[j].Count; i++)
                {
                    if(Events[lList[j][i]].EventName.Contains("Hair1"))
                    {
                        bool lFoundAlreadySeen = false;
                        for (int k = 0; k < GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Count; k++)
                        {
                            if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[k].Contains("secretending_damien_fight"))
                            {//Secret ending repeats, he can have any turn
                                lFoundAlreadySeen = true;
                                break;
                            }
                        }

                        if(!lFoundAlreadySeen)
                        {//Not found, remove
                            lList[j].RemoveAt(i);
                            break;
                        }
                    }
                }
            }

            // The removal may have emptied every tier, so the check is repeated before selection.
            if (lList[0].Count == 0 && lList[1].Count == 0 && lList[2].Count == 0)
            {
                GeneralManager.Instance.LogToFileOrConsole("Big plotline event " + GameManager.Instance.CurrentTurn + ": No suitable event found."
         , false, false);
                return GetNormalEventForCurrentPlayerLockedInterest(aSuitableEvents);
            }
        }

        CheckMoreTagsRule(ref lList);

        //Only 3 different outcomes possible
        int lPosibleEvent = GetSuitableEventFromPriorities(lList, EEventType.BigPlotline);

        //If its a big event with penalty, and penalty in turn
        int lPenaltyLeft = 0;
        // A chosen event with a positive penalty count is not played now. Its name without the
        // first six characters is queued once in mBigPlotlinePenaltiesToReduceOnEnd, its index is
        // forbidden, and selection starts over. Each restart forbids one more candidate, so the
        // recursion ends with either an unpenalized event or the normal-event fallback once none
        // are left.
        if(mBigPlotlinePenalties != null && mBigPlotlinePenalties.TryGetValue(lPosibleEvent, out lPenaltyLeft) && lPenaltyLeft > 0)
        {
            if (mBigPlotlinePenaltiesToReduceOnEnd == null)
                mBigPlotlinePenaltiesToReduceOnEnd = new List<string>();

            if (!mBigPlotlinePenaltiesToReduceOnEnd.Contains(Events[lPosibleEvent].EventName.Substring(6)))
                mBigPlotlinePenaltiesToReduceOnEnd.Add(Events[lPosibleEvent].EventName.Substring(6));

            // The forbidden list is a field that this method only adds to, so it carries over
            // beyond this call.
            if (mBigPlotlinesForbidden == null)
                mBigPlotlinesForbidden = new List<int>();

            if (!mBigPlotlinesForbidden.Contains(lPosibleEvent))
                mBigPlotlinesForbidden.Add(lPosibleEvent);

            return GetBigPlotlineStartingEventForCurrentPlayerLockedInterest(aSuitableEvents);
        }

        if (GeneralManager.Instance.DebugMode &&
           GeneralManager.Instance.Debug_PrintEventsChosen)
        {
            GeneralManager.Instance.LogToFileOrConsole("-EVENTCHOOSE: Chose BigPlotline: " + Events[lPosibleEvent].EventName);
        }
        return lPosibleEvent;
    }

    /// <summary>
    /// returns action 'A' events that requires 2 people to interact, only playable by the player who has
    /// the lowest (a.k.a 3/3 or 1/1) on the common locked lover.
    /// </summary>
    /// <param name="aSuitableEvents"></param>
    /// <param name="aPlayerToPlay">player who triggers</param>
    /// <param name="aPlayerTarget1">first player interaction</param>
    /// <param name="aPlayerTarget2">second player interaction</param>
    /// <returns></returns>
    private int GetInteractive_A_Event(List<int>[] aSuitableEvents, ref EPlayerColor aPlayerToPlay,
        ref EPlayerColor aPlayerTarget1, ref EPlayerColor aPlayerTarget2)
    {
        if (GameManager.Instance == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR. GetInteractive_A_Event Function not supported if no GameManager", true);
            return LastStandardEvent + 1;
        }

        //****************************************************
        //Check to avoid crash if nothing found in previous steps (and event to update stanion not found)
        //****************************************************
        if (aSuitableEvents == null || aSuitableEvents.Length <= 0 || aSuitableEvents[0] == null)
        {
            return LastStandardEvent + 1;
        }

        //Ensure theres an event to play
        List<int>[] lList = new List<int>[3];
        lList[0] = new List<int>();
        lList[1] = new List<int>();
        lList[2] = new List<int>();

        // These are three parallel lists. lLockedLovers holds each distinct locked npc,
        // lIsLockedLoverPlayedByAPlayer holds how many players locked it, and lPlayerLockedLovers
        // holds which players did. Example: P1 and P2 locked X and P3 locked Y, giving [X, Y], [2,
        // 1] and [[P1, P2], [P3]].
        List<string> lLockedLovers = new List<string>();
        List<int> lIsLockedLoverPlayedByAPlayer = new List<int>();
        //Array of Player/locked lover, first is player
        List<List<EPlayerColor>> lPlayerLockedLovers = new List<List<EPlayerColor>>();

        for (int i = 0; i < GameManager.Instance.ActivePlayers.Count; i++)
        {
            string lYourLockedLover = GameManager.Instance.GetPlayerLockedInterest(GameManager.Instance.ActivePlayers[i]);
            // Players without a lock are left out of every count.
            if (lYourLockedLover == string.Empty)
            {
                GeneralManager.Instance.LogToFileOrConsole("ERROR. All players should have a locked interest by now.", false, true);
                continue;
            }

            if(lLockedLovers.Contains(lYourLockedLover))
            {
                lIsLockedLoverPlayedByAPlayer[lLockedLovers.IndexOf(lYourLockedLover)]++;
            }
            else
            {
                lLockedLovers.Add(lYourLockedLover);
                lIsLockedLoverPlayedByAPlayer.Add(1);
                lPlayerLockedLovers.Add(new List<EPlayerColor>());
            }

            lPlayerLockedLovers[lLockedLovers.IndexOf(lYourLockedLover)].Add(GameManager.Instance.ActivePlayers[i]);
        }

        // The event needs at least two players who share a lock. Otherwise every ref parameter is
        // set to the first active player, so callers always receive assigned values, and the
        // default is returned.
        if (!lIsLockedLoverPlayedByAPlayer.Contains(2) && !lIsLockedLoverPlayedByAPlayer.Contains(3))
        {
            //Ensure to set aPlayerToPlay, no meater that its wrong
            aPlayerToPlay = GameManager.Instance.ActivePlayers[0];
            aPlayerTarget1 = GameManager.Instance.ActivePlayers[0];
            aPlayerTarget2 = GameManager.Instance.ActivePlayers[0];
            //No any player has the common lock
            return LastStandardEvent + 1;
        }

        

        //String to know what lover is played
        string lPlayedLover = string.Empty;
        List<string> lPlayedLovers = new List<string>();

        // A count of three is tried before a count of two, so a lover shared by three players wins
        // over one shared by two. The final break stops the loop after the first count that
        // exists.
        for (int i = 3; i >= 2; i--)
        {
            if (lIsLockedLoverPlayedByAPlayer.Contains(i))
            {
                for (int k = 0; k < lIsLockedLoverPlayedByAPlayer.Count; k++)
                {
                    if (lIsLockedLoverPlayedByAPlayer[k] == i && !lPlayedLovers.Contains(lLockedLovers[k]))
                        lPlayedLovers.Add(lLockedLovers[k]);
                }

                if(lPlayedLovers.Count <= 0)
                {
                    GeneralManager.Instance.LogToFileOrConsole("ERROR. Could not find any locked lover.", false, true);
                    //Ensure to set aPlayerToPlay, no meater that its wrong
                    aPlayerToPlay = GameManager.Instance.ActivePlayers[0];
                    aPlayerTarget1 = GameManager.Instance.ActivePlayers[0];
                    aPlayerTarget2 = GameManager.Instance.ActivePlayers[0];
                    return LastStandardEvent + 1;
                }

                // When several lovers have the same count, one is chosen with Unity's Random
                // rather than the prearranged random used elsewhere.
                lPlayedLover = lPlayedLovers[Random.Range(0, lPlayedLovers.Count)];

                List<EPlayerColor> lLockedLoversArray = lPlayerLockedLovers[lLockedLovers.IndexOf(lPlayedLover)];

                // The acting player is the first active player who did not lock the shared lover.
                // If every active player shares it, aPlayerToPlay keeps the value passed in.
                for (int j = 0; j < GameManager.Instance.ActivePlayers.Count; j++)
                {
                    if(!lLockedLoversArray.Contains(GameManager.Instance.ActivePlayers[j]))
                    {
                        aPlayerToPlay = GameManager.Instance.ActivePlayers[j];
                        break;
                    }
                }

                //Get players array
                aPlayerTarget1 = lLockedLoversArray[Random.Range(0, lLockedLoversArray.Count)];
                // Removing the first target from the list before the second draw guarantees two
                // different targets; with three sharers, the one not drawn sits out. This changes
                // the list stored in lPlayerLockedLovers, which is local to this call.
                lLockedLoversArray.Remove(aPlayerTarget1);
                aPlayerTarget2 = lLockedLoversArray[Random.Range(0, lLockedLoversArray.Count)];
                break;
            }
        }

        // Reached only if neither a count of three nor a count of two was found. The earlier check
        // rules that out, but the ref parameters are still assigned.
        if (lPlayedLover == string.Empty)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR. Could not find any locked lover.", false, true);
            //Ensure to set aPlayerToPlay, no meater that its wrong
            aPlayerToPlay = GameManager.Instance.ActivePlayers[0];
            aPlayerTarget1 = GameManager.Instance.ActivePlayers[0];
            aPlayerTarget2 = GameManager.Instance.ActivePlayers[0];
            return LastStandardEvent + 1;
        }

        for (int j = 0; j < 3; j++)
        {
            for (int i = 0; i < aSuitableEvents[j].Count; i++)
            {
                if (Events[aSuitableEvents[j][i]].EventType == EEventType.Interactive_A_ChoosePlayer)
                {
                    List<string> lLovers = GetAllLoversForEvent(aSuitableEvents[j][i]);
                    // Only the event's first lover has to be the shared npc.
                    if (lLovers[0] == lPlayedLover)
                    {
                        lList[j].Add(aSuitableEvents[j][i]);
                    }
                }
            }
        }

        // When no interactive event matches, all three players are also reset to the first active
        // player.
        if (lList[0].Count == 0 && lList[1].Count == 0 && lList[2].Count == 0)
        {
            aPlayerToPlay = GameManager.Instance.ActivePlayers[0];
            aPlayerTarget1 = GameManager.Instance.ActivePlayers[0];
            aPlayerTarget2 = GameManager.Instance.ActivePlayers[0];
            return LastStandardEvent + 1;
        };


        CheckMoreTagsRule(ref lList);

        int lPosibleEvent = GetSuitableEventFromPriorities(lList, EEventType.Interactive_A_ChoosePlayer);

        if (GeneralManager.Instance.DebugMode &&
            GeneralManager.Instance.Debug_PrintEventsChosen)
        {
            GeneralManager.Instance.LogToFileOrConsole("-EVENTCHOOSE: Chose Interactive A: " + Events[lPosibleEvent].EventName);
        }
        return lPosibleEvent;
    }


    #endregion
}
