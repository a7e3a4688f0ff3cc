/*
 * Rewrites pronoun tokens in scene text, gathers the speakers and love interests of an event, and
 * manages the NPC portrait slots of the current scene. SetAllNPCSpritesToCurrentScene fills every
 * slot through SetSpeakerUiSprite, which records speakers and the slots that may need a layout
 * transition. If the speaker list changed, matching transition copies slide to their new slots,
 * and CoTransitionWait slides the unmatched ones out before EndLayoutTransition reveals the real
 * slots. While that runs, mTransitionSpritesCorrespondency lets CheckFocusNPCSprite animate the
 * visible copy instead of the hidden slot. Colour helpers wrap labels in the current player's NGUI
 * colour tag and pick the matching option box.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NGameConstants;
using UnityEngine;

public partial class EventManager : MonoBehaviour {

    /// <summary>
    /// Replaces one pronoun token in aText with a word that matches the player's pronoun, and
    /// capitalises it when it opens a sentence. The token is taken to span aPatternLength + 2
    /// characters starting at aPatternStart, and aPatternStart must be a valid index into aText.
    /// </summary>
    private void ChangePronounRelatedStuff( ref string aText, EPlayerColor aPlayerColor, string aPronounType, int aPatternStart, int aPatternLength ) {
        string newWord = string.Empty;
        bool toUppercase = false;
        bool endReached = false;

        // Walks back from the token's own first character to decide capitalisation. '.', '!' or
        // '?' ends the walk as a sentence end, a letter or digit ends it as mid-sentence, and
        // anything else is skipped. Index 0 is never examined. Example: with "Done. " before a
        // token at index 6, index 5 is a space and index 4 is '.', so the word is capitalised.
        int i = aPatternStart;
        for( ; i > 0; i-- ) {
            if( aText[i] == '.' || aText[i] == '!' || aText[i] == '?' ) {
                endReached = true;
                break;
            } else if( Char.IsLetterOrDigit( aText[i] ) ) {
                break;
            }
        }

        // Running out of characters means the token opens the text, which also counts as a
        // sentence start; an aPatternStart of 0 lands here directly.
        if( endReached == false && i <= 0 ) {
            endReached = true;
        }

        // An unrecognised aPronounType matches no case and leaves newWord empty, so the token is
        // simply deleted from the text.
        switch( aPronounType ) {
            case "HESHE":
                // HESHE uses the stored pronoun itself, lower-cased, and capitalises it again only
                // at a sentence start.
                newWord = GameManager.Instance.GetPlayerPronounByColor( aPlayerColor ).ToLower();
                if( endReached ) {
                    // Upper-cases only the first letter; the rest keeps the casing chosen above.
                    newWord = newWord.Substring( 0, 1 ).ToUpper() + newWord.Substring( 1 );
                }
                break;
            case "HIMHER":
                // The other cases upper-case the pronoun only to compare it. A pronoun other than
                // HE, SHE or THEY matches none of the branches and passes through in upper case.
                newWord = GameManager.Instance.GetPlayerPronounByColor( aPlayerColor ).ToUpper();
                if( newWord == "HE" ) {
                    newWord = "him";
                } else if( newWord == "SHE" ) {
                    newWord = "her";
                } else if( newWord == "THEY" ) {
                    newWord = "them";
                }
                if( endReached ) {
                    newWord = newWord.Substring( 0, 1 ).ToUpper() + newWord.Substring( 1 );
                }
                break;
            case "HISHER":
                newWord = GameManager.Instance.GetPlayerPronounByColor( aPlayerColor ).ToUpper();
                if( newWord == "HE" ) {
                    newWord = "his";
                } else if( newWord == "SHE" ) {
                    newWord = "her";
                } else if( newWord == "THEY" ) {
                    newWord = "their";
                }
                if( endReached ) {
                    newWord = newWord.Substring( 0, 1 ).ToUpper() + newWord.Substring( 1 );
                }
                break;
            case "HIMSELFHERSELF":
                newWord = GameManager.Instance.GetPlayerPronounByColor( aPlayerColor ).ToUpper();
                if( newWord == "HE" ) {
                    newWord = "himself";
                } else if( newWord == "SHE" ) {
                    newWord = "herself";
                } else if( newWord == "THEY" ) {
                    newWord = "themselves";
                }
                if( endReached ) {
                    newWord = newWord.Substring( 0, 1 ).ToUpper() + newWord.Substring( 1 );
                }
                break;
            case "BROTHERSISTER":
                newWord = GameManager.Instance.GetPlayerPronounByColor( aPlayerColor ).ToUpper();
                if( newWord == "HE" ) {
                    newWord = "brother";
                } else if( newWord == "SHE" ) {
                    newWord = "sister";
                } else if( newWord == "THEY" ) {
                    newWord = "sibling";
                }
                if( endReached ) {
                    newWord = newWord.Substring( 0, 1 ).ToUpper() + newWord.Substring( 1 );
                }
                break;
            case "MANWOMAN":
                newWord = GameManager.Instance.GetPlayerPronounByColor( aPlayerColor ).ToUpper();
                if( newWord == "HE" ) {
                    newWord = "man";
                } else if( newWord == "SHE" ) {
                    newWord = "woman";
                } else if( newWord == "THEY" ) {
                    newWord = "person";
                }
                if( endReached ) {
                    newWord = newWord.Substring( 0, 1 ).ToUpper() + newWord.Substring( 1 );
                }
                break;
            case "KINGQUEEN":
                newWord = GameManager.Instance.GetPlayerPronounByColor( aPlayerColor ).ToUpper();
                if( newWord == "HE" ) {
                    newWord = "king";
                } else if( newWord == "SHE" ) {
                    newWord = "queen";
                } else if( newWord == "THEY" ) {
                    newWord = "monarch";
                }
                if( endReached ) {
                    newWord = newWord.Substring( 0, 1 ).ToUpper() + newWord.Substring( 1 );
                }
                break;
            case "PRINCEPRINCESS":
                newWord = GameManager.Instance.GetPlayerPronounByColor( aPlayerColor ).ToUpper();
                if( newWord == "HE" ) {
                    newWord = "prince";
                } else if( newWord == "SHE" ) {
                    newWord = "princess";
                } else if( newWord == "THEY" ) {
                    newWord = "royalty";
                }
                if( endReached ) {
                    newWord = newWord.Substring( 0, 1 ).ToUpper() + newWord.Substring( 1 );
                }
                break;
            case "KNIGHTKNIGHTESS":
                newWord = GameManager.Instance.GetPlayerPronounByColor( aPlayerColor ).ToUpper();
                if( newWord == "HE" ) {
                    newWord = "knight";
                } else if( newWord == "SHE" ) {
                    newWord = "knightess";
                } else if( newWord == "THEY" ) {
                    // THEY maps to the same word as HE in this case.
                    newWord = "knight";
                }
                if( endReached ) {
                    newWord = newWord.Substring( 0, 1 ).ToUpper() + newWord.Substring( 1 );
                }
                break;
            case "MRMRS":
                newWord = GameManager.Instance.GetPlayerPronounByColor( aPlayerColor ).ToUpper();
                if( newWord == "HE" ) {
                    // These titles are already capitalised, so the sentence-start step below
                    // leaves them as they are.
                    newWord = "Mr.";
                } else if( newWord == "SHE" ) {
                    newWord = "Mrs.";
                } else if( newWord == "THEY" ) {
                    newWord = "Mx.";
                }
                if( endReached ) {
                    newWord = newWord.Substring( 0, 1 ).ToUpper() + newWord.Substring( 1 );
                }
                break;
        }

        // Cuts aPatternLength + 2 characters starting at aPatternStart and splices newWord in.
        // Example: aPatternStart 6 and aPatternLength 5 remove indices 6 to 12, and the text
        // resumes at index 13.
        aText = aText.Substring( 0, aPatternStart ) + newWord + aText.Substring( aPatternStart + aPatternLength + 2 );
    }


    /// <summary>
    /// Exact, case-sensitive lookup in GameConstants.NpcSpeakers. NARRATOR is reported as not an
    /// NPC even if that list contains it.
    /// </summary>
    private bool IsSpeakerNPC( string aSpeaker ) {
        if( aSpeaker == "NARRATOR" ) {
            return false;
        }

        for( int i = 0; i < GameConstants.NpcSpeakers.Length; i++ ) {
            if( aSpeaker == GameConstants.NpcSpeakers[i] ) {
                return true;
            }
        }

        return false;
    }


    /// <summary>
    /// Collects the distinct non-empty WhoSpeaksNPC values of an event's scenes in order of first
    /// appearance, and can leave out NARRATOR. Example: scenes A, NARRATOR, A, B give [A, NARRATOR,
    /// B], or [A, B] when aExcludeNarrator is set.
    /// </summary>
    public List<string> GetAllSpeakersForEvent( int aEventIndex, bool aExcludeNarrator = false ) {
        List<string> speakers = new List<string>();

        for( int i = 0; i < Events[aEventIndex].EventScenes.Length; i++ ) {
            string speaker = Events[aEventIndex].EventScenes[i].WhoSpeaksNPC;

            if( speaker != string.Empty && !speakers.Contains( speaker ) ) {
                if( !aExcludeNarrator || speaker != "NARRATOR" ) {
                    speakers.Add( speaker );
                }
            }
        }

        return speakers;
    }


    /// <summary>
    /// Returns the GameConstants.MinorNpcs entries that appear in none of the given speaker lists,
    /// or null when none remain, so callers must handle null. Example: MinorNpcs {A, B, C} and
    /// speakers [[A], [C, D]] leave {B}.
    /// </summary>
    private List<string> GetRemainingMinorNpcs( List<List<string>> aSpeakers ) {
        // Works on a copy, so the shared constant list is never modified.
        List<string> remainingMinorNpcs = new List<string>( GameConstants.MinorNpcs );

        for( int i = 0; i < aSpeakers.Count; i++ ) {
            for( int j = 0; j < aSpeakers[i].Count; j++ ) {
                for( int k = 0; k < remainingMinorNpcs.Count; k++ ) {
                    if( remainingMinorNpcs[k] == aSpeakers[i][j] ) {
                        // Each speaker occurrence removes at most the first matching entry. The
                        // break also keeps k valid after RemoveAt shifts the list.
                        remainingMinorNpcs.RemoveAt( k );
                        break;
                    }
                }
            }
        }

        // COVEN is also dropped when it is among mBannedTags, even if no speaker used it.
        if( remainingMinorNpcs.Contains( "COVEN" ) && mBannedTags.Contains( "COVEN" ) ) {
            remainingMinorNpcs.Remove( "COVEN" );
        }

        if( remainingMinorNpcs.Count == 0 ) {
            GeneralManager.Instance.LogToFileOrConsole( "ERROR! No remaining minor npcs", false, true );
            return null;
        }

        return remainingMinorNpcs;
    }


    public bool IsCurrentEvent_NPCEvent() {
        return ( mEventIndexActive > LastStandardEvent ); // NPC events come after standard events
    }


    /// <summary>
    /// Event index 0 is neither standard nor NPC. With LastStandardEvent 10, index 0 gives false to
    /// both checks, 5 is standard and 11 is an NPC event.
    /// </summary>
    public bool IsCurrentEvent_StandardEvent() {
        return ( mEventIndexActive <= LastStandardEvent && mEventIndexActive != 0 );
    }


    /// <summary>
    /// Merges the love lists of both options' success and failure outcomes into one distinct list.
    /// The order is Option1 success, Option1 failure, Option2 success, Option2 failure, and null
    /// arrays are skipped.
    /// </summary>
    public List<string> GetAllLoversForEvent( int aEventIndex ) {
        List<string> loversSpeakers = new List<string>();

        if( Events[aEventIndex].Option1Success_Loves != null ) {
            for( int i = 0; i < Events[aEventIndex].Option1Success_Loves.Length; i++ ) {
                if( !loversSpeakers.Contains( Events[aEventIndex].Option1Success_Loves[i] ) ) {
                    loversSpeakers.Add( Events[aEventIndex].Option1Success_Loves[i] );
                }
            }
        }

        if( Events[aEventIndex].Option1Failure_Loves != null ) {
            for( int i = 0; i < Events[aEventIndex].Option1Failure_Loves.Length; i++ ) {
                if( !loversSpeakers.Contains( Events[aEventIndex].Option1Failure_Loves[i] ) ) {
                    loversSpeakers.Add( Events[aEventIndex].Option1Failure_Loves[i] );
                }
            }
        }

        if( Events[aEventIndex].Option2Success_Loves != null ) {
            for( int i = 0; i < Events[aEventIndex].Option2Success_Loves.Length; i++ ) {
                if( !loversSpeakers.Contains( Events[aEventIndex].Option2Success_Loves[i] ) ) {
                    loversSpeakers.Add( Events[aEventIndex].Option2Success_Loves[i] );
                }
            }
        }

        if( Events[aEventIndex].Option2Failure_Loves != null ) {
            for( int i = 0; i < Events[aEventIndex].Option2Failure_Loves.Length; i++ ) {
                if( !loversSpeakers.Contains( Events[aEventIndex].Option2Failure_Loves[i] ) ) {
                    loversSpeakers.Add( Events[aEventIndex].Option2Failure_Loves[i] );
                }
            }
        }

        return loversSpeakers;
    }


    /// <summary>
    /// Wraps the label text in the current player's colour tag and a closing "[-] ". The trailing
    /// space marks text wrapped here, and RemoveColorTagFromLabel relies on it.
    /// </summary>
    private void AddColorTagToLabel( UILabel aLabel ) {
        if( GameManager.Instance == null ) {
            GeneralManager.Instance.LogToFileOrConsole( "ERROR. AddColorTagToLabel Function not supported if no GameManager", true, false );
            return;
        }

        // Empty text is left alone. Text that already starts with '[' counts as tagged, so
        // repeated calls do not wrap it twice.
        if( aLabel.text.Length > 0 && aLabel.text[0] != '[' ) {
            aLabel.text = GameConstants.GetColorTagForPlayer( GameManager.Instance.CurrentPlayerColor ) + aLabel.text + "[-] ";
        }
    }

    /// <summary>
    /// Undoes AddColorTagToLabel only when the text starts with '[' and its last "[-]" is followed
    /// by a space.
    /// </summary>
    private void RemoveColorTagFromLabel( UILabel aLabel ) {
        if( aLabel.text.Length > 0 && aLabel.text[0] == '[' ) {
            int firstToken = aLabel.text.LastIndexOf( "[-]" );
            if( firstToken != -1 && aLabel.text.Length > firstToken + 3 && aLabel.text[firstToken + 3] == ' ') {
                // Drops everything up to the first ']', then everything from the last "[-]" on,
                // including the trailing space. Example: "[tag]Go[-] " becomes "Go[-] " and then
                // "Go".
                aLabel.text = aLabel.text.Substring( aLabel.text.IndexOf( ']' ) + 1 );
                aLabel.text = aLabel.text.Substring( 0, aLabel.text.LastIndexOf( "[-]" ) );
            }
        }
        
    }


    /// <summary>
    /// Picks the option box sprite for the current player's colour. With no GameManager, or with
    /// any other colour, it falls back to the black box.
    /// </summary>
    public Sprite GetColoredOptionBox() {
        if( GameManager.Instance == null ) {
            GeneralManager.Instance.LogToFileOrConsole( "ERROR. GetColoredOptionBox Function not supported if no GameManager", true, false );
            return SpriteOptionDialogBox_Black;
        }

        switch( GameManager.Instance.CurrentPlayerColor ) {
            case EPlayerColor.Blue:
                return SpriteOptionDialogBox_Blue;
            case EPlayerColor.Green:
                return SpriteOptionDialogBox_Green;
            case EPlayerColor.Red:
                return SpriteOptionDialogBox_Red;
            case EPlayerColor.Yellow:
                return SpriteOptionDialogBox_Yellow;
        }

        return SpriteOptionDialogBox_Black;
    }


    /// <summary>
    /// Rebuilds every NPC portrait slot from the active scene. When the set or order of speakers
    /// differs from the previous scene, it animates the change through the transition copies.
    /// </summary>
    private void SetAllNPCSpritesToCurrentScene( bool aHasToTransitionLayout ) {

        // When aHasToTransitionLayout is true, SetSpeakerUiSprite adds one entry per non-null slot
        // sprite to both this list and mSpeakersInThisScene, so the two stay aligned index by
        // index. When it is false, this list stays empty and no copy is moved.
        mSpritesToCheckTransition.Clear();

        // Snapshot of the old speakers, taken before SetSpeakerUiSprite appends the new ones.
        mPreviousSceneSpeakers.Clear();
        for( int i = 0; i < mSpeakersInThisScene.Count; i++ ) {
            mPreviousSceneSpeakers.Add( mSpeakersInThisScene[i] );
        }
        mSpeakersInThisScene.Clear();

        // Runs before any slot is reassigned, while the slots still hold the previous scene's
        // sprites.
        CopyLayoutToTransitionSprites( mPreviousSceneLayout );

        // Slot order fixes the order of mSpeakersInThisScene, and with it the result of the
        // comparison below.
        SetSpeakerUiSprite( UISprite_NPC_Solo_1, Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Solo_1, Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Solo_1, aHasToTransitionLayout );
        SetSpeakerUiSprite( UISprite_NPC_Duo_1, Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Duo_1, Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Duo_1, aHasToTransitionLayout );
        SetSpeakerUiSprite( UISprite_NPC_Duo_2, Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Duo_2, Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Duo_2, aHasToTransitionLayout );
        SetSpeakerUiSprite( UISprite_NPC_Trio_1, Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Trio_1, Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Trio_1, aHasToTransitionLayout );
        SetSpeakerUiSprite( UISprite_NPC_Trio_2, Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Trio_2, Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Trio_2, aHasToTransitionLayout );
        SetSpeakerUiSprite( UISprite_NPC_Trio_3, Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Trio_3, Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Trio_3, aHasToTransitionLayout );
        SetSpeakerUiSprite( UISprite_NPC_Quartet_1, Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Quartet_1, Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Quartet_1, aHasToTransitionLayout );
        SetSpeakerUiSprite( UISprite_NPC_Quartet_2, Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Quartet_2, Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Quartet_2, aHasToTransitionLayout );
        SetSpeakerUiSprite( UISprite_NPC_Quartet_3, Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Quartet_3, Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Quartet_3, aHasToTransitionLayout );
        SetSpeakerUiSprite( UISprite_NPC_Quartet_4, Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Quartet_4, Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Quartet_4, aHasToTransitionLayout );
        SetSpeakerUiSprite( UISprite_NPC_Team1to2_T1_1, Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team1to2_T1_1, Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team1to2_T1_1, aHasToTransitionLayout );
        SetSpeakerUiSprite( UISprite_NPC_Team1to2_T2_1, Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team1to2_T2_1, Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team1to2_T2_1, aHasToTransitionLayout );
        SetSpeakerUiSprite( UISprite_NPC_Team1to2_T2_2, Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team1to2_T2_2, Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team1to2_T2_2, aHasToTransitionLayout );
        SetSpeakerUiSprite( UISprite_NPC_Team2to1_T1_1, Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team2to1_T1_1, Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team2to1_T1_1, aHasToTransitionLayout );
        SetSpeakerUiSprite( UISprite_NPC_Team2to1_T1_2, Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team2to1_T1_2, Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team2to1_T1_2, aHasToTransitionLayout );
        SetSpeakerUiSprite( UISprite_NPC_Team2to1_T2_1, Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team2to1_T2_1, Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team2to1_T2_1, aHasToTransitionLayout );
        SetSpeakerUiSprite( UISprite_NPC_Team2to2_T1_1, Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team2to2_T1_1, Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team2to2_T1_1, aHasToTransitionLayout );
        SetSpeakerUiSprite( UISprite_NPC_Team2to2_T1_2, Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team2to2_T1_2, Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team2to2_T1_2, aHasToTransitionLayout );
        SetSpeakerUiSprite( UISprite_NPC_Team2to2_T2_1, Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team2to2_T2_1, Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team2to2_T2_1, aHasToTransitionLayout );
        SetSpeakerUiSprite( UISprite_NPC_Team2to2_T2_2, Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team2to2_T2_2, Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team2to2_T2_2, aHasToTransitionLayout );
        SetSpeakerUiSprite( UISprite_NPC_Team1to3_T1_1, Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team1to3_T1_1, Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team1to3_T1_1, aHasToTransitionLayout );
        SetSpeakerUiSprite( UISprite_NPC_Team1to3_T2_1, Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team1to3_T2_1, Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team1to3_T2_1, aHasToTransitionLayout );
        SetSpeakerUiSprite( UISprite_NPC_Team1to3_T2_2, Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team1to3_T2_2, Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team1to3_T2_2, aHasToTransitionLayout );
        SetSpeakerUiSprite( UISprite_NPC_Team1to3_T2_3, Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team1to3_T2_3, Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team1to3_T2_3, aHasToTransitionLayout );
        SetSpeakerUiSprite( UISprite_NPC_Team3to1_T1_1, Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team3to1_T1_1, Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team3to1_T1_1, aHasToTransitionLayout );
        SetSpeakerUiSprite( UISprite_NPC_Team3to1_T1_2, Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team3to1_T1_2, Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team3to1_T1_2, aHasToTransitionLayout );
        SetSpeakerUiSprite( UISprite_NPC_Team3to1_T1_3, Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team3to1_T1_3, Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team3to1_T1_3, aHasToTransitionLayout );
        SetSpeakerUiSprite( UISprite_NPC_Team3to1_T2_1, Events[mEventIndexActive].EventScenes[mEventSceneCounter].Illustration_NPC_Team3to1_T2_1, Events[mEventIndexActive].EventScenes[mEventSceneCounter].IsLarge_Illustration_NPC_Team3to1_T2_1, aHasToTransitionLayout );

        bool moreOrDifferentSpeakers = false;

        // The comparison is positional, so the same speakers in another order count as a change
        // and start a transition.
        if( mPreviousSceneSpeakers.Count != mSpeakersInThisScene.Count ) {
            moreOrDifferentSpeakers = true;

        } else {

            for( int i = 0; i < mSpeakersInThisScene.Count; i++ ) {
                if( mSpeakersInThisScene[i] != mPreviousSceneSpeakers[i] ) {
                    moreOrDifferentSpeakers = true;
                    break;
                }
            }
        }

        if( moreOrDifferentSpeakers ) {
            // Aborts a transition that is still running. Stopping a coroutine by name works only
            // for coroutines started by name, which matches the StartCoroutine call below.
            if( mIsTransitioning ) {
                StopCoroutine( "CoTransitionWait" );
                EndLayoutTransition();
            }

            // Each new slot is hidden and queued until EndLayoutTransition reveals it. Meanwhile a
            // visible copy that already shows the same NPC slides from where it is to that slot's
            // position.
            for( int i = 0; i < mSpritesToCheckTransition.Count; i++ ) {
                mSpritesWaitingForLayoutTransition.Add( mSpritesToCheckTransition[i] );
                mSpritesToCheckTransition[i].uiSprite.enabled = false;

                bool hasToSearchNpcSprite = false;

                for( int j = 0; j < UISprite_NPC_Transitions.Length; j++ ) {
                    if( UISprite_NPC_Transitions[j].uiSprite.enabled && UISprite_NPC_Transitions[j].uiSprite.sprite2D != null && GetNpcFromSpriteName( UISprite_NPC_Transitions[j].uiSprite.sprite2D.name ) == mSpeakersInThisScene[i] ) {
                        hasToSearchNpcSprite = true;

                        UISprite_NPC_Transitions[j].tweenP.from = UISprite_NPC_Transitions[j].uiSprite.transform.localPosition;
                        UISprite_NPC_Transitions[j].tweenP.to = mSpritesToCheckTransition[i].uiSprite.transform.localPosition;
                        UISprite_NPC_Transitions[j].tweenP.ResetAndPlayForward();

                        // The map lets CheckFocusNPCSprite send focus tweens to the moving copy
                        // while the real slot is hidden.
                        if( !mTransitionSpritesCorrespondency.ContainsKey( mSpritesToCheckTransition[i] ) ) {
                            mTransitionSpritesCorrespondency.Add( mSpritesToCheckTransition[i], UISprite_NPC_Transitions[j] );
                        }

                        break;
                    }
                }

                // hasToSearchNpcSprite stays false when no copy showed this NPC, so
                // FillTransitionWithNewSpeaker handles a speaker who is entering the scene.
                if( hasToSearchNpcSprite == false ) {
                    FillTransitionWithNewSpeaker( mSpritesToCheckTransition[i] );
                }
            }

            StartCoroutine( "CoTransitionWait" );
        } else {
            // With no speaker change, any waiting slots are revealed and the transition state is
            // cleared at once.
            EndLayoutTransition();
        }

        mSpritesToCheckTransition.Clear();
    }

    /// <summary>
    /// Puts one scene sprite into a slot, records its NPC as a speaker and sizes the slot. The
    /// width comes from tweenFlag: true means the slot is currently unfocused, so the unfocused
    /// width is kept. tweenW always runs from the focused width to the unfocused one, so playing it
    /// forward unfocuses and playing it in reverse focuses. A null sprite empties the slot and
    /// records nothing.
    /// </summary>
    private void SetSpeakerUiSprite( CNPCSprite aNpcSprite, Sprite aEventSprite, bool aIsLargeEventSprite, bool aHasToCheckTransitionLayout ) {

        if( aEventSprite != null ) {
            mSpeakersInThisScene.Add( GetNpcFromSpriteName( aEventSprite.name ) );
        }

        aNpcSprite.uiSprite.sprite2D = aEventSprite;

        if( aNpcSprite.uiSprite.sprite2D != null ) {

            if( aIsLargeEventSprite ) {
                aNpcSprite.uiSprite.aspectRatio = mLargeSpeakerSpriteAspect;
                aNpcSprite.uiSprite.width = aNpcSprite.tweenFlag == true ? mLargeSpeakerSpriteWidth_Unfocused : mLargeSpeakerSpriteWidth_Focused;
                aNpcSprite.tweenW.from = mLargeSpeakerSpriteWidth_Focused;
                aNpcSprite.tweenW.to = mLargeSpeakerSpriteWidth_Unfocused;

            } else {
                aNpcSprite.uiSprite.aspectRatio = mSpeakerSpriteAspect;
                aNpcSprite.uiSprite.width = aNpcSprite.tweenFlag == true ? mSpeakerSpriteWidth_Unfocused : mSpeakerSpriteWidth_Focused;
                aNpcSprite.tweenW.from = mSpeakerSpriteWidth_Focused;
                aNpcSprite.tweenW.to = mSpeakerSpriteWidth_Unfocused;
            }

            GameConstants.AssureAnchorPositionY( aNpcSprite.uiSprite );
        }

        // Only slots that hold a sprite are candidates for the layout transition.
        if( aHasToCheckTransitionLayout == true && aEventSprite != null ) {
            mSpritesToCheckTransition.Add( aNpcSprite );
        }
    }


    /// <summary>
    /// Runs the exit half of a layout transition, then ends the transition.
    /// </summary>
    private IEnumerator CoTransitionWait() {

        mIsTransitioning = true;
        bool lCheckHide = false;

        for( int i = 0; i < UISprite_NPC_Transitions.Length; i++ ) {
            // Visible copies whose position tween is not running were claimed by no new slot, so
            // they slide down by their own height to leave the screen. Example: a copy at y 100
            // with height 300 moves to y -200.
            if( UISprite_NPC_Transitions[i].uiSprite.enabled && UISprite_NPC_Transitions[i].uiSprite.sprite2D != null && !UISprite_NPC_Transitions[i].tweenP.enabled ) {
                lCheckHide = true;
                UISprite_NPC_Transitions[i].tweenP.from = UISprite_NPC_Transitions[i].uiSprite.transform.localPosition;
                UISprite_NPC_Transitions[i].tweenP.to = UISprite_NPC_Transitions[i].uiSprite.transform.localPosition - Vector3.up * UISprite_NPC_Transitions[i].uiSprite.height;
                UISprite_NPC_Transitions[i].tweenP.ResetAndPlayForward();
            }
        }

        // The disappear sound plays once, however many copies leave.
        if (lCheckHide) {
            AudioController.Play("Event_NpcDisappears");
        }

        // Waits for the first copy's tween duration, which is taken as the length of every copy's
        // tween.
        yield return new WaitForSeconds( UISprite_NPC_Transitions[0].tweenP.duration );

        EndLayoutTransition();
    }


    /// <summary>
    /// Finishes a transition, whether it completed or was aborted. All copies are stopped and
    /// hidden, the queued real slots are shown, and the slot-to-copy map is emptied so
    /// CheckFocusNPCSprite goes back to animating slots directly. With nothing pending, the call
    /// only hides the copies.
    /// </summary>
    private void EndLayoutTransition() {
        mIsTransitioning = false;

        for( int i = 0; i < UISprite_NPC_Transitions.Length; i++ ) {
            UISprite_NPC_Transitions[i].tweenP.enabled = false;
            UISprite_NPC_Transitions[i].uiSprite.enabled = false;
        }

        for( int i = 0; i < mSpritesWaitingForLayoutTransition.Count; i++ ) {
            mSpritesWaitingForLayoutTransition[i].uiSprite.enabled = true;
        }

        mSpritesWaitingForLayoutTransition.Clear();

        mTransitionSpritesCorrespondency.Clear();
    }


    /// <summary>
    /// Clears every NPC slot, and optionally the player and foreground sprites. Speaker lists and
    /// transition state are left as they are.
    /// </summary>
    private void SetAllSpritesToNull( bool aIncludePlayer, bool aIncludeForeground ) {
        if( aIncludePlayer ) {
            UISprite_Player.sprite2D = null;
        }

        if( aIncludeForeground ) {
            UISprite_FG.sprite2D = null;
        }
        
        UISprite_NPC_Solo_1.uiSprite.sprite2D = null;
        UISprite_NPC_Duo_1.uiSprite.sprite2D = null;
        UISprite_NPC_Duo_2.uiSprite.sprite2D = null;
        UISprite_NPC_Trio_1.uiSprite.sprite2D = null;
        UISprite_NPC_Trio_2.uiSprite.sprite2D = null;
        UISprite_NPC_Trio_3.uiSprite.sprite2D = null;
        UISprite_NPC_Quartet_1.uiSprite.sprite2D = null;
        UISprite_NPC_Quartet_2.uiSprite.sprite2D = null;
        UISprite_NPC_Quartet_3.uiSprite.sprite2D = null;
        UISprite_NPC_Quartet_4.uiSprite.sprite2D = null;
        UISprite_NPC_Team1to2_T1_1.uiSprite.sprite2D = null;
        UISprite_NPC_Team1to2_T2_1.uiSprite.sprite2D = null;
        UISprite_NPC_Team1to2_T2_2.uiSprite.sprite2D = null;
        UISprite_NPC_Team2to1_T1_1.uiSprite.sprite2D = null;
        UISprite_NPC_Team2to1_T1_2.uiSprite.sprite2D = null;
        UISprite_NPC_Team2to1_T2_1.uiSprite.sprite2D = null;
        UISprite_NPC_Team2to2_T1_1.uiSprite.sprite2D = null;
        UISprite_NPC_Team2to2_T1_2.uiSprite.sprite2D = null;
        UISprite_NPC_Team2to2_T2_1.uiSprite.sprite2D = null;
        UISprite_NPC_Team2to2_T2_2.uiSprite.sprite2D = null;
        UISprite_NPC_Team1to3_T1_1.uiSprite.sprite2D = null;
        UISprite_NPC_Team1to3_T2_1.uiSprite.sprite2D = null;
        UISprite_NPC_Team1to3_T2_2.uiSprite.sprite2D = null;
        UISprite_NPC_Team1to3_T2_3.uiSprite.sprite2D = null;
        UISprite_NPC_Team3to1_T1_1.uiSprite.sprite2D = null;
        UISprite_NPC_Team3to1_T1_2.uiSprite.sprite2D = null;
        UISprite_NPC_Team3to1_T1_3.uiSprite.sprite2D = null;
        UISprite_NPC_Team3to1_T2_1.uiSprite.sprite2D = null;
    }


    /// <summary>
    /// Focuses or unfocuses one NPC slot through its width, colour and draw depth. tweenFlag true
    /// means unfocused, and tweenW and tweenC play forward to unfocus and in reverse to focus.
    /// </summary>
    private void CheckFocusNPCSprite( bool aFocus, CNPCSprite aNPCSprite ) {
        CTransitionSprite transitionCopy = null;

        // Outside a transition the map is not consulted, and transitionCopy stays null.
        if( mIsTransitioning ) {
            mTransitionSpritesCorrespondency.TryGetValue( aNPCSprite, out transitionCopy );
        }

        if( transitionCopy != null ) { // There's a transition going on this sprite. Focus and unfocus tweens have to check such transition

            if( aFocus ) {
                // The real slot is hidden during the transition, so it snaps to the focused end
                // state without animation and the visible copy is animated instead.
                aNPCSprite.tweenFlag = false;
                aNPCSprite.tweenW.enabled = false;
                aNPCSprite.uiSprite.width = (int)aNPCSprite.tweenW.from;
                aNPCSprite.tweenC.enabled = false;
                aNPCSprite.uiSprite.color = aNPCSprite.tweenC.from;

                // The copy replays its tweens only when it is not already at the focused values,
                // so repeated focus calls do not restart them.
                if( transitionCopy.uiSprite.width < transitionCopy.tweenW.from ) {
                    transitionCopy.tweenW.ResetAndPlayReverse();
                }

                if( transitionCopy.uiSprite.color != transitionCopy.tweenC.from ) {
                    transitionCopy.tweenC.ResetAndPlayReverse();
                }

                // Depth is set on both the slot and the copy, so the draw order holds during and
                // after the transition.
                aNPCSprite.uiSprite.depth = mSpriteOrderForFocused;
                transitionCopy.uiSprite.depth = mSpriteOrderForFocused;
            } else {
                // Mirrors the focus branch: the slot snaps to the unfocused values and the copy is
                // animated toward them.
                aNPCSprite.tweenFlag = true;
                aNPCSprite.tweenW.enabled = false;
                aNPCSprite.uiSprite.width = (int)aNPCSprite.tweenW.to;
                aNPCSprite.tweenC.enabled = false;
                aNPCSprite.uiSprite.color = aNPCSprite.tweenC.to;

                if( transitionCopy.uiSprite.width > transitionCopy.tweenW.to ) {
                    transitionCopy.tweenW.ResetAndPlayForward();
                }

                if( transitionCopy.uiSprite.color != transitionCopy.tweenC.to ) {
                    transitionCopy.tweenC.ResetAndPlayForward();
                }

                aNPCSprite.uiSprite.depth = mSpriteOrderForUnfocused;
                transitionCopy.uiSprite.depth = mSpriteOrderForUnfocused;
            }

        } else {

            if( aFocus ) {
                // tweenFlag keeps a tween that is already heading to the requested state from
                // restarting; the depth is still set on every call.
                if( aNPCSprite.tweenFlag ) {
                    aNPCSprite.tweenFlag = false;
                    aNPCSprite.tweenW.ResetAndPlayReverse();
                    aNPCSprite.tweenC.ResetAndPlayReverse();
                }

                aNPCSprite.uiSprite.depth = mSpriteOrderForFocused;

            } else {
                if( !aNPCSprite.tweenFlag ) {
                    aNPCSprite.tweenFlag = true;
                    aNPCSprite.tweenW.ResetAndPlayForward();
                    aNPCSprite.tweenC.ResetAndPlayForward();
                }

                aNPCSprite.uiSprite.depth = mSpriteOrderForUnfocused;
            }
        }
    }
}
