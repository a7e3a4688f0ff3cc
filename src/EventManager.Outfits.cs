/*
 * Prepares the art of story events before they play: NPC illustrations are swapped to a chosen
 * outfit, and scene backgrounds and foregrounds are filled in from the player's school location.
 * ChangeOutfitsForEvent_NPC and ChangeOutfitsForEvent_All walk every scene of one event. They pass
 * each of its 28 NPC illustration slots by reference to CheckChangeSpriteOutfit, which reads the
 * NPC and outfit code from the sprite name and stores an alternate sprite from
 * AlternateOutfitsLoader when one exists. These edits write into Events and are skipped when the
 * current or active event is a standard one. Three reset helpers apply one change to each of the
 * 28 on-screen NPC sprite holders.
 */
using UnityEngine;
using NGameConstants;

public partial class EventManager : MonoBehaviour
{
        /// <summary>
        /// Swaps only those illustrations whose parsed NPC name equals aNPC, in every scene of
        /// Events[aEventIndex], to outfit number aOutfit. The parsed name is upper-cased, so aNPC
        /// must be upper case to match anything. A null aNPC matches nothing, while an empty aNPC
        /// acts like ChangeOutfitsForEvent_All because CheckChangeSpriteOutfit reads the empty
        /// string as no filter.
        /// </summary>
        private void ChangeOutfitsForEvent_NPC (string aNPC, int aOutfit, int aEventIndex)
        {
                // The guard asks IsCurrentEvent_StandardEvent and is not given aEventIndex, so the
                // outcome depends on which event is current at call time.
                if (this.IsCurrentEvent_StandardEvent ()) {
                        return;
                }
			
                // An empty EventScenes array changes nothing; an aEventIndex outside Events throws
                // IndexOutOfRangeException here, before any scene is touched.
                for (int i = 0; i < this.Events[aEventIndex].EventScenes.Length; i++) {
                        // Each slot is passed by ref so CheckChangeSpriteOutfit can store the
                        // replacement straight back into the scene's field. The scene's
                        // ForcedOutfitForCharacters list goes along so listed characters keep
                        // their outfit. Null slots are skipped inside the check, so a scene need
                        // not fill every layout.
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Solo_1,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
					
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Duo_1,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Duo_2,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);

                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Trio_1,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Trio_2,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Trio_3,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);

                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Quartet_1,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Quartet_2,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Quartet_3,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Quartet_4,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
						
