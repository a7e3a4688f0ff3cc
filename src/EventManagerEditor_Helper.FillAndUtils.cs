/*
 * Helpers that fill EventManager events from parsed text data, plus the path, string and scene
 * lookups that support them. The restriction and love helpers grow per-event arrays one element at
 * a time through ref parameters. Each of those helpers, and several of the path helpers, reports
 * problems by logging and clearing the caller's rProcessWithoutErrors flag instead of throwing.
 * The path builders return Resources-relative strings for NPC, location and library artwork.
 * SetEventManagerSpritesTweens binds scene UI2DSprite objects to the EventManager by object name
 * and then hands off to SetTweens.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Collections.Generic;
using NGameConstants;

public partial class EventManagerEditor_Helper : MonoBehaviour
{
    #region Fill EventManager Events and Variables from Strings

    /// <summary>
    /// Adds one restriction to an event unless an identical one already exists. A duplicate is
    /// logged as a warning but still counts as an error for rProcessWithoutErrors.
    /// </summary>
    void AddNewRestrictionToEvent( EventManager aEventManager, int aEventIndex, EEventRestrictionType aRestrictionType, bool aTrueOrFalse, string aRestrictionData, string aEventName, ref bool rProcessWithoutErrors )
    {
        // A null restriction array becomes an empty one, so the duplicate scan and
        // AddRestrictionToArray can read its Length.
        if( aEventManager.Events[aEventIndex].EventRestrictions == null )
        {
            aEventManager.Events[aEventIndex].EventRestrictions = new EventManager.CEventFlow.CEventRestriction[0];
        }

        for( int i = 0; i < aEventManager.Events[aEventIndex].EventRestrictions.Length; i++ )
        {
            // Two restrictions count as duplicates when type and data match, even if their
            // aTrueOrFalse values differ, so only the first one is kept.
            if( aEventManager.Events[aEventIndex].EventRestrictions[i].RestrictionType == aRestrictionType
                && aEventManager.Events[aEventIndex].EventRestrictions[i].RestrictionData == aRestrictionData )
            {
                Debug.LogWarning( "Error! Repeated restriction: " + aRestrictionType + " -> " + aRestrictionData + " in " + aEventName );
                rProcessWithoutErrors = false;
                return;
            }
        }

        // The event's field is passed by ref because AddRestrictionToArray replaces the array
        // rather than resizing it in place.
        AddRestrictionToArray( ref aEventManager.Events[aEventIndex].EventRestrictions, aRestrictionType,  aTrueOrFalse, aRestrictionData );
    }

    /// <summary>
    /// Grows the array by one and puts the new restriction last. The array must not be null, which
    /// AddNewRestrictionToEvent ensures. For example, a 2-element array becomes a new 3-element
    /// array whose index 2 holds the new entry.
    /// </summary>
    void AddRestrictionToArray( ref EventManager.CEventFlow.CEventRestriction[] aArrayToModify, EEventRestrictionType aRestrictionType, bool aTrueOrFalse, string aRestrictionData )
    {
        // A shallow copy of the old contents is kept because the next line points the ref
        // parameter at a fresh, larger array.
        EventManager.CEventFlow.CEventRestriction[] modified = (EventManager.CEventFlow.CEventRestriction[])aArrayToModify.Clone();
        aArrayToModify = new EventManager.CEventFlow.CEventRestriction[aArrayToModify.Length+1];
        for( int i = 0; i < modified.Length; i++ )
        {
            aArrayToModify[i] = modified[i];
        }

        aArrayToModify[aArrayToModify.Length-1] = new EventManager.CEventFlow.CEventRestriction( aRestrictionType, aTrueOrFalse, aRestrictionData );
    }

    /// <summary>
    /// Appends a lover name to the love list of one option outcome. The name must be one of
    /// GameConstants.NpcSpeakers, matched exactly and case-sensitively.
    /// </summary>
    void AddNewLoveModificatorToEvent(EventManager aEventManager, int aEventIndex, string lCurrentOptionPathScenes, string aLover, string aEventName, ref bool rProcessWithoutErrors)
    {
        List<string> lLovers = new List<string>( GameConstants.NpcSpeakers );

        if( !lLovers.Contains(aLover) )
        {
            Debug.LogError( "Error! Unrecognized Love interest: " + aLover + " in " + aEventName );
            rProcessWithoutErrors = false;
            return;
        }

        // Only these four outcome keys are handled. Any other value of lCurrentOptionPathScenes
        // falls through without adding anything and without flagging an error.
        switch( lCurrentOptionPathScenes )
        {
            case "OPTION1_SUCCESS":
                AddLoveModificatorToArray( ref aEventManager.Events[aEventIndex].Option1Success_Loves, aLover );
                break;

            case "OPTION1_FAILURE":
                AddLoveModificatorToArray( ref aEventManager.Events[aEventIndex].Option1Failure_Loves, aLover );
                break;

            case "OPTION2_SUCCESS":
                AddLoveModificatorToArray( ref aEventManager.Events[aEventIndex].Option2Success_Loves, aLover );
                break;

            case "OPTION2_FAILURE":
                AddLoveModificatorToArray( ref aEventManager.Events[aEventIndex].Option2Failure_Loves, aLover );
                break;
        }
    }

    /// <summary>
    /// Same grow-by-one pattern as AddRestrictionToArray, but it accepts a null array. The same
    /// lover can be appended more than once, since there is no duplicate check here.
    /// </summary>
    void AddLoveModificatorToArray( ref string[] aArrayToModify, string aLover )
    {
        if( aArrayToModify == null )
            aArrayToModify = new string[0];

        string[] modified = (string[])aArrayToModify.Clone();
        aArrayToModify = new string[aArrayToModify.Length+1];
        for( int j = 0; j < modified.Length; j++ )
        {
            aArrayToModify[j] = modified[j];
        }

        aArrayToModify[aArrayToModify.Length-1] = aLover;
    }

    #endregion Fill EventManager Events and Variables from Strings

    #region Utils

    /// <summary>
    /// Builds a Resources path for an NPC sprite from its name, a two-digit outfit folder and a
    /// lowercased mood. For example, ("POLLY", 1, "Happy") gives
    /// "Illustrations/NPCs/Polly/01/npc_polly_01_happy". Unknown names return string.Empty, which
    /// callers can pass straight to Resources.Load.
    /// </summary>
    string GetNpcSpritePath( string aNpcName, int aOutfit, string aMood )
    {
        string lString = "Illustrations/NPCs/";

        switch( aNpcName )
        {
            // Names are matched in uppercase, exactly as written here. The folder casing, such as
            // WolfPack, can differ from the file prefix.
            case "POLLY":    lString += "Polly/"    + aOutfit.ToString("00") + "/npc_polly";    break;
            case "VERA":     lString += "Vera/"     + aOutfit.ToString("00") + "/npc_vera";     break;
            case "LIAM":     lString += "Liam/"     + aOutfit.ToString("00") + "/npc_liam";     break;
            case "DAMIEN":   lString += "Damien/"   + aOutfit.ToString("00") + "/npc_damien";   break;
            case "SCOTT":    lString += "Scott/"    + aOutfit.ToString("00") + "/npc_scott";    break;
            case "MIRANDA":  lString += "Miranda/"  + aOutfit.ToString("00") + "/npc_miranda";  break;
            case "SHOPKEEPER":  lString += "Shopkeeper/"+aOutfit.ToString("00")+"/npc_shopkeeper"; break;
            case "COACH" :   lString += "Coach/"    + aOutfit.ToString("00") + "/npc_coach";    break;
            
            case "COVEN":     lString += "Coven/"   + aOutfit.ToString("00") + "/npc_coven";     break;
            case "HUNTER":    lString += "Hunter/"  + aOutfit.ToString("00") + "/npc_hunter";    break;
            case "PRINCE":    lString += "Prince/"  + aOutfit.ToString("00") + "/npc_prince";    break;
            case "WOLFPACK":  lString += "WolfPack/"+ aOutfit.ToString("00") + "/npc_wolfpack";  break;
            case "BLOBERT":   lString += "Blobert/" + aOutfit.ToString("00") + "/npc_blobert";   break;
            case "CALCULESTER": lString += "Calculester/"+aOutfit.ToString("00")+"/npc_calculester";  break;
            
            case "FAITH":    lString += "Faith/"    + aOutfit.ToString("00") + "/npc_faith";    break;
            case "HOPE":     lString += "Hope/"     + aOutfit.ToString("00") + "/npc_hope";     break;
            case "JOY":      lString += "Joy/"      + aOutfit.ToString("00") + "/npc_joy";      break;

            default: return string.Empty;
        }

        // The outfit number appears twice, once as the folder and once in the file name, both
        // formatted with ToString("00").
        lString += "_" + aOutfit.ToString("00") + "_" + aMood.ToLower();
        return lString;
    }

    //returns the outfit to place
    int CheckForcedOutfitForNpc( List<string> aForcedOutfits, string aNpcName, string lEventLocation, string aEventName, ref bool rProcessWithoutErrors  )
    {
        //we only know how to force
        bool lSuportedCharacter = false;
        // Only NPCs listed in GameConstants.LovableNpcs, compared case-insensitively, can have a
        // forced or location-based outfit. All others get outfit 0.
        for( int i = 0; i < GameConstants.LovableNpcs.Length; i++ )
        {
            if( GameConstants.LovableNpcs[i].ToUpper() == aNpcName.ToUpper() )
            {
                lSuportedCharacter = true;
                break;
            }
        }

        if( !lSuportedCharacter )
            return 0;

        int lOutfit = 0;
        bool lFoundForcedOutfit = false;
        // Each forced-outfit entry is expected to look like "NAME:n". Matching uses a
        // case-sensitive substring test on the whole entry.
        if( aForcedOutfits.Count > 0 )
        {
            //Check if we are forced to one particular outfit
            for( int isl = 0; isl < aForcedOutfits.Count; isl++ )
            {
                if( aForcedOutfits[isl].Contains( aNpcName) )
                {
                    // A second match is flagged as an error but is still parsed, so the last valid
                    // entry decides the outfit.
                    if( lFoundForcedOutfit == true )
                    {
                        //two error? we only support one per event
                        Debug.LogError( "Error! Several outfits for same NPC on same event: " + aNpcName + ", " + aEventName );
                        rProcessWithoutErrors = false;
                    }

                    try
                    {
                        // Reads the text after the first ':'. If the entry has no ':', IndexOf
                        // returns -1 and the whole entry is parsed, which fails for "NAME:n" style
                        // text and lands in the catch.
                        lOutfit = int.Parse( aForcedOutfits[isl].Substring( aForcedOutfits[isl].IndexOf(':') + 1 ) );
                        // Converts the 1-based number from the text to a 0-based index. For
                        // example, "POLLY:3" gives 2. A value of 0 stays 0.
                        if( lOutfit > 0 )
                            lOutfit -= 1;  //In the UIEvents text we use 1 - to start, that's incorrect (we need deprecation in the UI so use an index)
                        
                        lFoundForcedOutfit = true;
                    }
                    catch( Exception e )
                    {
                        // A failed parse leaves lFoundForcedOutfit false, so the location defaults
                        // below can still apply.
                        Debug.LogError( "Error! Unrecognized outfit: " + aForcedOutfits[isl] + ", " + aEventName + " :: " + e );
                        rProcessWithoutErrors = false;
                    }
                }
            }
        }

        if( !lFoundForcedOutfit )
        {
            // Gym and auditorium force outfits 2 and 3 only when no forced entry was parsed. These
            // are returned as is, without the minus-one adjustment.
            if( ESchoolLocation.Gym.ToString().ToUpper() == lEventLocation.ToUpper() )
            {
                return 2;
            }
            else if( ESchoolLocation.Auditorium.ToString().ToUpper() == lEventLocation.ToUpper() )
            {
                return 3;
            }
        }
        
        return lOutfit;
    }

    /// <summary>
    /// Sets the sprite for an NPC that is shown but not speaking. "NONE" in any case leaves both
    /// ref outputs untouched.
    /// </summary>
    void PlaceNpcSpriteForNonSpeaker(ref Sprite aCurrentSprite, ref bool aIsLargeSpeaker, Sprite aPreviousSprite, string aNonSpeaker, int aOutfit)
    {
        //Default None value
        aNonSpeaker = aNonSpeaker.ToUpper();
        if( aNonSpeaker == "NONE") return;

        // The large-speaker flag is set before the sprite is chosen, so it also applies when the
        // previous sprite is reused.
        aIsLargeSpeaker = IsLargeSpeaker( aNonSpeaker );

        //Check if the speaker we want to place is alrready there!, if so, keep it
        if( aPreviousSprite != null && ExtractNpcNameFromSprite( aPreviousSprite ) == aNonSpeaker )
        {
            aCurrentSprite = aPreviousSprite;
        }
        else
        {
            // Uses the "default" mood. An unknown name gives an empty path from GetNpcSpritePath.
            aCurrentSprite = (Sprite)Resources.Load(GetNpcSpritePath(aNonSpeaker, aOutfit, "default"), typeof(Sprite));
        }
    }

    /// <summary>
    /// Returns the uppercased text between the first and second underscores of the sprite name. For
    /// example, "npc_polly_01_default" becomes "polly_01_default", then "polly", then "POLLY". A
    /// null sprite yields "NONE", matching the sentinel that PlaceNpcSpriteForNonSpeaker checks.
    /// </summary>
    string ExtractNpcNameFromSprite( Sprite aSprite )
    {
        if( aSprite == null )
        {
            return "NONE";
        }

        //We expect sprite names to be like npc_*name*_01_mood
        string lToReturn = aSprite.name;
        lToReturn = lToReturn.Substring( lToReturn.IndexOf('_') + 1 );
        lToReturn = lToReturn.Substring( 0, lToReturn.IndexOf('_') );
        lToReturn = lToReturn.ToUpper();

        return lToReturn;
    }

    /// <summary>
    /// Resolves background and optional foreground paths for an uppercase location key. It returns
    /// false and flags an error for null, empty or unknown keys.
    /// </summary>
    bool GetLocationSpritesPath(string aEventName, string aEventLocation, out string oPathBG, out string oPathFG, ref bool rProcessWithoutErrors)
    {
        bool lReturn = true;
        bool lNeedForeground = false;
        // Both outputs start from the locations folder so each case only appends its subpath. The
        // generic and failure ending cases overwrite oPathBG entirely.
        oPathBG = "Illustrations/Locations/";
        oPathFG = "Illustrations/Locations/";

        if (aEventLocation != null)
        {
            switch (aEventLocation)
            {
                case "BATHROOMS":       oPathBG += "Bathroom/bathroom_blank";           break;
                // Only CLASS, GYM and OUTDOORS set a foreground layer.
                case "CLASS":           oPathBG += "Class/class_blank";
                                        lNeedForeground = true;
                                        oPathFG += "Class/class_foreground";            break;
                case "GYM":             oPathBG += "Gym/gym_blank";     
                                        lNeedForeground = true;
                                        oPathFG += "Gym/gym_foreground";                break;
                case "AUDITORIUM":      oPathBG += "Auditorium/auditorium_blank";       break;
                case "OUTDOORS":        oPathBG += "Outdoors/outdoors_blank";
                                        lNeedForeground = true;
                                        oPathFG += "Outdoors/outdoors_foreground";      break;
                case "LIBRARY":         oPathBG += "Library/library_blank";             break;
                case "CAFETERIA":       oPathBG += "Cafeteria/cafeteria_blank";         break;
                case "GENERIC_BG_BRIGHT":  oPathBG = "Illustrations/Endings/generic_bg_bright";  break;
                case "GENERIC_BG_DARK":   oPathBG = "Illustrations/Endings/generic_bg_dark";    break;
                case "FAILURE_BG":       oPathBG = "Illustrations/Endings/Failure/ending_failure_blank";  break;

                // An empty key gets its own message, separate from the unknown-key message in the
                // default case.
                case "":
                    lReturn = false;
                    Debug.LogError("Location not set! in " + aEventName);
                    rProcessWithoutErrors = false;
                    break;

                default:
                    lReturn = false;
                    Debug.LogError("Location unknown! -> " + aEventLocation + " in " + aEventName);
                    rProcessWithoutErrors = false;
                    break;
            }
        }
        else
        {
            lReturn = false;
            Debug.LogError("Location unknown! -> " + aEventLocation + " in " + aEventName);
            rProcessWithoutErrors = false;
        }

        // ugly but effective
        if( !lNeedForeground ) oPathFG = string.Empty;

        return lReturn;
      }

      /// <summary>
      /// Returns the same cafeteria path that GetLocationSpritesPath builds for "CAFETERIA".
      /// </summary>
      string GetCafeteriaBG()
      {
          return "Illustrations/Locations/Cafeteria/cafeteria_blank";
      }

      string GetGenericBG()
      {
          return "Illustrations/Endings/generic_bg_bright";
      }

      /// <summary>
      /// Matches the "FAILURE_BG" path in GetLocationSpritesPath. The success background further
      /// down is only available through GetEndingSuccessBG.
      /// </summary>
      string GetEndingFailureBG()
      {
          return "Illustrations/Endings/Failure/ending_failure_blank";
      }

      string GetEndingSuccessBG()
      {
          return "Illustrations/Endings/Success/ending_success_blank";
      }

      /// <summary>
      /// Builds a player-color variant of a library event background. For example, "LIBRARY_POKER"
      /// with EPlayerColor.Red gives "Illustrations/Locations/Library/Poker/library_poker_red".
      /// </summary>
      bool GetLibraryStandardEventSpritesPath( string aLibraryStandardEvent, EPlayerColor aPlayerColor, out string oPathBG, ref bool rProcessWithoutErrors)
      {
          bool lReturn = true;
          oPathBG = "Illustrations/Locations/Library/";

          switch (aLibraryStandardEvent)
          {
              case "LIBRARY_KS" :      oPathBG += "Kickstarter/library_kickstarter_";  break;
              case "LIBRARY_POKER" :   oPathBG += "Poker/library_poker_";              break;
              case "LIBRARY_BITCOIN" : oPathBG += "Bitcoins/library_bitcoins_";        break;
              case "LIBRARY_SCAM" :    oPathBG += "Scam/library_scam_";                break;
              default:
                  lReturn = false;
                  Debug.LogError("Event unknown! -> " + aLibraryStandardEvent);
                  rProcessWithoutErrors = false;
                  break;
          }

          // The color suffix is added only for a recognized event, so an unknown event leaves just
          // the folder prefix and returns false.
          if( lReturn )
          {
              switch( aPlayerColor )
              {
                  case EPlayerColor.Blue :      oPathBG += "blue";      break;
                  case EPlayerColor.Green :     oPathBG += "green";     break;
                  case EPlayerColor.Red :       oPathBG += "red";       break;
                  case EPlayerColor.Yellow :    oPathBG += "yellow";    break;
              }
          }

          return lReturn;
      }

      /// <summary>
      /// Trims spaces from both ends, despite the name. Only ' ' is removed, not tabs. The loops
      /// stop at one character, so "  hi  " becomes "hi" but "   " becomes " ".
      /// </summary>
      public static void RemoveSpacesAtStart( ref string aString )
      {
          while( aString.Length > 1 && aString[0] == ' ' )
          {
              aString = aString.Substring(1);
          }

          while( aString.Length > 1 && aString[aString.Length-1] == ' ' )
          {
              aString = aString.Substring(0,aString.Length-1);
          }
      }

      //Not working with all languages! (cyrillic)
      public static void SetFirstLetterToUppercase( ref string aString )
      {
          if (!char.IsLetter(aString[0]))
            return;
          aString = aString[0].ToString().ToUpper( CultureInfo.InvariantCulture ) + aString.Substring(1);
      }

      /// <summary>
      /// Appends "." unless the text already ends in one of the listed punctuation marks. For
      /// example, "Hello" becomes "Hello." and "Wait)" is unchanged. The string must be non-empty
      /// because the last character is indexed directly.
      /// </summary>
      public static void CheckAddFinalPoint( ref string aString )
      {
          if( aString[aString.Length-1] != '.' && aString[aString.Length-1] != '!' && aString[aString.Length-1] != '?' && 
              aString[aString.Length-1] != ':' && aString[aString.Length-1] != ';' &&
              aString[aString.Length-1] != ','  && aString[aString.Length-1] != '-' && aString[aString.Length-1] != '_' && 
              aString[aString.Length-1] != '"' && aString[aString.Length-1] != ')' && aString[aString.Length-1] != '(' )
          {
              aString += ".";
          }
      }

      /// <summary>
      /// Exact, case-sensitive membership test against GameConstants.NpcSpeakers. The parameter is
      /// a candidate speaker token taken from the text.
      /// </summary>
      bool IsSpeaker( string aSeparator )
      {
          for (int i = 0; i < GameConstants.NpcSpeakers.Length; i++)
          {
              if (aSeparator == GameConstants.NpcSpeakers[i])
              {
                  return true;
              }
          }

          return false;
      }

      /// <summary>
      /// Exact, case-sensitive membership test against the mLargeSpeakers field.
      /// PlaceNpcSpriteForNonSpeaker passes an uppercased name.
      /// </summary>
      bool IsLargeSpeaker( string aSpeaker )
      {
          for (int i = 0; i < mLargeSpeakers.Length; i++)
          {
              if (aSpeaker == mLargeSpeakers[i])
              {
                  return true;
              }
          }

          return false;
      }

      /// <summary>
      /// Inserts a space between a single-digit modifier and its stat name, and normalizes CHARMS
      /// to CHARM, for digits 1 to 9 with either sign. Zero and multi-digit values such as
      /// "+10SMARTS" are not matched.
      /// </summary>
      string FixStatModificators( string aAllLines )
      {
          string lToReturn = aAllLines;

          for (int i = 1; i <= 9; i++)
          {
              lToReturn = lToReturn.Replace("+" + i + "SMARTS"   , "+" + i + " SMARTS");
              lToReturn = lToReturn.Replace("+" + i + "BOLDNESS" , "+" + i + " BOLDNESS");
              // Order matters for CHARMS. With "+2CHARMS", this line first turns it into "+2
              // CHARMS", so the next CHARMS rule no longer matches. The rule after that then
              // rewrites "+2 CHARMS" into "+2 CHARM".
              lToReturn = lToReturn.Replace("+" + i + "CHARM"    , "+" + i + " CHARM");
              lToReturn = lToReturn.Replace("+" + i + "CHARMS"   , "+" + i + " CHARM");
              lToReturn = lToReturn.Replace("+" + i + " CHARMS"  , "+" + i + " CHARM");
              lToReturn = lToReturn.Replace("+" + i + "FUN"      , "+" + i + " FUN");
              lToReturn = lToReturn.Replace("+" + i + "CREATIVITY", "+" + i + " CREATIVITY");
              lToReturn = lToReturn.Replace("+" + i + "MONEY"    , "+" + i + " MONEY");
              lToReturn = lToReturn.Replace("+" + i + "BOLDNESS",  "+" + i + " BOLDNESS");
              lToReturn = lToReturn.Replace("+" + i + "BOLDNESS" , "+" + i + " BOLDNESS");

              lToReturn = lToReturn.Replace("-" + i + "SMARTS"   , "-" + i + " SMARTS");
              lToReturn = lToReturn.Replace("-" + i + "BOLDNESS" , "-" + i + " BOLDNESS");
              lToReturn = lToReturn.Replace("-" + i + "CHARM"    , "-" + i + " CHARM");
              lToReturn = lToReturn.Replace("-" + i + "CHARMS"   , "-" + i + " CHARM");
              lToReturn = lToReturn.Replace("-" + i + " CHARMS"  , "-" + i + " CHARM");
              lToReturn = lToReturn.Replace("-" + i + "FUN"      , "-" + i + " FUN");
              lToReturn = lToReturn.Replace("-" + i + "CREATIVITY", "-" + i + " CREATIVITY");
              lToReturn = lToReturn.Replace("-" + i + "MONEY"    , "-" + i + " MONEY");
              lToReturn = lToReturn.Replace("-" + i + "BOLDNESS",  "-" + i + " BOLDNESS");
              lToReturn = lToReturn.Replace("-" + i + "BOLDNESS" , "-" + i + " BOLDNESS");
          }

          return lToReturn;
      }

    #endregion

    #region Editor Vars Setup

    /// <summary>
    /// Binds the EventManager's sprite slots to scene objects by exact name, then calls SetTweens
    /// once the sprites are assigned. GameObject.Find only sees active objects, and a missing fixed
    /// slot makes GetComponent throw on null.
    /// </summary>
    public void SetEventManagerSpritesTweens( EventManager aEventManager )
    {
        aEventManager.UISprite_BG        = GameObject.Find("EventIllustrationBG").GetComponent<UI2DSprite>();
        aEventManager.UISprite_FG        = GameObject.Find("EventIllustrationFG").GetComponent<UI2DSprite>();
        aEventManager.UISprite_Player    = GameObject.Find("EventIllustrationPlayer").GetComponent<UI2DSprite>();
        aEventManager.UISprite_NPC_Solo_1.uiSprite = GameObject.Find("EventIllustrationNPC_Solo_1").GetComponent<UI2DSprite>();
        aEventManager.UISprite_NPC_Duo_1.uiSprite  = GameObject.Find("EventIllustrationNPC_Duo_1" ).GetComponent<UI2DSprite>();
        aEventManager.UISprite_NPC_Duo_2.uiSprite  = GameObject.Find("EventIllustrationNPC_Duo_2" ).GetComponent<UI2DSprite>();
        aEventManager.UISprite_NPC_Trio_1.uiSprite = GameObject.Find("EventIllustrationNPC_Trio_1").GetComponent<UI2DSprite>();
        aEventManager.UISprite_NPC_Trio_2.uiSprite = GameObject.Find("EventIllustrationNPC_Trio_2").GetComponent<UI2DSprite>();
        aEventManager.UISprite_NPC_Trio_3.uiSprite = GameObject.Find("EventIllustrationNPC_Trio_3").GetComponent<UI2DSprite>();
        aEventManager.UISprite_NPC_Quartet_1.uiSprite  = GameObject.Find("EventIllustrationNPC_Quartet_1").GetComponent<UI2DSprite>();
        aEventManager.UISprite_NPC_Quartet_2.uiSprite  = GameObject.Find("EventIllustrationNPC_Quartet_2").GetComponent<UI2DSprite>();
        aEventManager.UISprite_NPC_Quartet_3.uiSprite  = GameObject.Find("EventIllustrationNPC_Quartet_3").GetComponent<UI2DSprite>();
        aEventManager.UISprite_NPC_Quartet_4.uiSprite  = GameObject.Find("EventIllustrationNPC_Quartet_4").GetComponent<UI2DSprite>();
        aEventManager.UISprite_NPC_Team1to2_T1_1.uiSprite  = GameObject.Find("EventIllustrationNPC_Team1to2_T1_1").GetComponent<UI2DSprite>();
        aEventManager.UISprite_NPC_Team1to2_T2_1.uiSprite  = GameObject.Find("EventIllustrationNPC_Team1to2_T2_1").GetComponent<UI2DSprite>();
        aEventManager.UISprite_NPC_Team1to2_T2_2.uiSprite  = GameObject.Find("EventIllustrationNPC_Team1to2_T2_2").GetComponent<UI2DSprite>();
        aEventManager.UISprite_NPC_Team2to1_T1_1.uiSprite  = GameObject.Find("EventIllustrationNPC_Team2to1_T1_1").GetComponent<UI2DSprite>();
        aEventManager.UISprite_NPC_Team2to1_T1_2.uiSprite  = GameObject.Find("EventIllustrationNPC_Team2to1_T1_2").GetComponent<UI2DSprite>();
        aEventManager.UISprite_NPC_Team2to1_T2_1.uiSprite  = GameObject.Find("EventIllustrationNPC_Team2to1_T2_1").GetComponent<UI2DSprite>();
        aEventManager.UISprite_NPC_Team2to2_T1_1.uiSprite  = GameObject.Find("EventIllustrationNPC_Team2to2_T1_1").GetComponent<UI2DSprite>();
        aEventManager.UISprite_NPC_Team2to2_T1_2.uiSprite  = GameObject.Find("EventIllustrationNPC_Team2to2_T1_2").GetComponent<UI2DSprite>();
        aEventManager.UISprite_NPC_Team2to2_T2_1.uiSprite  = GameObject.Find("EventIllustrationNPC_Team2to2_T2_1").GetComponent<UI2DSprite>();
        aEventManager.UISprite_NPC_Team2to2_T2_2.uiSprite  = GameObject.Find("EventIllustrationNPC_Team2to2_T2_2").GetComponent<UI2DSprite>();
        aEventManager.UISprite_NPC_Team1to3_T1_1.uiSprite  = GameObject.Find("EventIllustrationNPC_Team1to3_T1_1").GetComponent<UI2DSprite>();
        aEventManager.UISprite_NPC_Team1to3_T2_1.uiSprite  = GameObject.Find("EventIllustrationNPC_Team1to3_T2_1").GetComponent<UI2DSprite>();
        aEventManager.UISprite_NPC_Team1to3_T2_2.uiSprite  = GameObject.Find("EventIllustrationNPC_Team1to3_T2_2").GetComponent<UI2DSprite>();
        aEventManager.UISprite_NPC_Team1to3_T2_3.uiSprite  = GameObject.Find("EventIllustrationNPC_Team1to3_T2_3").GetComponent<UI2DSprite>();
        aEventManager.UISprite_NPC_Team3to1_T1_1.uiSprite  = GameObject.Find("EventIllustrationNPC_Team3to1_T1_1").GetComponent<UI2DSprite>();
        aEventManager.UISprite_NPC_Team3to1_T1_2.uiSprite  = GameObject.Find("EventIllustrationNPC_Team3to1_T1_2").GetComponent<UI2DSprite>();
        aEventManager.UISprite_NPC_Team3to1_T1_3.uiSprite  = GameObject.Find("EventIllustrationNPC_Team3to1_T1_3").GetComponent<UI2DSprite>();
        aEventManager.UISprite_NPC_Team3to1_T2_1.uiSprite  = GameObject.Find("EventIllustrationNPC_Team3to1_T2_1").GetComponent<UI2DSprite>();

        //collect every transition sprite present in the scene
        List<UI2DSprite> lTransitions = new List<UI2DSprite>();
        // Transition sprites are optional. Names Transition0 to Transition19 are probed, and
        // absent ones are skipped, so the result keeps index order without gaps.
        for (int i = 0; i < 20; i++)
        {
            GameObject lT = GameObject.Find("EventIllustrationNPC_Transition" + i);

            if( lT != null )
            {
                lTransitions.Add( lT.GetComponent<UI2DSprite>() );
            }
		}

        // The array is sized to the number of transitions found and can be empty when none exist
        // in the scene.
        aEventManager.UISprite_NPC_Transitions = new EventManager.CTransitionSprite[ lTransitions.Count ];

        for (int i = 0; i < lTransitions.Count; i++)
        {
            aEventManager.UISprite_NPC_Transitions[i] = new EventManager.CTransitionSprite();
            aEventManager.UISprite_NPC_Transitions[i].uiSprite = lTransitions[i];
        }

        //Tweens should go here too... but the SetTweens must be EVEN MORE PORTABLE
        SetTweens( aEventManager );
    }

    #endregion Editor Vars Setup
}
