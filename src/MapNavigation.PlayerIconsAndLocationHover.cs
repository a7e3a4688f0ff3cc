/*
 * Places the four player icons on the school or cafeteria map and drives hover feedback for the
 * school locations. SetPlayersInTheirPositions reads each player's stored location from
 * GameManager and turns it into a map point. It hands the four points to SetPlayersInLocations and
 * disables the signs or table buttons of occupied places. CheckIfAddOffsetToPlayerIconPosition
 * spreads icons that share the starting spot so they do not sit on one point. The SetLocation
 * methods are hover handlers that write mDesiredPlayerIconPosition, the map sprite and sign state,
 * and they share mLastLocationHoveredForSfx and its frame stamp to decide when the hover sound
 * plays.
 */
using UnityEngine;
using NGameConstants;

public partial class MapNavigation : MonoBehaviour
{
    /// <summary>
    /// Rebuilds icon placement and location availability from GameManager for the current turn
    /// type. A turn type other than School or Cafeteria leaves everything unchanged. In the school
    /// branch, signs of occupied locations are switched off first and the remaining enabled ones
    /// are reset afterwards, so the order of these steps matters.
    /// </summary>
    public void SetPlayersInTheirPositions()
    {
        switch (GameManager.Instance.GetCurrentTurnType())
        {
            case ETurnType.School:

                // Each player's location is converted to a map point before placement; the spread
                // for players still at the start is added later, inside SetPlayersInLocations.
                SetPlayersInLocations(GetLocationPositionByEnum(GameManager.Instance.GetPlayerCurrentLocation(EPlayerColor.Blue)),
                    GetLocationPositionByEnum(GameManager.Instance.GetPlayerCurrentLocation(EPlayerColor.Green)),
                    GetLocationPositionByEnum(GameManager.Instance.GetPlayerCurrentLocation(EPlayerColor.Red)),
                    GetLocationPositionByEnum(GameManager.Instance.GetPlayerCurrentLocation(EPlayerColor.Yellow)));

                // Marks the location Blue stands in as taken: the sign keeps Blue's colored sprite
                // as its disabled look, and its trigger component is switched off. A value
                // matching none of the six cases changes nothing.
                switch (GameManager.Instance.GetPlayerCurrentLocation(EPlayerColor.Blue))
                {
                    case ESchoolLocation.Bathrooms:

                        mBathroomsSign.disabledSprite2D = BathroomsBlue;

                        mBathroomsSign.isEnabled = false;

                        mBathroomsTrigger.enabled = false;                        

                        break;

                    case ESchoolLocation.Class:

                        mClassSign.disabledSprite2D = ClassBlue;

                        mClassSign.isEnabled = false;

                        mClassTrigger.enabled = false;

                        break;

                    case ESchoolLocation.Gym:

                        mGymSign.disabledSprite2D = GymBlue;

                        mGymSign.isEnabled = false;

                        mGymTrigger.enabled = false;

                        break;

                    case ESchoolLocation.Auditorium:

                        mAuditoriumSign.disabledSprite2D = AuditoriumBlue;

                        mAuditoriumSign.isEnabled = false;

                        mAuditoriumTrigger.enabled = false;

                        break;

                    case ESchoolLocation.Outdoors:

                        mOutdoorsSign.disabledSprite2D = OutdoorsBlue;

                        mOutdoorsSign.isEnabled = false;

                        mOutdoorsTrigger.enabled = false;

                        break;

                    case ESchoolLocation.Library:

                        mLibrarySign.disabledSprite2D = LibraryBlue;

                        mLibrarySign.isEnabled = false;

                        mLibraryTrigger.enabled = false;

                        break;
                }

                // Same marking for Green. If Green shares a location with Blue, this switch
                // overwrites the disabled sprite, so the order Blue, Green, Red, Yellow decides
                // which color a shared sign shows.
                switch (GameManager.Instance.GetPlayerCurrentLocation(EPlayerColor.Green))
                {
                    case ESchoolLocation.Bathrooms:

                        mBathroomsSign.disabledSprite2D = BathroomsGreen;

                        mBathroomsSign.isEnabled = false;

                        mBathroomsTrigger.enabled = false;

                        break;

                    case ESchoolLocation.Class:

                        mClassSign.disabledSprite2D = ClassGreen;

                        mClassSign.isEnabled = false;

                        mClassTrigger.enabled = false;

                        break;

                    case ESchoolLocation.Gym:

                        mGymSign.disabledSprite2D = GymGreen;

                        mGymSign.isEnabled = false;

                        mGymTrigger.enabled = false;

                        break;

                    case ESchoolLocation.Auditorium:

                        mAuditoriumSign.disabledSprite2D = AuditoriumGreen;

                        mAuditoriumSign.isEnabled = false;

                        mAuditoriumTrigger.enabled = false;

                        break;

                    case ESchoolLocation.Outdoors:

                        mOutdoorsSign.disabledSprite2D = OutdoorsGreen;

                        mOutdoorsSign.isEnabled = false;

                        mOutdoorsTrigger.enabled = false;

                        break;

                    case ESchoolLocation.Library:

                        mLibrarySign.disabledSprite2D = LibraryGreen;

                        mLibrarySign.isEnabled = false;

                        mLibraryTrigger.enabled = false;

                        break;
                }

                // Same marking for Red, which overrides Blue or Green on a shared location.
                switch (GameManager.Instance.GetPlayerCurrentLocation(EPlayerColor.Red))
                {
                    case ESchoolLocation.Bathrooms:

                        mBathroomsSign.disabledSprite2D = BathroomsRed;

                        mBathroomsSign.isEnabled = false;

                        mBathroomsTrigger.enabled = false;

                        break;

                    case ESchoolLocation.Class:

                        mClassSign.disabledSprite2D = ClassRed;

                        mClassSign.isEnabled = false;

                        mClassTrigger.enabled = false;

                        break;

                    case ESchoolLocation.Gym:

                        mGymSign.disabledSprite2D = GymRed;

                        mGymSign.isEnabled = false;

                        mGymTrigger.enabled = false;

                        break;

                    case ESchoolLocation.Auditorium:

                        mAuditoriumSign.disabledSprite2D = AuditoriumRed;

                        mAuditoriumSign.isEnabled = false;

                        mAuditoriumTrigger.enabled = false;

                        break;

                    case ESchoolLocation.Outdoors:

                        mOutdoorsSign.disabledSprite2D = OutdoorsRed;

                        mOutdoorsSign.isEnabled = false;

                        mOutdoorsTrigger.enabled = false;

                        break;

                    case ESchoolLocation.Library:

                        mLibrarySign.disabledSprite2D = LibraryRed;

                        mLibrarySign.isEnabled = false;

                        mLibraryTrigger.enabled = false;

                        break;
                }

                // Same marking for Yellow, which runs last and so wins on any shared location.
                switch (GameManager.Instance.GetPlayerCurrentLocation(EPlayerColor.Yellow))
                {
                    case ESchoolLocation.Bathrooms:

                        mBathroomsSign.disabledSprite2D = BathroomsYellow;

                        mBathroomsSign.isEnabled = false;

                        mBathroomsTrigger.enabled = false;

                        break;

                    case ESchoolLocation.Class:

                        mClassSign.disabledSprite2D = ClassYellow;

                        mClassSign.isEnabled = false;

                        mClassTrigger.enabled = false;

                        break;

                    case ESchoolLocation.Gym:

                        mGymSign.disabledSprite2D = GymYellow;

                        mGymSign.isEnabled = false;

                        mGymTrigger.enabled = false;

                        break;

                    case ESchoolLocation.Auditorium:

                        mAuditoriumSign.disabledSprite2D = AuditoriumYellow;

                        mAuditoriumSign.isEnabled = false;

                        mAuditoriumTrigger.enabled = false;

                        break;

                    case ESchoolLocation.Outdoors:

                        mOutdoorsSign.disabledSprite2D = OutdoorsYellow;

                        mOutdoorsSign.isEnabled = false;

                        mOutdoorsTrigger.enabled = false;

                        break;

                    case ESchoolLocation.Library:

                        mLibrarySign.disabledSprite2D = LibraryYellow;

                        mLibrarySign.isEnabled = false;

                        mLibraryTrigger.enabled = false;

                        break;
                }                

                // Only signs still enabled after the four switches are reset: they are put into
                // the Normal state at once (the true argument applies it instantly) and their
                // triggers are re-enabled. This method never sets isEnabled back to true, so a
                // sign disabled earlier stays disabled until other code enables it.
                if (mBathroomsSign.isEnabled)
                {
                    mBathroomsSign.SetState(UIButtonColor.State.Normal, true);

                    mBathroomsTrigger.enabled = true;
                }

                if (mClassSign.isEnabled)
                {
                    mClassSign.SetState(UIButtonColor.State.Normal, true);

                    mClassTrigger.enabled = true;
                }

                if (mGymSign.isEnabled)
                {
                    mGymSign.SetState(UIButtonColor.State.Normal, true);

                    mGymTrigger.enabled = true;
                }

                if (mAuditoriumSign.isEnabled)
                {
                    mAuditoriumSign.SetState(UIButtonColor.State.Normal, true);

                    mAuditoriumTrigger.enabled = true;
                }

                if (mOutdoorsSign.isEnabled)
                {
                    mOutdoorsSign.SetState(UIButtonColor.State.Normal, true);

                    mOutdoorsTrigger.enabled = true;
                }

                if (mLibrarySign.isEnabled)
                {
                    mLibrarySign.SetState(UIButtonColor.State.Normal, true);

                    mLibraryTrigger.enabled = true;
                }                

                break;

            case ETurnType.Cafeteria:

                // Cafeteria seats are strings such as "Table2_3"; each is turned into a map point
                // for that player's icon.
                SetPlayersInLocations(GetCafeteriaLocationPositionByString(GameManager.Instance.GetPlayerCurrentCafeteriaLocation(EPlayerColor.Blue)),
                    GetCafeteriaLocationPositionByString(GameManager.Instance.GetPlayerCurrentCafeteriaLocation(EPlayerColor.Green)),
                    GetCafeteriaLocationPositionByString(GameManager.Instance.GetPlayerCurrentCafeteriaLocation(EPlayerColor.Red)),
                    GetCafeteriaLocationPositionByString(GameManager.Instance.GetPlayerCurrentCafeteriaLocation(EPlayerColor.Yellow)));

                // Each occupied seat disables its whole table button, so one player at a table
                // closes every seat there. Table buttons are not re-enabled in this branch.
                DisableCafeteriaLocation(GameManager.Instance.GetPlayerCurrentCafeteriaLocation(EPlayerColor.Blue));
                DisableCafeteriaLocation(GameManager.Instance.GetPlayerCurrentCafeteriaLocation(EPlayerColor.Green));
                DisableCafeteriaLocation(GameManager.Instance.GetPlayerCurrentCafeteriaLocation(EPlayerColor.Red));
                DisableCafeteriaLocation(GameManager.Instance.GetPlayerCurrentCafeteriaLocation(EPlayerColor.Yellow));

                break;
        }
    }

