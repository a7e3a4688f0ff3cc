/*
 * Runs the end-of-game epilogue, the sprite fade transitions between events, the check that
 * decides whether a chosen option succeeds, and step advancing for the event system. Epilogue
 * lines carry npc lists parsed from argument text, and a filler event is picked for the first npc
 * still lacking a line. Intro and outro events are found by scanning special events after
 * LastStandardEvent for an argument tag. Fade coroutines change alpha each frame, reset it to 1,
 * then start the next event or advance the turn. Step advancing goes through the local online
 * player when one exists and is applied locally otherwise.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NGameConstants;

public partial class EventManager : MonoBehaviour {

	/// <summary>
	/// Parses text like "TAG_a:b" into {"A","B"}: the part after the first underscore is split on
	/// colons and each name must match a GameConstants.NpcSpeakers entry. Returns null if there is
	/// no underscore or any name is unknown.
	/// </summary>
	string[] GetEpilogueLineNpcs( string aArgumentData )
	{
		string[] lInfoSplit = aArgumentData.Split('_');

		if(lInfoSplit.Length < 2)
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR, not enough data " + aArgumentData, true);
			return null;
		}

		// Only the second segment is used, so anything after a further underscore is dropped.
		lInfoSplit = lInfoSplit[1].Split(':');

		for(int i = 0; i < lInfoSplit.Length; ++i)
		{
			// The upper-cased name is written back into the array, so the returned names are
			// upper-case and the comparison below is case-sensitive.
			lInfoSplit[i] = lInfoSplit[i].ToUpper();
			bool lFound = false;
			for(int j = 0; j < GameConstants.NpcSpeakers.Length; ++j)
			{
				if(lInfoSplit[i] == GameConstants.NpcSpeakers[j])
				{
					lFound = true;
					break;
				}
			}

			if(!lFound)
			{
				GeneralManager.Instance.LogToFileOrConsole("ERROR, unrecognised npc in epilogue line " + lInfoSplit[i], true );
				return null;
			}
		}

		return lInfoSplit;
	}

	/// <summary>
	/// Removes every candidate epilogue whose npc list shares at least one npc with aNpcsWithLine;
	/// nothing happens when aList_Npcs is null.
	/// </summary>
	void CheckRemoveEpiloguesWithRepeatingNpc( List<string> aNpcsWithLine, ref List<int> aList, ref List<string[]> aList_Npcs )
	{
		if(aList_Npcs != null)
		{
			// Walks backward so RemoveAt does not shift entries not yet visited.
			for(int i = aList_Npcs.Count - 1; i >= 0; --i )
			{
				bool lFoundRepeat = false;
				for(int j = 0; j < aList_Npcs[i].Length; ++j )
				{
					for(int k = 0; k < aNpcsWithLine.Count; ++k)
					{
						if(aList_Npcs[i][j] == aNpcsWithLine[k] )
						{
							lFoundRepeat = true;
							break;
						}
					}

					if(lFoundRepeat )
					{
						break;
					}
				}

				if(lFoundRepeat)
				{
					// aList and aList_Npcs are parallel lists, so both lose the same index to stay
					// aligned.
					aList.RemoveAt(i);
					aList_Npcs.RemoveAt(i);
				}
			}
		}
	}

	/// <summary>
	/// Picks the npc needing a line by priority: npcs chosen for the ending, then locked interests,
	/// then GameConstants.LovableNpcs in order, taking the first one not in aNpcsWithLine. Returns
	/// 0 when no npc or no matching filler is found.
	/// </summary>
	int ChooseEpilogueFillerEvent( List <int> aFillerEpilogues, List<string> aNpcsWithLine )
	{
		//Decide which npc we need to find a line for
		List<string> lNpcs = GameManager.Instance.GetNpcsChosenForEnding();
		string lNpcNeedingLine = string.Empty;
		
		for(int i = 0; i < lNpcs.Count; ++i)
		{
			if(!aNpcsWithLine.Contains(lNpcs[i]) )
			{
				lNpcNeedingLine = lNpcs[i];
				break;
			}
		}

		if(lNpcNeedingLine == string.Empty )
		{
			lNpcs = GameManager.Instance.GetAllLockedInterests();
			for(int i = 0; i < lNpcs.Count; ++i )
			{
				if(!aNpcsWithLine.Contains(lNpcs[i]) )
				{
					lNpcNeedingLine = lNpcs[i];
					break;
				}
			}
		}
		

		if(lNpcNeedingLine == string.Empty )
		{
			for(int i = 0; i < GameConstants.LovableNpcs.Length; ++i)
			{
				if(!aNpcsWithLine.Contains(GameConstants.LovableNpcs[i]))
				{
					lNpcNeedingLine = GameConstants.LovableNpcs[i];
					break;
				}
			}
		}

		if(lNpcNeedingLine == string.Empty )
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR not enough final endings!", true );
			return 0;
		}
		
		//Find event to give us a line corresponding to npc
		List<int> lEventsFillingIn = new List<int>();
		
		// Collects fillers whose CharacterTags contain the npc, each added at most once thanks to
		// the break.
		for(int i = 0; i < aFillerEpilogues.Count; ++i )
		{
			for(int j = 0; j < Events[aFillerEpilogues[i]].CharacterTags.Length; ++j )
			{
				if(lNpcNeedingLine == Events[aFillerEpilogues[i]].CharacterTags[j] )
				{
					lEventsFillingIn.Add(aFillerEpilogues[i] );
					break;
				}
			}
			
		}
		
		if(lEventsFillingIn.Count <= 0)
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR not enough final endings fillers!", true );
			return 0;
		}
		else
		{
			// Random.Range with int arguments excludes the maximum, so the index stays in [0,
			// Count).
			return lEventsFillingIn[Random.Range(0,lEventsFillingIn.Count)];
		}
	}

	/// <summary>
	/// Reads an event name from PlayerPrefs key "Custom"+aLineCount (e.g. "Custom2"). If it is
	/// empty or the event fails to start, the outro starts instead so the epilogue can still
	/// finish.
	/// </summary>
	IEnumerator CoStartEpilogueCustomLine( int aLineCount )
	{
		string lLineEvent = PlayerPrefs.GetString("Custom"+aLineCount, string.Empty );

		if(lLineEvent == string.Empty )
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR. Not found epilogue line", true );
			StartEpilogueEventOutro();
		}
		else
		{
			yield return new WaitForSeconds(0.5f);
			if(!StartEventByName(lLineEvent) )
			{
				GeneralManager.Instance.LogToFileOrConsole("ERROR. Not found epilogue line", true );
				StartEpilogueEventOutro();
			}
		}
	}

	IEnumerator CoStartEpilogueEventOutro()
	{
		yield return new WaitForSeconds(0.5f);
		StartEpilogueEventOutro();
	}

	public void StartEpilogueCredits()
	{
		StartCoroutine( CoStartEpilogueCredits() );
	}

	/// <summary>
	/// Resets the event and hides stat boxes before the fade, and works out the custom lines before
	/// online mode is torn down and the Credits scene loads.
	/// </summary>
	IEnumerator CoStartEpilogueCredits()
	{
		ResetEvent(true);
		StatsManager.Instance.LockHideAllStatBoxes();
		
		FaderManager.Instance.FadeToAlpha(1.0f, 6.0f, 0);
		
		yield return new WaitForSeconds(0.5f);

		CalculateEpilogueCustomLines();

		if(GeneralManager.Instance.IsInOnlineMode && GeneralManager.Instance.LocalOnlinePlayer != null )
		{
			GeneralManager.Instance.LocalOnlinePlayer.DestroyAndEndOnlineMode();
		}

		FaderManager.Instance.FadeOutAndLoadScene(1.0f,"Credits");
	}

	public void StartEpilogueEvent()
	{
		// Starts the first Special event after LastStandardEvent tagged EPILOGUE_INTRO; if none
		// exists nothing starts.
		for(int i = LastStandardEvent + 1; i < Events.Length; ++i )
		{
			if(Events[i].EventType == EEventType.Special)
			{
				if(Events[i].ArgumentTags != null && Events[i].ArgumentTags.Length > 0)
				{
					for(int j = 0; j < Events[i].ArgumentTags.Length; ++j )
					{
						if(Events[i].ArgumentTags[j] == "EPILOGUE_INTRO")
						{
							StartEvent(i);
							return;
						}
					}
				}
			}
		}
	}

	public void StartEpilogueEventOutro()
	{
		// Same scan as the intro, but for the EPILOGUE_OUTRO tag.
		for(int i = LastStandardEvent + 1; i < Events.Length; ++i )
		{
			if(Events[i].EventType == EEventType.Special)
			{
				if(Events[i].ArgumentTags != null && Events[i].ArgumentTags.Length > 0)
				{
					for(int j = 0; j < Events[i].ArgumentTags.Length; ++j )
					{
						if(Events[i].ArgumentTags[j] == "EPILOGUE_OUTRO")
						{
							StartEvent(i);
							return;
						}
					}
				}
			}
		}
	}
	
	IEnumerator CoFadeOutPlayerSpriteAndStartEvent()
	{
		float lAlpha = 1.0f;
		// Lowers alpha by mFadeOutSpeed per second, e.g. speed 2 at 60 fps takes about 30 frames.
		while(lAlpha > 0)
		{
			UISprite_Player.alpha = lAlpha;
			lAlpha -= mFadeOutSpeed * Time.deltaTime;
			
			yield return null;
		}
		UISprite_Player.sprite2D = null;
		// Alpha goes back to 1 after the sprite is cleared so the next sprite shows fully.
		UISprite_Player.alpha = 1.0f;
		
		if(mCurrentStandardAnimationGO != null )
		{
			Destroy(mCurrentStandardAnimationGO);
			mCurrentStandardAnimationGO = null;
		}
		
		yield return new WaitForSeconds(1.0f);
		
		if(GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_ForcedEvent )
		{
			StartEvent(GeneralManager.Instance.Debug_ForcedEventIndex );
			
			// A forced debug event is used once unless marked permanent.
			if(!GeneralManager.Instance.Debug_ForcedEventPermanent)
			{
				GeneralManager.Instance.Debug_ForcedEvent = false;
			}
		}
		else
		{
			StartSuitableEvent();
		}
	}

	IEnumerator CoFadeInNpcSprite()
	{
		float lAlpha = 0.0f;
		while(lAlpha < 1.0f)
		{
			SetAllSpritesAlpha(lAlpha, false, false );

			lAlpha += mFadeInSpeed * Time.deltaTime;
			yield return null;
		}
		
		// The last value set inside the loop can be below 1, so full opacity is set explicitly.
		SetAllSpritesAlpha(1.0f, false, false );
	}

	//aParams_0Delay_1WaitEnd_2NewEvent
	IEnumerator CoFadeOutAllSprites( object[] aParams_0Delay_1WaitEnd_2NewEvent )
	{
		// Parameter slots are [0] float delay before fading, [1] float wait after, [2] int event
		// index; unboxing needs these exact types or the cast throws InvalidCastException.
		WhoSpeaksSticker.sprite2D = null;
		
		yield return new WaitForSeconds((float) aParams_0Delay_1WaitEnd_2NewEvent[0] );
		
		float lAlpha = 1.0f;
		while(lAlpha > 0)
		{
			SetAllSpritesAlpha(lAlpha, true, true );
			lAlpha -= mFadeOutSpeed * Time.deltaTime;
			
			yield return null;
		}
		
		SetAllSpritesToNull(true,true);
		SetAllSpritesAlpha(1.0f, true, true);
		
		yield return new WaitForSeconds((float) aParams_0Delay_1WaitEnd_2NewEvent[1] );
		
		int lEvent = (int) aParams_0Delay_1WaitEnd_2NewEvent[2];
		// An index of 0 or less starts no event and advances the turn instead.
		if(lEvent > 0 )
		{
			StartEvent(lEvent);
		}
		else
		{
			if(GameManager.Instance != null )
			{
				GameManager.Instance.AdvanceTurn();
			}
		}
	}

	public void FadeOutAllSpritesAndStartEvent( int aNewEvent )
	{
		// Stopping by name ends a fade started by name here, so a new call restarts the fade
		// instead of running two at once.
		StopCoroutine("CoFadeOutAllSprites");

		object [] lParams = new object[3];
		lParams[0] = 0.5f;
		lParams[1] = 0.5f;
		lParams[2] = aNewEvent;

		StartCoroutine("CoFadeOutAllSprites", lParams );
	}

	public void FadeOutAllSpritesAndStartEventSlow( int aNewEvent )
	{
		StopCoroutine("CoFadeOutAllSprites");
		
		object [] lParams = new object[3];
		lParams[0] = 0.5f;
		// Same as the fast version, but waits 1.75 seconds after the fade instead of 0.5.
		lParams[1] = 1.75f;
		lParams[2] = aNewEvent;
		
		StartCoroutine("CoFadeOutAllSprites", lParams );
	}

	/// <summary>
	/// Returns whether the selected option succeeds. Thresholds come from the current turn. Example
	/// with threshold 10, low 5 and stats 7 and 4: option 0 falls in the chance range and wins
	/// because 7 &gt; 4, option 1 fails, and equal stats such as 6 and 6 give a coin flip.
	/// </summary>
	bool CheckIfSucceedOption( int aSelectedOption )
	{
		if(GameManager.Instance == null )
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR. CheckIfSucceedOption Function not supported if no GameManager" , true );
			return true;
		}

		if(GeneralManager.Instance.DebugMode && GeneralManager.Instance.Debug_SucceedEvents)
		{
			return true;
		}

		if(Events[mEventIndexActive].EventType == EEventType.Cafeteria 
			|| Events[mEventIndexActive].EventType == EEventType.Interactive_A_ChoosePlayer
			|| Events[mEventIndexActive].EventType == EEventType.Interactive_B_HelpOrHarm)
		{
			return true;
		}

		int lCurrentThreshold = GameManager.Instance.StatThresholds[ GameManager.Instance.CurrentTurn ] ;
		int lCurrentLowThreshold = GameManager.Instance.StatLowThresholds[ GameManager.Instance.CurrentTurn ] ;
		
		int lRequiredStat_1 = 0;
		int lRequiredStat_2 = 0;

		// For other-player-stat events both values are the chosen option's stat for the two
		// interactive players; otherwise they are the current player's stats for option 1 and
		// option 2. An option other than 0 or 1 leaves both at 0.
		if(Events[mEventIndexActive].EventType != EEventType.Interactive_C_OtherPlayersStats )
		{
			lRequiredStat_1 = StatsManager.Instance.GetStatInt( GameManager.Instance.CurrentPlayerColor, Events[mEventIndexActive].StatRequired_Option1 );
			lRequiredStat_2 = StatsManager.Instance.GetStatInt( GameManager.Instance.CurrentPlayerColor, Events[mEventIndexActive].StatRequired_Option2 );
		}
		else
		{
			if(aSelectedOption == 0)
			{
				lRequiredStat_1 = StatsManager.Instance.GetStatInt(mInteractive_Player1, Events[mEventIndexActive].StatRequired_Option1);
				lRequiredStat_2 = StatsManager.Instance.GetStatInt(mInteractive_Player2, Events[mEventIndexActive].StatRequired_Option1);
			}
			else if(aSelectedOption == 1)
			{
				lRequiredStat_1 = StatsManager.Instance.GetStatInt(mInteractive_Player1, Events[mEventIndexActive].StatRequired_Option2);
				lRequiredStat_2 = StatsManager.Instance.GetStatInt(mInteractive_Player2, Events[mEventIndexActive].StatRequired_Option2);
			}
		}

		if(aSelectedOption == 0 && lRequiredStat_1 >= lCurrentThreshold ) //If we are over the threshold for this turn choosing paths is easy
			return true;

		if(aSelectedOption == 1 && lRequiredStat_2 >= lCurrentThreshold )
			return true;

		if(lRequiredStat_1 >= lCurrentLowThreshold || lRequiredStat_2 >= lCurrentLowThreshold )
		{
			//If we are above the turn low threshold, but not above the normal one, there is a chance
			
			//This is for the 50/50 events where we fall into this range
			if(lRequiredStat_1 == lRequiredStat_2 )
			{
				return Random.value >= 0.5f;
			}
			else if(aSelectedOption == 0)
			{
				return lRequiredStat_1 > lRequiredStat_2;
			}
			else if(aSelectedOption == 1)
			{
				return lRequiredStat_2 > lRequiredStat_1;
			}
		}

		return false;
	}

	public void AdvanceStepCurrentEvent( bool aForceNextScene )
	{
		// Records mEventSceneCounter+1 once the step advances, and a repeat call for the same
		// scene returns early, which stops double advancing.
		bool lAdvanceEvent = aForceNextScene || mEventTypewriterText.IsTextFinished();
		
		if(lAdvanceEvent)
		{
			if(mLastEventSceneAdvanced == mEventSceneCounter + 1)
				return;

			mLastEventSceneAdvanced = mEventSceneCounter + 1;
		}

		if(GeneralManager.Instance.LocalOnlinePlayer != null )
		{
			// The online path passes the recorded scene number only when the text has finished,
			// otherwise -1; the local path always passes -1.
			GeneralManager.Instance.LocalOnlinePlayer.N_AdvanceStepCurrentEvent(aForceNextScene, 
			                                                                    mEventTypewriterText.IsTextFinished() ? mLastEventSceneAdvanced : -1 );
		}
		else
		{
			L_AdvanceStepCurrentEvent(aForceNextScene, -1 );
		}

	}

}
