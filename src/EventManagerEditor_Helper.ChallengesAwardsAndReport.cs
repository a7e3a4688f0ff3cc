/*
 * Turns parsed editor data into arrays on an EventManager and writes a statistics report about its
 * events. Secret ending and unlockable entries are first collected in lists, one closing call per
 * entry, and then copied into arrays in one step. Challenge and award text sheets are read as a
 * matrix of cells. A first pass counts header rows to size the arrays, and a second pass fills
 * them, with SetTextByLanguage cleaning up each row's three language columns. The report counts
 * events, lovers, required stats and stat changes in dictionaries. DetectStatPatterns supplies the
 * stat changes by scanning English scene text, and the result goes to a text file and the console.
 */
using System.Collections.Generic;
using NGameConstants;
using System.Xml.Serialization;
using System.IO;
using System;
using UnityEngine;

public partial class EventManagerEditor_Helper : MonoBehaviour {

	/// <summary>
	/// Finds the event whose name equals aSecretEndingName, ignoring case, and appends one
	/// conditions entry built from the arguments. When the first four characters of an event name
	/// parse as an integer, the first six characters are dropped before comparing. For example,
	/// "0042: Prom" is compared as "PROM".
	/// </summary>
	private void CloseCurrentSecretEndingConditions (ref List<EventManager.CSecretEndingConditions> aListToWrite, EventManager aEventManager, string aSecretEndingName, List<int> aEventsRequired, 
		List<List<EEventChoiceSelected>> aChoicesNeeded, List<string> aNpcs, ESecretEndingNpcRestriction aNegatedNpc, int aLovePoints, int aContinuitySuccessNeeded, ref bool aProcessWithoutErrors) {
		//get the event index required
		int eventIndex = -1;
		for (int k = 0; k < aEventManager.Events.Length; k++) {
			bool isNumber = false;
			// Names shorter than four characters throw inside Substring; the catch treats them as
			// having no numeric prefix.
			try {
				int.Parse (aEventManager.Events [k].EventName.Substring(0, 4));
				isNumber = true;
			} catch {
				isNumber = false;
			}
			string eventName = aEventManager.Events [k].EventName.ToUpper ();
			if (isNumber) {
				eventName = eventName.Substring (6);
			}

			if (eventName == aSecretEndingName.ToUpper()) {
				eventIndex = k;
				break;
			}
		}

		// A missing event is logged and clears the flag, but the entry is still appended below
		// with index -1.
		if (eventIndex == -1) {
			Debug.LogError ("ERROR. Secret ending Event not found! " + aSecretEndingName);
			aProcessWithoutErrors = false;
		}

		// Each list is copied into a new array, so later edits to the caller's lists do not change
		// the stored entry.
		int[] eventsRequired = new int[aEventsRequired.Count];
		for (int j = 0; j < aEventsRequired.Count; j++) {
			eventsRequired [j] = aEventsRequired [j];
		}

		string[] npcArray = new string[aNpcs.Count]; //shall contain the npcs in the solution!
		for (int k = 0; k < aNpcs.Count; k++) {
			npcArray [k] = aNpcs [k];
		}

		// One inner array is built per choice list, keeping the order of both the lists and their
		// items.
		EEventChoiceSelected[][] choicesNeeded = new EEventChoiceSelected[aChoicesNeeded.Count][];
		for (int choice = 0; choice < aChoicesNeeded.Count; choice++) {
			choicesNeeded [choice] = new EEventChoiceSelected[aChoicesNeeded [choice].Count];
			for (int k = 0; k < aChoicesNeeded [choice].Count; k++) {
				choicesNeeded [choice] [k] = aChoicesNeeded [choice] [k];
			}
		}

		aListToWrite.Add (new EventManager.CSecretEndingConditions (aSecretEndingName, eventIndex, eventsRequired, choicesNeeded, npcArray, aNegatedNpc, aLovePoints, aContinuitySuccessNeeded));
	}

