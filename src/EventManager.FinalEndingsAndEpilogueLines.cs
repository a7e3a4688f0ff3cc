/*
 * Chooses and stages the final success and failure endings, and picks the epilogue lines shown
 * afterwards, as part of EventManager. Each ending coroutine stores a chosen event index in the
 * shared field mThisChosenFinalEnding and waits frame by frame until it is no longer -1. It then
 * overwrites the player and foreground illustrations on every scene of that event, registers
 * progress, starts the event and resets the field to -1. Offline, success endings are computed
 * directly by CalculateAndGetSuccessFinalEnding; with a local online player the request goes out
 * through N_ChooseSuccessFinalEndingEvent, and OnlineSetChosenSuccessFinalEnding stores an index
 * passed in from outside. CalculateEpilogueCustomLines sorts epilogue events into conditional and
 * filler tiers, then fills up to three PlayerPrefs slots, Custom1 to Custom3, drawing from the
 * tiers in a fixed order and pruning with the NPC keys already used.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using NGameConstants;

public partial class EventManager : MonoBehaviour {

	/// <summary>
	/// Runs over several frames: picks a failure ending index, waits for it, dresses the event's
	/// scenes with sprites for the rejecting NPC and the player, then starts it. aNpc is either
	/// "NONE" or one of the six NPC keys matched below; any other value leaves the foreground
	/// sprite null and plays no NPC sound.
	/// </summary>
	IEnumerator CoStartFailureFinalEndingEventForPlayer(NGameConstants.EPlayerColor aPlayer, string aNpc)
	{
		// Error if no IngameGameManager
		if(GameManager.Instance == null)
		{
			// Without an in-game GameManager none of the sprite fields used below are available,
			// so the coroutine logs and ends without choosing or starting anything.
			GeneralManager.Instance.LogToFileOrConsole("ERROR. StartEndingFailureFinalEvent Function not supported if no GameManager");
			yield break;
		}

		// Check if special ending:
		bool lIsGhostEnding = GameManager.Instance.CheckSpecialEnding_GhostProm(aPlayer);

		// Fetch Ending
		if(lIsGhostEnding)
			mThisChosenFinalEnding = GetGhostSpecialEndingFailureFinalEndingEvent(aNpc == "NONE");
		else if(aNpc == "NONE")
			mThisChosenFinalEnding = GetFailureFinalEndingNoneEvent();
		else
			ChooseFailureFinalEndingEvent();

		// The ghost check takes priority over the NPC choice, so a ghost ending is fetched even
		// when aNpc is "NONE", with that case passed as a flag. ChooseFailureFinalEndingEvent
		// returns nothing, so this loop yields one frame at a time until mThisChosenFinalEnding is
		// no longer -1; if nothing sets it, the coroutine keeps waiting and the rest never runs.
		while(mThisChosenFinalEnding == -1)
			yield return null;

		// Both stay null unless a branch below assigns them, and null is then written into every
		// scene, replacing whatever illustration the event held.
		Sprite lSpriteToReplaceFG = null;
		Sprite lSpriteToReplacePlayer = null;

		// Choose NPC based reject (or none)
		if(aNpc == "POLLY") 
		{
			// Each NPC key selects its own rejection foreground and starts its own rejection sound
			// here, before the generic failure sound played after StartEvent.
			lSpriteToReplaceFG = GameManager.Instance.Event_Ending_Failure_POLLY;
			AudioController.Play("POLLY_REJECTION_ENDING");
		}
		else if(aNpc == "VERA") 
		{
			lSpriteToReplaceFG = GameManager.Instance.Event_Ending_Failure_VERA;
			AudioController.Play("VERA_REJECTION_ENDING");
		}
		else if(aNpc == "LIAM") 
		{
			lSpriteToReplaceFG = GameManager.Instance.Event_Ending_Failure_LIAM;
			AudioController.Play("LIAM_REJECTION_ENDING");
		}
		else if(aNpc == "DAMIEN") 
		{
			lSpriteToReplaceFG = GameManager.Instance.Event_Ending_Failure_DAMIEN;
			AudioController.Play("DAMIEN_REJECTION_ENDING");
		}
		else if(aNpc == "SCOTT") 
		{
			lSpriteToReplaceFG = GameManager.Instance.Event_Ending_Failure_SCOTT;
			AudioController.Play("SCOTT_REJECTION_ENDING");
		}
		else if(aNpc == "MIRANDA") 
		{
			lSpriteToReplaceFG = GameManager.Instance.Event_Ending_Failure_MIRANDA;
			AudioController.Play("MIRANDA_REJECTION_ENDING");
		}

		// Choose player sprite/animation
		if(!lIsGhostEnding)
		{
			// A color outside these four leaves the player sprite null. In a ghost ending the
			// color is ignored and the ghost sprite is used whatever the player's color.
			switch(aPlayer)
			{
			case NGameConstants.EPlayerColor.Blue: 	lSpriteToReplacePlayer = GameManager.Instance.Event_Ending_Failure_BLUE; break;
			case NGameConstants.EPlayerColor.Green:	lSpriteToReplacePlayer = GameManager.Instance.Event_Ending_Failure_GREEN; break;
			case NGameConstants.EPlayerColor.Red: 	lSpriteToReplacePlayer = GameManager.Instance.Event_Ending_Failure_RED; break;
			case NGameConstants.EPlayerColor.Yellow:lSpriteToReplacePlayer = GameManager.Instance.Event_Ending_Failure_YELLOW; break;
			}
		}
		else
			lSpriteToReplacePlayer = GameManager.Instance.Event_Ending_Failure_GHOST;

		// Apply sprite changes
		for(int i = 0; i < Events[mThisChosenFinalEnding].EventScenes.Length; ++i)
		{
			// Writes straight into the shared Events entry, so the change stays on that event for
			// any later use of the same index within this EventManager.
			Events[mThisChosenFinalEnding].EventScenes[i].Illustration_Player = lSpriteToReplacePlayer;
			Events[mThisChosenFinalEnding].EventScenes[i].Illustration_FG = lSpriteToReplaceFG;
		}

		// Register 'Npc Reached' (Ignore if no Npc singled out / 'NONE')
		GeneralManager.Instance.RegisterProgress_FailureEnding(aNpc);
		
		// Now start event (will auto-load to school)
		StartEvent(mThisChosenFinalEnding);
		// The wait loops in both ending coroutines need the field to be -1 before a new choice is
		// made; clearing it after StartEvent has taken the index keeps the next call from reading
		// this ending's value.
		mThisChosenFinalEnding = -1; // Reset for next time
		AudioController.Play("Game_FailureEnding");
	}

	/// <summary>
	/// Offline the index is computed and stored at once. With a local online player the request is
	/// sent with this client's network guid and mThisChosenFinalEnding stays -1 here;
	/// OnlineSetChosenSuccessFinalEnding is the setter in this file for an index passed in from
	/// outside, and the coroutine's wait loop covers the delay.
	/// </summary>
	void ChooseSuccessFinalEndingEvent(string aNpc)
	{
		if(GeneralManager.Instance.LocalOnlinePlayer != null)
			GeneralManager.Instance.LocalOnlinePlayer.N_ChooseSuccessFinalEndingEvent(Network.player.guid, aNpc);
		else
			mThisChosenFinalEnding = CalculateAndGetSuccessFinalEnding(aNpc);
	}

	// For Online
	public void OnlineSetChosenSuccessFinalEnding(int aEventChosenByServer)
	{
		// Writing any value other than -1 releases the wait loop in
		// CoStartSuccessFinalEndingEventForPlayer; writing -1 leaves it waiting.
		mThisChosenFinalEnding = aEventChosenByServer;
	}

	// For Server AND Offline (All logic needs to be server-side / Rpc remote call)
	public int CalculateAndGetSuccessFinalEnding(string aNpc)
	{
		// Build list of available Proms
		int lChosenEventIndex = LastStandardEvent + 1; // SAFEGUARD
		// Returns an event index after LastStandardEvent for the NPC key aNpc. Candidates are
		// Special events with a tag equal to "ENDING_FINALSUCCESS_" plus aNpc; the first pass
		// skips events already in mEventsOccurredInThisRun. The default LastStandardEvent + 1 is
		// returned only when neither pass finds a match.
		List<int> lIndexesOfSuccessEndingForChoosenPerson = new List<int>();
		// Scans only the range past LastStandardEvent. An event listing the matching tag more than
		// once is added once per match, which raises its weight in the random pick.
		for(int i = LastStandardEvent+1; i < Events.Length; ++i)
		{
			if(Events[i].EventType == NGameConstants.EEventType.Special)
			{
				// Bypass already chosen ones (only allows 1 occurrence of each 'Prom' per game)
				if(mEventsOccurredInThisRun.Contains(i)) continue;

				// Limit selection to NPC
				if(Events[i].ArgumentTags != null && Events[i].ArgumentTags.Length > 0)
				{
					for(int j = 0; j < Events[i].ArgumentTags.Length; ++j)
						if(Events[i].ArgumentTags[j] == ("ENDING_FINALSUCCESS_" + aNpc))
							lIndexesOfSuccessEndingForChoosenPerson.Add(i);
				}
			}
		}

		// Choose Event from list
		if(lIndexesOfSuccessEndingForChoosenPerson.Count > 0)
			lChosenEventIndex = lIndexesOfSuccessEndingForChoosenPerson[UnityEngine.Random.Range(0, lIndexesOfSuccessEndingForChoosenPerson.Count)];
		else
		{
			// Try again with all finals
			for(int i = LastStandardEvent+1; i < Events.Length; ++i)
			{
				// Fallback pass for when every matching ending is already used: same type and tag
				// filter but without the mEventsOccurredInThisRun check, so an ending seen earlier
				// in the run can repeat. Example: tags match events 40 and 42, both already used;
				// the first pass finds nothing, this pass collects [40, 42], and Random.Range(0,
				// 2) returns 0 or 1, picking one of them.
				if(Events[i].EventType == NGameConstants.EEventType.Special)
				{
					// Limit selection to SpecialFinals
					if(Events[i].ArgumentTags != null && Events[i].ArgumentTags.Length > 0)
					{
						for(int j = 0; j < Events[i].ArgumentTags.Length; ++j)
							if(Events[i].ArgumentTags[j] == ("ENDING_FINALSUCCESS_" + aNpc))
								lIndexesOfSuccessEndingForChoosenPerson.Add(i);
					}
				}
			}
			
			// An empty list here means no Special event past LastStandardEvent carries the tag at
			// all; the error is logged and the safeguard index LastStandardEvent + 1 stands.
			if(lIndexesOfSuccessEndingForChoosenPerson.Count > 0)
				lChosenEventIndex = lIndexesOfSuccessEndingForChoosenPerson[UnityEngine.Random.Range(0, lIndexesOfSuccessEndingForChoosenPerson.Count)];
			else
				GeneralManager.Instance.LogToFileOrConsole("ERROR not final success ending for " + aNpc);
		}

		// Recording the result here makes the first pass skip this index on later calls in the
		// same run.
		mEventsOccurredInThisRun.Add(lChosenEventIndex);

		return lChosenEventIndex;
	}

	/// <summary>
	/// Mirrors the failure coroutine with success sprites and sounds. The ghost check replaces the
	/// NPC-based choice entirely, and with a local online player the index is filled in later from
	/// outside, which the wait loop below absorbs.
	/// </summary>
	IEnumerator CoStartSuccessFinalEndingEventForPlayer(NGameConstants.EPlayerColor aPlayer, string aNpc)
	{
		// Error if no IngameGameManager
		if(GameManager.Instance == null)
		{
			// Logs and ends before any choice is made, so mThisChosenFinalEnding is left
			// untouched.
			GeneralManager.Instance.LogToFileOrConsole("ERROR. StartEndingSuccessFinalEventForNpc Function not supported if no GameManager");
			yield break;
		}

		// Check if special ending:
		bool lIsGhostEnding = GameManager.Instance.CheckSpecialEnding_GhostProm(aPlayer);

		// Fetch Ending
		if(!lIsGhostEnding)
			ChooseSuccessFinalEndingEvent(aNpc);
		else
			mThisChosenFinalEnding = GetGhostSpecialEndingSuccessFinalEndingEventForNpc(aNpc);

		// Yields one frame at a time until the index is set; when it was already set synchronously
		// above, the loop body never runs.
		while(mThisChosenFinalEnding == -1)
			yield return null;
		
		// An NPC key outside the six below leaves the foreground null, which then replaces every
		// scene's foreground.
		Sprite lSpriteToReplaceFG = null;
		Sprite lSpriteToReplacePlayer = null;

		// Choose NPC based final
		if(aNpc == "POLLY") 
		{
			// Each NPC branch pairs a prom foreground with its own prom sound, played before the
			// generic success sound at the end.
			lSpriteToReplaceFG = GameManager.Instance.Event_Ending_Success_POLLY;
			AudioController.Play("POLLY_PROM_ENDING");
		}
		else if(aNpc == "VERA") 
		{
			lSpriteToReplaceFG = GameManager.Instance.Event_Ending_Success_VERA;
			AudioController.Play("VERA_PROM_ENDING");
		}
		else if(aNpc == "LIAM") 
		{
			lSpriteToReplaceFG = GameManager.Instance.Event_Ending_Success_LIAM;
			AudioController.Play("LIAM_PROM_ENDING");
		}
		else if(aNpc == "DAMIEN") 
		{
			lSpriteToReplaceFG = GameManager.Instance.Event_Ending_Success_DAMIEN;
			AudioController.Play("DAMIEN_PROM_ENDING");
		}
		else if(aNpc == "SCOTT") 
		{
			lSpriteToReplaceFG = GameManager.Instance.Event_Ending_Success_SCOTT;
			AudioController.Play("SCOTT_PROM_ENDING");
		}
		else if(aNpc == "MIRANDA") 
		{
			lSpriteToReplaceFG = GameManager.Instance.Event_Ending_Success_MIRANDA;
			AudioController.Play("MIRANDA_PROM_ENDING");
		}

		// Choose player sprite/animation
		if(!lIsGhostEnding)
		{
			// Colors map to the same success player sprites that CheckSpecialEnding_SpecialProm
			// uses; any other color leaves the sprite null.
			switch(aPlayer)
			{
			case NGameConstants.EPlayerColor.Blue: 	lSpriteToReplacePlayer = GameManager.Instance.Event_Ending_Success_BLUE; break;
			case NGameConstants.EPlayerColor.Green:	lSpriteToReplacePlayer = GameManager.Instance.Event_Ending_Success_GREEN; break;
			case NGameConstants.EPlayerColor.Red: 	lSpriteToReplacePlayer = GameManager.Instance.Event_Ending_Success_RED; break;
			case NGameConstants.EPlayerColor.Yellow: lSpriteToReplacePlayer = GameManager.Instance.Event_Ending_Success_YELLOW; break;
			}
		}
		else
			lSpriteToReplacePlayer = GameManager.Instance.Event_Ending_Success_GHOST;

		// Apply sprite changes
		for(int i = 0; i < Events[mThisChosenFinalEnding].EventScenes.Length; ++i)
		{
			// Overwrites the chosen event's scenes in place, the same way as the failure path.
			Events[mThisChosenFinalEnding].EventScenes[i].Illustration_Player = lSpriteToReplacePlayer;
			Events[mThisChosenFinalEnding].EventScenes[i].Illustration_FG = lSpriteToReplaceFG;
		}

		// Register 'Npc Reached'
		GeneralManager.Instance.RegisterProgress_SuccessEnding(aNpc);
		
		// Now start event (will auto-load to school)
		StartEvent(mThisChosenFinalEnding);
		// Reset after StartEvent has taken the index, so the next success or failure ending starts
		// from -1 and waits for its own choice.
		mThisChosenFinalEnding = -1; // Reset for next time
		AudioController.Play("Game_SuccessEnding");
	}

	/// <summary>
	/// Applies only when aChosenEndingEvent equals one of five special ending indices held on
	/// EventManager.Instance; for any other index nothing changes. Only the player illustration is
	/// replaced and the foreground is kept. The lookups go through EventManager.Instance rather
	/// than this object, so the edit lands on the singleton's Events.
	/// </summary>
	public void CheckSpecialEnding_SpecialProm(NGameConstants.EPlayerColor aPlayerColor, int aChosenEndingEvent)
	{
		if(aChosenEndingEvent == EventManager.Instance.Blobert_Ending
		   || aChosenEndingEvent == EventManager.Instance.Coven_Ending
		   || aChosenEndingEvent == EventManager.Instance.Zgord_Ending
		   || aChosenEndingEvent == EventManager.Instance.Shopkeeper_Ending
		   || aChosenEndingEvent == EventManager.Instance.Calculester_Ending)
		{
			// Stays null for a color outside the four cases and is then written into every scene
			// of the event.
			Sprite lSpriteToReplacePlayer = null;
			
			// Choose player sprite/animation
			switch(aPlayerColor)
			{
			case NGameConstants.EPlayerColor.Blue: 		lSpriteToReplacePlayer = GameManager.Instance.Event_Ending_Success_BLUE; break;
			case NGameConstants.EPlayerColor.Green:		lSpriteToReplacePlayer = GameManager.Instance.Event_Ending_Success_GREEN; break;
			case NGameConstants.EPlayerColor.Red: 		lSpriteToReplacePlayer = GameManager.Instance.Event_Ending_Success_RED; break;
			case NGameConstants.EPlayerColor.Yellow: 	lSpriteToReplacePlayer = GameManager.Instance.Event_Ending_Success_YELLOW; break;
			}
			
			// Apply sprite changes
			for(int i = 0; i < EventManager.Instance.Events[aChosenEndingEvent].EventScenes.Length; ++i)
			{
				EventManager.Instance.Events[aChosenEndingEvent].EventScenes[i].Illustration_Player = lSpriteToReplacePlayer;
			}
		}
	}

	
	/// <summary>
	/// Chooses up to three epilogue lines and stores the chosen event names, minus their first six
	/// characters, in the PlayerPrefs keys Custom1, Custom2 and Custom3. Every error path returns
	/// early, and a slot still unfilled at the end stays absent.
	/// </summary>
	public void CalculateEpilogueCustomLines()
	{
		// The keys are deleted before any check, so an early return or an unfilled slot leaves no
		// stale line from an earlier run.
		PlayerPrefs.DeleteKey("Custom1");
		PlayerPrefs.DeleteKey("Custom2");
		PlayerPrefs.DeleteKey("Custom3");

		// Can't work in main menu
		if(GameManager.Instance == null)
		{
			// Needs GameManager for run history and ending NPCs, so without it the three keys stay
			// cleared.
			GeneralManager.Instance.LogToFileOrConsole("ERROR! Epilogue lines can only be chosen in InGame_School scene!");
			return;
		}

		string[] lFoundEpilogueLines = new string[]{string.Empty, string.Empty, string.Empty};

		// Separate conditional lines from filler lines (only 1 NPC)
		List<int> lSpecificEpilogues = new List<int>();
		// Both lists hold indexes into Events.
		List<int> lFillerEpilogues = new List<int>();
		// Only Special events past LastStandardEvent that have tags are sorted. A tag counts as an
		// epilogue tag when it contains "EPILOGUE_" anywhere; an INTRO or OUTRO tag ends the tag
		// scan for that event, so tags after it are not looked at.
		for(int i = LastStandardEvent+1; i < Events.Length; ++i)
		{
			if(Events[i].EventType == NGameConstants.EEventType.Special && Events[i].ArgumentTags != null && Events[i].ArgumentTags.Length > 0)
			{
				for(int j = 0; j < Events[i].ArgumentTags.Length; ++j)
				{
					if(Events[i].ArgumentTags[j].Contains("EPILOGUE_"))
					{
						if(Events[i].ArgumentTags[j] == "EPILOGUE_INTRO" || Events[i].ArgumentTags[j] == "EPILOGUE_OUTRO") break;

						// Compare with current player feelings
						char[] delimiters = new char[] {'|'};
						// A tag with at least one '|' is conditional, in the form
						// npcData|condition; a tag without one is a filler line. Example: "A|B"
						// splits into two parts and goes to the specific list. An event with
						// several epilogue tags is added once per tag.
						string[] lArgs = Events[i].ArgumentTags[j].Split(delimiters);

						if(lArgs.Length >= 2)
							lSpecificEpilogues.Add(i);
						else
							lFillerEpilogues.Add(i);
					}
				}
			}
		}

		// Security
		if(lFillerEpilogues.Count <= 0)
		{
			// Without any filler line the method stops here, leaving all three keys cleared.
			GeneralManager.Instance.LogToFileOrConsole("ERROR. No Epilogue events!");
			return;
		}
		// Conditional lines are optional: with none, selection later runs on the filler tiers
		// only.
		if(lSpecificEpilogues.Count <= 0)
			GeneralManager.Instance.LogToFileOrConsole("WARNING. Only filler Epilogue events", false, true);

		// Handle lines with conditions (lvl based / /script based)
		List<int> iPRIORITY1 = null;
		// Conditional candidates are split into four event-condition tiers plus a minor NPC tier.
		// Each tier is a pair of parallel lists, an Events index and that line's NPC keys at the
		// same position, and stays null until its first entry.
		List<string[]> iPRIORITY1_NPCS = null;
		List<int> iPRIORITY2 = null;
		List<string[]> iPRIORITY2_NPCS = null;
		List<int> iPRIORITY3 = null;
		List<string[]> iPRIORITY3_NPCS = null;
		List<int> iPRIORITY4 = null;
		List<string[]> iPRIORITY4_NPCS = null;
		List<int> iMINORNPC = null;
		List<string[]> iMINORNPC_NPCS = null;
		// Parsing always reads ArgumentTags[0], so a conditional epilogue event is expected to
		// carry its epilogue tag first. Any malformed entry aborts the whole method, not just that
		// line.
		for(int i = 0; i < lSpecificEpilogues.Count; ++i)
		{
			char[] argDelimeterSym = new char[] { '|' };
			string[] lArgs = Events[lSpecificEpilogues[i]].ArgumentTags[0].Split(argDelimeterSym);

			// May have been formatted incorrectly
			if(lArgs.Length <= 1)
			{
				GeneralManager.Instance.LogToFileOrConsole("ERROR with Specific Epilogue conditions. "+Events[lSpecificEpilogues[i]].EventName+" ::: "+Events[lSpecificEpilogues[i]].ArgumentTags[0]);
				return;
			}

			// Minor NPC condition
			if(lArgs[1].Contains("#MINORNPC#"))
			{
				// After the marker is removed, the rest of the condition must equal a name in
				// GameConstants.MinorNpcs exactly, case included, or the method aborts.
				lArgs[1] = lArgs[1].Replace("#MINORNPC#", string.Empty); // Remove tag
				
				// Must exist
				string lFinalNpcToCheckStringCondition = string.Empty;
				for(int j = 0; j < GameConstants.MinorNpcs.Length; ++j)
					if(GameConstants.MinorNpcs[j] == lArgs[1])
					{
						lFinalNpcToCheckStringCondition = GameConstants.MinorNpcs[j];
						break;
					}
				
				if(lFinalNpcToCheckStringCondition == string.Empty)
				{
					GeneralManager.Instance.LogToFileOrConsole("ERROR Specific Epilogue condition; Minor NPC unrecognized: "+lArgs[1]+" in "+Events[lSpecificEpilogues[i]].EventName);
					return;
				}

				// Add epilogue if minor NPC seen at least 3 times
				if(GameManager.Instance.GetNumberOfOccurrencesForNpcThisRun(lFinalNpcToCheckStringCondition) >= 3)
				{
					// Only minor NPCs met three or more times this run qualify. Example: two
					// occurrences skip the line silently, three add it.
					if(iMINORNPC == null)
					{
						iMINORNPC = new List<int>();
						iMINORNPC_NPCS = new List<string[]>();
					}
					iMINORNPC.Add(lSpecificEpilogues[i]);
					// lArgs[0], the part before the first '|', holds the line's NPC data; a null
					// result from GetEpilogueLineNpcs aborts the whole method.
					string[] lObtainedLineNpcs = GetEpilogueLineNpcs(lArgs[0]);
					if(lObtainedLineNpcs == null)
					{
						GeneralManager.Instance.LogToFileOrConsole("ERROR, not enough data on epilogue event (npcs missing) "+Events[lSpecificEpilogues[i]].EventName);
						return;
					}
					iMINORNPC_NPCS.Add(lObtainedLineNpcs);
				}
			}
			else
			{
				// Check if specific event has any occurrence (with or without choices)
				lArgs[1] = lArgs[1].Replace("#EVENT#", string.Empty); // Remove tag
				// The condition names an event and optionally a choice, separated by ':'. Example:
				// "FOO:bar" gives the event key FOO and the choice bar, while "FOO" alone gives a
				// single part.
				argDelimeterSym = new char[] { ':' };
				string[] lArgsEventData = lArgs[1].Split(argDelimeterSym);

				int lNeededEventIndex = -1;
				// Event names are compared after dropping their first six characters and
				// upper-casing, so the condition key must be written in upper case. Example: a
				// name "abcdefFoo" matches the key "FOO". Every name scanned must be at least six
				// characters long for Substring(6).
				for(int j = LastStandardEvent+1; j < Events.Length; ++j)
				{
					if(Events[j].EventName.Substring(6).ToUpper() == lArgsEventData[0])
					{
						lNeededEventIndex = j;
						break;
					}
				}

				// An unknown event key aborts the whole method.
				if(lNeededEventIndex == -1)
				{
					GeneralManager.Instance.LogToFileOrConsole("ERROR condition event not found! "+lArgsEventData[0]+" in "+Events[lSpecificEpilogues[i]].EventName);
					return;
				}

				// With no choice part, any play of the event by any player qualifies the line; its
				// tier depends on the condition event's type, not on the epilogue's.
				if(lArgsEventData.Length == 1)
				{
					if(GameManager.Instance.WasEventPlayedByAnyPlayer(lNeededEventIndex))
						InsertEpiloguesInEventPriorityLists(lArgs[0], lNeededEventIndex, lSpecificEpilogues[i], 
						                                    ref iPRIORITY1, ref iPRIORITY1_NPCS,
						                                    ref iPRIORITY2, ref iPRIORITY2_NPCS,
						                                    ref iPRIORITY3, ref iPRIORITY3_NPCS,
						                                    ref iPRIORITY4, ref iPRIORITY4_NPCS
						                                    );
				}
				else
				{
					try
					{
						// Parses the choice case-insensitively into EEventChoiceSelected; an
						// unknown name throws and lands in the catch below, which logs and aborts.
						// That catch takes any exception from this block, including from the two
						// calls after the parse.
						EEventChoiceSelected lNeededEventChoicePath = (EEventChoiceSelected)Enum.Parse(typeof(EEventChoiceSelected), lArgsEventData[1], true);
						if(GameManager.Instance.WasEventPlayedByAnyPlayer(lNeededEventIndex, lNeededEventChoicePath))
							InsertEpiloguesInEventPriorityLists(lArgs[0], lNeededEventIndex, lSpecificEpilogues[i], 
							                                    ref iPRIORITY1, ref iPRIORITY1_NPCS,
							                                    ref iPRIORITY2, ref iPRIORITY2_NPCS,
							                                    ref iPRIORITY3, ref iPRIORITY3_NPCS,
							                                    ref iPRIORITY4, ref iPRIORITY4_NPCS
							                                    );
					}
					catch
					{
						GeneralManager.Instance.LogToFileOrConsole("ERROR condition path not recognized. "+lArgsEventData[1]+" in "+Events[lSpecificEpilogues[i]].EventName);
						return;
					}
				}
			}
		}

		// Handle filler lines (1 NPC only per dialogue)
		List<int> iPRIORITY1_FILLER = null;
		List<string[]> iPRIORITY1_FILLER_NPCS = null;
		List<int> iPRIORITY2_FILLER = null;
		List<string[]> iPRIORITY2_FILLER_NPCS = null;
		List<int> iPRIORITY3_FILLER = null;
		List<string[]> iPRIORITY3_FILLER_NPCS = null;
		// NPC keys chosen for endings this run; a key can appear more than once, and its count
		// decides the filler tier.
		List<string> lPromsOnPlay = GameManager.Instance.GetNpcsChosenForEnding();
		for(int i = 0; i < lFillerEpilogues.Count; ++i)
		{
			// Filler tags are read whole from ArgumentTags[0] and must yield exactly one NPC key;
			// a null, empty or multi-NPC result aborts the method.
			string[] lObtainedLineNpcs = GetEpilogueLineNpcs(Events[lFillerEpilogues[i]].ArgumentTags[0]);
			if(lObtainedLineNpcs == null)
			{
				GeneralManager.Instance.LogToFileOrConsole("ERROR, not enough data on epilogue event (npcs missing) "+Events[lFillerEpilogues[i]].EventName);
				return;
			}
			if(lObtainedLineNpcs.Length <= 0 || lObtainedLineNpcs.Length > 1)
			{
				GeneralManager.Instance.LogToFileOrConsole("ERROR, invalid data on epilogue event (only 1 npc allowed in filler lines) "+Events[lFillerEpilogues[i]].EventName);
				return;
			}

			// Counts how often the filler's NPC appears among the ending NPCs. Example: with
			// POLLY, POLLY and VERA chosen, a POLLY filler counts 2 and goes to filler tier 1, a
			// VERA filler counts 1 and goes to tier 2, and a LIAM filler counts 0 and goes to tier
			// 3.
			int lNumberOfRepeats = 0;
			for(int j = 0; j < lPromsOnPlay.Count; ++j)
				if(lPromsOnPlay[j] == lObtainedLineNpcs[0])
					lNumberOfRepeats++;

			if(lNumberOfRepeats >= 2)
			{
				if(iPRIORITY1_FILLER == null)
				{
					iPRIORITY1_FILLER = new List<int>();
					iPRIORITY1_FILLER_NPCS = new List<string[]>();
				}
				iPRIORITY1_FILLER.Add(lFillerEpilogues[i]);
				iPRIORITY1_FILLER_NPCS.Add(lObtainedLineNpcs);
			}
			else if(lNumberOfRepeats >= 1)
			{
				if(iPRIORITY2_FILLER == null)
				{
					iPRIORITY2_FILLER = new List<int>();
					iPRIORITY2_FILLER_NPCS = new List<string[]>();
				}
				iPRIORITY2_FILLER.Add(lFillerEpilogues[i]);
				iPRIORITY2_FILLER_NPCS.Add(lObtainedLineNpcs);
			}
			else
			{
				if(iPRIORITY3_FILLER == null)
				{
					iPRIORITY3_FILLER = new List<int>();
					iPRIORITY3_FILLER_NPCS = new List<string[]>();
				}
				iPRIORITY3_FILLER.Add(lFillerEpilogues[i]);
				iPRIORITY3_FILLER_NPCS.Add(lObtainedLineNpcs);
			}
		}

		// Tracks which of the three slots are filled, and the NPC keys of every line chosen so
		// far.
		bool lCustom1Chosen = false;
		bool lCustom2Chosen = false;
		bool lCustom3Chosen = false;
		List<string> lNpcsInChoices = new List<string>();

		// Decide chosen lines (1st priority)
		int lSafeLoopCount = 0;
		// Each pass picks a random entry and writes it to the first empty slot, in the order
		// Custom1, Custom2, Custom3, so it fills exactly one slot; a tier therefore adds at most
		// three lines, and the counter caps passes at ten. Tiers are drained in a fixed order:
		// event tiers 1 to 4, filler tier 1, minor NPC, then filler tiers 2 and 3.
		while(lSafeLoopCount < 10 && iPRIORITY1 != null && iPRIORITY1.Count > 0 && (!lCustom1Chosen || !lCustom2Chosen || !lCustom3Chosen))
		{
			lSafeLoopCount++;
			int lChosenEpilogueIndex = UnityEngine.Random.Range(0, iPRIORITY1.Count);

			if(!lCustom1Chosen)
			{
				lCustom1Chosen = true;
				// The stored value is the event name without its first six characters, the same
				// trimmed form used to match conditions above.
				PlayerPrefs.SetString("Custom1", Events[iPRIORITY1[lChosenEpilogueIndex]].EventName.Substring(6));
			}
			else if(!lCustom2Chosen)
			{
				lCustom2Chosen = true;
				PlayerPrefs.SetString("Custom2", Events[iPRIORITY1[lChosenEpilogueIndex]].EventName.Substring(6));
			}
			else if(!lCustom3Chosen)
			{
				lCustom3Chosen = true;
				PlayerPrefs.SetString("Custom3", Events[iPRIORITY1[lChosenEpilogueIndex]].EventName.Substring(6));
			}

			// Register chosen prom, remove this one from possibilities
			lNpcsInChoices.AddRange(iPRIORITY1_NPCS[lChosenEpilogueIndex]);
			// Removes the chosen entry from both parallel lists at the same position so their
			// indexes stay aligned.
			iPRIORITY1.RemoveAt(lChosenEpilogueIndex);
			iPRIORITY1_NPCS.RemoveAt(lChosenEpilogueIndex);
			
			// Remove lines that contain repeated proms
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY1, ref iPRIORITY1_NPCS);
			// The accumulated NPC keys are passed by ref along with every tier not yet drained,
			// the current one included; tiers already processed are left out because they are not
			// read again.
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY2, ref iPRIORITY2_NPCS);
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY3, ref iPRIORITY3_NPCS);
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY4, ref iPRIORITY4_NPCS);
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iMINORNPC, ref iMINORNPC_NPCS);
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY1_FILLER, ref iPRIORITY1_FILLER_NPCS);
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY2_FILLER, ref iPRIORITY2_FILLER_NPCS);
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY3_FILLER, ref iPRIORITY3_FILLER_NPCS);
		}
		// Stops as soon as all three slots are filled; otherwise the next tier fills the rest.
		if(lCustom1Chosen && lCustom2Chosen && lCustom3Chosen) return; // All chosen, break out

		// Decide chosen lines (2nd priority)
		lSafeLoopCount = 0;
		// Same pick, store, remove and prune steps as the first tier, on event tier 2; the prune
		// calls now skip tier 1.
		while(lSafeLoopCount < 10 && iPRIORITY2 != null && iPRIORITY2.Count > 0 && (!lCustom1Chosen || !lCustom2Chosen || !lCustom3Chosen))
		{
			lSafeLoopCount++;
			int lChosenEpilogueIndex = UnityEngine.Random.Range(0, iPRIORITY2.Count);
			
			if(!lCustom1Chosen)
			{
				lCustom1Chosen = true;
				PlayerPrefs.SetString("Custom1", Events[iPRIORITY2[lChosenEpilogueIndex]].EventName.Substring(6));
			}
			else if(!lCustom2Chosen)
			{
				lCustom2Chosen = true;
				PlayerPrefs.SetString("Custom2", Events[iPRIORITY2[lChosenEpilogueIndex]].EventName.Substring(6));
			}
			else if(!lCustom3Chosen)
			{
				lCustom3Chosen = true;
				PlayerPrefs.SetString("Custom3", Events[iPRIORITY2[lChosenEpilogueIndex]].EventName.Substring(6));
			}
			
			// Register chosen prom, remove this one from possibilities
			lNpcsInChoices.AddRange(iPRIORITY2_NPCS[lChosenEpilogueIndex]);
			iPRIORITY2.RemoveAt(lChosenEpilogueIndex);
			iPRIORITY2_NPCS.RemoveAt(lChosenEpilogueIndex);
			
			// Remove lines that contain repeated proms
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY2, ref iPRIORITY2_NPCS);
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY3, ref iPRIORITY3_NPCS);
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY4, ref iPRIORITY4_NPCS);
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iMINORNPC, ref iMINORNPC_NPCS);
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY1_FILLER, ref iPRIORITY1_FILLER_NPCS);
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY2_FILLER, ref iPRIORITY2_FILLER_NPCS);
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY3_FILLER, ref iPRIORITY3_FILLER_NPCS);
		}
		if(lCustom1Chosen && lCustom2Chosen && lCustom3Chosen) return; // All chosen, break out

		// Decide chosen lines (3rd priority)
		lSafeLoopCount = 0;
		// Event tier 3, holding lines whose condition event is Normal, GoodRelationship or
		// LoveChoice.
		while(lSafeLoopCount < 10 && iPRIORITY3 != null && iPRIORITY3.Count > 0 && (!lCustom1Chosen || !lCustom2Chosen || !lCustom3Chosen))
		{
			lSafeLoopCount++;
			int lChosenEpilogueIndex = UnityEngine.Random.Range(0, iPRIORITY3.Count);
			
			if(!lCustom1Chosen)
			{
				lCustom1Chosen = true;
				PlayerPrefs.SetString("Custom1", Events[iPRIORITY3[lChosenEpilogueIndex]].EventName.Substring(6));
			}
			else if(!lCustom2Chosen)
			{
				lCustom2Chosen = true;
				PlayerPrefs.SetString("Custom2", Events[iPRIORITY3[lChosenEpilogueIndex]].EventName.Substring(6));
			}
			else if(!lCustom3Chosen)
			{
				lCustom3Chosen = true;
				PlayerPrefs.SetString("Custom3", Events[iPRIORITY3[lChosenEpilogueIndex]].EventName.Substring(6));
			}
			
			// Register chosen prom, remove this one from possibilities
			lNpcsInChoices.AddRange(iPRIORITY3_NPCS[lChosenEpilogueIndex]);
			iPRIORITY3.RemoveAt(lChosenEpilogueIndex);
			iPRIORITY3_NPCS.RemoveAt(lChosenEpilogueIndex);
			
			// Remove lines that contain repeated proms
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY3, ref iPRIORITY3_NPCS);
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY4, ref iPRIORITY4_NPCS);
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iMINORNPC, ref iMINORNPC_NPCS);
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY1_FILLER, ref iPRIORITY1_FILLER_NPCS);
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY2_FILLER, ref iPRIORITY2_FILLER_NPCS);
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY3_FILLER, ref iPRIORITY3_FILLER_NPCS);
		}
		if(lCustom1Chosen && lCustom2Chosen && lCustom3Chosen) return; // All chosen, break out

		// Decide chosen lines (4th priority)
		lSafeLoopCount = 0;
		// Event tier 4, for condition events of any other type.
		while(lSafeLoopCount < 10 && iPRIORITY4 != null && iPRIORITY4.Count > 0 && (!lCustom1Chosen || !lCustom2Chosen || !lCustom3Chosen))
		{
			lSafeLoopCount++;
			int lChosenEpilogueIndex = UnityEngine.Random.Range(0, iPRIORITY4.Count);
			
			if(!lCustom1Chosen)
			{
				lCustom1Chosen = true;
				PlayerPrefs.SetString("Custom1", Events[iPRIORITY4[lChosenEpilogueIndex]].EventName.Substring(6));
			}
			else if(!lCustom2Chosen)
			{
				lCustom2Chosen = true;
				PlayerPrefs.SetString("Custom2", Events[iPRIORITY4[lChosenEpilogueIndex]].EventName.Substring(6));
			}
			else if(!lCustom3Chosen)
			{
				lCustom3Chosen = true;
				PlayerPrefs.SetString("Custom3", Events[iPRIORITY4[lChosenEpilogueIndex]].EventName.Substring(6));
			}
			
			// Register chosen prom, remove this one from possibilities
			lNpcsInChoices.AddRange(iPRIORITY4_NPCS[lChosenEpilogueIndex]);
			iPRIORITY4.RemoveAt(lChosenEpilogueIndex);
			iPRIORITY4_NPCS.RemoveAt(lChosenEpilogueIndex);
			
			// Remove lines that contain repeated proms
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY4, ref iPRIORITY4_NPCS);
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iMINORNPC, ref iMINORNPC_NPCS);
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY1_FILLER, ref iPRIORITY1_FILLER_NPCS);
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY2_FILLER, ref iPRIORITY2_FILLER_NPCS);
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY3_FILLER, ref iPRIORITY3_FILLER_NPCS);
		}
		if(lCustom1Chosen && lCustom2Chosen && lCustom3Chosen) return; // All chosen, break out

		// FILLERS ARE PROCESSED FIRST TO ENSURE THEY ONLY FILL-IN WHEN MISSING (ONLY FROM SAME NPCS)
		// Decide chosen FILLER lines (1st priority)
		lSafeLoopCount = 0;
		// Filler tier 1 holds single-NPC lines whose NPC was chosen for two or more endings, and
		// is drained before the minor NPC lines and the other filler tiers.
		while(lSafeLoopCount < 10 && iPRIORITY1_FILLER != null && iPRIORITY1_FILLER.Count > 0 && (!lCustom1Chosen || !lCustom2Chosen || !lCustom3Chosen))
		{
			lSafeLoopCount++;
			int lChosenEpilogueIndex = UnityEngine.Random.Range(0, iPRIORITY1_FILLER.Count);
			
			if(!lCustom1Chosen)
			{
				lCustom1Chosen = true;
				PlayerPrefs.SetString("Custom1", Events[iPRIORITY1_FILLER[lChosenEpilogueIndex]].EventName.Substring(6));
			}
			else if(!lCustom2Chosen)
			{
				lCustom2Chosen = true;
				PlayerPrefs.SetString("Custom2", Events[iPRIORITY1_FILLER[lChosenEpilogueIndex]].EventName.Substring(6));
			}
			else if(!lCustom3Chosen)
			{
				lCustom3Chosen = true;
				PlayerPrefs.SetString("Custom3", Events[iPRIORITY1_FILLER[lChosenEpilogueIndex]].EventName.Substring(6));
			}
			
			// Register chosen prom, remove this one from possibilities
			lNpcsInChoices.AddRange(iPRIORITY1_FILLER_NPCS[lChosenEpilogueIndex]);
			iPRIORITY1_FILLER.RemoveAt(lChosenEpilogueIndex);
			iPRIORITY1_FILLER_NPCS.RemoveAt(lChosenEpilogueIndex);
			
			// Remove lines that contain repeated proms
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY1_FILLER, ref iPRIORITY1_FILLER_NPCS);
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iMINORNPC, ref iMINORNPC_NPCS);
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY2_FILLER, ref iPRIORITY2_FILLER_NPCS);
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY3_FILLER, ref iPRIORITY3_FILLER_NPCS);
		}
		if(lCustom1Chosen && lCustom2Chosen && lCustom3Chosen) return; // All chosen, break out

		// Decide chosen lines (MinorNpc priority)
		lSafeLoopCount = 0;
		// Minor NPC lines, whose minor NPC appeared at least three times this run.
		while(lSafeLoopCount < 10 && iMINORNPC != null && iMINORNPC.Count > 0 && (!lCustom1Chosen || !lCustom2Chosen || !lCustom3Chosen))
		{
			lSafeLoopCount++;
			int lChosenEpilogueIndex = UnityEngine.Random.Range(0, iMINORNPC.Count);
			
			if(!lCustom1Chosen)
			{
				lCustom1Chosen = true;
				PlayerPrefs.SetString("Custom1", Events[iMINORNPC[lChosenEpilogueIndex]].EventName.Substring(6));
			}
			else if(!lCustom2Chosen)
			{
				lCustom2Chosen = true;
				PlayerPrefs.SetString("Custom2", Events[iMINORNPC[lChosenEpilogueIndex]].EventName.Substring(6));
			}
			else if(!lCustom3Chosen)
			{
				lCustom3Chosen = true;
				PlayerPrefs.SetString("Custom3", Events[iMINORNPC[lChosenEpilogueIndex]].EventName.Substring(6));
			}
			
			// Register chosen prom, remove this one from possibilities
			lNpcsInChoices.AddRange(iMINORNPC_NPCS[lChosenEpilogueIndex]);
			iMINORNPC.RemoveAt(lChosenEpilogueIndex);
			iMINORNPC_NPCS.RemoveAt(lChosenEpilogueIndex);
			
			// Remove lines that contain repeated proms
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iMINORNPC, ref iMINORNPC_NPCS);
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY2_FILLER, ref iPRIORITY2_FILLER_NPCS);
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY3_FILLER, ref iPRIORITY3_FILLER_NPCS);
		}
		if(lCustom1Chosen && lCustom2Chosen && lCustom3Chosen) return; // All chosen, break out

		// Decide chosen FILLER lines (2st priority)
		lSafeLoopCount = 0;
		// Filler tier 2: lines for an NPC chosen for exactly one ending.
		while(lSafeLoopCount < 10 && iPRIORITY2_FILLER != null && iPRIORITY2_FILLER.Count > 0 && (!lCustom1Chosen || !lCustom2Chosen || !lCustom3Chosen))
		{
			lSafeLoopCount++;
			int lChosenEpilogueIndex = UnityEngine.Random.Range(0, iPRIORITY2_FILLER.Count);
			
			if(!lCustom1Chosen)
			{
				lCustom1Chosen = true;
				PlayerPrefs.SetString("Custom1", Events[iPRIORITY2_FILLER[lChosenEpilogueIndex]].EventName.Substring(6));
			}
			else if(!lCustom2Chosen)
			{
				lCustom2Chosen = true;
				PlayerPrefs.SetString("Custom2", Events[iPRIORITY2_FILLER[lChosenEpilogueIndex]].EventName.Substring(6));
			}
			else if(!lCustom3Chosen)
			{
				lCustom3Chosen = true;
				PlayerPrefs.SetString("Custom3", Events[iPRIORITY2_FILLER[lChosenEpilogueIndex]].EventName.Substring(6));
			}
			
			// Register chosen prom, remove this one from possibilities
			lNpcsInChoices.AddRange(iPRIORITY2_FILLER_NPCS[lChosenEpilogueIndex]);
			iPRIORITY2_FILLER.RemoveAt(lChosenEpilogueIndex);
			iPRIORITY2_FILLER_NPCS.RemoveAt(lChosenEpilogueIndex);
			
			// Remove lines that contain repeated proms
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY2_FILLER, ref iPRIORITY2_FILLER_NPCS);
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY3_FILLER, ref iPRIORITY3_FILLER_NPCS);
		}
		if(lCustom1Chosen && lCustom2Chosen && lCustom3Chosen) return; // All chosen, break out

		// Decide chosen FILLER lines (3rd priority)
		lSafeLoopCount = 0;
		// Filler tier 3: lines for NPCs not chosen for any ending; when this loop ends with slots
		// still open, those keys stay absent.
		while(lSafeLoopCount < 10 && iPRIORITY3_FILLER != null && iPRIORITY3_FILLER.Count > 0 && (!lCustom1Chosen || !lCustom2Chosen || !lCustom3Chosen))
		{
			lSafeLoopCount++;
			int lChosenEpilogueIndex = UnityEngine.Random.Range(0, iPRIORITY3_FILLER.Count);
			
			if(!lCustom1Chosen)
			{
				lCustom1Chosen = true;
				PlayerPrefs.SetString("Custom1", Events[iPRIORITY3_FILLER[lChosenEpilogueIndex]].EventName.Substring(6));
			}
			else if(!lCustom2Chosen)
			{
				lCustom2Chosen = true;
				PlayerPrefs.SetString("Custom2", Events[iPRIORITY3_FILLER[lChosenEpilogueIndex]].EventName.Substring(6));
			}
			else if(!lCustom3Chosen)
			{
				lCustom3Chosen = true;
				PlayerPrefs.SetString("Custom3", Events[iPRIORITY3_FILLER[lChosenEpilogueIndex]].EventName.Substring(6));
			}
			
			// Register chosen prom, remove this one from possibilities
			lNpcsInChoices.AddRange(iPRIORITY3_FILLER_NPCS[lChosenEpilogueIndex]);
			iPRIORITY3_FILLER.RemoveAt(lChosenEpilogueIndex);
			iPRIORITY3_FILLER_NPCS.RemoveAt(lChosenEpilogueIndex);
			
			// Remove lines that contain repeated proms
			CheckRemoveEpiloguesWithRepeatingNpc(lNpcsInChoices, ref iPRIORITY3_FILLER, ref iPRIORITY3_FILLER_NPCS);
		}
	}

	// Helper for CalculateEpilogueCustomLines
	void InsertEpiloguesInEventPriorityLists(string aArgumentData, int aConditionEventIndex, int aEpilogueIndex, 
	                                         ref List<int> aListPriority1, ref List<string[]> aListPriority1_Npcs,
	                                         ref List<int> aListPriority2, ref List<string[]> aListPriority2_Npcs,
	                                         ref List<int> aListPriority3, ref List<string[]> aListPriority3_Npcs,
	                                         ref List<int> aListPriority4, ref List<string[]> aListPriority4_Npcs
	                                         )
	{
		// Retrieve associated Npc
		string[] lObtainedLineNpcs = GetEpilogueLineNpcs(aArgumentData);
		// Sorts one qualified conditional epilogue into a tier by the type of the event named in
		// its condition. The lists are passed by ref because a tier may still be null and is
		// created here. A null NPC result logs and skips only this epilogue; unlike the checks in
		// CalculateEpilogueCustomLines, it does not stop the caller.
		if(lObtainedLineNpcs == null)
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR, not enough data on epilogue event (npcs missing) "+Events[aEpilogueIndex].EventName);
			return;
		}

		// Item conditions rank first and BigPlotline second; Normal, GoodRelationship and
		// LoveChoice share third, and any other type goes to fourth.
		switch(Events[aConditionEventIndex].EventType)
		{
		case NGameConstants.EEventType.Item: // PRIORITY 1
			// The int list and its NPC list are created together, so each pair always has equal
			// length.
			if(aListPriority1 == null)
			{
				aListPriority1 = new List<int>();
				aListPriority1_Npcs = new List<string[]>();
			}
			aListPriority1.Add(aEpilogueIndex);
			aListPriority1_Npcs.Add(lObtainedLineNpcs);
			break;
		case NGameConstants.EEventType.BigPlotline: // PRIORITY 2
			if(aListPriority2 == null)
			{
				aListPriority2 = new List<int>();
				aListPriority2_Npcs = new List<string[]>();
			}
			aListPriority2.Add(aEpilogueIndex);
			aListPriority2_Npcs.Add(lObtainedLineNpcs);
			break;
		case NGameConstants.EEventType.Normal: // PRIORITY 3 (same as LoveChoice)
		case NGameConstants.EEventType.GoodRelationship: // PRIORITY 3 (same as LoveChoice)
		case NGameConstants.EEventType.LoveChoice: // PRIORITY 3
			if(aListPriority3 == null)
			{
				aListPriority3 = new List<int>();
				aListPriority3_Npcs = new List<string[]>();
			}
			aListPriority3.Add(aEpilogueIndex);
			aListPriority3_Npcs.Add(lObtainedLineNpcs);
			break;
		default: // PRIORITY 4
			if(aListPriority4 == null)
			{
				aListPriority4 = new List<int>();
				aListPriority4_Npcs = new List<string[]>();
			}
			aListPriority4.Add(aEpilogueIndex);
			aListPriority4_Npcs.Add(lObtainedLineNpcs);
			break;
		}
	}
}
