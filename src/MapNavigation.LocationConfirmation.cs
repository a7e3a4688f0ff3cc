using System.Collections;
using System.Linq;
using UnityEngine;

public partial class MapNavigation : MonoBehaviour {
	//////////////////////////////////////////////////////////////////////////////////////////////////
	// PLAYER MOVEMENT CONFIRMATION METHODS
	//

	public void SetLocationOutdoors() {
		// Is the location free?
		if (!GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Outdoors)) {
			return;
		}

		// Time of day depends on backgrounds
		mMapSprite.sprite2D = StatsManager.Instance.GetTimeOfDay() == 0 ? MapOutdoors : MapEveningOutdoors;
		switch (GameManager.Instance.CurrentPlayerColor) {
			case NGameConstants.EPlayerColor.Blue:
				mOutdoorsSign.hoverSprite2D = OutdoorsBlue;
				break;
			case NGameConstants.EPlayerColor.Green:
				mOutdoorsSign.hoverSprite2D = OutdoorsGreen;
				break;
			case NGameConstants.EPlayerColor.Red:
				mOutdoorsSign.hoverSprite2D = OutdoorsRed;
				break;
			case NGameConstants.EPlayerColor.Yellow:
				mOutdoorsSign.hoverSprite2D = OutdoorsYellow;
				break;
		}
		mOutdoorsSign.SetState(UIButtonColor.State.Hover, true);
		mDesiredPlayerIconPosition = mOutdoorsPosition.position;
		UICamera.hoveredObject = mOutdoorsSign.gameObject;

