/*
 * Checks a single parsed event at aEventIndex, tags its speakers and ending artwork, then links
 * and files the whole event set on the EventManager. CloseCurrentWrittenEvent rejects events with
 * a missing type or missing choice results. It also adds love modifiers for lovable speakers who
 * are not cameos, assigns ending sprites from argument tags and records special event indexes.
 * CheckAndSetContinuities looks up names held in mContinuitiesBuffer against the Events array, so
 * every referenced event must already be in that array; it writes continuity indexes, marks chain
 * starts and checks that all branches from a start have the same length. Problems are reported
 * through Debug logs and a false flag or return value rather than exceptions.
 * AddNewStandardEventToArrays and AddIntToArray grow the per-location, per-player index arrays one
 * entry at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using UnityEngine;

using NGameConstants;

public partial class EventManagerEditor_Helper : MonoBehaviour {

		////////////////////////////////////
		///// Parsing Event Method
		////////////////////////////////////

	private void CloseCurrentWrittenEvent (EventManager aEventManager, int aEventIndex, string aEventName, List <string> aSpeakersForThisEvent, List <string> aCameosForThisEvent, ref bool rProcessWithoutErrors, bool aVerboseOnConclusion) {

		// Error checks.
		if (aEventManager.Events[aEventIndex].EventType == NGameConstants.EEventType.Invalid) {
			// Invalid is rejected for every event type, Special included; clearing the flag and
			// returning skips everything below, so this event never gets its CharacterTags, love
			// modifiers or ending data.
			Debug.LogError ("Error! (Non-standard) Event type undefined " + aEventName); rProcessWithoutErrors = false; return;
		}

		// Special events skip the choice checks entirely; every other type needs a choice
		// selection scene, and a value of -1 in mOptionSceneIndex is treated as having none.
		if (aEventManager.Events [aEventIndex].EventType != NGameConstants.EEventType.Special) {

			if (mOptionSceneIndex != -1) {

				// Standard choice types need all four outcome scenes, while Cafeteria and the
				// Interactive A and B types are checked only on their two success outcomes, so
				// their failure indexes may stay unset.
				if (aEventManager.Events[aEventIndex].EventType != NGameConstants.EEventType.Cafeteria && aEventManager.Events [aEventIndex].EventType != NGameConstants.EEventType.Interactive_A_ChoosePlayer  &&
				    aEventManager.Events [aEventIndex].EventType != NGameConstants.EEventType.Interactive_B_HelpOrHarm) {
					// A scene index of 0 or 9999 in any of the four slots counts as a missing
					// result; for example, Option2Failure set to 9999 stops processing here even
					// when the other three slots are filled.
					if (aEventManager.Events [aEventIndex].IndexSceneOfOption1Success == 0 || aEventManager.Events [aEventIndex].IndexSceneOfOption1Failure == 0 ||
						aEventManager.Events [aEventIndex].IndexSceneOfOption2Success == 0 || aEventManager.Events [aEventIndex].IndexSceneOfOption2Failure == 0 ||
					    aEventManager.Events [aEventIndex].IndexSceneOfOption1Success == 9999 || aEventManager.Events [aEventIndex].IndexSceneOfOption1Failure == 9999 ||
					    aEventManager.Events [aEventIndex].IndexSceneOfOption2Success == 9999 || aEventManager.Events [aEventIndex].IndexSceneOfOption2Failure == 9999) {
						Debug.LogError ("Error! Missing some choice option result! " + aEventName);
						rProcessWithoutErrors = false;
						return;
					}
				} else {
					// Same 0 or 9999 test as above, applied only to Option1Success and
					// Option2Success.
					if (aEventManager.Events [aEventIndex].IndexSceneOfOption1Success == 0 || aEventManager.Events [aEventIndex].IndexSceneOfOption2Success == 0 || aEventManager.Events [aEventIndex].IndexSceneOfOption1Success == 9999 || aEventManager.Events [aEventIndex].IndexSceneOfOption2Success == 9999) {
						Debug.LogError ("Error! Missing some cafeteria/interactive choice option result! " + aEventName);
						rProcessWithoutErrors = false;
						return;
					}
				}

			} else {
				// Reached when a non-Special event has no choice selection scene, whatever its
				// outcome indexes hold.
				Debug.LogError ("Error! Missing choice selection scene! " + aEventName);
				rProcessWithoutErrors = false;
				return;
			}
		}
		
		// Checks to correctly tag love modification parameters, depending on the event type.
		List <string> lLovableNpcsTaggedInEvent = new List<string> ();
		// Only the listed types collect lovable speakers, so only they get automatic love
		// modifiers below; Special and any unlisted type fall through with nothing tagged.
		switch (aEventManager.Events[aEventIndex].EventType) {
			case EEventType.Normal:
			case EEventType.GoodRelationship:
			case EEventType.BigPlotline:
			case EEventType.Item:
			case EEventType.Interactive_A_ChoosePlayer:
			case EEventType.Interactive_B_HelpOrHarm:
			case EEventType.Interactive_C_OtherPlayersStats:
				// Collect the characters in the list that are Lovable.
				for (int i = 0; i < aSpeakersForThisEvent.Count; i++) {
					// The speaker name is upper-cased before the comparison, so LovableNpcs
					// entries must be upper-case to match, and that constant is what gets stored;
					// the break stops after the first match, but a speaker listed twice is still
					// tagged twice.
					for (int j = 0; j < GameConstants.LovableNpcs.Length; j++) {
						if (aSpeakersForThisEvent[i].ToUpper() == GameConstants.LovableNpcs[j]) {
							lLovableNpcsTaggedInEvent.Add (GameConstants.LovableNpcs [j]);
							break;
						}
					}
				}
				break;
			case EEventType.LoveChoice:
				// Each nested test continues only when that outcome's love array is null or empty,
				// so the warning fires only when all four are; one non-empty array, such as
				// Option2Failure_Loves, lets the event through.
				if (aEventManager.Events [aEventIndex].Option1Success_Loves == null || aEventManager.Events [aEventIndex].Option1Success_Loves.Length == 0) {
					if (aEventManager.Events [aEventIndex].Option1Failure_Loves == null || aEventManager.Events [aEventIndex].Option1Failure_Loves.Length == 0) {
						if (aEventManager.Events [aEventIndex].Option2Success_Loves == null || aEventManager.Events [aEventIndex].Option2Success_Loves.Length == 0) {
							if (aEventManager.Events [aEventIndex].Option2Failure_Loves == null || aEventManager.Events [aEventIndex].Option2Failure_Loves.Length == 0) {
								Debug.LogWarning ("ERROR! Love choice event does not have Love!!");
								rProcessWithoutErrors = false;
								return;
							}
						}
					}
				}
				break;
			case EEventType.Cafeteria:
				if (aSpeakersForThisEvent.Any (lSpeaker => GameConstants.LovableNpcs.Contains (lSpeaker.ToUpper ()) && !aCameosForThisEvent.Contains (lSpeaker.ToUpper ()))) {
					if (aEventManager.Events [aEventIndex].Option1Success_Loves == null || aEventManager.Events [aEventIndex].Option1Success_Loves.Length == 0) {
						if (aEventManager.Events [aEventIndex].Option1Failure_Loves == null || aEventManager.Events [aEventIndex].Option1Failure_Loves.Length == 0) {
							if (aEventManager.Events [aEventIndex].Option2Success_Loves == null || aEventManager.Events [aEventIndex].Option2Success_Loves.Length == 0) {
								if (aEventManager.Events [aEventIndex].Option2Failure_Loves == null || aEventManager.Events [aEventIndex].Option2Failure_Loves.Length == 0) {
									Debug.LogWarning ("ERROR! Love choice event does not have Love!!");
									rProcessWithoutErrors = false;
									return;
								}
							}
						}
					}
				}
				break;
		}

		// Create the love delta for lovables that are not cameos.
		if (lLovableNpcsTaggedInEvent.Count > 0) {
			for (int i = 0; i < lLovableNpcsTaggedInEvent.Count; i++) {
				// Cameo entries are compared exactly against the upper-case constant, so a cameo
				// written in another case still receives love modifiers.
				if (aCameosForThisEvent.Contains (lLovableNpcsTaggedInEvent [i]) == false) {
					// One modifier per outcome keyword gives four per lovable speaker; the flag is
					// passed by reference so AddNewLoveModificatorToEvent can report a problem
					// through it, and the loop goes on either way.
					this.AddNewLoveModificatorToEvent (aEventManager, aEventIndex, "OPTION1_SUCCESS", lLovableNpcsTaggedInEvent [i], aEventName, ref rProcessWithoutErrors);
					this.AddNewLoveModificatorToEvent (aEventManager, aEventIndex, "OPTION1_FAILURE", lLovableNpcsTaggedInEvent [i], aEventName, ref rProcessWithoutErrors);
					this.AddNewLoveModificatorToEvent (aEventManager, aEventIndex, "OPTION2_SUCCESS", lLovableNpcsTaggedInEvent [i], aEventName, ref rProcessWithoutErrors);
					this.AddNewLoveModificatorToEvent (aEventManager, aEventIndex, "OPTION2_FAILURE", lLovableNpcsTaggedInEvent [i], aEventName, ref rProcessWithoutErrors);
				}
			}
		}

		// Tag custom stuff.
		aEventManager.Events [aEventIndex].CharacterTags = aSpeakersForThisEvent.ToArray ();
		
		// Special Event Processor.
		if (aEventManager.Events [aEventIndex].EventType == NGameConstants.EEventType.Special) {
			// Tags are matched case-sensitively here, unlike the BP_SPECIAL checks below; every
			// tag is tested in turn, so when several tags match, the last one's background is the
			// one left on the scenes.
			if (aEventManager.Events [aEventIndex].ArgumentTags != null && aEventManager.Events [aEventIndex].ArgumentTags.Length > 0) {
				// The order of the else-if chain matters: a tag containing SECRETENDING takes the
				// empty first branch and gets no artwork, and a tag such as ENDING_SUCCESS_GHOST_X
				// matches ENDING_SUCCESS_ before SUCCESS_GHOST_ is tried.
				for (int i = 0; i < aEventManager.Events [aEventIndex].ArgumentTags.Length; i++) {
					
					// Ending stuff
					if (aEventManager.Events [aEventIndex].ArgumentTags [i].Contains ("SECRETENDING")) {
					} else if (aEventManager.Events [aEventIndex].ArgumentTags [i].Contains ("ENDING_FAILURE_")) {
						// Every scene of the event gets the same background; Resources.Load
						// returns null when nothing exists at the path, and the cast then leaves
						// those scenes with no background.
						for (int j = 0; j < aEventManager.Events [aEventIndex].EventScenes.Length; j++) {
							aEventManager.Events [aEventIndex].EventScenes [j].Illustration_BG = (Sprite)Resources.Load (GetGenericBG (), typeof(Sprite));
						}
					} else if (aEventManager.Events[aEventIndex].ArgumentTags[i].Contains("ENDING_SUCCESS_")) {
						for (int j = 0; j < aEventManager.Events [aEventIndex].EventScenes.Length; j++) {
							aEventManager.Events [aEventIndex].EventScenes [j].Illustration_BG = (Sprite)Resources.Load (GetGenericBG (), typeof(Sprite));
						}
					} else if (aEventManager.Events[aEventIndex].ArgumentTags[i] == "ENDING_FINALFAILURE") {
						for (int j = 0; j < aEventManager.Events [aEventIndex].EventScenes.Length; j++) {
							aEventManager.Events [aEventIndex].EventScenes [j].Illustration_BG = (Sprite)Resources.Load (GetEndingFailureBG (), typeof(Sprite));
						}
					} else if (aEventManager.Events[aEventIndex].ArgumentTags[i] == "ENDING_FINALFAILURE_NONE") {
						for (int j = 0; j < aEventManager.Events [aEventIndex].EventScenes.Length; j++) {
							aEventManager.Events [aEventIndex].EventScenes [j].Illustration_BG = (Sprite)Resources.Load (GetEndingFailureBG (), typeof(Sprite));
						}
					} else if (aEventManager.Events [aEventIndex].ArgumentTags [i].Contains ("ENDING_FINALSUCCESS")) {
						for (int j = 0; j < aEventManager.Events [aEventIndex].EventScenes.Length; j++) {
							aEventManager.Events [aEventIndex].EventScenes [j].Illustration_BG = (Sprite)Resources.Load (GetEndingSuccessBG (), typeof(Sprite));
						}
					} else if (aEventManager.Events [aEventIndex].ArgumentTags [i].Contains ("SUCCESS_GHOST_")) {
						for (int j = 0; j < aEventManager.Events [aEventIndex].EventScenes.Length; j++) {
							aEventManager.Events [aEventIndex].EventScenes [j].Illustration_BG = (Sprite)Resources.Load (GetEndingSuccessBG (), typeof(Sprite));
						}
					} else if (aEventManager.Events [aEventIndex].ArgumentTags [i].Contains ("FAILURE_GHOST")) {
						for (int j = 0; j < aEventManager.Events [aEventIndex].EventScenes.Length; j++) {
							aEventManager.Events [aEventIndex].EventScenes [j].Illustration_BG = (Sprite)Resources.Load (GetEndingFailureBG (), typeof(Sprite));
						}
					}

					// Other special procedures.
					if (aEventManager.Events [aEventIndex].ArgumentTags [i].Contains ("EPILOGUE")) {
					}
				}
			}
		}

		// -- Custom Handling -- 
		if (aEventName.Contains ("DamienFight1")) {
			// The name test is a case-sensitive substring match, so a name such as DamienFight12
			// also matches; the last matching event processed overwrites the stored index.
			aEventManager.DamienFight_BigPlotlineStart = aEventIndex;
		}
		// Tags are upper-cased first, so the BP_SPECIAL markers match in any case; the break stops
		// at the first matching tag because a second match would store the same index.
		if (aEventManager.Events [aEventIndex].ArgumentTags != null && aEventManager.Events [aEventIndex].ArgumentTags.Length > 0) {
			for (int i = 0; i < aEventManager.Events [aEventIndex].ArgumentTags.Length; i++) {
				if (aEventManager.Events [aEventIndex].ArgumentTags [i].ToUpper().Contains ("BP_SPECIAL:CAFETERIA_DAMIENFIGHT")) {
					aEventManager.DamienFight_SpecialCafeteria = aEventIndex;
					break;
				}
			}
		}

		// Same substring rule as the DamienFight1 check: any name containing FakeNobility1
		// matches, and the last one wins.
		if (aEventName.Contains ("FakeNobility1")) {
			aEventManager.MirandaFakeNobility_BigPlotlineStart = aEventIndex;
		}
		if (aEventManager.Events [aEventIndex].ArgumentTags != null && aEventManager.Events [aEventIndex].ArgumentTags.Length > 0) {
			for (int i = 0; i < aEventManager.Events [aEventIndex].ArgumentTags.Length; i++) {
				if (aEventManager.Events [aEventIndex].ArgumentTags [i].ToUpper().Contains ("BP_SPECIAL:CAFETERIA_MIRANDAFAKENOBILITY")) {
					aEventManager.MirandaFakeNobility_SpecialCafeteria = aEventIndex;
					break;
				}
			}
		}

		// These prom checks run for every event type and after the Special block, so the
		// background they set replaces any ending background chosen above; each one sets both the
		// background and a fixed foreground on every scene before recording the index.
		if (aEventManager.Events [aEventIndex].ArgumentTags != null && aEventManager.Events [aEventIndex].ArgumentTags.Length > 0) {
			for (int i = 0; i < aEventManager.Events [aEventIndex].ArgumentTags.Length; i++) {
				if (aEventManager.Events [aEventIndex].ArgumentTags [i].ToUpper().Contains ("BP_SPECIAL:PROM_BLOBERT")) {
					for (int j = 0; j < aEventManager.Events [aEventIndex].EventScenes.Length; j++) {
						aEventManager.Events [aEventIndex].EventScenes [j].Illustration_BG = (Sprite)Resources.Load (GetEndingSuccessBG (), typeof(Sprite));
						aEventManager.Events [aEventIndex].EventScenes [j].Illustration_FG = (Sprite)Resources.Load ("Illustrations/Endings/Success/ending_success_blob", typeof(Sprite));
					}
					// As with the other stored indexes, a later event carrying the same tag
					// overwrites this value.
					aEventManager.Blobert_Ending = aEventIndex;
					break;
				}
			}
		}
		if (aEventManager.Events [aEventIndex].ArgumentTags != null && aEventManager.Events [aEventIndex].ArgumentTags.Length > 0) {
			for (int i = 0; i < aEventManager.Events [aEventIndex].ArgumentTags.Length; i++) {
				if (aEventManager.Events [aEventIndex].ArgumentTags [i].ToUpper().Contains ("BP_SPECIAL:PROM_COVEN")) {
					for (int j = 0; j < aEventManager.Events [aEventIndex].EventScenes.Length; j++) {
						aEventManager.Events [aEventIndex].EventScenes [j].Illustration_BG = (Sprite)Resources.Load (GetEndingSuccessBG (), typeof(Sprite));
						aEventManager.Events [aEventIndex].EventScenes [j].Illustration_FG = (Sprite)Resources.Load ("Illustrations/Endings/Success/ending_success_coven", typeof(Sprite));
					}
					aEventManager.Coven_Ending = aEventIndex;
					break;
				}
			}
		}
		if (aEventManager.Events [aEventIndex].ArgumentTags != null && aEventManager.Events [aEventIndex].ArgumentTags.Length > 0) {
			for (int i = 0; i < aEventManager.Events [aEventIndex].ArgumentTags.Length; i++) {
				if (aEventManager.Events [aEventIndex].ArgumentTags [i].ToUpper().Contains ("BP_SPECIAL:PROM_ZGORD")) {
					for (int j = 0; j < aEventManager.Events [aEventIndex].EventScenes.Length; j++) {
						aEventManager.Events [aEventIndex].EventScenes [j].Illustration_BG = (Sprite)Resources.Load (GetEndingSuccessBG (), typeof(Sprite));
						aEventManager.Events [aEventIndex].EventScenes [j].Illustration_FG = (Sprite)Resources.Load ("Illustrations/Endings/Success/ending_success_zgord", typeof(Sprite));
					}
					aEventManager.Zgord_Ending = aEventIndex;
					break;
				}
			}
		}
		if (aEventManager.Events [aEventIndex].ArgumentTags != null && aEventManager.Events [aEventIndex].ArgumentTags.Length > 0) {
			for (int i = 0; i < aEventManager.Events [aEventIndex].ArgumentTags.Length; i++) {
				if (aEventManager.Events[aEventIndex].ArgumentTags[i].ToUpper().Contains("BP_SPECIAL:PROM_CALCULESTER")) {
					for (int j = 0; j < aEventManager.Events [aEventIndex].EventScenes.Length; j++) {
						aEventManager.Events [aEventIndex].EventScenes [j].Illustration_BG = (Sprite)Resources.Load (GetEndingSuccessBG (), typeof(Sprite));
						aEventManager.Events [aEventIndex].EventScenes [j].Illustration_FG = (Sprite)Resources.Load ("Illustrations/Endings/Success/ending_success_calculester", typeof(Sprite));
					}
					aEventManager.Calculester_Ending = aEventIndex;
					break;
				}
			}
		}
		if (aEventManager.Events [aEventIndex].ArgumentTags != null && aEventManager.Events [aEventIndex].ArgumentTags.Length > 0) {
			for (int i = 0; i < aEventManager.Events [aEventIndex].ArgumentTags.Length; i++) {
				if (aEventManager.Events[aEventIndex].ArgumentTags[i].ToUpper().Contains("BP_SPECIAL:PROM_SHOPKEEPER")) {
					for (int j = 0; j < aEventManager.Events [aEventIndex].EventScenes.Length; j++) {
						aEventManager.Events [aEventIndex].EventScenes [j].Illustration_BG = (Sprite)Resources.Load (GetEndingSuccessBG (), typeof(Sprite));
						aEventManager.Events [aEventIndex].EventScenes [j].Illustration_FG = (Sprite)Resources.Load ("Illustrations/Endings/Success/ending_success_shopkeeper", typeof(Sprite));
					}
					aEventManager.Shopkeeper_Ending = aEventIndex;
					break;
				}
			}
		}
		if (aEventManager.Events [aEventIndex].ArgumentTags != null && aEventManager.Events [aEventIndex].ArgumentTags.Length > 0) {
			for (int i = 0; i < aEventManager.Events [aEventIndex].ArgumentTags.Length; i++) {
				// Only the index is recorded here; unlike the prom tags, no artwork is changed.
				if (aEventManager.Events[aEventIndex].ArgumentTags[i].ToUpper().Contains("BP_SPECIAL:CAFETERIA_SHOPKEEPER")) {
					aEventManager.Shopkeeper_SpecialCafeteria = aEventIndex;
					break;
				}
			}
		}

		// Reached only when none of the early returns fired; a problem reported by
		// AddNewLoveModificatorToEvent still lets this log run.
		if (aVerboseOnConclusion) {
			Debug.Log ("Event " + aEventIndex + " : " + aEventName + " processed.");
		}
	}

		////////////////////////////////////
		///// Post Processing Continuity Method
		////////////////////////////////////
	
	private bool CheckAndSetContinuities (EventManager aEventManager) {

		// Starts true and turns false when a referenced name fails to resolve or branch lengths
		// disagree; the length pass below runs only when every name resolved.
		bool lReturnValue = true;
		// The lists contain the ones indexes for the event manager.
		List <int> lTreeRootEventIndex = new List<int> ();
		// lTreeRootEventIndex gathers source events that have a follow-up, and lPostContinuities
		// gathers the events they point to.
		List <int> lPostContinuities = new List<int> ();

		// Each key is a source event name, and its array is indexed by outcome; each entry holds a
		// target event name, a colon, and a bool text.
		foreach (KeyValuePair <string, string[]> KeyValue in mContinuitiesBuffer) {
			for (int i = 0; i < KeyValue.Value.Length; i++) {
				
				// Null or empty slots mean that outcome has no follow-up, and they do not count as
				// errors.
				if (KeyValue.Value [i] == null || KeyValue.Value [i] == string.Empty) {
					continue;
				}

				bool bEventFound = false;
				for (int j = 0; j < aEventManager.Events.Length; j++) {

					string[] lContinuityData = KeyValue.Value [i].Split (':');
					
					// Both names are compared case-insensitively; because of the breaks below, the
					// first event whose name matches is used for the target and for the source
					// alike.
					if (lContinuityData [0].ToUpper () == aEventManager.Events [j].EventName.ToUpper ()) {
						for (int k = 0; k < aEventManager.Events.Length; k++) {
							if (aEventManager.Events [k].EventName.ToUpper () == KeyValue.Key.ToUpper ()) {
								bEventFound = true;

								// Continuity data is created on first use; Initialized marks this
								// event as having at least one follow-up, and the later passes use
								// it to tell chain ends apart from linked events.
								if (aEventManager.Events [k].ContinuityData == null) {
									aEventManager.Events [k].ContinuityData = new EventManager.CEventFlow.CEventContinuity ();
								}
								aEventManager.Events [k].ContinuityData.Initialized = true;

								// The array position i, not the entry text, chooses the outcome
								// slot by matching the EEventOptionIndex constants; a position
								// outside those four cases still counts as found and joins both
								// lists but writes no index.
								switch (i) {
								case EEventOptionIndex.Option1_Success:													
									aEventManager.Events [k].ContinuityData.Option1Success_ContinuityIndex = j;
									// bool.Parse accepts True or False in any case and throws on
									// any other text; an entry without a colon throws when the
									// second part is indexed.
									aEventManager.Events [k].ContinuityData.Option1Success_IsSelfContinuity = bool.Parse (lContinuityData [1]);
									break;
								case EEventOptionIndex.Option1_Failure:
									aEventManager.Events [k].ContinuityData.Option1Failure_ContinuityIndex = j;
									aEventManager.Events [k].ContinuityData.Option1Failure_IsSelfContinuity = bool.Parse (lContinuityData [1]);
									break;
								case EEventOptionIndex.Option2_Success:
									aEventManager.Events [k].ContinuityData.Option2Success_ContinuityIndex = j;
									aEventManager.Events [k].ContinuityData.Option2Success_IsSelfContinuity = bool.Parse (lContinuityData [1]);
									break;
								case EEventOptionIndex.Option2_Failure:
									aEventManager.Events [k].ContinuityData.Option2Failure_ContinuityIndex = j;
									aEventManager.Events [k].ContinuityData.Option2Failure_IsSelfContinuity = bool.Parse (lContinuityData [1]);
									break;
								}

								if (lTreeRootEventIndex.Contains (k) == false) {
									lTreeRootEventIndex.Add (k);
								}

								if (lPostContinuities.Contains (j) == false) {
									lPostContinuities.Add (j);
								}

								break;
							}
						}
						break;
					}
				}

				// bEventFound is set only when both the target and the source resolve, so a
				// missing source name also produces this warning; the message shows the entry text
				// before its last colon.
				if (bEventFound == false) {
					lReturnValue = false;
					Debug.LogWarning ("ERROR! Continuity event not found: " + KeyValue.Value [i].Substring (0, KeyValue.Value [i].LastIndexOf (':')) + " :: in event " + KeyValue.Key);
				}
			}
		}

		if (lReturnValue) {

			// Separate the initial roots of the continuities.
			List <int> lAllEventContinuityIndex = new List <int> (lTreeRootEventIndex);
			lAllEventContinuityIndex.AddRange (lPostContinuities);

			// Walking backwards keeps the remaining positions valid during RemoveAt; what is left
			// are sources that no event points to, which are the chain starts.
			for (int i = lTreeRootEventIndex.Count - 1; i >= 0 ; i--) {
				if (lPostContinuities.Contains (lTreeRootEventIndex [i])) {
					lTreeRootEventIndex.RemoveAt (i);
				}
			}

			for (int i = 0; i < lTreeRootEventIndex.Count; i++) {
				aEventManager.Events [lTreeRootEventIndex [i]].ContinuityData.IsContinuityRoot = true;
			}
			
			// At this point, Tree roots are isolated.

			// - Obtain Root Indexes - 
			List <int> lCurrentRootIndex = new List<int> ();
			// Targets with no initialized continuity data lead nowhere, so they are chain ends;
			// despite the list name, the walks below begin at these ends and climb towards the
			// starts.
			for (int i = 0; i < lPostContinuities.Count; i++) {
				if (aEventManager.Events [lPostContinuities [i]].ContinuityData == null || aEventManager.Events [lPostContinuities [i]].ContinuityData.Initialized == false) {
					lCurrentRootIndex.Add (lPostContinuities [i]);
				}
			}

			// - Do For Each Root -
			Dictionary <int, List <int>> lTreeLengths = new Dictionary <int, List<int>>(); 
			// For each end, a queue-based walk climbs through predecessors, counting distance in
			// events; for a chain A to B to C, C starts at 1, B is queued at 2 and A at 3, and A,
			// having no predecessor, records 3 under A.
			for (int i = 0; i < lCurrentRootIndex.Count; i++) {
				
				int lCurrentContinuityLength = 1;
				int lCurrentEventIndex = lCurrentRootIndex [i];

				List <int> lLengthBuffer = new List <int> ();
				List <int> lPendingEventsLengthBuffer = new List <int> ();
				bool lIsRootEvent = false;

				List <int> lPendingEventIndex = new List <int> ();
				List <int> lPendingEventLength = new List <int> ();
				lPendingEventIndex.Add (lCurrentRootIndex [i]);
				lPendingEventLength.Add (1);

				bool lProcessCompleted = false;
				// The loop ends once the queue of predecessors waiting to be visited is empty.
				while (lProcessCompleted == false) {

					// -- First Check: Process Event --
					lIsRootEvent = true; // Assume this is the end of the line.

					// Check the current tree [excluding other roots) for events that mark this event as previous.
					for (int j = 0; j < lAllEventContinuityIndex.Count; j++) {
						if (aEventManager.Events [lAllEventContinuityIndex [j]].ContinuityData != null && aEventManager.Events [lAllEventContinuityIndex [j]].ContinuityData.Initialized) {
							// An event is a predecessor when any of its four outcome indexes
							// equals the current event; it is queued both for the walk and in the
							// pending lists used for the length cascade.
							if (aEventManager.Events [lAllEventContinuityIndex [j]].ContinuityData.Option1Success_ContinuityIndex == lCurrentEventIndex ||
								aEventManager.Events [lAllEventContinuityIndex [j]].ContinuityData.Option1Failure_ContinuityIndex == lCurrentEventIndex ||
								aEventManager.Events [lAllEventContinuityIndex [j]].ContinuityData.Option2Success_ContinuityIndex == lCurrentEventIndex ||
								aEventManager.Events [lAllEventContinuityIndex [j]].ContinuityData.Option2Failure_ContinuityIndex == lCurrentEventIndex) {

								lIsRootEvent = false;

								// Valid future event! Mark it for an inspection! 
								lLengthBuffer.Add (lAllEventContinuityIndex [j]);
								lPendingEventsLengthBuffer.Add (lCurrentContinuityLength + 1);

								lPendingEventIndex.Add (lAllEventContinuityIndex [j]);
								lPendingEventLength.Add (lCurrentContinuityLength + 1);
							}
						}
					}

					// If it is not the ending, add the current length.  
					if (lIsRootEvent == false) {
						lCurrentContinuityLength++;
					} else {
						// No predecessor means a chain start, so the distance is appended to that
						// start's list, one entry for each end reached from it.
						if (lTreeLengths.ContainsKey (lCurrentEventIndex) == false) {
							lTreeLengths.Add (lCurrentEventIndex, new List <int> ());
						}
						lTreeLengths [lCurrentEventIndex].Add (lCurrentContinuityLength);

						// This means that we've reached the end of a line. Let's go back and cascade the length to all involved events.
						for (int j = 0; j < lPendingEventIndex.Count; j++) {
							// Every event queued during this walk except the start itself gets its
							// distance to this end, and the final check writes the start's own
							// value; the end itself is skipped because its data is not
							// initialized, and an event reached by several paths keeps the
							// distance from its last pending entry.
							if (lPendingEventIndex [j] != lCurrentEventIndex) {
								if (aEventManager.Events [lPendingEventIndex [j]].ContinuityData != null && aEventManager.Events [lPendingEventIndex [j]].ContinuityData.Initialized) {
									aEventManager.Events [lPendingEventIndex [j]].ContinuityData.ContinuityEventLengthFromThisNode = lPendingEventLength[j];
								}
							}
						}
					}

					// Next pending event!
					if (lLengthBuffer.Count > 0) {
						// The queue is first-in, first-out, so all predecessors at one distance
						// are visited before those further from the end.
						lCurrentEventIndex = lLengthBuffer [0];
						lLengthBuffer.RemoveAt (0);
						lCurrentContinuityLength = lPendingEventsLengthBuffer [0];
						lPendingEventsLengthBuffer.RemoveAt (0);
					} else {
						lProcessCompleted = true;
					}
				}
			}

			// Final check.
			foreach (KeyValuePair <int, List <int>> KeyValue in lTreeLengths) {
				string lFinalData = string.Empty;

				// Every end reached from a start must be at the same distance: with A to B, A to C
				// and B to D, the walks from D and C record 3 and 2 under A, and the mismatch
				// clears the return value. The first recorded distance becomes the start's length
				// either way.
				int lIdentityLength = KeyValue.Value [0];

				for (int i = 0; i < KeyValue.Value.Count; i++) {
					lFinalData = lFinalData + KeyValue.Value [i] + ", ";
					if (lIdentityLength != KeyValue.Value [i]) {
						Debug.LogWarning ("ERROR! Different length in continuity branches from root event: " + aEventManager.Events [KeyValue.Key].EventName);
						lReturnValue = false;
						break;
					}
				}

				aEventManager.Events [KeyValue.Key].ContinuityData.ContinuityEventLengthFromThisNode = lIdentityLength;
			}
		}
			
		// False means at least one name failed to resolve or one start has unequal branches; the
		// continuity fields written before the failure stay in place.
		return lReturnValue;
	}

	/// <summary>
	/// Builds a new array one shorter and copies every event except the one at aEventIndex, so the
	/// events after it move down one place. Events must be non-empty and aEventIndex must be in
	/// range: an empty array gives a negative length, and an index out of range copies every event
	/// into an array that is too short.
	/// </summary>
	public void DeleteEvent(EventManager aEventManager, int aEventIndex) {
		EventManager.CEventFlow[] sourceEvents = aEventManager.Events;
		aEventManager.Events = new EventManager.CEventFlow[aEventManager.Events.Length - 1];
		int targetEventIndex = 0;
		for (int i = 0; i < sourceEvents.Length; ++i){
			if (i != aEventIndex) {
				aEventManager.Events[targetEventIndex] = sourceEvents[i];
				++targetEventIndex;
			}
		}	
	}

		////////////////////////////////////
		///// Post Processing Special Arrays
		////////////////////////////////////
	
	private void AddNewStandardEventToArrays (EventManager aEventManager, string aLocation, NGameConstants.EPlayerColor aPlayer, int aNewEventIndex) {
		
		// The location must match one of these exact upper-case strings and the player must be one
		// of the four colors; any other value files nothing and reports nothing.
		switch (aLocation) {
		case "CLASS":
			switch (aPlayer) {
			case NGameConstants.EPlayerColor.Blue: AddIntToArray (ref aEventManager.Standard_Class_Blue, aNewEventIndex); break;
			case NGameConstants.EPlayerColor.Green: AddIntToArray (ref aEventManager.Standard_Class_Green, aNewEventIndex); break;
			case NGameConstants.EPlayerColor.Red: AddIntToArray (ref aEventManager.Standard_Class_Red, aNewEventIndex); break;
			case NGameConstants.EPlayerColor.Yellow: AddIntToArray (ref aEventManager.Standard_Class_Yellow, aNewEventIndex); break;
			}
			break;
		case "GYM":
			switch (aPlayer) {
			case NGameConstants.EPlayerColor.Blue: AddIntToArray (ref aEventManager.Standard_Gym_Blue, aNewEventIndex); break;
			case NGameConstants.EPlayerColor.Green: AddIntToArray (ref aEventManager.Standard_Gym_Green, aNewEventIndex); break;
			case NGameConstants.EPlayerColor.Red: AddIntToArray (ref aEventManager.Standard_Gym_Red, aNewEventIndex); break;
			case NGameConstants.EPlayerColor.Yellow: AddIntToArray (ref aEventManager.Standard_Gym_Yellow, aNewEventIndex); break;
			}
			break;
		case "OUTDOORS":
			switch (aPlayer) {
			case NGameConstants.EPlayerColor.Blue: AddIntToArray (ref aEventManager.Standard_Outdoors_Blue, aNewEventIndex); break;
			case NGameConstants.EPlayerColor.Green: AddIntToArray (ref aEventManager.Standard_Outdoors_Green, aNewEventIndex); break;
			case NGameConstants.EPlayerColor.Red: AddIntToArray (ref aEventManager.Standard_Outdoors_Red, aNewEventIndex); break;
			case NGameConstants.EPlayerColor.Yellow: AddIntToArray (ref aEventManager.Standard_Outdoors_Yellow, aNewEventIndex); break;
			}
			break;
		case "AUDITORIUM":
			switch (aPlayer) {
			case NGameConstants.EPlayerColor.Blue: AddIntToArray (ref aEventManager.Standard_Auditorium_Blue, aNewEventIndex); break;
			case NGameConstants.EPlayerColor.Green: AddIntToArray (ref aEventManager.Standard_Auditorium_Green, aNewEventIndex); break;
			case NGameConstants.EPlayerColor.Red: AddIntToArray (ref aEventManager.Standard_Auditorium_Red, aNewEventIndex); break;
			case NGameConstants.EPlayerColor.Yellow: AddIntToArray (ref aEventManager.Standard_Auditorium_Yellow, aNewEventIndex); break;
			}
			break;
		case "BATHROOMS":
			switch (aPlayer) {
			case NGameConstants.EPlayerColor.Blue: AddIntToArray (ref aEventManager.Standard_Bathrooms_Blue, aNewEventIndex); break;
			case NGameConstants.EPlayerColor.Green: AddIntToArray (ref aEventManager.Standard_Bathrooms_Green, aNewEventIndex); break;
			case NGameConstants.EPlayerColor.Red: AddIntToArray (ref aEventManager.Standard_Bathrooms_Red, aNewEventIndex); break;
			case NGameConstants.EPlayerColor.Yellow: AddIntToArray (ref aEventManager.Standard_Bathrooms_Yellow, aNewEventIndex); break;
			}
			break;
		case "LIBRARY_KS":
			switch (aPlayer) {
			case NGameConstants.EPlayerColor.Blue: AddIntToArray (ref aEventManager.Standard_Library_KS_Blue, aNewEventIndex); break;
			case NGameConstants.EPlayerColor.Green: AddIntToArray (ref aEventManager.Standard_Library_KS_Green, aNewEventIndex); break;
			case NGameConstants.EPlayerColor.Red: AddIntToArray (ref aEventManager.Standard_Library_KS_Red, aNewEventIndex); break;
			case NGameConstants.EPlayerColor.Yellow: AddIntToArray (ref aEventManager.Standard_Library_KS_Yellow, aNewEventIndex); break;
			} 
			break;
		case "LIBRARY_POKER":
			switch (aPlayer) {
			case NGameConstants.EPlayerColor.Blue: AddIntToArray (ref aEventManager.Standard_Library_Poker_Blue, aNewEventIndex); break;
			case NGameConstants.EPlayerColor.Green: AddIntToArray (ref aEventManager.Standard_Library_Poker_Green, aNewEventIndex); break;
			case NGameConstants.EPlayerColor.Red: AddIntToArray (ref aEventManager.Standard_Library_Poker_Red, aNewEventIndex); break;
			case NGameConstants.EPlayerColor.Yellow: AddIntToArray (ref aEventManager.Standard_Library_Poker_Yellow, aNewEventIndex); break;
			} 
			break;
		case "LIBRARY_BITCOIN":
			switch (aPlayer) {
			case NGameConstants.EPlayerColor.Blue: AddIntToArray (ref aEventManager.Standard_Library_Bitcoin_Blue, aNewEventIndex); break;
			case NGameConstants.EPlayerColor.Green: AddIntToArray (ref aEventManager.Standard_Library_Bitcoin_Green, aNewEventIndex); break;
			case NGameConstants.EPlayerColor.Red: AddIntToArray (ref aEventManager.Standard_Library_Bitcoin_Red, aNewEventIndex); break;
			case NGameConstants.EPlayerColor.Yellow: AddIntToArray (ref aEventManager.Standard_Library_Bitcoin_Yellow, aNewEventIndex); break;
			} 
			break;
		case "LIBRARY_SCAM":
			switch (aPlayer) {
			case NGameConstants.EPlayerColor.Blue: AddIntToArray (ref aEventManager.Standard_Library_Scam_Blue, aNewEventIndex); break;
			case NGameConstants.EPlayerColor.Green: AddIntToArray (ref aEventManager.Standard_Library_Scam_Green, aNewEventIndex); break;
			case NGameConstants.EPlayerColor.Red: AddIntToArray (ref aEventManager.Standard_Library_Scam_Red, aNewEventIndex); break;
			case NGameConstants.EPlayerColor.Yellow: AddIntToArray (ref aEventManager.Standard_Library_Scam_Yellow, aNewEventIndex); break;
			} 
			break;
		}
	}

	/// <summary>
	/// Grows the array by one and writes the new value last, so the referenced field ends up
	/// holding a new array; the field must not be null, and duplicates are not checked, for example
	/// [3, 7] plus 7 becomes [3, 7, 7].
	/// </summary>
	private void AddIntToArray (ref int[] aArrayToModify, int aIntToAdd) {
		// The clone keeps the old contents, because the next line replaces what aArrayToModify
		// refers to.
		int[] lAux = (int[])aArrayToModify.Clone();

		aArrayToModify = new int[aArrayToModify.Length + 1];
		for (int i = 0; i < lAux.Length; i++) {
			aArrayToModify [i] = lAux [i];
		}
		aArrayToModify [(aArrayToModify.Length - 1)] = aIntToAdd;
	}
}