    /// <summary>
    /// Maps a seat string to its table button by the table number before the underscore: "Table4_2"
    /// disables mTable4Button. Only the twenty listed strings match; any other value, including
    /// null, falls through and changes nothing.
    /// </summary>
    private void DisableCafeteriaLocation(string aCafeteriaLocation)
    {
        switch (aCafeteriaLocation)
        {
            case "Table1_1":
            case "Table1_2":
            case "Table1_3":
            case "Table1_4":
                mTable1Button.isEnabled = false;
                break;

            case "Table2_1":
            case "Table2_2":
            case "Table2_3":
            case "Table2_4":
                mTable2Button.isEnabled = false;
                break;

            case "Table3_1":
            case "Table3_2":
            case "Table3_3":
            case "Table3_4":
                mTable3Button.isEnabled = false;
                break;

            case "Table4_1":
            case "Table4_2":
            case "Table4_3":
            case "Table4_4":
                mTable4Button.isEnabled = false;
                break;

            case "Table5_1":
            case "Table5_2":
            case "Table5_3":
            case "Table5_4":
                mTable5Button.isEnabled = false;
                break;
        }
    }

    /// <summary>
    /// Places all four icons, shows only those in ActivePlayers, raises the current player's icon
    /// and makes its position the target in mDesiredPlayerIconPosition. The parameters are value
    /// copies adjusted through ref, so the spread versions are what get stored and targeted.
    /// </summary>
    private void SetPlayersInLocations(Vector2 aBluePos, Vector2 aGreenPos, Vector2 aRedPos, Vector2 aYellowPos)
    {
        // The spread must be applied before positions are written, otherwise icons of players
        // still at the start would overlap. Example: ActivePlayers = Red, Blue, Yellow leaves Red
        // on the start, puts Blue 0.14 to the right and Yellow 0.14 to the left.
        CheckIfAddOffsetToPlayerIconPosition(ref aBluePos, EPlayerColor.Blue);
        CheckIfAddOffsetToPlayerIconPosition(ref aGreenPos, EPlayerColor.Green);
        CheckIfAddOffsetToPlayerIconPosition(ref aRedPos, EPlayerColor.Red);
        CheckIfAddOffsetToPlayerIconPosition(ref aYellowPos, EPlayerColor.Yellow);

        // Icons of players who are not active are positioned too; the next step hides them.
        mPlayerIconBlue.transform.position = aBluePos;
        mPlayerIconGreen.transform.position = aGreenPos;
        mPlayerIconRed.transform.position = aRedPos;
        mPlayerIconYellow.transform.position = aYellowPos;

        // All icons are hidden first and then reactivated per entry in ActivePlayers, so a color
        // missing from the list stays hidden and a repeated entry only activates the same icon
        // again.
        mPlayerIconBlue.gameObject.SetActive(false);
        mPlayerIconGreen.gameObject.SetActive(false);
        mPlayerIconRed.gameObject.SetActive(false);
        mPlayerIconYellow.gameObject.SetActive(false);

        for (int i = 0; i < GameManager.Instance.ActivePlayers.Count; i++)
        {
            switch (GameManager.Instance.ActivePlayers[i])
            {
                case EPlayerColor.Blue:
                    mPlayerIconBlue.gameObject.SetActive(true);
                    break;

                case EPlayerColor.Green:
                    mPlayerIconGreen.gameObject.SetActive(true);
                    break;

                case EPlayerColor.Red:
                    mPlayerIconRed.gameObject.SetActive(true);
                    break;

                case EPlayerColor.Yellow:
                    mPlayerIconYellow.gameObject.SetActive(true);
                    break;
            }
        }

        // Depths are reset on every call so the raise given to an earlier current player does not
        // linger. The current player then gets one above the default, so its icon draws over
        // others at the same spot.
        mPlayerIconBlueSprite.depth = mDefaultPlayerIconDepth;
        mPlayerIconGreenSprite.depth = mDefaultPlayerIconDepth;
        mPlayerIconRedSprite.depth = mDefaultPlayerIconDepth;
        mPlayerIconYellowSprite.depth = mDefaultPlayerIconDepth;

        // If CurrentPlayerColor matches no case, no icon is raised and mDesiredPlayerIconPosition
        // keeps its previous value.
        switch (GameManager.Instance.CurrentPlayerColor)
        {
            case EPlayerColor.Blue:

                mPlayerIconBlueSprite.depth = mDefaultPlayerIconDepth + 1;

                // The target is the spread position, matching where the icon was just placed.
                mDesiredPlayerIconPosition = aBluePos;

                break;

            case EPlayerColor.Green:

                mPlayerIconGreenSprite.depth = mDefaultPlayerIconDepth + 1;

                mDesiredPlayerIconPosition = aGreenPos;

                break;

            case EPlayerColor.Red:

                mPlayerIconRedSprite.depth = mDefaultPlayerIconDepth + 1;

                mDesiredPlayerIconPosition = aRedPos;

                break;

            case EPlayerColor.Yellow:

                mPlayerIconYellowSprite.depth = mDefaultPlayerIconDepth + 1;

                mDesiredPlayerIconPosition = aYellowPos;

                break;
        }

        // Zeroes mVelX and mVelY together with the new target, so values left from an earlier
        // placement do not carry into this one.
        mVelX = 0F;

        mVelY = 0F;
    }

