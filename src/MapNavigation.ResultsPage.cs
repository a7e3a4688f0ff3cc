/*
 * Builds the end-of-game results page, and also handles per-turn input for the school map,
 * challenge text and shop text. CoStartResultsPage counts all-time secret endings, events and
 * outcomes against the totals defined in EventManager and grants Steam achievements at the half
 * and full thresholds. It then resets the labels and bars, picks the awards, and slides four boxes
 * into place while CoWaitAndAnimateResults counts the numbers up one after another. All counters
 * share the mAuxResultTimer fields, so only one can run at a time, and the coroutine waits on
 * mAuxResultTimer_ActiveFlag before starting the next. The Advance methods go through the local
 * online player when one exists and otherwise act locally through their L_ counterparts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public partial class MapNavigation : MonoBehaviour
{
	/*
	*		ENDINGS
	*
	*/
	private IEnumerator CoStartResultsPage()
	{
		// Stays false until CoWaitAndAnimateResults has played every counter, so the page cannot
		// be skipped part-way through the animation.
		mResultsReadyToSkip = false;
		
		
		
		SetNavigationMode(ENavigationMode.ResultsPage);
		StatsManager.Instance.FullyLockShowAllStatsBoxes();
		GameManager.Instance.ForceSetCurrentPlayerLabelText(string.Empty);
		
		
		
		// The total counts every condition whose name lacks "_EXTRA", plus two further endings
		// added on the lines below.
		int lTotalSecretEndings = 0;
		for(int i=0; i<EventManager.Instance.SecretEndingsConditions.Length; i++)
		{
			if(!EventManager.Instance.SecretEndingsConditions[i].cSecretEndingName.Contains("_EXTRA"))
				lTotalSecretEndings++;
		}
		lTotalSecretEndings++;	//Ghost: +1
		lTotalSecretEndings++;	//Orgy: +1
		
		
		
		// Seen endings come from the all-time list and skip "_EXTRA" names. Any name containing
		// the ghost or orgy key counts once at most, however many such entries appear, while every
		// other entry adds one.
		int lSeenSecretEndings = 0;
		bool lGhostAdded = false;
		bool lOrgyAdded = false;
		if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null)
		{
			for(int i=0; i<GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Count; i++)
			{
				if(!GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[i].Contains("_EXTRA"))
				{
					if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[i].Contains("secretending_ghost"))
					{
						if(!lGhostAdded)
						{
							lGhostAdded = true;
							lSeenSecretEndings++;
						}
					}
					else if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[i].Contains("secretending_orgy"))
					{
						if(!lOrgyAdded)
						{
							lOrgyAdded = true;
							lSeenSecretEndings++;
						}
					}
					else
						lSeenSecretEndings++;
				}
			}
		}
	
		// Thresholds use integer division. With 9 total, 9/2 = 4, so 4 seen earns ENDING_EXPLORER
		// and 9 earns ENDING_CONNOISSEUR; at most one of the two is set per call.
		if(lSeenSecretEndings >= lTotalSecretEndings)
			SteamWrapper.Instance.SetAchievement(NGameConstants.EAchievement.ENDING_CONNOISSEUR);
		else if(lSeenSecretEndings >= lTotalSecretEndings / 2)
			SteamWrapper.Instance.SetAchievement(NGameConstants.EAchievement.ENDING_EXPLORER);
		
		
		
		
		// Only events after LastStandardEvent count, and Special and NONE types are excluded; the
		// outcome total below uses the same filter.
		int lTotalEvents = 0;
		for(int i=EventManager.Instance.LastStandardEvent + 1; i < EventManager.Instance.Events.Length; i++)
		{
			if(EventManager.Instance.Events[i].EventType != NGameConstants.EEventType.Special
			&& EventManager.Instance.Events[i].EventType != NGameConstants.EEventType.NONE)
				lTotalEvents++;
		}
		
		
		
		// A null all-time list counts as zero seen events; otherwise every entry counts, with no
		// filtering.
		int lSeenEvents = GeneralManager.Instance.Progress_EventsSeenAllTime_EventName == null ? 0 : GeneralManager.Instance.Progress_EventsSeenAllTime_EventName.Count;
		
		if(lSeenEvents >= lTotalEvents)
			SteamWrapper.Instance.SetAchievement(NGameConstants.EAchievement.GO_PLAY_OUTSIDE);
		else if(lSeenEvents >= lTotalEvents / 2)
			SteamWrapper.Instance.SetAchievement(NGameConstants.EAchievement.WOAH_YOU_REALLY_LIKE_THIS_GAME);
		
		
		
		
		
		// Each counted event adds its number of possible outcomes: 2 for Cafeteria and the two
		// Interactive types, 4 for any other type. Example: one Cafeteria event and two other
		// events give 2 + 4 + 4 = 10.
		int lTotalOutcomes = 0;
		for(int i=EventManager.Instance.LastStandardEvent + 1; i < EventManager.Instance.Events.Length; i++)
		{
			if(EventManager.Instance.Events[i].EventType != NGameConstants.EEventType.Special
			&& EventManager.Instance.Events[i].EventType != NGameConstants.EEventType.NONE)
			{
				if(EventManager.Instance.Events[i].EventType == NGameConstants.EEventType.Cafeteria
				|| EventManager.Instance.Events[i].EventType == NGameConstants.EEventType.Interactive_A_ChoosePlayer
				|| EventManager.Instance.Events[i].EventType == NGameConstants.EEventType.Interactive_B_HelpOrHarm)
				{
					lTotalOutcomes += 2;
				}
				else
					lTotalOutcomes += 4;
			}
		}
		
		// A seen outcome is any true flag in the all-time choice arrays, summed across all events.
		int lSeenOutcomes = 0;
		if(GeneralManager.Instance.Progress_EventsSeenAllTime_Choices != null)
		{
			for(int i=0; i < GeneralManager.Instance.Progress_EventsSeenAllTime_Choices.Count; i++)
			{
				for(int j=0; j < GeneralManager.Instance.Progress_EventsSeenAllTime_Choices[i].Length; j++)
				{
					if(GeneralManager.Instance.Progress_EventsSeenAllTime_Choices[i][j] == true)
						lSeenOutcomes++;
				}
			}
		}
		
		// Outcomes have no half-way achievement; only reaching the full total sets one.
		if(lSeenOutcomes >= lTotalOutcomes)
			SteamWrapper.Instance.SetAchievement(NGameConstants.EAchievement.HONEY_THIS_ISNT_HEALTHY);
		
		
		
		// This-run counters start at zero and are counted up later by CoWaitAndAnimateResults.
		Results_ThisRun_NewSecretEndingsLabel.text = "0";
		Results_ThisRun_NewEventsLabel.text = "0";
		Results_ThisRun_NewOutcomesLabel.text = "0";
		// Every '0' is stripped from the current text, then "0" is put in front and the total
		// appended. For a label reading "/" and a total of 12, the result is "0/12". The leading
		// "0" is later dropped with Substring(1), and the rest is passed to
		// Results_StartTimerLabel as aStringAux.
		Results_TotalRuns_SecretEndingsLabel.text = "0" + Results_TotalRuns_SecretEndingsLabel.text.Replace("0",string.Empty) + lTotalSecretEndings.ToString();
		Results_TotalRuns_EventsLabel.text = "0" + Results_TotalRuns_EventsLabel.text.Replace("0",string.Empty) + lTotalEvents.ToString();
		Results_TotalRuns_OutcomesLabel.text = "0" + Results_TotalRuns_OutcomesLabel.text.Replace("0",string.Empty) + lTotalOutcomes.ToString();
		// Each bar filler is reset to full scale, given the reference bar's size and world
		// position, then collapsed to zero height scale. It therefore starts empty and later grows
		// to seen/total.
		Results_TotalRuns_SecretEndingsBarFiller.transform.localScale = Vector3.one;
		Results_TotalRuns_SecretEndingsBarFiller.width = Results_TotalRuns_SecretEndingsBarReference.width;
		Results_TotalRuns_SecretEndingsBarFiller.height = Results_TotalRuns_SecretEndingsBarReference.height;
		Results_TotalRuns_SecretEndingsBarFiller.transform.position = Results_TotalRuns_SecretEndingsBarReference.transform.position;
		Results_TotalRuns_SecretEndingsBarFiller.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
		Results_TotalRuns_EventsBarFiller.transform.localScale = Vector3.one;
		Results_TotalRuns_EventsBarFiller.width = Results_TotalRuns_EventsBarReference.width;
		Results_TotalRuns_EventsBarFiller.height = Results_TotalRuns_EventsBarReference.height;
		Results_TotalRuns_EventsBarFiller.transform.position = Results_TotalRuns_EventsBarReference.transform.position;
		Results_TotalRuns_EventsBarFiller.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
		Results_TotalRuns_OutcomesBarFiller.transform.localScale = Vector3.one;
		Results_TotalRuns_OutcomesBarFiller.width = Results_TotalRuns_OutcomesBarReference.width;
		Results_TotalRuns_OutcomesBarFiller.height = Results_TotalRuns_OutcomesBarReference.height;
		Results_TotalRuns_OutcomesBarFiller.transform.position = Results_TotalRuns_OutcomesBarReference.transform.position;
		Results_TotalRuns_OutcomesBarFiller.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
		
		
		
		// Online, the award choice is handed to the local network player object together with this
		// machine's GUID. Offline, the awards are picked here and shown at once through
		// OnlineSetChosenResultAwards.
		if(GeneralManager.Instance.IsInOnlineMode
		&& GeneralManager.Instance.LocalOnlinePlayer)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_ChooseResultAwards(Network.player.guid);
		}
		else
		{
			//Not Online
			NGameConstants.EPlayerColor lPlayerColor;
			string lPlayerAward, lNpc, lNpcAward;
			CalculateAndGetResultAwards(out lPlayerColor, out lPlayerAward, out lNpc, out lNpcAward);
			OnlineSetChosenResultAwards(lPlayerColor, lPlayerAward, lNpc, lNpcAward);
		}
		
		
		// The boxes take their reference sizes, then start 700 units above (the two run boxes) or
		// below (the two award boxes) their reference positions, so the tweens slide them in from
		// off-place.
		Results_ThisRunBox.width = Results_ThisRunBoxReference.width;
		Results_ThisRunBox.height = Results_ThisRunBoxReference.height;
		Results_TotalRunsBox.width = Results_TotalRunsBoxReference.width;
		Results_TotalRunsBox.height = Results_TotalRunsBoxReference.height;
		Results_PlayerAwardBox.width = Results_PlayerAwardBoxReference.width;
		Results_PlayerAwardBox.height = Results_PlayerAwardBoxReference.height;
		Results_NpcAwardBox.width = Results_NpcAwardBoxReference.width;
		Results_NpcAwardBox.height = Results_NpcAwardBoxReference.height;
		
		Results_ThisRunBox.transform.localPosition = Results_ThisRunBoxReference.transform.localPosition + (Vector3.up * 700.0f);
		Results_TotalRunsBox.transform.localPosition = Results_TotalRunsBoxReference.transform.localPosition + (Vector3.up * 700.0f);
		Results_PlayerAwardBox.transform.localPosition = Results_PlayerAwardBoxReference.transform.localPosition - (Vector3.up * 700.0f);
		Results_NpcAwardBox.transform.localPosition = Results_NpcAwardBoxReference.transform.localPosition - (Vector3.up * 700.0f);
		
		
		
		// Timeline after this half second: the this-run box tweens at once, the totals box after
		// lWait1, the player award 0.3 s after that, and the NPC award after another lWait1.
		yield return new WaitForSeconds(0.5f);
		
		float lWait1 = PositionTime;
		float lWait2 = 0.3f;
		
		// Runs alongside the box tweens below and starts counting lWait1 + 0.6 s from now.
		StartCoroutine(CoWaitAndAnimateResults(lWait1,
		lSeenSecretEndings, lTotalSecretEndings, lSeenEvents, lTotalEvents, lSeenOutcomes, lTotalOutcomes));
		
		
		
		Results_ThisRunBoxTween.from = Results_ThisRunBox.transform.localPosition;
		Results_ThisRunBoxTween.to = Results_ThisRunBoxReference.transform.localPosition;
		Results_ThisRunBoxTween.ResetAndPlayForward();
		
		yield return new WaitForSeconds(lWait1);
		
		Results_TotalRunsBoxTween.from = Results_TotalRunsBox.transform.localPosition;
		Results_TotalRunsBoxTween.to = Results_TotalRunsBoxReference.transform.localPosition;
		Results_TotalRunsBoxTween.ResetAndPlayForward();
		
		yield return new WaitForSeconds(lWait2);
		
		Results_PlayerAwardBoxTween.from = Results_PlayerAwardBox.transform.localPosition;
		Results_PlayerAwardBoxTween.to = Results_PlayerAwardBoxReference.transform.localPosition;
		Results_PlayerAwardBoxTween.ResetAndPlayForward();
		
		yield return new WaitForSeconds(lWait1);
		
		Results_NpcAwardBoxTween.from = Results_NpcAwardBox.transform.localPosition;
		Results_NpcAwardBoxTween.to = Results_NpcAwardBoxReference.transform.localPosition;
		Results_NpcAwardBoxTween.ResetAndPlayForward();
	}
	/// <summary>
	/// Picks a random active player and that player's award line, then an NPC and the NPC's award
	/// line. The stat award is tried only with three or more active players, and only when the
	/// chosen player alone holds the highest value of their best stat above 5. Failing that, a
	/// player whose ending NPC is "NONE" gets the alone line and anyone else gets a random line.
	/// For the NPC, locked interests that are also ending NPCs come first, then any ending NPC,
	/// then any LovableNpcs entry.
	/// </summary>
	public void CalculateAndGetResultAwards(out NGameConstants.EPlayerColor aPlayer, out string aPlayerAward, out string aNpc, out string aNpcAward)
	{
		aPlayer = GameManager.Instance.ActivePlayers[Random.Range(0,GameManager.Instance.ActivePlayers.Count)];
		
		aPlayerAward = string.Empty;
		//Get highest stat player award
		if(GameManager.Instance.ActivePlayers.Count >= 3)
		{
			NGameConstants.EStat lPlayerHighestStat = GetPlayerHighestStat(aPlayer);
			
			// When another player ties for the top value, no award line is set here and the code
			// falls through to the alone or random line below.
			if(HasPlayerMaxStat(aPlayer, lPlayerHighestStat))
				aPlayerAward = GetMaxStatPlayerAwardLine(lPlayerHighestStat);
		}
		
		if(aPlayerAward == string.Empty)
		{
			if(GameManager.Instance.GetNpcChosenForEndingForPlayer(aPlayer) == "NONE")
				aPlayerAward = GetAlonePlayerAwardLine();
			else
				aPlayerAward = GetRandomPlayerAwardLine();
		}
		
		
		
		
		aNpc = string.Empty;
		aNpcAward = string.Empty;
		
		// Fisher–Yates shuffle of the locked interests, so the matching loop below picks at random
		// among them.
		List<string> lLockedInterests = GameManager.Instance.GetAllLockedInterests();
		int n = lLockedInterests.Count;
		while (n > 1) 
		{
			n--;
			int k = Random.Range(0, n + 1);
			string value = lLockedInterests[k];
			lLockedInterests[k] = lLockedInterests[n];
			lLockedInterests[n] = value;
		}
		List<string> lEndingNpcs = GameManager.Instance.GetNpcsChosenForEnding();
		// The loop has no break, so the last shuffled locked interest that is also an ending NPC
		// wins; after the shuffle, that choice is random.
		for(int i=0; i < lLockedInterests.Count; i++)
		{
			for(int j=0; j < lEndingNpcs.Count; j++)
			{
				if(lLockedInterests[i] == lEndingNpcs[j])
				{
					aNpc = lLockedInterests[i];
				}
			}
		}
		
		if(aNpc == string.Empty
		   && lEndingNpcs.Count > 0)
			aNpc = lEndingNpcs[Random.Range(0, lEndingNpcs.Count)];
		
		if(aNpc == string.Empty)
			aNpc = NGameConstants.GameConstants.LovableNpcs[Random.Range(0, NGameConstants.GameConstants.LovableNpcs.Length)];
		
		// The award lookup uses the upper-cased name to match CharacterRelated, while aNpc itself
		// keeps its own case.
		aNpcAward = GetNpcAwardLine(aNpc.ToUpper());
	}
	/// <summary>
	/// Fills the player and NPC award panels from already chosen values; the offline path calls it
	/// directly after CalculateAndGetResultAwards.
	/// </summary>
	public void OnlineSetChosenResultAwards(NGameConstants.EPlayerColor aPlayer, string aPlayerAward, string aNpc, string aNpcAward)
	{
		Results_PlayerAwardName.text = GameManager.Instance.GetPlayerNameByColor(aPlayer);
		// Only the four listed colours set a sticker; any other value leaves the previous sprite
		// in place.
		switch(aPlayer)
		{
		case NGameConstants.EPlayerColor.Blue:
			Results_PlayerAwardSprite.sprite2D = EventManager.Instance.SpriteSticker_Blue;
			break;
		case NGameConstants.EPlayerColor.Green:
			Results_PlayerAwardSprite.sprite2D = EventManager.Instance.SpriteSticker_Green;
			break;
		case NGameConstants.EPlayerColor.Red:
			Results_PlayerAwardSprite.sprite2D = EventManager.Instance.SpriteSticker_Red;
			break;
		case NGameConstants.EPlayerColor.Yellow:
			Results_PlayerAwardSprite.sprite2D = EventManager.Instance.SpriteSticker_Yellow;
			break;
		}
		string lNpcQuote = string.Empty;
		// A leading double quote marks the award as a spoken line, so "'s quote:" is appended to
		// the NPC's name.
		if(aNpcAward != string.Empty && aNpcAward[0] == '\"')
			lNpcQuote = "'s quote:";
		Results_PlayerAwardText.text = aPlayerAward;
		// The first letter is kept as it is and the rest is lower-cased, so "DAMIEN" becomes
		// "Damien".
		Results_NpcAwardName.text = aNpc.Substring(0,1) + aNpc.Substring(1).ToLower() + lNpcQuote;
		// The match is case-sensitive on upper-case names; a name in any other case, or one not
		// listed, leaves the previous sprite.
		switch(aNpc)
		{
		case "DAMIEN":
			Results_NpcAwardSprite.sprite2D = EventManager.Instance.SpriteSticker_Damien;
			break;
		case "POLLY":
			Results_NpcAwardSprite.sprite2D = EventManager.Instance.SpriteSticker_Polly;
			break;
		case "SCOTT":
			Results_NpcAwardSprite.sprite2D = EventManager.Instance.SpriteSticker_Scott;
			break;
		case "VERA":
			Results_NpcAwardSprite.sprite2D = EventManager.Instance.SpriteSticker_Vera;
			break;
		case "MIRANDA":
			Results_NpcAwardSprite.sprite2D = EventManager.Instance.SpriteSticker_Miranda;
			break;
		case "LIAM":
			Results_NpcAwardSprite.sprite2D = EventManager.Instance.SpriteSticker_Liam;
			break;
		}
		Results_NpcAwardText.text = aNpcAward;
	}
	/// <summary>
	/// Scans stats 0 through 5 and returns the one with the highest value. Ties keep the lower
	/// index, and if every value is 0 or below, the result is Money.
	/// </summary>
	private NGameConstants.EStat GetPlayerHighestStat(NGameConstants.EPlayerColor aPlayer)
	{
		NGameConstants.EStat lPlayerHighestStat = NGameConstants.EStat.Money;
		int lPlayerHighestStatValue = 0;
		for(int i=0; i <= 5; i++)
		{
			if(StatsManager.Instance.GetStatInt(aPlayer, (NGameConstants.EStat)i) > lPlayerHighestStatValue)
			{
				lPlayerHighestStatValue = StatsManager.Instance.GetStatInt(aPlayer, (NGameConstants.EStat)i);
				lPlayerHighestStat = (NGameConstants.EStat)i;
			}
		}
		return lPlayerHighestStat;
	}
	/// <summary>
	/// True only when aPlayer goes strictly above 5 in aStat and no other active player matches
	/// that maximum. Trace for values 7, 7, 8: the first 7 sets uniqueness, the second 7 clears it,
	/// and 8 sets it again with the third player as holder. A player sitting exactly at 5 while no
	/// one is higher also leaves it false.
	/// </summary>
	private bool HasPlayerMaxStat(NGameConstants.EPlayerColor aPlayer, NGameConstants.EStat aStat)
	{
		bool lIsMaxUnique = false;
		NGameConstants.EPlayerColor lMaxPlayer = NGameConstants.EPlayerColor.Blue;
		int lMaxStatValue = 5;//Stat must be higher than 5 to get special award
		for(int i=0; i < GameManager.Instance.ActivePlayers.Count; i++)
		{
			if(StatsManager.Instance.GetStatInt(GameManager.Instance.ActivePlayers[i], aStat) > lMaxStatValue)
			{
				lIsMaxUnique = true;
				lMaxStatValue = StatsManager.Instance.GetStatInt(GameManager.Instance.ActivePlayers[i], aStat);
				lMaxPlayer = GameManager.Instance.ActivePlayers[i];
			}
			else if(StatsManager.Instance.GetStatInt(GameManager.Instance.ActivePlayers[i], aStat) == lMaxStatValue)
			{
				lIsMaxUnique = false;
			}
		}
		
		return lIsMaxUnique && lMaxPlayer == aPlayer;
	}
	/// <summary>
	/// Returns the first general award (empty CharacterRelated) whose type is "MOST_" plus the
	/// upper-cased stat name, in the current language. Text tags are applied and one trailing
	/// period is dropped; the result is empty when nothing matches.
	/// </summary>
	private string GetMaxStatPlayerAwardLine(NGameConstants.EStat aStat)
	{
		string lStatName = aStat.ToString().ToUpper();
		for(int i=0; i<EventManager.Instance.Awards.Length; i++)
		{
			if(EventManager.Instance.Awards[i].CharacterRelated == string.Empty
			&& EventManager.Instance.Awards[i].AwardType == "MOST_" + lStatName)
			{
				string lAwardString = EventManager.Instance.Awards[i].TextLines[GeneralManager.Instance.GameLanguage];
				EventManager.Instance.ProcessTextTagsPatterns(ref lAwardString);
				if(lAwardString[lAwardString.Length-1] == '.')
					lAwardString = lAwardString.Substring(0,lAwardString.Length-1);
				return lAwardString;
			}
		}
		return string.Empty;
	}
	/// <summary>
	/// Same lookup and trimming as GetMaxStatPlayerAwardLine, for the single "PROM_ALONE" award
	/// type.
	/// </summary>
	private string GetAlonePlayerAwardLine()
	{
		for(int i=0; i<EventManager.Instance.Awards.Length; i++)
		{
			if(EventManager.Instance.Awards[i].CharacterRelated == string.Empty
			&& EventManager.Instance.Awards[i].AwardType == "PROM_ALONE")
			{
				string lAwardString = EventManager.Instance.Awards[i].TextLines[GeneralManager.Instance.GameLanguage];
				EventManager.Instance.ProcessTextTagsPatterns(ref lAwardString);
				if(lAwardString[lAwardString.Length-1] == '.')
					lAwardString = lAwardString.Substring(0,lAwardString.Length-1);
				return lAwardString;
			}
		}
		return string.Empty;
	}
	/// <summary>
	/// Gathers every general "RANDOM" award in the current language and returns one at random after
	/// tag processing and trimming of a trailing period. The result is empty when none exist.
	/// </summary>
	private string GetRandomPlayerAwardLine()
	{
		List<string> lPlayerAwards = new List<string>();
		for(int i=0; i<EventManager.Instance.Awards.Length; i++)
		{
			if(EventManager.Instance.Awards[i].CharacterRelated == string.Empty
			&& EventManager.Instance.Awards[i].AwardType == "RANDOM")
				lPlayerAwards.Add(EventManager.Instance.Awards[i].TextLines[GeneralManager.Instance.GameLanguage]);
		}
		if(lPlayerAwards.Count > 0)
		{
			string lAwardString = lPlayerAwards[Random.Range(0, lPlayerAwards.Count)];
			EventManager.Instance.ProcessTextTagsPatterns(ref lAwardString);
			if(lAwardString[lAwardString.Length-1] == '.')
				lAwardString = lAwardString.Substring(0,lAwardString.Length-1);
			return lAwardString;
		}
		return string.Empty;
	}
	/// <summary>
	/// Works like GetRandomPlayerAwardLine, but draws from awards whose CharacterRelated equals
	/// aNpc exactly.
	/// </summary>
	private string GetNpcAwardLine(string aNpc)
	{
		List<string> lNpcAwards = new List<string>();
		for(int i=0; i<EventManager.Instance.Awards.Length; i++)
		{
			if(EventManager.Instance.Awards[i].CharacterRelated == aNpc)
				lNpcAwards.Add(EventManager.Instance.Awards[i].TextLines[GeneralManager.Instance.GameLanguage]);
		}
		if(lNpcAwards.Count > 0)
		{
			string lAwardString = lNpcAwards[Random.Range(0, lNpcAwards.Count)];
			EventManager.Instance.ProcessTextTagsPatterns(ref lAwardString);
			if(lAwardString[lAwardString.Length-1] == '.')
				lAwardString = lAwardString.Substring(0,lAwardString.Length-1);
			return lAwardString;
		}
		return string.Empty;
	}
	/// <summary>
	/// Plays up to six counters in order: three this-run counts, each lasting 0.5 s in total, then
	/// three all-time counts with bars, each lasting 1 s. A counter whose value is zero is skipped.
	/// Each one waits for mAuxResultTimer_ActiveFlag to clear before the next starts, because they
	/// all share one set of timer fields.
	/// </summary>
	private IEnumerator CoWaitAndAnimateResults(float aDelay, int aSeenSecretEndings, int aTotalSecretEndings, int aSeenEvents, int aTotalEvents, int aSeenOutcomes, int aTotalOutcomes)
	{
		yield return new WaitForSeconds(aDelay+0.5f+0.1f);
		
		
		float lTimeStep = 0.1f;
		
		
		if(GameManager.Instance.GetProgressThisRun_NewSecretEndings() > 0)
		{
			AudioController.Play("Game_ResultsCounter_loop");
			
			// The step is sized so the whole count takes 0.5 s; for example, 5 new endings give
			// 0.1 s per step.
			lTimeStep = 0.5f / GameManager.Instance.GetProgressThisRun_NewSecretEndings();
			Results_StartTimerLabel(Results_ThisRun_NewSecretEndingsLabel, lTimeStep, GameManager.Instance.GetProgressThisRun_NewSecretEndings());
			
			while(mAuxResultTimer_ActiveFlag)
				yield return null;
			
			AudioController.Stop("Game_ResultsCounter_loop");
			
			yield return new WaitForSeconds(0.1f);
		}
		
		
		if(GameManager.Instance.GetProgressThisRun_NewEvents() > 0)
		{
			AudioController.Play("Game_ResultsCounter_loop");
			
			lTimeStep = 0.5f / GameManager.Instance.GetProgressThisRun_NewEvents();
			Results_StartTimerLabel(Results_ThisRun_NewEventsLabel, lTimeStep, GameManager.Instance.GetProgressThisRun_NewEvents());
			
			while(mAuxResultTimer_ActiveFlag)
				yield return null;
			
			AudioController.Stop("Game_ResultsCounter_loop");
			
			yield return new WaitForSeconds(0.1f);
		}
		
		
		if(GameManager.Instance.GetProgressThisRun_NewOutcomes() > 0)
		{
			AudioController.Play("Game_ResultsCounter_loop");
			
			lTimeStep = 0.5f / GameManager.Instance.GetProgressThisRun_NewOutcomes();
			Results_StartTimerLabel(Results_ThisRun_NewOutcomesLabel, lTimeStep, GameManager.Instance.GetProgressThisRun_NewOutcomes());
			
			while(mAuxResultTimer_ActiveFlag)
				yield return null;
			
			AudioController.Stop("Game_ResultsCounter_loop");
			
			yield return new WaitForSeconds(0.1f);
		}
		
		
		if(aSeenSecretEndings > 0)
		{
			AudioController.Play("Game_ResultsBar_loop");
			
			// The count takes one second in total. For 4 seen of 10, the step is 0.25 s and the
			// bar grows to scale 0.4 over 4 × 0.25 = 1 s, while the label counts up to 4.
			lTimeStep = 1.0f / aSeenSecretEndings;
			Results_TotalRuns_SecretEndingsBarFillerHelper.SetTargetScale((float)aSeenSecretEndings / (float)aTotalSecretEndings, aSeenSecretEndings * lTimeStep);
			// Substring(1) drops the leading "0" set in CoStartResultsPage, leaving the rest, with
			// the total, as the suffix.
			Results_StartTimerLabel(Results_TotalRuns_SecretEndingsLabel, lTimeStep, aSeenSecretEndings, Results_TotalRuns_SecretEndingsLabel.text.Substring(1));
			
			while(mAuxResultTimer_ActiveFlag)
				yield return null;
			
			AudioController.Stop("Game_ResultsBar_loop");
			
			yield return new WaitForSeconds(0.1f);
		}
		
		
		if(aSeenEvents > 0)
		{
			AudioController.Play("Game_ResultsBar_loop");
			
			lTimeStep = 1.0f / aSeenEvents;
			Results_TotalRuns_EventsBarFillerHelper.SetTargetScale((float)aSeenEvents / (float)aTotalEvents, aSeenEvents * lTimeStep);
			Results_StartTimerLabel(Results_TotalRuns_EventsLabel, lTimeStep, aSeenEvents, Results_TotalRuns_EventsLabel.text.Substring(1));
			
			while(mAuxResultTimer_ActiveFlag)
				yield return null;
			
			AudioController.Stop("Game_ResultsBar_loop");
			
			yield return new WaitForSeconds(0.1f);
		}
		
		
		if(aSeenOutcomes > 0)
		{
			AudioController.Play("Game_ResultsBar_loop");
			
			lTimeStep = 1.0f / aSeenOutcomes;
			Results_TotalRuns_OutcomesBarFillerHelper.SetTargetScale((float)aSeenOutcomes / (float)aTotalOutcomes, aSeenOutcomes * lTimeStep);
			Results_StartTimerLabel(Results_TotalRuns_OutcomesLabel, lTimeStep, aSeenOutcomes, Results_TotalRuns_OutcomesLabel.text.Substring(1));
			
			while(mAuxResultTimer_ActiveFlag)
				yield return null;
			
			AudioController.Stop("Game_ResultsBar_loop");
			
			yield return new WaitForSeconds(0.1f);
		}
		
		
		// Set after the last counter, even when every counter was skipped.
		mResultsReadyToSkip = true;
	}
	/// <summary>
	/// Arms the shared counter. Its duration is aTimeStep × aCountTarget, the count starts at 0,
	/// and mAuxResultTimer_ActiveFlag is set here; nothing in this method clears it. Calling it
	/// while another counter is running overwrites that counter's state.
	/// </summary>
	private void Results_StartTimerLabel(UILabel aTargetLabel, float aTimeStep, int aCountTarget, string aStringAux = "")
	{
		mAuxResultTimer_ActiveFlag = true;
		
		mAuxResultTimer_TargetLabel = aTargetLabel;
		mAuxResultTimer_CountCurrent = 0.0f;
		mAuxResultTimer_CountTarget = aCountTarget;
		mAuxResultTimer_TimeLeft = aTimeStep * mAuxResultTimer_CountTarget;
		mAuxResultTimer_StringAux = aStringAux;
		
		Results_CalculateTimerStep();
	}
	/// <summary>
	/// Spreads the remaining count over the remaining frames at the current frame time, then uses
	/// up one frame's time. With 0.5 s left, 0.02 s frames and 5 still to count, that is 25 frames
	/// at 0.2 per frame.
	/// </summary>
	private void Results_CalculateTimerStep()
	{
		float lStep = mAuxResultTimer_TimeLeft / Time.deltaTime;
		mAuxResultTimer_CountStep = (mAuxResultTimer_CountTarget - mAuxResultTimer_CountCurrent) / lStep;
		mAuxResultTimer_TimeLeft -= Time.deltaTime;
	}
	/*
	*		~ Epilogue ~
	*/
	public void StartEpilogue()
	{
		EventManager.Instance.StartEpilogueCredits();
	}
	/*
	*		NEW "GLOBAL" TURN
	*/
	public void ResetNewGlobalTurnStuff()
	{
		// Cafeteria turns rewind the five table tweens, and location turns restore the default key
		// links between location signs; any other turn type changes nothing.
		if(GameManager.Instance.GetCurrentTurnType() == NGameConstants.ETurnType.Cafeteria)
		{
			CafeteriaTables_TweenTable1.ResetToBeginning();
			CafeteriaTables_TweenTable2.ResetToBeginning();
			CafeteriaTables_TweenTable3.ResetToBeginning();
			CafeteriaTables_TweenTable4.ResetToBeginning();
			CafeteriaTables_TweenTable5.ResetToBeginning();
		}
		else if(GameManager.Instance.GetCurrentTurnType() == NGameConstants.ETurnType.Location)
		{
			ResetLocationKeyNavigations();
		}
	}
	/// <summary>
	/// Leaves only the wrap-around pair: up from Auditorium goes to Bathrooms, and down from
	/// Bathrooms goes to Auditorium. Every other up and down link is cleared.
	/// </summary>
	private void ResetLocationKeyNavigations()
	{
		mAuditoriumKeyNav.onUp = mBathroomsSign.gameObject;
		mAuditoriumKeyNav.onDown = null;
		mClassKeyNav.onUp = null;
		mClassKeyNav.onDown = null;
		mLibraryKeyNav.onUp = null;
		mLibraryKeyNav.onDown = null;
		mOutdoorsKeyNav.onUp = null;
		mOutdoorsKeyNav.onDown = null;
		mGymKeyNav.onUp = null;
		mGymKeyNav.onDown = null;
		mBathroomsKeyNav.onUp = null;
		mBathroomsKeyNav.onDown = mAuditoriumSign.gameObject;
	}
	/// <summary>
	/// Sets wrap-around keyboard links when some locations are taken. The signs run top to bottom
	/// as Auditorium, Class, Library, Outdoors, Gym, Bathrooms. The topmost free sign (Outdoors if
	/// none of the top three is free) becomes the down link of the bottommost free one, and the
	/// bottommost free sign (Library if none of the bottom three is free) becomes the up link of
	/// the topmost free one. This method only assigns links; clearing old ones is done by
	/// ResetLocationKeyNavigations.
	/// </summary>
	private void FixLocationsKeyNavigationWrapping()
	{
		//Top to bottom
		GameObject lAuxAbove = null;
		if(GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Auditorium))
		{
			lAuxAbove = mAuditoriumSign.gameObject;
		}
		else if(GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Class))
		{
			lAuxAbove = mClassSign.gameObject;
		}
		else if(GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Library))
		{
			lAuxAbove = mLibrarySign.gameObject;
		}
		else
		{
			lAuxAbove = mOutdoorsSign.gameObject;
		}
		
		// Example: with Auditorium and Bathrooms taken and Class and Gym free, lAuxAbove is Class
		// and Gym's down link points to it.
		if(!GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Bathrooms))
		{
			if(!GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Gym))
			{
				if(!GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Outdoors))
				{
					mLibraryKeyNav.onDown = lAuxAbove;
				}
				else
				{
					mOutdoorsKeyNav.onDown = lAuxAbove;
				}
			}
			else
			{
				mGymKeyNav.onDown = lAuxAbove;
			}
		}
		else
		{
			mBathroomsKeyNav.onDown = lAuxAbove;
		}
		
		
		
		//Bottom to top
		GameObject lAuxBelow = null;
		if(GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Bathrooms))
		{
			lAuxBelow = mBathroomsSign.gameObject;
		}
		else if(GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Gym))
		{
			lAuxBelow = mGymSign.gameObject;
		}
		else if(GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Outdoors))
		{
			lAuxBelow = mOutdoorsSign.gameObject;
		}
		else
		{
			lAuxBelow = mLibrarySign.gameObject;
		}
		
		if(!GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Auditorium))
		{
			if(!GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Class))
			{
				if(!GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Library))
				{
					mOutdoorsKeyNav.onUp = lAuxBelow;
				}
				else
				{
					mLibraryKeyNav.onUp = lAuxBelow;
				}
			}
			else
			{
				mClassKeyNav.onUp = lAuxBelow;
			}
		}
		else
		{
			mAuditoriumKeyNav.onUp = lAuxBelow;
		}
		
		
	}
	/*
	*		~ Challenge ~
	*/
	public void AdvanceStepChallenge()
	{
		// Online, the local typewriter state is sent along with the request through the local
		// network player; offline, the step runs here.
		if(GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_AdvanceStepChallenge(mChallengeTextTypewriter.IsTextFinished());
		}
		else
		{
			L_AdvanceStepChallenge();
		}
	}
	/// <summary>
	/// A press while the text is still typing and the buttons are hidden completes the typewriter;
	/// otherwise the text moves on to the next string. When aIsSceneTextFinished is true, the
	/// completion branch is skipped whatever the local typewriter state.
	/// </summary>
	public void L_AdvanceStepChallenge(bool aIsSceneTextFinished = false)
	{
		if(!mChallengeTextTypewriter.IsTextFinished()
		&& !aIsSceneTextFinished
		&& !ChallengeButtonsContainer.activeInHierarchy)
		{
			mChallengeTextTypewriter.Finish();
		}
		else
		{
			// An empty string list is logged, and the buttons are shown so play can go on.
			if(mChallengeTextStrings.Length <= 0)
			{
				GeneralManager.Instance.LogToFileOrConsole("ERROR! Challenge text empty", false, false);
				mChallengeWaitingForText = false;
				ActivateChallengeButtons();
				return;
			}
			
			
			int lAuxStep = mChallengeTextStringsIndex;
			
			
			// The index is clamped to the last string. With 3 strings and the index at 2, it stays
			// at 2, so the label is not changed and nothing replays.
			if(mChallengeTextStringsIndex + 1 < mChallengeTextStrings.Length)
				mChallengeTextStringsIndex++;
			else
				mChallengeTextStringsIndex = mChallengeTextStrings.Length - 1;
			
			if(mChallengeTextStringsIndex != lAuxStep)
			{
				ChallengeTextLabel.text = mChallengeTextStrings[mChallengeTextStringsIndex];
				
				mChallengeTextTypewriter.OverrideCurrentAndResetToBeginningAndPlay();
			}
			
			mChallengeTextTypewriter.DontEnableIconOnNextTextFinish();
		}
	}
	/*
	*		~ Shop ~
	*/
	public void AdvanceStepShop()
	{
		// Online, the local shop text state is sent along with the request through the local
		// network player; offline, the step runs locally.
		if(GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_AdvanceStepShop(ShopManager.Instance.IsShopTextFinished());
		}
		else
		{
			L_AdvanceStepShop();
		}
	}
	/// <summary>
	/// Online, the text is finished unless the caller reports it as already finished, and the local
	/// shop state is ignored. Offline, it is finished only when neither the local text nor the
	/// caller says it is done. Otherwise the shop stops waiting through
	/// SetShopWaitingForAction(false, false).
	/// </summary>
	public void L_AdvanceStepShop(bool aIsSceneTextFinished = false)
	{
		
		if((GeneralManager.Instance.LocalOnlinePlayer != null && !aIsSceneTextFinished)
		|| (GeneralManager.Instance.LocalOnlinePlayer == null && !ShopManager.Instance.IsShopTextFinished() && !aIsSceneTextFinished))
		{
			ShopManager.Instance.FinishShopText();
		}
		else
		{
			SetShopWaitingForAction(false, false);
		}
	}
	
}
