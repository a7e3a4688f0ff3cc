/*
 * Runs the map screen each frame and turns map locations into scene positions. Update glides the
 * current player's icon toward mDesiredPlayerIconPosition, snaps the previous player's icon into
 * place when the turn passes, and then handles input for the active mode: school clicks, shop and
 * challenge text advancing, and the results count-up. In School and Cafeteria modes, LateUpdate
 * turns a direction-key press made while nothing is hovered into NGUI keyboard or controller
 * navigation by hovering the first free location or table. OnlineSafeSetNavigationAndEvent brings
 * the mode, event and scene in line with given values, changing only what differs. The position
 * getters fall back to a default transform on unknown input.
 */
using UnityEngine;

public partial class MapNavigation : MonoBehaviour
{
	public enum ENavigationMode {School, Cafeteria, Shop, PlayerOrder, Challenge, PlayerOrderRandom, WeekendInteractiveSlots, EndingChooseNpc, ResultsPage};
	
	/// <summary>
	/// Applies the mode, then the event, then the scene, each only if it differs, and returns true
	/// if any of them changed. An empty aEventActive skips the event step and -1 skips the scene
	/// step. If no event has the given name, it returns false at that point, even when the mode was
	/// already switched above.
	/// </summary>
	public bool OnlineSafeSetNavigationAndEvent(ENavigationMode aNavMode, string aEventActive, int aEventScene)
	{
		bool wereDifferences = false;
		
		// Check the navigation mode
		if(mNavigationMode != aNavMode)
		{
			wereDifferences = true;
			SetNavigationMode(aNavMode);
		}
		
		// Check the event
		if(aEventActive != string.Empty && EventManager.Instance.GetCurrentActiveEventName() != aEventActive)
		{
			wereDifferences = true;
			int targetEvent = -1;
			
			// Picks the index of the first event whose EventName matches exactly.
			for(int i=0; i<EventManager.Instance.Events.Length; i++)
			{
				if(EventManager.Instance.Events[i].EventName == aEventActive)
				{
					targetEvent = i;
					break;
				}
			}

			if(targetEvent == -1) 
			{
				// Event not found! Error, break out
				return false;
			}

			EventManager.Instance.StartEvent(targetEvent);	
		}
		
		// Check the scene
		if(aEventScene != -1 && EventManager.Instance.GetCurrentActiveEventScene() != aEventScene)
		{
			wereDifferences = true;
			EventManager.Instance.L_AdvanceStepCurrentEvent(true, aEventScene);
		}
		
		
		return wereDifferences;
	}
	
