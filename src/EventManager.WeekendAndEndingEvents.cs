/*
 * Picks and starts the events stored past the standard range of Events: interactive weekend
 * events, a shopkeeper event, random events started through a coroutine, and NPC, ghost, orgy and
 * final endings. Every search scans indices from LastStandardEvent + 1 upward, and that same index
 * is both the default event and the "nothing found" result, so callers cannot tell the two apart.
 * Candidates are filtered either by IsEventSuitableForPlaying or by exact ArgumentTags strings,
 * and several selectors add their pick to mEventsOccurredInThisRun so later searches skip it.
 * Interactive weekends are computed into plain ints by CalculateInteractiveWeekend and then
 * applied by OnlineSetChosenInteractiveWeekend, which raises the flag that
 * IsChosenInteractiveWeekend reports until ResetInteractiveWeekendChosenFlag clears it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class EventManager : MonoBehaviour
{
	/// <summary>
	/// Computes the interactive weekend event and its player roles into the ref parameters, as ints
	/// so they can be passed around as plain values; -1 marks an unset player and LastStandardEvent
	/// + 1 marks the default event. Both the player count and whether this is the first weekend
	/// turn decide which GetInteractive_A/B/C selectors are tried. It does not store anything
	/// itself; OnlineSetChosenInteractiveWeekend applies the result.
	/// </summary>
	public void CalculateInteractiveWeekend(ref int aEventChosen, ref int aEnumPlayerToPlay, ref int aEnumInteractivePreviousPlayerToPlay2P, ref int aEnumInteractivePlayer1, ref int aEnumInteractivePlayer2)
	{
		// Every output is reset first, so an early return always leaves the default event with all
		// players at -1.
		aEventChosen = LastStandardEvent + 1;
		aEnumPlayerToPlay = -1;
		aEnumInteractivePlayer1 = -1;
		aEnumInteractivePlayer2 = -1;
		aEnumInteractivePreviousPlayerToPlay2P = -1;
		
		// Three candidate buckets passed to the selectors: index 0 holds events never seen or
		// failed, 1 holds events failed in a past run, 2 holds events seen in a past run.
		List<int>[] EventList = new List<int>[3];
		EventList[0] = new List<int>();
		EventList[1] = new List<int>();
		EventList[2] = new List<int>();
		
		// Choose all possible events (real events)
		for (int i = LastStandardEvent + 1; i < Events.Length; i++)
		{
			// Continuity is not checked here (false), so continuation events are still allowed as
			// weekend candidates.
			if (IsEventSuitableForPlaying(i, false) == false)
				continue;
			
			// The seen check runs before the failed check, so an event in both past lists lands
			// only in bucket 2.
			if (mPastProgressEventsSeen.Contains(i))
			{
				EventList[2].Add(i);
				continue;
			}
			
			if (mPastProgressEventsFailed.Contains(i))
			{
				EventList[1].Add(i);
				continue;
			}
			
			EventList[0].Add(i);
		}
		
		// With no candidate in any bucket no selector is called and the default event is returned
		// with every player at -1.
		if (EventList[0].Count == 0 && EventList[1].Count == 0 && EventList[2].Count == 0)
		{
			GeneralManager.Instance.LogToFileOrConsole("No suitable event found!!! Playing default", false, true);
			aEventChosen = LastStandardEvent + 1;
			return;
		}
		
		// Only counts 1 to 4 are handled; any other count matches no case and leaves the reset
		// defaults untouched.
		switch (GameManager.Instance.ActivePlayers.Count)
		{
		case 1:
			// Interactive Event A not supportable in this situation! Play default!
			GeneralManager.Instance.LogToFileOrConsole("ERROR! Interactive events not supported for 1 player!", false, true);
			aEventChosen = LastStandardEvent + 1;
			return;
		
		case 2:
			// Stays at the "not found" value unless the B selector returns a real event, which the
			// check after the if/else relies on.
			int EventFound = LastStandardEvent + 1;
			
			// On the first weekend turn the 2-player path calls the B selector with false; on any
			// later weekend it passes true, per the comment below.
			if (GameManager.Instance.CurrentTurn == GameManager.Instance.FirstWeekendTurnIndex)
			{
				// Both roles start as the first active player; the selector overwrites them
				// through ref.
				NGameConstants.EPlayerColor PlayerToPlay = GameManager.Instance.ActivePlayers[0];
				NGameConstants.EPlayerColor IntPlayer1 = GameManager.Instance.ActivePlayers[0];
				
				//No C for 2 player
				EventFound = GetInteractive_B_Event(EventList, ref PlayerToPlay, ref IntPlayer1, false);
				
				aEventChosen = EventFound;
				aEnumPlayerToPlay = (int) PlayerToPlay;
				aEnumInteractivePlayer1 = (int) IntPlayer1;
				// as there is only one player and the weekends of 2p are enough different from the weekends of other #p, no need to use the last 2P that has been played
				aEnumInteractivePreviousPlayerToPlay2P = aEnumPlayerToPlay;
			}
			else
			{
				NGameConstants.EPlayerColor PlayerToPlay = GameManager.Instance.ActivePlayers[0];
				NGameConstants.EPlayerColor IntPlayer1 = GameManager.Instance.ActivePlayers[0];
				
				// No A or C events during last weekend
				EventFound = GetInteractive_B_Event(EventList, ref PlayerToPlay, ref IntPlayer1, true);
				
				aEventChosen = EventFound;
				aEnumPlayerToPlay = (int) PlayerToPlay;
				aEnumInteractivePlayer1 = (int) IntPlayer1;
			}
			
			// When B finds nothing, a fixed event is looked up by name instead, with the second
			// active player playing and the first as interactive player 1.
			if (EventFound == LastStandardEvent + 1)
			{
				GeneralManager.Instance.LogToFileOrConsole("...NOT FOUND INTERACTIVE EVENT, PLAYING FIXED (TEMPORARY!)", false, true);
				bool Found=false;
				for(int i=0;i<Events.Length;i++)
				{
					// Compares the event name after its first six characters, upper-cased, against
					// the fixed upper-case name.
					if(Events[i].EventName.Substring(6).ToUpper()=="PLAYERORABSURDTHING")
					{
						Found=true;
						aEventChosen=i;
						break;
					}
				}
				if(Found)
				{
					aEnumPlayerToPlay=(int)GameManager.Instance.ActivePlayers[1];
					aEnumInteractivePlayer1=(int)GameManager.Instance.ActivePlayers[0];
				}
				else
				{
					// If the named event is missing too, the default is returned; the player
					// outputs already written above are left as they are.
					GeneralManager.Instance.LogToFileOrConsole("Event not found!!! Playing default", false, true);
					aEventChosen = LastStandardEvent + 1;
					return;
				}
			}
			
			
			break;
		
		case 3:
		case 4:
			
			// On the first weekend with 3 or 4 players only the C selector is tried, then the
			// named fallback; the break at the end skips the A/B/C chain below.
			if (GameManager.Instance.CurrentTurn == GameManager.Instance.FirstWeekendTurnIndex)
			{
				NGameConstants.EPlayerColor PlayerToPlay = GameManager.Instance.ActivePlayers[0];
				NGameConstants.EPlayerColor IntPlayer1 = GameManager.Instance.ActivePlayers[0];
				NGameConstants.EPlayerColor IntPlayer2 = GameManager.Instance.ActivePlayers[0];
				
				int EventFoundC = GetInteractive_C_Event(EventList, ref PlayerToPlay, ref IntPlayer1, ref IntPlayer2);
				aEventChosen = EventFoundC;
				aEnumPlayerToPlay = (int) PlayerToPlay;
				aEnumInteractivePlayer1 = (int) IntPlayer1;
				aEnumInteractivePlayer2 = (int) IntPlayer2;
				
				if (EventFoundC == LastStandardEvent + 1)
				{
					GeneralManager.Instance.LogToFileOrConsole("...NOT FOUND INTERACTIVE EVENT, PLAYING FIXED (TEMPORARY!)", false, true);
					bool Found=false;
					for(int i=0;i<Events.Length;i++)
					{
						if(Events[i].EventName.Substring(6).ToUpper()=="SEDUCETHEBOUNCER")
						{
							Found=true;
							aEventChosen=i;
							break;
						}
					}
					if(Found)
					{
						// The fallback fills three roles from ActivePlayers[0..2], which exist
						// because this case only runs with at least 3 players.
						aEnumPlayerToPlay=(int)GameManager.Instance.ActivePlayers[0];
						aEnumInteractivePlayer1=(int)GameManager.Instance.ActivePlayers[1];
						aEnumInteractivePlayer2=(int)GameManager.Instance.ActivePlayers[2];
					}
					else
					{
						GeneralManager.Instance.LogToFileOrConsole("Event not found!!! Playing default", false, true);
						aEventChosen = LastStandardEvent + 1;
						return;
					}
				}
				break;
			}
			// Later weekends with 3 or 4 players try A, then B, then C, and take the first that
			// returns a real event. The same three locals are reused through ref, so a later
			// selector starts from whatever an earlier failed one left in them.
			NGameConstants.EPlayerColor PlayerToPlay2 = GameManager.Instance.ActivePlayers[0];
			NGameConstants.EPlayerColor IntPlayer12 = GameManager.Instance.ActivePlayers[0];
			NGameConstants.EPlayerColor IntPlayer22 = GameManager.Instance.ActivePlayers[0];
			
			// First try Interactive A
			int EventFound2 = GetInteractive_A_Event(EventList, ref PlayerToPlay2, ref IntPlayer12, ref IntPlayer22);
			
			if (EventFound2 != LastStandardEvent + 1)
			{
				aEventChosen = EventFound2;
				aEnumPlayerToPlay = (int) PlayerToPlay2;
				aEnumInteractivePlayer1 = (int) IntPlayer12;
				aEnumInteractivePlayer2 = (int) IntPlayer22;
				break;
			}
			
			// If Interactive A fails, try Interactive B
			EventFound2 = GetInteractive_B_Event(EventList, ref PlayerToPlay2, ref IntPlayer12, false);
			
			if (EventFound2 != LastStandardEvent + 1)
			{
				// A B result sets only the player to play and interactive player 1;
				// aEnumInteractivePlayer2 keeps its -1 from the reset.
				aEventChosen = EventFound2;
				aEnumPlayerToPlay = (int) PlayerToPlay2;
				aEnumInteractivePlayer1 = (int) IntPlayer12;
				break;
			}
			
			// If Interactive B fails, try Interactive C
			EventFound2 = GetInteractive_C_Event(EventList, ref PlayerToPlay2, ref IntPlayer12, ref IntPlayer22);
			// The C result is copied out even when it is the "not found" value, and the check
			// below then replaces it with the named fallback.
			aEventChosen = EventFound2;
			aEnumPlayerToPlay = (int) PlayerToPlay2;
			aEnumInteractivePlayer1 = (int) IntPlayer12;
			aEnumInteractivePlayer2 = (int) IntPlayer22;
			
			if (EventFound2 == LastStandardEvent + 1)
			{
				GeneralManager.Instance.LogToFileOrConsole("...NOT FOUND INTERACTIVE EVENT, PLAYING FIXED (TEMPORARY!)", false, true);
				bool Found=false;
				for(int i=0;i<Events.Length;i++)
				{
					if(Events[i].EventName.Substring(6).ToUpper()=="SEDUCETHEBOUNCER")
					{
						Found=true;
						aEventChosen=i;
						break;
					}
				}
				if(Found)
				{
					aEnumPlayerToPlay=(int)GameManager.Instance.ActivePlayers[0];
					aEnumInteractivePlayer1=(int)GameManager.Instance.ActivePlayers[1];
					aEnumInteractivePlayer2=(int)GameManager.Instance.ActivePlayers[2];
				}
				else
				{
					GeneralManager.Instance.LogToFileOrConsole("Event not found!!! Playing default", false, true);
					aEventChosen = LastStandardEvent + 1;
					return;
				}
			}
			break;
		}
	}
	
	
	/// <summary>
	/// Applies a weekend choice to the stored fields and raises the set flag. With the default
	/// event the player fields are left untouched; otherwise a missing player to play falls back to
	/// the first active player, and any other -1 role keeps its previous stored value instead of
	/// being cleared.
	/// </summary>
	public void OnlineSetChosenInteractiveWeekend(int aEventChosen, int aEnumPlayerToPlay, int aEnumInteractivePreviousPlayerToPlay2P, int aEnumInteractivePlayer1, int aEnumInteractivePlayer2)
	{	
		mInteractiveEventIndexChosen = aEventChosen;
		
		if (mInteractiveEventIndexChosen != LastStandardEvent + 1)
		{
			if (aEnumPlayerToPlay == -1)
			{
				GeneralManager.Instance.LogToFileOrConsole("ERROR! Invalid player to play interactive event. Setting default player.", true, false);
				aEnumPlayerToPlay = (int) GameManager.Instance.ActivePlayers[0];
			}
			
			mInteractive_PlayerToPlay = (NGameConstants.EPlayerColor) aEnumPlayerToPlay;
			
			if (aEnumInteractivePlayer1 != -1)
			{
				mInteractive_Player1 = (NGameConstants.EPlayerColor) aEnumInteractivePlayer1;
			}
			if (aEnumInteractivePlayer2 != -1)
			{
				mInteractive_Player2 = (NGameConstants.EPlayerColor) aEnumInteractivePlayer2;
			}
			if (aEnumInteractivePreviousPlayerToPlay2P != -1)
			{
				mInteractive_PreviousPlayerToPlay2P = (NGameConstants.EPlayerColor) aEnumInteractivePreviousPlayerToPlay2P;
			}
		}
		// Raised even when the default event was chosen, so callers of IsChosenInteractiveWeekend
		// only learn that a choice arrived, not that an interactive event exists.
		mInteractiveWeekendSetFlag = true;
	}
	
	
	public bool IsChosenInteractiveWeekend()
	{
		return mInteractiveWeekendSetFlag;
	}
	
	
	/// <summary>
	/// Must be called before the next weekend so IsChosenInteractiveWeekend reports false until a
	/// new choice is applied.
	/// </summary>
	public void ResetInteractiveWeekendChosenFlag()
	{
		mInteractiveWeekendSetFlag = false;
	}
	
	
	/// <summary>
	/// Local path: computes the weekend with the same sentinel defaults CalculateInteractiveWeekend
	/// resets to, and stores it through OnlineSetChosenInteractiveWeekend so both paths share one
	/// apply step.
	/// </summary>
	private void OfflineCalculateAndSetInteractiveWeekend()
	{
		int Event = LastStandardEvent + 1;
		int pTo = -1;
		int pP = -1;
		int pP1 = -1;
		int pP2 = -1;
		
		CalculateInteractiveWeekend(ref Event, ref pTo, ref pP, ref pP1, ref pP2);
		OnlineSetChosenInteractiveWeekend(Event, pTo, pP, pP1, pP2);
	}
	
	
	public NGameConstants.EPlayerColor GetPlayerToPlayInteractiveEvent()
	{
		return mInteractive_PlayerToPlay;
	}
	
	
	/// <summary>
	/// Hides the weekend slot UI and hands the stored player to play to GameManager; it relies on
	/// OnlineSetChosenInteractiveWeekend having run first, or mInteractive_PlayerToPlay holds an
	/// older value.
	/// </summary>
	public void ConfirmWeekendInteractiveEventSlots()
	{
		MapNavigation.Instance.WeekendInteractiveSlotsContainer.SetActive(false);
		GameManager.Instance.StartWeekendInteractiveEvent(mInteractive_PlayerToPlay);
	}
	
	
	public void StartChosenInteractiveEvent()
	{
		// Recorded before starting so IsEventSuitableForPlaying rejects this event for the rest of
		// the run.
		mEventsOccurredInThisRun.Add(mInteractiveEventIndexChosen);
		StartEvent(mInteractiveEventIndexChosen);
	}
	
	
	/// <summary>
	/// Starts the first Special event carrying the exact tag SHOPKEEPER_SECRET_EVENT, scanning
	/// upward from LastStandardEvent + 1. No suitability or already-played check is made, and the
	/// event is not added to mEventsOccurredInThisRun; if no event has the tag, the default event
	/// is started after logging.
	/// </summary>
	public void StartShopkeeperEvent()
	{
		for (int i = LastStandardEvent + 1; i < Events.Length; i++)
		{
			if (Events[i].EventType != NGameConstants.EEventType.Special)
				continue;
			
			if (Events[i].ArgumentTags == null || Events[i].ArgumentTags.Length <= 0)
				continue;
			
			for (int j = 0; j < Events[i].ArgumentTags.Length; j++)
			{
				if (Events[i].ArgumentTags[j] == "SHOPKEEPER_SECRET_EVENT")
				{
					StartEvent(i);
					return;
				}
			}
		}
		
		GeneralManager.Instance.LogToFileOrConsole("ERROR. Shopkeeper secret event not found", true, false);
		StartEvent(LastStandardEvent + 1);
	}
	
	
	/// <summary>
	/// Ends and removes every self continuity owned by aPlayer whose continuation event is a
	/// BigPlotline; other continuities stay. The loop runs backwards so RemoveAt does not shift
	/// unvisited entries, and EndBigPlotlineForPlayer is called once per matching entry.
	/// </summary>
	public void CancelBigPlotlinesForPlayer(NGameConstants.EPlayerColor aPlayer)
	{
		for (int x = mActiveContinuities.Count - 1; x >= 0; x--)
		{
			if (Events[mActiveContinuities[x].EventIndexContinuation].EventType == NGameConstants.EEventType.BigPlotline)
			{
				if (mActiveContinuities[x].IsSelfContinuity == true)
				{
					if (mActiveContinuities[x].PlayerForSelfContinuity == aPlayer)
					{
						GameManager.Instance.EndBigPlotlineForPlayer(aPlayer);
						mActiveContinuities.RemoveAt(x);
					}
				}
			}
		}
	}
	
	
	
	/// <summary>
	/// Returns whether an event may be offered now. Checks run in order and stop at the first
	/// rejection: continuation events (only when aCheckContinuity is true), events already played
	/// this run, locked events, a location mismatch for the current player, banned tags, then the
	/// event's restriction list. Returns false without a GameManager.
	/// </summary>
	private bool IsEventSuitableForPlaying(int aEventIndex, bool aCheckContinuity)
	{
		if (GameManager.Instance == null)
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR. IsEventSuitableForPlaying Function not supported if no GameManager", true, false);
			return false;
		}
		
		if (aCheckContinuity)
		{
			if (mContinuationEvents.Contains(aEventIndex))
				return false;
		}
		
		if (mEventsOccurredInThisRun.Contains(aEventIndex))
			return false;
		
		if (mLockedEventsIndices.Contains(aEventIndex))
			return false;
		// Check location restrictions
		if (Events[aEventIndex].Location != NGameConstants.ESchoolLocation.None)
		{
			// Location is compared with the current player's location, not with any interactive
			// player's.
			if (Events[aEventIndex].Location != GameManager.Instance.GetPlayerCurrentLocation(GameManager.Instance.CurrentPlayerColor))
			{
				return false;
			}
		}
		
		// ban int tags
		if (mBannedTags.Count > 0)
		{
			// Tags are matched exactly against mBannedTags; a COVEN character or topic tag is let
			// through only for events whose name contains AngelBlood, while argument tags have no
			// such exception.
			for (int x = 0; x < Events[aEventIndex].CharacterTags.Length; x++)
			{
				if (mBannedTags.Contains(Events[aEventIndex].CharacterTags[x]))
				{
					if (Events[aEventIndex].CharacterTags[x] == "COVEN" && Events[aEventIndex].EventName.Contains("AngelBlood"))
						continue;
					
					return false;
				}
			}
			for (int x = 0; x < Events[aEventIndex].TopicTags.Length; x++)
			{
				if (mBannedTags.Contains(Events[aEventIndex].TopicTags[x]))
				{
					if (Events[aEventIndex].TopicTags[x] == "COVEN" && Events[aEventIndex].EventName.Contains("AngelBlood"))
						continue;
					
					return false;
				}
			}
			for (int x = 0; x < Events[aEventIndex].ArgumentTags.Length; x++)
			{
				if (mBannedTags.Contains(Events[aEventIndex].ArgumentTags[x]))
				{
					return false;
				}
			}
		}
		
		// Starts true, so an event with a null or empty restriction list passes; the loop
		// condition stops at the first restriction that sets it false.
		bool PassesRestrictions = true;
		// check restrictions
		if (Events[aEventIndex].EventRestrictions != null)
		{
			if (Events[aEventIndex].EventRestrictions.Length > 0)
			{
				for (int x = 0; PassesRestrictions && x < Events[aEventIndex].EventRestrictions.Length; x++)
				{
					switch (Events[aEventIndex].EventRestrictions[x].RestrictionType)
					{
					case NGameConstants.EEventRestrictionType.Location:
						// TrueOrFalse chooses the polarity: true requires the player to be at the
						// parsed location, false requires being anywhere else. The location name
						// is parsed ignoring case.
						PassesRestrictions = (((NGameConstants.ESchoolLocation) Enum.Parse(typeof(NGameConstants.ESchoolLocation), Events[aEventIndex].EventRestrictions[x].RestrictionData, true) == GameManager.Instance.GetPlayerCurrentLocation(GameManager.Instance.CurrentPlayerColor)) == Events[aEventIndex].EventRestrictions[x].TrueOrFalse);
						break;
						
					case NGameConstants.EEventRestrictionType.Player_count:
						// Matches an exact count: with data "3" and 3 active players, TrueOrFalse
						// true passes and false fails; with 4 players the results swap.
						PassesRestrictions = ((int.Parse(Events[aEventIndex].EventRestrictions[x].RestrictionData) == GameManager.Instance.ActivePlayers.Count) == Events[aEventIndex].EventRestrictions[x].TrueOrFalse);
						break;
						
					case NGameConstants.EEventRestrictionType.Tag:
						// The tag is searched in topic, then argument, then character tags,
						// case-insensitively; later lists are skipped once a match is found, and
						// TrueOrFalse says whether the tag must be present or absent.
						bool restrictionFound = false;
						if (Events[aEventIndex].TopicTags != null && Events[aEventIndex].TopicTags.Length > 0)
						{
							for (int g = 0; g < Events[aEventIndex].TopicTags.Length; g++)
							{
								if (Events[aEventIndex].TopicTags[g].ToUpper() == Events[aEventIndex].EventRestrictions[x].RestrictionData.ToUpper())
								{
									restrictionFound = true;
								}
							}
						}
						if (!restrictionFound && Events[aEventIndex].ArgumentTags != null && Events[aEventIndex].ArgumentTags.Length > 0)
						{
							for (int g = 0; g < Events[aEventIndex].ArgumentTags.Length; g++)
							{
								if (Events[aEventIndex].ArgumentTags[g].ToUpper() == Events[aEventIndex].EventRestrictions[x].RestrictionData.ToUpper())
								{
									restrictionFound = true;
								}
							}
						}
						if (!restrictionFound && Events[aEventIndex].CharacterTags != null && Events[aEventIndex].CharacterTags.Length > 0)
						{
							for (int g = 0; g < Events[aEventIndex].CharacterTags.Length; g++)
							{
								if (Events[aEventIndex].CharacterTags[g].ToUpper() == Events[aEventIndex].EventRestrictions[x].RestrictionData.ToUpper())
								{
									restrictionFound = true;
								}
							}
						}
						
						PassesRestrictions = (restrictionFound == Events[aEventIndex].EventRestrictions[x].TrueOrFalse);
						break;
						
					case NGameConstants.EEventRestrictionType.Item:
						// Asks GameManager whether the current player holds the upper-cased item
						// name, then compares that with TrueOrFalse.
						PassesRestrictions = (GameManager.Instance.DoesPlayerHaveItem(GameManager.Instance.CurrentPlayerColor, Events[aEventIndex].EventRestrictions[x].RestrictionData.ToUpper()) == Events[aEventIndex].EventRestrictions[x].TrueOrFalse);
						break;
						
					case NGameConstants.EEventRestrictionType.Event:
						// Finds the referenced event by name after the first six characters,
						// case-insensitively, then checks whether it was played this run.
						int seekedEvent = -1;
						for (int i = 0; i < Events.Length; i++)
						{
							if (Events[i].EventName.Substring(6).ToUpper() == Events[aEventIndex].EventRestrictions[x].RestrictionData.ToUpper())
							{
								seekedEvent = i;
								break;
							}
						}
						if (seekedEvent == -1)
						{
							GeneralManager.Instance.LogToFileOrConsole("ERROR! Restriction event not found! -> " + Events[aEventIndex].EventRestrictions[x].RestrictionData + " present in event " + Events[aEventIndex].EventName, true, false);
							// An unknown event name is logged and the restriction is skipped,
							// leaving PassesRestrictions as it was, so it cannot fail the event.
							break;
						}
						PassesRestrictions = (mEventsOccurredInThisRun.Contains(seekedEvent) == Events[aEventIndex].EventRestrictions[x].TrueOrFalse);
						break;
						
					case NGameConstants.EEventRestrictionType.Love:
						// Both < and > become _, so "NAME<10" and "NAME>10" both split into "NAME"
						// and "10"; the comparison direction comes from TrueOrFalse, not from the
						// symbol.
						string test = Events[aEventIndex].EventRestrictions[x].RestrictionData.ToUpper().Replace("<", "_");
						test = test.Replace(">", "_");
						
						char[] sep = { '_' };
						string[] ps = test.Split(sep);
						int loveThreshold = 0;
						try
						{
							// A missing or non-numeric threshold throws here; the catch logs it
							// and skips the restriction with PassesRestrictions unchanged.
							loveThreshold = int.Parse(ps[1]);
						}
						catch
						{
							GeneralManager.Instance.LogToFileOrConsole("Error! Can't parse Love restriction threshold: " + Events[aEventIndex].EventRestrictions[x].RestrictionData, true, false);
							break;
						}
						
						int love1 = GameManager.Instance.GetLovePointsFromPlayerToNpc(GameManager.Instance.CurrentPlayerColor, ps[0].ToUpper());
						
						if (Events[aEventIndex].EventRestrictions[x].TrueOrFalse)
						{
							// True means love points must reach the threshold (10 with threshold
							// 10 passes); false means they must stay below it (10 fails).
							PassesRestrictions = (love1 >= loveThreshold);
						}
						else
						{
							PassesRestrictions = (love1 < loveThreshold);
						}
						break;
						
					case NGameConstants.EEventRestrictionType.From_Turn:
						// Compares the turn counted from one with the data, ignoring TrueOrFalse:
						// with CurrentTurn 4 and data "5", 5 >= 5 passes.
						PassesRestrictions = ((GameManager.Instance.CurrentTurn + 1) >= int.Parse(Events[aEventIndex].EventRestrictions[x].RestrictionData));
						break;
					}
				}
			}
		}
		
		return PassesRestrictions;
	}
	
	
	/// <summary>
	/// Entry point for a normal event; the choice and start happen in CoStartSuitableEvent because
	/// online play may need to wait frames for the chosen index.
	/// </summary>
	public void StartSuitableEvent()
	{
		if (GameManager.Instance == null)
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR. StartSuitableEvent Function not supported if no GameManager", true, false);
			return;
		}
		
		StartCoroutine(CoStartSuitableEvent());
	}
	
	
	/// <summary>
	/// Relies on ChooseSuitableEvent leaving mThisChosenEvent at -1 until a choice exists. Online
	/// it yields once per frame until the value changes, with no time limit; offline it retries
	/// once and then forces the default event.
	/// </summary>
	private IEnumerator CoStartSuitableEvent()
	{
		ChooseSuitableEvent();
		if (GeneralManager.Instance.IsInOnlineMode)
		{
			while (mThisChosenEvent == -1)
			{
				yield return null;
			}
		}
		else
		{
			if (mThisChosenEvent == -1)
			{
				GeneralManager.Instance.LogToFileOrConsole("ERROR! Choosing event didn't set mThisChosenEvent!", true, false);
				
				ChooseSuitableEvent();
			}
			if (mThisChosenEvent == -1)
			{
				GeneralManager.Instance.LogToFileOrConsole("FATAL ERROR! Could not choose suitable event.", true, false);
				mThisChosenEvent = LastStandardEvent + 1;
			}
		}
		
		// Records, starts, then resets to -1 so the next call waits for a fresh choice instead of
		// reusing this one.
		mEventsOccurredInThisRun.Add(mThisChosenEvent);
		StartEvent(mThisChosenEvent);
		mThisChosenEvent = -1;
	}
	
	/// <summary>
	/// Picks at random a Special event tagged exactly "ENDING_FAILURE_" plus aNpc, preferring ones
	/// not yet played this run. If all are played, a second pass allows repeats; if none exist the
	/// default index is returned. Random.Range with ints excludes its upper bound, so each list
	/// entry is equally likely; an event holding the tag twice is listed twice.
	/// </summary>
	public int GetEndingFailureEventForNpc(string aNpc)
	{
		int ChosenEvent = LastStandardEvent + 1;
		
		List<int> Values = new List<int>();
		for (int i = LastStandardEvent + 1; i < Events.Length; i++)
		{
			if (Events[i].EventType == NGameConstants.EEventType.Special)
			{
				if (mEventsOccurredInThisRun.Contains(i))
					continue;
				
				if (Events[i].ArgumentTags != null && Events[i].ArgumentTags.Length > 0)
				{
					for (int j = 0; j < Events[i].ArgumentTags.Length; j++)
					{
						if (Events[i].ArgumentTags[j] == "ENDING_FAILURE_" + aNpc)
						{
							Values.Add(i);
						}
					}
				}
			}
		}
		
		if (Values.Count > 0)
		{
			ChosenEvent = Values[UnityEngine.Random.Range(0, Values.Count)];
		}
		else
		{
			// Fallback pass without the played check, so a failure ending may repeat rather than
			// fall to the default.
			for (int i = LastStandardEvent + 1; i < Events.Length; i++)
			{
				if (Events[i].EventType == NGameConstants.EEventType.Special && Events[i].ArgumentTags != null && Events[i].ArgumentTags.Length > 0)
				{
					for (int j = 0; j < Events[i].ArgumentTags.Length; j++)
					{
						if (Events[i].ArgumentTags[j] == "ENDING_FAILURE_" + aNpc)
						{
							Values.Add(i);
						}
					}
				}
			}
			if (Values.Count > 0)
			{
				ChosenEvent = Values[UnityEngine.Random.Range(0, Values.Count)];
			}
			else
			{
				GeneralManager.Instance.LogToFileOrConsole("ERROR not found failure ending for " + aNpc, true, false);
			}
		}
		
		// The result is always recorded, including the default index when nothing was found.
		mEventsOccurredInThisRun.Add(ChosenEvent);
		return ChosenEvent;
	}
	
	/// <summary>
	/// Same two-pass random pick as the failure version, using the tag "ENDING_SUCCESS_" plus aNpc.
	/// </summary>
	public int GetEndingSuccessEventForNpc(string aNpc)
	{
		int ChosenEvent = LastStandardEvent + 1;
		
		List<int> Values = new List<int>();
		for (int i = LastStandardEvent + 1; i < Events.Length; i++)
		{
			if (Events[i].EventType == NGameConstants.EEventType.Special)
			{
				if (mEventsOccurredInThisRun.Contains(i))
					continue;
				
				if (Events[i].ArgumentTags != null && Events[i].ArgumentTags.Length > 0)
				{
					for (int j = 0; j < Events[i].ArgumentTags.Length; j++)
					{
						if (Events[i].ArgumentTags[j] == "ENDING_SUCCESS_" + aNpc)
						{
							Values.Add(i);
						}
					}
				}
			}
		}
		if (Values.Count > 0)
		{
			ChosenEvent = Values[UnityEngine.Random.Range(0, Values.Count)];
		}
		else
		{
			for (int i = LastStandardEvent + 1; i < Events.Length; i++)
			{
				if (Events[i].EventType == NGameConstants.EEventType.Special && Events[i].ArgumentTags != null && Events[i].ArgumentTags.Length > 0)
				{
					for (int j = 0; j < Events[i].ArgumentTags.Length; j++)
					{
						if (Events[i].ArgumentTags[j] == "ENDING_SUCCESS_" + aNpc)
						{
							Values.Add(i);
						}
					}
				}
			}
			if (Values.Count > 0)
			{
				ChosenEvent = Values[UnityEngine.Random.Range(0, Values.Count)];
			}
			else
			{
				GeneralManager.Instance.LogToFileOrConsole("ERROR not found success ending for " + aNpc, true, false);
			}
		}
		
		mEventsOccurredInThisRun.Add(ChosenEvent);
		return ChosenEvent;
	}
	
	
	/// <summary>
	/// Returns the first Special event tagged "SECRETENDING_GHOST_" plus aNpc, with no random pick
	/// and no played check, and does not record it; when missing it falls back to
	/// GetEndingSuccessEventForNpc, which does record its result.
	/// </summary>
	public int GetGhostSpecialEndingSuccessEventForNpc(string aNpc)
	{
		for (int i = LastStandardEvent + 1; i < Events.Length; i++)
		{
			if (Events[i].EventType != NGameConstants.EEventType.Special)
				continue;
			
			if (Events[i].ArgumentTags == null || Events[i].ArgumentTags.Length <= 0)
				continue;
			
			for (int j = 0; j < Events[i].ArgumentTags.Length; j++)
			{
				if (Events[i].ArgumentTags[j] == "SECRETENDING_GHOST_" + aNpc)
				{
					return i;
				}
			}
		}
		
		GeneralManager.Instance.LogToFileOrConsole("ERROR. Special ghost ending not found.", true, false);
		return GetEndingSuccessEventForNpc(aNpc);
	}
	/// <summary>
	/// Ghost failure tag puts the NPC before the suffix ("SECRETENDING_GHOST_" + aNpc +
	/// "_FAILURE"); the first match is returned unrecorded, else the normal failure ending is used.
	/// </summary>
	public int GetGhostSpecialEndingFailureEventForNpc(string aNpc)
	{
		for (int i = LastStandardEvent + 1; i < Events.Length; i++)
		{
			if (Events[i].EventType != NGameConstants.EEventType.Special)
				continue;
			
			if (Events[i].ArgumentTags == null || Events[i].ArgumentTags.Length <= 0)
				continue;
			
			for (int j = 0; j < Events[i].ArgumentTags.Length; j++)
			{
				if (Events[i].ArgumentTags[j] == "SECRETENDING_GHOST_" + aNpc + "_FAILURE")
				{
					return i;
				}
			}
		}
		
		GeneralManager.Instance.LogToFileOrConsole("ERROR. Special ghost ending not found.", true, false);
		return GetEndingFailureEventForNpc(aNpc);
	}
	/// <summary>
	/// First match for "SUCCESS_GHOST_" plus aNpc; when missing the result comes from
	/// CalculateAndGetSuccessFinalEnding for the same NPC.
	/// </summary>
	public int GetGhostSpecialEndingSuccessFinalEndingEventForNpc(string aNpc)
	{
		for (int i = LastStandardEvent + 1; i < Events.Length; i++)
		{
			if (Events[i].EventType != NGameConstants.EEventType.Special)
				continue;
			
			if (Events[i].ArgumentTags == null || Events[i].ArgumentTags.Length <= 0)
				continue;
			
			for (int j = 0; j < Events[i].ArgumentTags.Length; j++)
			{
				if (Events[i].ArgumentTags[j] == "SUCCESS_GHOST_" + aNpc)
				{
					return i;
				}
			}
		}
		
		GeneralManager.Instance.LogToFileOrConsole("ERROR. Special ghost ending not found.", true, false);
		return CalculateAndGetSuccessFinalEnding(aNpc);
	}
	/// <summary>
	/// aIsNone picks which exact tag is sought, FAILURE_GHOST_NONE when true and FAILURE_GHOST
	/// otherwise; a missing event falls back to the general failure final ending.
	/// </summary>
	public int GetGhostSpecialEndingFailureFinalEndingEvent(bool aIsNone)
	{
		for (int i = LastStandardEvent + 1; i < Events.Length; i++)
		{
			if (Events[i].EventType != NGameConstants.EEventType.Special)
				continue;
			
			if (Events[i].ArgumentTags == null || Events[i].ArgumentTags.Length <= 0)
				continue;
			
			for (int j = 0; j < Events[i].ArgumentTags.Length; j++)
			{
				if (aIsNone == false)
				{
					if (Events[i].ArgumentTags[j] == "FAILURE_GHOST")
					{
						return i;
					}
				}
				else
				{
					if (Events[i].ArgumentTags[j] == "FAILURE_GHOST_NONE")
					{
						return i;
					}
				}
			}
		}
		
		GeneralManager.Instance.LogToFileOrConsole("ERROR. Special ghost ending not found.", true, false);
		return CalculateAndGetFailureFinalEnding();
	}
	
	/// <summary>
	/// First match for "SECRETENDING_ORGY_" plus aNpc, unrecorded; falls back to the normal success
	/// ending.
	/// </summary>
	public int GetOrgySpecialEndingSuccessEventForNpc(string aNpc)
	{
		for (int i = LastStandardEvent + 1; i < Events.Length; i++)
		{
			if (Events[i].EventType != NGameConstants.EEventType.Special)
				continue;
			
			if (Events[i].ArgumentTags == null || Events[i].ArgumentTags.Length <= 0)
				continue;
			
			for (int j = 0; j < Events[i].ArgumentTags.Length; j++)
			{
				if (Events[i].ArgumentTags[j] == "SECRETENDING_ORGY_" + aNpc)
				{
					return i;
				}
			}
		}
		
		GeneralManager.Instance.LogToFileOrConsole("ERROR. Special orgy ending not found.", true, false);
		return GetEndingSuccessEventForNpc(aNpc);
	}
	/// <summary>
	/// Unlike the ghost variant, the orgy failure tag puts the NPC last:
	/// "SECRETENDING_ORGY_FAILURE_" + aNpc.
	/// </summary>
	public int GetOrgySpecialEndingFailureEventForNpc(string aNpc)
	{
		for (int i = LastStandardEvent + 1; i < Events.Length; i++)
		{
			if (Events[i].EventType != NGameConstants.EEventType.Special)
				continue;
			
			if (Events[i].ArgumentTags == null || Events[i].ArgumentTags.Length <= 0)
				continue;
			
			for (int j = 0; j < Events[i].ArgumentTags.Length; j++)
			{
				if (Events[i].ArgumentTags[j] == "SECRETENDING_ORGY_FAILURE_" + aNpc)
				{
					return i;
				}
			}
		}
		
		GeneralManager.Instance.LogToFileOrConsole("ERROR. Special orgy ending not found.", true, false);
		return GetEndingFailureEventForNpc(aNpc);
	}
	/// <summary>
	/// The tag sought does not include aNpc; the NPC is used only by the fallback to
	/// CalculateAndGetSuccessFinalEnding.
	/// </summary>
	public int GetOrgySpecialEndingSuccessFinalEndingEventForNpc(string aNpc)
	{
		for (int i = LastStandardEvent + 1; i < Events.Length; i++)
		{
			if (Events[i].EventType != NGameConstants.EEventType.Special)
				continue;
			
			if (Events[i].ArgumentTags == null || Events[i].ArgumentTags.Length <= 0)
				continue;
			
			for (int j = 0; j < Events[i].ArgumentTags.Length; j++)
			{
				if (Events[i].ArgumentTags[j] == "SECRETENDING_SUCCESSORGY")
				{
					return i;
				}
			}
		}
		
		GeneralManager.Instance.LogToFileOrConsole("ERROR. Special Orgy ending not found.", true, false);
		return CalculateAndGetSuccessFinalEnding(aNpc);
	}
	public int GetOrgySpecialEndingFailureFinalEndingEvent()
	{
		for (int i = LastStandardEvent + 1; i < Events.Length; i++)
		{
			if (Events[i].EventType != NGameConstants.EEventType.Special)
				continue;
			
			if (Events[i].ArgumentTags == null || Events[i].ArgumentTags.Length <= 0)
				continue;
			
			for (int j = 0; j < Events[i].ArgumentTags.Length; j++)
			{
				if (Events[i].ArgumentTags[j] == "SECRETENDING_FAILUREORGY")
				{
					return i;
				}
			}
		}
		
		GeneralManager.Instance.LogToFileOrConsole("ERROR. Special Orgy ending not found.", true, false);
		return CalculateAndGetFailureFinalEnding();
	}
	
	/// <summary>
	/// Returns the first Special event tagged ENDING_FINALFAILURE_NONE, else falls back to the
	/// general failure final ending, which records its pick.
	/// </summary>
	private int GetFailureFinalEndingNoneEvent()
	{
		for (int i = LastStandardEvent + 1; i < Events.Length; i++)
		{
			if (Events[i].EventType != NGameConstants.EEventType.Special)
				continue;
			
			if (Events[i].ArgumentTags == null || Events[i].ArgumentTags.Length <= 0)
				continue;
			
			for (int j = 0; j < Events[i].ArgumentTags.Length; j++)
			{
				if (Events[i].ArgumentTags[j] == "ENDING_FINALFAILURE_NONE")
				{
					return i;
				}
			}
		}
		
		GeneralManager.Instance.LogToFileOrConsole("ERROR. Failure final ending None not found.", true, false);
		return CalculateAndGetFailureFinalEnding();
	}
	
	/// <summary>
	/// With a local online player the choice is requested over the network using this player's guid
	/// and arrives later through OnlineSetChosenFailureFinalEnding; otherwise
	/// mThisChosenFinalEnding is computed and set at once.
	/// </summary>
	private void ChooseFailureFinalEndingEvent()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_ChooseFailureFinalEndingEvent(Network.player.guid);
		}
		else
		{
			mThisChosenFinalEnding = CalculateAndGetFailureFinalEnding();
		}
	}
	
	/// <summary>
	/// Stores the server's pick as is; nothing here adds it to mEventsOccurredInThisRun.
	/// </summary>
	public void OnlineSetChosenFailureFinalEnding(int aEventChosenByServer)
	{
		mThisChosenFinalEnding = aEventChosenByServer;
	}
	
	/// <summary>
	/// Same two-pass random pick as the NPC endings, using the fixed tag ENDING_FINALFAILURE:
	/// unplayed candidates first, then repeats allowed, then the default index, which is recorded
	/// like any other result.
	/// </summary>
	public int CalculateAndGetFailureFinalEnding()
	{
		int ChosenEvent = LastStandardEvent + 1;
		
		List<int> Values = new List<int>();
		for (int i = LastStandardEvent + 1; i < Events.Length; i++)
		{
			if (Events[i].EventType == NGameConstants.EEventType.Special)
			{
				if (mEventsOccurredInThisRun.Contains(i))
					continue;
				
				if (Events[i].ArgumentTags != null && Events[i].ArgumentTags.Length > 0)
				{
					for (int j = 0; j < Events[i].ArgumentTags.Length; j++)
					{
						if (Events[i].ArgumentTags[j] == "ENDING_FINALFAILURE")
						{
							Values.Add(i);
						}
					}
				}
			}
		}
		if (Values.Count > 0)
		{
			ChosenEvent = Values[UnityEngine.Random.Range(0, Values.Count)];
		}
		else
		{
			for (int i = LastStandardEvent + 1; i < Events.Length; i++)
			{
				if (Events[i].EventType == NGameConstants.EEventType.Special && Events[i].ArgumentTags != null && Events[i].ArgumentTags.Length > 0)
				{
					for (int j = 0; j < Events[i].ArgumentTags.Length; j++)
					{
						if (Events[i].ArgumentTags[j] == "ENDING_FINALFAILURE")
						{
							Values.Add(i);
						}
					}
				}
			}
			if (Values.Count > 0)
			{
				ChosenEvent = Values[UnityEngine.Random.Range(0, Values.Count)];
			}
			else
			{
				GeneralManager.Instance.LogToFileOrConsole("ERROR not final failure ending.", true, false);
			}
		}
		
		mEventsOccurredInThisRun.Add(ChosenEvent);
		return ChosenEvent;
	}
}