		// Audio: Play hover on outdoors
		if (mLastLocationHoveredForSfx != NGameConstants.ESchoolLocation.Outdoors) {
			AudioController.Play("Game_HoverLocation");
		}
		mLastLocationHoveredForSfx = NGameConstants.ESchoolLocation.Outdoors;
		mLastLocationHoveredForSfxFrame = Time.frameCount;
	}

	public void SetLocationLibrary() {
		// Is the location free?
		if (!GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Library)) {
			return;
		}

		// Time of day depends on backgrounds
		mMapSprite.sprite2D = StatsManager.Instance.GetTimeOfDay() == 0 ? MapLibrary : MapEveningLibrary;
		switch (GameManager.Instance.CurrentPlayerColor) {
			case NGameConstants.EPlayerColor.Blue:
				mLibrarySign.hoverSprite2D = LibraryBlue;
				break;
			case NGameConstants.EPlayerColor.Green:
				mLibrarySign.hoverSprite2D = LibraryGreen;
				break;
			case NGameConstants.EPlayerColor.Red:
				mLibrarySign.hoverSprite2D = LibraryRed;
				break;
			case NGameConstants.EPlayerColor.Yellow:
				mLibrarySign.hoverSprite2D = LibraryYellow;
				break;
		}
		mLibrarySign.SetState(UIButtonColor.State.Hover, true);
		mDesiredPlayerIconPosition = mLibraryPosition.position;
		UICamera.hoveredObject = mLibrarySign.gameObject;

		// Audio: Play hover on library
		if (mLastLocationHoveredForSfx != NGameConstants.ESchoolLocation.Library) {
			AudioController.Play("Game_HoverLocation");
		}
		mLastLocationHoveredForSfx = NGameConstants.ESchoolLocation.Library;
		mLastLocationHoveredForSfxFrame = Time.frameCount;
	}

	private IEnumerator CoWaitToStartEvent(NGameConstants.EPlayerColor aPlayerColor, NGameConstants.ESchoolLocation aLocationChosen) {
		// Wait for a message from the GameManager
		if (GeneralManager.Instance.IsInOnlineMode) {
			GeneralManager.Instance.LocalOnlinePlayer.N_SetPlayerLocation(Network.player.guid, aPlayerColor, aLocationChosen);
			while (!mOnlineSetPlayerLocationFlag) {
				yield return null;
			}
			// Reset flag
			mOnlineSetPlayerLocationFlag = false;
			FixLocationsKeyNavigationWrapping();
			DisableAllLocationButtons();
		}

		// Is it the location of the shop for this turn?
		if (GameManager.Instance.GetShopLocationForThisTurn() != aLocationChosen) {
			EventManager.Instance.StartStandardEvent(aLocationChosen);
			switch (aLocationChosen) {
				case NGameConstants.ESchoolLocation.Auditorium:
					AudioController.Play("Ambient_Auditorium");
					break;
				case NGameConstants.ESchoolLocation.Bathrooms:
					AudioController.Play("Ambient_Bathrooms");
					break;
				case NGameConstants.ESchoolLocation.Class:
					AudioController.Play("Ambient_Class");
					break;
				case NGameConstants.ESchoolLocation.Gym:
					AudioController.Play("Ambient_Gym");
					break;
				case NGameConstants.ESchoolLocation.Library:
					AudioController.Play("Ambient_Library");
					break;
				case NGameConstants.ESchoolLocation.Outdoors:
					AudioController.Play("Ambient_Outdoors");
					break;
			}
		}
			// Else start a shopkeeper event
		else if (GameManager.Instance.GetUnsuccesfullShopVisitsForPlayer(aPlayerColor) >= NGameConstants.GameConstants.SecretEnding_Shopkeeper_UnsuccesfulShopVisitsRequired) {
			GameManager.Instance.StopManagingUnsuccesfullShopVisits();
			EventManager.Instance.StartShopkeeperEvent();
		}
			// Is it the location where the unsuccesfull shop visits event is being held and have we ticked it off the schedule already?
		else if (GameManager.Instance.IsUnsuccesfullShopVisitsFulfilled() &&
		         EventManager.Instance.Shopkeeper_SpecialCafeteria >= EventManager.Instance.LastStandardEvent + 1) {
			EventManager.Instance.StartEvent(EventManager.Instance.Shopkeeper_SpecialCafeteria);
		}
		else {
			// Else do not start an event; Safecheck events
			EventManager.Instance.SafeCheckAndEndAnyActiveEvent();
			SetNavigationMode(ENavigationMode.Shop);
		}
	}

	public void OnlineSetPlayerCurrentLocation(NGameConstants.EPlayerColor aPlayerColor, NGameConstants.ESchoolLocation aLocationChosen) {
		GameManager.Instance.SetPlayerCurrentLocation(aPlayerColor, aLocationChosen);
		mOnlineSetPlayerLocationFlag = true;
	}

	public void ConfirmLocationBathrooms() {
		// Change the map to the last location
		ResetCurrentLocationButton();

		// Change confirm sprite
		switch (GameManager.Instance.CurrentPlayerColor) {
			case NGameConstants.EPlayerColor.Blue:
				mBathroomsSign.disabledSprite2D = BathroomsBlue;
				break;
			case NGameConstants.EPlayerColor.Green:
				mBathroomsSign.disabledSprite2D = BathroomsGreen;
				break;
			case NGameConstants.EPlayerColor.Red:
				mBathroomsSign.disabledSprite2D = BathroomsRed;
				break;
			case NGameConstants.EPlayerColor.Yellow:
				mBathroomsSign.disabledSprite2D = BathroomsYellow;
				break;
		}

		// Reset others
		if (mClassSign.isEnabled) {
			mClassSign.disabledSprite2D = ClassNone;
		}
		if (mGymSign.isEnabled) {
			mGymSign.disabledSprite2D = GymNone;
		}
		if (mAuditoriumSign.isEnabled) {
			mAuditoriumSign.disabledSprite2D = AuditoriumNone;
		}
		if (mOutdoorsSign.isEnabled) {
			mOutdoorsSign.disabledSprite2D = OutdoorsNone;
		}
		if (mLibrarySign.isEnabled) {
			mLibrarySign.disabledSprite2D = LibraryNone;
		}

		GameManager.Instance.SetPlayerCurrentLocation(GameManager.Instance.CurrentPlayerColor, NGameConstants.ESchoolLocation.Bathrooms);
		FixLocationsKeyNavigationWrapping();
		DisableAllLocationButtons();
		StartCoroutine(CoWaitToStartEvent(GameManager.Instance.CurrentPlayerColor, NGameConstants.ESchoolLocation.Bathrooms));

		// Audio: Play confirm on location and idle on every other label
		AudioController.Play("Game_ConfirmLocation");
		mLastLocationHoveredForSfx = NGameConstants.ESchoolLocation.None;
		mLastLocationHoveredForSfxFrame = -1;
		mSfxFrameCheckNone = -1;
	}

	public void ConfirmLocationClass() {
		// Change the map to the last location
		ResetCurrentLocationButton();

		// Change confirm sprite
		switch (GameManager.Instance.CurrentPlayerColor) {
			case NGameConstants.EPlayerColor.Blue:
				mClassSign.disabledSprite2D = ClassBlue;
				break;
			case NGameConstants.EPlayerColor.Green:
				mClassSign.disabledSprite2D = ClassGreen;
				break;
			case NGameConstants.EPlayerColor.Red:
				mClassSign.disabledSprite2D = ClassRed;
				break;
			case NGameConstants.EPlayerColor.Yellow:
				mClassSign.disabledSprite2D = ClassYellow;
				break;
		}

		// Reset others
		if (mBathroomsSign.isEnabled) {
			mBathroomsSign.disabledSprite2D = BathroomsNone;
		}
		if (mGymSign.isEnabled) {
			mGymSign.disabledSprite2D = GymNone;
		}
		if (mAuditoriumSign.isEnabled) {
			mAuditoriumSign.disabledSprite2D = AuditoriumNone;
		}
		if (mOutdoorsSign.isEnabled) {
			mOutdoorsSign.disabledSprite2D = OutdoorsNone;
		}
		if (mLibrarySign.isEnabled) {
			mLibrarySign.disabledSprite2D = LibraryNone;
		}

		// Start an event depending on the player's location
		GameManager.Instance.SetPlayerCurrentLocation(GameManager.Instance.CurrentPlayerColor, NGameConstants.ESchoolLocation.Class);
		FixLocationsKeyNavigationWrapping();
		DisableAllLocationButtons();
		StartCoroutine(CoWaitToStartEvent(GameManager.Instance.CurrentPlayerColor, NGameConstants.ESchoolLocation.Class));

		// Audio: Play confirm on location and idle on every other label
		AudioController.Play("Game_ConfirmLocation");
		mLastLocationHoveredForSfx = NGameConstants.ESchoolLocation.None;
		mLastLocationHoveredForSfxFrame = -1;
		mSfxFrameCheckNone = -1;
	}

	public void ConfirmLocationGym() {
		// Change the map to the last location
		ResetCurrentLocationButton();

		// Change confirm sprite
		switch (GameManager.Instance.CurrentPlayerColor) {
			case NGameConstants.EPlayerColor.Blue:
				mGymSign.disabledSprite2D = GymBlue;
				break;
			case NGameConstants.EPlayerColor.Green:
				mGymSign.disabledSprite2D = GymGreen;
				break;
			case NGameConstants.EPlayerColor.Red:
				mGymSign.disabledSprite2D = GymRed;
				break;
			case NGameConstants.EPlayerColor.Yellow:
				mGymSign.disabledSprite2D = GymYellow;
				break;
		}

		// Reset others
		if (mBathroomsSign.isEnabled) {
			mBathroomsSign.disabledSprite2D = BathroomsNone;
		}
		if (mClassSign.isEnabled) {
			mClassSign.disabledSprite2D = ClassNone;
		}
		if (mAuditoriumSign.isEnabled) {
			mAuditoriumSign.disabledSprite2D = AuditoriumNone;
		}
		if (mOutdoorsSign.isEnabled) {
			mOutdoorsSign.disabledSprite2D = OutdoorsNone;
		}
		if (mLibrarySign.isEnabled) {
			mLibrarySign.disabledSprite2D = LibraryNone;
		}

		GameManager.Instance.SetPlayerCurrentLocation(GameManager.Instance.CurrentPlayerColor, NGameConstants.ESchoolLocation.Gym);
		FixLocationsKeyNavigationWrapping();
		DisableAllLocationButtons();
		StartCoroutine(CoWaitToStartEvent(GameManager.Instance.CurrentPlayerColor, NGameConstants.ESchoolLocation.Gym));

		// Audio: Play confirm on location and idle on every other label
		AudioController.Play("Game_ConfirmLocation");
		mLastLocationHoveredForSfx = NGameConstants.ESchoolLocation.None;
		mLastLocationHoveredForSfxFrame = -1;
		mSfxFrameCheckNone = -1;
	}

	public void ConfirmLocationAuditorium() {
		// Change the map to the last location
		ResetCurrentLocationButton();

		// Change confirm sprite
		switch (GameManager.Instance.CurrentPlayerColor) {
			case NGameConstants.EPlayerColor.Blue:
				mAuditoriumSign.disabledSprite2D = AuditoriumBlue;
				break;
			case NGameConstants.EPlayerColor.Green:
				mAuditoriumSign.disabledSprite2D = AuditoriumGreen;
				break;
			case NGameConstants.EPlayerColor.Red:
				mAuditoriumSign.disabledSprite2D = AuditoriumRed;
				break;
			case NGameConstants.EPlayerColor.Yellow:
				mAuditoriumSign.disabledSprite2D = AuditoriumYellow;
				break;
		}

		// Reset others
		if (mBathroomsSign.isEnabled) {
			mBathroomsSign.disabledSprite2D = BathroomsNone;
		}
		if (mClassSign.isEnabled) {
			mClassSign.disabledSprite2D = ClassNone;
		}
		if (mGymSign.isEnabled) {
			mGymSign.disabledSprite2D = GymNone;
		}
		if (mOutdoorsSign.isEnabled) {
			mOutdoorsSign.disabledSprite2D = OutdoorsNone;
		}
		if (mLibrarySign.isEnabled) {
			mLibrarySign.disabledSprite2D = LibraryNone;
		}

		GameManager.Instance.SetPlayerCurrentLocation(GameManager.Instance.CurrentPlayerColor, NGameConstants.ESchoolLocation.Auditorium);
		FixLocationsKeyNavigationWrapping();
		DisableAllLocationButtons();
		StartCoroutine(CoWaitToStartEvent(GameManager.Instance.CurrentPlayerColor, NGameConstants.ESchoolLocation.Auditorium));

		// Audio: Play confirm on location and idle on every other label
		AudioController.Play("Game_ConfirmLocation");
		mLastLocationHoveredForSfx = NGameConstants.ESchoolLocation.None;
		mLastLocationHoveredForSfxFrame = -1;
		mSfxFrameCheckNone = -1;
	}

	public void ConfirmLocationOutdoors() {
		// Change the map to the last location
		ResetCurrentLocationButton();

		// Change confirm sprite
		switch (GameManager.Instance.CurrentPlayerColor) {
			case NGameConstants.EPlayerColor.Blue:
				mOutdoorsSign.disabledSprite2D = OutdoorsBlue;
				break;
			case NGameConstants.EPlayerColor.Green:
				mOutdoorsSign.disabledSprite2D = OutdoorsGreen;
				break;
			case NGameConstants.EPlayerColor.Red:
				mOutdoorsSign.disabledSprite2D = OutdoorsRed;
				break;
			case NGameConstants.EPlayerColor.Yellow:
				mOutdoorsSign.disabledSprite2D = OutdoorsYellow;
				break;
		}

		// Reset others
		if (mBathroomsSign.isEnabled) {
			mBathroomsSign.disabledSprite2D = BathroomsNone;
		}
		if (mClassSign.isEnabled) {
			mClassSign.disabledSprite2D = ClassNone;
		}
		if (mGymSign.isEnabled) {
			mGymSign.disabledSprite2D = GymNone;
		}
		if (mAuditoriumSign.isEnabled) {
			mAuditoriumSign.disabledSprite2D = AuditoriumNone;
		}
		if (mLibrarySign.isEnabled) {
			mLibrarySign.disabledSprite2D = LibraryNone;
		}

		GameManager.Instance.SetPlayerCurrentLocation(GameManager.Instance.CurrentPlayerColor, NGameConstants.ESchoolLocation.Outdoors);
		FixLocationsKeyNavigationWrapping();
		DisableAllLocationButtons();
		StartCoroutine(CoWaitToStartEvent(GameManager.Instance.CurrentPlayerColor, NGameConstants.ESchoolLocation.Outdoors));

		// Audio: Play confirm on location and idle on every other label
		AudioController.Play("Game_ConfirmLocation");
		mLastLocationHoveredForSfx = NGameConstants.ESchoolLocation.None;
		mLastLocationHoveredForSfxFrame = -1;	
		mSfxFrameCheckNone = -1;
	}

	public void ConfirmLocationLibrary() {
		// Change the map to the last location
		ResetCurrentLocationButton();

		// Change confirm sprite
		switch (GameManager.Instance.CurrentPlayerColor) {
			case NGameConstants.EPlayerColor.Blue:
				mLibrarySign.disabledSprite2D = LibraryBlue;
				break;
			case NGameConstants.EPlayerColor.Green:
				mLibrarySign.disabledSprite2D = LibraryGreen;
				break;
			case NGameConstants.EPlayerColor.Red:
				mLibrarySign.disabledSprite2D = LibraryRed;
				break;
			case NGameConstants.EPlayerColor.Yellow:
				mLibrarySign.disabledSprite2D = LibraryYellow;
				break;
		}

		// Reset others
		if (mBathroomsSign.isEnabled) {
			mBathroomsSign.disabledSprite2D = BathroomsNone;
		}
		if (mClassSign.isEnabled) {
			mClassSign.disabledSprite2D = ClassNone;
		}
		if (mGymSign.isEnabled) {
			mGymSign.disabledSprite2D = GymNone;
		}
		if (mAuditoriumSign.isEnabled) {
			mAuditoriumSign.disabledSprite2D = AuditoriumNone;
		}
		if (mOutdoorsSign.isEnabled) {
			mOutdoorsSign.disabledSprite2D = OutdoorsNone;
		}

		GameManager.Instance.SetPlayerCurrentLocation(GameManager.Instance.CurrentPlayerColor, NGameConstants.ESchoolLocation.Library);
		FixLocationsKeyNavigationWrapping();
		DisableAllLocationButtons();
		StartCoroutine(CoWaitToStartEvent(GameManager.Instance.CurrentPlayerColor, NGameConstants.ESchoolLocation.Library));

		// Audio: Play confirm on location and idle on every other label
		AudioController.Play("Game_ConfirmLocation");
		mLastLocationHoveredForSfx = NGameConstants.ESchoolLocation.None;
		mLastLocationHoveredForSfxFrame = -1;	
		mSfxFrameCheckNone = -1;
	}

	//////////////////////////////////////////////////////////////////////////////////////////////////
	// PLAYER MOVEMENT METHODS
	//

	public void SetCafeteriaLocationTable1() {
		string lFreeLocation = GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(1);

		// Is the location empty?
		if (lFreeLocation == string.Empty) {
			return;
		}

		// Check if the location is free
		if (!GameManager.Instance.IsCafeteriaLocationFree(lFreeLocation)) {
			return;
		}

		// Set desired position of the moving object
		mDesiredPlayerIconPosition = mTable1Positions[int.Parse(lFreeLocation.Substring(lFreeLocation.Length - 1)) - 1].position;

		AudioController.Play("Game_HoverCafeteriaTable");
	}

	public void SetCafeteriaLocationTable2() {
		string lFreeLocation = GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(2);

		// Is the location empty?
		if (lFreeLocation == string.Empty) {
			return;
		}

		// Check if the location is free
		if (!GameManager.Instance.IsCafeteriaLocationFree(lFreeLocation)) {
			return;
		}

		// Set desired position of the moving object
		mDesiredPlayerIconPosition = mTable2Positions[int.Parse(lFreeLocation.Substring(lFreeLocation.Length - 1)) - 1].position;

		AudioController.Play("Game_HoverCafeteriaTable");
	}

	public void SetCafeteriaLocationTable3() {
		string lFreeLocation = GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(3);

		// Is the location empty?
		if (lFreeLocation == string.Empty) {
			return;
		}

		// Check if the location is free
		if (!GameManager.Instance.IsCafeteriaLocationFree(lFreeLocation)) {
			return;
		}

		// Set desired position of the moving object
		mDesiredPlayerIconPosition = mTable3Positions[int.Parse(lFreeLocation.Substring(lFreeLocation.Length - 1)) - 1].position;

		AudioController.Play("Game_HoverCafeteriaTable");
	}

	public void SetCafeteriaLocationTable4() {
		string lFreeLocation = GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(4);

		// Is the location empty?
		if (lFreeLocation == string.Empty) {
			return;
		}

		// Check if the location is free
		if (!GameManager.Instance.IsCafeteriaLocationFree(lFreeLocation)) {
			return;
		}

		// Set desired position of the moving object
		mDesiredPlayerIconPosition = mTable4Positions[int.Parse(lFreeLocation.Substring(lFreeLocation.Length - 1)) - 1].position;

		AudioController.Play("Game_HoverCafeteriaTable");
	}

	public void SetCafeteriaLocationTable5() {
		string lFreeLocation = GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(5);

		// Is the location empty?
		if (lFreeLocation == string.Empty) {
			return;
		}

		// Check if the location is free
		if (!GameManager.Instance.IsCafeteriaLocationFree(lFreeLocation)) {
			return;
		}

		// Set desired position of the moving object
		mDesiredPlayerIconPosition = mTable5Positions[int.Parse(lFreeLocation.Substring(lFreeLocation.Length - 1)) - 1].position;

		AudioController.Play("Game_HoverCafeteriaTable");
	}

	private IEnumerator CoWaitToStartCafeteriaEvent(NGameConstants.EPlayerColor aPlayerColor, string aCafeteriaLocationChosen, int aCafeteriaTableIndex) {
		// Wait for a message from the GameManager
		if (GeneralManager.Instance.IsInOnlineMode) {
			GeneralManager.Instance.LocalOnlinePlayer.N_SetPlayerCafeteriaLocation(Network.player.guid, aPlayerColor, aCafeteriaLocationChosen);
			while (!mOnlineSetPlayerLocationFlag) {
				yield return null;
			}
			// Reset flag
			mOnlineSetPlayerLocationFlag = false;
			DisableAllLocationButtons();
		}

		// Is it the location of the shop for this turn?
		if (GameManager.Instance.GetShopCafeteriaTableForThisTurn() != aCafeteriaTableIndex) {
			AudioController.Play("Ambient_Cafeteria");

			// Start one of the vertices of the Yellow plotline: Damien's fight
			if (GameManager.Instance.WasEventPlayedByPlayer(aPlayerColor, EventManager.Instance.DamienFight_BigPlotlineStart) &&
			    GameManager.Instance.IsNpcInCafeteriaTable("DAMIEN", aCafeteriaLocationChosen)) {
				EventManager.Instance.StartEvent(EventManager.Instance.DamienFight_SpecialCafeteria);
			}
				// Start one of the vertices of the Blue plotline: Miranda's fake nobility
			else if (GameManager.Instance.WasEventPlayedByPlayer(aPlayerColor, EventManager.Instance.MirandaFakeNobility_BigPlotlineStart) &&
			         GameManager.Instance.IsNpcInCafeteriaTable("MIRANDA", aCafeteriaLocationChosen)) {
				EventManager.Instance.StartEvent(EventManager.Instance.MirandaFakeNobility_SpecialCafeteria);
			}
			else {
				EventManager.Instance.StartSuitableEvent();
			}
		}
			// Else start a shopkeeper event
		else if (GameManager.Instance.GetUnsuccesfullShopVisitsForPlayer(GameManager.Instance.CurrentPlayerColor) >= NGameConstants.GameConstants.SecretEnding_Shopkeeper_UnsuccesfulShopVisitsRequired) {
			GameManager.Instance.StopManagingUnsuccesfullShopVisits();
			EventManager.Instance.StartShopkeeperEvent();
		}
			// Is it the location where the unsuccesfull shop visits event is being held and have we ticked it off the schedule already?
		else if (GameManager.Instance.IsUnsuccesfullShopVisitsFulfilled()) {
			AudioController.Play("Ambient_Cafeteria");
			EventManager.Instance.StartEvent(EventManager.Instance.Shopkeeper_SpecialCafeteria);
		}
		else {
			// Else do not start an event; Safecheck events
			EventManager.Instance.SafeCheckAndEndAnyActiveEvent();
			SetNavigationMode(ENavigationMode.Shop);
		}
	}

	public void OnlineSetPlayerCurrentCafeteriaLocation(NGameConstants.EPlayerColor aPlayerColor, string aCafeteriaLocationChosen) {
		GameManager.Instance.SetPlayerCurrentCafeteriaLocation(aPlayerColor, aCafeteriaLocationChosen);
		mOnlineSetPlayerLocationFlag = true;
	}

	public void ConfirmCafeteriaLocationTable1() {
		string lFreeLocation = GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(1);
		GameManager.Instance.SetPlayerCurrentCafeteriaLocation(GameManager.Instance.CurrentPlayerColor, lFreeLocation);
		DisableAllLocationButtons();
		StartCoroutine(CoWaitToStartCafeteriaEvent(GameManager.Instance.CurrentPlayerColor, lFreeLocation, 1));

		// Audio: Play confirm on cafeteria table
		AudioController.Play("Game_ConfirmCafeteriaTable");
	}

	public void ConfirmCafeteriaLocationTable2() {
		string lFreeLocation = GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(2);
		GameManager.Instance.SetPlayerCurrentCafeteriaLocation(GameManager.Instance.CurrentPlayerColor, lFreeLocation);
		DisableAllLocationButtons();
		StartCoroutine(CoWaitToStartCafeteriaEvent(GameManager.Instance.CurrentPlayerColor, lFreeLocation, 2));

		// Audio: Play confirm on cafeteria table
		AudioController.Play("Game_ConfirmCafeteriaTable");
	}

	public void ConfirmCafeteriaLocationTable3() {
		string lFreeLocation = GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(3);
		GameManager.Instance.SetPlayerCurrentCafeteriaLocation(GameManager.Instance.CurrentPlayerColor, lFreeLocation);
		DisableAllLocationButtons();
		StartCoroutine(CoWaitToStartCafeteriaEvent(GameManager.Instance.CurrentPlayerColor, lFreeLocation, 3));

		// Audio: Play confirm on cafeteria table
		AudioController.Play("Game_ConfirmCafeteriaTable");
	}

	public void ConfirmCafeteriaLocationTable4() {
		string lFreeLocation = GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(4);
		GameManager.Instance.SetPlayerCurrentCafeteriaLocation(GameManager.Instance.CurrentPlayerColor, lFreeLocation);
		DisableAllLocationButtons();
		StartCoroutine(CoWaitToStartCafeteriaEvent(GameManager.Instance.CurrentPlayerColor, lFreeLocation, 4));

		// Audio: Play confirm on cafeteria table
		AudioController.Play("Game_ConfirmCafeteriaTable");
	}

	public void ConfirmCafeteriaLocationTable5() {
		string lFreeLocation = GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(5);
		GameManager.Instance.SetPlayerCurrentCafeteriaLocation(GameManager.Instance.CurrentPlayerColor, lFreeLocation);
		DisableAllLocationButtons();
		StartCoroutine(CoWaitToStartCafeteriaEvent(GameManager.Instance.CurrentPlayerColor, lFreeLocation, 5));

		// Audio: Play confirm on cafeteria table
		AudioController.Play("Game_ConfirmCafeteriaTable");
	}
}