	/// <summary>
	/// Appends one unlockable entry; the requirement list is turned into an array with ToArray.
	/// </summary>
	private void CloseCurrentUnlockableConditions (ref List<GeneralManager.CUnlockableConditions> aListToWrite, EventManager aEventManager, string aUnlockableNameId, EUnlockableType aUnlockableType,
		string aUnlockableData, List<GeneralManager.CUnlockableRequirement> aEventsRequired, Sprite aSprite, string aDescription, ref bool aProcessWithoutErrors) {
		aListToWrite.Add (new GeneralManager.CUnlockableConditions (aUnlockableNameId, aUnlockableType, aUnlockableData, aEventsRequired.ToArray(), aSprite, aDescription));
	}

	/// <summary>
	/// Replaces the whole SecretEndingsConditions array with one of the list's length and rebuilds
	/// each entry through the constructor from the listed entry's fields.
	/// </summary>
	private void WriteSecretEndingsConditionsArray (EventManager aEventManager, List<EventManager.CSecretEndingConditions> aListToWrite) {
		aEventManager.SecretEndingsConditions = new EventManager.CSecretEndingConditions [aListToWrite.Count];

		for (int i = 0; i < aListToWrite.Count; i++) {
			aEventManager.SecretEndingsConditions [i] = new EventManager.CSecretEndingConditions (
				aListToWrite [i].cSecretEndingName,
				aListToWrite [i].cSecretEndingIndex,
				aListToWrite [i].cEventsRequiredIndex,
				aListToWrite [i].cChoicesNeeded,
				aListToWrite [i].cNpcsChosenForProm,
				aListToWrite [i].cNpcRestriction,
				aListToWrite [i].cLovePointsNeededWithNpc,
				aListToWrite [i].cContinuitySuccessNeeded
			);
		}
	}

	/// <summary>
	/// The result goes to the GeneralManager singleton, not to aEventManager, and replaces any
	/// earlier array.
	/// </summary>
	private void WriteUnlockablesConditionsArray (EventManager aEventManager, List<GeneralManager.CUnlockableConditions> aListToWrite) {
		GeneralManager.Instance.UnlockablesConditions = aListToWrite.ToArray ();
	}

	/// <summary>
	/// Each row whose first cell contains "&gt;&gt;&gt;" starts a challenge. Every following row up
	/// to the next such header becomes one text line of that challenge.
	/// </summary>
	public void ParseChallenges (EventManager aEventManager) {
		string challengeTextsSearchPattern;
		// A false result stops the method before anything on aEventManager is changed.
		bool canStart = InitParsing (out challengeTextsSearchPattern, "challenge_texts");

		if (!canStart) {
			Debug.LogError ("Error initialising.");
			return;
		}

		string[][] challengeMatrix = ConstructTextMatrix (challengeTextsSearchPattern);

		int challengesCount = 0;
		for (int i = 0; i < challengeMatrix.Length; i++) {
			//just detect challenges
			if (challengeMatrix [i] [0].Contains(">>>")) {
				challengesCount++;
			}
		}

		aEventManager.Challenges = new EventManager.CTextArray[challengesCount];

		// Starts at -1 so the first header raises the index to 0.
		challengesCount = -1;
		int currentTextlines = 0;
		for (int i = 0; i < challengeMatrix.Length; i++) {
			if (challengeMatrix [i] [0].Contains(">>>")) {
				challengesCount++;
				aEventManager.Challenges [challengesCount] = new EventManager.CTextArray ();

				currentTextlines = 0;
				// Looks ahead to size TextLines. For rows H, t, t, H, t, the first challenge gets
				// 2 lines and the second gets 1.
				for (int j = i + 1; j < challengeMatrix.Length; j++) {
					if (!challengeMatrix [j][0].Contains(">>>")) {
						currentTextlines++;
					} else {
						break;
					}
				}
					
				aEventManager.Challenges [challengesCount].TextLines = new TextLangDictionary[currentTextlines];
				currentTextlines = 0;
			} else {
				aEventManager.Challenges [challengesCount].TextLines [currentTextlines] = new TextLangDictionary ();
				// Seeds the first three ELanguage values with empty strings, so every language key
				// exists even when a cell is missing.
				for (int j = 0; j < 3; j++) {
					aEventManager.Challenges [challengesCount].TextLines [currentTextlines].Add ((ELanguage)j, string.Empty);
				}

				// Column 2 holds the English text, and columns 3 and 4 are optional; shorter rows
				// pass empty strings. Every text row needs at least three cells.
				SetTextByLanguage (ref aEventManager.Challenges [challengesCount].TextLines [currentTextlines],
					challengeMatrix [i] [2],
					challengeMatrix [i].Length >= 4 ? challengeMatrix [i] [3] : string.Empty,
					challengeMatrix [i].Length >= 5 ? challengeMatrix [i] [4] : string.Empty);

				currentTextlines++;
			}
		}
	}

