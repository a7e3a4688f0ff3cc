/*
 * Drives the option-choice and text-display side of an event. Update reads input each frame to
 * move the selection between two option boxes or to advance the current event, and the option
 * setters keep the arrow, the box sprites and mSelectedEventOption in step. Event text reaches its
 * label through TransferEventTextToLabel. It first applies stat changes queued by an earlier text,
 * then, depending on the game language, wraps stat patterns such as "+2 FUN" in player color tags
 * and replaces %TAG% placeholders with names, pronouns and verb forms. English stat patterns are
 * only queued in six parallel pending lists, which CheckPendingStatChanges applies and clears,
 * while the Chinese scanners change stats at once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;

public partial class EventManager : MonoBehaviour 
{
	/// <summary>
	/// Picks the heart or heartbreak overlay from aGoodHeart and a sticker sprite by name, snaps
	/// the sprite to the reference widget's size and position, and restarts its tweens.
	/// </summary>
	private void ActivateLoveFeedbackFx( string aLover, bool aGoodHeart = true )
	{
		if ( aGoodHeart )
		{
			StatFeedbackHeart.enabled = true;
			StatFeedbackHeartBreak.enabled = false;
		}
		else
		{
			StatFeedbackHeart.enabled = false;
			StatFeedbackHeartBreak.enabled = true;
		}
		
		// Matching ignores case through ToUpper. A name outside the ten cases keeps whatever
		// sprite was assigned before, so the previous sticker would show.
		switch( aLover.ToUpper() )
		{
		case "POLLY": StatFeedbackSprite.sprite2D = SpriteSticker_Polly; break;
		case "VERA":  StatFeedbackSprite.sprite2D = SpriteSticker_Vera; break;
		case "LIAM":  StatFeedbackSprite.sprite2D = SpriteSticker_Liam; break;
		case "DAMIEN":  StatFeedbackSprite.sprite2D = SpriteSticker_Damien; break;
		case "SCOTT":  StatFeedbackSprite.sprite2D = SpriteSticker_Scott; break;
		case "MIRANDA":  StatFeedbackSprite.sprite2D = SpriteSticker_Miranda; break;
		case "BLUE":  StatFeedbackSprite.sprite2D = SpriteSticker_Blue; break;
		case "GREEN":  StatFeedbackSprite.sprite2D = SpriteSticker_Green; break;
		case "RED":  StatFeedbackSprite.sprite2D = SpriteSticker_Red; break;
		case "YELLOW":  StatFeedbackSprite.sprite2D = SpriteSticker_Yellow; break;
		}
		
		// Size and position are copied from StatFeedbackReference on every call, so the effect
		// starts from the reference layout whatever a previous tween left behind.
		StatFeedbackSprite.width = StatFeedbackReference.width;
		StatFeedbackSprite.height = StatFeedbackReference.height;
		StatFeedbackSprite.transform.position = StatFeedbackReference.transform.position;
		// Turning the object off and on again makes Unity run OnDisable and OnEnable on its
		// components, so the effect restarts even while a previous one is still showing.
		StatFeedbackSprite.gameObject.SetActive( false );
		StatFeedbackSprite.gameObject.SetActive( true );
		// Both tweens are reset before playing, so each call replays the scale and the fade from
		// their start values.
		StatFeedbackSprite.GetComponent<TweenScale>().ResetAndPlayForward();
		StatFeedbackSprite.GetComponent<TweenAlpha>().ResetAndPlayForward();
	}
	
	/// <summary>
	/// Sets up the choice UI for a new option scene: option 1 is selected, the arrow sits beside
	/// box 1, box 1 is colored and box 2 is black.
	/// </summary>
	private void InitOptionArrow()
	{
		// Without a GameManager, or with a color outside the four cases, the arrow keeps its
		// current sprite.
		if ( GameManager.Instance != null )
		{
			switch ( GameManager.Instance.CurrentPlayerColor )
			{
			case NGameConstants.EPlayerColor.Blue: OptionArrow.sprite2D = SpriteOptionArrow_Blue; break;
			case NGameConstants.EPlayerColor.Green: OptionArrow.sprite2D = SpriteOptionArrow_Green; break;
			case NGameConstants.EPlayerColor.Red: OptionArrow.sprite2D = SpriteOptionArrow_Red; break;
			case NGameConstants.EPlayerColor.Yellow: OptionArrow.sprite2D = SpriteOptionArrow_Yellow; break;
			}
		}
		
		OptionArrow.enabled = true;
		// The arrow's x comes from OptionArrowReference and its y from the selected box, the same
		// rule the two setters below use.
		OptionArrow.transform.localPosition = new Vector3( OptionArrowReference.transform.localPosition.x, BoxOption1.transform.localPosition.y, 0 );
		
		// 0 means the first box and 1 the second; the setters and ProcessStatPatterns read the
		// value in that form.
		mSelectedEventOption = 0;
		mBoxOption1Button.normalSprite2D = GetColoredOptionBox();
		mBoxOption1Button.hoverSprite2D = GetColoredOptionBox();
		mBoxOption2Button.normalSprite2D = SpriteOptionDialogBox_Black;
		// Box 2 gets a colored hover sprite here while its normal sprite stays black; the setters
		// swap only normal sprites, so this hover setup persists.
		mBoxOption2Button.hoverSprite2D = GetColoredOptionBox();
		BoxOption1UiSprite.sprite2D = GetColoredOptionBox();
		BoxOption2UiSprite.sprite2D = SpriteOptionDialogBox_Black;
		
		// Forcing hover onto box 1 keeps the UI camera's hovered object matching the logical
		// selection.
		if( UICamera.hoveredObject != BoxOption1.gameObject )
		{
			NGameConstants.GameConstants.ForceHoverSelectGO( BoxOption1.gameObject );
		}
	}
	
	/// <summary>
	/// Acts only when the second option is selected, so repeated calls neither move anything nor
	/// replay the hover sound.
	/// </summary>
	public void SetEventOption1()
	{
		if ( mSelectedEventOption == 1 )
		{
			OptionArrow.transform.localPosition = new Vector3( OptionArrowReference.transform.localPosition.x, BoxOption1.transform.localPosition.y, 0 );
			mSelectedEventOption = 0;
			mBoxOption1Button.normalSprite2D = GetColoredOptionBox();
			mBoxOption2Button.normalSprite2D = SpriteOptionDialogBox_Black;
			BoxOption1UiSprite.sprite2D = GetColoredOptionBox();
			BoxOption2UiSprite.sprite2D = SpriteOptionDialogBox_Black;
			AudioController.Play( "Event_HoverChoice" );
		}
	}
	
	/// <summary>
	/// Mirror of SetEventOption1. It acts only when option 1 is selected and moves the arrow and
	/// the colored normal sprite to box 2.
	/// </summary>
	public void SetEventOption2()
	{
		if ( mSelectedEventOption == 0 )
		{
			OptionArrow.transform.localPosition = new Vector3( OptionArrowReference.transform.localPosition.x, BoxOption2.transform.localPosition.y, 0 );
			mSelectedEventOption = 1;
			mBoxOption1Button.normalSprite2D = SpriteOptionDialogBox_Black;
			mBoxOption2Button.normalSprite2D = GetColoredOptionBox();
			BoxOption1UiSprite.sprite2D = SpriteOptionDialogBox_Black;
			BoxOption2UiSprite.sprite2D = GetColoredOptionBox();
			AudioController.Play( "Event_HoverChoice" );
		}
	}
	
	/// <summary>
	/// The bounds checks let the body index Events and EventScenes safely, so nothing happens
	/// between events or while the counters are out of range.
	/// </summary>
	void Update() 
	{
		if( mEventActive && 
		    mEventIndexActive >= 0 &&
		    mEventIndexActive < Events.Length &&
		    mEventSceneCounter >= 0 &&
		    mEventSceneCounter < Events[ mEventIndexActive ].EventScenes.Length )
		{
			if ( Events[ mEventIndexActive ].EventScenes[ mEventSceneCounter ].IsOptionScene )
			{
				// The timer grows only while it is at most 0.5 s, so it stops just past that
				// point; with 0.016 s frames it ends near 0.51 after about 32 frames.
				if ( mChoicesShownTimer <= 0.5f )
				{
					mChoicesShownTimer += Time.deltaTime;
				}
				
				//up key
				if ( InputManager.Instance.IsDirectionPressedUp( true ) )
				{
					// Because the checks are chained with else, up takes priority over down, and
					// both take priority over confirm in the same frame.
					SetEventOption1();
					if( UICamera.hoveredObject != BoxOption1.gameObject )
					{
						NGameConstants.GameConstants.ForceHoverSelectGO( BoxOption1.gameObject );
					}
				}
				else
				{
					//down key
					if ( InputManager.Instance.IsDirectionPressedDown( true ) )
					{
						SetEventOption2();
						if( UICamera.hoveredObject != BoxOption2.gameObject )
						{
							NGameConstants.GameConstants.ForceHoverSelectGO( BoxOption2.gameObject );
						}
					}
					else if ( GeneralManager.Instance.IsInOnlineMode || mChoicesShownTimer >= 0.5f )
					{
						//confirm key
						if ( InputManager.Instance.IsConfirmKeyDown() )
						{
							// Confirm counts only online or after the 0.5 s delay, and only when
							// no pause is active or no PauseHelper exists. An offline confirm in
							// the first half second of an option scene is ignored.
							if ( PauseHelper.Instance == null || !PauseHelper.Instance.IsPaused() )
							{
								AdvanceStepCurrentEvent( true );
							}
						}
					}
				}
			}
			else
			{
				// Scenes without options only advance the text; this path passes false, while the
				// option branch passes true.
				if ( InputManager.Instance.IsAdvanceTextKeyDown() )
				{
					AdvanceStepCurrentEvent( false );
				}
			}
		}
	}
	
	/// <summary>
	/// Does nothing when no event is active, so it can be called unconditionally.
	/// </summary>
	public void SafeCheckAndEndAnyActiveEvent()
	{
		if ( mEventActive )
		{
			OnEventEnd( mEventIndexActive );
		}
	}
	
	/// <summary>
	/// Ends the first event whose name, with its first six characters dropped, equals aEventName
	/// ignoring case, whether or not it is the active event. A name shorter than six characters
	/// makes Substring throw.
	/// </summary>
	public void EndForcedEventByName( string aEventName )
	{
		int forcedEventIndex = -1;
		for ( int i = 0; i < Events.Length; i++ )
		{
			if ( Events[i].EventName.Substring(6).ToUpper() == aEventName.ToUpper() )
			{
				forcedEventIndex = i;
				break;
			}
		}
		
		// An unknown name is logged and nothing is ended.
		if ( forcedEventIndex == -1 )
		{
			GeneralManager.Instance.LogToFileOrConsole( "ERROR! Event by name not found! -> " + aEventName, true );
			return;
		}
		
		OnEventEnd( forcedEventIndex );
	}
	
	/// <summary>
	/// The selection moves at once, but offline the advance is refused until Update's 0.5 s timer
	/// has passed, so an early click only highlights the box.
	/// </summary>
	public void ConfirmEventOption1()
	{
		SetEventOption1();
		if ( !GeneralManager.Instance.IsInOnlineMode && mChoicesShownTimer < 0.5f )
		{
			return;
		}
		L_AdvanceStepCurrentEvent( true, -1 );
	}
	
	public void ConfirmEventOption2()
	{
		SetEventOption2();
		if ( !GeneralManager.Instance.IsInOnlineMode && mChoicesShownTimer < 0.5f )
		{
			return;
		}
		L_AdvanceStepCurrentEvent( true, -1 );
	}
	
	/// <summary>
	/// Entry i of each of the six lists describes one change, so the lists must always be filled
	/// and cleared together. An entry flagged AlsoInteractive applies the same stat, amount and
	/// direction to the interactive player as well.
	/// </summary>
	public void CheckPendingStatChanges()
	{
		if ( mPendingStatChanges_PlayerToChange.Count > 0 )
		{
			for ( int i = 0; i < mPendingStatChanges_PlayerToChange.Count; i++ )
			{
				if ( mPendingStatChanges_IncreaseOrDecrease[i] )
				{
					StatsManager.Instance.IncreaseStat( mPendingStatChanges_PlayerToChange[i], mPendingStatChanges_StatString[i], mPendingStatChanges_HowMuch[i] );
					if ( mPendingStatChanges_AlsoInteractive[i] )
					{
						StatsManager.Instance.IncreaseStat( mPendingStatChanges_InteractivePlayer[i], mPendingStatChanges_StatString[i], mPendingStatChanges_HowMuch[i] );
					}
				}
				else
				{
					StatsManager.Instance.DecreaseStat( mPendingStatChanges_PlayerToChange[i], mPendingStatChanges_StatString[i], mPendingStatChanges_HowMuch[i] );
					if ( mPendingStatChanges_AlsoInteractive[i] )
					{
						StatsManager.Instance.DecreaseStat( mPendingStatChanges_InteractivePlayer[i], mPendingStatChanges_StatString[i], mPendingStatChanges_HowMuch[i] );
					}
				}
			}
			// The lists are cleared only after the loop, so each change is applied once; with
			// nothing queued the method does nothing.
			mPendingStatChanges_PlayerToChange.Clear();
			mPendingStatChanges_IncreaseOrDecrease.Clear();
			mPendingStatChanges_StatString.Clear();
			mPendingStatChanges_HowMuch.Clear();
			mPendingStatChanges_AlsoInteractive.Clear();
			mPendingStatChanges_InteractivePlayer.Clear();
		}
	}
	
	/// <summary>
	/// Queued changes are applied before parsing, so stat changes found in this text take effect
	/// only at the next transfer or the next CheckPendingStatChanges call.
	/// </summary>
	private void TransferEventTextToLabel( string aEventText, UILabel aTargetLabel )
	{
		string auxStringOut = aEventText;
		
		CheckPendingStatChanges();
		
		switch ( GeneralManager.Instance.GameLanguage )
		{
		// English scans '+' patterns, then '-' patterns, then %TAG% placeholders. Chinese handles
		// stat patterns only, and Russian text, like any other language, is shown unchanged.
		case NGameConstants.ELanguage.English:
			ProcessStatPatterns( ref auxStringOut, true );
			ProcessStatPatterns( ref auxStringOut, false );
			ProcessTextTagsPatterns( ref auxStringOut );
			break;
			
		case NGameConstants.ELanguage.Chinese:
			ProcessStatPatterns_PositiveChinese( ref auxStringOut );
			ProcessStatPatterns_NegativeChinese( ref auxStringOut );
			break;
			
		case NGameConstants.ELanguage.Russian:
			break;
		}
		
		aTargetLabel.text = auxStringOut;
	}
	
	/// <summary>
	/// Finds a sign, digits, one space and an uppercase word, such as "+2 FUN", queues a stat
	/// change for each match and wraps it in the current player's color tag and "[-]". Without a
	/// GameManager nothing is changed or queued.
	/// </summary>
	private void ProcessStatPatterns( ref string aText, bool aPositiveOrNegative )
	{
		if ( GameManager.Instance == null )
		{
			return;
		}
		
		List<int> patternsIndexFound = new List<int>();
		List<int> patternsLength = new List<int>(); //stat + number
		int posCounter = 0;
		int findRes = -1;
		string auxString = aPositiveOrNegative ? "+" : "-";
		
		do {
			findRes = aText.IndexOf( auxString, posCounter );
			
			if ( findRes != -1 )
			{
				bool foundAPattern = false;
				int patternLength = 1;
				string auxStringOut = string.Empty;
				// The digits right after the sign become the amount. A sign with no digits, or
				// digits not followed by a space, is not a pattern; "+20 CHARM" gives "20" with
				// patternLength 3 at the space.
				while ( findRes + patternLength < aText.Length && Char.IsNumber( aText[ findRes + patternLength ] ) )
				{
					auxStringOut += aText[ findRes + patternLength ].ToString();
					foundAPattern = true;
					patternLength++;
				}
				
				//must have a number in the string
				if ( foundAPattern )
				{
					//must have a space char after the number
					if ( findRes + patternLength >= aText.Length || aText[ findRes + patternLength ] != ' ' )
					{
						foundAPattern = false;
					}
				}
				
				string statName = string.Empty;
				if ( foundAPattern )
				{
					// Skips the space, then collects consecutive uppercase letters as the stat
					// name; at least one letter is required.
					patternLength++;
					foundAPattern = false;
					
					//guardamos en un aux para poder manejar el caso del texto falso
					while ( findRes + patternLength < aText.Length && Char.IsUpper( aText[ findRes + patternLength ] ) )
					{
						statName += aText[ findRes + patternLength ].ToString();
						foundAPattern = true;
						patternLength++;
					}
				}
				
				
				//hay que manejar el caso donde el texto sea por ejemplo: "+1 CREATIVE STORY"
				//hay que checar que cada seguidilla de letras mayusculas contienen solo un espacio de separacion
				//si el primer caso que deje de encontrar mayusculas es porque no
				if ( foundAPattern )
				{
					//this isnt currently working for interactive option B, because of how the interactiveness changes the positions
					int safePatternLength = patternLength;
					// Extends the colored span over further uppercase words separated by single
					// spaces, while statName keeps only the first word. A word counts only if it
					// ends at the end of the text or at a space; "+1 CREATIVE STORY and" colors
					// "+1 CREATIVE STORY", but "+1 CREATIVE STORY." colors only "+1 CREATIVE".
					bool countingLetters = false;
					while ( !countingLetters )
					{
						if ( findRes + patternLength < aText.Length && aText[ findRes + patternLength ] == ' ' )
						{
							patternLength++;
							//hay que hacer resuelta esta posibilidad: "birds and %Verb_bees%. CREATIVE SPORTS"
							if ( findRes + patternLength >= aText.Length || !Char.IsUpper( aText[ findRes + patternLength ] ) )
							{
								patternLength = safePatternLength;
								countingLetters = true;
								break;
							}
							//jump until next space
							while ( findRes + patternLength < aText.Length && Char.IsUpper( aText[ findRes + patternLength ] ) )
							{
								patternLength++;
							}
							if ( findRes + patternLength >= aText.Length )
							{
								safePatternLength = patternLength;
								countingLetters = true;
								break;
							}
							else if ( aText[findRes + patternLength] != ' ' )
							{
								patternLength = safePatternLength;
								countingLetters = true;
								break;
							}
							else
							{
								safePatternLength = patternLength;
							}
						}
						else
						{
							patternLength = safePatternLength;
							countingLetters = true;
						}
					}
				}
				
				if ( foundAPattern )
				{
					// Each match adds one entry to every pending list. The interactive player is
					// the first one for option 0 and the second for option 1, and only
					// Interactive_C events set AlsoInteractive.
					mPendingStatChanges_PlayerToChange.Add( GameManager.Instance.CurrentPlayerColor );
					mPendingStatChanges_IncreaseOrDecrease.Add( aPositiveOrNegative );
					mPendingStatChanges_StatString.Add( statName );
					mPendingStatChanges_HowMuch.Add( int.Parse( auxStringOut ) );
					// This reads Events[mEventIndexActive], so the active index must be valid
					// whenever English text holds a stat pattern.
					if ( Events[ mEventIndexActive ].EventType == NGameConstants.EEventType.Interactive_C_OtherPlayersStats )
					{
						mPendingStatChanges_AlsoInteractive.Add( true );
						mPendingStatChanges_InteractivePlayer.Add( mSelectedEventOption == 0 ? mInteractive_Player1 : mInteractive_Player2 );
					}
					else
					{
						mPendingStatChanges_AlsoInteractive.Add( false );
						mPendingStatChanges_InteractivePlayer.Add( NGameConstants.EPlayerColor.Blue ); //this value doesnt matter in this case
					}
					patternsIndexFound.Add( findRes );
					// The length is stored minus one, so index + length + 1 below is the first
					// character after the span.
					patternsLength.Add( patternLength - 1 );
				}
				
				// Searching again one past the sign means every sign character is tried, including
				// ones inside an earlier match.
				posCounter = findRes + 1;
				if ( posCounter >= aText.Length )
				{
					break;
				}
			}
		} while ( findRes != -1 );
		
		
		//reverse loop through special pattern indexes found
		for ( int i = patternsIndexFound.Count - 1; i >= 0; i-- )
		{
			// Markup goes in from the last match back, so earlier indexes stay valid. Within a
			// match "[-]" goes after the end first and the color tag before the start second. For
			// "+2 FUN rest" at 0 with stored length 5, "[-]" lands at 6.
			aText = aText.Substring(0, patternsIndexFound[i] + patternsLength[i] + 1) + "[-]" + aText.Substring( patternsIndexFound[i] + patternsLength[i] + 1);
			aText = aText.Substring(0, patternsIndexFound[i]) + NGameConstants.GameConstants.GetColorTagForPlayer( GameManager.Instance.CurrentPlayerColor ) + aText.Substring( patternsIndexFound[i] );
		}
	}
	
	/// <summary>
	/// Chinese positive scan. After "+", digits and a space, the stat word runs to the next space,
	/// '。' or newline. It must equal one of six known words, which the switch maps to English stat
	/// names. A match raises the stat at once, passing the digit string.
	/// </summary>
	private void ProcessStatPatterns_PositiveChinese( ref string aText )
	{
		if ( GameManager.Instance == null )
		{
			return;
		}
		
		List<int> patternsIndexFound = new List<int>();
		List<int> patternsLength = new List<int>(); //stat + number
		int posCounter = 0;
		int findRes = -1;
		
		do {
			findRes = aText.IndexOf( "+", posCounter );
			
			if ( findRes != -1 )
			{
				bool foundAPattern = false;
				int patternLength = 1;
				string auxStringOut = string.Empty;
				while ( findRes + patternLength < aText.Length && Char.IsNumber( aText[ findRes + patternLength ] ) )
				{
					auxStringOut += aText[ findRes + patternLength ].ToString();
					foundAPattern = true;
					patternLength++;
				}
				
				//must have a number in the string
				if ( foundAPattern )
				{
					//must have a space char after the number
					if ( findRes + patternLength >= aText.Length || aText[ findRes + patternLength ] != ' ' )
					{
						foundAPattern = false;
					}
				}
				
				string statName = string.Empty;
				if ( foundAPattern )
				{
					patternLength++;
					foundAPattern = false;
					
					// The whole run up to a stop character must match, so a known word with extra
					// characters attached is not recognized.
					while ( findRes + patternLength < aText.Length && aText[ findRes + patternLength ] != ' ' && aText[ findRes + patternLength ] != '。' && aText[ findRes + patternLength ] != '\n' )
					{
						statName += aText[ findRes + patternLength ].ToString();
						patternLength++;
					}
					
					switch( statName )
					{
					case "机智":
						foundAPattern = true;
						statName = "SMARTS";
						break;
					case "大胆":
						foundAPattern = true;
						statName = "BOLDNESS";
						break;
					case "魅力":
						foundAPattern = true;
						statName = "CHARM";
						break;
					case "好玩":
						foundAPattern = true;
						statName = "FUN";
						break;
					case "创意":
						foundAPattern = true;
						statName = "CREATIVITY";
						break;
					case "金钱":
						foundAPattern = true;
						statName = "MONEY";
						break;
					}
				}
				
				if ( foundAPattern )
				{
					patternsIndexFound.Add( findRes );
					patternsLength.Add( patternLength - 1 );
					
					StatsManager.Instance.IncreaseStat( GameManager.Instance.CurrentPlayerColor, statName, auxStringOut );
				}
				
				posCounter = findRes + 1;
				if ( posCounter >= aText.Length )
				{
					break;
				}
			}
		} while ( findRes != -1 );
		
		
		//reverse loop through special pattern indexes found
		for ( int i = patternsIndexFound.Count - 1; i >= 0; i-- )
		{
			aText = aText.Substring(0, patternsIndexFound[i] + patternsLength[i] + 1) + "[-]" + aText.Substring( patternsIndexFound[i] + patternsLength[i] + 1);
			aText = aText.Substring(0, patternsIndexFound[i]) + NGameConstants.GameConstants.GetColorTagForPlayer( GameManager.Instance.CurrentPlayerColor ) + aText.Substring( patternsIndexFound[i] );
		}
	}
	
	/// <summary>
	/// Chinese negative scan. For each digit 1 to 9 it searches for that digit, "点" and a space,
	/// reads the stat word after them and lowers that stat by the digit at once. Only the single
	/// digit just before "点" is taken as the amount.
	/// </summary>
	private void ProcessStatPatterns_NegativeChinese( ref string aText )
	{
		if ( GameManager.Instance == null )
		{
			return;
		}
		
		List<int> patternsIndexFound = new List<int>();
		List<int> patternsLength = new List<int>(); //stat + number
		int posCounter = 0;
		int findRes = -1;
		
		for ( int j = 1; j <= 9; j++ )
		{
			posCounter = 0;
			do {
				findRes = aText.IndexOf( j + "点 ", posCounter );
				
				if ( findRes != -1 )
				{
					bool foundAPattern = false;
					// Starting at 3 skips the digit, "点" and the space, so the colored span begins
					// at the digit.
					int patternLength = 3;
					string statName = string.Empty;
					
					while ( findRes + patternLength < aText.Length && aText[ findRes + patternLength ] != ' ' && aText[ findRes + patternLength ] != '。' && aText[ findRes + patternLength ] != '\n' )
					{
						statName += aText[ findRes + patternLength ].ToString();
						patternLength++;
					}
					
					switch( statName )
					{
					case "机智":
						foundAPattern = true;
						statName = "SMARTS";
						break;
					case "大胆":
						foundAPattern = true;
						statName = "BOLDNESS";
						break;
					case "魅力":
						foundAPattern = true;
						statName = "CHARM";
						break;
					case "好玩":
						foundAPattern = true;
						statName = "FUN";
						break;
					case "创意":
						foundAPattern = true;
						statName = "CREATIVITY";
						break;
					case "金钱":
						foundAPattern = true;
						statName = "MONEY";
						break;
					}
					
					if ( foundAPattern )
					{
						patternsIndexFound.Add( findRes );
						patternsLength.Add( patternLength - 1 );
						
						StatsManager.Instance.DecreaseStat( GameManager.Instance.CurrentPlayerColor, statName, j );
					}
					
					posCounter = findRes + 1;
					if ( posCounter >= aText.Length )
					{
						break;
					}
				}
			} while ( findRes != -1 );
			
			//reverse loop through special pattern indexes found
			for ( int i = patternsIndexFound.Count - 1; i >= 0; i-- )
			{
				// Markup is inserted after each digit's search, so the next digit is searched in
				// text that already holds tags. Clearing the lists afterward keeps old positions
				// from being applied to the changed text.
				aText = aText.Substring(0, patternsIndexFound[i] + patternsLength[i] + 1) + "[-]" + aText.Substring( patternsIndexFound[i] + patternsLength[i] + 1);
				aText = aText.Substring(0, patternsIndexFound[i]) + NGameConstants.GameConstants.GetColorTagForPlayer( GameManager.Instance.CurrentPlayerColor ) + aText.Substring( patternsIndexFound[i] );
			}
			patternsIndexFound.Clear();
			patternsLength.Clear();
		}
	}
	
	/// <summary>
	/// Replaces %TAG% placeholders, made of letters, digits, underscores or apostrophes between two
	/// percent signs, with names, locations, pronoun words or verb forms; case is ignored. Tags are
	/// replaced from the last one back, so earlier positions stay valid.
	/// </summary>
	public void ProcessTextTagsPatterns( ref string aText )
	{
		if ( GameManager.Instance == null )
		{
			return;
		}
		
		List<int> patternsIndexFound = new List<int>();
		List<int> patternsLength = new List<int>(); //stat + number
		int posCounter = 0;
		int findRes = -1;
		
		do
		{
			findRes = aText.IndexOf( "%", posCounter );
			
			if ( findRes != -1 )
			{
				bool foundAPattern = false;
				int patternLength = 1;
				string auxStringOut = string.Empty;
				while ( findRes + patternLength < aText.Length && ( Char.IsLetterOrDigit( aText[ findRes + patternLength ] ) || aText[ findRes + patternLength ] == '_' || aText[ findRes + patternLength ] == '\'' ) )
				{
					auxStringOut += aText[ findRes + patternLength ].ToString();
					foundAPattern = true;
					patternLength++;
				}
				
				//must have a matching ending pattern
				if ( foundAPattern )
				{
					// The closing sign must follow the name directly. "%HESHE%" stores length 5,
					// and each replacement removes length + 2 characters, dropping both percent
					// signs.
					if ( findRes + patternLength >= aText.Length || aText[ findRes + patternLength ] != '%' )
					{
						foundAPattern = false;
					}
				}
				
				if ( foundAPattern )
				{
					patternsIndexFound.Add( findRes );
					patternsLength.Add( patternLength - 1 );
				}
				
				// A closing sign is also tried as an opening one; in "%A% b" it is followed by a
				// space and rejected.
				posCounter = findRes + 1;
				if ( posCounter >= aText.Length )
				{
					break;
				}
			}
		} while ( findRes != -1 );
		
		
		//reverse loop through special pattern tags found
		for ( int i = patternsIndexFound.Count - 1; i >= 0; i-- )
		{
			string auxString = aText.Substring( patternsIndexFound[i] + 1, patternsLength[i] ).ToUpper();
			switch( auxString )
			{
			case "CURRENTPLAYERNAME":
				aText = aText.Substring(0, patternsIndexFound[i]) + NGameConstants.GameConstants.GetColorTagForPlayer( GameManager.Instance.CurrentPlayerColor ) + GameManager.Instance.GetCurrentPlayerName() + "[-]" + aText.Substring( patternsIndexFound[i] + patternsLength[i] + 2);
				break;
			
			case "CURRENTPLAYERNAMECAPS":
				aText = aText.Substring(0, patternsIndexFound[i]) + NGameConstants.GameConstants.GetColorTagForPlayer( GameManager.Instance.CurrentPlayerColor ) + GameManager.Instance.GetCurrentPlayerName().ToUpper() + "[-]" + aText.Substring( patternsIndexFound[i] + patternsLength[i] + 2);
				break;
				
			case "ANYPLAYERNAME":
				// The player comes from GetPrearrangedRandom, called with 0 and the ActivePlayers
				// count.
				NGameConstants.EPlayerColor auxRandomPlayer = GameManager.Instance.ActivePlayers[ GeneralManager.Instance.GetPrearrangedRandom( 0, GameManager.Instance.ActivePlayers.Count ) ];
				aText = aText.Substring(0, patternsIndexFound[i]) + NGameConstants.GameConstants.GetColorTagForPlayer( auxRandomPlayer ) + GameManager.Instance.GetPlayerNameByColor( auxRandomPlayer ) + "[-]" + aText.Substring( patternsIndexFound[i] + patternsLength[i] + 2);
				break;
				
			case "PLAYERNAMEBLUE":
				// If building the colored name throws, the catch writes the plain color word
				// without a color tag.
				try	{
					aText = aText.Substring(0, patternsIndexFound[i]) + NGameConstants.GameConstants.GetColorTagForPlayer( NGameConstants.EPlayerColor.Blue ) + GameManager.Instance.GetPlayerNameByColor( NGameConstants.EPlayerColor.Blue ) + "[-]" + aText.Substring( patternsIndexFound[i] + patternsLength[i] + 2);	
				} catch {
					aText = aText.Substring(0, patternsIndexFound[i]) + "Blue" + aText.Substring( patternsIndexFound[i] + patternsLength[i] + 2);
				}
				break;
				
			case "PLAYERNAMEGREEN":
				try	{
					aText = aText.Substring(0, patternsIndexFound[i]) + NGameConstants.GameConstants.GetColorTagForPlayer( NGameConstants.EPlayerColor.Green ) + GameManager.Instance.GetPlayerNameByColor( NGameConstants.EPlayerColor.Green ) + "[-]" + aText.Substring( patternsIndexFound[i] + patternsLength[i] + 2);	
				} catch {
					aText = aText.Substring(0, patternsIndexFound[i]) + "Green" + aText.Substring( patternsIndexFound[i] + patternsLength[i] + 2);
				}
				break;
				
			case "PLAYERNAMERED":
				try	{
					aText = aText.Substring(0, patternsIndexFound[i]) + NGameConstants.GameConstants.GetColorTagForPlayer( NGameConstants.EPlayerColor.Red ) + GameManager.Instance.GetPlayerNameByColor( NGameConstants.EPlayerColor.Red ) + "[-]" + aText.Substring( patternsIndexFound[i] + patternsLength[i] + 2);	
				} catch {
					aText = aText.Substring(0, patternsIndexFound[i]) + "Red" + aText.Substring( patternsIndexFound[i] + patternsLength[i] + 2);
				}
				break;
				
			case "PLAYERNAMEYELLOW":
				try	{
					aText = aText.Substring(0, patternsIndexFound[i]) + NGameConstants.GameConstants.GetColorTagForPlayer( NGameConstants.EPlayerColor.Yellow ) + GameManager.Instance.GetPlayerNameByColor( NGameConstants.EPlayerColor.Yellow ) + "[-]" + aText.Substring( patternsIndexFound[i] + patternsLength[i] + 2);	
				} catch {
					aText = aText.Substring(0, patternsIndexFound[i]) + "Yellow" + aText.Substring( patternsIndexFound[i] + patternsLength[i] + 2);
				}
				break;
			
			case "OTHERPLAYER1":
				// The event-type check only logs. The substitution still runs and falls back to
				// "UNKNOWN" if it throws. %OTHERPLAYER1% is accepted for interactive types A, B
				// and C, while %OTHERPLAYER2% is accepted only for A and C.
				if ( Events[ mEventIndexActive ].EventType != NGameConstants.EEventType.Interactive_A_ChoosePlayer && Events[ mEventIndexActive ].EventType != NGameConstants.EEventType.Interactive_B_HelpOrHarm && Events[ mEventIndexActive ].EventType != NGameConstants.EEventType.Interactive_C_OtherPlayersStats ) GeneralManager.Instance.LogToFileOrConsole( "ERROR. Tag %OTHERPLAYER1% is not valid on non Interactive events.", false, true );
				try	{
					aText = aText.Substring(0, patternsIndexFound[i]) + NGameConstants.GameConstants.GetColorTagForPlayer( mInteractive_Player1 ) + GameManager.Instance.GetPlayerNameByColor( mInteractive_Player1 ) + "[-]" + aText.Substring( patternsIndexFound[i] + patternsLength[i] + 2);	
				} catch {
					aText = aText.Substring(0, patternsIndexFound[i]) + "UNKNOWN" + aText.Substring( patternsIndexFound[i] + patternsLength[i] + 2);
				}
				break;
				
			case "OTHERPLAYER2":
				if ( Events[ mEventIndexActive ].EventType != NGameConstants.EEventType.Interactive_A_ChoosePlayer && Events[ mEventIndexActive ].EventType != NGameConstants.EEventType.Interactive_C_OtherPlayersStats ) GeneralManager.Instance.LogToFileOrConsole( "ERROR. Tag %OTHERPLAYER2% is only valid on Interactive events type A and C.", false, true );
				try	{
					aText = aText.Substring(0, patternsIndexFound[i]) + NGameConstants.GameConstants.GetColorTagForPlayer( mInteractive_Player2 ) + GameManager.Instance.GetPlayerNameByColor( mInteractive_Player2 ) + "[-]" + aText.Substring( patternsIndexFound[i] + patternsLength[i] + 2);	
				} catch {
					aText = aText.Substring(0, patternsIndexFound[i]) + "UNKNOWN" + aText.Substring( patternsIndexFound[i] + patternsLength[i] + 2);
				}
				break;
			
			case "CURRENTLOCATION":
				// The location is inserted without a color tag, as its ToString text.
				aText = aText.Substring(0, patternsIndexFound[i]) + GameManager.Instance.GetPlayerCurrentLocation( GameManager.Instance.CurrentPlayerColor).ToString() + aText.Substring( patternsIndexFound[i] + patternsLength[i] + 2);
				break;
				
			case "HESHE":
			case "HIMHER":
			case "HISHER":
			case "HIMSELFHERSELF":
			case "BROTHERSISTER":
			case "MANWOMAN":
			case "KINGQUEEN":
			case "PRINCEPRINCESS":
			case "KNIGHTKNIGHTESS":
			case "MRMRS":
				// ChangePronounRelatedStuff gets the tag name, its position and its length and
				// does the splice into aText itself.
				ChangePronounRelatedStuff( ref aText, GameManager.Instance.CurrentPlayerColor, auxString, patternsIndexFound[i], patternsLength[i] );
				break;
				
			case "HESHE_OTHERPLAYER1":
			case "HIMHER_OTHERPLAYER1":
			case "HISHER_OTHERPLAYER1":
			case "HIMSELFHERSELF_OTHERPLAYER1":
			case "BROTHERSISTER_OTHERPLAYER1":
			case "MANWOMAN_OTHERPLAYER1":
			case "KINGQUEEN_OTHERPLAYER1":
			case "PRINCEPRINCESS_OTHERPLAYER1":
			case "KNIGHTKNIGHTESS_OTHERPLAYER1":
			case "MRMRS_OTHERPLAYER1":
				if ( Events[ mEventIndexActive ].EventType != NGameConstants.EEventType.Interactive_A_ChoosePlayer && Events[ mEventIndexActive ].EventType != NGameConstants.EEventType.Interactive_B_HelpOrHarm && Events[ mEventIndexActive ].EventType != NGameConstants.EEventType.Interactive_C_OtherPlayersStats ) GeneralManager.Instance.LogToFileOrConsole( "ERROR. Tag " + auxString + " is not valid on non Interactive events.", false, true );
				// Only the part before the first underscore is passed, so "HESHE_OTHERPLAYER1"
				// becomes "HESHE" with the first interactive player's color.
				ChangePronounRelatedStuff( ref aText, mInteractive_Player1, auxString.Substring( 0, auxString.IndexOf( '_' ) ), patternsIndexFound[i], patternsLength[i] );
				break;
				
			case "HESHE_OTHERPLAYER2":
			case "HIMHER_OTHERPLAYER2":
			case "HISHER_OTHERPLAYER2":
			case "HIMSELFHERSELF_OTHERPLAYER2":
			case "BROTHERSISTER_OTHERPLAYER2":
			case "MANWOMAN_OTHERPLAYER2":
			case "KINGQUEEN_OTHERPLAYER2":
			case "PRINCEPRINCESS_OTHERPLAYER2":
			case "KNIGHTKNIGHTESS_OTHERPLAYER2":
			case "MRMRS_OTHERPLAYER2":
				if ( Events[ mEventIndexActive ].EventType != NGameConstants.EEventType.Interactive_A_ChoosePlayer && Events[ mEventIndexActive ].EventType != NGameConstants.EEventType.Interactive_C_OtherPlayersStats ) GeneralManager.Instance.LogToFileOrConsole( "ERROR. Tag " + auxString + " is not valid on non Interactive events.", false, true );
				ChangePronounRelatedStuff( ref aText, mInteractive_Player2, auxString.Substring( 0, auxString.IndexOf( '_' ) ), patternsIndexFound[i], patternsLength[i] );
				break;
			
			default:
				// "%Verb_is_are%" upper-cases to "VERB_IS_ARE", loses "VERB_" and splits into "IS"
				// and "ARE". A player whose pronoun is "they" gets "are" and any other player gets
				// "is", lower-cased. An _OTHERPLAYER1 or _OTHERPLAYER2 suffix selects whose
				// pronoun is checked.
				if ( auxString.Contains( "VERB_" ) )
				{
					string stringToCheck = auxString.Replace( "VERB_", string.Empty );
					NGameConstants.EPlayerColor playerColorToCheck = GameManager.Instance.CurrentPlayerColor;
					
					//check for interactive tags
					if ( stringToCheck.Contains( "_OTHERPLAYER1" ) )
					{
						playerColorToCheck = mInteractive_Player1;
						stringToCheck = stringToCheck.Replace( "_OTHERPLAYER1", string.Empty );
					} else if ( stringToCheck.Contains( "_OTHERPLAYER2" ) ) {
						playerColorToCheck = mInteractive_Player2;
						stringToCheck = stringToCheck.Replace( "_OTHERPLAYER2", string.Empty );
					}
					else
					{
						playerColorToCheck = GameManager.Instance.CurrentPlayerColor;
					}
					
					string[] verb_BothForms = stringToCheck.Split( '_' );
					if ( verb_BothForms.Length != 2 )
					{
						GeneralManager.Instance.LogToFileOrConsole( "WARNING! Invalid verb tag (not 2 verb forms)", false, true );
						// Without exactly two forms the tag stays in the text; this break leaves
						// the switch.
						break;
					}
					
					if ( GameManager.Instance.GetPlayerPronounByColor( playerColorToCheck ).ToLower() == "they" )
					{
						aText = aText.Substring(0, patternsIndexFound[i]) + verb_BothForms[1].ToLower() + aText.Substring( patternsIndexFound[i] + patternsLength[i] + 2);
					}
					else
					{
						aText = aText.Substring(0, patternsIndexFound[i]) + verb_BothForms[0].ToLower() + aText.Substring( patternsIndexFound[i] + patternsLength[i] + 2);
					}
				}
				else
				{
					// An unrecognized tag stays in the text as written, percent signs included.
					GeneralManager.Instance.LogToFileOrConsole( "WARNING! PATTERN TAG UNRECONGNIZED: " + auxString, false, true );
				}
				break;
			}
		}
	}
}
