/*
 * Holds the map screen's scene references and the methods that reset it. Awake looks up every
 * sign, trigger, location point, cafeteria seat, table button and player icon by object name and
 * caches their components. Sprites and containers set in the inspector cover the shop, challenge,
 * random order, weekend, ending and results pages. Start runs ResetGame once. After that,
 * ResetGlobalTurn always applies the navigation mode for the current turn type and empties the
 * order list, while ResetPlayerTurn re-seats the icons only when the stored mode already fits the
 * turn type, so both depend on the shared mNavigationMode.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class MapNavigation : MonoBehaviour {

  /// <summary>
  /// Set in Awake to the component being awakened, so if more than one exists, the last to wake is
  /// the one other code reaches through Instance.
  /// </summary>
  public static MapNavigation Instance;

  /// <summary>
  /// Hover sound state. ResetPlayerTurn puts the location back to None and the frame back to -1 on
  /// every player turn, so no hover from the previous player carries over.
  /// </summary>
  NGameConstants.ESchoolLocation mLastLocationHoveredForSfx = NGameConstants.ESchoolLocation.None;
  int mLastLocationHoveredForSfxFrame = -1;
  int mSfxFrameCheckNone = -1;

  //
  // School
  //

  ENavigationMode mNavigationMode = ENavigationMode.School;

  // Background sprites
  public Sprite MapCafeteria_Empty;
  /// <summary>
  /// Map backgrounds: a None state plus one per school location. The MapEvening set below repeats
  /// the same seven in the same order.
  /// </summary>
  public Sprite MapNone;
  public Sprite MapBathrooms;
  public Sprite MapClass;
  public Sprite MapGym;
  public Sprite MapAuditorium;
  public Sprite MapOutdoors;
  public Sprite MapLibrary;

  public Sprite MapEveningNone;
  public Sprite MapEveningBathrooms;
  public Sprite MapEveningClass;
  public Sprite MapEveningGym;
  public Sprite MapEveningAuditorium;
  public Sprite MapEveningOutdoors;
  public Sprite MapEveningLibrary;

  public Sprite MapCity;
  
  // Sign sprites
  public Sprite BathroomsNone;
  /// <summary>
  /// Along with the None variant, each location sign has one sprite per player colour, the same
  /// four colours as the player icons found in Awake.
  /// </summary>
  public Sprite BathroomsBlue;
  public Sprite BathroomsGreen;
  public Sprite BathroomsYellow;
  public Sprite BathroomsRed;

  public Sprite ClassNone;
  public Sprite ClassBlue;
  public Sprite ClassGreen;
  public Sprite ClassYellow;
  public Sprite ClassRed;

  public Sprite GymNone;
  public Sprite GymBlue;
  public Sprite GymGreen;
  public Sprite GymYellow;
  public Sprite GymRed;

  public Sprite AuditoriumNone;
  public Sprite AuditoriumBlue;
  public Sprite AuditoriumGreen;
  public Sprite AuditoriumYellow;
  public Sprite AuditoriumRed;

  public Sprite OutdoorsNone;
  public Sprite OutdoorsBlue;
  public Sprite OutdoorsGreen;
  public Sprite OutdoorsYellow;
  public Sprite OutdoorsRed;

  public Sprite LibraryNone;
  public Sprite LibraryBlue;
  public Sprite LibraryGreen;
  public Sprite LibraryYellow;
  public Sprite LibraryRed;

  // Signs objects
  UIButton mBathroomsSign;
  UIButton mClassSign;
  UIButton mGymSign;
  UIButton mAuditoriumSign;
  UIButton mOutdoorsSign;
  UIButton mLibrarySign;

  // Signs colliders
  Collider mBathroomsSignCollider;
  Collider mClassSignCollider;
  Collider mGymSignCollider;
  Collider mAuditoriumSignCollider;
  Collider mOutdoorsSignCollider;
  Collider mLibrarySignCollider;

  // Triggers colliders
  Collider mBathroomsTrigger;
  /// <summary>
  /// Trigger colliders belong to separate objects from the signs. Awake finds each one by its own
  /// name rather than through the sign.
  /// </summary>
  Collider mClassTrigger;
  Collider mGymTrigger;
  Collider mAuditoriumTrigger;
  Collider mOutdoorsTrigger;
  Collider mLibraryTrigger;

  // Keyboard navigation components
  UIKeyNavigation mBathroomsKeyNav;
  UIKeyNavigation mClassKeyNav;
  UIKeyNavigation mGymKeyNav;
  UIKeyNavigation mAuditoriumKeyNav;
  UIKeyNavigation mOutdoorsKeyNav;
  UIKeyNavigation mLibraryKeyNav;

  // Location references
  public Transform ShopIconPositionBathrooms;
  public Transform ShopIconPositionClass;
  public Transform ShopIconPositionGym;
  public Transform ShopIconPositionAuditorium;
  public Transform ShopIconPositionOutdoors;
  public Transform ShopIconPositionLibrary;

  // Requisites
  public GameObject CafeteriaTablesContainer;
  /// <summary>
  /// One colour tween per cafeteria table, matching the five table buttons and the five seat arrays
  /// further down.
  /// </summary>
  public TweenColor CafeteriaTables_TweenTable1;
  public TweenColor CafeteriaTables_TweenTable2;
  public TweenColor CafeteriaTables_TweenTable3;
  public TweenColor CafeteriaTables_TweenTable4;
  public TweenColor CafeteriaTables_TweenTable5;

  // Location containers
  public GameObject ShopContainer;
  public GameObject ShopItemsContainer;
  public GameObject PlayerOrderContainer;
  public GameObject ChallengeContainer;
  public GameObject PlayerOrderRandomContainer;
  public GameObject WeekendInteractiveSlotsContainer;
  public GameObject EndingChooseNpcContainer;
  public GameObject EndingBgContainer;
  public GameObject ResultsPageContainer;

  // Main containers
  public GameObject LocationsContainer;
  public GameObject TimeContainer;

  // Shop
  public UnityEngine.GameObject ShopLargeItem;

  public UIButton[] ItemsButtons;

  public UIButton ShopExitButton;
  // Show/hide this sprite (use HUD_ExitArrow) as the items zoom
  public UI2DSprite ShopExitButtonUiSprite;
  // Sizes for the shopkeeper and the item info
  public UIWidget ShopShopkeeperReference;
  public UIWidget ShopItemInfoReference;
  // Adjusters for the shopkeeper and the item info
  public AdjustToWidget ShopShopkeeperAdjuster;
  public AdjustToWidget ShopItemInfoAdjuster;
  // Tweeners to make it smoooootheeeeer
  public TweenPosition ShopShopkeeperTween;
  public TweenPosition ShopItemInfoTween;

  public AdjustToWidget ShopLargeItemAdjuster;
  public UIWidget ShopLargeItemShopReference;
  /// <summary>
  /// Second reference widget for the large item. ResetGame always rebinds the adjuster to
  /// ShopLargeItemShopReference instead, so every game starts with the shop placement.
  /// </summary>
  public UIWidget ShopLargeItemBuyReference;
  public TweenPosition ShopLargeItemTweenP;
  public TweenHeight ShopLargeItemTweenH;


  public UILabel ShopCashLabel;
  public UI2DSprite ShopCashBoxUiSprite;

  public UI2DSprite ShopkeeperShopIcon;

  /// <summary>
  /// Shop state flags, all cleared by ResetGame. ResetGame sets the visibility of the shop buttons,
  /// items, exit arrow and cash box from the negation of mShopWaitingForAction, so after a reset
  /// they are all visible.
  /// </summary>
  bool mShopWaitingForAction = false;
  bool mShopFinalAction = false;
  bool mShopReadyFlag;

  public Sprite ShopExitBlue;
  public Sprite ShopExitGreen;
  public Sprite ShopExitRed;
  public Sprite ShopExitYellow;

  public Sprite ShopCashBoxBlue;
  public Sprite ShopCashBoxGreen;
  public Sprite ShopCashBoxRed;
  public Sprite ShopCashBoxYellow;

  // Player Order
  public GameObject PlayerOrder_ChallengeButtonGO;
  public GameObject PlayerOrder_RandomButtonGO;

  // Challenge Page
  public GameObject ChallengeButtonsContainer;
  public UILabel ChallengeTextLabel;
  /// <summary>
  /// Separate slot widgets for four-, three- and two-player layouts, nine in all, with one widget
  /// per seat in each layout.
  /// </summary>
  public UIWidget Challenge_4Players_Player1Container;
  public UIWidget Challenge_4Players_Player2Container;
  public UIWidget Challenge_4Players_Player3Container;
  public UIWidget Challenge_4Players_Player4Container;
  public UIWidget Challenge_3Players_Player1Container;
  public UIWidget Challenge_3Players_Player2Container;
  public UIWidget Challenge_3Players_Player3Container;
  public UIWidget Challenge_2Players_Player1Container;
  public UIWidget Challenge_2Players_Player2Container;

  public UI2DSprite ChallengePlayer1Sprite;
  public UI2DSprite ChallengePlayer2Sprite;
  public UI2DSprite ChallengePlayer3Sprite;
  public UI2DSprite ChallengePlayer4Sprite;

  public UI2DSprite ChallengePlayer1Darker;
  public UI2DSprite ChallengePlayer2Darker;
  public UI2DSprite ChallengePlayer3Darker;
  public UI2DSprite ChallengePlayer4Darker;

  public UI2DSprite ChallengePlayer1NumeralTag;
  public UI2DSprite ChallengePlayer2NumeralTag;
  public UI2DSprite ChallengePlayer3NumeralTag;
  public UI2DSprite ChallengePlayer4NumeralTag;
  public Sprite ChallengeNumeralFirst;
  public Sprite ChallengeNumeralSecond;
  public Sprite ChallengeNumeralThird;
  public Sprite ChallengeNumeralFourth;

  public UILabel ChallengePlayer1NameLabel;
  public UILabel ChallengePlayer2NameLabel;
  public UILabel ChallengePlayer3NameLabel;
  public UILabel ChallengePlayer4NameLabel;

  public UIButton ChallengeRandomButton;

  /// <summary>
  /// ResetGame clears both wait flags but leaves mChallengeTextStrings, its index and the numeral
  /// counter as they were.
  /// </summary>
  bool mChallengeWaitingForText = false;
  bool mChallengeWaitingToStart = false;
  string[] mChallengeTextStrings;
  int mChallengeTextStringsIndex = 0;
  TypewriterEffect mChallengeTextTypewriter;
  int mChallengeNumeralCounter = 0;
  /// <summary>
  /// Turn order built on the challenge page. ResetPlayerOrderList creates it on first use and
  /// empties it in place after that.
  /// </summary>
  List<NGameConstants.EPlayerColor> mChallengePlayerOrder;

  // Random Page
  public UIWidget Random_4Players_Player1Container;
  public UIWidget Random_4Players_Player2Container;
  public UIWidget Random_4Players_Player3Container;
  public UIWidget Random_4Players_Player4Container;
  public UIWidget Random_3Players_Player1Container;
  public UIWidget Random_3Players_Player2Container;
  public UIWidget Random_3Players_Player3Container;
  public UIWidget Random_2Players_Player1Container;
  public UIWidget Random_2Players_Player2Container;

  public UI2DSprite RandomPlayer1Sprite;
  public UI2DSprite RandomPlayer2Sprite;
  public UI2DSprite RandomPlayer3Sprite;
  public UI2DSprite RandomPlayer4Sprite;

  public UI2DSprite RandomPlayer1Darker;
  public UI2DSprite RandomPlayer2Darker;
  public UI2DSprite RandomPlayer3Darker;
  public UI2DSprite RandomPlayer4Darker;

  public UILabel RandomPlayer1NameLabel;
  public UILabel RandomPlayer2NameLabel;
  public UILabel RandomPlayer3NameLabel;
  public UILabel RandomPlayer4NameLabel;

  // Weekend Interactive
  public GameObject WeekendInteractiveSlots_OkButtonGO;
  public GameObject PlayerOrderRandom_OkButtonGO;

  // Platform Icon Borders
  public Sprite PlayerIconBorderBlue;
  public Sprite PlayerIconBorderGreen;
  public Sprite PlayerIconBorderRed;
  public Sprite PlayerIconBorderYellow;

  //
  // Cafeteria
  //

  // Backgrounds are in the above section

  // Containers
  GameObject mCafeteriaLocationsContainer;

  // Buttons objects
  UIButton mTable1Button;
  UIButton mTable2Button;
  UIButton mTable3Button;
  UIButton mTable4Button;
  UIButton mTable5Button;

  // Buttons colliders
  Collider mTable1ButtonCollider;
  Collider mTable2ButtonCollider;
  Collider mTable3ButtonCollider;
  Collider mTable4ButtonCollider;
  Collider mTable5ButtonCollider;
  
  //
  // Account for all cases
  //

  // Map
  UI2DSprite mMapSprite;

  // Locations' points
  Transform mStartingPosition;
  /// <summary>
  /// School location points, filled in Awake from objects of the same names. mStartingPosition is
  /// the school counterpart of mStartingPosition_Cafe.
  /// </summary>
  Transform mBathroomsPosition;
  Transform mClassPosition;
  Transform mGymPosition;
  Transform mAuditoriumPosition;
  Transform mOutdoorsPosition;
  Transform mLibraryPosition;

  Transform mStartingPosition_Cafe;
  /// <summary>
  /// Each table has four seat points, indexes 0 to 3, as many as there are player icons. Awake
  /// fills them from Table{n}_1Position through Table{n}_4Position.
  /// </summary>
  Transform[] mTable1Positions;
  Transform[] mTable2Positions;
  Transform[] mTable3Positions;
  Transform[] mTable4Positions;
  Transform[] mTable5Positions;

  // Players icons
  Transform mPlayerIconBlue;
  Transform mPlayerIconGreen;
  Transform mPlayerIconRed;
  Transform mPlayerIconYellow;
  UI2DSprite mPlayerIconBlueSprite;
  UI2DSprite mPlayerIconGreenSprite;
  UI2DSprite mPlayerIconRedSprite;
  UI2DSprite mPlayerIconYellowSprite;

  // Player icons positioning and movement management
  const float PositionTime = .15f;
  Vector2 mDesiredPlayerIconPosition;
  float mVelX;
  float mVelY;
  /// <summary>
  /// Read only from the blue icon's sprite, so it stands for the default depth of all four icons
  /// only if they share one depth in the scene.
  /// </summary>
  int mDefaultPlayerIconDepth;
  /// <summary>
  /// ResetGame seeds this with the GameManager's current player colour when a game starts.
  /// </summary>
  NGameConstants.EPlayerColor mPreviousPlayer;
  Vector3 mPreviousPlayerIconDesiredPosition;

  // Aux results timers
  bool mAuxResultTimer_ActiveFlag;
  UILabel mAuxResultTimer_TargetLabel;
  string mAuxResultTimer_StringAux;
  float mAuxResultTimer_TimeLeft;
  float mAuxResultTimer_CountCurrent;
  float mAuxResultTimer_CountTarget;
  float mAuxResultTimer_CountStep;
  bool mResultsReadyToSkip;

  // A bunch of online flags to ensure sequence of data received
  bool mOnlineSetPlayerLocationFlag;
  bool mOnlineSetChallengeOrderFlag;

  // Ending background
  public UI2DSprite EndingBg_UpSprite;
  public UI2DSprite EndingBg_DownSprite;
  public UIWidget EndingBg_UpReference;
  public UIWidget EndingBg_DownReference;
  public TweenPosition EndingBg_UpTweenP;
  public TweenPosition EndingBg_DownTweenP;

  // Results page
  public UI2DSprite Results_ThisRunBox;
  public UI2DSprite Results_TotalRunsBox;
  public UI2DSprite Results_PlayerAwardBox;
  public UI2DSprite Results_NpcAwardBox;
  public TweenPosition Results_ThisRunBoxTween;
  public TweenPosition Results_TotalRunsBoxTween;
  public TweenPosition Results_PlayerAwardBoxTween;
  public TweenPosition Results_NpcAwardBoxTween;
  public UIWidget Results_ThisRunBoxReference;
  public UIWidget Results_TotalRunsBoxReference;
  public UIWidget Results_PlayerAwardBoxReference;
  public UIWidget Results_NpcAwardBoxReference;
  public UILabel Results_ThisRun_NewSecretEndingsLabel;
  public UILabel Results_ThisRun_NewEventsLabel;
  public UILabel Results_ThisRun_NewOutcomesLabel;
  public UILabel Results_TotalRuns_SecretEndingsLabel;
  public UILabel Results_TotalRuns_EventsLabel;
  public UILabel Results_TotalRuns_OutcomesLabel;
  public UIWidget Results_TotalRuns_SecretEndingsBarReference;
  public UIWidget Results_TotalRuns_EventsBarReference;
  public UIWidget Results_TotalRuns_OutcomesBarReference;
  public UI2DSprite Results_TotalRuns_SecretEndingsBarFiller;
  public UI2DSprite Results_TotalRuns_EventsBarFiller;
  public UI2DSprite Results_TotalRuns_OutcomesBarFiller;
  public ResultsBarFillerHelper Results_TotalRuns_SecretEndingsBarFillerHelper;
  public ResultsBarFillerHelper Results_TotalRuns_EventsBarFillerHelper;
  public ResultsBarFillerHelper Results_TotalRuns_OutcomesBarFillerHelper;
  public UI2DSprite Results_PlayerAwardSprite;
  public UILabel Results_PlayerAwardName;
  public UILabel Results_PlayerAwardText;
  public UI2DSprite Results_NpcAwardSprite;
  public UILabel Results_NpcAwardName;
  public UILabel Results_NpcAwardText;

  //
  // Auxiliary methods
  //

  void Awake() {
    // Assigned before any lookup, so the singleton is set even if a later Find fails and throws.
    Instance = this;

    // Get the time container
    TimeContainer = GameObject.Find("TimeContainer");

    // Sort out the sign components
    mBathroomsSign = GameObject.Find("BathroomsSign").GetComponent<UIButton>();
    mClassSign = GameObject.Find("ClassSign").GetComponent<UIButton>();
    mGymSign = GameObject.Find("GymSign").GetComponent<UIButton>();
    mAuditoriumSign = GameObject.Find("AuditoriumSign").GetComponent<UIButton>();
    mOutdoorsSign = GameObject.Find("OutdoorsSign").GetComponent<UIButton>();
    mLibrarySign = GameObject.Find("LibrarySign").GetComponent<UIButton>();
    // The key navigation and collider components come from the sign objects themselves, so each
    // sign needs UIButton, UIKeyNavigation and Collider on the same object.
    mBathroomsKeyNav = mBathroomsSign.GetComponent<UIKeyNavigation>();
    mClassKeyNav = mClassSign.GetComponent<UIKeyNavigation>();
    mGymKeyNav = mGymSign.GetComponent<UIKeyNavigation>();
    mAuditoriumKeyNav = mAuditoriumSign.GetComponent<UIKeyNavigation>();
    mOutdoorsKeyNav = mOutdoorsSign.GetComponent<UIKeyNavigation>();
    mLibraryKeyNav = mLibrarySign.GetComponent<UIKeyNavigation>();
    mBathroomsSignCollider = mBathroomsSign.GetComponent<Collider>();
    mClassSignCollider = mClassSign.GetComponent<Collider>();
    mGymSignCollider = mGymSign.GetComponent<Collider>();
    mAuditoriumSignCollider = mAuditoriumSign.GetComponent<Collider>();
    mOutdoorsSignCollider = mOutdoorsSign.GetComponent<Collider>();
    mLibrarySignCollider = mLibrarySign.GetComponent<Collider>();

    // Sort out the trigger components
    mBathroomsTrigger = GameObject.Find("BathroomsTrigger").GetComponent<Collider>();
    mClassTrigger = GameObject.Find("ClassTrigger").GetComponent<Collider>();
    mGymTrigger = GameObject.Find("GymTrigger").GetComponent<Collider>();
    mAuditoriumTrigger = GameObject.Find("AuditoriumTrigger").GetComponent<Collider>();
    mOutdoorsTrigger = GameObject.Find("OutdoorsTrigger").GetComponent<Collider>();
    mLibraryTrigger = GameObject.Find("LibraryTrigger").GetComponent<Collider>();

    // Sort out the map and container position objects
    mMapSprite = GameObject.Find("BG_Map").GetComponent<UI2DSprite>();
    mStartingPosition = GameObject.Find("StartingPosition").transform;
    mBathroomsPosition = GameObject.Find("BathroomsPosition").transform;
    mClassPosition = GameObject.Find("ClassPosition").transform;
    mGymPosition = GameObject.Find("GymPosition").transform;
    mAuditoriumPosition = GameObject.Find("AuditoriumPosition").transform;
    mOutdoorsPosition = GameObject.Find("OutdoorsPosition").transform;
    mLibraryPosition = GameObject.Find("LibraryPosition").transform;
    // Only the GameObject is kept for the cafeteria locations container, not any component on it.
    mCafeteriaLocationsContainer = GameObject.Find("CafeteriaLocationsContainer");
    mStartingPosition_Cafe = GameObject.Find("StartingPosition_Cafe").transform;

    // Initialize arrays for cafeteria tables positions and get a reference to each object
    mTable1Positions = new Transform[4];
    mTable2Positions = new Transform[4];
    mTable3Positions = new Transform[4];
    mTable4Positions = new Transform[4];
    mTable5Positions = new Transform[4];
    mTable1Positions[0] = GameObject.Find("Table1_1Position").transform;
    mTable1Positions[1] = GameObject.Find("Table1_2Position").transform;
    mTable1Positions[2] = GameObject.Find("Table1_3Position").transform;
    mTable1Positions[3] = GameObject.Find("Table1_4Position").transform;
    mTable2Positions[0] = GameObject.Find("Table2_1Position").transform;
    mTable2Positions[1] = GameObject.Find("Table2_2Position").transform;
    mTable2Positions[2] = GameObject.Find("Table2_3Position").transform;
    mTable2Positions[3] = GameObject.Find("Table2_4Position").transform;
    mTable3Positions[0] = GameObject.Find("Table3_1Position").transform;
    mTable3Positions[1] = GameObject.Find("Table3_2Position").transform;
    mTable3Positions[2] = GameObject.Find("Table3_3Position").transform;
    mTable3Positions[3] = GameObject.Find("Table3_4Position").transform;
    mTable4Positions[0] = GameObject.Find("Table4_1Position").transform;
    mTable4Positions[1] = GameObject.Find("Table4_2Position").transform;
    mTable4Positions[2] = GameObject.Find("Table4_3Position").transform;
    mTable4Positions[3] = GameObject.Find("Table4_4Position").transform;
    mTable5Positions[0] = GameObject.Find("Table5_1Position").transform;
    mTable5Positions[1] = GameObject.Find("Table5_2Position").transform;
    mTable5Positions[2] = GameObject.Find("Table5_3Position").transform;
    mTable5Positions[3] = GameObject.Find("Table5_4Position").transform;

    // Get a reference to all the cafeteria tables buttons and their collider components
    mTable1Button = GameObject.Find("Table1Button").GetComponent<UIButton>();
    mTable2Button = GameObject.Find("Table2Button").GetComponent<UIButton>();
    mTable3Button = GameObject.Find("Table3Button").GetComponent<UIButton>();
    mTable4Button = GameObject.Find("Table4Button").GetComponent<UIButton>();
    mTable5Button = GameObject.Find("Table5Button").GetComponent<UIButton>();
    mTable1ButtonCollider = mTable1Button.GetComponent<Collider> ();
    mTable2ButtonCollider = mTable2Button.GetComponent<Collider>();
    mTable3ButtonCollider = mTable3Button.GetComponent<Collider>();
    mTable4ButtonCollider = mTable4Button.GetComponent<Collider>();
    mTable5ButtonCollider = mTable5Button.GetComponent<Collider>();

    // Get player icon references
    mPlayerIconBlue = GameObject.Find("PlayerIconBlue").transform;
    mPlayerIconGreen = GameObject.Find("PlayerIconGreen").transform;
    mPlayerIconRed = GameObject.Find("PlayerIconRed").transform;
    mPlayerIconYellow = GameObject.Find("PlayerIconYellow").transform;
    mPlayerIconBlueSprite = mPlayerIconBlue.GetComponent<UI2DSprite>();
    mPlayerIconGreenSprite = mPlayerIconGreen.GetComponent<UI2DSprite>();
    mPlayerIconRedSprite = mPlayerIconRed.GetComponent<UI2DSprite>();
    mPlayerIconYellowSprite = mPlayerIconYellow.GetComponent<UI2DSprite>();
    mDefaultPlayerIconDepth = mPlayerIconBlueSprite.depth;
  }

  // Use this for initialization
  void Start () {
    // Start runs after every Awake in the scene, so the references cached above are in place when
    // ResetGame uses them.
    ResetGame();
  }

  /// <summary>
  /// Returns the screen to its start-of-game state: school mode, location buttons disabled,
  /// challenge and online flags cleared, an empty turn order, all four icons visible, the current
  /// player remembered and the shop in its browse layout. Start calls it, and since it is public it
  /// can run again for a new game.
  /// </summary>
  public void ResetGame() {

    // Reset navigation mode
    SetNavigationMode( ENavigationMode.School );
    DisableAllLocationButtons();

    // Reset challenge variables
    mChallengeWaitingForText = false;
    mChallengeWaitingToStart = false;

    // Reset online flags to ensure synchronized messages
    mOnlineSetPlayerLocationFlag = false;
    mOnlineSetChallengeOrderFlag = false;

    // Reset player order list
    ResetPlayerOrderList();

    // Enable all player icons
    mPlayerIconBlueSprite.enabled = true;
    mPlayerIconGreenSprite.enabled = true;
    mPlayerIconRedSprite.enabled = true;
    mPlayerIconYellowSprite.enabled = true;

    // Keep track of the current player
    mPreviousPlayer = GameManager.Instance.CurrentPlayerColor;

    // Shop preparations
    mShopReadyFlag = false;
    mShopWaitingForAction = false;
    mShopFinalAction = false;
    EnableOrDisableAllShopButtons(!mShopWaitingForAction); // Activate all shop buttons
    ShopItemsContainer.SetActive(!mShopWaitingForAction);
    ShopExitButtonUiSprite.gameObject.SetActive(!mShopWaitingForAction);
    ShopCashBoxUiSprite.gameObject.SetActive(!mShopWaitingForAction);
    // Clears the item description so no text from a previous game stays on screen.
    ShopManager.Instance.ItemInfoDescriptionLabel.text = string.Empty;
    // The large item is shown with both tweens stopped, so no leftover position or height
    // animation plays when the game starts.
    ShopLargeItem.SetActive(true);
    ShopLargeItemTweenP.enabled = false;
    ShopLargeItemTweenH.enabled = false;
    // Binds the adjuster to the shop reference rather than ShopLargeItemBuyReference, so the large
    // item starts in its shop placement.
    ShopLargeItemAdjuster.SetReferenceWidget(ShopLargeItemShopReference, false);

  }

  /// <summary>
  /// Maps the turn type to a navigation mode, and any turn type other than School or Cafeteria
  /// falls back to School. The location and icon positions are reset only when mNavigationMode
  /// already matches that mode. Switching the mode itself is left to ResetGlobalTurn, which calls
  /// SetNavigationMode.
  /// </summary>
  public void ResetPlayerTurn() {

    // Check wether there's a map navigation change involved
    ENavigationMode aux = ENavigationMode.School;
    switch( GameManager.Instance.GetCurrentTurnType() ) {

      case NGameConstants.ETurnType.School:
        aux = ENavigationMode.School;
        break;

      case NGameConstants.ETurnType.Cafeteria:
        aux = ENavigationMode.Cafeteria;
        break;

    }

    // Reset the stuff that happens on a per turn basis
    if( mNavigationMode == aux ) {
      // Example: on a Cafeteria turn while mNavigationMode is still School, both calls are skipped
      // and positions stay as they were until the modes agree.
      ResetLocation();
      SetPlayersInTheirPositions();
    }

    // Cleared on every player turn, even when the mode check above fails.
    mLastLocationHoveredForSfx = NGameConstants.ESchoolLocation.None;
    mLastLocationHoveredForSfxFrame = -1;

  }

  /// <summary>
  /// Unlike ResetPlayerTurn, this applies the mode for the current turn type unconditionally, then
  /// empties the order list and disables the location buttons. The mapping is the same: Cafeteria
  /// gives Cafeteria, and School or any unlisted turn type gives School.
  /// </summary>
  public void ResetGlobalTurn() {

    // Check wether there's a map navigation change involved
    ENavigationMode aux = ENavigationMode.School;
    switch( GameManager.Instance.GetCurrentTurnType() ) {

      case NGameConstants.ETurnType.School:
        aux = ENavigationMode.School;
        break;

      case NGameConstants.ETurnType.Cafeteria:
        aux = ENavigationMode.Cafeteria;
        break;

    }

    // Reset the stuff that happens on a per turn basis
    SetNavigationMode( aux );
    ResetPlayerOrderList();
    DisableAllLocationButtons();

  }

  /// <summary>
  /// Creates the list on the first call and clears it in place on later calls. Any code holding the
  /// same list reference therefore sees it empty rather than keeping an old order.
  /// </summary>
  void ResetPlayerOrderList() {
    if( mChallengePlayerOrder == null ) {
      mChallengePlayerOrder = new List<NGameConstants.EPlayerColor>();
    }
    else {
      mChallengePlayerOrder.Clear();
    }
  }

}