	/// <summary>
	/// Each award is one row. Any row whose first cell contains "&gt;" counts as an award, and all
	/// other rows are skipped.
	/// </summary>
	public void ParseAwards (EventManager aEventManager) {
		string awardTextsSearchPattern;
		bool canStart = InitParsing (out awardTextsSearchPattern, "award_texts");

		if (!canStart) {
			Debug.LogError ("Error initialising.");
			return;
		}

		string[][] awardMatrix = ConstructTextMatrix (awardTextsSearchPattern);

		int awardsCount = 0;
		for (int i = 0; i < awardMatrix.Length; i++) {
			//just detect awards
			if (awardMatrix [i] [0].Contains(">")) {
				awardsCount++;
			}
		}

		aEventManager.Awards = new EventManager.CAward[awardsCount];

		awardsCount = -1;
		for (int i = 0; i < awardMatrix.Length; i++) {
			if (awardMatrix [i] [0].Contains(">")) {
				awardsCount++;
				aEventManager.Awards [awardsCount] = new EventManager.CAward ();

				//determine which award type we have, and will parse with those instructions accordingly
				aEventManager.Awards [awardsCount].TextLines = new TextLangDictionary ();
				// Compares the upper-cased header exactly. A player award has no character and
				// takes its type from column 1, upper-cased.
				switch (awardMatrix [i] [0].ToUpper()) {
				case ">PLAYERAWARD":
					aEventManager.Awards [awardsCount].CharacterRelated = string.Empty;
					aEventManager.Awards [awardsCount].AwardType = awardMatrix [i] [1].ToUpper();
					break;
				case ">NPCAWARD":
					char[] delimiterChars = { '_' };
					// Column 1 is either a name or a name and a type separated by an underscore.
					// Three or more parts are rejected.
					string[] npcAwardInfo = awardMatrix [i][1].Split (delimiterChars);

					if (npcAwardInfo.Length >= 1 && npcAwardInfo.Length <= 2) {
						bool wellFormedAward = false;
						for (int npcIndex = 0; npcIndex < GameConstants.LovableNpcs.Length; npcIndex++) {
							// The name part, upper-cased, must equal a LovableNpcs entry. The type
							// part keeps its original case, unlike player award types.
							if (npcAwardInfo [0].ToUpper () == GameConstants.LovableNpcs [npcIndex]) {
								wellFormedAward = true;
								break;
							}
						}

						if (wellFormedAward) {
							aEventManager.Awards [awardsCount].CharacterRelated = npcAwardInfo [0].ToUpper ();
						} else {
							Debug.LogError ("ERROR! Invalid npc award character: " + awardMatrix [i] [1]);
						}

						if (npcAwardInfo.Length == 1) {
							aEventManager.Awards [awardsCount].AwardType = string.Empty;
						} else if (npcAwardInfo.Length == 2) {
							aEventManager.Awards [awardsCount].AwardType = npcAwardInfo [1];
						}
					} else {
						Debug.LogError ("ERROR! Invalid npc award character: " + awardMatrix [i] [1]);
					}
					break;
				default:
					// An unrecognised header is logged, but the award keeps its slot and still
					// gets its texts.
					Debug.LogError ("ERROR! Unrecognized award type: " + awardMatrix [i] [0]);
					break;
				}

				for (int j = 0; j < 3; j++) {
					aEventManager.Awards [awardsCount].TextLines.Add ((ELanguage)j, string.Empty);
				}

				SetTextByLanguage (ref aEventManager.Awards [awardsCount].TextLines,
					awardMatrix [i] [2],
					awardMatrix [i].Length >= 4 ? awardMatrix [i] [3] : string.Empty,
					awardMatrix [i].Length >= 5 ? awardMatrix [i] [4] : string.Empty);
			}
		}
	}