                        // The team layouts follow the same pattern. Together with the solo, duo,
                        // trio and quartet slots they make 28 slots, one for each UISprite_NPC
                        // holder.
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team1to2_T1_1,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team1to2_T2_1,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team1to2_T2_2,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team2to1_T1_1,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team2to1_T1_2,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team2to1_T2_1,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team2to2_T1_1,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team2to2_T1_2,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team2to2_T2_1,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team2to2_T2_2,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team1to3_T1_1,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team1to3_T2_1,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team1to3_T2_2,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team1to3_T2_3,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team3to1_T1_1,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team3to1_T1_2,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team3to1_T1_3,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team3to1_T2_1,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters, aNPC);
                }
        }
	
        /// <summary>
        /// Same walk as ChangeOutfitsForEvent_NPC but with no NPC filter. Every lovable, non-forced
        /// NPC illustration in every scene of the event that does not already carry the outfit code
        /// is swapped to aOutfit, provided the alternate sprite exists.
        /// </summary>
        private void ChangeOutfitsForEvent_All (int aOutfit, int aEventIndex)
        {
                // Like the other walker, this checks the current event, not the one at
                // aEventIndex.
                if (this.IsCurrentEvent_StandardEvent ()) {
                        return;
                }
			
                // An out-of-range aEventIndex throws here; an empty scene array changes nothing.
                for (int i = 0; i < this.Events[aEventIndex].EventScenes.Length; i++) {
                        // Leaving out the last argument keeps aNpcToMatch at its default empty
                        // string, which CheckChangeSpriteOutfit treats as match any NPC.
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Solo_1,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters);
					
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Duo_1,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Duo_2,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Trio_1,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Trio_2,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Trio_3,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Quartet_1,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Quartet_2,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Quartet_3,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Quartet_4,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team1to2_T1_1,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team1to2_T2_1,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team1to2_T2_2,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team2to1_T1_1,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team2to1_T1_2,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team2to1_T2_1,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team2to2_T1_1,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team2to2_T1_2,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team2to2_T2_1,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team2to2_T2_2,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team1to3_T1_1,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team1to3_T2_1,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team1to3_T2_2,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team1to3_T2_3,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team3to1_T1_1,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team3to1_T1_2,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team3to1_T1_3,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters);
						
                        this.CheckChangeSpriteOutfit (ref this.Events[aEventIndex].EventScenes[i].Illustration_NPC_Team3to1_T2_1,
                                                      aOutfit, this.Events[aEventIndex].EventScenes[i].ForcedOutfitForCharacters);
                }
        }

        /// <summary>
        /// Replaces aSpriteToCheck with the sprite for the same NPC in outfit aOutfit, or leaves it
        /// untouched. In order, it returns early when the sprite is null, already holds the outfit
        /// code, belongs to a forced character, belongs to an NPC missing from
        /// GameConstants.LovableNpcs, or belongs to an NPC other than aNpcToMatch. It also keeps
        /// the sprite when no alternate with the built name is loaded.
        /// </summary>
        private void CheckChangeSpriteOutfit (ref Sprite aSpriteToCheck, int aOutfit, string[] aForcedOutfits, string aNpcToMatch = "")
        {
                // The outfit code is aOutfit in at least two digits, so 3 gives "03" and 12 gives
                // "12". Contains searches the whole name, so that code appearing anywhere, not
                // only in the outfit part, counts as already dressed.
                if (aSpriteToCheck != null && !aSpriteToCheck.name.Contains (aOutfit.ToString ("00"))) {
                        // Example: a sprite named "X_abc_01" yields the NPC "ABC".
                        string aNpc = this.GetNpcFromSpriteName (aSpriteToCheck.name);
				
                        // Forced entries are compared by exact equality with the upper-cased NPC
                        // name, so they must be upper case to protect a character; a null list
                        // protects nobody.
                        if (aForcedOutfits != null) {
                                for (int j = 0; j < aForcedOutfits.Length; j++) {
                                        if (aNpc == aForcedOutfits[j]) {
                                                return;
                                        }
                                }
                        }
				
                        // Linear scan of GameConstants.LovableNpcs, again compared against the
                        // upper-case name.
                        bool lIsLovable = false;
                        for (int i = 0; i < GameConstants.LovableNpcs.Length; i++) {
                                if (GameConstants.LovableNpcs[i] == aNpc) {
                                        lIsLovable = true;
                                        break;
                                }
                        }

                        // NPCs missing from the lovable list never change outfit here, even when
                        // they are not forced.
                        if (!lIsLovable) {
                                return;
                        }

                        // The empty string means no filter. Any other value, null included, must
                        // equal the parsed upper-case NPC name or the sprite is kept.
                        if (aNpcToMatch != string.Empty) {
                                if (aNpcToMatch != aNpc) {
                                        return;
                                }
                        }

                        // Takes the two characters right after the first "_0", which is the
                        // current outfit code when sprite names write it as "_0X". Trace for
                        // "X_abc_01": IndexOf("_0") is 5, so Substring(6, 2) is "01". With no "_0"
                        // in the name, IndexOf gives -1 and the first two characters of the name
                        // are taken.
                        string lOutfitInSprite = aSpriteToCheck.name.Substring (aSpriteToCheck.name.IndexOf ("_0") + 1, 2);

                        // Replace changes every occurrence of the old code, not just the outfit
                        // part. Continuing the trace with aOutfit 2, "X_abc_01" becomes
                        // "X_abc_02".
                        string lSpriteName = aSpriteToCheck.name.Replace (lOutfitInSprite, aOutfit.ToString ("00"));

                        // The built name is looked up in the loader's name-to-index dictionary.
                        // When it is absent the slot keeps its current sprite, so an outfit
                        // without art falls back to the present look.
                        // AlternateOutfitsLoader.Instance must be set by the time a swap gets this
                        // far.
                        if (AlternateOutfitsLoader.Instance.AlternateOutfitsDictionary.ContainsKey (lSpriteName)) {
                                // The stored index points into AlternateOutfitsSprites, so the
                                // dictionary and that array must stay in step.
                                int lIndex = AlternateOutfitsLoader.Instance.AlternateOutfitsDictionary[lSpriteName];
                                // Writing through the ref parameter updates the scene field the
                                // caller passed, so the swap persists in Events.
                                aSpriteToCheck = AlternateOutfitsLoader.Instance.AlternateOutfitsSprites[lIndex];
                        }
                }
        }

        /// <summary>
        /// Returns the upper-cased text between the first and second underscore of a sprite name,
        /// for example "ABC" from "X_abc_01".
        /// </summary>
        private string GetNpcFromSpriteName (string aSpriteName)
        {
                string lResult = aSpriteName.Substring (aSpriteName.IndexOf ("_") + 1);
                // With fewer than two underscores, IndexOf returns -1 here and Substring(0, -1)
                // throws ArgumentOutOfRangeException, so every non-null sprite reaching the outfit
                // check needs at least two underscores in its name.
                lResult = lResult.Substring (0, lResult.IndexOf ("_"));
                // Upper-casing is why every comparison in CheckChangeSpriteOutfit expects
                // upper-case NPC identifiers.
                lResult = lResult.ToUpper ();
			
                return lResult;
        }

        /// <summary>
        /// Chooses background and foreground sprites for the active event,
        /// Events[mEventIndexActive], from the current player's school location. It writes them
        /// into each scene that does not have HasForcedLocation set.
        /// </summary>
        private void SetCurrentLocationForCurrentEvent ()
        {
                // Without a GameManager there is no location and no sprite source, so the scenes
                // keep their current art.
                if (GameManager.Instance == null) {
                        return;
                }

                // Standard events keep their own backgrounds and foregrounds.
                if (this.Events[this.mEventIndexActive].EventType == EEventType.Standard) {
                        return;
                }
			
                if (this.Events[this.mEventIndexActive].EventType == EEventType.Standard) {
                        return;
                }
			
                // Both stay null when the location matches none of the six cases below, or when
                // the matching GameManager sprite field is itself unassigned.
                Sprite lLocation = null;
                Sprite lLocation_FG = null;
		
                // BACK GROUND
                switch (GameManager.Instance.GetPlayerCurrentLocation (GameManager.Instance.CurrentPlayerColor)) {
                case ESchoolLocation.Bathrooms:
                        lLocation = GameManager.Instance.Event_BG_Bathrooms;
                        lLocation_FG = GameManager.Instance.Event_FG_Bathrooms;
                        break;
				
                case ESchoolLocation.Class:
                        lLocation = GameManager.Instance.Event_BG_Class;
                        lLocation_FG = GameManager.Instance.Event_FG_Class;
                        break;
				
                case ESchoolLocation.Gym:
                        lLocation = GameManager.Instance.Event_BG_Gym;
                        lLocation_FG = GameManager.Instance.Event_FG_Gym;
                        break;
				
                case ESchoolLocation.Auditorium:
                        lLocation = GameManager.Instance.Event_BG_Auditorium;
                        lLocation_FG = GameManager.Instance.Event_FG_Auditorium;
                        break;
				
                case ESchoolLocation.Outdoors:
                        lLocation = GameManager.Instance.Event_BG_Outdoors;
                        lLocation_FG = GameManager.Instance.Event_FG_Outdoors;
                        break;
				
                case ESchoolLocation.Library:
                        lLocation = GameManager.Instance.Event_BG_Library;
                        lLocation_FG = GameManager.Instance.Event_FG_Library;
                        break;
                }
			
                // Fallback when no case gave a background: a non-null, non-empty cafeteria
                // location selects the cafeteria background. No cafeteria foreground is chosen, so
                // lLocation_FG stays null and foregrounds are left as they are.
                if (lLocation == null) {
                        string lCafeteriaLocation = GameManager.Instance.GetPlayerCurrentCafeteriaLocation (GameManager.Instance.CurrentPlayerColor);
                        if (lCafeteriaLocation != null && lCafeteriaLocation != string.Empty) {
                                lLocation = GameManager.Instance.Event_BG_Cafeteria;
                        }
                }

                // With a background found, it overwrites the background of every non-forced scene.
                // Without one, only scenes whose background is null get the generic one, so any
                // background already set survives.
                for (int j = 0; j < this.Events[this.mEventIndexActive].EventScenes.Length; j++) {
                        // HasForcedLocation shields a scene from both the background and the
                        // foreground changes.
                        if (!this.Events[this.mEventIndexActive].EventScenes[j].HasForcedLocation) {
                                if (lLocation != null) {
                                        this.Events[this.mEventIndexActive].EventScenes[j].Illustration_BG = lLocation;
                                } else {
                                        if (this.Events[this.mEventIndexActive].EventScenes[j].Illustration_BG == null) {
                                                this.Events[this.mEventIndexActive].EventScenes[j].Illustration_BG = GameManager.Instance.Event_BG_Generic;
                                        }
                                }
                        }
                }
		
                // FOREGROUND
                if (lLocation_FG != null) {
                        // Foregrounds change only when a location foreground was found; otherwise
                        // each scene keeps its current Illustration_FG, including one written by
                        // an earlier call.
                        for (int i = 0; i < this.Events[this.mEventIndexActive].EventScenes.Length; i++) {
                                if (!this.Events[this.mEventIndexActive].EventScenes[i].HasForcedLocation) {
                                        this.Events[this.mEventIndexActive].EventScenes[i].Illustration_FG = lLocation_FG;
                                }
                        }
                }
        }
	
        /// <summary>
        /// Sets tweenFlag to true on each of the 28 NPC sprite holders, one for every illustration
        /// slot a scene can use.
        /// </summary>
        private void ResetAllTweenFlags ()
        {
                this.UISprite_NPC_Solo_1.tweenFlag = true;
			
                this.UISprite_NPC_Duo_1.tweenFlag = true;
                this.UISprite_NPC_Duo_2.tweenFlag = true;
		
                this.UISprite_NPC_Trio_1.tweenFlag = true;
                this.UISprite_NPC_Trio_2.tweenFlag = true;
                this.UISprite_NPC_Trio_3.tweenFlag = true;
		
                this.UISprite_NPC_Quartet_1.tweenFlag = true;
                this.UISprite_NPC_Quartet_2.tweenFlag = true;
                this.UISprite_NPC_Quartet_3.tweenFlag = true;
                this.UISprite_NPC_Quartet_4.tweenFlag = true;
		
                this.UISprite_NPC_Team1to2_T1_1.tweenFlag = true;
                this.UISprite_NPC_Team1to2_T2_1.tweenFlag = true;
                this.UISprite_NPC_Team1to2_T2_2.tweenFlag = true;
		
                this.UISprite_NPC_Team2to1_T1_1.tweenFlag = true;
                this.UISprite_NPC_Team2to1_T1_2.tweenFlag = true;
                this.UISprite_NPC_Team2to1_T2_1.tweenFlag = true;
		
                this.UISprite_NPC_Team2to2_T1_1.tweenFlag = true;
                this.UISprite_NPC_Team2to2_T1_2.tweenFlag = true;
                this.UISprite_NPC_Team2to2_T2_1.tweenFlag = true;
                this.UISprite_NPC_Team2to2_T2_2.tweenFlag = true;
		
                this.UISprite_NPC_Team1to3_T1_1.tweenFlag = true;
                this.UISprite_NPC_Team1to3_T2_1.tweenFlag = true;
                this.UISprite_NPC_Team1to3_T2_2.tweenFlag = true;
                this.UISprite_NPC_Team1to3_T2_3.tweenFlag = true;
		
                this.UISprite_NPC_Team3to1_T1_1.tweenFlag = true;
                this.UISprite_NPC_Team3to1_T1_2.tweenFlag = true;
                this.UISprite_NPC_Team3to1_T1_3.tweenFlag = true;
                this.UISprite_NPC_Team3to1_T2_1.tweenFlag = true;
        }
	
        /// <summary>
        /// Calls Sample with 1 and true on the tweenW of each of the same 28 holders that
        /// ResetAllTweenFlags covers.
        /// </summary>
        private void ResetAllTweenW ()
        {
                this.UISprite_NPC_Solo_1.tweenW.Sample (1, true);
			
                this.UISprite_NPC_Duo_1.tweenW.Sample (1, true);
                this.UISprite_NPC_Duo_2.tweenW.Sample (1, true);
		
                this.UISprite_NPC_Trio_1.tweenW.Sample (1, true);
                this.UISprite_NPC_Trio_2.tweenW.Sample (1, true);
                this.UISprite_NPC_Trio_3.tweenW.Sample (1, true);
		
                this.UISprite_NPC_Quartet_1.tweenW.Sample (1, true);
                this.UISprite_NPC_Quartet_2.tweenW.Sample (1, true);
                this.UISprite_NPC_Quartet_3.tweenW.Sample (1, true);
                this.UISprite_NPC_Quartet_4.tweenW.Sample (1, true);
		
                this.UISprite_NPC_Team1to2_T1_1.tweenW.Sample (1, true);
                this.UISprite_NPC_Team1to2_T2_1.tweenW.Sample (1, true);
                this.UISprite_NPC_Team1to2_T2_2.tweenW.Sample (1, true);
		
                this.UISprite_NPC_Team2to1_T1_1.tweenW.Sample (1, true);
                this.UISprite_NPC_Team2to1_T1_2.tweenW.Sample (1, true);
                this.UISprite_NPC_Team2to1_T2_1.tweenW.Sample (1, true);
		
                this.UISprite_NPC_Team2to2_T1_1.tweenW.Sample (1, true);
                this.UISprite_NPC_Team2to2_T1_2.tweenW.Sample (1, true);
                this.UISprite_NPC_Team2to2_T2_1.tweenW.Sample (1, true);
                this.UISprite_NPC_Team2to2_T2_2.tweenW.Sample (1, true);
		
                this.UISprite_NPC_Team1to3_T1_1.tweenW.Sample (1, true);
                this.UISprite_NPC_Team1to3_T2_1.tweenW.Sample (1, true);
                this.UISprite_NPC_Team1to3_T2_2.tweenW.Sample (1, true);
                this.UISprite_NPC_Team1to3_T2_3.tweenW.Sample (1, true);
		
                this.UISprite_NPC_Team3to1_T1_1.tweenW.Sample (1, true);
                this.UISprite_NPC_Team3to1_T1_2.tweenW.Sample (1, true);
                this.UISprite_NPC_Team3to1_T1_3.tweenW.Sample (1, true);
                this.UISprite_NPC_Team3to1_T2_1.tweenW.Sample (1, true);
        }
	
        /// <summary>
        /// Same pass as ResetAllTweenW, applied to each holder's tweenC instead.
        /// </summary>
        private void ResetAllTweenC ()
        {
                this.UISprite_NPC_Solo_1.tweenC.Sample (1, true);
			
                this.UISprite_NPC_Duo_1.tweenC.Sample (1, true);
                this.UISprite_NPC_Duo_2.tweenC.Sample (1, true);
		
                this.UISprite_NPC_Trio_1.tweenC.Sample (1, true);
                this.UISprite_NPC_Trio_2.tweenC.Sample (1, true);
                this.UISprite_NPC_Trio_3.tweenC.Sample (1, true);
		
                this.UISprite_NPC_Quartet_1.tweenC.Sample (1, true);
                this.UISprite_NPC_Quartet_2.tweenC.Sample (1, true);
                this.UISprite_NPC_Quartet_3.tweenC.Sample (1, true);
                this.UISprite_NPC_Quartet_4.tweenC.Sample (1, true);
		
                this.UISprite_NPC_Team1to2_T1_1.tweenC.Sample (1, true);
                this.UISprite_NPC_Team1to2_T2_1.tweenC.Sample (1, true);
                this.UISprite_NPC_Team1to2_T2_2.tweenC.Sample (1, true);
		
                this.UISprite_NPC_Team2to1_T1_1.tweenC.Sample (1, true);
                this.UISprite_NPC_Team2to1_T1_2.tweenC.Sample (1, true);
                this.UISprite_NPC_Team2to1_T2_1.tweenC.Sample (1, true);
		
                this.UISprite_NPC_Team2to2_T1_1.tweenC.Sample (1, true);
                this.UISprite_NPC_Team2to2_T1_2.tweenC.Sample (1, true);
                this.UISprite_NPC_Team2to2_T2_1.tweenC.Sample (1, true);
                this.UISprite_NPC_Team2to2_T2_2.tweenC.Sample (1, true);
		
                this.UISprite_NPC_Team1to3_T1_1.tweenC.Sample (1, true);
                this.UISprite_NPC_Team1to3_T2_1.tweenC.Sample (1, true);
                this.UISprite_NPC_Team1to3_T2_2.tweenC.Sample (1, true);
                this.UISprite_NPC_Team1to3_T2_3.tweenC.Sample (1, true);
		
                this.UISprite_NPC_Team3to1_T1_1.tweenC.Sample (1, true);
                this.UISprite_NPC_Team3to1_T1_2.tweenC.Sample (1, true);
                this.UISprite_NPC_Team3to1_T1_3.tweenC.Sample (1, true);
                this.UISprite_NPC_Team3to1_T2_1.tweenC.Sample (1, true);
        }
}