    /// <summary>
    /// Turns off only the sprite components, not the GameObjects, so the active set chosen in
    /// SetPlayersInLocations survives and ShowPlayerIcons can restore it.
    /// </summary>
    public void HidePlayerIcons()
    {
        mPlayerIconBlueSprite.enabled = false;
        mPlayerIconGreenSprite.enabled = false;
        mPlayerIconRedSprite.enabled = false;
        mPlayerIconYellowSprite.enabled = false;
    }

    /// <summary>
    /// Re-enables the four sprites; an icon whose GameObject was deactivated in
    /// SetPlayersInLocations still stays hidden.
    /// </summary>
    public void ShowPlayerIcons()
    {
        mPlayerIconBlueSprite.enabled = true;
        mPlayerIconGreenSprite.enabled = true;
        mPlayerIconRedSprite.enabled = true;
        mPlayerIconYellowSprite.enabled = true;
    }

    /// <summary>
    /// Shifts aPosition when it lies within 0.01 units of the starting spot for the current turn
    /// type, so icons waiting there fan out. The shift is 0.14 units and is chosen by the player's
    /// index in ActivePlayers: index 0 none, 1 right, 2 left, 3 up. A color not in ActivePlayers
    /// keeps index 0 and gets no shift, as does any index of 4 or more. Under any turn type other
    /// than School or Cafeteria the position never counts as the start.
    /// </summary>
    void CheckIfAddOffsetToPlayerIconPosition(ref Vector2 aPosition, EPlayerColor aPlayerColor)
    {
        bool isStartingPosition = false;

        if (GameManager.Instance.GetCurrentTurnType() == ETurnType.School)
        {
            // Transform.position converts to Vector2 here, dropping z, so only x and y count. A
            // point within 0.01 counts as the start without having to be exactly equal.
            isStartingPosition = Vector2.Distance(aPosition, mStartingPosition.position) < 0.01F;
        }
        else if (GameManager.Instance.GetCurrentTurnType() == ETurnType.Cafeteria)
        {
            isStartingPosition = Vector2.Distance(aPosition, mStartingPosition_Cafe.position) < 0.01F;
        }

        if (isStartingPosition)
        {
            // Example: with ActivePlayers = Green, Yellow and aPlayerColor Yellow, the loop ends
            // with playerIndex 1, so Yellow moves 0.14 to the right.
            int playerIndex = 0;

            for (int i = 0; i < GameManager.Instance.ActivePlayers.Count; i++)
            {
                if (GameManager.Instance.ActivePlayers[i] == aPlayerColor)
                {
                    playerIndex = i;

                    break;
                }
            }

            if (playerIndex > 0)
            {
                // Example: with the start at (1, 2), index 1 lands at (1.14, 2), index 2 at (0.86,
                // 2) and index 3 at (1, 2.14).
                switch (playerIndex)
                {
                    case 1:
                        aPosition += Vector2.right * 0.14F;
                        break;

                    case 2:
                        aPosition += Vector2.left * 0.14F;
                        break;

                    case 3:
                        aPosition += Vector2.up * 0.14F;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Runs when nothing is hovered: it returns the map and the target icon position to the current
    /// player's own location and clears hover highlighting. In the school branch the map shows that
    /// location in day or evening art. A player with no listed location sees the plain map and
    /// targets the starting spot with the same spread SetPlayersInLocations used, so the icon goes
    /// back to where it was placed.
    /// </summary>
    public void SetLocationNone()
    {
        switch (GameManager.Instance.GetCurrentTurnType())
        {
            case ETurnType.School:

                switch (GameManager.Instance.GetPlayerCurrentLocation(GameManager.Instance.CurrentPlayerColor))
                {
                    case ESchoolLocation.Bathrooms:

                        // Day selects the day sprite; any other time of day gets the evening
                        // variant.
                        mMapSprite.sprite2D = StatsManager.Instance.GetTimeOfDay() == ETimeOfDay.Day ? MapBathrooms : MapEveningBathrooms;

                        mDesiredPlayerIconPosition = mBathroomsPosition.position;

                        break;

                    case ESchoolLocation.Class:

                        mMapSprite.sprite2D = StatsManager.Instance.GetTimeOfDay() == ETimeOfDay.Day ? MapClass : MapEveningClass;

                        mDesiredPlayerIconPosition = mClassPosition.position;

                        break;

                    case ESchoolLocation.Gym:

                        mMapSprite.sprite2D = StatsManager.Instance.GetTimeOfDay() == ETimeOfDay.Day ? MapGym : MapEveningGym;

                        mDesiredPlayerIconPosition = mGymPosition.position;

                        break;

                    case ESchoolLocation.Auditorium:
                    
                        mMapSprite.sprite2D = StatsManager.Instance.GetTimeOfDay() == ETimeOfDay.Day ? MapAuditorium : MapEveningAuditorium;

                        mDesiredPlayerIconPosition = mAuditoriumPosition.position;

                        break;

                    case ESchoolLocation.Outdoors:

                        mMapSprite.sprite2D = StatsManager.Instance.GetTimeOfDay() == ETimeOfDay.Day ? MapOutdoors : MapEveningOutdoors;

                        mDesiredPlayerIconPosition = mOutdoorsPosition.position;

                        break;

                    case ESchoolLocation.Library:

                        mMapSprite.sprite2D = StatsManager.Instance.GetTimeOfDay() == ETimeOfDay.Day ? MapLibrary : MapEveningLibrary;

                        mDesiredPlayerIconPosition = mLibraryPosition.position;

                        break;

                    default:

                        mMapSprite.sprite2D = StatsManager.Instance.GetTimeOfDay() == ETimeOfDay.Day ? MapNone : MapEveningNone;

                        // All four color cases do the same thing with their own color, so the
                        // spread follows the current player's index in ActivePlayers. A color
                        // matching no case leaves the target unchanged.
                        switch (GameManager.Instance.CurrentPlayerColor)
                        {
                            case EPlayerColor.Blue:

                                mDesiredPlayerIconPosition = mStartingPosition.position;

                                CheckIfAddOffsetToPlayerIconPosition(ref mDesiredPlayerIconPosition, EPlayerColor.Blue);

                                break;

                            case EPlayerColor.Green:

                                mDesiredPlayerIconPosition = mStartingPosition.position;

                                CheckIfAddOffsetToPlayerIconPosition(ref mDesiredPlayerIconPosition, EPlayerColor.Green);

                                break;

                            case EPlayerColor.Red:

                                mDesiredPlayerIconPosition = mStartingPosition.position;

                                CheckIfAddOffsetToPlayerIconPosition(ref mDesiredPlayerIconPosition, EPlayerColor.Red);

                                break;

                            case EPlayerColor.Yellow:

                                mDesiredPlayerIconPosition = mStartingPosition.position;

                                CheckIfAddOffsetToPlayerIconPosition(ref mDesiredPlayerIconPosition, EPlayerColor.Yellow);

                                break;
                        }

                        break;
                }

                // Hover sprites go back to the neutral variants, undoing the player color a
                // SetLocation handler assigned.
                mBathroomsSign.hoverSprite2D = BathroomsNone;

                mClassSign.hoverSprite2D = ClassNone;

                mGymSign.hoverSprite2D = GymNone;

                mAuditoriumSign.hoverSprite2D = AuditoriumNone;

                mOutdoorsSign.hoverSprite2D = OutdoorsNone;

                mLibrarySign.hoverSprite2D = LibraryNone;

                // Enabled signs leave any Hover state a handler forced on them. Disabled, occupied
                // signs are left alone, so their player-colored disabled sprite stays.
                if (mBathroomsSign.isEnabled)
                {
                    mBathroomsSign.SetState(UIButtonColor.State.Normal, true);

                    mBathroomsTrigger.enabled = true;
                }

                if (mClassSign.isEnabled)
                {
                    mClassSign.SetState(UIButtonColor.State.Normal, true);

                    mClassTrigger.enabled = true;
                }

                if (mGymSign.isEnabled)
                {
                    mGymSign.SetState(UIButtonColor.State.Normal, true);

                    mGymTrigger.enabled = true;
                }

                if (mAuditoriumSign.isEnabled)
                {
                    mAuditoriumSign.SetState(UIButtonColor.State.Normal, true);

                    mAuditoriumTrigger.enabled = true;
                }

                if (mOutdoorsSign.isEnabled)
                {
                    mOutdoorsSign.SetState(UIButtonColor.State.Normal, true);

                    mOutdoorsTrigger.enabled = true;
                }

                if (mLibrarySign.isEnabled)
                {
                    mLibrarySign.SetState(UIButtonColor.State.Normal, true);

                    mLibraryTrigger.enabled = true;
                }

                // Clears UICamera's controller selection, so no sign is still held as the current
                // object once hovering ends.
                UICamera.controller.current = null;

                break;

            case ETurnType.Cafeteria:

                // Seat strings select a position array by table number and an index by seat number
                // minus one: "Table3_2" targets mTable3Positions[1], so each array needs at least
                // four entries. Unlike the school branch, this branch does not touch the map
                // sprite or the table buttons.
                switch (GameManager.Instance.GetPlayerCurrentCafeteriaLocation(GameManager.Instance.CurrentPlayerColor))
                {
                    case "Table1_1":

                        mDesiredPlayerIconPosition = mTable1Positions[0].position;                        

                        break;

                    case "Table1_2":

                        mDesiredPlayerIconPosition = mTable1Positions[1].position;

                        break;

                    case "Table1_3":

                        mDesiredPlayerIconPosition = mTable1Positions[2].position;

                        break;

                    case "Table1_4":

                        mDesiredPlayerIconPosition = mTable1Positions[3].position;

                        break;

                    case "Table2_1":

                        mDesiredPlayerIconPosition = mTable2Positions[0].position;

                        break;

                    case "Table2_2":

                        mDesiredPlayerIconPosition = mTable2Positions[1].position;

                        break;

                    case "Table2_3":

                        mDesiredPlayerIconPosition = mTable2Positions[2].position;

                        break;

                    case "Table2_4":

                        mDesiredPlayerIconPosition = mTable2Positions[3].position;

                        break;

                    case "Table3_1":

                        mDesiredPlayerIconPosition = mTable3Positions[0].position;

                        break;

                    case "Table3_2":

                        mDesiredPlayerIconPosition = mTable3Positions[1].position;

                        break;

                    case "Table3_3":

                        mDesiredPlayerIconPosition = mTable3Positions[2].position;

                        break;

                    case "Table3_4":

                        mDesiredPlayerIconPosition = mTable3Positions[3].position;

                        break;

                    case "Table4_1":

                        mDesiredPlayerIconPosition = mTable4Positions[0].position;

                        break;

                    case "Table4_2":

                        mDesiredPlayerIconPosition = mTable4Positions[1].position;

                        break;

                    case "Table4_3":

                        mDesiredPlayerIconPosition = mTable4Positions[2].position;

                        break;

                    case "Table4_4":

                        mDesiredPlayerIconPosition = mTable4Positions[3].position;

                        break;

                    case "Table5_1":

                        mDesiredPlayerIconPosition = mTable5Positions[0].position;

                        break;

                    case "Table5_2":

                        mDesiredPlayerIconPosition = mTable5Positions[1].position;

                        break;

                    case "Table5_3":

                        mDesiredPlayerIconPosition = mTable5Positions[2].position;

                        break;

                    case "Table5_4":

                        mDesiredPlayerIconPosition = mTable5Positions[3].position;

                        break;

                    // A player without a recognized seat targets the cafeteria starting spot,
                    // spread in the same way as in SetPlayersInLocations.
                    default:

                        switch (GameManager.Instance.CurrentPlayerColor)
                        {
                            case EPlayerColor.Blue:

                                mDesiredPlayerIconPosition = mStartingPosition_Cafe.position;

                                CheckIfAddOffsetToPlayerIconPosition(ref mDesiredPlayerIconPosition, EPlayerColor.Blue);

                                break;

                            case EPlayerColor.Green:

                                mDesiredPlayerIconPosition = mStartingPosition_Cafe.position;

                                CheckIfAddOffsetToPlayerIconPosition(ref mDesiredPlayerIconPosition, EPlayerColor.Green);

                                break;

                            case EPlayerColor.Red:

                                mDesiredPlayerIconPosition = mStartingPosition_Cafe.position;

                                CheckIfAddOffsetToPlayerIconPosition(ref mDesiredPlayerIconPosition, EPlayerColor.Red);

                                break;

                            case EPlayerColor.Yellow:

                                mDesiredPlayerIconPosition = mStartingPosition_Cafe.position;

                                CheckIfAddOffsetToPlayerIconPosition(ref mDesiredPlayerIconPosition, EPlayerColor.Yellow);

                                break;
                        }

                        break;
                }

                UICamera.controller.current = null;

                break;
        }

        // Decides whether this unhover clears the sound memory. If the last hover stamp is more
        // than one frame old, mLastLocationHoveredForSfx becomes None, so the next hover plays the
        // sound. If a hover was stamped this frame or the frame before, the memory is kept, and
        // only mSfxFrameCheckNone records the frame. Example: Gym hovered at frame 100 and None at
        // 101 gives 101 > 101, which is false, so Gym is kept; None at frame 103 clears it.
        if (Time.frameCount > mLastLocationHoveredForSfxFrame + 1)
        {
            mLastLocationHoveredForSfx = ESchoolLocation.None;

            // Stamping the frame here too sends a second unhover in the very next frame into the
            // else branch.
            mLastLocationHoveredForSfxFrame = Time.frameCount;
        }
        else
        {
            mSfxFrameCheckNone = Time.frameCount;
        }
    }

    /// <summary>
    /// Hover handler for the bathrooms: shows the location on the map, colors its sign for the
    /// current player and makes it the icon's target. An occupied location returns at once and
    /// leaves the map, the sign, the sound and the frame stamp as the previous call set them.
    /// Class, Gym and Auditorium follow the same steps with their own sprites and positions.
    /// </summary>
    public void SetLocationBathrooms()
    {
        if (!GameManager.Instance.IsLocationFree(ESchoolLocation.Bathrooms)) return;

        mMapSprite.sprite2D = StatsManager.Instance.GetTimeOfDay() == ETimeOfDay.Day ? MapBathrooms : MapEveningBathrooms;

        switch (GameManager.Instance.CurrentPlayerColor)
        {
            case EPlayerColor.Blue:

                // The hover sprite carries the current player's color; SetLocationNone later swaps
                // it back to BathroomsNone.
                mBathroomsSign.hoverSprite2D = BathroomsBlue;

                break;

            case EPlayerColor.Green:

                mBathroomsSign.hoverSprite2D = BathroomsGreen;

                break;

            case EPlayerColor.Red:

                mBathroomsSign.hoverSprite2D = BathroomsRed;

                break;

            case EPlayerColor.Yellow:

                mBathroomsSign.hoverSprite2D = BathroomsYellow;

                break;
        }

        // Sets the Hover state at once and registers the sign as UICamera.hoveredObject, so NGUI
        // treats this sign as the hovered one.
        mBathroomsSign.SetState(UIButtonColor.State.Hover, true);

        mDesiredPlayerIconPosition = mBathroomsPosition.position;

        UICamera.hoveredObject = mBathroomsSign.gameObject;

        // The sound plays only when this location differs from the remembered one. Hovering the
        // same place again, or returning to it within a frame of SetLocationNone, stays silent.
        if (mLastLocationHoveredForSfx != ESchoolLocation.Bathrooms)
        {
            AudioController.Play("Game_HoverLocation");
        }

        // Recording the location and the frame lets SetLocationNone tell a quick move between
        // places from a lasting unhover.
        mLastLocationHoveredForSfx = ESchoolLocation.Bathrooms;

        mLastLocationHoveredForSfxFrame = Time.frameCount;
    }

    /// <summary>
    /// Same hover steps as SetLocationBathrooms, for the class location, including the early return
    /// when the location is occupied.
    /// </summary>
    public void SetLocationClass()
    {
        if (!GameManager.Instance.IsLocationFree(ESchoolLocation.Class)) return;

        mMapSprite.sprite2D = StatsManager.Instance.GetTimeOfDay() == ETimeOfDay.Day ? MapClass : MapEveningClass;

        switch (GameManager.Instance.CurrentPlayerColor)
        {
            case EPlayerColor.Blue:

                mClassSign.hoverSprite2D = ClassBlue;

                break;

            case EPlayerColor.Green:

                mClassSign.hoverSprite2D = ClassGreen;

                break;

            case EPlayerColor.Red:

                mClassSign.hoverSprite2D = ClassRed;

                break;

            case EPlayerColor.Yellow:

                mClassSign.hoverSprite2D = ClassYellow;

                break;
        }

        mClassSign.SetState(UIButtonColor.State.Hover, true);

        mDesiredPlayerIconPosition = mClassPosition.position;

        UICamera.hoveredObject = mClassSign.gameObject;

        // The sound memory is shared across handlers: moving from bathrooms straight to class
        // plays the sound, because the remembered location differs.
        if (mLastLocationHoveredForSfx != ESchoolLocation.Class)
        {
            AudioController.Play("Game_HoverLocation");
        }

        mLastLocationHoveredForSfx = ESchoolLocation.Class;

        mLastLocationHoveredForSfxFrame = Time.frameCount;
    }

    /// <summary>
    /// Gym hover handler following the bathrooms steps; a taken gym leaves the current hover
    /// display as it is.
    /// </summary>
    public void SetLocationGym()
    {
        if (!GameManager.Instance.IsLocationFree(ESchoolLocation.Gym)) return;

        mMapSprite.sprite2D = StatsManager.Instance.GetTimeOfDay() == ETimeOfDay.Day ? MapGym : MapEveningGym;

        switch (GameManager.Instance.CurrentPlayerColor)
        {
            case EPlayerColor.Blue:

                mGymSign.hoverSprite2D = GymBlue;

                break;

            case EPlayerColor.Green:

                mGymSign.hoverSprite2D = GymGreen;

                break;

            case EPlayerColor.Red:

                mGymSign.hoverSprite2D = GymRed;

                break;

            case EPlayerColor.Yellow:

                mGymSign.hoverSprite2D = GymYellow;

                break;
        }

        mGymSign.SetState(UIButtonColor.State.Hover, true);

        mDesiredPlayerIconPosition = mGymPosition.position;

        UICamera.hoveredObject = mGymSign.gameObject;

        if (mLastLocationHoveredForSfx != ESchoolLocation.Gym)
        {
            AudioController.Play("Game_HoverLocation");
        }

        mLastLocationHoveredForSfx = ESchoolLocation.Gym;

        mLastLocationHoveredForSfxFrame = Time.frameCount;
    }

    /// <summary>
    /// Auditorium hover handler with the same order of steps: availability check, map art, colored
    /// hover sprite, Hover state, target position, then the sound check before the memory is
    /// updated.
    /// </summary>
    public void SetLocationAuditorium()
    {
        if (!GameManager.Instance.IsLocationFree(ESchoolLocation.Auditorium)) return;

        mMapSprite.sprite2D = StatsManager.Instance.GetTimeOfDay() == ETimeOfDay.Day ? MapAuditorium : MapEveningAuditorium;

        switch (GameManager.Instance.CurrentPlayerColor)
        {
            case EPlayerColor.Blue:

                mAuditoriumSign.hoverSprite2D = AuditoriumBlue;

                break;

            case EPlayerColor.Green:

                mAuditoriumSign.hoverSprite2D = AuditoriumGreen;

                break;

            case EPlayerColor.Red:

                mAuditoriumSign.hoverSprite2D = AuditoriumRed;

                break;

            case EPlayerColor.Yellow:

                mAuditoriumSign.hoverSprite2D = AuditoriumYellow;

                break;
        }

        mAuditoriumSign.SetState(UIButtonColor.State.Hover, true);

        mDesiredPlayerIconPosition = mAuditoriumPosition.position;

        UICamera.hoveredObject = mAuditoriumSign.gameObject;

        // The comparison must run before the assignment below; if the two were reversed, the sound
        // would never play.
        if (mLastLocationHoveredForSfx != ESchoolLocation.Auditorium)
        {
            AudioController.Play("Game_HoverLocation");
        }

        mLastLocationHoveredForSfx = ESchoolLocation.Auditorium;

        mLastLocationHoveredForSfxFrame = Time.frameCount;
    }
}