	/// <summary>
	/// English text goes through all three helpers, Chinese text only through RemoveSpacesAtStart,
	/// and Russian text through RemoveSpacesAtStart and CheckAddFinalPoint. An empty cell skips the
	/// helpers and stores an empty string.
	/// </summary>
	private void SetTextByLanguage (ref TextLangDictionary aTextDict, string aText_English, string aText_Chinese, string aText_Russian) {
		//always set the first letter to uppercase, and add final point
		if (aText_English.Length > 0) {
			// Leading spaces are removed before the first-letter step, so that step works on the
			// first real character.
			RemoveSpacesAtStart (ref aText_English);
			SetFirstLetterToUppercase (ref aText_English);
			CheckAddFinalPoint (ref aText_English);
			aTextDict [ELanguage.English] = aText_English;
		} else {
			aTextDict [ELanguage.English] = string.Empty;
		}

		if (aText_Chinese.Length > 0) {
			RemoveSpacesAtStart (ref aText_Chinese);
			aTextDict [ELanguage.Chinese] = aText_Chinese;
		} else {
			aTextDict [ELanguage.Chinese] = string.Empty;
		}

		if (aText_Russian.Length > 0) {
			RemoveSpacesAtStart (ref aText_Russian);
			CheckAddFinalPoint (ref aText_Russian);
			aTextDict [ELanguage.Russian] = aText_Russian;
		} else {
			aTextDict [ELanguage.Russian] = string.Empty;
		}
	}