	void Update()
	{		
		// Only the current player's icon moves. Both axes share the same mVelX/mVelY velocity
		// state, whichever colour is active, and PositionTime sets the SmoothDamp smoothing time.
		switch(GameManager.Instance.CurrentPlayerColor)
		{
		case NGameConstants.EPlayerColor.Blue:
			mPlayerIconBlue.position = new Vector3(Mathf.SmoothDamp(mPlayerIconBlue.position.x, mDesiredPlayerIconPosition.x, ref mVelX, PositionTime), Mathf.SmoothDamp(mPlayerIconBlue.position.y, mDesiredPlayerIconPosition.y, ref mVelY, PositionTime), 0);
			break;
		case NGameConstants.EPlayerColor.Green:
			mPlayerIconGreen.position = new Vector3(Mathf.SmoothDamp(mPlayerIconGreen.position.x, mDesiredPlayerIconPosition.x,  ref mVelX, PositionTime), Mathf.SmoothDamp(mPlayerIconGreen.position.y, mDesiredPlayerIconPosition.y, ref mVelY, PositionTime), 0);
			break;
		case NGameConstants.EPlayerColor.Red:
			mPlayerIconRed.position = new Vector3(Mathf.SmoothDamp(mPlayerIconRed.position.x, mDesiredPlayerIconPosition.x, ref mVelX, PositionTime), Mathf.SmoothDamp(mPlayerIconRed.position.y, mDesiredPlayerIconPosition.y, ref mVelY, PositionTime), 0);
			break;
		case NGameConstants.EPlayerColor.Yellow:
			mPlayerIconYellow.position = new Vector3(Mathf.SmoothDamp(mPlayerIconYellow.position.x, mDesiredPlayerIconPosition.x, ref mVelX, PositionTime), Mathf.SmoothDamp(mPlayerIconYellow.position.y, mDesiredPlayerIconPosition.y, ref mVelY, PositionTime), 0);
			break;
		}
		
		// On a turn change, the outgoing player's icon is snapped to last frame's target so it
		// does not stay partway along its glide.
		if (GameManager.Instance.CurrentPlayerColor != mPreviousPlayer)
		{
			
			switch (mPreviousPlayer)
			{
			case NGameConstants.EPlayerColor.Blue :				mPlayerIconBlue.position = mPreviousPlayerIconDesiredPosition;				break;
			case NGameConstants.EPlayerColor.Green :				mPlayerIconGreen.position = mPreviousPlayerIconDesiredPosition;				break;
			case NGameConstants.EPlayerColor.Red :				mPlayerIconRed.position = mPreviousPlayerIconDesiredPosition;				break;
			case NGameConstants.EPlayerColor.Yellow :			mPlayerIconYellow.position = mPreviousPlayerIconDesiredPosition;				break;
			default :																			break;
			}
			mPreviousPlayer = GameManager.Instance.CurrentPlayerColor;
		}
		// This must come after the turn-change check: it stores this frame's target so a change on
		// the next frame snaps to it.
		mPreviousPlayerIconDesiredPosition = mDesiredPlayerIconPosition;
		
		
		
		
		// Update depending on the nav mode
		if(mNavigationMode == ENavigationMode.School)
		{		
			// mSfxFrameCheckNone is a pending frame stamp, with -1 meaning none. Once more than
			// two frames have passed since it was set (set at frame 100, acted on from frame 103),
			// the hover-sound location is reset to None if the pointer is over the UI root, and
			// the check is cleared either way.
			if(mSfxFrameCheckNone != -1)
			{
				if(Time.frameCount > mSfxFrameCheckNone+2)
				{
					if(UICamera.hoveredObject == UIRoot.list[0].gameObject)
					{
						mLastLocationHoveredForSfx = NGameConstants.ESchoolLocation.None;
						mLastLocationHoveredForSfxFrame = Time.frameCount;
					}
					mSfxFrameCheckNone = -1;
				}
			}
			
			// CHECK MOUSE
			if(InputManager.Instance.IsCurrentControlTypeMouse() && InputManager.Instance.IsMouseButtonDown())
			{	
				// Each click point is converted to world space and tested against the trigger
				// colliders in this fixed order. Only the first location that contains it gets
				// OnClick, even if triggers overlap.
				if(mBathroomsTrigger.bounds.Contains(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
				{
					mBathroomsSign.OnClick();
				}
				else if(mClassTrigger.bounds.Contains(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
				{
					mClassSign.OnClick();
				}
				else if(mGymTrigger.bounds.Contains(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
				{
					mGymSign.OnClick();
				}
				else if(mAuditoriumTrigger.bounds.Contains(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
				{
					mAuditoriumSign.OnClick();
				}
				else if(mOutdoorsTrigger.bounds.Contains(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
				{
					mOutdoorsSign.OnClick();
				}
				else if(mLibraryTrigger.bounds.Contains(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
				{
					mLibrarySign.OnClick();
				}
			}
		}
		else if(mNavigationMode == ENavigationMode.Shop)
		{
			// The advance key moves the shop on only when the shop is ready and waiting for an
			// action. Otherwise key presses here are ignored.
			if(mShopReadyFlag)
			{
				if(mShopWaitingForAction)
				{
					if(InputManager.Instance.IsAdvanceTextKeyDown())
					{
						AdvanceStepShop();
					}
				}
			}
		}
		else if(mNavigationMode == ENavigationMode.Challenge)
		{
			// Buttons appear once the typewriter is done and the last string is reached. With 3
			// strings, index 2 satisfies 2 >= 3-1. Null strings never show the buttons.
			if(mChallengeTextTypewriter.IsTextFinished() && !ChallengeButtonsContainer.activeInHierarchy)
			{
				if(mChallengeTextStrings != null && mChallengeTextStringsIndex >= mChallengeTextStrings.Length-1)
				{
					ActivateChallengeButtons();
					mChallengeWaitingForText = false;
				}
			}
			
			// While the challenge is waiting to start, the advance key does nothing, and it only
			// works while text is still being stepped through.
			if (!mChallengeWaitingToStart)
			{
				if (mChallengeWaitingForText && InputManager.Instance.IsAdvanceTextKeyDown())
				{
					AdvanceStepChallenge();
					AudioController.Play("Event_AdvanceText");
				}
			}
		}
		else if(mNavigationMode == ENavigationMode.ResultsPage)
		{
			// Timer frame updates
			if(mAuxResultTimer_ActiveFlag)
			{
				// Count-up animation: each frame the step is added and the label shows the
				// truncated integer plus the suffix. With current 9.6 and step 0.5, the value
				// becomes 10.1 and the label shows "10".
				mAuxResultTimer_CountCurrent += mAuxResultTimer_CountStep;
				mAuxResultTimer_TargetLabel.text = ((int)mAuxResultTimer_CountCurrent).ToString() + mAuxResultTimer_StringAux;
				
				// When the target is reached or passed, the label is set to the exact target so an
				// overshoot is never shown. Otherwise the step is recalculated for the next frame.
				if(mAuxResultTimer_CountCurrent >= mAuxResultTimer_CountTarget)
				{
					mAuxResultTimer_ActiveFlag = false;
					mAuxResultTimer_TargetLabel.text = ((int)mAuxResultTimer_CountTarget).ToString() + mAuxResultTimer_StringAux;
				}
				else
				{
					Results_CalculateTimerStep();
				}
			}
			else if(mResultsReadyToSkip)
			{
				// Input is forced to allowed every frame while the page waits, so the advance key
				// can dismiss it and start the epilogue credits.
				InputManager.Instance.ForceOverrideSetInputAllowed();
				if(InputManager.Instance.IsAdvanceTextKeyDown())
				{
					ResultsPageContainer.SetActive(false);
					
					EventManager.Instance.StartEpilogueCredits();
				}
			}
		}
	}
	
	
	
	

	void LateUpdate()
	{
		// Check for NGUI navigation , note late update to accomodate the navigation code
		if(mNavigationMode == ENavigationMode.School)
		{
			// Check for navigation keys
			if(UICamera.hoveredObject == null || UICamera.hoveredObject == UIRoot.list[0].gameObject)
			{
				if(InputManager.Instance.IsAnyDirectionKeyDown())
				{
					// Focus goes back to the default navigation object, and a synthetic UpArrow is
					// sent so NGUI's key handlers run once for it.
					UICamera.controller.current = UICamera.defaultNavigationObject;
					if(UICamera.onKey != null)
						UICamera.onKey(UICamera.defaultNavigationObject, KeyCode.UpArrow);

					// Change scheme
					if(InputManager.Instance.IsAnyDirectionKeyDownFromKeyboard())
					{
						UICamera.currentScheme = UICamera.ControlScheme.Keyboard;
					}
					else if(InputManager.Instance.IsAnyDirectionKeyDownFromAnyJoystickAxis())
					{
						UICamera.currentScheme = UICamera.ControlScheme.Controller;
					}

					// Fixed priority: Auditorium, Class, Library, Outdoors, Gym, Bathrooms. The
					// first free one is hovered, and if none is free the hover is left unchanged.
					if(GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Auditorium))
					{
						UICamera.hoveredObject = mAuditoriumSign.gameObject;
					}
					else if(GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Class))
					{
						UICamera.hoveredObject = mClassSign.gameObject;
					}
					else if(GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Library))
					{
						UICamera.hoveredObject = mLibrarySign.gameObject;
					}
					else if(GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Outdoors))
					{
						UICamera.hoveredObject = mOutdoorsSign.gameObject;
					}
					else if(GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Gym))
					{
						UICamera.hoveredObject = mGymSign.gameObject;
					}
					else if(GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Bathrooms))
					{
						UICamera.hoveredObject = mBathroomsSign.gameObject;
					}
					
				}
			}
		}
		else if(mNavigationMode == ENavigationMode.Cafeteria)
		{
			if(UICamera.hoveredObject == null || UICamera.hoveredObject == UIRoot.list[0].gameObject)
			{
				if(InputManager.Instance.IsAnyDirectionKeyDown())
				{
					UICamera.controller.current = UICamera.defaultNavigationObject;
					if(UICamera.onKey != null)
						UICamera.onKey(UICamera.defaultNavigationObject, KeyCode.UpArrow);

					// Change scheme
					if(InputManager.Instance.IsAnyDirectionKeyDownFromKeyboard())
					{
						UICamera.currentScheme = UICamera.ControlScheme.Keyboard;
					}
					else if(InputManager.Instance.IsAnyDirectionKeyDownFromAnyJoystickAxis())
					{
						UICamera.currentScheme = UICamera.ControlScheme.Controller;
					}
					

					// Tables are tried in the order 5, 1, 2, 3, 4. Each is hovered only if the
					// seat returned for this turn at that table is free.
					if(GameManager.Instance.IsCafeteriaLocationFree(GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(5)))
					{
						UICamera.hoveredObject = mTable5Button.gameObject;
					}
					else if(GameManager.Instance.IsCafeteriaLocationFree(GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(1)))
					{
						UICamera.hoveredObject = mTable1Button.gameObject;
					}
					else if(GameManager.Instance.IsCafeteriaLocationFree(GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(2)))
					{
						UICamera.hoveredObject = mTable2Button.gameObject;
					}
					else if(GameManager.Instance.IsCafeteriaLocationFree(GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(3)))
					{
						UICamera.hoveredObject = mTable3Button.gameObject;
					}
					else if(GameManager.Instance.IsCafeteriaLocationFree(GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(4)))
					{
						UICamera.hoveredObject = mTable4Button.gameObject;
					}
					
				}
			}
		}
	}

	/// <summary>
	/// Locations without a case here, such as None, resolve to the starting position. Converting
	/// the transform's Vector3 position to Vector2 drops z.
	/// </summary>
	Vector2 GetLocationPositionByEnum(NGameConstants.ESchoolLocation aLocation)
	{
		switch(aLocation)
		{
		case NGameConstants.ESchoolLocation.Bathrooms : return mBathroomsPosition.position;
		case NGameConstants.ESchoolLocation.Class :  return mClassPosition.position;
		case NGameConstants.ESchoolLocation.Gym :  return mGymPosition.position;
		case NGameConstants.ESchoolLocation.Auditorium :  return mAuditoriumPosition.position;
		case NGameConstants.ESchoolLocation.Outdoors :  return mOutdoorsPosition.position;
		case NGameConstants.ESchoolLocation.Library :  return mLibraryPosition.position;
		}
		return mStartingPosition.position;
	}
	/// <summary>
	/// "TableN_k" maps to element k-1 of mTableNPositions, so each array needs at least four
	/// entries. Any other string, including empty, returns the cafeteria starting position.
	/// </summary>
	public Vector2 GetCafeteriaLocationPositionByString(string aLocation)
	{
		switch(aLocation)
		{
		case "Table1_1": return mTable1Positions[0].position;
		case "Table1_2": return mTable1Positions[1].position;
		case "Table1_3": return mTable1Positions[2].position;
		case "Table1_4": return mTable1Positions[3].position;
		
		case "Table2_1": return mTable2Positions[0].position;
		case "Table2_2": return mTable2Positions[1].position;
		case "Table2_3": return mTable2Positions[2].position;
		case "Table2_4": return mTable2Positions[3].position;

		case "Table3_1": return mTable3Positions[0].position;
		case "Table3_2": return mTable3Positions[1].position;
		case "Table3_3": return mTable3Positions[2].position;
		case "Table3_4": return mTable3Positions[3].position;

		case "Table4_1": return mTable4Positions[0].position;
		case "Table4_2": return mTable4Positions[1].position;
		case "Table4_3": return mTable4Positions[2].position;
		case "Table4_4": return mTable4Positions[3].position;

		case "Table5_1": return mTable5Positions[0].position;
		case "Table5_2": return mTable5Positions[1].position;
		case "Table5_3": return mTable5Positions[2].position;
		case "Table5_4": return mTable5Positions[3].position;
		}
		return mStartingPosition_Cafe.position;
	}
	
	/// <summary>
	/// Unknown locations are logged as errors, and the auditorium icon position is returned so the
	/// caller still receives a usable value.
	/// </summary>
	Vector2 GetShopIconPositionByEnum(NGameConstants.ESchoolLocation aLocation)
	{
		switch(aLocation)
		{
		case NGameConstants.ESchoolLocation.Bathrooms : return ShopIconPositionBathrooms.position;
		case NGameConstants.ESchoolLocation.Class :  return ShopIconPositionClass.position;
		case NGameConstants.ESchoolLocation.Gym :  return ShopIconPositionGym.position;
		case NGameConstants.ESchoolLocation.Auditorium :  return ShopIconPositionAuditorium.position;
		case NGameConstants.ESchoolLocation.Outdoors :  return ShopIconPositionOutdoors.position;
		case NGameConstants.ESchoolLocation.Library :  return ShopIconPositionLibrary.position;
		}
		
		GeneralManager.Instance.LogToFileOrConsole("Error! Unknown position for shop " + aLocation, true, false);
		return ShopIconPositionAuditorium.position;
	}
}
