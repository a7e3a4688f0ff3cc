/*
 * Switches the map screen between its navigation modes and drives the pick-the-player-order step.
 * SetNavigationMode stores the mode and then calls ResetMode, which reads mNavigationMode, so the
 * mode must be set first. ResetMode turns off the other modes' containers and turns on the new
 * one, and for Shop, Challenge and PlayerOrderRandom it starts a coroutine that polls each frame
 * for a result. For the random order, OfflineGetPlayerOrderRandom and the online message both end
 * in OnlineSetChosenPlayerOrderRandom, whose flag lets CoWaitAndGetPlayerOrderRandom lay out two,
 * three or four slots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class MapNavigation : MonoBehaviour
{
	/// <summary>
	/// Rebuilds the screen for whatever is already in mNavigationMode. Map modes reload the
	/// location buttons and player icons, while overlay modes clear NGUI hover and selection so no
	/// highlight from the map stays on.
	/// </summary>
	private void ResetMode()
	{
		// ResetLocation and SetPlayersInTheirPositions run only for the two modes where a location
		// is picked on the map.
		if(mNavigationMode == ENavigationMode.School || mNavigationMode == ENavigationMode.Cafeteria)
		{
			ResetLocation();
			SetPlayersInTheirPositions();
		}
		else
		{
			UICamera.SetHoveredObjectToNull();
			UICamera.selectedObject = null;
		}
		
		switch(mNavigationMode)
		{
		// School hides every overlay container, shows the location signs and the clock, and places
		// the shop icon for this turn.
		case ENavigationMode.School:
			ShopContainer.SetActive(false);
			mCafeteriaLocationsContainer.SetActive(false);
			PlayerOrderContainer.SetActive(false);
			ChallengeContainer.SetActive(false);
			PlayerOrderRandomContainer.SetActive(false);
			EndingChooseNpcContainer.SetActive(false);
			WeekendInteractiveSlotsContainer.SetActive(false);
			ResultsPageContainer.SetActive(false);
			LocationsContainer.SetActive(true);
			TimeContainer.SetActive(true);
			
			UpdateShopLocationIcon();
			
			UICamera.defaultNavigationObject = mAuditoriumSign.gameObject;
			break;
		case ENavigationMode.Cafeteria:
			LocationsContainer.SetActive(false);
			ShopkeeperShopIcon.gameObject.SetActive(false);
			ShopContainer.SetActive(false);
			PlayerOrderContainer.SetActive(false);
			ChallengeContainer.SetActive(false);
			PlayerOrderRandomContainer.SetActive(false);
			EndingChooseNpcContainer.SetActive(false);
			WeekendInteractiveSlotsContainer.SetActive(false);	
			ResultsPageContainer.SetActive(false);
			
			// The cafeteria map uses one sprite whatever the time of day, unlike the school map.
			mMapSprite.sprite2D = MapCafeteria_Empty;
		
			CafeteriaTablesContainer.SetActive(true);
			TimeContainer.SetActive(true);
			mCafeteriaLocationsContainer.SetActive(true);
			
			UICamera.defaultNavigationObject = mTable1Button.gameObject;
			break;
		case ENavigationMode.Shop:
			// Shop mode plays its music and fades the background. With blur mode on it uses the
			// blur fader constants and builds a blur texture; otherwise it uses the no-blur
			// constants.
			GeneralManager.Instance.PlayMusicSong("DoktorFaibsMessage");
			
			if(GeneralManager.Instance.UseBlurMode)
			{
				FaderManager.Instance.FadeToAlpha(NGameConstants.GameConstants.FaderAlpha_BlurBg, NGameConstants.GameConstants.FaderSpeed_BlurBg, 0f, 1);
				BlurBackground.Instance.BuildAndActivateBlurTexture();
			}
			else
				FaderManager.Instance.FadeToAlpha(NGameConstants.GameConstants.FaderAlpha_NoBlurBg, NGameConstants.GameConstants.FaderSpeed_NoBlurBg, 0f, 1);
			
			DisableAllLocationButtons();
			
			TimeContainer.SetActive(false);
			LocationsContainer.SetActive(false);
			ShopkeeperShopIcon.gameObject.SetActive(false);
			
			PlayerOrderContainer.SetActive(false);
			ChallengeContainer.SetActive(false);
			PlayerOrderRandomContainer.SetActive(false);
			EndingChooseNpcContainer.SetActive(false);
			WeekendInteractiveSlotsContainer.SetActive(false);
			ResultsPageContainer.SetActive(false);
			
			// Cleared before ChooseItemsAvailable and the waiting coroutine start, so a ready
			// signal seen afterwards belongs to this shop visit.
			mShopReadyFlag = false;
			
			ShopManager.Instance.ChooseItemsAvailable();
			StartCoroutine( CoWaitForShopItemsAvailable() );
			break;
		case ENavigationMode.PlayerOrder:
			// The overlay modes below use a fixed fade of alpha 0.75 at speed 1.5. A blur texture
			// is built only when blur mode is on.
			FaderManager.Instance.FadeToAlpha(0.75f, 1.5f, 0f, 1);
			if(GeneralManager.Instance.UseBlurMode)
				BlurBackground.Instance.BuildAndActivateBlurTexture();
			
			ShopContainer.SetActive(false);
			mCafeteriaLocationsContainer.SetActive(false);
			ChallengeContainer.SetActive(false);
			PlayerOrderRandomContainer.SetActive(false);
			EndingChooseNpcContainer.SetActive(false);
			WeekendInteractiveSlotsContainer.SetActive(false);
			ResultsPageContainer.SetActive(false);
			
			PlayerOrderContainer.SetActive(true);
			
			ResetPlayerOrderList();
			
			// Each button is hovered and un-hovered in turn, then the challenge button is left
			// hovered and becomes the default navigation target.
			UICamera.hoveredObject = PlayerOrder_ChallengeButtonGO;
			UICamera.hoveredObject = null;
			
			UICamera.hoveredObject = PlayerOrder_RandomButtonGO;
			UICamera.hoveredObject = null;
			
			UICamera.hoveredObject = PlayerOrder_ChallengeButtonGO;
			UICamera.defaultNavigationObject = PlayerOrder_ChallengeButtonGO.gameObject;
			
			// In online mode the local player reports that this mode's start point has been
			// reached.
			if(GeneralManager.Instance.IsInOnlineMode)
			{
				GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
			}
			break;
		case ENavigationMode.Challenge:
			FaderManager.Instance.FadeToAlpha(0.75f, 1.5f, 0f, 1);
			
			if(GeneralManager.Instance.UseBlurMode)
				BlurBackground.Instance.BuildAndActivateBlurTexture();
			
			ShopContainer.SetActive(false);
			mCafeteriaLocationsContainer.SetActive(false);
			PlayerOrderContainer.SetActive(false);
			PlayerOrderRandomContainer.SetActive(false);
			EndingChooseNpcContainer.SetActive(false);
			WeekendInteractiveSlotsContainer.SetActive(false);
			ResultsPageContainer.SetActive(false);
		
			ChallengeContainer.SetActive(true);
			ChallengeButtonsContainer.SetActive(false);
			
			// The typewriter component is looked up once, on the first entry into Challenge mode,
			// and cached.
			if(mChallengeTextTypewriter == null)
				mChallengeTextTypewriter = ChallengeTextLabel.GetComponent<TypewriterEffect>();
			
			// Old challenge text is cleared. mChallengeWaitingToStart stays true until
			// CoWaitAndGetChallengeText receives the chosen challenge.
			ChallengeTextLabel.text = "";
			mChallengeTextStrings = null;
			mChallengeWaitingToStart = true;
			
			EventManager.Instance.ChooseChallenge();
			StartCoroutine( CoWaitAndGetChallengeText() );
			break;
		case ENavigationMode.PlayerOrderRandom:
			FaderManager.Instance.FadeToAlpha(0.75f, 1.5f, 0f, 1);
			
			if(GeneralManager.Instance.UseBlurMode)
				BlurBackground.Instance.BuildAndActivateBlurTexture();
			
			ShopContainer.SetActive(false);
			mCafeteriaLocationsContainer.SetActive(false);
			PlayerOrderContainer.SetActive(false);
			ChallengeContainer.SetActive(false);
			EndingChooseNpcContainer.SetActive(false);
			WeekendInteractiveSlotsContainer.SetActive(false);
			ResultsPageContainer.SetActive(false);
			
			PlayerOrderRandomContainer.SetActive(true);
			
			// All four slots start hidden. CoWaitAndGetPlayerOrderRandom shows only as many as
			// there are active players.
			RandomPlayer1Sprite.gameObject.SetActive(false);
			RandomPlayer2Sprite.gameObject.SetActive(false);
			RandomPlayer3Sprite.gameObject.SetActive(false);
			RandomPlayer4Sprite.gameObject.SetActive(false);
			
			PlayerOrderRandom_OkButtonGO.SetActive(false);
			
			// StartCoroutine runs the coroutine at once up to its first yield. If the order flag
			// is already set, the slots are laid out before the hover lines below run.
			StartCoroutine(CoWaitAndGetPlayerOrderRandom() );

			UICamera.hoveredObject = PlayerOrderRandom_OkButtonGO.gameObject;
			UICamera.hoveredObject = null;
			UICamera.hoveredObject = PlayerOrderRandom_OkButtonGO.gameObject;
			
			UICamera.selectedObject = PlayerOrderRandom_OkButtonGO.gameObject;
			UICamera.defaultNavigationObject = PlayerOrderRandom_OkButtonGO.gameObject;
			break;
		case ENavigationMode.WeekendInteractiveSlots:
			// Unlike the other overlays here, this mode fades without building a blur texture.
			FaderManager.Instance.FadeToAlpha(0.75f, 1.5f, 0f, 1);
			
			ShopContainer.SetActive(false);
			mCafeteriaLocationsContainer.SetActive(false);
			PlayerOrderContainer.SetActive(false);
			ChallengeContainer.SetActive(false);
			EndingChooseNpcContainer.SetActive(false);
			ResultsPageContainer.SetActive(false);
			
			WeekendInteractiveSlotsContainer.SetActive(true);
			
			// The slots animation is started with the player that EventManager picks to play the
			// interactive event.
			WeekendInteractiveSlotsContainer.GetComponent<WeekendInteractiveSlots>().StartSlotsAnimation( EventManager.Instance.GetPlayerToPlayInteractiveEvent() );
			
			WeekendInteractiveSlots_OkButtonGO.SetActive(false);
			
			UICamera.hoveredObject = WeekendInteractiveSlots_OkButtonGO.gameObject;
			UICamera.hoveredObject = null;
			UICamera.hoveredObject = WeekendInteractiveSlots_OkButtonGO.gameObject;
			
			UICamera.selectedObject = WeekendInteractiveSlots_OkButtonGO.gameObject;
			UICamera.defaultNavigationObject = WeekendInteractiveSlots_OkButtonGO.gameObject;
			break;
		case ENavigationMode.EndingChooseNpc:
			FaderManager.Instance.FadeToAlpha(0.75f, 1.5f, 0f, 1);
			
			if(GeneralManager.Instance.UseBlurMode)
				BlurBackground.Instance.BuildAndActivateBlurTexture();
			
			// Besides the other overlays, this mode also hides the clock, the location signs and
			// the shop icon, leaving only the ending panel.
			ShopContainer.SetActive(false);
			mCafeteriaLocationsContainer.SetActive(false);
			ChallengeContainer.SetActive(false);
			PlayerOrderRandomContainer.SetActive(false);
			PlayerOrderContainer.SetActive(false);
			TimeContainer.SetActive(false);
			WeekendInteractiveSlotsContainer.SetActive(false);
			LocationsContainer.SetActive(false);
			ShopkeeperShopIcon.gameObject.SetActive(false);
			ResultsPageContainer.SetActive(false);
			
			EndingChooseNpcContainer.SetActive(true);
			
			EndingChooseNpcManager.Instance.ResetEndingChooseNpc();
			
			UICamera.defaultNavigationObject = EndingChooseNpcManager.Instance.NpcPromButtons[0].gameObject;
			
			EndingBgContainer.SetActive(true);
			
			// Each ending bar takes its reference widget's size and slides into place. The offset
			// is 1.5 times the reference width, not its height: with a width of 400 the top bar
			// starts 600 units above its target, and the bottom bar starts the same distance below
			// its own.
			EndingBg_UpSprite.width = EndingBg_UpReference.width;
			EndingBg_UpSprite.height = EndingBg_UpReference.height;
			EndingBg_UpTweenP.from = EndingBg_UpReference.transform.localPosition + Vector3.up*EndingBg_UpReference.width*1.5f;
			EndingBg_UpTweenP.to = EndingBg_UpReference.transform.localPosition;
			EndingBg_UpTweenP.ResetAndPlayForward();
			
			EndingBg_DownSprite.width = EndingBg_DownReference.width;
			EndingBg_DownSprite.height = EndingBg_DownReference.height;
			EndingBg_DownTweenP.from = EndingBg_DownReference.transform.localPosition - Vector3.up*EndingBg_DownReference.width*1.5f;
			EndingBg_DownTweenP.to = EndingBg_DownReference.transform.localPosition;
			EndingBg_DownTweenP.ResetAndPlayForward();
			
			if(GeneralManager.Instance.IsInOnlineMode)
			{
				GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
			}
			
			break;
		case ENavigationMode.ResultsPage:
			FaderManager.Instance.FadeToAlpha(0.75f, 1.5f, 0f, 1);
			
			if(GeneralManager.Instance.UseBlurMode)
				BlurBackground.Instance.BuildAndActivateBlurTexture();
			
			ShopContainer.SetActive(false);
			mCafeteriaLocationsContainer.SetActive(false);
			ChallengeContainer.SetActive(false);
			PlayerOrderRandomContainer.SetActive(false);
			PlayerOrderContainer.SetActive(false);
			TimeContainer.SetActive(false);
			WeekendInteractiveSlotsContainer.SetActive(false);
			LocationsContainer.SetActive(false);
			ShopkeeperShopIcon.gameObject.SetActive(false);
			EndingChooseNpcContainer.SetActive(false);
			
			ResultsPageContainer.SetActive(true);
			
			break;
		}
	}
	
	/// <summary>
	/// Places the shopkeeper icon over this turn's shop location, sizing its height to the shared
	/// character icon reference. A turn with no shop location (None) hides the icon.
	/// </summary>
	public void UpdateShopLocationIcon()
	{
		NGameConstants.ESchoolLocation lLocation = GameManager.Instance.GetShopLocationForThisTurn();
		
		if(lLocation != NGameConstants.ESchoolLocation.None)
		{
			ShopkeeperShopIcon.gameObject.SetActive( true );
			
			ShopkeeperShopIcon.height = GameManager.Instance.CharIconReference.height;
			
			ShopkeeperShopIcon.transform.position = GetShopIconPositionByEnum(lLocation);
		}
		else
		{
			ShopkeeperShopIcon.gameObject.SetActive( false );
		}
	}
	
	/// <summary>
	/// Polls each frame until EventManager reports a chosen challenge, meaning a value other than
	/// -1. It then shows the first text page and starts the typewriter. GetChosenChallengeText must
	/// return at least one string, or indexing page 0 fails.
	/// </summary>
	private IEnumerator CoWaitAndGetChallengeText()
	{
		while(EventManager.Instance.GetChosenChallenge() == -1)
		{
			yield return null;
		}
		
		if(GeneralManager.Instance.IsInOnlineMode)
		{
			GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
		}
		
		mChallengeWaitingToStart = false;
		mChallengeTextStrings = EventManager.Instance.GetChosenChallengeText();
		mChallengeTextStringsIndex = 0;
		
		ChallengeTextLabel.text = mChallengeTextStrings[mChallengeTextStringsIndex];
		mChallengeTextTypewriter.ResetToBeginningAndPlay();
		mChallengeWaitingForText = true;
	}
	
	/// <summary>
	/// The offline path computes the order locally and passes it through the same setter the online
	/// message uses, so CoWaitAndGetPlayerOrderRandom is released the same way in both modes.
	/// </summary>
	private void OfflineGetPlayerOrderRandom()
	{
		int lPlayerNumber, lEnumPlayerColor1, lEnumPlayerColor2, lEnumPlayerColor3, lEnumPlayerColor4;
		
		CalculateAndGetPlayerOrderRandom(out lPlayerNumber, out lEnumPlayerColor1, out lEnumPlayerColor2, out lEnumPlayerColor3, out lEnumPlayerColor4);
		
		OnlineSetChosenPlayerOrderRandom(lPlayerNumber, (NGameConstants.EPlayerColor)lEnumPlayerColor1, (NGameConstants.EPlayerColor)lEnumPlayerColor2,
			(NGameConstants.EPlayerColor)lEnumPlayerColor3, (NGameConstants.EPlayerColor)lEnumPlayerColor4);
	}
	
	/// <summary>
	/// Shuffles a copy of ActivePlayers with a Fisher–Yates pass; Random.Range with int arguments
	/// excludes its maximum, so each pick falls in 0..count. For example, with [Blue, Green, Red]
	/// the first pass swaps a random index 0..2 into slot 2, the second pass swaps 0..1 into slot
	/// 1, and then the loop stops. An empty player list fails at lResult[0], and players beyond the
	/// fourth are dropped.
	/// </summary>
	public void CalculateAndGetPlayerOrderRandom(out int aPlayerNumber, out int aEnumPlayerColor1, out int aEnumPlayerColor2, out int aEnumPlayerColor3, out int aEnumPlayerColor4)
	{
		List<NGameConstants.EPlayerColor> lResult = new List<NGameConstants.EPlayerColor>(GameManager.Instance.ActivePlayers);  // Copy the list, the original must stay untouched.
        int count = lResult.Count;
        while (count > 1)
        {
            count--;
            int iToSwap = (int)Random.Range(0, count + 1);
            NGameConstants.EPlayerColor value = lResult[iToSwap];
            lResult[iToSwap] = lResult[count];
            lResult[count] = value;
        }
		
		// Unused outputs stay 0, so callers must use aPlayerNumber to know how many colours are
		// real.
		aEnumPlayerColor2 = 0;
		aEnumPlayerColor3 = 0;
		aEnumPlayerColor4 = 0;
		
		aPlayerNumber = lResult.Count;
		aEnumPlayerColor1 = (int)lResult[0];
		
		if(aPlayerNumber >= 2)
			aEnumPlayerColor2 = (int)lResult[1];
		if(aPlayerNumber >= 3)
			aEnumPlayerColor3 = (int)lResult[2];
		if(aPlayerNumber >= 4)
			aEnumPlayerColor4 = (int)lResult[3];
	}
	
	/// <summary>
	/// Stores the received order and sets the flag that CoWaitAndGetPlayerOrderRandom waits on. If
	/// the count does not match the local player list, it logs and returns without setting the
	/// flag, so the coroutine keeps waiting.
	/// </summary>
	public void OnlineSetChosenPlayerOrderRandom(int aPlayerNumber, NGameConstants.EPlayerColor aPlayerColor1, NGameConstants.EPlayerColor aPlayerColor2,
												NGameConstants.EPlayerColor aPlayerColor3, NGameConstants.EPlayerColor aPlayerColor4)
	{
		if(GameManager.Instance.ActivePlayers.Count != aPlayerNumber)
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR! Player number mismatch in OnlineSetChosenPlayerOrderRandom! Got: " + aPlayerNumber + ", Had: " + GameManager.Instance.ActivePlayers.Count, true, false);
			return;
		}
		
		// Any earlier order is cleared first. mChallengePlayerOrder must already exist, because
		// Add is called without a null check.
		if(mChallengePlayerOrder != null && mChallengePlayerOrder.Count > 0)
			ResetPlayerOrderList();
		
		mChallengePlayerOrder.Add(aPlayerColor1);
		
		if(aPlayerNumber >= 2)
		{
			mChallengePlayerOrder.Add(aPlayerColor2);
		}
		if(aPlayerNumber >= 3)
		{
			mChallengePlayerOrder.Add(aPlayerColor3);
		}
		if(aPlayerNumber >= 4)
		{
			mChallengePlayerOrder.Add(aPlayerColor4);
		}
		
		// The flag is set last, so the waiting coroutine only sees a complete list.
		mOnlineSetChallengeOrderFlag = true;
	}
	
	private IEnumerator CoWaitAndGetPlayerOrderRandom()
	{
		while(!mOnlineSetChallengeOrderFlag)
		{
			yield return null;
		}
		
		// The flag is consumed right away so the next time this mode is entered, the coroutine
		// waits for a new order.
		mOnlineSetChallengeOrderFlag = false;
		
		RandomPlayer1Sprite.gameObject.SetActive(false);
		RandomPlayer2Sprite.gameObject.SetActive(false);
		RandomPlayer3Sprite.gameObject.SetActive(false);
		RandomPlayer4Sprite.gameObject.SetActive(false);
		
		PlayerOrderRandomSlots lSlots = PlayerOrderRandomContainer.GetComponent<PlayerOrderRandomSlots>();
		
		// Two, three and four players each have their own set of layout containers. Any other
		// count, including one player, only logs and leaves every slot hidden.
		switch(GameManager.Instance.ActivePlayers.Count)
		{
		case 2:
			RandomPlayer1Darker.enabled = true;
			RandomPlayer2Darker.enabled = true;
			
			RandomPlayer1Sprite.gameObject.SetActive(true);
			// AdjustToWidget fits each slot sprite onto the layout container for this player
			// count.
			RandomPlayer1Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(Random_2Players_Player1Container, false);
			RandomPlayer2Sprite.gameObject.SetActive(true);
			RandomPlayer2Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(Random_2Players_Player2Container, false);
			
			// Unused slot positions are passed as null to the slots component.
			lSlots.SetSlotSprites(RandomPlayer1Sprite, RandomPlayer2Sprite, null, null);
			lSlots.SetDarkerSprites(RandomPlayer1Darker, RandomPlayer2Darker, null, null);
			lSlots.SetLabels(RandomPlayer1NameLabel, RandomPlayer2NameLabel, null, null);
			lSlots.StartSlotsAnimation( mChallengePlayerOrder );
			break;
		case 3:
			RandomPlayer1Darker.enabled = true;
			RandomPlayer2Darker.enabled = true;
			RandomPlayer3Darker.enabled = true;
			
			RandomPlayer1Sprite.gameObject.SetActive(true);
			RandomPlayer1Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(Random_3Players_Player1Container, false);
			RandomPlayer2Sprite.gameObject.SetActive(true);
			RandomPlayer2Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(Random_3Players_Player2Container, false);
			RandomPlayer3Sprite.gameObject.SetActive(true);
			RandomPlayer3Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(Random_3Players_Player3Container, false);
			
			lSlots.SetSlotSprites(RandomPlayer1Sprite, RandomPlayer2Sprite, RandomPlayer3Sprite, null);
			lSlots.SetDarkerSprites(RandomPlayer1Darker, RandomPlayer2Darker, RandomPlayer3Darker, null);
			lSlots.SetLabels(RandomPlayer1NameLabel, RandomPlayer2NameLabel, RandomPlayer3NameLabel, null);
			lSlots.StartSlotsAnimation( mChallengePlayerOrder );
			break;
		case 4:
			RandomPlayer1Darker.enabled = true;
			RandomPlayer2Darker.enabled = true;
			RandomPlayer3Darker.enabled = true;
			RandomPlayer4Darker.enabled = true;
			
			RandomPlayer1Sprite.gameObject.SetActive(true);
			RandomPlayer1Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(Random_4Players_Player1Container, false);
			RandomPlayer2Sprite.gameObject.SetActive(true);
			RandomPlayer2Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(Random_4Players_Player2Container, false);
			RandomPlayer3Sprite.gameObject.SetActive(true);
			RandomPlayer3Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(Random_4Players_Player3Container, false);
			RandomPlayer4Sprite.gameObject.SetActive(true);
			RandomPlayer4Sprite.GetComponent<AdjustToWidget>().SetReferenceWidget(Random_4Players_Player4Container, false);
			
			lSlots.SetSlotSprites(RandomPlayer1Sprite, RandomPlayer2Sprite, RandomPlayer3Sprite, RandomPlayer4Sprite);
			lSlots.SetDarkerSprites(RandomPlayer1Darker, RandomPlayer2Darker, RandomPlayer3Darker, RandomPlayer4Darker);
			lSlots.SetLabels(RandomPlayer1NameLabel, RandomPlayer2NameLabel, RandomPlayer3NameLabel, RandomPlayer4NameLabel);
			lSlots.StartSlotsAnimation( mChallengePlayerOrder );
			break;
		default:
			GeneralManager.Instance.LogToFileOrConsole("Invalid number of players! " + GameManager.Instance.ActivePlayers.Count, true, false);
			break;
		}
	}
	
	/// <summary>
	/// Applies the border sprite for the given colour to a sprite and, if given, to a button's
	/// normal state. A colour not handled here leaves both unchanged.
	/// </summary>
	private void SetPlayerBorderSprite(NGameConstants.EPlayerColor aPlayerColor, UI2DSprite aSpriteToSet, UIButton aButton)
	{
		switch(aPlayerColor)
		{
		case NGameConstants.EPlayerColor.Blue:
			aSpriteToSet.sprite2D = PlayerIconBorderBlue;
			if(aButton != null)
				aButton.normalSprite2D = PlayerIconBorderBlue;
			break;
		case NGameConstants.EPlayerColor.Green:
			aSpriteToSet.sprite2D = PlayerIconBorderGreen;
			if(aButton != null)
				aButton.normalSprite2D = PlayerIconBorderGreen;
			break;
		case NGameConstants.EPlayerColor.Red:
			aSpriteToSet.sprite2D = PlayerIconBorderRed;
			if(aButton != null)
				aButton.normalSprite2D = PlayerIconBorderRed;
			break;
		case NGameConstants.EPlayerColor.Yellow:
			aSpriteToSet.sprite2D = PlayerIconBorderYellow;
			if(aButton != null)
				aButton.normalSprite2D = PlayerIconBorderYellow;
			break;
		}
	}
	
	public void SetNavigationMode(ENavigationMode aNavigationMode)
	{
		// Calling this with the current mode still runs the full ResetMode setup again.
		mNavigationMode = aNavigationMode;
		ResetMode();
	}
	
	public ENavigationMode GetNavigationMode()
	{
		return mNavigationMode;
	}
	
	/// <summary>
	/// Restores the empty map for the current turn type without touching the location buttons. Turn
	/// types other than School and Cafeteria leave the map as it is.
	/// </summary>
	public void TemporarySetMapToNone()
	{	
		switch(GameManager.Instance.GetCurrentTurnType())
		{
		case NGameConstants.ETurnType.School:
			mMapSprite.sprite2D = (StatsManager.Instance.GetTimeOfDay() == 0) ? MapNone : MapEveningNone;
			CafeteriaTablesContainer.SetActive(false);
			break;
		case NGameConstants.ETurnType.Cafeteria:
			mMapSprite.sprite2D = MapCafeteria_Empty;
			CafeteriaTablesContainer.SetActive(true);
			break;
		}
	}
	
	public void SetMapToCity()
	{
		mMapSprite.sprite2D = MapCity;
		CafeteriaTablesContainer.SetActive(false);
	}
	
	/// <summary>
	/// Puts the map back to its empty state for the current turn type. Location buttons are reset
	/// only when the navigation mode matches that turn type.
	/// </summary>
	private void ResetLocation()
	{
		switch(GameManager.Instance.GetCurrentTurnType())
		{
		case NGameConstants.ETurnType.School:
			mMapSprite.sprite2D = (StatsManager.Instance.GetTimeOfDay() == 0) ? MapNone : MapEveningNone;
			CafeteriaTablesContainer.SetActive(false);
			
			if(mNavigationMode == ENavigationMode.School)
			{
				// Clearing the hover and disabled sprites removes the player-coloured art that the
				// hover and confirm methods assign. The normal sprites go back to the plain
				// versions.
				mBathroomsSign.hoverSprite2D = null;
				mBathroomsSign.disabledSprite2D = null;
				mClassSign.hoverSprite2D = null;
				mClassSign.disabledSprite2D = null;
				mGymSign.hoverSprite2D = null;
				mGymSign.disabledSprite2D = null;
				mAuditoriumSign.hoverSprite2D = null;
				mAuditoriumSign.disabledSprite2D = null;
				mOutdoorsSign.hoverSprite2D = null;
				mOutdoorsSign.disabledSprite2D = null;
				mLibrarySign.hoverSprite2D = null;
				mLibrarySign.disabledSprite2D = null;
				
				mBathroomsSign.normalSprite2D = BathroomsNone;
				mClassSign.normalSprite2D = ClassNone;
				mGymSign.normalSprite2D = GymNone;
				mAuditoriumSign.normalSprite2D = AuditoriumNone;
				mOutdoorsSign.normalSprite2D = OutdoorsNone;
				mLibrarySign.normalSprite2D = LibraryNone;
				
				// Only free locations are re-enabled. Taken ones keep whatever enabled state they
				// already had.
				if(GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Bathrooms))
				{
					mBathroomsSign.isEnabled = true;
					mBathroomsTrigger.enabled = true;
				}
				if(GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Class))
				{
					mClassSign.isEnabled = true;
					mClassTrigger.enabled = true;
				}
				if(GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Gym))
				{
					mGymSign.isEnabled = true;
					mGymTrigger.enabled = true;
				}
				if(GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Auditorium))
				{
					mAuditoriumSign.isEnabled = true;
					mAuditoriumTrigger.enabled = true;
				}
				if(GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Outdoors))
				{
					mOutdoorsSign.isEnabled = true;
					mOutdoorsTrigger.enabled = true;
				}
				if(GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Library))
				{
					mLibrarySign.isEnabled = true;
					mLibraryTrigger.enabled = true;
				}
			}
			
			break;
		case NGameConstants.ETurnType.Cafeteria:
			mMapSprite.sprite2D = MapCafeteria_Empty;
			CafeteriaTablesContainer.SetActive(true);
			
			if(mNavigationMode == ENavigationMode.Cafeteria)
			{
				// All five tables are enabled here. Whether a seat is free is checked later, when
				// a table is hovered.
				mTable1Button.isEnabled = true;
				mTable2Button.isEnabled = true;
				mTable3Button.isEnabled = true;
				mTable4Button.isEnabled = true;
				mTable5Button.isEnabled = true;
			}
			break;
		}
		
		// Hover and selection are cleared in every branch so that nothing stays highlighted after
		// the reset.
		UICamera.SetHoveredObjectToNull();
		UICamera.selectedObject = null;
	}
	
	/// <summary>
	/// Moves all four player icons to the single start point for the current turn type, passing the
	/// same position for all four players.
	/// </summary>
	private void SetPlayersLocationStart()
	{
		switch(GameManager.Instance.GetCurrentTurnType())
		{
		case NGameConstants.ETurnType.School:
			SetPlayersInLocations(mStartingPosition.position, mStartingPosition.position, mStartingPosition.position, mStartingPosition.position);
			break;
		case NGameConstants.ETurnType.Cafeteria:
			SetPlayersInLocations(mStartingPosition_Cafe.position, mStartingPosition_Cafe.position, mStartingPosition_Cafe.position, mStartingPosition_Cafe.position);
			break;
		}	
	}
}