	/// <summary>
	/// Makes one pass over the events to fill the tally dictionaries. It then prints them in a
	/// fixed section order and writes every line to a dated file.
	/// </summary>
	public void GenerateEventsStatisticReport (EventManager aEventManager) {
		List<string> reportLines = new List<string> ();

		Dictionary<EEventType, int> eventTypeCount = new Dictionary<EEventType, int> ();

		Dictionary<string, Dictionary<EEventType, int>> eventPerLoverCount = new Dictionary<string, Dictionary<EEventType, int>> ();

		Dictionary<EStat, int> statsInvolvedCount = new Dictionary<EStat, int> ();

		Dictionary<string, int> statsPairingsInvolvedCount = new Dictionary<string, int> ();

		Dictionary<EStat, int> statsModRaiseCount = new Dictionary<EStat, int> ();
		Dictionary<EStat, int> statsModRaiseTotalPoints = new Dictionary<EStat, int> ();

		Dictionary<EStat, int> statsModDropCount = new Dictionary<EStat, int> ();
		Dictionary<EStat, int> statsModDropTotalPoints = new Dictionary<EStat, int> ();

		//I must handle every single event
		for (int i = 1; i < aEventManager.Events.Length; i++) { //skip the empty event
			// Index 0 is excluded here and in the event count printed below.
			EventManager.CEventFlow currentEvent = aEventManager.Events [i];

			Dictionary<EEventType, int> eventPerSpecificLoverCount;

			//gather the events by type
			int eventTypeCountHere;
			if (eventTypeCount.TryGetValue (currentEvent.EventType, out eventTypeCountHere)) {
				eventTypeCount [currentEvent.EventType] = eventTypeCountHere + 1;
			} else {
				eventTypeCount.Add (currentEvent.EventType, 1);
			}

			Debug.Log (":::: " + currentEvent.EventName);

			//gather the events per lover
			if (currentEvent.EventType != EEventType.None && currentEvent.EventType != EEventType.Special) {
				List<string> aAllLoversAllowedInEvent = aEventManager.GetAllLoversForEvent (i);

				for (int j = 0; j < aAllLoversAllowedInEvent.Count; j++) {
					if (eventPerLoverCount.TryGetValue (aAllLoversAllowedInEvent [j], out eventPerSpecificLoverCount)) {

						if (eventPerLoverCount [aAllLoversAllowedInEvent [j]].TryGetValue (currentEvent.EventType, out eventTypeCountHere)) {
							eventPerLoverCount [aAllLoversAllowedInEvent [j]] [currentEvent.EventType] = eventTypeCountHere + 1;
						} else {
							eventPerLoverCount[aAllLoversAllowedInEvent [j]].Add (currentEvent.EventType, 1);
						}
					} else {
						Dictionary<EEventType, int> newDictionary = new Dictionary<EEventType, int> ();
						newDictionary.Add (currentEvent.EventType, 1);
						eventPerLoverCount.Add (aAllLoversAllowedInEvent [j], newDictionary);
					}
				}
			}

			//avoid forbidden events
			if (currentEvent.EventType != EEventType.None && currentEvent.EventType != EEventType.Special && currentEvent.EventType != EEventType.Cafeteria) {
				//gather stats involved
				int statInvolvedCountHere;
				if (statsInvolvedCount.TryGetValue (currentEvent.StatRequired_Option1, out statInvolvedCountHere)) {
					statsInvolvedCount [currentEvent.StatRequired_Option1] = statInvolvedCountHere + 1;
				} else {
					statsInvolvedCount.Add (currentEvent.StatRequired_Option1, 1);
				}
				if (statsInvolvedCount.TryGetValue (currentEvent.StatRequired_Option2, out statInvolvedCountHere)) {
					statsInvolvedCount [currentEvent.StatRequired_Option2] = statInvolvedCountHere + 1;
				} else {
					statsInvolvedCount.Add (currentEvent.StatRequired_Option2, 1);
				}

				//gather stats pairings involved
				if (statsPairingsInvolvedCount.Count == 0) {
					statsPairingsInvolvedCount.Add ("Smarts+Boldness", 0);
					statsPairingsInvolvedCount.Add ("Smarts+Creativity", 0);
					statsPairingsInvolvedCount.Add ("Smarts+Charm", 0);
					statsPairingsInvolvedCount.Add ("Smarts+Fun", 0);
					statsPairingsInvolvedCount.Add ("Smarts+Money", 0);

					statsPairingsInvolvedCount.Add ("Boldness+Creativity", 0);
					statsPairingsInvolvedCount.Add ("Boldness+Charm", 0);
					statsPairingsInvolvedCount.Add ("Boldness+Fun", 0);
					statsPairingsInvolvedCount.Add ("Boldness+Money", 0);

					statsPairingsInvolvedCount.Add ("Creativity+Charm", 0);
					statsPairingsInvolvedCount.Add ("Creativity+Fun", 0);
					statsPairingsInvolvedCount.Add ("Creativity+Money", 0);

					statsPairingsInvolvedCount.Add ("Charm+Fun", 0);
					statsPairingsInvolvedCount.Add ("Charm+Money", 0);

					statsPairingsInvolvedCount.Add ("Fun+Money", 0);
				}
				// The key is built from the enum names in both orders. A pair missing from the
				// table, such as a stat paired with itself, is not counted.
				string pairing = currentEvent.StatRequired_Option1 + "+" + currentEvent.StatRequired_Option2;
				string pairingInverted = currentEvent.StatRequired_Option2 + "+" + currentEvent.StatRequired_Option1;
				if (statsPairingsInvolvedCount.TryGetValue (pairing, out statInvolvedCountHere)) {
					statsPairingsInvolvedCount [pairing] = statInvolvedCountHere + 1;
				} else if (statsPairingsInvolvedCount.TryGetValue (pairingInverted, out statInvolvedCountHere)) {
					statsPairingsInvolvedCount [pairingInverted] = statInvolvedCountHere + 1;
				}
			}

			//involved stats from the text itself
			if (currentEvent.EventType != EEventType.None) {
				for (int j = 0; j < currentEvent.EventScenes.Length; j++) {
					DetectStatPatterns (currentEvent.EventScenes [j].Text [ELanguage.English], true, ref statsModRaiseCount, ref statsModRaiseTotalPoints);
					DetectStatPatterns (currentEvent.EventScenes [j].Text [ELanguage.English], false, ref statsModDropCount, ref statsModDropTotalPoints);
				}
			}
		}

		reportLines.Add ("****** EVENTS STATISTIC REPORT ******");
		reportLines.Add ("Events count: " + (aEventManager.Events.Length - 1));

		reportLines.Add (string.Empty);
		reportLines.Add (string.Empty);

		reportLines.Add ("--- Events by type: ---");
		reportLines.Add (string.Empty);
		foreach (KeyValuePair<EEventType, int> tuple in eventTypeCount) {
			reportLines.Add ("- " + tuple.Key + " :: " + tuple.Value);
		}

		reportLines.Add (string.Empty);
		reportLines.Add (string.Empty);

		reportLines.Add ("--- Npcs present in events: ---");
		reportLines.Add (string.Empty);
		// Lovers are printed in LovableNpcs order, and only names that match an entry exactly
		// appear.
		for (int i = 0; i < GameConstants.LovableNpcs.Length; i++) {
			foreach (KeyValuePair<string, Dictionary<EEventType, int>> tuple1 in eventPerLoverCount) {
				if (tuple1.Key == GameConstants.LovableNpcs [i]) {
					reportLines.Add (string.Empty);
					reportLines.Add (string.Empty);
					// Reserves the heading line and fills in the total after the per-type lines.
					// For example, Normal 3 and Item 1 give "TOTAL: 4" above them.
					int doThis = reportLines.Count - 1;

					int loverEventTotalCount = 0;
					foreach (KeyValuePair<EEventType, int> tuple2 in tuple1.Value) {
						reportLines.Add (tuple2.Key + ": " + tuple2.Value);

						loverEventTotalCount += tuple2.Value;
					}
					reportLines [doThis] = "- " + tuple1.Key + " :: TOTAL: " + loverEventTotalCount;

					break;
				}
			}
		}

		reportLines.Add (string.Empty);
		reportLines.Add (string.Empty);
		reportLines.Add ("--- Stats required in choices: ---");
		reportLines.Add (string.Empty);
		// Prints stats with enum values 0 to 5 in numeric order rather than in the dictionary's
		// order; other values are not printed.
		for (int i = 0; i <= 5; i++) {
			foreach (KeyValuePair<EStat, int> tuple in statsInvolvedCount) {
				if ((int)tuple.Key == i) {
					reportLines.Add ("- " + tuple.Key + " : " + tuple.Value + " times");
					break;
				}
			}
		}

		reportLines.Add (string.Empty);
		reportLines.Add (string.Empty);
		reportLines.Add ("--- Stats pairings in choices: ---");
		reportLines.Add (string.Empty);
		foreach (KeyValuePair<string, int> tuple in statsPairingsInvolvedCount) {
			reportLines.Add ("- " + tuple.Key + " : " + tuple.Value + " times");
		}

		reportLines.Add (string.Empty);
		reportLines.Add (string.Empty);
		reportLines.Add ("--- Stats modification: ---");
		reportLines.Add (string.Empty);
		reportLines.Add ("-- Raise --");
		reportLines.Add (string.Empty);

		for (int i = 0; i <= 5; i++) {
			foreach (KeyValuePair<EStat, int> tuple in statsModRaiseCount) {
				if ((int)tuple.Key == i) {
					reportLines.Add ("- " + tuple.Key + " : " + tuple.Value + " times");
					break;
				}
			}
		}

		reportLines.Add (string.Empty);
		for (int i = 0; i <= 5; i++) {
			foreach (KeyValuePair<EStat, int> tuple in statsModRaiseTotalPoints) {
				if ((int)tuple.Key == i) {
					reportLines.Add ("- " + tuple.Key + " : " + tuple.Value + " points");
					break;
				}
			}
		}

		reportLines.Add (string.Empty);
		reportLines.Add ("-- Drop --");
		reportLines.Add (string.Empty);

		for (int i = 0; i <= 5; i++) {
			foreach (KeyValuePair<EStat, int> tuple in statsModDropCount) {
				if ((int)tuple.Key == i) {
					reportLines.Add ("- " + tuple.Key + " : " + tuple.Value + " times");
					break;
				}
			}
		}

		reportLines.Add (string.Empty);
		for (int i = 0; i <= 5; i++) {
			foreach (KeyValuePair<EStat, int> tuple in statsModDropTotalPoints) {
				if ((int)tuple.Key == i) {
					// Drop totals are stored as positive sums, so the minus sign is added only in
					// the text.
					reportLines.Add ("- " + tuple.Key + " : -" + tuple.Value + " points");
					break;
				}
			}
		}

		//--- closing the report ---
		StreamWriter reportFile = new StreamWriter (Application.dataPath + "/EventsStatisticReport_" + DateTime.Now.ToString("dd-MM-yy") + ".txt", false);
		for (int i = 0; i < reportLines.Count; i++) {
			reportFile.WriteLine (reportLines[i]);

			// Blank lines go only to the file; the console gets just the lines with text.
			if (reportLines [i] != string.Empty) {
				Debug.Log (reportLines [i]);
			}
		}
		reportFile.Close ();
	}

	/// <summary>
	/// Looks for each "+" (or "-") followed by digits, exactly one space, and a run of upper-case
	/// letters that names an EStat, ignoring case. Matches with a value from 1 to 9 add one
	/// occurrence and the value to that stat's totals. For example, "gain +3 NAME." counts once and
	/// adds 3 points.
	/// </summary>
	private void DetectStatPatterns (string aText, bool aPositiveOrNegative, ref Dictionary<EStat, int> aStatsModTimes, ref Dictionary<EStat, int> aStatsModHowMuch) {
		//doing this only makes sense if the text is based in english

		List<int> patternIndexes = new List<int> ();
		List<int> patternLengths = new List<int> ();

		int currentSearchIndex = 0;
		int currentPatternIndex = -1;

		string statSymbol = aPositiveOrNegative ? "+" : "-";

		do {
			// The search restarts one character after the last sign, so a sign inside a rejected
			// pattern can still start a new one.
			currentPatternIndex = aText.IndexOf (statSymbol, currentSearchIndex);

			if (currentPatternIndex != -1) {
				bool invalidPattern = false;
				int internalLoop = 1;

				//try to retrieve first how much is the text modifier being used
				string possibleStatModifier = string.Empty;
				// Gathers the digits right after the sign. A sign with no digit after it, such as
				// a plain hyphen, is rejected.
				for (; currentPatternIndex + internalLoop < aText.Length && char.IsNumber (aText [currentPatternIndex + internalLoop]); internalLoop++) {
					possibleStatModifier += aText [currentPatternIndex + internalLoop].ToString ();
					invalidPattern = true; //assuming I went deeper into the loop meaning I have at least found one number present
				}

				if (invalidPattern) {
					//the pattern is not valid if it doesn't have any space between the number and the stat: 4 Smarts, while 4Smarts is invalid
					if (currentPatternIndex + internalLoop >= aText.Length || aText [currentPatternIndex + internalLoop] != ' ') {
						invalidPattern = false;
					}
				}

				//then, try to check if the caracters forward form the name of a stat: Smarts, Boldness, Creativity, Charm and Fun
				string statNameRequested = string.Empty;
				if (invalidPattern) {
					internalLoop++; //avoid space
					invalidPattern = false; //avoid assuming this time we are going to be successsful

					// Only upper-case letters are collected. A word written as "Name" yields just
					// "N", which has to name a stat by itself.
					for (; currentPatternIndex + internalLoop < aText.Length && char.IsUpper (aText [currentPatternIndex + internalLoop]); internalLoop++) {
						statNameRequested += aText [currentPatternIndex + internalLoop].ToString ();
						invalidPattern = true; //assuming I went deeper into the loop meaning I have at least found one letter present
					}
				}

				//if all the conditions are met, I can consider the pattern has been found.
				EStat statNameObtained;
				if (invalidPattern && Enum.TryParse (statNameRequested, true, out statNameObtained)) { //like the game, a word that is no stat changes nothing
					patternIndexes.Add (currentPatternIndex);
					patternLengths.Add (internalLoop - 1); //avoid that extra space

					int possibleStatMod = int.Parse (possibleStatModifier);

					// Values of 0 or 10 and above are parsed but add nothing to either dictionary.
					if (possibleStatMod > 0 && possibleStatMod < 10) { //after studying the texts, I discovered the moste they could use is +9 e.g.
						int statModTimesHere;
						if (aStatsModTimes.TryGetValue (statNameObtained, out statModTimesHere)) {
							aStatsModTimes [statNameObtained] = statModTimesHere + 1;
						} else {
							aStatsModTimes.Add (statNameObtained, 1);
						}

						if (aStatsModHowMuch.TryGetValue (statNameObtained, out statModTimesHere)) {
							aStatsModHowMuch [statNameObtained] = statModTimesHere + possibleStatMod;
						} else {
							aStatsModHowMuch.Add (statNameObtained, possibleStatMod);
						}
					}
				}

				//move forward in text
				currentSearchIndex = currentPatternIndex + 1;
				// Stops once the sign was the last character, so IndexOf is never called with a
				// start past the end.
				if (currentSearchIndex >= aText.Length) {
					break;
				}
			}
		} while (currentPatternIndex != -1);
	}
}
