/*
 * Runs one play session as a scene singleton: Start reads the game mode's turn plan and
 * thresholds, loads the players from PlayerPrefs, builds the list of turn-roadmap icons and calls
 * ResetGame, which clears all per-run state and starts the first player's turn. Play then moves
 * through AdvanceTurn, which chains coroutines for player turns, global turns, the interactive
 * weekend, choosing an ending NPC and playing each player's ending. Changing the turn type through
 * the private setters generates the shop location or the cafeteria tables, either locally or
 * through LocalOnlinePlayer when online. Per-player dictionaries hold locations, love and interest
 * points, items and big plotlines, and three parallel lists record every event played, which the
 * ending and achievement checks read. CalculateEndingsForPlayers turns that state into an ordered
 * list of ending events once every player has chosen an NPC.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class GameManager : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so every use through GameManager.Instance, including this class's own
    /// setters that read Instance.TurnRoadmap, only works after Awake has run. If two GameManagers
    /// wake, the later one wins.
    /// </summary>
    public static GameManager Instance = null;

    //  public
    //  -------------------------------------------------------------------------    

	public Dictionary<NGameConstants.EPlayerColor, string> PlayerNames;
	/// <summary>
	/// Both this and PlayerNames are rebuilt by TryGetPersistentSavedPrefs with an entry for all
	/// four colors, whether or not the color is playing. Names fall back to the color name and
	/// pronouns to SHE or HE, stored upper-cased. The name and pronoun getters near the end of the
	/// class index these with [], so a color missing here would throw KeyNotFoundException.
	/// </summary>
	public Dictionary<NGameConstants.EPlayerColor, string> PlayerPronouns;

    /// <summary>
    /// TurnRoadmap and TurnsCount are copied from the mode's constants in Start. The mCurrentTurn
    /// setter reads TurnRoadmap[turn] to derive the turn type, and TurnsCount sizes each player's
    /// location history, makes TurnsCount - 1 the prom turn that leads into endings, and makes any
    /// turn beyond it an ending turn.
    /// </summary>
    [HideInInspector]
    public NGameConstants.ETurnType[] TurnRoadmap;
    [HideInInspector]
    public int TurnsCount;
    
    /// <summary>
    /// Both stat threshold arrays are set per game mode in Start; no code in this class reads them
    /// after that.
    /// </summary>
    [HideInInspector]
    public int[] StatThresholds;
    [HideInInspector]
    public int[] StatLowThresholds;
    /// <summary>
    /// Set per game mode in Start; no code in this class reads it.
    /// </summary>
    [HideInInspector]
    public int LovePointsNeededForGoodRelationship;
    /// <summary>
    /// Compared in CheckSuccessEndingConditionsPerNpc with the sum of a player's six stats when
    /// that player chose "NONE" for the ending; a sum at or above it counts as a success.
    /// </summary>
    [HideInInspector]
    public int StatsSumPointsNeededForSuccessEndingNone;

    /// <summary>
    /// When the last player of a global turn whose index equals either weekend index finishes,
    /// AdvanceTurn starts the interactive weekend instead of the next global turn. Start also
    /// inserts a WeekendNight roadmap icon right after the icon for that turn.
    /// </summary>
    [HideInInspector]
    public int FirstWeekendTurnIndex;
    [HideInInspector]
    public int SecondWeekendTurnIndex;

    /// <summary>
    /// Its order is the turn order. mCurrentPlayerIndex indexes it, and NewGlobalTurnLogic
    /// overwrites it element by element with the new order at every global turn.
    /// </summary>
    [HideInInspector]
    public List<NGameConstants.EPlayerColor> ActivePlayers;

    //event BGs and FGs
    public Sprite Event_BG_Bathrooms;
    public Sprite Event_BG_Class;
    public Sprite Event_BG_Gym;
    public Sprite Event_BG_Auditorium;
    public Sprite Event_BG_Outdoors;
    public Sprite Event_BG_Library;
    public Sprite Event_BG_Cafeteria;
    public Sprite Event_BG_Generic;
    public Sprite Event_FG_Bathrooms;
    public Sprite Event_FG_Class;
    public Sprite Event_FG_Gym;
    public Sprite Event_FG_Auditorium;
    public Sprite Event_FG_Outdoors;
    public Sprite Event_FG_Library;
    public Sprite Event_Ending_Failure_POLLY;
    public Sprite Event_Ending_Failure_VERA;
    public Sprite Event_Ending_Failure_LIAM;
    public Sprite Event_Ending_Failure_DAMIEN;
    public Sprite Event_Ending_Failure_SCOTT;
    public Sprite Event_Ending_Failure_MIRANDA;
    public Sprite Event_Ending_Success_POLLY;
    public Sprite Event_Ending_Success_VERA;
    public Sprite Event_Ending_Success_LIAM;
    public Sprite Event_Ending_Success_DAMIEN;
    public Sprite Event_Ending_Success_SCOTT;
    public Sprite Event_Ending_Success_MIRANDA;
    public Sprite Event_Ending_Failure_BLUE;
    public Sprite Event_Ending_Failure_GREEN;
    public Sprite Event_Ending_Failure_RED;
    public Sprite Event_Ending_Failure_YELLOW;
    public Sprite Event_Ending_Failure_GHOST;
    public Sprite Event_Ending_Success_BLUE;
    public Sprite Event_Ending_Success_GREEN;
    public Sprite Event_Ending_Success_RED;
    public Sprite Event_Ending_Success_YELLOW;
    public Sprite Event_Ending_Success_GHOST;

    //player current border icons
    public Sprite PlayerIconBorder_Blue;
    public Sprite PlayerIconBorder_Green;
    public Sprite PlayerIconBorder_Red;
    public Sprite PlayerIconBorder_Yellow;

    //player current icons
    public UI2DSprite CurrentPlayerIcon_Blue;
    public UI2DSprite CurrentPlayerIcon_Green;
    public UI2DSprite CurrentPlayerIcon_Red;
    public UI2DSprite CurrentPlayerIcon_Yellow;

    //reference
    public UIWidget CharIconReference;

    //reference
    public UIWidget GlobalTurnSpriteReference;
    //turn icons
    public Sprite Turn_School;
    public Sprite Turn_Cafeteria;
    public Sprite Turn_Weekend;
    public Sprite Turn_Prom;

    public Sprite Turn_Time_Morning;
    public Sprite Turn_Time_Noon;
    public Sprite Turn_Time_Evening;
    public Sprite Turn_Time_Night;

    //turn roadmap
    public TweenAlpha TurnRoadmapTweenA;
    /// <summary>
    /// TurnRoadmapTweenA fades the animated roadmap in and out. The two reference widgets give the
    /// x span the frames are spread over. Each child of TurnRoadmapSpritesParent is a frame with a
    /// "TurnIcon" child that has a "time" child, and TurnRoadmapLinesParent holds the connector
    /// lines drawn between frames.
    /// </summary>
    public UI2DSprite TurnRoadmapArrow;
    public UIWidget TurnRoadmapReferenceStart;
    public UIWidget TurnRoadmapReferenceEnd;
    public GameObject TurnRoadmapSpritesParent;
    public GameObject TurnRoadmapLinesParent;
    
    /// <summary>
    /// Taken from TurnRoadmapArrow in Start; CoManageTurnRoadmap sets its from/to so the arrow
    /// slides from the previous roadmap slot to the current one.
    /// </summary>
    private TweenPosition mTurnArrowTweenP;
    /// <summary>
    /// These arrays are parallel: index i in each refers to the i-th child of
    /// TurnRoadmapSpritesParent. The two line arrays are indexed by the connector that follows slot
    /// i.
    /// </summary>
    private UI2DSprite[] mTurnRoadmapSprites;
    private UI2DSprite[] mTurnRoadmapFrameSprites;
    private UI2DSprite[] mTurnRoadmapTimeSprites;
    private UI2DSprite[] mTurnRoadmapTimeLinesSprites;
    private TweenColor[] mTurnRoadmap_FrameTweenC;
    private TweenColor[] mTurnRoadmap_IconTweenC;
    private TweenColor[] mTurnRoadmap_TimeTweenC;
    private TweenColor[] mTurnRoadmap_LineTweenC;

    /// <summary>
    /// Built once in Start from TurnRoadmap, with one entry per school or cafeteria turn, one per
    /// weekend and a final Prom, so its length is usually larger than TurnsCount.
    /// </summary>
    private List<NGameConstants.ETurnRoadmapType> mTurnRoadmapForIcons;
    /// <summary>
    /// Slot of mTurnRoadmapForIcons that counts as current. It starts at 0 in ResetGame and moves
    /// forward by one each time CoNewGlobalTurnCallback or CoStartInteractiveWeekend runs, which
    /// keeps weekend slots in step with the turn flow.
    /// </summary>
    private int mTurnRoadmapForIconsIndex;

    //turn roadmap
    public UI2DSprite CheatSheetTurnRoadmapArrow;
    public UIWidget CheatSheetTurnRoadmapReferenceStart;
    public UIWidget CheatSheetTurnRoadmapReferenceEnd;
    public GameObject CheatSheetTurnRoadmapSpritesParent;
    public GameObject CheatSheetTurnRoadmapLinesParent;

    /// <summary>
    /// Static copy of the roadmap kept up to date by SetCheatSheetTurnRoadmap; unlike the animated
    /// roadmap it has no color tweens and sets colors directly.
    /// </summary>
    private UI2DSprite[] mCheatSheetTurnRoadmapSprites;
    private UI2DSprite[] mCheatSheetTurnRoadmapFrameSprites;
    private UI2DSprite[] mCheatSheetTurnRoadmapTimeSprites;
    private UI2DSprite[] mCheatSheetTurnLinesSprites;
    

    /// <summary>
    /// Read-only view of mCurrentPlayerColor, which only changes when the mCurrentPlayerIndex
    /// setter accepts an in-range index.
    /// </summary>
    public NGameConstants.EPlayerColor CurrentPlayerColor
    {
        get { return mCurrentPlayerColor; }
    }
    
    /// <summary>
    /// Zero-based global turn counter. It is reset to 0 in ResetGame and only NewGlobalTurnLogic
    /// increments it; after the prom turn it goes one past TurnsCount - 1, which marks the ending
    /// turns.
    /// </summary>
    public int CurrentTurn
    {
        get { return mCurrentTurn; }
    }


    
    //  private
    //  -------------------------------------------------------------------------    
    private NGameConstants.EPlayerColor mCurrentPlayerColor;

    /// <summary>
    /// Found by object name in Start and rewritten by the mCurrentPlayerIndex setter with the color
    /// tag plus the player's name.
    /// </summary>
    private UILabel mCurrentPlayerLabel;

    //new player turn
    private UI2DSprite PlayerTurnSprite;
    /// <summary>
    /// PlayerTurnSprite, its tween and PlayerTurnLabel form the banner shown at the start of each
    /// player's turn; Start finds them by scene object name, so renaming those objects makes Start
    /// throw.
    /// </summary>
    private TweenPosition PlayerTurnTween;
    private UILabel PlayerTurnLabel;

    //new global turn
    private UI2DSprite GlobalTurnEndSprite;
    /// <summary>
    /// Banner pieces for the end of a global turn and for the turn-time sweep, also found by name
    /// in Start.
    /// </summary>
    private TweenPosition GlobalTurnEndTween;
    private UI2DSprite GlobalTimeTurnSprite;
    private TweenPosition GlobalTimeTurnTween;

    //ending turn
    private UI2DSprite EndingTurnSprite;
    private TweenPosition EndingTurnTween;

    //weekend turn
    private UI2DSprite WeekendTurnSprite;
    private TweenPosition WeekendTurnTween;
    /// <summary>
    /// Set when the interactive weekend starts and cleared either by ResetGame or by the one-shot
    /// CheckWeekendInteractivePlayingAndResetIfTrue.
    /// </summary>
    private bool mWeekendInteractivePlaying = false;

    //location
    private Dictionary<NGameConstants.EPlayerColor, NGameConstants.ESchoolLocation> mPlayersCurrentLocation;
    /// <summary>
    /// Each player's history array has TurnsCount entries, one per global turn, holding None where
    /// the player chose no location. SetPlayerCurrentLocation creates it lazily. The
    /// current-location map, by contrast, is cleared at every global turn.
    /// </summary>
    private Dictionary<NGameConstants.EPlayerColor, NGameConstants.ESchoolLocation[]> mPlayersLocationsHistory;
    
    //stats bonus node
    private Dictionary<NGameConstants.EPlayerColor, Dictionary<string, int>> mPlayersLovePoints;
    
    //stats malus node
    private Dictionary<NGameConstants.EPlayerColor, Dictionary<string, int>> mPlayersInterestPoints;
    /// <summary>
    /// Love points are kept per player per NPC and never drop below zero. Interest points are
    /// seeded from PlayerPrefs at reset. The locked interest holds at most one NPC per player, and
    /// GetAnyHighestInterestNpcFromPlayer returns it ahead of any point totals.
    /// </summary>
    private Dictionary<NGameConstants.EPlayerColor, string> mPlayersLockedInterest;
    
    //inventory
    private Dictionary<NGameConstants.EPlayerColor, List<string>> mPlayersItems;

    //big plotlines
    private Dictionary<NGameConstants.EPlayerColor, int> mActiveBigPlotlines;
    /// <summary>
    /// A player has at most one active big plotline, stored as its starting event index. Ending one
    /// appends the player to the ended list, which can therefore hold the same color more than
    /// once; CurrentPlayerEndedBigPlotlinesCount counts those repeats.
    /// </summary>
    private List<NGameConstants.EPlayerColor> mPlayersWithEndedBigPlotlines;

    //ending
    private Dictionary<NGameConstants.EPlayerColor, string> mPlayersEndingNpcChosen;
    /// <summary>
    /// -1 means the ending event for the player whose ending turn is running is not yet known.
    /// CoManageEndingForPlayer polls until it is set, either locally or through
    /// OnlineSetChosenEnding, and then resets it to -1.
    /// </summary>
    private int mThisChosenEnding = -1;
    /// <summary>
    /// Holds the NPC name when the chosen ending counts as secret or ghost; empty otherwise. It is
    /// filled from mSecretEndingsNpcs.
    /// </summary>
    private string mProgressSecretEndingLover = string.Empty;

    //player events played for endings
    private List<NGameConstants.EPlayerColor> mPlayersEventsPlayed_Player;
    /// <summary>
    /// The three lists are parallel: entry k of each belongs to one played event.
    /// SetEventPlayedForCurrentPlayer always appends to all three together and ResetGame clears all
    /// three together, so their counts match.
    /// </summary>
    private List<int> mPlayersEventsPlayed_Event;
    private List<NGameConstants.EEventChoiceSelected> mPlayersEventsPlayed_Choice;

    //progress this run
    private int mProgressThisRun_NewEvents;
    /// <summary>
    /// Counters for things newly unlocked during this run; ResetGame zeroes them and the Register
    /// methods near the end of the class raise them.
    /// </summary>
    private int mProgressThisRun_NewOutcomes;
    private int mProgressThisRun_NewSecretEndings;
    
    //cafeteria
    private Dictionary<NGameConstants.EPlayerColor, int> mPlayersCafeteriaNpcCount;
    /// <summary>
    /// Seat occupancy in both directions. The first map goes from an occupant (an upper-cased NPC
    /// name or a player color name) to a seat string of the form "Table{n}_{seat}"; the second goes
    /// from a seat string to its occupants. Both are cleared at every global turn.
    /// </summary>
    private Dictionary<string, string> mAllCharactersInCafeteriaTables;
    private Dictionary<string, List<string>> mCharactersPerCafeteriaTable;
    /// <summary>
    /// Scene objects created for NPC stickers in the cafeteria. During an online cafeteria turn an
    /// empty list is what Update takes as a sign that the table data has not been applied yet.
    /// </summary>
    private List<GameObject> mNpcsIconsCafeteria;

    /// <summary>
    /// Five entries, one per table, each a precomputed free seat string such as "Table2_4"; filled
    /// by OnlineSetCafeteriaEventsAndNpcsForThisTurn.
    /// </summary>
    private string[] mCafeteriaFreeLocationsForThisTurn;

    //shop
    private NGameConstants.ESchoolLocation mShopLocationThisTurn;
    /// <summary>
    /// mShopLocationThisTurn is None when no school location has the shop this turn;
    /// mShopCafeteriaTableThisTurn is the table number, 1 to 5, that holds the shopkeeper during
    /// cafeteria turns.
    /// </summary>
    private int mShopCafeteriaTableThisTurn;

    /// <summary>
    /// Setting the index does more than store it: for an index inside ActivePlayers it updates the
    /// current color, tells StatsManager, repositions the player pieces, rewrites the label and,
    /// online, moves the camera focus. An out-of-range value is still stored but only logged, and
    /// the current color stays unchanged.
    /// </summary>
    private int mCurrentPlayerIndex
    {
        get { return iCurrentPlayerIndex; }
        set 
        { 
            iCurrentPlayerIndex = value;
            // The color, StatsManager and label updates must happen in this order, because
            // UpdateLabelsWithStats and the label below both read the current player that was just
            // set.
            if (value >= 0 && value < ActivePlayers.Count)
            {           
                mCurrentPlayerColor = ActivePlayers[value];
                StatsManager.Instance.SetCurrentPlayer(mCurrentPlayerColor);
                StatsManager.Instance.UpdateLabelsWithStats();

                MapNavigation.Instance.SetPlayersInTheirPositions();
                
				mCurrentPlayerLabel.text = NGameConstants.GameConstants.GetColorTagForPlayer(mCurrentPlayerColor) + PlayerNames[mCurrentPlayerColor];

                if (GeneralManager.Instance.IsInOnlineMode)
                {
                    if (mCurrentTurn != 0 || value != 0)//skip the first focus change as the full map view will do it already
                        GeneralManager.Instance.LocalOnlinePlayer.Online_ChangeFocusToPlayerColor(mCurrentPlayerColor); 
                }
            }
            else
                GeneralManager.Instance.LogToFileOrConsole("ERROR!! Invalid player! " + value, true, false);
        }
    }
    private int iCurrentPlayerIndex;   



    /// <summary>
    /// Writing the turn also writes the turn type while the turn is inside TurnRoadmap. When the
    /// turn moves past the roadmap, as in ending turns, the previous type is kept and no shop or
    /// cafeteria generation is triggered.
    /// </summary>
    private int mCurrentTurn
    {
        get { return iCurrentTurn; }
        set 
        {
            iCurrentTurn = value;
            if (value < Instance.TurnRoadmap.Length)
                mCurrentTurnType = Instance.TurnRoadmap[value];
        }
    }
    private int iCurrentTurn;
    /// <summary>
    /// Setting the type generates that turn's content, except on turn 0, where iCurrentTurn,
    /// already written by the mCurrentTurn setter, stops it, so the first turn has no shop and no
    /// cafeteria setup. Online the request goes to LocalOnlinePlayer and the result comes back
    /// through OnlineSetRandomShopLocationForThisTurn or
    /// OnlineSetCafeteriaEventsAndNpcsForThisTurn. Offline both are computed and applied at once.
    /// </summary>
    private NGameConstants.ETurnType mCurrentTurnType
    {
        get { return iCurrentTurnType; }
        set 
        {
            iCurrentTurnType = value;

            if (iCurrentTurn != 0)
            {
                switch (value)
                {
                    case NGameConstants.ETurnType.School:
                        // Only the online path ends by setting mOnlineSetNewTurnStuffFlag, through
                        // OnlineSetRandomShopLocationForThisTurn. The offline branch needs no
                        // flag, because CoNewPlayerTurn waits on it only in online mode.
                        if (GeneralManager.Instance.IsInOnlineMode)
                            GeneralManager.Instance.LocalOnlinePlayer.N_SetRandomShopLocationForThisTurn(Network.player.guid);
                        else
                        {
                            mShopLocationThisTurn = CalculateRandomShopLocationForThisTurn();
                            mShopLocationsThisRun.Add(mShopLocationThisTurn);
                        }
                        break;
                    case NGameConstants.ETurnType.Cafeteria:
                        // Offline, the cafeteria still goes through
                        // OnlineSetCafeteriaEventsAndNpcsForThisTurn through the offline helper,
                        // so both modes place NPCs with the same code.
                        if (GeneralManager.Instance.IsInOnlineMode)
                            GeneralManager.Instance.LocalOnlinePlayer.N_SetCafeteriaEventsAndNpcsForThisTurn(Network.player.guid);
                        else
                            OfflineCalculateAndSetCafeteriaEventsAndNpcsForThisTurn();
                        break;
                    default:
                        break;
                }
            }                   
        }
    }
    private NGameConstants.ETurnType iCurrentTurnType;




    /// <summary>
    /// Runs before any Start in the scene, so other components can read GameManager.Instance in
    /// their own Start.
    /// </summary>
    void Awake ()
    {
        Instance = this;
    }
    
	/// <summary>
	/// Caches the banner and roadmap widgets, loads the mode's turn plan and thresholds, builds the
	/// icon list, loads the players and calls ResetGame. The mode switch must come before the icon
	/// loop, because that loop reads TurnRoadmap and the weekend indices.
	/// </summary>
	void Start () 
    {
        // GameObject.Find returns null for a missing name, so a renamed scene object makes the
        // GetComponent call that follows throw NullReferenceException.
        mCurrentPlayerLabel = GameObject.Find("CurrentPlayerLabel").GetComponent<UILabel>();

        PlayerTurnSprite = GameObject.Find("PlayerTurn").GetComponent<UI2DSprite>();
        PlayerTurnTween = PlayerTurnSprite.GetComponent<TweenPosition>();
        PlayerTurnLabel = GameObject.Find("PlayerTurnLabel").GetComponent<UILabel>();

        GlobalTurnEndSprite = GameObject.Find("GlobalTurnEnd").GetComponent<UI2DSprite>();
        GlobalTurnEndTween = GlobalTurnEndSprite.GetComponent<TweenPosition>();
        GlobalTimeTurnSprite = GameObject.Find("GlobalTurn").GetComponent<UI2DSprite>();
        GlobalTimeTurnTween = GlobalTimeTurnSprite.GetComponent<TweenPosition>();

        EndingTurnSprite = GameObject.Find("EndingTurn").GetComponent<UI2DSprite>();
        EndingTurnTween = EndingTurnSprite.GetComponent<TweenPosition>();

        WeekendTurnSprite = GameObject.Find("WeekendTurn").GetComponent<UI2DSprite>();
        WeekendTurnTween = WeekendTurnSprite.GetComponent<TweenPosition>();

        // Every roadmap array is sized from the child count, which caps how many icons can be
        // shown. CoManageTurnRoadmap and SetCheatSheetTurnRoadmap check that cap against
        // mTurnRoadmapForIcons.
        mTurnRoadmapSprites = new UI2DSprite[TurnRoadmapSpritesParent.transform.childCount];
        mTurnRoadmapTimeSprites = new UI2DSprite[TurnRoadmapSpritesParent.transform.childCount];
        mTurnRoadmapFrameSprites = new UI2DSprite[TurnRoadmapSpritesParent.transform.childCount];
        mTurnRoadmap_FrameTweenC = new TweenColor[TurnRoadmapSpritesParent.transform.childCount];
        mTurnRoadmap_IconTweenC = new TweenColor[TurnRoadmapSpritesParent.transform.childCount];
        mTurnRoadmap_TimeTweenC = new TweenColor[TurnRoadmapSpritesParent.transform.childCount];
        mTurnRoadmapTimeLinesSprites = new UI2DSprite[TurnRoadmapLinesParent.transform.childCount];
        mTurnRoadmap_LineTweenC = new TweenColor[TurnRoadmapLinesParent.transform.childCount];

        // Each frame child must contain a "TurnIcon" child that itself has a "time" child, and all
        // three need a TweenColor; a missing piece makes this loop throw.
        for (int i = 0; i < TurnRoadmapSpritesParent.transform.childCount; i++)
        {
            Transform tempParent = TurnRoadmapSpritesParent.transform.GetChild(i);

            mTurnRoadmapFrameSprites[i] = tempParent.GetComponent<UI2DSprite>();
            mTurnRoadmapSprites[i] = tempParent.Find("TurnIcon").GetComponent<UI2DSprite>();
            mTurnRoadmapTimeSprites[i] = mTurnRoadmapSprites[i].transform.Find("time").GetComponent<UI2DSprite>();
            mTurnRoadmap_FrameTweenC[i] = mTurnRoadmapFrameSprites[i].GetComponent<TweenColor>();
            mTurnRoadmap_IconTweenC[i] = mTurnRoadmapSprites[i].GetComponent<TweenColor>();
            mTurnRoadmap_TimeTweenC[i] = mTurnRoadmapTimeSprites[i].GetComponent<TweenColor>();
        }

        for (int i = 0; i < TurnRoadmapLinesParent.transform.childCount; i++)
        {
            Transform tempParent = TurnRoadmapLinesParent.transform.GetChild(i);
            mTurnRoadmapTimeLinesSprites[i] = tempParent.GetComponent<UI2DSprite>();
            mTurnRoadmap_LineTweenC[i] = tempParent.GetComponent<TweenColor>();
        }
        
        // Arrow position tween used by CoManageTurnRoadmap to slide between slots.
        mTurnArrowTweenP = TurnRoadmapArrow.GetComponent<TweenPosition>();

        // The cheat-sheet arrays follow the same child layout as the animated roadmap but store
        // only sprites.
        mCheatSheetTurnRoadmapSprites = new UI2DSprite[CheatSheetTurnRoadmapSpritesParent.transform.childCount];
        mCheatSheetTurnRoadmapFrameSprites = new UI2DSprite[CheatSheetTurnRoadmapSpritesParent.transform.childCount];
        mCheatSheetTurnRoadmapTimeSprites = new UI2DSprite[CheatSheetTurnRoadmapSpritesParent.transform.childCount];
        mCheatSheetTurnLinesSprites = new UI2DSprite[CheatSheetTurnRoadmapLinesParent.transform.childCount];

        for (int i = 0; i < CheatSheetTurnRoadmapSpritesParent.transform.childCount; i++)
        {
            Transform tempParent = CheatSheetTurnRoadmapSpritesParent.transform.GetChild(i);

            mCheatSheetTurnRoadmapFrameSprites[i] = tempParent.GetComponent<UI2DSprite>();
            mCheatSheetTurnRoadmapSprites[i] = tempParent.Find("TurnIcon").GetComponent<UI2DSprite>();
            mCheatSheetTurnRoadmapTimeSprites[i] = mCheatSheetTurnRoadmapSprites[i].transform.Find("time").GetComponent<UI2DSprite>();
        }

        for (int i = 0; i < CheatSheetTurnRoadmapLinesParent.transform.childCount; i++)
        {
            Transform tempParent = CheatSheetTurnRoadmapLinesParent.transform.GetChild(i);
            mCheatSheetTurnLinesSprites[i] = tempParent.GetComponent<UI2DSprite>();
        }

        //game mode
        switch (GeneralManager.Instance.CurrentGameMode)
        {
            // Each mode copies its own eight values. An unlisted mode leaves TurnRoadmap unset,
            // and the icon loop below reads its Length.
            case NGameConstants.EGameMode.MultiRegular:
                TurnRoadmap = NGameConstants.GameConstants.TurnRoadmap_RegularMulti;
                TurnsCount = NGameConstants.GameConstants.TurnsCount_RegularMulti;
                StatThresholds = NGameConstants.GameConstants.StatThresholds_RegularMulti;
                StatLowThresholds = NGameConstants.GameConstants.StatLowThresholds_RegularMulti;
                LovePointsNeededForGoodRelationship = NGameConstants.GameConstants.LovePointsNeededForGoodRelationship_RegularMulti;
                StatsSumPointsNeededForSuccessEndingNone = NGameConstants.GameConstants.StatsSumPointsNeededForSuccessEndingNone_RegularMulti;
                FirstWeekendTurnIndex = NGameConstants.GameConstants.FirstWeekendTurnIndex_RegularMulti;
                SecondWeekendTurnIndex = NGameConstants.GameConstants.SecondWeekendTurnIndex_RegularMulti;
                break;
            case NGameConstants.EGameMode.MultiShort:
                TurnRoadmap = NGameConstants.GameConstants.TurnRoadmap_ShortMulti;
                TurnsCount = NGameConstants.GameConstants.TurnsCount_ShortMulti;
                StatThresholds = NGameConstants.GameConstants.StatThresholds_ShortMulti;
                StatLowThresholds = NGameConstants.GameConstants.StatLowThresholds_ShortMulti;
                LovePointsNeededForGoodRelationship = NGameConstants.GameConstants.LovePointsNeededForGoodRelationship_ShortMulti;
                StatsSumPointsNeededForSuccessEndingNone = NGameConstants.GameConstants.StatsSumPointsNeededForSuccessEndingNone_ShortMulti;
                FirstWeekendTurnIndex = NGameConstants.GameConstants.FirstWeekendTurnIndex_ShortMulti;
                SecondWeekendTurnIndex = NGameConstants.GameConstants.SecondWeekendTurnIndex_ShortMulti;
                break;
            case NGameConstants.EGameMode.SingleRegular:
                TurnRoadmap = NGameConstants.GameConstants.TurnRoadmap_RegularSingle;
                TurnsCount = NGameConstants.GameConstants.TurnsCount_RegularSingle;
                StatThresholds = NGameConstants.GameConstants.StatThresholds_RegularSingle;
                StatLowThresholds = NGameConstants.GameConstants.StatLowThresholds_RegularSingle;
                LovePointsNeededForGoodRelationship = NGameConstants.GameConstants.LovePointsNeededForGoodRelationship_RegularSingle;
                StatsSumPointsNeededForSuccessEndingNone = NGameConstants.GameConstants.StatsSumPointsNeededForSuccessEndingNone_RegularSingle;
                FirstWeekendTurnIndex = NGameConstants.GameConstants.FirstWeekendTurnIndex_RegularSingle;
                SecondWeekendTurnIndex = NGameConstants.GameConstants.SecondWeekendTurnIndex_RegularSingle;
                break;
            case NGameConstants.EGameMode.SingleShort:
                TurnRoadmap = NGameConstants.GameConstants.TurnRoadmap_ShortSingle;
                TurnsCount = NGameConstants.GameConstants.TurnsCount_ShortSingle;
                StatThresholds = NGameConstants.GameConstants.StatThresholds_ShortSingle;
                StatLowThresholds = NGameConstants.GameConstants.StatLowThresholds_ShortSingle;
                LovePointsNeededForGoodRelationship = NGameConstants.GameConstants.LovePointsNeededForGoodRelationship_ShortSingle;
                StatsSumPointsNeededForSuccessEndingNone = NGameConstants.GameConstants.StatsSumPointsNeededForSuccessEndingNone_ShortSingle;
                FirstWeekendTurnIndex = NGameConstants.GameConstants.FirstWeekendTurnIndex_ShortSingle;
                SecondWeekendTurnIndex = NGameConstants.GameConstants.SecondWeekendTurnIndex_ShortSingle;
                break;
            default:
                break;
        }
        
        // Example: TurnRoadmap School, Cafeteria, School, School, Cafeteria, School with
        // FirstWeekendTurnIndex 2 gives SchoolMorning, CafeteriaNoon, SchoolEvening, WeekendNight,
        // SchoolMorning, CafeteriaNoon, SchoolEvening, Prom, which is eight icons for six turns.
        mTurnRoadmapForIcons = new List<NGameConstants.ETurnRoadmapType>();
        // Toggles on each school turn so that school turns alternate between morning and evening
        // icons; cafeteria turns do not flip it.
        bool add = false;
        for (int i = 0; i < TurnRoadmap.Length; i++)
        {
            switch (TurnRoadmap[i])
            {
                case NGameConstants.ETurnType.School:
                    if (!add)
                        mTurnRoadmapForIcons.Add(NGameConstants.ETurnRoadmapType.SchoolMorning);
                    else
                        mTurnRoadmapForIcons.Add(NGameConstants.ETurnRoadmapType.SchoolEvening);
                    add = !add;
                    break;
                case NGameConstants.ETurnType.Cafeteria:
                    mTurnRoadmapForIcons.Add(NGameConstants.ETurnRoadmapType.CafeteriaNoon);
                    break;
                default:
                    break;
            }
            // The weekend icon goes right after the icon of the weekend turn, matching
            // AdvanceTurn, which starts the weekend after the last player of that turn.
            if (i == FirstWeekendTurnIndex || i == SecondWeekendTurnIndex)
                mTurnRoadmapForIcons.Add(NGameConstants.ETurnRoadmapType.WeekendNight);
        }
        // Prom always closes the list, so it holds at least one icon even when TurnRoadmap is
        // empty.
        mTurnRoadmapForIcons.Add(NGameConstants.ETurnRoadmapType.Prom);

        //get data
        if (!TryGetPersistentSavedPrefs())
        {
            // On failure the player collections are replaced with empty ones. LoadSceneWithLoading
            // only requests the logo scene, and execution goes on to ResetGame below, which finds
            // zero players, logs INVALID PLAYERS and starts no turn.
            GeneralManager.Instance.LogToFileOrConsole("FATAL ERROR! Players not initialized!", true, false);
			ActivePlayers = new List<NGameConstants.EPlayerColor>();
			PlayerNames = new Dictionary<NGameConstants.EPlayerColor, string>();
			PlayerPronouns = new Dictionary<NGameConstants.EPlayerColor, string>();
			
            // Online, a failed load marks a fatal online error and leaves online mode before the
            // scene change.
            if (GeneralManager.Instance.IsInOnlineMode)
            {
                GeneralManager.Instance.SetOnlineFatalError();
                GeneralManager.Instance.IsInOnlineMode = false;
            }

            GeneralManager.Instance.LoadSceneWithLoading("Logo");
        }
        // Called whether or not the load succeeded.
        ResetGame();

        // Fades the scene in; this runs after ResetGame has already started the first player-turn
        // coroutine.
        FaderManager.Instance.FadeIn(10, true, true);
	}


    /// <summary>
    /// Returns false when the "Players" key was never written, which the -1 default detects, or
    /// when any "PlayerN" entry is not a valid color name; in both cases ActivePlayers is left
    /// untouched. On success it replaces ActivePlayers, PlayerNames and PlayerPronouns together.
    /// </summary>
    private bool TryGetPersistentSavedPrefs()
    {
		int players = PlayerPrefs.GetInt("Players", -1);
		if (players != -1)
		{
			List<NGameConstants.EPlayerColor> tmpPlayers = new List<NGameConstants.EPlayerColor>();
			// Keys are 1-based: with Players = 3 it reads Player1, Player2 and Player3.
			for (int i = 1; i < players+1; i++)
			{
                bool failure = false;
                NGameConstants.EPlayerColor tempCol = NGameConstants.EPlayerColor.Blue;
                try
                {

                    // A missing key reads as an empty string, and Enum.Parse throws on that as
                    // well as on any name that is not an EPlayerColor, so both end in the catch
                    // below.
                    tempCol = (NGameConstants.EPlayerColor)Enum.Parse(typeof(NGameConstants.EPlayerColor), PlayerPrefs.GetString("Player" + i));
                }
                catch (Exception e)
                {
                    failure = true;
                    GeneralManager.Instance.LogToFileOrConsole("Invalid player " + i + ": " + PlayerPrefs.GetString("Player" + i) + " :: " + e, true, false);
                }
                // The first bad entry aborts the whole load, so only a complete list is ever
                // copied into ActivePlayers.
                if (!failure)
                    tmpPlayers.Add(tempCol);
                else
                    return false;
			}
			// ActivePlayers is replaced only after every entry parsed, so a failed load cannot
			// leave a partial list.
			ActivePlayers = new List<NGameConstants.EPlayerColor>();
			for (int i = 0; i < tmpPlayers.Count; i++)
			{
				ActivePlayers.Add(tmpPlayers[i]);
			}
			PlayerNames = new Dictionary<NGameConstants.EPlayerColor, string>();
			// Names are read for every color, not only the active ones, so name lookups by color
			// never miss.
			PlayerNames.Add(NGameConstants.EPlayerColor.Blue, PlayerPrefs.GetString("Blue_Name", "Blue"));
			PlayerNames.Add(NGameConstants.EPlayerColor.Green, PlayerPrefs.GetString("Green_Name", "Green"));
			PlayerNames.Add(NGameConstants.EPlayerColor.Red, PlayerPrefs.GetString("Red_Name", "Red"));
			PlayerNames.Add(NGameConstants.EPlayerColor.Yellow, PlayerPrefs.GetString("Yellow_Name", "Yellow"));
			PlayerPronouns = new Dictionary<NGameConstants.EPlayerColor, string>();
			// Pronouns are stored upper-cased, with SHE or HE as the default when the key is
			// missing.
			PlayerPronouns.Add(NGameConstants.EPlayerColor.Blue, PlayerPrefs.GetString("Blue_Pronoun", "SHE").ToUpper());
			PlayerPronouns.Add(NGameConstants.EPlayerColor.Green, PlayerPrefs.GetString("Green_Pronoun", "HE").ToUpper());
			PlayerPronouns.Add(NGameConstants.EPlayerColor.Red, PlayerPrefs.GetString("Red_Pronoun", "SHE").ToUpper());
			PlayerPronouns.Add(NGameConstants.EPlayerColor.Yellow, PlayerPrefs.GetString("Yellow_Pronoun", "HE").ToUpper());
            return true;
		}
        else
            return false;
    }



    /// <summary>
    /// Gives each active player a dictionary holding only the NPCs that have a stored
    /// "{Color}_LoveInt_{Npc}" PlayerPrefs key. NPCs with no key get no entry:
    /// GetInterestPointsFromPlayerToNpc returns 0 for them, and the highest-interest scan never
    /// sees them. It must run on an emptied map, as ResetGame ensures.
    /// </summary>
    private void InitializeInterestPoints()
    {
        // A non-empty map at this point is only logged. The Add at the end of the loop then throws
        // for any player that already has an entry.
        if (mPlayersInterestPoints.Count > 0)
            GeneralManager.Instance.LogToFileOrConsole("Error! Not reseted interest points!", true, false);

        for (int i = 0; i < ActivePlayers.Count; i++)
        {
            Dictionary<string, int> newDictToInit = new Dictionary<string,int>();
            for (int j = 0; j < NGameConstants.GameConstants.LovableNpcs.Length; j++)
            {
                // The color's enum name starts the key, so the Blue player's key for an NPC is
                // "Blue_LoveInt_" followed by that NPC's name.
                string playerPrefsKeyToCheck = ActivePlayers[i] + "_LoveInt_" + NGameConstants.GameConstants.LovableNpcs[j];
                if (PlayerPrefs.HasKey(playerPrefsKeyToCheck))
                {
                    newDictToInit.Add(NGameConstants.GameConstants.LovableNpcs[j], PlayerPrefs.GetInt(playerPrefsKeyToCheck, 0));
                }
            }
            // Dictionary.Add throws if ActivePlayers repeats a color. The duplicate-color check in
            // ResetGame runs only after this call.
            mPlayersInterestPoints.Add(ActivePlayers[i], newDictToInit);
        }
    }


    
    /// <summary>
    /// Restores every per-run structure, then hands off to the other managers and starts the first
    /// player turn. The order matters: the roadmap index is reset before the cheat sheet is drawn,
    /// interest points are cleared before they are reloaded, and the players are validated before
    /// any turn coroutine starts.
    /// </summary>
    private void ResetGame()
    {
        mWeekendInteractivePlaying = false;

        mShopLocationThisTurn = NGameConstants.ESchoolLocation.None;
        // Every location has to be offered once before the shop repeats, so a fresh run starts
        // with an empty history.
        mShopLocationsThisRun = new List<NGameConstants.ESchoolLocation>();

        mOnlineSetNewTurnStuffFlag = false;
        // Turn 0 sets the turn type to TurnRoadmap[0], but the type setter skips shop and
        // cafeteria generation on turn 0.
        mCurrentTurn = 0;

        mTurnRoadmapForIconsIndex = 0;

        mProgressThisRun_NewEvents = 0;
        mProgressThisRun_NewOutcomes = 0;
        mProgressThisRun_NewSecretEndings = 0;


        // Draws the cheat sheet with slot 0 as current, so only the first icon and no connector
        // lines appear lit.
        SetCheatSheetTurnRoadmap();

        // These two are always recreated; the other collections below are reused and cleared when
        // they already exist.
        mPlayersLocationsHistory = new Dictionary<NGameConstants.EPlayerColor, NGameConstants.ESchoolLocation[]>();
        mPlayersCafeteriaNpcCount = new Dictionary<NGameConstants.EPlayerColor, int>();

        //clear or initialize
        if (mPlayersCurrentLocation == null)
            mPlayersCurrentLocation = new Dictionary<NGameConstants.EPlayerColor, NGameConstants.ESchoolLocation>();
        else
            mPlayersCurrentLocation.Clear();

        if (mPlayersLovePoints == null)
            mPlayersLovePoints = new Dictionary<NGameConstants.EPlayerColor, Dictionary<string, int>>();
        else
            mPlayersLovePoints.Clear();

        if (mActiveBigPlotlines == null)
            mActiveBigPlotlines = new Dictionary<NGameConstants.EPlayerColor, int>();
        else
            mActiveBigPlotlines.Clear();

        if (mPlayersWithEndedBigPlotlines == null)
            mPlayersWithEndedBigPlotlines = new List<NGameConstants.EPlayerColor>();
        else
            mPlayersWithEndedBigPlotlines.Clear();

        if (mPlayersInterestPoints == null)
            mPlayersInterestPoints = new Dictionary<NGameConstants.EPlayerColor, Dictionary<string, int>>();
        else
            mPlayersInterestPoints.Clear();

        if (mPlayersLockedInterest == null)
            mPlayersLockedInterest = new Dictionary<NGameConstants.EPlayerColor, string>();
        else
            mPlayersLockedInterest.Clear();

        if (mPlayersEndingNpcChosen == null)
            mPlayersEndingNpcChosen = new Dictionary<NGameConstants.EPlayerColor, string>();
        else
            mPlayersEndingNpcChosen.Clear();

        if (mPlayersItems == null)
            mPlayersItems = new Dictionary<NGameConstants.EPlayerColor, List<string>>();
        else
            mPlayersItems.Clear();

        if (mAllCharactersInCafeteriaTables == null)
            mAllCharactersInCafeteriaTables = new Dictionary<string, string>();
        else
            mAllCharactersInCafeteriaTables.Clear();

        if (mCharactersPerCafeteriaTable == null)
            mCharactersPerCafeteriaTable = new Dictionary<string, List<string>>();
        else
            mCharactersPerCafeteriaTable.Clear();

        // The cafeteria icons are scene objects, so they are destroyed, not just dropped from the
        // list.
        if (mNpcsIconsCafeteria == null)
            mNpcsIconsCafeteria = new List<GameObject>();
        else
        {
            for (int i = 0; i < mNpcsIconsCafeteria.Count; i++)
                Destroy(mNpcsIconsCafeteria[i]);
            mNpcsIconsCafeteria.Clear();
        }

        // The three event-history lists are created or cleared as a group to keep their parallel
        // indexes aligned.
        if (mPlayersEventsPlayed_Player == null)
        {
            mPlayersEventsPlayed_Player = new List<NGameConstants.EPlayerColor>();
            mPlayersEventsPlayed_Event = new List<int>();
            mPlayersEventsPlayed_Choice = new List<NGameConstants.EEventChoiceSelected>();
        }
        else
        {
            mPlayersEventsPlayed_Player.Clear();
            mPlayersEventsPlayed_Event.Clear();
            mPlayersEventsPlayed_Choice.Clear();
        }

        // Clearing the counters and the fulfilled flag lets CalculateRandomShopLocationForThisTurn
        // place the shop again in the new run.
        if (mNumberOfUnsuccesfulShopVisits == null)
            mNumberOfUnsuccesfulShopVisits = new Dictionary<NGameConstants.EPlayerColor, int>();
        else
            mNumberOfUnsuccesfulShopVisits.Clear();
        mUnsuccesfullShopVisitsFulfilled = false;


        // A -1 in lSavedTable1Event is the marker for "no cafeteria data cached"; Update and
        // CoAskServerForCafeteriaData check only this one field.
        lSavedTable1Event = -1;
        lSavedTable2Event = -1;
        lSavedTable3Event = -1;
        lSavedTable4Event = -1;
        lSavedTable5Event = -1;
        lSavedStringList_SpeakersPerTable = string.Empty;
        lSavedStringList_SpeakersPerTableSeats = string.Empty;
        lSavedShopCafeteriaTableThisTurn = -1;
        lSavedShopCafeteriaSeat = -1;
        lSavedFreeLocationTable1 = string.Empty;
        lSavedFreeLocationTable2 = string.Empty;
        lSavedFreeLocationTable3 = string.Empty;
        lSavedFreeLocationTable4 = string.Empty;
        lSavedFreeLocationTable5 = string.Empty;
        
        //managers
        InitializeInterestPoints();

        // The other managers are reset only after this class's state exists, since the
        // mCurrentPlayerIndex setter below calls into StatsManager and MapNavigation.
        EventManager.Instance.ResetGame();
        StatsManager.Instance.InitStats(ActivePlayers);
        MapNavigation.Instance.ResetGame();
        InputManager.Instance.SetInputMode(NGameConstants.EInputMode.InGameSchool);

        //start game
        bool areFree = true;
        // A valid roster has one to four players and no repeated color; any other roster is logged
        // and no turn starts.
        if (ActivePlayers.Count <= 0 || ActivePlayers.Count > 4)
            areFree = false;
        
        // The check compares each color with those seen before it, so a roster such as Blue, Red,
        // Blue fails on its third entry.
        List<NGameConstants.EPlayerColor> freeCheckPlayers = new List<NGameConstants.EPlayerColor>();
        for (int i = 0; i < ActivePlayers.Count; i++)
        {
            if (!freeCheckPlayers.Contains(ActivePlayers[i]))
            {
                freeCheckPlayers.Add(ActivePlayers[i]);
            }
            else
                areFree = false;
        }

        if (!areFree)
        {
            GeneralManager.Instance.LogToFileOrConsole("INVALID PLAYERS!", true, false);
            GeneralManager.Instance.LogToFileOrConsole("Players:", false, false);
            for (int i = 0; i < ActivePlayers.Count; i++)
            {
                GeneralManager.Instance.LogToFileOrConsole(i + " -> " + ActivePlayers[i], false, false);
            }
        }
        else
        {
            // Setting index 0 runs the setter's side effects (current color, stats labels, map
            // pieces) before the first turn banner.
            mCurrentPlayerIndex = 0;
            //lock some interests if multi-short
            if (GeneralManager.Instance.CurrentGameMode == NGameConstants.EGameMode.MultiShort)
            {
                // In MultiShort each player is locked to their top-interest NPC from the start,
                // with ties broken by GetPrearrangedRandom. A player with no stored interest can
                // come back with an empty name, in which case LockMaxInterestFromPlayerToNpc picks
                // a random lovable NPC.
                for (int i = 0; i < ActivePlayers.Count; i++)
                {
                    int interestPoints = 0;
                    Instance.LockMaxInterestFromPlayerToNpc(ActivePlayers[i], Instance.GetAnyHighestInterestNpcFromPlayer(ActivePlayers[i], out interestPoints));
                }
            }
            // The first player turn starts after a 0.25-second delay; with an invalid roster it
            // never starts.
            StartCoroutine(CoNewPlayerTurn(mCurrentPlayerIndex, 0.25f));
        }
    }

   

    /// <summary>
    /// Stores the player's location for the current global turn and, on the final turn, grants the
    /// location achievements. mCurrentTurn indexes an array of TurnsCount entries, so this must be
    /// called with mCurrentTurn below TurnsCount.
    /// </summary>
    public void SetPlayerCurrentLocation(NGameConstants.EPlayerColor aPlayerColor, NGameConstants.ESchoolLocation aLocation)
    {
        // The current-location map is cleared at every global turn, so a missing key simply means
        // the player has not chosen a location yet this turn.
        if (mPlayersCurrentLocation.ContainsKey(aPlayerColor))
            mPlayersCurrentLocation[aPlayerColor] = aLocation;
        else
            mPlayersCurrentLocation.Add(aPlayerColor, aLocation);

        //progress stuff
        if (mPlayersLocationsHistory.ContainsKey(aPlayerColor))
            mPlayersLocationsHistory[aPlayerColor][mCurrentTurn] = aLocation;
        else
        {
            //new player, create in a bad way
            NGameConstants.ESchoolLocation[] tempLocn = new NGameConstants.ESchoolLocation[TurnsCount];
            // Turns the player has not reached yet stay None, and the uniform-location check below
            // ignores None entries.
            for (int i = 0; i < tempLocn.Length; i++)
            {
                tempLocn[i] = NGameConstants.ESchoolLocation.None;
            }
            tempLocn[mCurrentTurn] = aLocation;
            mPlayersLocationsHistory.Add(aPlayerColor, tempLocn);
        }

        // On the final turn the whole history of every player, not only aPlayer's, is checked
        // against the location just chosen. Example: a history of None, Gym, None, Gym, Gym with
        // Gym chosen last has only Gym among its non-None entries, so DODGEBALL_GOD is granted.
        if (mCurrentTurn == (TurnsCount - 1))
        {
            foreach (var item in mPlayersLocationsHistory)
            {
                bool sameLocations = false;
                // Only histories whose last entry is this location can qualify; any earlier
                // non-None entry that differs clears the flag.
                if(item.Value[TurnsCount-1] == aLocation)
                {
                    sameLocations = true;
                    for (int i = 0; i < item.Value.Length; i++)
                    {
                        if (item.Value[i] != NGameConstants.ESchoolLocation.None)
                        {
                            if (item.Value[i] != aLocation)
                            {
                                sameLocations = false;
                                break;
                            }
                        }
                    }
                }
                if (sameLocations)
                {
                    switch (aLocation)
                    {
                        case NGameConstants.ESchoolLocation.Auditorium:
                            SteamWrapper.Instance.SetAchievement(NGameConstants.EAchievement.MONSTER_PROM_THE_MUSICAL);
                            break;
                        case NGameConstants.ESchoolLocation.Bathrooms:
                            SteamWrapper.Instance.SetAchievement(NGameConstants.EAchievement.SMALL_BLADDER);
                            break;
                        case NGameConstants.ESchoolLocation.Class:
                            SteamWrapper.Instance.SetAchievement(NGameConstants.EAchievement.NERD);
                            break;
                        case NGameConstants.ESchoolLocation.Gym:
                            SteamWrapper.Instance.SetAchievement(NGameConstants.EAchievement.DODGEBALL_GOD);
                            break;
                        case NGameConstants.ESchoolLocation.Library:
                            SteamWrapper.Instance.SetAchievement(NGameConstants.EAchievement.BOOKWORM);
                            break;
                        case NGameConstants.ESchoolLocation.Outdoors:
                            SteamWrapper.Instance.SetAchievement(NGameConstants.EAchievement.PARTY_24H);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Returns None both before any game state exists and when the player has not picked a location
    /// this global turn.
    /// </summary>
    public NGameConstants.ESchoolLocation GetPlayerCurrentLocation(NGameConstants.EPlayerColor aPlayerColor)
    {
        if (mPlayersCurrentLocation == null)
            return NGameConstants.ESchoolLocation.None;
        
        NGameConstants.ESchoolLocation tmpLocation = NGameConstants.ESchoolLocation.None;
        if (mPlayersCurrentLocation.TryGetValue(aPlayerColor, out tmpLocation))
            return tmpLocation;
        
        return NGameConstants.ESchoolLocation.None;
    }

    /// <summary>
    /// Puts a player color (stored by its enum name) at a cafeteria seat. The forward map is
    /// overwritten; the reverse map only gains entries, so the player also stays listed at an
    /// earlier seat until NewGlobalTurnLogic clears both maps.
    /// </summary>
    public void SetPlayerCurrentCafeteriaLocation(NGameConstants.EPlayerColor aPlayerColor, string aCafeteriaLocation)
    {
        if (mAllCharactersInCafeteriaTables.ContainsKey(aPlayerColor.ToString()))
            mAllCharactersInCafeteriaTables[aPlayerColor.ToString()] = aCafeteriaLocation;
        else
            mAllCharactersInCafeteriaTables.Add(aPlayerColor.ToString(), aCafeteriaLocation);

        // The Contains check stops the same color from being listed twice at one seat.
        if (mCharactersPerCafeteriaTable.ContainsKey(aCafeteriaLocation))
        {
            if(!mCharactersPerCafeteriaTable[aCafeteriaLocation].Contains(aPlayerColor.ToString()))
                mCharactersPerCafeteriaTable[aCafeteriaLocation].Add(aPlayerColor.ToString());
        }
        else
        {
            List<string> tempList2 = new List<string>();
            tempList2.Add(aPlayerColor.ToString());
            mCharactersPerCafeteriaTable.Add(aCafeteriaLocation, tempList2);
        }
    }

    /// <summary>
    /// Dictionary.TryGetValue sets the out value to its default on a miss, so an unseated player
    /// yields null, not string.Empty.
    /// </summary>
    public string GetPlayerCurrentCafeteriaLocation(NGameConstants.EPlayerColor aPlayerColor)
    {
        string tempStr = string.Empty;
        mAllCharactersInCafeteriaTables.TryGetValue(aPlayerColor.ToString(), out tempStr);

        return tempStr;
    }

    /// <summary>
    /// Returns the table number read from the seat string, or -1 when the player is unseated or the
    /// string cannot be parsed.
    /// </summary>
    public int GetPlayerCurrentCafeteriaLocation_Table(NGameConstants.EPlayerColor aPlayerColor)
    {
        string cafeLoc = string.Empty;
        if (mAllCharactersInCafeteriaTables.TryGetValue(aPlayerColor.ToString(), out cafeLoc))
        {
            int tabl = -1;
            try
            {
                // Takes the single character before the first '_': for "Table3_2" IndexOf gives 6
                // and Substring(5, 1) gives "3". A string with no '_' gives Substring(-2, 1),
                // which throws and is caught below. Only one-digit table numbers come out right.
                tabl = int.Parse(cafeLoc.Substring(cafeLoc.IndexOf('_') - 1, 1));
            }
            catch (Exception e)
            {
                GeneralManager.Instance.LogToFileOrConsole("Invalid table! " + cafeLoc + " :: " + e, true, false);
                return -1;
            }
            return tabl;
        }
        else
            return -1;
    }
    
    

    /// <summary>
    /// Adds an item, stored upper-cased, to aPlayer's inventory and, on first acquisition only,
    /// applies its stat or love effects and records progress. The effects target
    /// Instance.CurrentPlayerColor, not aPlayer, so callers pass the current player for both to
    /// match.
    /// </summary>
    public void SetPlayerGotItem(NGameConstants.EPlayerColor aPlayer, string aItem, Sprite aItemSprite)
    {
        // Upper-casing on entry makes DoesPlayerHaveItem, which also upper-cases its query, match
        // regardless of case.
        aItem = aItem.ToUpper();

        bool registerProgress = false;

        // A key present with a null list is treated as an empty inventory.
        if (mPlayersItems.ContainsKey(aPlayer))
        {
            if (mPlayersItems[aPlayer] == null)
            {
                List<string> tempList = new List<string>();
                tempList.Add(aItem.ToUpper());
                mPlayersItems[aPlayer] = tempList;
                registerProgress = true;
            }
            else
            {
                // A repeat purchase is only logged: no effects, no progress record, and
                // registerProgress stays false.
                if (!mPlayersItems[aPlayer].Contains(aItem))
                {
                    mPlayersItems[aPlayer].Add(aItem.ToUpper());
                    registerProgress = true;
                }
                else
                {
                    GeneralManager.Instance.LogToFileOrConsole("Already had that item!", false, true);
                }
            }
        }
        else
        {
            List<string> tempList = new List<string>();
            tempList.Add(aItem.ToUpper());
            mPlayersItems.Add(aPlayer, tempList);
            registerProgress = true;
        }

        // The log names CurrentPlayerColor, not aPlayer.
        GeneralManager.Instance.LogToFileOrConsole("--- " + CurrentPlayerColor + " purchased: <b>" + aItem + "</b>", false, false);
        // All effects below use StatsManager to change stats and ShopManager to show feedback. The
        // trailing integer in the ActivateStatFeedbackFx calls rises with each stat changed (1, 2,
        // 3), so the effects of one item get separate slots.
        if (registerProgress)
        {
            switch (aItem.ToUpper())
            {
                case "CREATIVITY":
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, NGameConstants.EStat.Creativity, 5);
                    ShopManager.Instance.ActivateStatFeedbackFx(NGameConstants.EStat.Creativity);
                    break;
                case "GLASSES":
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, NGameConstants.EStat.Fun, 5);
                    ShopManager.Instance.ActivateStatFeedbackFx(NGameConstants.EStat.Fun);
                    break;
                case "LATIN":
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, NGameConstants.EStat.Charm, 5);
                    ShopManager.Instance.ActivateStatFeedbackFx(NGameConstants.EStat.Charm);
                    break;
                case "RUSSIANNOVEL":
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, NGameConstants.EStat.Smarts, 5);
                    ShopManager.Instance.ActivateStatFeedbackFx(NGameConstants.EStat.Smarts);
                    break;
                case "TATTOO":
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, NGameConstants.EStat.Boldness, 5);
                    ShopManager.Instance.ActivateStatFeedbackFx(NGameConstants.EStat.Boldness);
                    break;
                case "PRMANAGER":
                    string[] tempArr = new string[1];
                    // Gives a GoodRelationship success (+4 love, see
                    // ApplyLoveModificatorsForPlayer) to each of the first six lovable NPCs, one
                    // at a time, so LovableNpcs needs at least six entries.
                    tempArr[0] = NGameConstants.GameConstants.LovableNpcs[0];
                    Instance.ApplyLoveModificatorsForCurrentPlayer(tempArr, true, NGameConstants.EEventType.GoodRelationship);
                    tempArr[0] = NGameConstants.GameConstants.LovableNpcs[1];
                    Instance.ApplyLoveModificatorsForCurrentPlayer(tempArr, true, NGameConstants.EEventType.GoodRelationship);
                    tempArr[0] = NGameConstants.GameConstants.LovableNpcs[2];
                    Instance.ApplyLoveModificatorsForCurrentPlayer(tempArr, true, NGameConstants.EEventType.GoodRelationship);
                    tempArr[0] = NGameConstants.GameConstants.LovableNpcs[3];
                    Instance.ApplyLoveModificatorsForCurrentPlayer(tempArr, true, NGameConstants.EEventType.GoodRelationship);
                    tempArr[0] = NGameConstants.GameConstants.LovableNpcs[4];
                    Instance.ApplyLoveModificatorsForCurrentPlayer(tempArr, true, NGameConstants.EEventType.GoodRelationship);
                    tempArr[0] = NGameConstants.GameConstants.LovableNpcs[5];
                    Instance.ApplyLoveModificatorsForCurrentPlayer(tempArr, true, NGameConstants.EEventType.GoodRelationship);
                    
                    ShopManager.Instance.ActivateLoveFeedbackFx();
                    break;
                // Items from here on mix raises and cuts. DecreaseStat is passed false as its last
                // argument, and cuts use the Vibrate feedback instead of GoUp.
                case "COCAINE":
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, NGameConstants.EStat.Boldness, 4);
                    ShopManager.Instance.ActivateStatFeedbackFx(NGameConstants.EStat.Boldness,
                        ShopManager.EStatFxType.GoUp, true);
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, NGameConstants.EStat.Fun, 3);
                    ShopManager.Instance.ActivateStatFeedbackFx(NGameConstants.EStat.Fun,
                        ShopManager.EStatFxType.GoUp, true, 1);
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, NGameConstants.EStat.Smarts, 7, false);
                    ShopManager.Instance.ActivateStatFeedbackFx(NGameConstants.EStat.Smarts,
                        ShopManager.EStatFxType.Vibrate, false, 2);
                    break;
                case "NOBLETITLE":
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, NGameConstants.EStat.Charm, 10);
                    ShopManager.Instance.CustomStatFeedbackFx_Ups(NGameConstants.EStat.Charm);
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, NGameConstants.EStat.Fun, 4, false);
                    ShopManager.Instance.ActivateStatFeedbackFx(NGameConstants.EStat.Fun,
                        ShopManager.EStatFxType.Vibrate, false, 1);
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, NGameConstants.EStat.Boldness, 6, false);
                    ShopManager.Instance.ActivateStatFeedbackFx(NGameConstants.EStat.Boldness,
                        ShopManager.EStatFxType.Vibrate, false, 2);
                    break;
                // Charm's cut here uses the custom throw feedback with slot 3 instead of the
                // standard vibrate feedback.
                case "SLAVE":
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, NGameConstants.EStat.Boldness, 8);
                    ShopManager.Instance.ActivateStatFeedbackFx(NGameConstants.EStat.Boldness,
                        ShopManager.EStatFxType.GoUp, true, 0, 0, 0.5f);
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, NGameConstants.EStat.Fun, 4);
                    ShopManager.Instance.ActivateStatFeedbackFx(NGameConstants.EStat.Fun,
                        ShopManager.EStatFxType.GoUp, true, 1);
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, NGameConstants.EStat.Creativity, 2, false);
                    ShopManager.Instance.ActivateStatFeedbackFx(NGameConstants.EStat.Creativity,
                        ShopManager.EStatFxType.Vibrate, false, 2);
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, NGameConstants.EStat.Charm, 10, false);
                    ShopManager.Instance.CustomStatFeedbackFx_Throws(NGameConstants.EStat.Charm, 3);
                    break;
                case "PENGUIN":
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, NGameConstants.EStat.Fun, 4);
                    ShopManager.Instance.ActivateStatFeedbackFx(NGameConstants.EStat.Fun,
                        ShopManager.EStatFxType.GoUp, true);
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, NGameConstants.EStat.Charm, 4);
                    ShopManager.Instance.ActivateStatFeedbackFx(NGameConstants.EStat.Charm,
                        ShopManager.EStatFxType.GoUp, true, 1);
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, NGameConstants.EStat.Creativity, 2);
                    ShopManager.Instance.ActivateStatFeedbackFx(NGameConstants.EStat.Creativity,
                        ShopManager.EStatFxType.GoUp, true, 2);
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, NGameConstants.EStat.Boldness, 2);
                    ShopManager.Instance.ActivateStatFeedbackFx(NGameConstants.EStat.Boldness,
                        ShopManager.EStatFxType.GoUp, true, 3);
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, NGameConstants.EStat.Smarts, 12, false);
                    ShopManager.Instance.CustomStatFeedbackFx_Throws(NGameConstants.EStat.Smarts, 4);
                    break;
                // Both cuts are small and the item also grants an achievement.
                case "TAMPON":
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, NGameConstants.EStat.Charm, 2, false);
                    ShopManager.Instance.ActivateStatFeedbackFx(NGameConstants.EStat.Charm,
                        ShopManager.EStatFxType.Vibrate, false);
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, NGameConstants.EStat.Smarts, 2, false);
                    ShopManager.Instance.ActivateStatFeedbackFx(NGameConstants.EStat.Smarts,
                        ShopManager.EStatFxType.Vibrate, false, 1);
                    SteamWrapper.Instance.SetAchievement(NGameConstants.EAchievement.PERV);
                    break;
                default:
                    break;
            }
            // Progress is recorded once per new item, after its effects.
            GeneralManager.Instance.RegisterProgress_ItemBought(aItem);
        }

        // The feedback slot is the index of the last item in the list, so a repeat purchase
        // re-announces the last slot instead of adding one. mPlayersItems[aPlayer] always exists
        // here because every branch above either found or created it.
        StatsManager.Instance.SetNewItemForPlayer(aPlayer, (mPlayersItems[aPlayer].Count - 1), aItemSprite);

        //check if player can not play big plotlines
        if (DoesPlayerHaveNarrativeItem(aPlayer))
        {
            // Any narrative item in the inventory cancels the player's big plotlines; this check
            // runs on every call, even for a duplicate.
            EventManager.Instance.CancelBigPlotlinesForPlayer(aPlayer);
        }
    }

    /// <summary>
    /// Items are stored upper-cased, so upper-casing the query makes the lookup case-insensitive.
    /// </summary>
    public bool DoesPlayerHaveItem(NGameConstants.EPlayerColor aPlayer, string aItem)
    {
        aItem = aItem.ToUpper();
        
        List<string> tmpList = null;
        if (mPlayersItems.TryGetValue(aPlayer, out tmpList))
            if (tmpList != null && tmpList.Contains(aItem))
                return true;

        return false;
    }

    /// <summary>
    /// True as soon as ShopManager reports any owned item as narrative; a player with no inventory
    /// returns false.
    /// </summary>
    public bool DoesPlayerHaveNarrativeItem(NGameConstants.EPlayerColor aPlayer)
    {
        List<string> tmpItems = null;
        if (mPlayersItems.TryGetValue(aPlayer, out tmpItems))
        {
            if (tmpItems != null)
            {
                for (int i = 0; i < tmpItems.Count; i++)
                {
                    if (ShopManager.Instance.IsNarrativeItem(tmpItems[i]))
                        return true;
                }
            }
        }

        return false;
    }

    //careful on order!
    private string ConvertToOnlineString_SpeakersPerTable(List<List<string>> aSpeakersPerTable)
    {
        // Encodes tables in list order: speakers joined by ';', tables by '|', and a null table as
        // an empty segment. Example: [[A, B], null, [C]] becomes "A;B||C". The position of each
        // segment is the table index, so the receiver depends on the list order.
        string tmpReturn = string.Empty;
        for (int i = 0; i < aSpeakersPerTable.Count; i++)
        {
            if (aSpeakersPerTable[i] != null)
            {
                for (int j = 0; j < aSpeakersPerTable[i].Count; j++)
                {
                    tmpReturn += aSpeakersPerTable[i][j];

                    if (j < aSpeakersPerTable[i].Count - 1)
                        tmpReturn += ";";
                }
            }
            if (i < aSpeakersPerTable.Count - 1)
                tmpReturn += "|";
        }

        return tmpReturn;
    }

    /// <summary>
    /// Inverse of ConvertToOnlineString_SpeakersPerTable. String.Split on an empty segment returns
    /// one empty string, so "A;B||C" becomes [[A, B], [""], [C]]. SetNpcInCafeteriaTable ignores
    /// the empty names that come from tables with no event.
    /// </summary>
    private List<List<string>> ParseOnlineString_SpeakersPerTable(string aStringList)
    {
        List<List<string>> tmpReturn = new List<List<string>>();

        char[] splitter1 = { '|' };
        string[] tableSplit = aStringList.Split(splitter1);

        for (int i = 0; i < tableSplit.Length; i++)
        {
            tmpReturn.Add(new List<string>());
            char[] splitter2 = { ';' };
            string[] tableSpeakerSplit = tableSplit[i].Split(splitter2);
            for (int j = 0; j < tableSpeakerSplit.Length; j++)
            {
                tmpReturn[i].Add(tableSpeakerSplit[j]);
            }
        }

        return tmpReturn;
    }

    /// <summary>
    /// Same layout as the speakers string but with seat numbers; the i-th number in segment t is
    /// the seat of the i-th speaker at table t+1.
    /// </summary>
    private string ConvertToOnlineString_SpeakersPerTableSeats(List<List<int>> aSpeakersPerTableSeats)
    {
        string tmpReturn = string.Empty;
        for (int i = 0; i < aSpeakersPerTableSeats.Count; i++)
        {
            if (aSpeakersPerTableSeats[i] != null)
            {
                for (int j = 0; j < aSpeakersPerTableSeats[i].Count; j++)
                {
                    tmpReturn += aSpeakersPerTableSeats[i][j].ToString();

                    if (j < aSpeakersPerTableSeats[i].Count - 1)
                        tmpReturn += ";";
                }
            }
            if (i < aSpeakersPerTableSeats.Count - 1)
                tmpReturn += "|";
        }

        return tmpReturn;
    }

    /// <summary>
    /// Each empty piece becomes seat 0, so "1;3||2" parses to [[1, 3], [0], [2]], which keeps the
    /// seat lists aligned with the [""] entries of the parsed speakers.
    /// </summary>
    private List<List<int>> ParseOnlineString_SpeakersPerTableSeats(string aStringList)
    {
        List<List<int>> tmpReturn = new List<List<int>>();

        char[] splitter1 = { '|' };
        string[] tableSplit = aStringList.Split(splitter1);

        for (int i = 0; i < tableSplit.Length; i++)
        {
            tmpReturn.Add(new List<int>());
            char[] splitter2 = { ';' };
            string[] tableSpeakerSplit = tableSplit[i].Split(splitter2);
            for (int j = 0; j < tableSpeakerSplit.Length; j++)
            {
                // int.Parse throws on any non-numeric piece; only empty pieces are caught here.
                if (tableSpeakerSplit[j] != string.Empty && tableSpeakerSplit[j] != null)
                {
                    tmpReturn[i].Add(int.Parse(tableSpeakerSplit[j]));
                }
                else
                    tmpReturn[i].Add(0);
            }
        }

        return tmpReturn;
    }

    /// <summary>
    /// Builds one turn's cafeteria setup as plain values that can be sent over the network: the
    /// five tables are shuffled, the first four positions get the four events from EventManager and
    /// the fifth gets the shop, then seats and free seats are chosen.
    /// OnlineSetCafeteriaEventsAndNpcsForThisTurn applies the result on every machine.
    /// </summary>
    public void CalculateCafeteriaEventsAndNpcsForThisTurn(out int aTable1Event, out int aTable2Event, out int aTable3Event, out int aTable4Event,
        out int aTable5Event, out string aStringList_SpeakersPerTable, out string aStringList_SpeakersPerTableSeats,
        out int aShopCafeteriaTableThisTurn, out int aShopCafeteriaTableSeat, 
        out string aFreeLocationTable1, out string aFreeLocationTable2, out string aFreeLocationTable3,
        out string aFreeLocationTable4, out string aFreeLocationTable5)
    {
        //Default values for out params
        aTable1Event = EventManager.Instance.LastStandardEvent + 1;
        // These defaults are what callers receive if one of the checks below returns early: every
        // table gets LastStandardEvent + 1, the shop sits at table 1 seat 1, and all strings are
        // empty.
        aTable2Event = EventManager.Instance.LastStandardEvent + 1;
        aTable3Event = EventManager.Instance.LastStandardEvent + 1;
        aTable4Event = EventManager.Instance.LastStandardEvent + 1;
        aTable5Event = EventManager.Instance.LastStandardEvent + 1;
        aStringList_SpeakersPerTable = string.Empty;
        aStringList_SpeakersPerTableSeats = string.Empty;
        aShopCafeteriaTableThisTurn = 1;
        aShopCafeteriaTableSeat = 1;
        aFreeLocationTable1 = string.Empty;
        aFreeLocationTable2 = string.Empty;
        aFreeLocationTable3 = string.Empty;
        aFreeLocationTable4 = string.Empty;
        aFreeLocationTable5 = string.Empty;

        //Get the shuffled Order of the Tables
        List<int> shuffledTables = new List<int>();
        shuffledTables.Add(1);
        shuffledTables.Add(2);
        shuffledTables.Add(3);
        shuffledTables.Add(4);
        shuffledTables.Add(5);

        //knuth shuffle
        int n = shuffledTables.Count;
        // Fisher-Yates shuffle: at each step Random.Range(0, n + 1) picks an index up to n, since
        // the int overload excludes its maximum, so every order of the five tables is equally
        // likely.
        while (n > 1)
        {
            n--;
            int k = UnityEngine.Random.Range(0, n + 1);
            int value = shuffledTables[k];
            shuffledTables[k] = shuffledTables[n];
            shuffledTables[n] = value;
        }

        // The table in the last shuffled position gets the shop; positions 0 to 3 get the four
        // events below.
        int tableForShop = shuffledTables[4];

        //Get all of the events for the cafeteria tables, regardless of the table that will be used
        List<List<string>> speakersPerTable;
        int[] storyEvents;
        // EventManager supplies exactly one event and one speaker list per story table; which
        // table each lands on is decided here.
        EventManager.Instance.CalculateCafeteriaEventsForThisTurn(out storyEvents, out speakersPerTable);


        // Anything other than four of each leaves the defaults set above.
        if (storyEvents.Length != 4 || speakersPerTable.Count != 4)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Wrong number of cafeteria tables events: " + storyEvents.Length + ", " + speakersPerTable.Count, true, false);
            return;
        }
        // -1 marks a table without an event, which can only be the shop table.
        int[] tableEvents = new int[5];
        tableEvents[0] = -1;
        tableEvents[1] = -1;
        tableEvents[2] = -1;
        tableEvents[3] = -1;
        tableEvents[4] = -1;
        List<List<string>> tableSpeakers = new List<List<string>>();
        tableSpeakers.Add(null);
        tableSpeakers.Add(null);
        tableSpeakers.Add(null);
        tableSpeakers.Add(null);
        tableSpeakers.Add(null);
        //Map to tables
        for (int i = 0; i < 5; i++)
        {
            int indexToUse = -1;
            // Finds where table i+1 sits in the shuffled order. Example: for the order 3, 1, 5, 2,
            // 4, table 1 is at position 1 and gets storyEvents[1], table 3 gets storyEvents[0],
            // and table 4 at position 4 gets no event and becomes the shop table.
            for (int j = 0; j < shuffledTables.Count; j++)
            {
                if (shuffledTables[j] - 1 == i)
                {
                    indexToUse = j;
                    break;
                }
            }
            if (indexToUse != -1)
            {
                // Only positions 0 to 3 exist in storyEvents, so the shop table keeps -1 and a
                // null speaker list.
                if (indexToUse < storyEvents.Length)
                {
                    tableEvents[i] = storyEvents[indexToUse];
                    tableSpeakers[i] = speakersPerTable[indexToUse];
                }
            }
        }
        aTable1Event = tableEvents[0];
        aTable2Event = tableEvents[1];
        aTable3Event = tableEvents[2];
        aTable4Event = tableEvents[3];
        aTable5Event = tableEvents[4];

        aStringList_SpeakersPerTable = ConvertToOnlineString_SpeakersPerTable(tableSpeakers);

        aShopCafeteriaTableThisTurn = tableForShop;
        // The shop seat is chosen against the live occupancy map, while the speaker seats below
        // are chosen from the precomputed lists; NewGlobalTurnLogic empties that map at the start
        // of each global turn.
        aShopCafeteriaTableSeat = GetCafeteriaFreeRandomSeatForTable(tableForShop);

        // A shop table that holds an event is logged and returns early, leaving the seat and
        // free-location outputs at their empty defaults.
        if (tableEvents[tableForShop - 1] != -1)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Misplaced cafeteria shop: " + storyEvents.Length + ", " + speakersPerTable.Count, true, false);
            return;
        }
        

        // Each speaker gets a seat from 1 to 4 that differs from the seats already given at the
        // same table. Tables without an event keep null, which serializes as an empty segment.
        List<List<int>> tableSpeakersSeats = new List<List<int>>();
        for (int i = 0; i < tableSpeakers.Count; i++)
        {
            if (tableSpeakers[i] != null)
            {
                tableSpeakersSeats.Add(new List<int>());
                for (int j = 0; j < tableSpeakers[i].Count; j++)
                {
                    // The list passed in grows as seats are added, so the third speaker at a table
                    // avoids the first two.
                    tableSpeakersSeats[i].Add(GetCafeteriaFreeRandomSeatForTable_Precalc(tableSpeakersSeats[i]));
                }
            }
            else
                tableSpeakersSeats.Add(null);
        }
        aStringList_SpeakersPerTableSeats = ConvertToOnlineString_SpeakersPerTableSeats(tableSpeakersSeats);


        // Precomputes one free seat per table, avoiding the speakers and the shop seat, so players
        // have a place to go at every table.
        string[] freeLocsTables = CalculateCafeteriaFreeLocationsForThisTurn(tableSpeakersSeats, aShopCafeteriaTableThisTurn, aShopCafeteriaTableSeat);

        aFreeLocationTable1 = freeLocsTables[0];
        aFreeLocationTable2 = freeLocsTables[1];
        aFreeLocationTable3 = freeLocsTables[2];
        aFreeLocationTable4 = freeLocsTables[3];
        aFreeLocationTable5 = freeLocsTables[4];
    }

    /// <summary>
    /// Applies a cafeteria setup produced by CalculateCafeteriaEventsAndNpcsForThisTurn; offline
    /// play calls it as well. Online, it first caches every argument so Update and
    /// CoAskServerForCafeteriaData can apply them again, and GetSavedCafeteriaData can return them.
    /// Calling it a second time in the same global turn only logs "already present" errors, because
    /// every NPC name is already seated.
    /// </summary>
    public void OnlineSetCafeteriaEventsAndNpcsForThisTurn(int aTable1Event, int aTable2Event, int aTable3Event, int aTable4Event,
        int aTable5Event, string aStringList_SpeakersPerTable, string aStringList_SpeakersPerTableSeats,
        int aShopCafeteriaTableThisTurn, int aShopCafeteriaSeat, string aFreeLocationTable1, 
        string aFreeLocationTable2, string aFreeLocationTable3, string aFreeLocationTable4, string aFreeLocationTable5)
    {
        if (GeneralManager.Instance.IsInOnlineMode)
        {
            lSavedTable1Event = aTable1Event;
            lSavedTable2Event = aTable2Event;
            lSavedTable3Event = aTable3Event;
            lSavedTable4Event = aTable4Event;
            lSavedTable5Event = aTable5Event;
            lSavedStringList_SpeakersPerTable = aStringList_SpeakersPerTable;
            lSavedStringList_SpeakersPerTableSeats = aStringList_SpeakersPerTableSeats;
            lSavedShopCafeteriaTableThisTurn = aShopCafeteriaTableThisTurn;
            lSavedShopCafeteriaSeat = aShopCafeteriaSeat;
            lSavedFreeLocationTable1 = aFreeLocationTable1;
            lSavedFreeLocationTable2 = aFreeLocationTable2;
            lSavedFreeLocationTable3 = aFreeLocationTable3;
            lSavedFreeLocationTable4 = aFreeLocationTable4;
            lSavedFreeLocationTable5 = aFreeLocationTable5;
        }
        // Events go to EventManager before any NPC icon is placed.
        EventManager.Instance.OnlineSetCafeteriaEventsForThisTurn(aTable1Event, aTable2Event, aTable3Event, aTable4Event, aTable5Event);

        mShopCafeteriaTableThisTurn = aShopCafeteriaTableThisTurn;
        // The shopkeeper is placed first, under the name "Shopkeeper", which
        // SetNpcInCafeteriaTable upper-cases.
        SetNpcInCafeteriaTable("Shopkeeper", mShopCafeteriaTableThisTurn, aShopCafeteriaSeat);

        //Save free locs for the turn
        mCafeteriaFreeLocationsForThisTurn = new string[5];
        // Index 0 is table 1; GetCafeteriaFreeLocationForTableForThisTurn subtracts one from the
        // table number to read these.
        mCafeteriaFreeLocationsForThisTurn[0] = aFreeLocationTable1;
        mCafeteriaFreeLocationsForThisTurn[1] = aFreeLocationTable2;
        mCafeteriaFreeLocationsForThisTurn[2] = aFreeLocationTable3;
        mCafeteriaFreeLocationsForThisTurn[3] = aFreeLocationTable4;
        mCafeteriaFreeLocationsForThisTurn[4] = aFreeLocationTable5;

        // The two parsed lists have the same shape, because empty segments become [""] and [0], so
        // index [i][j] lines up between them.
        List<List<string>> tableSpeakers = ParseOnlineString_SpeakersPerTable(aStringList_SpeakersPerTable);
        List<List<int>> tableSpeakersSeats = ParseOnlineString_SpeakersPerTableSeats(aStringList_SpeakersPerTableSeats);

        for (int i = 0; i < tableSpeakers.Count; i++)
        {
            if (tableSpeakers[i] != null)
            {
                for (int j = 0; j < tableSpeakers[i].Count; j++)
                {
                    // Table numbers are 1-based, so list index i is table i+1.
                    SetNpcInCafeteriaTable(tableSpeakers[i][j], i+1, tableSpeakersSeats[i][j]);
                }
            }
        }

        // Lets an online CoNewPlayerTurn that is waiting for the first player carry on.
        mOnlineSetNewTurnStuffFlag = true;
    }

    /// <summary>
    /// Returns the cache filled by OnlineSetCafeteriaEventsAndNpcsForThisTurn; when nothing is
    /// cached this turn the values are -1 and empty strings, as ResetGame and NewGlobalTurnLogic
    /// leave them.
    /// </summary>
    public void GetSavedCafeteriaData(out int aTable1Event, out int aTable2Event, out int aTable3Event, out int aTable4Event,
        out int aTable5Event, out string aStringList_SpeakersPerTable, out string aStringList_SpeakersPerTableSeats,
        out int aShopCafeteriaTableThisTurn, out int aShopCafeteriaTableSeat,
        out string aFreeLocationTable1, out string aFreeLocationTable2, out string aFreeLocationTable3,
        out string aFreeLocationTable4, out string aFreeLocationTable5)
    {
        aTable1Event = lSavedTable1Event;
        aTable2Event = lSavedTable2Event;
        aTable3Event = lSavedTable3Event;
        aTable4Event = lSavedTable4Event;
        aTable5Event = lSavedTable5Event;
        aStringList_SpeakersPerTable = lSavedStringList_SpeakersPerTable;
        aStringList_SpeakersPerTableSeats = lSavedStringList_SpeakersPerTableSeats;
        aShopCafeteriaTableThisTurn = lSavedShopCafeteriaTableThisTurn;
        aShopCafeteriaTableSeat = lSavedShopCafeteriaSeat;
        aFreeLocationTable1 = lSavedFreeLocationTable1;
        aFreeLocationTable2 = lSavedFreeLocationTable2;
        aFreeLocationTable3 = lSavedFreeLocationTable3;
        aFreeLocationTable4 = lSavedFreeLocationTable4;
        aFreeLocationTable5 = lSavedFreeLocationTable5;
    }

    /// <summary>
    /// Offline, this runs the same calculate-then-apply pair that an online game splits between
    /// server and clients.
    /// </summary>
    private void OfflineCalculateAndSetCafeteriaEventsAndNpcsForThisTurn()
    {
        int table1, table2, table3, table4, table5;
        string stringTable, stringTableSeats;
        int shopTable, shopSeat;
        string free1, free2, free3, free4, free5;
        Instance.CalculateCafeteriaEventsAndNpcsForThisTurn(out table1, out table2, out table3, out table4, out table5,
            out stringTable, out stringTableSeats, out shopTable, out shopSeat, out free1, out free2, out free3, out free4, out free5);
        Instance.OnlineSetCafeteriaEventsAndNpcsForThisTurn(table1, table2, table3, table4, table5, stringTable, stringTableSeats,
            shopTable, shopSeat, free1, free2, free3, free4, free5);
    }

    /// <summary>
    /// A delayed retry for online cafeteria turns: it waits five seconds, then, if the turn is
    /// still a cafeteria turn and no NPC icons exist, applies the cached data or asks the server
    /// again. Update starts it by name so that NewGlobalTurnLogic can stop it with StopCoroutine
    /// and the same string.
    /// </summary>
    private IEnumerator CoAskServerForCafeteriaData()
    {
        // While this is true, Update will not start another copy.
        lAskingServerForCafeteriaData = true;
        yield return new WaitForSeconds(5);
        // The turn may have moved on during the wait, so both conditions are checked again.
        if (GeneralManager.Instance.IsInOnlineMode && mCurrentTurnType == NGameConstants.ETurnType.Cafeteria)
        {
            if (mNpcsIconsCafeteria.Count <= 0)
            {
                if (lSavedTable1Event != -1)
                {
                    Instance.OnlineSetCafeteriaEventsAndNpcsForThisTurn(lSavedTable1Event, lSavedTable2Event, lSavedTable3Event, lSavedTable4Event, lSavedTable5Event,
                lSavedStringList_SpeakersPerTable, lSavedStringList_SpeakersPerTableSeats, lSavedShopCafeteriaTableThisTurn, lSavedShopCafeteriaSeat,
                lSavedFreeLocationTable1, lSavedFreeLocationTable2, lSavedFreeLocationTable3, lSavedFreeLocationTable4, lSavedFreeLocationTable5);
                }
                else if (GeneralManager.Instance.LocalOnlinePlayer != null)
                {
                    GeneralManager.Instance.LocalOnlinePlayer.N_AskServerForCafeteriaData(Network.player.guid);
                }
            }
        }
        // Cleared at the end so Update can schedule another retry if the data is still missing.
        lAskingServerForCafeteriaData = false;
    }
    
    
    //no repeats until every location has had the shop once
    private List<NGameConstants.ESchoolLocation> mShopLocationsThisRun;
    /// <summary>
    /// Returns None once unsuccessful shop visits are marked fulfilled, on turn 0 and on the last
    /// turn. Otherwise it picks at random among the six school locations not yet used since the
    /// history was last cleared; for example, after Gym, Class and Library it picks among
    /// Auditorium, Bathrooms and Outdoors.
    /// </summary>
    public NGameConstants.ESchoolLocation CalculateRandomShopLocationForThisTurn()
    {
        if (mUnsuccesfullShopVisitsFulfilled)
            return NGameConstants.ESchoolLocation.None;
        
        NGameConstants.ESchoolLocation tempRandLocation = NGameConstants.ESchoolLocation.None;
        // The first and last turns never get a shop.
        if (mCurrentTurn != 0 && mCurrentTurn < (TurnsCount - 1))
        {
            List<NGameConstants.ESchoolLocation> tmpList = new List<NGameConstants.ESchoolLocation>();

            // Once six entries are recorded the history starts over. Both recording paths also
            // append None results, and those count toward the six.
            if (mShopLocationsThisRun.Count >= 6)
                mShopLocationsThisRun.Clear();

            NGameConstants.ESchoolLocation[] allLocations =
            {
                NGameConstants.ESchoolLocation.Auditorium,
                NGameConstants.ESchoolLocation.Bathrooms,
                NGameConstants.ESchoolLocation.Class,
                NGameConstants.ESchoolLocation.Gym,
                NGameConstants.ESchoolLocation.Library,
                NGameConstants.ESchoolLocation.Outdoors
            };
            for (int i = 0; i < allLocations.Length; i++)
            {
                if (!mShopLocationsThisRun.Contains(allLocations[i]))
                    tmpList.Add(allLocations[i]);
            }

            // If every location is already in the history, the result stays None.
            if (tmpList.Count > 0)
                tempRandLocation = tmpList[UnityEngine.Random.Range(0, tmpList.Count)];
        }
        return tempRandLocation;
    }
    /// <summary>
    /// Receives the shop location for this turn, online from the network, and records it as the
    /// offline path does. It also updates the map icon and sets the flag CoNewPlayerTurn waits on.
    /// </summary>
    public void OnlineSetRandomShopLocationForThisTurn(NGameConstants.ESchoolLocation aShopLocation)
    {
        mShopLocationThisTurn = aShopLocation;
        mShopLocationsThisRun.Add(mShopLocationThisTurn);
        MapNavigation.Instance.UpdateShopLocationIcon();

        mOnlineSetNewTurnStuffFlag = true;
    }
    
    public NGameConstants.ESchoolLocation GetShopLocationForThisTurn()
    {
        return mShopLocationThisTurn;
    }
    public int GetShopCafeteriaTableForThisTurn()
    {
        return mShopCafeteriaTableThisTurn;
    }

    public NGameConstants.ETurnType GetCurrentTurnType()
    {
        return mCurrentTurnType;
    }

    /// <summary>
    /// Love for the current player cannot change through interactive events of types A or B; those
    /// calls are only logged.
    /// </summary>
    public void ApplyLoveModificatorsForCurrentPlayer(string[] aLoveModificators, bool aIsSuccess, NGameConstants.EEventType aEventType)
    {
        if (aEventType == NGameConstants.EEventType.Interactive_A_ChoosePlayer || aEventType == NGameConstants.EEventType.Interactive_B_HelpOrHarm)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR. Love points can not be modified for current player on Interactive events Type A and B", true, false);
            return;
        }
        ApplyLoveModificatorsForPlayer(CurrentPlayerColor, aLoveModificators, aIsSuccess, aEventType);
    }

    /// <summary>
    /// Adds a fixed amount per event type to each named NPC and clamps the total at zero. Success
    /// gives +1 for LoveChoice, +2 for Normal, BigPlotline, Item and Interactive C, +3 for
    /// Cafeteria and Interactive A, +4 for GoodRelationship and Interactive B, and 0 for any other
    /// type. Failure gives -4 for Interactive B and -1 otherwise.
    /// </summary>
    public void ApplyLoveModificatorsForPlayer(NGameConstants.EPlayerColor aPlayerToApply, string[] aLoveModificators, bool aIsSuccess, NGameConstants.EEventType aEventType)
    {
        if (aLoveModificators == null || aLoveModificators.Length <= 0)
            return;

        //Calculate
        int howMuch = 0;
        // A success of an unlisted type still creates zero-valued entries for the player and the
        // NPC.
        if(aIsSuccess)
        {
            switch (aEventType)
            {
                case NGameConstants.EEventType.LoveChoice:
                    howMuch = 1;
                    break;
                case NGameConstants.EEventType.Normal:
                case NGameConstants.EEventType.BigPlotline:
                case NGameConstants.EEventType.Item:
                case NGameConstants.EEventType.Interactive_C_OtherPlayersStats:
                    howMuch = 2;
                    break;
                case NGameConstants.EEventType.Cafeteria:
                case NGameConstants.EEventType.Interactive_A_ChoosePlayer:
                    howMuch = 3;
                    break;
                case NGameConstants.EEventType.GoodRelationship:
                case NGameConstants.EEventType.Interactive_B_HelpOrHarm:
                    howMuch = 4;
                    break;
                default:
                    break;
            }
        }
        else
        {
            // Example: an Interactive B failure on an NPC at 2 points gives -2, which is clamped
            // to 0.
            if(aEventType == NGameConstants.EEventType.Interactive_B_HelpOrHarm)
                howMuch = -4;
            else
                howMuch = -1;
        }

        //Apply the calculated love points
        for (int i = 0; i < aLoveModificators.Length; i++)
        {
            // Empty names are skipped, so a modifier array can hold gaps.
            if (aLoveModificators[i] != string.Empty)
            {
                //check player exists to reset in case it doesnt
                if (!mPlayersLovePoints.ContainsKey(aPlayerToApply))
                    mPlayersLovePoints.Add(aPlayerToApply, new Dictionary<string, int>());

                //check player npc exists
                if (!mPlayersLovePoints[aPlayerToApply].ContainsKey(aLoveModificators[i]))
                    mPlayersLovePoints[aPlayerToApply].Add(aLoveModificators[i], 0);

                //player and npc exist; modify
                int newLovePoints = mPlayersLovePoints[aPlayerToApply][aLoveModificators[i]] + howMuch;
                // Points never go negative, so repeated failures cannot build a debt that later
                // successes must repay.
                if (newLovePoints < 0)
                    newLovePoints = 0;
                
                mPlayersLovePoints[aPlayerToApply][aLoveModificators[i]] = newLovePoints;
            }
        }
    }
    
    public int GetLovePointsFromPlayerToNpc(NGameConstants.EPlayerColor aPlayerColor, string aNpc)
    {
        if(mPlayersLovePoints.ContainsKey(aPlayerColor))
        {
            if(mPlayersLovePoints[aPlayerColor].ContainsKey(aNpc))
            {
                return mPlayersLovePoints[aPlayerColor][aNpc];
            }
        }
        return 0;
    }

	/// <summary>
	/// Returns every lovable NPC sharing the highest love total, with that total in oLovePoints.
	/// The search starts at 0 with an empty placeholder, so NPCs at 0 tie with the placeholder:
	/// when all are at 0, the result is all lovable NPCs and oLovePoints is 0.
	/// </summary>
	public List<string> GetNpcsWithMostLovePoints(NGameConstants.EPlayerColor aPlayerColor, out int oLovePoints)
	{
		List<string> tmpList = new List<string>();
		// Placeholder slot 0 is overwritten by the first NPC that beats the current best.
		tmpList.Add(string.Empty);
		oLovePoints = 0; //just to make sure its reset
		
		for (int i = 0; i < NGameConstants.GameConstants.LovableNpcs.Length; i++)
		{
			int tempLovePoints = GetLovePointsFromPlayerToNpc(aPlayerColor, NGameConstants.GameConstants.LovableNpcs[i]);
			
			// Example: A at 2, B at 2, C at 1 gives [A] from A, [A, B] from B's tie, and C is
			// skipped. A later NPC with 3 would clear the list back to one slot and hold it alone.
			if(tempLovePoints > oLovePoints)
			{
				oLovePoints = tempLovePoints;
				//set new highest
				if(tmpList.Count > 1)
				{
					tmpList.Clear();
					tmpList.Add(string.Empty);
				}
				tmpList[0] = NGameConstants.GameConstants.LovableNpcs[i];
			}
			else if(tempLovePoints == oLovePoints)
			{
				tmpList.Add(NGameConstants.GameConstants.LovableNpcs[i]);
			}
		}
		//if no tie for highest, remove default no-npc
		if(tmpList.Contains(string.Empty))
			tmpList.Remove(string.Empty);
		
		return tmpList;
	}

    /// <summary>
    /// Returns 0 for an unknown player or for an NPC with no entry.
    /// </summary>
    public int GetInterestPointsFromPlayerToNpc(NGameConstants.EPlayerColor aPlayerColor, string aNpc)
    {
        if(mPlayersInterestPoints.ContainsKey(aPlayerColor))
        {
            if(mPlayersInterestPoints[aPlayerColor].ContainsKey(aNpc))
            {
                return mPlayersInterestPoints[aPlayerColor][aNpc];
            }
        }
        return 0;
    }
    
    /// <summary>
    /// Changes one NPC's interest for a player, either by adding aHowMuch (relative) or by setting
    /// it (absolute), and clamps the result at zero. Missing player or NPC entries are created at 0
    /// first.
    /// </summary>
    public void SetInterestPointsFromPlayerToNpc(NGameConstants.EPlayerColor aPlayerColor, string aNpc, int aHowMuch, bool aIsRelative)
    {
        // An empty NPC name is ignored so that speaker slots with no lovable NPC never create an
        // entry.
        if (aNpc == string.Empty)//Shopkeeper
            return;
        
        //check player exists to reset in case it doesnt
        if (!mPlayersInterestPoints.ContainsKey(aPlayerColor))
            mPlayersInterestPoints.Add(aPlayerColor, new Dictionary<string, int>());
        //check player npc exists
        if (!mPlayersInterestPoints[aPlayerColor].ContainsKey(aNpc))
            mPlayersInterestPoints[aPlayerColor].Add(aNpc, 0);


        //player and npc exist; modify
        int newInterestPoints;
        if (aIsRelative)
        {
            newInterestPoints = mPlayersInterestPoints[aPlayerColor][aNpc] + aHowMuch;
        }
        else
        {
            newInterestPoints = aHowMuch;
        }
        
        // Zero is the floor, so a -9999 relative change wipes a value back to 0 instead of leaving
        // it negative.
        if (newInterestPoints < 0)
            newInterestPoints = 0;
            
        mPlayersInterestPoints[aPlayerColor][aNpc] = newInterestPoints;
    }
    
    //If more than one npc has the same highest interest, chooses at random
    public string GetAnyHighestInterestNpcFromPlayer(NGameConstants.EPlayerColor aPlayerColor, 
        out int oInterestPoints, List<string> aExcludeNpcs = null)
    {
        // Returns the locked NPC, reporting 9999 points, unless it is excluded. Otherwise it scans
        // the player's interest entries, skipping excluded names, and picks at random among those
        // tied for the highest value. An unknown player gives an empty name and 0 points.
        oInterestPoints = 0;

        //locked ones
        if (mPlayersLockedInterest.ContainsKey(aPlayerColor))
        {
            string tmpLocked = mPlayersLockedInterest[aPlayerColor];
            // A locked but excluded NPC falls through to the normal scan.
            if (aExcludeNpcs == null || !aExcludeNpcs.Contains(tmpLocked))
            {
                oInterestPoints = 9999;
                return tmpLocked;
            }
        }
        
        if(mPlayersInterestPoints.ContainsKey(aPlayerColor))
        {
            Dictionary<string, int>.Enumerator dictEnum = mPlayersInterestPoints[aPlayerColor].GetEnumerator();
            
            //support for more than one having same value
            List<string> tmpList = new List<string>();
            tmpList.Add(string.Empty);
            
            // Starting below zero lets an NPC at 0 points win the first comparison and replace the
            // placeholder.
            oInterestPoints = -1;
            
            while(dictEnum.MoveNext())
            {
                if (aExcludeNpcs != null)
                {
                    if (aExcludeNpcs.Contains(dictEnum.Current.Key))
                    {
                        continue;
                    }
                }
                    
                if(dictEnum.Current.Value > oInterestPoints)
                {
                    oInterestPoints = dictEnum.Current.Value;
                    
                    //found higher, clear list to rebuild
                    if(tmpList.Count > 1)
                    {
                        tmpList.Clear();
                        tmpList.Add(string.Empty);
                    }
                    
                    tmpList[0] = dictEnum.Current.Key;
                }
                else if(dictEnum.Current.Value == oInterestPoints)
                {
                    //tied value, add
                    
                    oInterestPoints = dictEnum.Current.Value;
                    
                    tmpList.Add(dictEnum.Current.Key);
                }
            }

            // With no entries, or with every entry excluded, the list holds only the empty
            // placeholder and oInterestPoints is left at -1.
            return tmpList[GeneralManager.Instance.GetPrearrangedRandom(0, tmpList.Count)];
        }
        // Reached only when the player has no interest dictionary at all.
        return string.Empty;
    }
    
    /// <summary>
    /// Returns the top two interest NPCs: the second search excludes the first pick as well as
    /// aExcludeNpc. With the default empty aExcludeNpc, the first search excludes an empty name,
    /// which no NPC has.
    /// </summary>
    public string[] GetAny2HighestInterestNpcsFromPlayer(NGameConstants.EPlayerColor aPlayerColor, 
        out int[] oInterestPoints, string aExcludeNpc = "")
    {
        string[] tempArr = new string[2];
        oInterestPoints = new int[2];
        List<string> tmpExcludeNpcs = new List<string>();
        tmpExcludeNpcs.Add(aExcludeNpc);

        // The out array elements receive the points of each pick.
        tempArr[0] = GetAnyHighestInterestNpcFromPlayer(aPlayerColor, out oInterestPoints[0], tmpExcludeNpcs);

        if (tempArr[0] == string.Empty)
        {
            tempArr[1] = string.Empty;
            return tempArr;
        }

        tmpExcludeNpcs.Clear();
        // If the first search came back empty, the method has already returned with two empty
        // names and the second points entry at 0.
        tmpExcludeNpcs.Add(tempArr[0]);
        if (aExcludeNpc != string.Empty)
            tmpExcludeNpcs.Add(aExcludeNpc);

        tempArr[1] = GetAnyHighestInterestNpcFromPlayer(aPlayerColor, out oInterestPoints[1], tmpExcludeNpcs);

        return tempArr;
    }

    /// <summary>
    /// With a locked interest, only the locked NPC counts as highest. Otherwise the NPC must have
    /// an entry: by default it is highest when its points reach the maximum, so ties count; with
    /// aExcludeTies it must be strictly above every other entry.
    /// </summary>
    public bool HasHighestInterestPointsFromPlayerToNpc(NGameConstants.EPlayerColor aPlayerColor, string aNpc, bool aExcludeTies = false)
    {
        // The lock decides alone; point totals are not compared.
        if (mPlayersLockedInterest.ContainsKey(aPlayerColor))
        {
            return mPlayersLockedInterest[aPlayerColor] == aNpc;
        }

        if(mPlayersInterestPoints.ContainsKey(aPlayerColor) && mPlayersInterestPoints[aPlayerColor].ContainsKey(aNpc))
        {
            // GetAnyHighestInterestNpcFromPlayer is called here only for its out value; the NPC it
            // returns is discarded.
            if (!aExcludeTies)
            {
                
                int maxInterest = 0;
                GetAnyHighestInterestNpcFromPlayer(aPlayerColor, out maxInterest);
                
                return GetInterestPointsFromPlayerToNpc(aPlayerColor, aNpc) >= maxInterest;
            }
            else
            {
                // Example: values Polly 5 and Vera 5 make the exclusive check fail for Polly,
                // because Vera is not below her.
                int npcValue = GetInterestPointsFromPlayerToNpc(aPlayerColor, aNpc);

                Dictionary<string, int>.Enumerator dictEnum = mPlayersInterestPoints[aPlayerColor].GetEnumerator();

                while (dictEnum.MoveNext())
                {
                    if(dictEnum.Current.Key == aNpc)
                    { 
                        continue; 
                    }
                    else
                    {
                        if(dictEnum.Current.Value >= npcValue)
                            return false;
                    }

                }

                return true;
            }
        }

        return false;
    }
	
	/// <summary>
	/// Makes aNpc the player's locked interest: the previously locked NPC, if any, loses 9999
	/// points, clamped at zero, which wipes its interest; the new one gains 9999. An empty name is
	/// logged and replaced by a random lovable NPC.
	/// </summary>
	public void LockMaxInterestFromPlayerToNpc(NGameConstants.EPlayerColor aPlayerColor, string aNpc)
	{
        if (aNpc == string.Empty)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Invalid npc, setting a random locked interest", true, false);
            aNpc = NGameConstants.GameConstants.LovableNpcs[GeneralManager.Instance.GetPrearrangedRandom(0, NGameConstants.GameConstants.LovableNpcs.Length)];
        }
		
		// Re-locking the same NPC first subtracts 9999 and then adds it back, so its points end
		// where they started.
		if(!mPlayersLockedInterest.ContainsKey(aPlayerColor))
		{
			mPlayersLockedInterest.Add(aPlayerColor, aNpc);
		}
		else
		{
			//clear the last, if any
			SetInterestPointsFromPlayerToNpc(aPlayerColor, mPlayersLockedInterest[aPlayerColor], -9999, true);
			//and assign the new one
			mPlayersLockedInterest[aPlayerColor] = aNpc;
		}
        // The +9999 keeps the locked NPC on top even for code that reads raw points instead of the
        // lock.
        SetInterestPointsFromPlayerToNpc(aPlayerColor, aNpc, 9999, true);

        GeneralManager.Instance.LogToFileOrConsole("INTEREST LOCK: " + aPlayerColor + " -> " + aNpc, false, false);
	}
	
	public string GetPlayerLockedInterest(NGameConstants.EPlayerColor aPlayerColor)
	{
		if(mPlayersLockedInterest.ContainsKey(aPlayerColor))
		{
			return mPlayersLockedInterest[aPlayerColor];
		}
		return string.Empty;
	}

    /// <summary>
    /// Returns locks in ActivePlayers order. The [] lookup throws if any active player has no lock;
    /// ResetGame only guarantees a lock for every player in MultiShort.
    /// </summary>
    public List<string> GetAllLockedInterests()
    {
        List<string> retLocked = new List<string>();
        for (int i = 0; i < ActivePlayers.Count; i++)
        {
            retLocked.Add(mPlayersLockedInterest[ActivePlayers[i]]);
        }
        return retLocked;
    }

    /// <summary>
    /// A player can have only one active plotline; a second start is logged and ignored, keeping
    /// the first start index.
    /// </summary>
    public void RegisterNewBigPlotlineActiveForCurrentPlayer(int aBigPlotlineStartEventIndex)
    {
        if (!mActiveBigPlotlines.ContainsKey(CurrentPlayerColor))
        {
            mActiveBigPlotlines.Add(CurrentPlayerColor, aBigPlotlineStartEventIndex);
        }
        else
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Trying to start bigplotline for player with an already active one!", true, false);
            return;
        }
    }

    /// <summary>
    /// Moves the player from active to ended. Ending with nothing active is only logged.
    /// </summary>
    public void EndBigPlotlineForPlayer(NGameConstants.EPlayerColor aPlayer)
    {
        if (mActiveBigPlotlines.ContainsKey(aPlayer))
        {
            mActiveBigPlotlines.Remove(aPlayer);
            mPlayersWithEndedBigPlotlines.Add(aPlayer);

            GeneralManager.Instance.LogToFileOrConsole("BIG PLOTLINE ENDED for " + aPlayer, false, false);
        }
        else
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Trying to end bigplotline for player which does not have one active! " + aPlayer, true, false);
        }
    }

    public bool HasCurrentPlayerAnActiveBigPlotline()
    {
        return mActiveBigPlotlines.ContainsKey(CurrentPlayerColor);
    }

    public int TryGetActiveBigPlotlineStartingEventIndexForPlayer(NGameConstants.EPlayerColor aPlayer)
    {
        int returnInt = -1;
        if (mActiveBigPlotlines.TryGetValue(aPlayer, out returnInt))
        {
            return returnInt;
        }
        return -1;
    }

    public bool HasCurrentPlayerAnEndedBigPlotline()
    {
        return mPlayersWithEndedBigPlotlines.Contains(CurrentPlayerColor);
    }

    /// <summary>
    /// Counts list entries instead of testing membership, since a player appears once per plotline
    /// ended.
    /// </summary>
    public int CurrentPlayerEndedBigPlotlinesCount()
    {
        int tempCount = 0;
        if (mPlayersWithEndedBigPlotlines != null)
        {
            for (int i = 0; i < mPlayersWithEndedBigPlotlines.Count; i++)
            {
                if (mPlayersWithEndedBigPlotlines[i] == CurrentPlayerColor)
                {
                    tempCount++;
                }
            }
        }
        return tempCount;
    }

    public int GetActiveBigPlotlinesCount()
    {
        return mActiveBigPlotlines.Count;
    }


    /// <summary>
    /// Called when a player's turn ends. After the last player, or when forced, it goes to the
    /// weekend (not when forced), the ending-choice phase on the prom turn, the next global turn,
    /// or the results page once past the last turn. Otherwise the next player's turn starts.
    /// Example with TurnsCount 10: turn 9 opens the ending choice, and turn 10, reached after
    /// endings are calculated, ends the game.
    /// </summary>
    public void AdvanceTurn(bool aForceAdvanceGlobalTurn = false)
    {
        if (aForceAdvanceGlobalTurn || (mCurrentPlayerIndex + 1) == ActivePlayers.Count)
        {
            // Callers passing true skip the weekend branch, so a weekend turn can still reach the
            // next global turn.
            if (!aForceAdvanceGlobalTurn)
            {
                // Weekend everything between each turn, except the first and the last ones
                if (mCurrentTurn == Instance.FirstWeekendTurnIndex ||
                    mCurrentTurn == Instance.SecondWeekendTurnIndex)
                {
                    EventManager.Instance.ResetEvent(true);
                    StartCoroutine(CoStartInteractiveWeekend());
                    return;
                }
            }

            // After weekend check, this might be the last one before ending
            if (mCurrentTurn == Instance.TurnsCount - 1)
            {
                //go to ending!
                EventManager.Instance.ResetEvent(true);
                // Every player first picks an NPC in CoStartEndingChooseNpc;
                // AdvanceTurnEndingChooseNpc then continues through CoNewGlobalTurn, which
                // calculates the endings.
                StartCoroutine(CoStartEndingChooseNpc());
            }
            else if (mCurrentTurn + 1 < Instance.TurnsCount)
            {
                // ResetEvent(true) here, and false for a mere player change below.
                EventManager.Instance.ResetEvent(true);

                // New global turn
                StartCoroutine(CoNewGlobalTurn(0));
            }
            else
            {
                // Reached after the ending turn, when mCurrentTurn equals TurnsCount; penalties
                // are applied before the results page opens.
                GeneralManager.Instance.LogToFileOrConsole("\n==== GAME END! ====", false, false);
                //game end
                EventManager.Instance.ResetEvent(true);
                EventManager.Instance.PerformPenaltyReductions();
                MapNavigation.Instance.StartResultsPage();
            }
        }
        else
        {
            // The index is never the last here, so the modulo never wraps in practice.
            if (mCurrentPlayerIndex != -1)
            {
                EventManager.Instance.ResetEvent(false);
                StartCoroutine(CoNewPlayerTurn((mCurrentPlayerIndex + 1) % ActivePlayers.Count, 0f));
            }
        }
    }

    /// <summary>
    /// Shows one player's turn banner and hands control to MapNavigation. Online, the first player
    /// of a global turn waits until the shop or cafeteria data for the turn has arrived. Once past
    /// the last turn it also starts that player's ending.
    /// </summary>
    private IEnumerator CoNewPlayerTurn(int aPlayerIndex, float aDelay)
    {
        MapNavigation.Instance.TemporarySetMapToNone();
        yield return null;
        MapNavigation.Instance.DisableAllLocationButtons();
        MapNavigation.Instance.TemporarySetMapToNone();

        // The wait applies only between turn 1 and the prom turn, the turns for which the type
        // setter sends requests, and the flag is consumed so the next global turn waits again.
        if (GeneralManager.Instance.IsInOnlineMode && aPlayerIndex == 0)
        {
            //This avoid a rare bug when the server would get too close to the old turns and have random overwrite issues
            while (!mOnlineSetNewTurnStuffFlag && (mCurrentTurn != 0 && mCurrentTurn <= (Instance.TurnsCount - 1)))
            {
                yield return null;
            }
            mOnlineSetNewTurnStuffFlag = false;
        }

        // Waits out the caller's delay (0.25 s at game start, 0.5 s after a global turn) before
        // the fade begins.
        yield return new WaitForSeconds(aDelay);

        //fade out to black
        FaderManager.Instance.FadeToAlpha(NGameConstants.GameConstants.FaderAlpha_NewPlayerTurn, NGameConstants.GameConstants.FaderSpeed_NewPlayerTurn, 0f, 1);

        yield return new WaitForSeconds(0.25f);

        // Setting the index here, after the fade, changes labels and map pieces while the screen
        // is dark.
        mCurrentPlayerIndex = aPlayerIndex;
        
        //animate
        PlayerTurnSprite.enabled = true;
        PlayerTurnLabel.enabled = true;
        // mCurrentPlayerColor was updated by the setter just above, so this name matches
        // ActivePlayers[aPlayerIndex].
        PlayerTurnLabel.text = PlayerNames[mCurrentPlayerColor];
        switch (ActivePlayers[aPlayerIndex])
        {
            case NGameConstants.EPlayerColor.Blue:
                PlayerTurnSprite.sprite2D = PlayerIconBorder_Blue;
				PlayerTurnLabel.text = NGameConstants.GameConstants.PlayerColorTag_Blue + PlayerTurnLabel.text;
                AudioController.Play("BLUE_NewTurn");
                break;
            case NGameConstants.EPlayerColor.Green:
                PlayerTurnSprite.sprite2D = PlayerIconBorder_Green;
				PlayerTurnLabel.text = NGameConstants.GameConstants.PlayerColorTag_Green + PlayerTurnLabel.text;
                AudioController.Play("GREEN_NewTurn");
                break;
            case NGameConstants.EPlayerColor.Red:
                PlayerTurnSprite.sprite2D = PlayerIconBorder_Red;
				PlayerTurnLabel.text = NGameConstants.GameConstants.PlayerColorTag_Red + PlayerTurnLabel.text;
                AudioController.Play("RED_NewTurn");
                break;
            case NGameConstants.EPlayerColor.Yellow:
                PlayerTurnSprite.sprite2D = PlayerIconBorder_Yellow;
				PlayerTurnLabel.text = NGameConstants.GameConstants.PlayerColorTag_Yellow + PlayerTurnLabel.text;
                AudioController.Play("YELLOW_NewTurn");
                break;
        }

        AudioController.Play("Game_NewPlayerTurn_in");

        // The two waits below, 1.06 s and 0.44 s, add up to the 1.5 s tween, placing the out sound
        // just before the banner leaves.
        PlayerTurnTween.duration = 1.5f;
        PlayerTurnTween.enabled = true;
        PlayerTurnTween.ResetAndPlayForward();

        yield return new WaitForSeconds(1.06f);
        AudioController.Play("Game_NewPlayerTurn_out");

        yield return new WaitForSeconds(0.44f);

        //fade from black
        if(mCurrentTurn <= TurnsCount-1)
            FaderManager.Instance.FadeToAlpha(0f, 2f, 0f, 1);



        yield return new WaitForSeconds(0.2f);
        //hide sprites
        PlayerTurnLabel.enabled = false;
        MapNavigation.Instance.ResetPlayerTurn();

        // After the prom turn, each player turn plays that player's ending event instead of normal
        // play.
        if (mCurrentTurn > TurnsCount - 1)
        {
            StartCoroutine(CoManageEndingForPlayer(CurrentPlayerColor));
        }

        // Online, the player's client is told the turn has reached its start point.
        if (GeneralManager.Instance.IsInOnlineMode)
        {
            GeneralManager.Instance.LocalOnlinePlayer.Online_InputLockWaitAction_ReachStartPoint();
        }
    }


    /// <summary>
    /// Starts a new global turn. In multiplayer modes it shows the end-of-turn banner, then online
    /// hands focus to the server to pick the new order, while offline it goes straight to the
    /// location challenge. In single modes it keeps the current order. On the prom turn it instead
    /// calculates the endings and starts the first ending turn.
    /// </summary>
    private IEnumerator CoNewGlobalTurn(float aDelay)
    {
        // Weekend turns skip this because the weekend flow already switched the map and hid the
        // player icons.
        if (mCurrentTurn != FirstWeekendTurnIndex && mCurrentTurn != SecondWeekendTurnIndex)
        {
            MapNavigation.Instance.ShowPlayerIcons();
            MapNavigation.Instance.TemporarySetMapToNone();
        }

        yield return null;
        if (mCurrentTurn != FirstWeekendTurnIndex && mCurrentTurn != SecondWeekendTurnIndex)
        {
            MapNavigation.Instance.TemporarySetMapToNone();
        }
        // Location buttons are disabled on every path, weekend or not.
        MapNavigation.Instance.DisableAllLocationButtons();
        StatsManager.Instance.HideInteractiveLockedSprite();


        //everyone ahead, high five
        if (GeneralManager.Instance.CurrentGameMode == NGameConstants.EGameMode.MultiRegular ||
            GeneralManager.Instance.CurrentGameMode == NGameConstants.EGameMode.MultiShort)
        {

            yield return new WaitForSeconds(aDelay);

            // The banner runs only before the prom turn; turns beyond it only log "END".
            if (mCurrentTurn < TurnsCount - 1)
            {
                if (mCurrentTurn != FirstWeekendTurnIndex && mCurrentTurn != SecondWeekendTurnIndex)
                    FaderManager.Instance.FadeToAlpha(NGameConstants.GameConstants.FaderAlpha_NewGlobalTurn, NGameConstants.GameConstants.FaderSpeed_NewGlobalTurn, 0f, 1);
                yield return new WaitForSeconds(0.5f);

                //focus on server
                GlobalTurnEndTween.enabled = true;
                GlobalTurnEndTween.ResetAndPlayForward();
                GlobalTurnEndSprite.enabled = true;
                AudioController.Play("Game_NoticeTurn_in");
                yield return new WaitForSeconds(1f);

                yield return new WaitForSeconds(0.25f);
                AudioController.Play("Game_NoticeTurn_out");
                yield return new WaitForSeconds(0.5f);

                yield return new WaitForSeconds(0.25f);

                GlobalTurnEndSprite.enabled = false;
                // Online, the new player order comes from the server through
                // OnlineSetNewPlayerOrder; offline the challenge screen takes over.
                if (GeneralManager.Instance.IsInOnlineMode)
                {
                    GeneralManager.Instance.LocalOnlinePlayer.Online_ChangeFocusToServer();
                    MapNavigation.Instance.SetNavigationMode(MapNavigation.ENavigationMode.PlayerOrder);
                }
                else
                {
                    //lets do it!
                    MapNavigation.Instance.ConfirmGoToChallenge();
                }
            }
            else if (mCurrentTurn == TurnsCount - 1)
            {
                //this global turn is actually the ending one after the prom
                CalculateEndingsForPlayers();
                // In multiplayer, endings play in mEndingPlayerOrder, which
                // CalculateEndingsForPlayers builds with failures first, then successes, then
                // secret endings. NewGlobalTurnLogic copies it over ActivePlayers index by index,
                // so it must hold one entry per active player.
                NewGlobalTurnLogic(mEndingPlayerOrder);

                StartCoroutine(CoNewPlayerTurn(0, 0.5f));

                MapNavigation.Instance.TimeContainer.SetActive(false);
                MapNavigation.Instance.LocationsContainer.SetActive(false);
                MapNavigation.Instance.ShopkeeperShopIcon.gameObject.SetActive(false);
            }
            else
            {
                UnityEngine.Debug.Log("END");
            }
        }
        else if(GeneralManager.Instance.CurrentGameMode == NGameConstants.EGameMode.SingleRegular ||
            GeneralManager.Instance.CurrentGameMode == NGameConstants.EGameMode.SingleShort)
        {
            // Single-player modes skip the banner and keep ActivePlayers as the order.
            if (mCurrentTurn < TurnsCount - 1)
            {
                StartNewGlobalTurnCallback(ActivePlayers);
            }
            else if (mCurrentTurn == TurnsCount - 1)
            {
                //this global turn is actually the ending one after the prom
                CalculateEndingsForPlayers();
                // Single-player endings keep the existing order instead of mEndingPlayerOrder.
                NewGlobalTurnLogic(ActivePlayers);

                StartCoroutine(CoNewPlayerTurn(0, 0.5f));

                MapNavigation.Instance.TimeContainer.SetActive(false);
                MapNavigation.Instance.LocationsContainer.SetActive(false);
                MapNavigation.Instance.ShopkeeperShopIcon.gameObject.SetActive(false);
            }
            else
            {
                UnityEngine.Debug.Log("END");
            }
        }
    }
    
    /// <summary>
    /// Runs the weekend between global turns: moves the roadmap to the weekend slot, lets
    /// EventManager pick an interactive event, shows the banner and city map, waits for the pick to
    /// be confirmed, then switches to slot navigation. mCurrentTurn is not advanced here.
    /// </summary>
    private IEnumerator CoStartInteractiveWeekend()
    {
        // Advancing the slot here keeps the weekend icon lit on the cheat sheet, and the next
        // global turn advances past it.
        mTurnRoadmapForIconsIndex++;
        SetCheatSheetTurnRoadmap();

        // Read once afterwards through CheckWeekendInteractivePlayingAndResetIfTrue.
        mWeekendInteractivePlaying = true;
        MapNavigation.Instance.TemporarySetMapToNone();
        yield return null;
        MapNavigation.Instance.DisableAllLocationButtons();
        MapNavigation.Instance.TemporarySetMapToNone();

        //force a random event to be weekend interactive
        EventManager.Instance.ChooseInteractiveWeekend();

        yield return new WaitForSeconds(0.5f);

        FaderManager.Instance.FadeToAlpha(1f, 1.5f, 0f, 2);

        yield return new WaitForSeconds(0.5f);

        WeekendTurnTween.enabled = true;
        WeekendTurnTween.ResetAndPlayForward();
        WeekendTurnSprite.enabled = true;

        AudioController.Play("Game_NoticeTurn_in");

        yield return new WaitForSeconds(1.0f);

        // The blur texture is dropped at once, before the city map replaces the school map.
        BlurBackground.Instance.ForceImmediateDeactivateBuildTexture();
        MapNavigation.Instance.SetMapToCity();
        MapNavigation.Instance.LocationsContainer.SetActive(false);
        MapNavigation.Instance.TimeContainer.SetActive(false);
        MapNavigation.Instance.ShopkeeperShopIcon.gameObject.SetActive(false);
        MapNavigation.Instance.HidePlayerIcons();

        yield return new WaitForSeconds(0.25f);

        AudioController.Play("Game_NoticeTurn_out");

        yield return new WaitForSeconds(0.25f);

        yield return new WaitForSeconds(0.25f);

        WeekendTurnSprite.enabled = false;

        //wait for choice
        while (!EventManager.Instance.IsChosenInteractiveWeekend())
        {
            yield return null;
        }

        // Reached only after EventManager reports the choice; the flag is cleared at once so the
        // next weekend waits again.
        FaderManager.Instance.FadeToAlpha(0.75f, 1.5f, 0f, 2);

        EventManager.Instance.ResetInteractiveWeekendChosenFlag();

        //show slots
        MapNavigation.Instance.SetNavigationMode(MapNavigation.ENavigationMode.WeekendInteractiveSlots);

        MapNavigation.Instance.LocationsContainer.SetActive(false);
        MapNavigation.Instance.TimeContainer.SetActive(false);
        MapNavigation.Instance.ShopkeeperShopIcon.gameObject.SetActive(false);
    }
    

    /// <summary>
    /// Opens the ending-choice phase: hides the map widgets, shows the ending banner, then sets
    /// player 0 as current and starts their NPC choice.
    /// </summary>
    private IEnumerator CoStartEndingChooseNpc()
    {
        MapNavigation.Instance.TemporarySetMapToNone();
        MapNavigation.Instance.TimeContainer.SetActive(false);
        MapNavigation.Instance.LocationsContainer.SetActive(false);
        MapNavigation.Instance.ShopkeeperShopIcon.gameObject.SetActive(false);
        MapNavigation.Instance.HidePlayerIcons();
        yield return null;
        MapNavigation.Instance.DisableAllLocationButtons();
        MapNavigation.Instance.TemporarySetMapToNone();


        yield return new WaitForSeconds(0.5f);

        //fade
        FaderManager.Instance.FadeToAlpha(0.75f, 1.5f, 0f, 2);

        yield return new WaitForSeconds(0.5f);

        EndingTurnTween.enabled = true;
        EndingTurnTween.ResetAndPlayForward();
        EndingTurnSprite.enabled = true;
        AudioController.Play("Game_NoticeTurn_in");
        yield return new WaitForSeconds(1f);

        yield return new WaitForSeconds(0.25f);
        AudioController.Play("Game_NoticeTurn_out");
        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(0.25f);

        EndingTurnSprite.enabled = false;

        // Setting index 0 runs the setter, so labels and map pieces show the first player before
        // their choice opens.
        this.mCurrentPlayerIndex = 0;
        StartCoroutine(CoNewPlayerEndingChooseNpc(0));
    }
    
    /// <summary>
    /// Shows the banner for one player's NPC choice and opens the chooser. The index is set only
    /// after the 1-second banner (0.72 s plus 0.28 s), so the chooser reads the right
    /// CurrentPlayerColor.
    /// </summary>
    private IEnumerator CoNewPlayerEndingChooseNpc(int aPlayerIndex)
    {
        yield return null;
        yield return null;

        // The raised depth puts the banner above the ending-choice screen.
        PlayerTurnSprite.depth = 1005;

        PlayerTurnSprite.enabled = true;
        PlayerTurnLabel.enabled = true;
        PlayerTurnLabel.text = PlayerNames[ActivePlayers[aPlayerIndex]];
        switch (ActivePlayers[aPlayerIndex])
        {
            case NGameConstants.EPlayerColor.Blue:
                PlayerTurnSprite.sprite2D = PlayerIconBorder_Blue;
				PlayerTurnLabel.text = NGameConstants.GameConstants.PlayerColorTag_Blue + PlayerTurnLabel.text;
                break;
            case NGameConstants.EPlayerColor.Green:
                PlayerTurnSprite.sprite2D = PlayerIconBorder_Green;
				PlayerTurnLabel.text = NGameConstants.GameConstants.PlayerColorTag_Green + PlayerTurnLabel.text;
                break;
            case NGameConstants.EPlayerColor.Red:
                PlayerTurnSprite.sprite2D = PlayerIconBorder_Red;
				PlayerTurnLabel.text = NGameConstants.GameConstants.PlayerColorTag_Red + PlayerTurnLabel.text;
                break;
            case NGameConstants.EPlayerColor.Yellow:
                PlayerTurnSprite.sprite2D = PlayerIconBorder_Yellow;
				PlayerTurnLabel.text = NGameConstants.GameConstants.PlayerColorTag_Yellow + PlayerTurnLabel.text;
                break;
            default:
                break;
        }

        // A shorter banner than the regular turn's 1.5 s.
        PlayerTurnTween.duration = 1.0f;
        PlayerTurnTween.enabled = true;
        PlayerTurnTween.ResetAndPlayForward();

        yield return new WaitForSeconds(0.72f);

        yield return new WaitForSeconds(0.28f);

        // Setting the index here, instead of before the banner, keeps the label on the previous
        // player until the banner has played.
        this.mCurrentPlayerIndex = aPlayerIndex;
        MapNavigation.Instance.SetNavigationMode(MapNavigation.ENavigationMode.EndingChooseNpc);
        EndingChooseNpcManager.Instance.FadeInEndingChooseNpc(CurrentPlayerColor);

        //hide sprites
        PlayerTurnLabel.enabled = false;
    }
    


    /// <summary>
    /// Starts the weekend event turn for the given color. An unknown color is logged and the flow
    /// moves straight on to the next global turn with the current order.
    /// </summary>
    public void StartWeekendInteractiveEvent(NGameConstants.EPlayerColor aPlayerColor)
    {
        for (int i = 0; i < ActivePlayers.Count; i++)
        {
            if (ActivePlayers[i] == aPlayerColor)
            {
                StartCoroutine(CoWeekendInteractiveNewPlayerTurn(i, 0f));
                return;
            }
        }
        GeneralManager.Instance.LogToFileOrConsole("ERROR! Player not found! " + aPlayerColor, true, false);
        // Without this the game would stay stuck in the weekend.
        StartCoroutine(CoNewGlobalTurnCallback(ActivePlayers));
    }

    /// <summary>
    /// Same banner as CoNewPlayerTurn but without the fade to black, since the weekend screen is
    /// already faded; it then starts the event EventManager picked.
    /// </summary>
    private IEnumerator CoWeekendInteractiveNewPlayerTurn(int aPlayerIndex, float aDelay)
    {
        MapNavigation.Instance.DisableAllLocationButtons();

        yield return new WaitForSeconds(aDelay);

        // Setting the index first, unlike the ending banner, lets the banner label read the new
        // player's name.
        this.mCurrentPlayerIndex = aPlayerIndex;

        PlayerTurnSprite.enabled = true;
        PlayerTurnLabel.enabled = true;
        PlayerTurnLabel.text = PlayerNames[mCurrentPlayerColor];
        switch (ActivePlayers[aPlayerIndex])
        {
            case NGameConstants.EPlayerColor.Blue:
                PlayerTurnSprite.sprite2D = PlayerIconBorder_Blue;
				PlayerTurnLabel.text = NGameConstants.GameConstants.PlayerColorTag_Blue + PlayerTurnLabel.text;
                AudioController.Play("BLUE_NewTurn");
                break;
            case NGameConstants.EPlayerColor.Green:
                PlayerTurnSprite.sprite2D = PlayerIconBorder_Green;
				PlayerTurnLabel.text = NGameConstants.GameConstants.PlayerColorTag_Green + PlayerTurnLabel.text;
                AudioController.Play("GREEN_NewTurn");
                break;
            case NGameConstants.EPlayerColor.Red:
                PlayerTurnSprite.sprite2D = PlayerIconBorder_Red;
				PlayerTurnLabel.text = NGameConstants.GameConstants.PlayerColorTag_Red + PlayerTurnLabel.text;
                AudioController.Play("RED_NewTurn");
                break;
            case NGameConstants.EPlayerColor.Yellow:
                PlayerTurnSprite.sprite2D = PlayerIconBorder_Yellow;
				PlayerTurnLabel.text = NGameConstants.GameConstants.PlayerColorTag_Yellow + PlayerTurnLabel.text;
                AudioController.Play("YELLOW_NewTurn");
                break;
        }

        AudioController.Play("Game_NewPlayerTurn_in");

        PlayerTurnTween.duration = 1.5f;
        PlayerTurnTween.enabled = true;
        PlayerTurnTween.ResetAndPlayForward();

        yield return new WaitForSeconds(1.06f);
        AudioController.Play("Game_NewPlayerTurn_out");

        yield return new WaitForSeconds(0.44f);

        yield return new WaitForSeconds(0.2f);
        //hide sprites
        PlayerTurnLabel.enabled = false;

        // Fading to fully clear on layer 2 reveals the event, and the slots OK button is hidden so
        // it cannot be pressed again.
        FaderManager.Instance.FadeToAlpha(0f, 2f, 0f, 2);

        MapNavigation.Instance.WeekendInteractiveSlots_OkButtonGO.SetActive(false);

        // The event must start after the banner and fade calls above, which are issued just before
        // it in the same frame.
        EventManager.Instance.StartChosenInteractiveEvent();
    }
    //this forces the player to be decided for the ending
    public void ForceSetPlayer(NGameConstants.EPlayerColor aPlayer)
    {
        // An unknown color leaves the index unchanged; a match runs the setter's side effects.
        for (int i = 0; i < ActivePlayers.Count; i++)
        {
            if (ActivePlayers[i] == aPlayer)
            {
                mCurrentPlayerIndex = i;
                return;
            }
        }
    }

    /// <summary>
    /// Stores, replacing any earlier value, the current player's chosen NPC, where "NONE" means no
    /// NPC. It then moves to the next player's choice or, after the last player, to the global turn
    /// that calculates endings.
    /// </summary>
    public void AdvanceTurnEndingChooseNpc(string aNpcChosen)
    {
        // Removing first means a re-pick replaces the earlier choice instead of making Add throw.
        if (mPlayersEndingNpcChosen.ContainsKey(CurrentPlayerColor))
        {
            mPlayersEndingNpcChosen.Remove(CurrentPlayerColor);
        }
        mPlayersEndingNpcChosen.Add(CurrentPlayerColor, aNpcChosen);

        // IsCurrentPlayerLast compares the index with the player count, so this relies on the
        // index being set by CoNewPlayerEndingChooseNpc.
        if (!IsCurrentPlayerLast())//Only jump to the next player if not the last
        {
            StartCoroutine(CoNewPlayerEndingChooseNpc(mCurrentPlayerIndex + 1));
        }
        else//if it is the last player, JUMP TO THE LAST TURN
        {
            // The 0.5-second delay applies in multiplayer modes only; single modes go straight to
            // the ending calculation.
            EventManager.Instance.ResetEvent(true);
            StartCoroutine(CoNewGlobalTurn(0.5f));
        }
    }

    /// <summary>
    /// Order in which ending turns are played; copied over ActivePlayers for multiplayer modes.
    /// </summary>
    private List<NGameConstants.EPlayerColor> mEndingPlayerOrder;
    /// <summary>
    /// Ending event index for each player, read by GetEndingForPlayer.
    /// </summary>
    private Dictionary<NGameConstants.EPlayerColor, int> mPlayersEndings;
    /// <summary>
    /// Players whose ending counts as secret, ghost or orgy-related success, with the NPC name
    /// recorded as the secret-ending lover. Only created when first needed.
    /// </summary>
    private Dictionary<NGameConstants.EPlayerColor, string> mSecretEndingsNpcs;
    /// <summary>
    /// Players whose ending is a success or secret one; ChooseThanksForPlayingNextImage reads it.
    /// </summary>
    private List<NGameConstants.EPlayerColor> mPlayersWithSuccesOrSecretEnding;
    /// <summary>
    /// Decides each player's ending event and the order endings play in. If any player succeeded in
    /// the ORGY4 event, a special branch runs; otherwise players are split into secret, success,
    /// semi-success and failure, with rivals for the same NPC resolved by love points. Every active
    /// player should end up in the order exactly once, which the final count check logs if not.
    /// </summary>
    private void CalculateEndingsForPlayers()
    {
        // Created fresh each time, so only the latest calculation is kept.
        mPlayersWithSuccesOrSecretEnding = new List<NGameConstants.EPlayerColor>();
        //first check orgy which has lesser restrictions
        NGameConstants.EPlayerColor playerChosenInOrgy;
        // The orgy check runs first because its conditions are looser than the others'.
        if (CheckSpecialEnding_Orgy(out playerChosenInOrgy))
        {
            if (mSecretEndingsNpcs == null)
                mSecretEndingsNpcs = new Dictionary<NGameConstants.EPlayerColor, string>();
            // The orgy player is recorded with "NONE" as the lover for progress purposes.
            mSecretEndingsNpcs.Add(playerChosenInOrgy, "NONE");

            mEndingPlayerOrder = new List<NGameConstants.EPlayerColor>();
            mPlayersEndings = new Dictionary<NGameConstants.EPlayerColor, int>();

            List<NGameConstants.EPlayerColor> possibleSecretEnding = null;
            List<NGameConstants.EPlayerColor> possibleNormalEnding = null;
            // In the orgy branch only players other than the orgy player who chose "NONE" are
            // considered for secret or normal endings; players who chose an NPC are handled
            // further down.
            for (int k = 0; k < ActivePlayers.Count; k++)
            {
                //secret check
                if(ActivePlayers[k] != playerChosenInOrgy && mPlayersEndingNpcChosen[ActivePlayers[k]] == "NONE")
                {
                    // A secret ending takes precedence over a normal success for the same player.
                    List<int> arr = CheckSecretEndingForPlayer(ActivePlayers[k], mPlayersEndingNpcChosen[ActivePlayers[k]]);
                    if (arr != null && arr.Count > 0)
                    {
                        if (possibleSecretEnding == null)
                            possibleSecretEnding = new List<NGameConstants.EPlayerColor>();

                        possibleSecretEnding.Add(ActivePlayers[k]);
                    }
                    else
                    {
                        //normal ending check
                        float semiSuccesValue;
                        if (CheckSuccessEndingConditionsPerNpc(ActivePlayers[k], mPlayersEndingNpcChosen[ActivePlayers[k]], out semiSuccesValue))
                        {
                            if (possibleNormalEnding == null)
                                possibleNormalEnding = new List<NGameConstants.EPlayerColor>();

                            possibleNormalEnding.Add(ActivePlayers[k]);
                        }
                    }
                }
            }

            //fail for others
            for (int k = 0; k < ActivePlayers.Count; k++)
            {
                // "NONE" players who are neither secret nor success candidates fail, with the
                // ghost variant when CheckSpecialEnding_GhostProm holds.
                if (ActivePlayers[k] != playerChosenInOrgy && mPlayersEndingNpcChosen[ActivePlayers[k]] == "NONE")
                {
                    if (possibleSecretEnding == null || !possibleSecretEnding.Contains(ActivePlayers[k]))
                        if (possibleNormalEnding == null || !possibleNormalEnding.Contains(ActivePlayers[k]))
                        {
                            mEndingPlayerOrder.Add(ActivePlayers[k]);

                            // Failures are added first so they play before successes.
                            if (CheckSpecialEnding_GhostProm(ActivePlayers[k]))
                            {
                                mPlayersEndings.Add(ActivePlayers[k], EventManager.Instance.GetGhostSpecialEndingFailureEventForNpc("NONE"));
                            }
                            else
                            {
                                mPlayersEndings.Add(ActivePlayers[k], EventManager.Instance.GetEndingFailureEventForNpc("NONE"));
                            }
                        }
                }
            }

            //events for non-secret ones or normal endings
            //normal first
            if (possibleNormalEnding != null)
                for (int k = 0; k < possibleNormalEnding.Count; k++)
                {
                    // A success with the ghost conditions counts as a secret ending as well.
                    mEndingPlayerOrder.Add(possibleNormalEnding[k]);

                    if (CheckSpecialEnding_GhostProm(possibleNormalEnding[k]))
                    {
                        if (mSecretEndingsNpcs == null)
                            mSecretEndingsNpcs = new Dictionary<NGameConstants.EPlayerColor, string>();
                        mSecretEndingsNpcs.Add(possibleNormalEnding[k], "NONE");

                        mPlayersEndings.Add(possibleNormalEnding[k], EventManager.Instance.GetGhostSpecialEndingSuccessEventForNpc("NONE"));
                        mPlayersWithSuccesOrSecretEnding.Add(possibleNormalEnding[k]);
                    }
                    else
                    {
                        mPlayersEndings.Add(possibleNormalEnding[k], EventManager.Instance.GetEndingSuccessEventForNpc("NONE"));
                        mPlayersWithSuccesOrSecretEnding.Add(possibleNormalEnding[k]);
                    }

                }

            //secret endings
            if (possibleSecretEnding != null)
                for (int k = 0; k < possibleSecretEnding.Count; k++)
                {
                    // The event-choice check repeats with "NONE", which is what these players
                    // chose anyway.
                    List<int> arr = CheckSecretEndingForPlayer(possibleSecretEnding[k], "NONE");
                    int chosenSecretEnding = -1;
                    if (arr != null && arr.Count > 0)
                    {
                        //First rule will be chosen, whose decision is way more deterministic because of the few events and choices required
                        chosenSecretEnding = arr[0];
                    }

                    if (chosenSecretEnding != -1)
                    {
                        if (mSecretEndingsNpcs == null)
                            mSecretEndingsNpcs = new Dictionary<NGameConstants.EPlayerColor, string>();
                        mSecretEndingsNpcs.Add(possibleSecretEnding[k], "NONE");

                        mEndingPlayerOrder.Add(possibleSecretEnding[k]);
                        mPlayersEndings.Add(possibleSecretEnding[k],
                            EventManager.Instance.SecretEndingsConditions[chosenSecretEnding].cSecretEndingIndex);
                        mPlayersWithSuccesOrSecretEnding.Add(possibleSecretEnding[k]);
                    }
                    else
                    {
                        GeneralManager.Instance.LogToFileOrConsole("This should be a secret ending! " + possibleSecretEnding[k], aIsError: true);
                        mEndingPlayerOrder.Add(possibleSecretEnding[k]);
                        mPlayersEndings.Add(possibleSecretEnding[k], EventManager.Instance.GetEndingFailureEventForNpc("NONE"));
                        mPlayersWithSuccesOrSecretEnding.Add(possibleSecretEnding[k]);
                    }
                }


            //insert rested failure ones
            for (int k = 0; k < ActivePlayers.Count; k++)
            {
                // In the orgy branch, every player other than the orgy player who chose an NPC
                // gets the orgy failure ending for that NPC, whatever their other results.
                if (ActivePlayers[k] != playerChosenInOrgy && mPlayersEndingNpcChosen[ActivePlayers[k]] != "NONE")
                {
                    mEndingPlayerOrder.Add(ActivePlayers[k]);

                    mPlayersEndings.Add(ActivePlayers[k], EventManager.Instance.GetOrgySpecialEndingFailureEventForNpc(mPlayersEndingNpcChosen[ActivePlayers[k]]));
                }
            }

            //insert orgy ending
            mEndingPlayerOrder.Add(playerChosenInOrgy);
            // The orgy player's ending always plays last, chosen by the NPC they picked.
            mPlayersEndings.Add(playerChosenInOrgy, EventManager.Instance.GetOrgySpecialEndingSuccessEventForNpc(mPlayersEndingNpcChosen[playerChosenInOrgy]));

        }
        else
        {

            // Standard branch, step 1: every player meeting a secret-ending condition becomes a
            // secret candidate.
            List<NGameConstants.EPlayerColor> possibleSecretEnding = new List<NGameConstants.EPlayerColor>();
            for (int i = 0; i < ActivePlayers.Count; i++)
            {
                List<int> tmpSecretVals = CheckSecretEndingForPlayer(ActivePlayers[i], mPlayersEndingNpcChosen[ActivePlayers[i]]);
                //pre-check for equals with other players who did same choice to solve in favor of the least selfish love
                if (tmpSecretVals != null && tmpSecretVals.Count > 0)
                {
                    possibleSecretEnding.Add(ActivePlayers[i]);
                }
            }
            // Step 2: among secret candidates who chose the same NPC, only those with the most
            // love for that NPC stay. Scanning from the end keeps the loop index valid after a
            // removal.
            if (possibleSecretEnding.Count > 1)
            {
                // Example: Blue at 5 and Red at 7 both chose Vera. Red, scanned first, keeps the
                // spot and Blue is removed because 7 > 5. On an exact tie of 5 and 5, the
                // later-listed player gains +1 first and then outranks the earlier one.
                for (int i = possibleSecretEnding.Count - 1; i >= 0; i--)
                {
                    string lovePerPlayer = mPlayersEndingNpcChosen[possibleSecretEnding[i]];

                    List<NGameConstants.EPlayerColor> playersWithSameLove = null;
                    if (lovePerPlayer != "NONE")
                    {
                        for (int j = 0; j < possibleSecretEnding.Count; j++)
                        {
                            if (i != j && lovePerPlayer == mPlayersEndingNpcChosen[possibleSecretEnding[j]])
                            {
                                if (playersWithSameLove == null)
                                    playersWithSameLove = new List<NGameConstants.EPlayerColor>();
                                playersWithSameLove.Add(possibleSecretEnding[j]);
                            }
                        }
                    }

                    //selfishness check for same loves
                    if (playersWithSameLove != null)
                    {
                        // The player is dropped on the first rival with strictly more love.
                        // mostLove otherwise ends as the highest rival total, and matching it
                        // exactly counts as the top position.
                        bool selfish = true;
                        int mostLove = 0;
                        int thisPlayerLove = GetLovePointsFromPlayerToNpc(possibleSecretEnding[i], lovePerPlayer);
                        for (int j = 0; j < playersWithSameLove.Count; j++)
                        {
                            int tmpLovePoints = GetLovePointsFromPlayerToNpc(playersWithSameLove[j], lovePerPlayer);
                            if (tmpLovePoints > thisPlayerLove)
                            {
                                selfish = false;
                                mostLove = tmpLovePoints;
                                break;
                            }
                            if (tmpLovePoints > mostLove)
                                mostLove = tmpLovePoints;
                        }

                        //technically, if it is the last of the system, its important to favor it
                        if (mostLove == thisPlayerLove)
                        {
                            // A player who ties the highest rival is kept and gains +1 love for
                            // the NPC through a LoveChoice success, which also affects players
                            // checked after them.
                            selfish = true;

                            //rewards this choice if not rewarded
                            string[] arrForEventReward = new string[1];
                            arrForEventReward[0] = lovePerPlayer;
                            ApplyLoveModificatorsForPlayer(possibleSecretEnding[i], arrForEventReward, true, NGameConstants.EEventType.LoveChoice);
                        }

                        // Only players who lost the comparison are removed; players with no rival
                        // keep their place untouched.
                        if (!selfish)
                        {
                            possibleSecretEnding.Remove(possibleSecretEnding[i]);
                        }
                    }
                }
            }

            // Step 3: non-secret players are split into full success and semi-success. Only
            // multiplayer modes give semi-success values above zero.
            List<NGameConstants.EPlayerColor> possibleSuccessEnding = new List<NGameConstants.EPlayerColor>();
            List<NGameConstants.EPlayerColor> possibleSemiSuccessEnding = null;
            List<float> possibleSemiSuccessEndingValues = null;
            for (int i = 0; i < ActivePlayers.Count; i++)
            {
                if (!possibleSecretEnding.Contains(ActivePlayers[i]))
                {
                    float semiSuccessValue;
                    bool isSuccessEnding = CheckSuccessEndingConditionsPerNpc(ActivePlayers[i], mPlayersEndingNpcChosen[ActivePlayers[i]], out semiSuccessValue);
                    if (isSuccessEnding)
                    {
                        possibleSuccessEnding.Add(ActivePlayers[i]);
                    }
                    else
                    {
                        // A zero value means the player did not even reach the low thresholds, so
                        // they become a plain failure.
                        if (semiSuccessValue > 0)
                        {
                            if (possibleSemiSuccessEnding == null)
                            {
                                possibleSemiSuccessEnding = new List<NGameConstants.EPlayerColor>();
                                possibleSemiSuccessEndingValues = new List<float>();
                            }
                            possibleSemiSuccessEnding.Add(ActivePlayers[i]);
                            possibleSemiSuccessEndingValues.Add(semiSuccessValue);
                        }
                    }
                }
            }

            //success first rule, most love wins
            if (possibleSuccessEnding.Count > 1)
            {
                // Same rival rule as for secret candidates, applied to success candidates who
                // chose the same NPC.
                for (int i = possibleSuccessEnding.Count-1; i >= 0; i-- )
                {
                    string lovePerPlayer = mPlayersEndingNpcChosen[possibleSuccessEnding[i]];

                    List<NGameConstants.EPlayerColor> playersWithSameLove = null;
                    if (lovePerPlayer != "NONE")
                    {
                        for (int j = 0; j < possibleSuccessEnding.Count; j++)
                        {
                            if (i != j && lovePerPlayer == mPlayersEndingNpcChosen[possibleSuccessEnding[j]])
                            {
                                if (playersWithSameLove == null)
                                    playersWithSameLove = new List<NGameConstants.EPlayerColor>();
                                playersWithSameLove.Add(possibleSuccessEnding[j]);
                            }
                        }
                    }
                    
                    //selfishness check for same loves
                    if (playersWithSameLove != null)
                    {
                        bool selfish = true;
                        int mostLove = 0;
                        int thisPlayerLove = GetLovePointsFromPlayerToNpc(possibleSuccessEnding[i], lovePerPlayer);
                        for (int j = 0; j < playersWithSameLove.Count; j++)
                        {
                            int tmpLovePoints = GetLovePointsFromPlayerToNpc(playersWithSameLove[j], lovePerPlayer);
                            if (tmpLovePoints > thisPlayerLove)
                            {
                                selfish = false;
                                mostLove = tmpLovePoints;
                                break;
                            }
                            if (tmpLovePoints > mostLove)
                                mostLove = tmpLovePoints;
                        }

                        //technically, if it is the last of the system, its important to favor it
                        if (mostLove == thisPlayerLove)
                        {
                            selfish = true;

                            //rewards this choice if not rewarded
                            string[] arrForEventReward = new string[1];
                            arrForEventReward[0] = lovePerPlayer;
                            ApplyLoveModificatorsForPlayer(possibleSuccessEnding[i], arrForEventReward, true, NGameConstants.EEventType.LoveChoice);
                        }

                        if (!selfish)
                        {
                            possibleSuccessEnding.Remove(possibleSuccessEnding[i]);
                        }
                    }
                }
            }

            //if no one else succeeded, the closest semi succeeds
            if (possibleSemiSuccessEnding != null && possibleSuccessEnding.Count == 0 && possibleSecretEnding.Count == 0)
            {
                // Step 4: if nobody reached a success or secret ending, the semi-success player
                // with the highest value is promoted to success. The comparison is strict, so the
                // earliest of equal values wins.
                NGameConstants.EPlayerColor tmpPlayer = possibleSemiSuccessEnding[0];
                float tmpFloat = -1;
                for (int i = 0; i < possibleSemiSuccessEnding.Count; i++)
                {
                    if (possibleSemiSuccessEndingValues[i] > tmpFloat)
                    {
                        tmpFloat = possibleSemiSuccessEndingValues[i];
                        tmpPlayer = possibleSemiSuccessEnding[i];
                    }
                }
                possibleSuccessEnding.Add(tmpPlayer);
            }

            // Step 5 builds the order as failures, then successes, then secret endings.
            mEndingPlayerOrder = new List<NGameConstants.EPlayerColor>();
            mPlayersEndings = new Dictionary<NGameConstants.EPlayerColor, int>();

            //insert fails
            for (int i = 0; i < ActivePlayers.Count; i++)
            {
                // Every player in neither candidate list gets a failure ending for their chosen
                // NPC, with the ghost variant when it applies.
                if (!possibleSecretEnding.Contains(ActivePlayers[i]) && !possibleSuccessEnding.Contains(ActivePlayers[i]))
                {
                    mEndingPlayerOrder.Add(ActivePlayers[i]);

                    if (CheckSpecialEnding_GhostProm(ActivePlayers[i]))
                    {
                        mPlayersEndings.Add(ActivePlayers[i], EventManager.Instance.GetGhostSpecialEndingFailureEventForNpc(mPlayersEndingNpcChosen[ActivePlayers[i]]));
                    }
                    else
                    {
                        mPlayersEndings.Add(ActivePlayers[i], EventManager.Instance.GetEndingFailureEventForNpc(mPlayersEndingNpcChosen[ActivePlayers[i]]));
                    }
                }
            }

            //insert success
            for (int i = 0; i < possibleSuccessEnding.Count; i++)
            {
                // A ghost success also records the lover in mSecretEndingsNpcs, so progress treats
                // it like a secret ending.
                mEndingPlayerOrder.Add(possibleSuccessEnding[i]);

                if (CheckSpecialEnding_GhostProm(possibleSuccessEnding[i]))
                {
                    if (mSecretEndingsNpcs == null)
                        mSecretEndingsNpcs = new Dictionary<NGameConstants.EPlayerColor, string>();
                    mSecretEndingsNpcs.Add(possibleSuccessEnding[i], mPlayersEndingNpcChosen[possibleSuccessEnding[i]]);

                    mPlayersEndings.Add(possibleSuccessEnding[i], EventManager.Instance.GetGhostSpecialEndingSuccessEventForNpc(mPlayersEndingNpcChosen[possibleSuccessEnding[i]]));
                    mPlayersWithSuccesOrSecretEnding.Add(possibleSuccessEnding[i]);
                }
                else
                {
                    mPlayersEndings.Add(possibleSuccessEnding[i], EventManager.Instance.GetEndingSuccessEventForNpc(mPlayersEndingNpcChosen[possibleSuccessEnding[i]]));
                    mPlayersWithSuccesOrSecretEnding.Add(possibleSuccessEnding[i]);
                }
            }

            //insert secret
            for (int i = 0; i < possibleSecretEnding.Count; i++)
            {
                // Step 6: the first matching condition index picks each secret ending.
                List<int> arr = CheckSecretEndingForPlayer(possibleSecretEnding[i], mPlayersEndingNpcChosen[possibleSecretEnding[i]]);
                int chosenSecretEnding = -1;
                if (arr != null && arr.Count > 0)
                {
                    //First rule will be chosen, whose decision is way more deterministic because of the few events and choices required
                    chosenSecretEnding = arr[0];
                }

                if (chosenSecretEnding != -1)
                {
                    if (mSecretEndingsNpcs == null)
                        mSecretEndingsNpcs = new Dictionary<NGameConstants.EPlayerColor, string>();
                    mSecretEndingsNpcs.Add(possibleSecretEnding[i], mPlayersEndingNpcChosen[possibleSecretEnding[i]]);

                    mEndingPlayerOrder.Add(possibleSecretEnding[i]);
                    mPlayersEndings.Add(possibleSecretEnding[i], 
                        EventManager.Instance.SecretEndingsConditions[chosenSecretEnding].cSecretEndingIndex);
                    mPlayersWithSuccesOrSecretEnding.Add(possibleSecretEnding[i]);


                    //check for penalized bigplotlines for this event
                    if (GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName != null && GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName.Count > 0)
                    {
                        for (int j = 0; j < GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName.Count; j++)
                        {
                            int index = -1;
                            // Looks for the non-standard event whose name, minus its first six
                            // characters, equals the penalty's stored name; the first match wins.
                            for (int k = EventManager.Instance.LastStandardEvent + 1; k < EventManager.Instance.Events.Length; k++)
                            {
                                // Substring(6) throws for event names shorter than six characters.
                                if (EventManager.Instance.Events[k].EventName.Substring(6) == GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName[j])
                                {
                                    index = k;
                                    break;
                                }
                            }

                            if (index != -1)
                            {
                                if (WasEventPlayedByPlayer(possibleSecretEnding[i], index))
                                {
                                    // The penalty is recorded only when this secret-ending player
                                    // actually played that event.
                                    GeneralManager.Instance.RegisterProgress_BigPlotlinePenalty(GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName[j], 8);
                                }
                            }
                        }
                    }
                }
                else
                {
                    GeneralManager.Instance.LogToFileOrConsole("This should be a secret ending! " + possibleSecretEnding[i], aIsError: true);
                    mEndingPlayerOrder.Add(possibleSecretEnding[i]);
                    mPlayersEndings.Add(possibleSecretEnding[i], EventManager.Instance.GetEndingFailureEventForNpc(mPlayersEndingNpcChosen[possibleSecretEnding[i]]));
                    mPlayersWithSuccesOrSecretEnding.Add(possibleSecretEnding[i]);
                }
            }

            // A count mismatch is only logged; players missing from the order have no ending
            // entry, and GetEndingForPlayer falls back for them.
            if (mEndingPlayerOrder.Count != ActivePlayers.Count)
                GeneralManager.Instance.LogToFileOrConsole("ERROR calculating player endings", true, false);
        }
    }

    /// <summary>
    /// Returns the chosen NPCs in ActivePlayers order; the [] lookup throws if any player has not
    /// chosen yet.
    /// </summary>
    public List<string> GetNpcsChosenForEnding()
    {
        List<string> retList = new List<string>();
        for (int i = 0; i < ActivePlayers.Count; i++)
        {
            retList.Add(mPlayersEndingNpcChosen[ActivePlayers[i]]);
        }
        return retList;
    }

    /// <summary>
    /// TryGetValue would leave null on a miss, so the miss path returns string.Empty explicitly.
    /// </summary>
    public string GetNpcChosenForEndingForPlayer(NGameConstants.EPlayerColor aPlayer)
    {
        string retStr;
        if (mPlayersEndingNpcChosen.TryGetValue(aPlayer, out retStr))
            return retStr;

        return string.Empty;
    }

    /// <summary>
    /// One-shot test: returns true once after a weekend starts and clears the flag, so later calls
    /// return false.
    /// </summary>
    public bool CheckWeekendInteractivePlayingAndResetIfTrue()
    {
        if (mWeekendInteractivePlaying)
        {
            mWeekendInteractivePlaying = false;
            return true;
        }
        return false;
    }
    

    /// <summary>
    /// Online, the server sends the order and every machine, the server included, applies it
    /// through OnlineSetNewPlayerOrder. Offline the global turn starts directly.
    /// </summary>
    public void StartNewGlobalTurnCallback(List<NGameConstants.EPlayerColor> aPlayerNewOrder)
    {
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            OnlineSendNewPlayerOrder(aPlayerNewOrder);
        }
        else
            StartCoroutine(CoNewGlobalTurnCallback(aPlayerNewOrder));
    }

    /// <summary>
    /// Only the server sends; other machines return here and wait for the network call.
    /// </summary>
    private void OnlineSendNewPlayerOrder(List<NGameConstants.EPlayerColor> aPlayerNewOrder)
    {
        if (!GeneralManager.Instance.IsOnlineServer)
            return;
        
        // The network call always carries four colors, so unused slots are padded with Blue and
        // the real count is sent alongside to let receivers drop the padding.
        List<NGameConstants.EPlayerColor> tempPlayerOrder = new List<NGameConstants.EPlayerColor>();
        tempPlayerOrder.Add(aPlayerNewOrder[0]);
        tempPlayerOrder.Add(NGameConstants.EPlayerColor.Blue);
        tempPlayerOrder.Add(NGameConstants.EPlayerColor.Blue);
        tempPlayerOrder.Add(NGameConstants.EPlayerColor.Blue);
        if (aPlayerNewOrder.Count >= 2)
            tempPlayerOrder[1] = aPlayerNewOrder[1];
        if (aPlayerNewOrder.Count >= 3)
            tempPlayerOrder[2] = aPlayerNewOrder[2];
        if (aPlayerNewOrder.Count >= 4)
            tempPlayerOrder[3] = aPlayerNewOrder[3];
        
        // aPlayerNewOrder must hold at least one entry, since slot 0 is read without a check
        // above.
        GeneralManager.Instance.LocalOnlinePlayer.N_OnlineChangePlayerOrder(Network.player.guid,
            aPlayerNewOrder.Count, tempPlayerOrder[0], tempPlayerOrder[1], tempPlayerOrder[2], tempPlayerOrder[3]);
    }

    /// <summary>
    /// Rebuilds the order from the network arguments and starts the global turn. A player count
    /// that differs from the local one is logged and ignored, and that machine does not start the
    /// turn.
    /// </summary>
    public void OnlineSetNewPlayerOrder(int aPlayerNumber, NGameConstants.EPlayerColor aPlayer1, NGameConstants.EPlayerColor aPlayer2, NGameConstants.EPlayerColor aPlayer3, NGameConstants.EPlayerColor aPlayer4)
    {
        if (aPlayerNumber != ActivePlayers.Count)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Player number mismatch for new player order! Got: " +
                aPlayerNumber + " ; Had: " + ActivePlayers.Count, true, false);
            return;
        }

        // Only the first aPlayerNumber colors are kept, which drops the Blue padding added by the
        // sender.
        List<NGameConstants.EPlayerColor> tempPlayerOrder = new List<NGameConstants.EPlayerColor>();
        tempPlayerOrder.Add(aPlayer1);
        if (aPlayerNumber >= 2)
            tempPlayerOrder.Add(aPlayer2);
        if (aPlayerNumber >= 3)
            tempPlayerOrder.Add(aPlayer3);
        if (aPlayerNumber >= 4)
            tempPlayerOrder.Add(aPlayer4);

        StartCoroutine(CoNewGlobalTurnCallback(tempPlayerOrder));
    }

    /// <summary>
    /// Plays the global turn transition: fades to black, advances and animates the roadmap, sweeps
    /// the turn-time banner, runs NewGlobalTurnLogic halfway through, fades back and starts player
    /// 0's turn. The whole sequence lasts about 5.5 seconds before the player turn is scheduled.
    /// </summary>
    private IEnumerator CoNewGlobalTurnCallback(List<NGameConstants.EPlayerColor> aPlayerNewOrder)
    {
        yield return new WaitForSeconds(1f);

        // Layer 4 of the fader covers the screen fully during the change of turn.
        FaderManager.Instance.FadeToAlpha(1f, NGameConstants.GameConstants.FaderSpeed_NewGlobalTurnTotalFade, 0f, 4);

        // Advancing before CoManageTurnRoadmap starts makes the roadmap animate toward the new
        // slot.
        mTurnRoadmapForIconsIndex++;
        SetCheatSheetTurnRoadmap();
        
        //roadmap animation
        StartCoroutine(CoManageTurnRoadmap());
        

        
        yield return new WaitForSeconds(0.5f);

        // The banner shows mCurrentTurn + 1 because NewGlobalTurnLogic has not incremented the
        // turn yet.
        GlobalTimeTurnSprite.GetComponent<GlobalTurnTimeHelper>().SetTurn(mCurrentTurn + 1);
        // The banner sweeps horizontally across the screen at the reference widget's height.
        GlobalTimeTurnTween.from = new Vector3(-1800, GlobalTurnSpriteReference.transform.localPosition.y, 0);
        GlobalTimeTurnTween.to = new Vector3(1800, GlobalTurnSpriteReference.transform.localPosition.y, 0);
        GlobalTimeTurnTween.enabled = true;
        GlobalTimeTurnTween.ResetAndPlayForward();
        // The size is copied from the reference widget so the banner matches the current layout.
        GlobalTimeTurnSprite.height = GlobalTurnSpriteReference.height;
        GlobalTimeTurnSprite.width = GlobalTurnSpriteReference.width;
        GlobalTimeTurnSprite.enabled = true;
        AudioController.Play("Game_NoticeTurn_in");
        yield return new WaitForSeconds(1f);
        // The turn increment, and with it the shop or cafeteria setup, happens while the screen is
        // covered.
        NewGlobalTurnLogic(aPlayerNewOrder);
        MapNavigation.Instance.ResetGlobalTurn();
        BlurBackground.Instance.ForceImmediateDeactivateBuildTexture();
        AudioController.Play("Game_NewGlobalTurnTime");
        yield return new WaitForSeconds(2f);
        AudioController.Play("Game_NoticeTurn_out");
        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(0.5f);

        GlobalTimeTurnSprite.enabled = false;

        //fade from black
        FaderManager.Instance.FadeToAlpha(0f, 1.5f, 0f, 1);
        // In blur mode the background blur is switched off together with the fade-out.
        if (GeneralManager.Instance.UseBlurMode)
        {
            BlurBackground.Instance.DeactivateBlurTexture();
        }
        // The 0.5-second delay leaves time for the fade before the player banner.
        StartCoroutine(CoNewPlayerTurn(0, 0.5f));
    }

    /// <summary>
    /// Lays out and animates the roadmap: frames spread evenly between the reference widgets, past
    /// slots fully colored, the current slot and its incoming line tweened in, and the arrow moving
    /// from the previous slot to the current one. If there are too few frame objects it logs and
    /// stops with everything hidden.
    /// </summary>
    private IEnumerator CoManageTurnRoadmap()
    {
        //Initialize all hidden
        for (int i = 0; i < mTurnRoadmapFrameSprites.Length; i++)
        {
            mTurnRoadmapFrameSprites[i].gameObject.SetActive(false);
        }

        // Frames are hidden before this check, so a short roadmap shows nothing instead of a
        // partial one.
        if (mTurnRoadmapFrameSprites.Length < mTurnRoadmapForIcons.Count)
        {
            GeneralManager.Instance.LogToFileOrConsole("Not enough roadmap sprites!", aIsError: true);
            yield break;
        }

        // Fades the roadmap in; the reverse at the end fades it out after the animation.
        TurnRoadmapTweenA.ResetAndPlayForward();

        float lRoadmapWidth = TurnRoadmapReferenceEnd.transform.localPosition.x - TurnRoadmapReferenceStart.transform.localPosition.x;
        float lCellWidth = lRoadmapWidth / (float)mTurnRoadmapForIcons.Count;

        int lLineWidth = (int)(lCellWidth * 0.22f);
        int lFrameWidth = (int)(lCellWidth * 0.9f);
        //initialize and paint frames
        for (int i = 0; i < mTurnRoadmapForIcons.Count; i++)
        {
            mTurnRoadmapFrameSprites[i].gameObject.SetActive(true);
            mTurnRoadmapFrameSprites[i].width = lFrameWidth;
            // Slots from the current one onward start at tween value 0; the current slot's tween
            // is then played forward below, while earlier slots sit at their end value 1.
            if (i >= mTurnRoadmapForIconsIndex)//equals so it paints white(like an andtime since it happens later
            {
                mTurnRoadmap_FrameTweenC[i].Sample(0, true);
                mTurnRoadmap_IconTweenC[i].Sample(0, true);
                mTurnRoadmap_TimeTweenC[i].Sample(0, true);
            }
            else
            {
                mTurnRoadmap_FrameTweenC[i].Sample(1, true);
                mTurnRoadmap_IconTweenC[i].Sample(1, true);
                mTurnRoadmap_TimeTweenC[i].Sample(1, true);
            }
        }

        // The first frame's centre sits half a frame in from the start reference. Continuing the
        // example, the step is (1000 - 112) / 7 ≈ 126.86, so the last centre lands half a frame
        // before the end reference. The step divides by Count - 1, which is at least 1 whenever
        // one turn icon precedes Prom.
        float posToUse = TurnRoadmapReferenceStart.transform.localPosition.x + (mTurnRoadmapFrameSprites[0].width * 0.5f);
        // The span shrinks by one frame width so the outer frames' edges touch the references
        // instead of overflowing them.
        float turnStep = (lRoadmapWidth - mTurnRoadmapFrameSprites[0].width) /
            (mTurnRoadmapForIcons.Count - 1);

        //positioning
        for (int i = 0; i < mTurnRoadmapForIcons.Count; i++)
        {
            mTurnRoadmapFrameSprites[i].transform.localPosition = new Vector3(posToUse,
                TurnRoadmapReferenceStart.transform.localPosition.y, 0);
            posToUse += turnStep;
        }
        
            
        //setting individual sprites
        for (int i = 0; i < mTurnRoadmapForIcons.Count; i++)
        {
            switch (mTurnRoadmapForIcons[i])
            {
                case NGameConstants.ETurnRoadmapType.SchoolMorning:
                    mTurnRoadmapSprites[i].sprite2D = Turn_School;
                    mTurnRoadmapTimeSprites[i].sprite2D = Turn_Time_Morning;
                    break;
                case NGameConstants.ETurnRoadmapType.SchoolEvening:
                    mTurnRoadmapSprites[i].sprite2D = Turn_School;
                    mTurnRoadmapTimeSprites[i].sprite2D = Turn_Time_Evening;
                    break;
                case NGameConstants.ETurnRoadmapType.CafeteriaNoon:
                    mTurnRoadmapSprites[i].sprite2D = Turn_Cafeteria;
                    mTurnRoadmapTimeSprites[i].sprite2D = Turn_Time_Noon;
                    break;
                case NGameConstants.ETurnRoadmapType.WeekendNight:
                    mTurnRoadmapSprites[i].sprite2D = Turn_Weekend;
                    mTurnRoadmapTimeSprites[i].sprite2D = Turn_Time_Night;
                    break;
                case NGameConstants.ETurnRoadmapType.Prom:
                    mTurnRoadmapSprites[i].sprite2D = Turn_Prom;
                    mTurnRoadmapTimeSprites[i].sprite2D = null;
                    break;
                default:
                    break;
            }
        }


        //Initialize all on
        for (int i = 0; i < mTurnRoadmapForIcons.Count-1; i++)
        {
            mTurnRoadmapTimeLinesSprites[i].gameObject.SetActive(true);
            mTurnRoadmapTimeLinesSprites[i].width = lLineWidth;
            // Line i joins slots i and i+1; lines from index - 1 onward start at value 0, and line
            // index - 1, the one entering the current slot, is animated below.
            if (i >= mTurnRoadmapForIconsIndex-1)
            {
                mTurnRoadmap_LineTweenC[i].Sample(0, true);
            }
            else
            {
                mTurnRoadmap_LineTweenC[i].Sample(1, true);
            }
        }

        //Animate times lines
        for (int i = 0; i < mTurnRoadmapFrameSprites.Length; i++)
        {
            // Each line goes halfway between two consecutive active frames, at the first frame's
            // height.
            if (mTurnRoadmapFrameSprites[i].gameObject.activeInHierarchy)
                if (i < mTurnRoadmapFrameSprites.Length - 1)
                    if (mTurnRoadmapFrameSprites[i + 1].gameObject.activeInHierarchy)
                    {
                        float tempMiddlePointX = (mTurnRoadmapFrameSprites[i + 1].transform.localPosition.x - mTurnRoadmapFrameSprites[i].transform.localPosition.x) * 0.5f;
                        mTurnRoadmapTimeLinesSprites[i].transform.localPosition = new Vector3(mTurnRoadmapFrameSprites[i].transform.localPosition.x + tempMiddlePointX, mTurnRoadmapFrameSprites[i].transform.localPosition.y, 0);
                    }
            
        }

        for (int i = 0; i < mTurnRoadmapForIcons.Count; i++)
        {
            // The frames' vertical offsets come from the name of the line sprite at the same
            // index. This loop runs once per icon, so the line array needs at least as many
            // entries as there are icons.
            switch (mTurnRoadmapTimeLinesSprites[i].sprite2D.name)
            {
                case "TurnRoadmap_Line1":
                    mTurnRoadmapFrameSprites[i].transform.localPosition -=
                        Vector3.up * mTurnRoadmapTimeLinesSprites[i].height * 1.38f;
                    break;
                case "TurnRoadmap_Line2":
                    mTurnRoadmapFrameSprites[i].transform.localPosition +=
                        Vector3.up * mTurnRoadmapTimeLinesSprites[i].height * 0.35f;
                    break;
                case "TurnRoadmap_Line3":
                    mTurnRoadmapFrameSprites[i].transform.localPosition -=
                        Vector3.up * mTurnRoadmapTimeLinesSprites[i].height * 0.63f;
                    break;
                default:
                    break;
            }
        }

        //arrow init
        TurnRoadmapArrow.gameObject.SetActive(true);
        // The arrow is half a frame wide and starts three quarters of a frame height above the
        // previous slot, or above slot 0 on the first turn.
        TurnRoadmapArrow.width = (int)((float)lFrameWidth * 0.5f);
        TurnRoadmapArrow.transform.localPosition =
            mTurnRoadmapFrameSprites[Mathf.Max(0, mTurnRoadmapForIconsIndex-1)].transform.localPosition + Vector3.up * (float)mTurnRoadmapFrameSprites[Mathf.Max(0, mTurnRoadmapForIconsIndex - 1)].height * 0.75f;
        

        //Wait
        yield return new WaitForSeconds(1f);

        //Animate arrow
        mTurnArrowTweenP.from = TurnRoadmapArrow.transform.localPosition;
        // The arrow's target is the same offset above the current slot, so the tween only moves it
        // sideways and by the frames' height differences.
        mTurnArrowTweenP.to = mTurnRoadmapFrameSprites[mTurnRoadmapForIconsIndex].transform.localPosition + Vector3.up * (float)mTurnRoadmapFrameSprites[mTurnRoadmapForIconsIndex].height * 0.75f;
        mTurnArrowTweenP.ResetAndPlayForward();
        mTurnRoadmap_FrameTweenC[mTurnRoadmapForIconsIndex].ResetAndPlayForward();
        mTurnRoadmap_IconTweenC[mTurnRoadmapForIconsIndex].ResetAndPlayForward();
        mTurnRoadmap_TimeTweenC[mTurnRoadmapForIconsIndex].ResetAndPlayForward();
        // Slot 0 has no incoming line to animate.
        if (mTurnRoadmapForIconsIndex > 0)
        {
            mTurnRoadmap_LineTweenC[mTurnRoadmapForIconsIndex - 1].ResetAndPlayForward();
        }

        yield return new WaitForSeconds(2f);

        // After two seconds of display the whole roadmap fades out.
        TurnRoadmapTweenA.ResetAndPlayReverse();
    }


    /// <summary>
    /// Redraws the static cheat-sheet roadmap for the current slot: slots up to and including the
    /// current one are white and later ones grey, and lines before the current slot are white. It
    /// uses the same spacing math as CoManageTurnRoadmap but puts the row at the top of the screen
    /// and the arrow below the current slot.
    /// </summary>
    private void SetCheatSheetTurnRoadmap()
    {
        //Initialize all hidden
        for (int i = 0; i < mCheatSheetTurnRoadmapFrameSprites.Length; i++)
        {
            mCheatSheetTurnRoadmapFrameSprites[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < mCheatSheetTurnLinesSprites.Length; i++)
        {
            mCheatSheetTurnLinesSprites[i].gameObject.SetActive(false);
        }

        // Too few frame objects are logged and the cheat sheet stays hidden.
        if (mCheatSheetTurnRoadmapFrameSprites.Length < mTurnRoadmapForIcons.Count)
        {
            GeneralManager.Instance.LogToFileOrConsole("Not enough roadmap sprites!", aIsError: true);
            return;
        }

        float lRoadmapWidth = CheatSheetTurnRoadmapReferenceEnd.transform.localPosition.x - CheatSheetTurnRoadmapReferenceStart.transform.localPosition.x;
        float lCellWidth = lRoadmapWidth / (float)mTurnRoadmapForIcons.Count;

        int lLineWidth = (int)(lCellWidth * 0.22f);
        int lFrameWidth = (int)(lCellWidth * 0.9f);
        //initialize and paint frames
        for (int i = 0; i < mTurnRoadmapForIcons.Count; i++)
        {
            mCheatSheetTurnRoadmapFrameSprites[i].gameObject.SetActive(true);
            mCheatSheetTurnRoadmapFrameSprites[i].width = lFrameWidth;
            // Unlike the animated roadmap, the current slot itself is drawn white here, since
            // nothing animates it in.
            if (i > mTurnRoadmapForIconsIndex)
            {
                mCheatSheetTurnRoadmapFrameSprites[i].color = new Color(0.62f, 0.62f, 0.62f, 1);
                mCheatSheetTurnRoadmapSprites[i].color = new Color(0.62f, 0.62f, 0.62f, 1);
                mCheatSheetTurnRoadmapTimeSprites[i].color = new Color(0.62f, 0.62f, 0.62f, 1);
            }
            else
            {
                mCheatSheetTurnRoadmapFrameSprites[i].color = Color.white;
                mCheatSheetTurnRoadmapSprites[i].color = Color.white;
                mCheatSheetTurnRoadmapTimeSprites[i].color = Color.white;
            }
        }

        // Horizontal layout matches CoManageTurnRoadmap, using the cheat-sheet references instead.
        float posToUse = CheatSheetTurnRoadmapReferenceStart.transform.localPosition.x + (mCheatSheetTurnRoadmapFrameSprites[0].width * 0.5f);
        float turnStep = (lRoadmapWidth - mCheatSheetTurnRoadmapFrameSprites[0].width) /
            (mTurnRoadmapForIcons.Count - 1);

        //positioning
        for (int i = 0; i < mTurnRoadmapForIcons.Count; i++)
        {
            // Vertical position is the top edge of the first UIRoot: with activeHeight 1080 and a
            // frame 100 high, y = 540 - 50 - 5 = 485.
            mCheatSheetTurnRoadmapFrameSprites[i].transform.localPosition = new Vector3(posToUse,
                UIRoot.list[0].activeHeight * 0.5f - mCheatSheetTurnRoadmapFrameSprites[i].height * 0.5f - 5, 0);
            posToUse += turnStep;
        }
        
            
        //setting individual sprites
        for (int i = 0; i < mTurnRoadmapForIcons.Count; i++)
        {
            switch (mTurnRoadmapForIcons[i])
            {
                case NGameConstants.ETurnRoadmapType.SchoolMorning:
                    mCheatSheetTurnRoadmapSprites[i].sprite2D = Turn_School;
                    mCheatSheetTurnRoadmapTimeSprites[i].sprite2D = Turn_Time_Morning;
                    break;
                case NGameConstants.ETurnRoadmapType.SchoolEvening:
                    mCheatSheetTurnRoadmapSprites[i].sprite2D = Turn_School;
                    mCheatSheetTurnRoadmapTimeSprites[i].sprite2D = Turn_Time_Evening;
                    break;
                case NGameConstants.ETurnRoadmapType.CafeteriaNoon:
                    mCheatSheetTurnRoadmapSprites[i].sprite2D = Turn_Cafeteria;
                    mCheatSheetTurnRoadmapTimeSprites[i].sprite2D = Turn_Time_Noon;
                    break;
                case NGameConstants.ETurnRoadmapType.WeekendNight:
                    mCheatSheetTurnRoadmapSprites[i].sprite2D = Turn_Weekend;
                    mCheatSheetTurnRoadmapTimeSprites[i].sprite2D = Turn_Time_Night;
                    break;
                case NGameConstants.ETurnRoadmapType.Prom:
                    mCheatSheetTurnRoadmapSprites[i].sprite2D = Turn_Prom;
                    mCheatSheetTurnRoadmapTimeSprites[i].sprite2D = null;
                    break;
                default:
                    break;
            }
        }


        //Initialize all on
        for (int i = 0; i < mTurnRoadmapForIcons.Count-1; i++)
        {
            mCheatSheetTurnLinesSprites[i].gameObject.SetActive(true);
            mCheatSheetTurnLinesSprites[i].width = lLineWidth;
            // Lines are white only up to the one before the current slot; the line leaving the
            // current slot is grey.
            if (i >= mTurnRoadmapForIconsIndex)
            {
                mCheatSheetTurnLinesSprites[i].color = new Color(0.62f, 0.62f, 0.62f, 1);
            }
            else
            {
                mCheatSheetTurnLinesSprites[i].color = Color.white;
            }
        }

        //Animate times lines
        for (int i = 0; i < mCheatSheetTurnRoadmapFrameSprites.Length; i++)
        {
            if (mCheatSheetTurnRoadmapFrameSprites[i].gameObject.activeInHierarchy)
                if (i < mCheatSheetTurnRoadmapFrameSprites.Length - 1)
                    if (mCheatSheetTurnRoadmapFrameSprites[i + 1].gameObject.activeInHierarchy)
                    {
                        float tempMiddlePointX = (mCheatSheetTurnRoadmapFrameSprites[i + 1].transform.localPosition.x - mCheatSheetTurnRoadmapFrameSprites[i].transform.localPosition.x) * 0.5f;
                        mCheatSheetTurnLinesSprites[i].transform.localPosition = new Vector3(mCheatSheetTurnRoadmapFrameSprites[i].transform.localPosition.x + tempMiddlePointX, mCheatSheetTurnRoadmapFrameSprites[i].transform.localPosition.y, 0);
                    }
        }

        for (int i = 0; i < mTurnRoadmapForIcons.Count; i++)
        {
            // Uses the same offset table per line sprite name as the animated roadmap, and also
            // needs as many line entries as icons.
            switch (mCheatSheetTurnLinesSprites[i].sprite2D.name)
            {
                case "TurnRoadmap_Line1":
                    mCheatSheetTurnRoadmapFrameSprites[i].transform.localPosition -=
                        Vector3.up * mCheatSheetTurnLinesSprites[i].height * 1.38f;
                    break;
                case "TurnRoadmap_Line2":
                    mCheatSheetTurnRoadmapFrameSprites[i].transform.localPosition +=
                        Vector3.up * mCheatSheetTurnLinesSprites[i].height * 0.35f;
                    break;
                case "TurnRoadmap_Line3":
                    mCheatSheetTurnRoadmapFrameSprites[i].transform.localPosition -=
                        Vector3.up * mCheatSheetTurnLinesSprites[i].height * 0.63f;
                    break;
                default:
                    break;
            }
        }

        //arrow init
        CheatSheetTurnRoadmapArrow.width = (int)((float)lFrameWidth * 0.5f);
        // The arrow sits 0.72 of a frame height below the current slot; the index must be within
        // the frame array.
        CheatSheetTurnRoadmapArrow.transform.localPosition =
            mCheatSheetTurnRoadmapFrameSprites[mTurnRoadmapForIconsIndex].transform.localPosition - Vector3.up * (float)mCheatSheetTurnRoadmapFrameSprites[mTurnRoadmapForIconsIndex].height * 0.72f;                                              
    }



    /// <summary>
    /// Switches game state to the next global turn: plays new music, clears the turn's locations
    /// and cafeteria seating, increments the turn, and applies the new player order to
    /// ActivePlayers and StatsManager.
    /// </summary>
    private void NewGlobalTurnLogic(List<NGameConstants.EPlayerColor> aPlayerNewOrder)
    {
        GeneralManager.Instance.PlayRandomInGameMusicSong();

        MapNavigation.Instance.ShowPlayerIcons();

        // Locations and seating are cleared before the increment because the increment can seat
        // new cafeteria NPCs at once in offline play.
        mPlayersCurrentLocation.Clear();

        mAllCharactersInCafeteriaTables.Clear();
        mCharactersPerCafeteriaTable.Clear();
        // Icons are destroyed, not only unlisted, so the old turn's stickers leave the scene.
        for (int i = 0; i < mNpcsIconsCafeteria.Count; i++)
            Destroy(mNpcsIconsCafeteria[i]);
        mNpcsIconsCafeteria.Clear();

        //change activePlayers order
        mCurrentTurn++;
        //nevate to give time to regain what was lost
        if (GeneralManager.Instance.IsInOnlineMode && mCurrentTurnType == NGameConstants.ETurnType.Cafeteria)
        {
            // Checked after the increment, so this runs when the new turn is a cafeteria turn: any
            // pending retry is stopped and the cache is cleared so Update waits for the fresh
            // data.
            StopCoroutine("CoAskServerForCafeteriaData");
            lAskingServerForCafeteriaData = false;
            lSavedTable1Event = -1;
            lSavedTable2Event = -1;
            lSavedTable3Event = -1;
            lSavedTable4Event = -1;
            lSavedTable5Event = -1;
            lSavedStringList_SpeakersPerTable = string.Empty;
            lSavedStringList_SpeakersPerTableSeats = string.Empty;
            lSavedShopCafeteriaTableThisTurn = -1;
            lSavedShopCafeteriaSeat = -1;
            lSavedFreeLocationTable1 = string.Empty;
            lSavedFreeLocationTable2 = string.Empty;
            lSavedFreeLocationTable3 = string.Empty;
            lSavedFreeLocationTable4 = string.Empty;
            lSavedFreeLocationTable5 = string.Empty;
        }

        // The copy goes index by index: a longer order list throws and a shorter one leaves the
        // later entries unchanged, so callers pass exactly one color per active player. Assigning
        // elements does not touch mCurrentPlayerIndex, so its setter does not run here.
        for (int i = 0; i < aPlayerNewOrder.Count; i++)
        {
            ActivePlayers[i] = aPlayerNewOrder[i];
        }
        
        // StatsManager takes the new order before the map is reset and the turn number is shown.
        StatsManager.Instance.SetOrderAndReset(ActivePlayers);

        MapNavigation.Instance.ResetNewGlobalTurnStuff();

        StatsManager.Instance.SetTurn(mCurrentTurn);

        
    }
    
    /// <summary>
    /// Records one played event and choice for the current player and checks event-based
    /// achievements: a third cafeteria event with a single minor NPC as speaker grants OUTCAST. On
    /// the prom turn the player's whole history is checked for TRUE_TO_YOURSELF or THE_WORST.
    /// </summary>
    public void SetEventPlayedForCurrentPlayer(int aEventIndex, NGameConstants.EEventChoiceSelected aChoice)
    {
        // All three parallel lists are appended together to keep their indexes aligned.
        mPlayersEventsPlayed_Player.Add(CurrentPlayerColor);
        mPlayersEventsPlayed_Event.Add(aEventIndex);
        mPlayersEventsPlayed_Choice.Add(aChoice);

        //cafeteria npc check
        if(EventManager.Instance.Events[aEventIndex].EventType == NGameConstants.EEventType.Cafeteria)
        {
            // Only cafeteria events with exactly one speaker, who must be a minor NPC, count
            // toward the achievement.
            List<string> tmpNpcs = EventManager.Instance.GetAllSpeakersForEvent(aEventIndex, true);
            if (tmpNpcs.Count == 1)
            {
                bool minorNpc = false;
                for (int i = 0; i < NGameConstants.GameConstants.MinorNpcs.Length; i++)
                {
                    if(NGameConstants.GameConstants.MinorNpcs[i] == tmpNpcs[0])
                    {
                        minorNpc = true;
                        break;
                    }
                }
                if (minorNpc)
                {
                    if (mPlayersCafeteriaNpcCount.ContainsKey(CurrentPlayerColor))
                    {
                        mPlayersCafeteriaNpcCount[CurrentPlayerColor]++;
                    }
                    else
                    {
                        mPlayersCafeteriaNpcCount.Add(CurrentPlayerColor, 1);
                    }

                    // The count only rises, so the achievement is set again on each later
                    // qualifying event.
                    if(mPlayersCafeteriaNpcCount[CurrentPlayerColor] >= 3)
                    {
                        SteamWrapper.Instance.SetAchievement(NGameConstants.EAchievement.OUTCAST);
                    }
                }
            }
        }

        // On the prom turn the loop finds the current player in ActivePlayers and checks only that
        // player's records.
        if (mCurrentTurn == TurnsCount -1)
        {
            for (int i = 0; i < ActivePlayers.Count; i++)
            {
                if (ActivePlayers[i] == CurrentPlayerColor)
                {
                    // fail stays true only if none of the player's choices was a failure option,
                    // and success stays true only if no non-cafeteria event ended on a success
                    // option. The first condition takes precedence when both hold.
                    bool fail = true;
                    bool success = true;
                    for (int j = 0; j < mPlayersEventsPlayed_Event.Count; j++)
                    {
                        if (mPlayersEventsPlayed_Player[j] == ActivePlayers[i])
                        {
							if (
								mPlayersEventsPlayed_Choice[j] == NGameConstants.EEventChoiceSelected.Option1Failure ||
								mPlayersEventsPlayed_Choice[j] == NGameConstants.EEventChoiceSelected.Option2Failure)
							{
								fail = false;
							}

							if (EventManager.Instance.Events[mPlayersEventsPlayed_Event[j]].EventType != NGameConstants.EEventType.Cafeteria)
							{
								if( 
									mPlayersEventsPlayed_Choice[j] == NGameConstants.EEventChoiceSelected.Option1Success ||
	                                mPlayersEventsPlayed_Choice[j] == NGameConstants.EEventChoiceSelected.Option2Success)
	                            {
    	                            success = false;
        	                    }
							}
                        }
                    }
                    // A history with no events at all satisfies both conditions and gets
                    // TRUE_TO_YOURSELF.
                    if (fail)
                    {
                        SteamWrapper.Instance.SetAchievement(NGameConstants.EAchievement.TRUE_TO_YOURSELF); //aka achieved intended failures
                    }
                    else if (success)
                    {
                        SteamWrapper.Instance.SetAchievement(NGameConstants.EAchievement.THE_WORST);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Once set by StopManagingUnsuccesfullShopVisits, visits are no longer counted, reads return
    /// 0, and CalculateRandomShopLocationForThisTurn returns None, which ends random shop placement
    /// for the run.
    /// </summary>
    private bool mUnsuccesfullShopVisitsFulfilled;
    private Dictionary<NGameConstants.EPlayerColor, int> mNumberOfUnsuccesfulShopVisits;
    /// <summary>
    /// Counts visits per player; callers decide what counts as unsuccessful.
    /// </summary>
    public void RegisterUnsuccesfullShopVisitForPlayer(NGameConstants.EPlayerColor aPlayer)
    {
        if (mUnsuccesfullShopVisitsFulfilled)
            return;

        int tmpInt;
        if (mNumberOfUnsuccesfulShopVisits.TryGetValue(aPlayer, out tmpInt))
        {
            mNumberOfUnsuccesfulShopVisits[aPlayer] = tmpInt + 1;
        }
        else
        {
            mNumberOfUnsuccesfulShopVisits.Add(aPlayer, 1);
        }
    }
    
    /// <summary>
    /// Reads as 0 for an unknown player or after the count has been stopped.
    /// </summary>
    public int GetUnsuccesfullShopVisitsForPlayer(NGameConstants.EPlayerColor aPlayer)
    {
        if (mUnsuccesfullShopVisitsFulfilled)
            return 0;

        int tmpInt;
        if (mNumberOfUnsuccesfulShopVisits.TryGetValue(aPlayer, out tmpInt))
        {
            return tmpInt;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Only ResetGame clears this flag again.
    /// </summary>
    public void StopManagingUnsuccesfullShopVisits()
    {
        mUnsuccesfullShopVisitsFulfilled = true;
    }

    public bool IsUnsuccesfullShopVisitsFulfilled()
    {
        return mUnsuccesfullShopVisitsFulfilled;
    }
    
    /// <summary>
    /// Plays one player's ending: it requests the ending, waits until mThisChosenEnding is set,
    /// records secret-ending progress when a lover name came with it, starts the event and resets
    /// the marker for the next player.
    /// </summary>
    private IEnumerator CoManageEndingForPlayer(NGameConstants.EPlayerColor aPlayer)
    {
        ChooseEndingForPlayer(aPlayer);

        // Offline ChooseEndingForPlayer sets the value at once; online this loop waits for
        // OnlineSetChosenEnding.
        while (mThisChosenEnding == -1)
            yield return null;

        if (mProgressSecretEndingLover != string.Empty)
        {
            // The progress key is the event name minus its first six characters, together with the
            // lover name.
            GeneralManager.Instance.RegisterProgress_SecretEnding(EventManager.Instance.Events[mThisChosenEnding].EventName.Substring(6), mProgressSecretEndingLover);
        }
        
        EventManager.Instance.StartEvent(mThisChosenEnding);
        // Reset right after starting the event, so the next player's coroutine does not reuse this
        // value.
        mThisChosenEnding = -1;
        AudioController.Play("Game_AskToPromTension");
    }

	/// <summary>
	/// Online, the request goes through LocalOnlinePlayer and the answer comes back through
	/// OnlineSetChosenEnding; offline the ending is read from the local calculation.
	/// </summary>
	private void ChooseEndingForPlayer(NGameConstants.EPlayerColor aPlayer)
	{
        // Tests LocalOnlinePlayer instead of IsInOnlineMode, the same test
        // StartNewGlobalTurnCallback uses.
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_ChooseEndingForPlayer(Network.player.guid, aPlayer);
        }
        else
        {
            string secretEndingLover = string.Empty;
            mThisChosenEnding = GetEndingForPlayer(aPlayer, out secretEndingLover);
            mProgressSecretEndingLover = secretEndingLover;
        }
	}
    /// <summary>
    /// Network entry point that ends the wait in CoManageEndingForPlayer.
    /// </summary>
    public void OnlineSetChosenEnding(int aEventChosenByServer, string aSecretEndingLover)
    {
        mThisChosenEnding = aEventChosenByServer;
        mProgressSecretEndingLover = aSecretEndingLover;
    }
    /// <summary>
    /// Looks up the event index from CalculateEndingsForPlayers, with the secret lover name or an
    /// empty string. A player without an entry is logged and gets LastStandardEvent + 1.
    /// </summary>
    public int GetEndingForPlayer(NGameConstants.EPlayerColor aPlayer, out string aSecretEndingLover)
    {
        aSecretEndingLover = string.Empty;
        int ret;
        if (mPlayersEndings.TryGetValue(aPlayer, out ret))
        {
            if (mSecretEndingsNpcs != null)
                if (!mSecretEndingsNpcs.TryGetValue(aPlayer, out aSecretEndingLover))
                    aSecretEndingLover = string.Empty;
            
            return ret;
        }
        else
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Ending not found for player " + aPlayer, true, false);
            // Falls back to the same event index used as the cafeteria default.
            return EventManager.Instance.LastStandardEvent + 1;
        }
    }

    /// <summary>
    /// Returns the indexes of every SecretEndingsConditions entry this player meets, or null when
    /// none match, never an empty list. A condition needs four things: every required event played
    /// by the player with an allowed choice, the NPC restriction, enough love for the chosen NPC,
    /// and, optionally, enough successes along the event's continuity chain.
    /// </summary>
    private List<int> CheckSecretEndingForPlayer(NGameConstants.EPlayerColor aPlayer, string aLoveChosen)
    {
        List<int> retVal = new List<int>();//No secret ending

        // Conditions are checked in array order, so callers taking arr[0] get the lowest matching
        // index.
        for (int i = 0; i < EventManager.Instance.SecretEndingsConditions.Length; i++)
        {
            // Starting false means a condition with no required events never matches.
            bool worthy = false;

            //1. Check Events Choices requirementes are met
            for (int j = 0; j < EventManager.Instance.SecretEndingsConditions[i].cEventsRequiredIndex.Length;j++)
            {
                // Each required event resets the flag; any one unmet event ends the check for this
                // condition.
                worthy = false;
                for (int k = 0; k < mPlayersEventsPlayed_Event.Count; k++)
                {
                    if (mPlayersEventsPlayed_Event[k] == EventManager.Instance.SecretEndingsConditions[i].cEventsRequiredIndex[j]
                        && mPlayersEventsPlayed_Player[k] == aPlayer)
                    {
                        for (int l = 0; l < EventManager.Instance.SecretEndingsConditions[i].cChoicesNeeded[j].cChoices.Length; l++)
                        {
                            if (mPlayersEventsPlayed_Choice[k] == EventManager.Instance.SecretEndingsConditions[i].cChoicesNeeded[j].cChoices[l])
                            {
                                worthy = true;//Choice 
                                break;//from whichever choices for  that particular event
                            }
                        }
                    }
                    
                    //Optimization: exit if event was played and didnt match
                    if(worthy)
                        break;
                }

                //Early exit if no event choice requirement is met and finish with this one
                if (!worthy)
                    break;
            }
            // NPC restriction: OneOfMany needs the chosen NPC in the list, NegatedAny needs it to
            // differ from the first entry, NegatedAndNpc also rules out "NONE", and any other
            // value accepts every choice. All comparisons ignore case.
            if(worthy)
            {
                //2. Check Love Choice contraints, so far: NONE, or just the choice
                bool worthy_npc = false;

                // Example: a OneOfMany list of VERA and LIAM accepts a choice of "vera", since
                // both sides are upper-cased.
                if (EventManager.Instance.SecretEndingsConditions[i].cNpcRestriction == NGameConstants.ESecretEndingNpcRestriction.OneOfMany)
                {
                    for (int j = 0; j < EventManager.Instance.SecretEndingsConditions[i].cNpcsChosenForProm.Length; j++)
                    {
                        if (aLoveChosen.ToUpper() == EventManager.Instance.SecretEndingsConditions[i].cNpcsChosenForProm[j].ToUpper())
                        {
                            worthy_npc = true;
                            break;
                        }
                    }
                }
                else if (EventManager.Instance.SecretEndingsConditions[i].cNpcRestriction == NGameConstants.ESecretEndingNpcRestriction.NegatedAny)
                {
                    if (aLoveChosen.ToUpper() != EventManager.Instance.SecretEndingsConditions[i].cNpcsChosenForProm[0].ToUpper())
                    {
                        worthy_npc = true;
                    }
                }
                else if (EventManager.Instance.SecretEndingsConditions[i].cNpcRestriction == NGameConstants.ESecretEndingNpcRestriction.NegatedAndNpc)
                {
                    // A "NONE" choice can never meet NegatedAndNpc.
                    if (aLoveChosen.ToUpper() != EventManager.Instance.SecretEndingsConditions[i].cNpcsChosenForProm[0].ToUpper() &&
                        aLoveChosen.ToUpper() != "NONE"/*this makes it unattainable for players until at least other players start choosing Npcs*/)
                    {
                        worthy_npc = true;
                    }
                }
                else
                {
                    worthy_npc = true;
                }

                if (!worthy_npc)
                    worthy = false;
            }

            //3. Check love to npc over the threshold 
            if (worthy)
            {
                // Love for "NONE" is normally 0, so conditions accepting "NONE" need a love
                // threshold of 0 or less.
                if (GetLovePointsFromPlayerToNpc(aPlayer, aLoveChosen) < EventManager.Instance.SecretEndingsConditions[i].cLovePointsNeededWithNpc)
                {
                    //Not enough points
                    worthy = false;
                }
            }

            //Optional 4: Check continuity instead of regular success for events
			if (worthy && EventManager.Instance.SecretEndingsConditions[i].cContinuitySuccessNeeded > 0)
			{
				// Continuity counting needs exactly one required event; otherwise the condition is
				// logged and rejected.
				if (EventManager.Instance.SecretEndingsConditions[i].cEventsRequiredIndex.Length == 1)
				{
					int successes = 0;
					int eventIndex = EventManager.Instance.SecretEndingsConditions[i].cEventsRequiredIndex[0];
					if (CheckIfPlayerSucceededEvent(aPlayer, eventIndex))
					{
						successes++;
					}

					// Walks backward along the continuity chain: at each step the first event that
					// lists the current one as any of its four continuations becomes current.
					// Example: if E7 continues to E10 and E3 to E7, the required E10, then E7 and
					// E3 are checked, and successes on E10 and E3 satisfy a need of 2.
					bool keepIterating = true;
					while (keepIterating)
					{
						keepIterating = false;
						int prevEventIndex = eventIndex;
						for (int j = 0; j < EventManager.Instance.Events.Length; j++)
						{
							// Only events with initialized continuity data can be predecessors.
							if (EventManager.Instance.Events[j].ContinuityData != null &&
							    EventManager.Instance.Events[j].ContinuityData.Initialized)
							{
								if (EventManager.Instance.Events[j].ContinuityData.Option1Success_ContinuityIndex == eventIndex ||
								    EventManager.Instance.Events[j].ContinuityData.Option1Failure_ContinuityIndex == eventIndex ||
								    EventManager.Instance.Events[j].ContinuityData.Option2Success_ContinuityIndex == eventIndex ||
								    EventManager.Instance.Events[j].ContinuityData.Option2Failure_ContinuityIndex == eventIndex)
								{
									eventIndex = j;
									if (CheckIfPlayerSucceededEvent(aPlayer, eventIndex))
									{
										successes++;
									}
									break;
								}
							}
						}
						// The walk stops when no predecessor was found, which leaves eventIndex
						// unchanged.
						if (prevEventIndex != eventIndex)
							keepIterating = true;
					}
					// This overwrites worthy with the continuity result.
					if (successes >= EventManager.Instance.SecretEndingsConditions[i].cContinuitySuccessNeeded)
					{
						worthy = true;
					}
					else
					{
						worthy = false;
					}
				}
				else
				{
					GeneralManager.Instance.LogToFileOrConsole("ERROR! Secret ending with Continuity Success Needed should have 1 event required! " +
					                                           EventManager.Instance.SecretEndingsConditions[i].cSecretEndingName, true, false);
					worthy = false;
				}
			}

            //Secret total : Add to the list of possible secret endings and continue. Priority is delegated to loader system
            if (worthy)
            {
                retVal.Add(i);
            }
        }

        // Any match returns the full list; otherwise null.
        if (retVal.Count > 0)
            return retVal;

        return null;
    }

    /// <summary>
    /// Decides whether a player's chosen NPC gives a success ending, and in multiplayer modes, when
    /// only the lower thresholds are met, returns false with a semi-success score between 0 and 1.
    /// "NONE" instead needs the six stats to add up to StatsSumPointsNeededForSuccessEndingNone and
    /// never gives a semi score.
    /// </summary>
    private bool CheckSuccessEndingConditionsPerNpc(NGameConstants.EPlayerColor aPlayer, string aNpc, out float aSemiSuccessValue)
    {
        aSemiSuccessValue = 0;
        // Example for "NONE": stats of 5, 6, 4, 7, 3 and 5 sum to 30, a success whenever the
        // threshold is 30 or less.
        if (aNpc == "NONE")
        {
            int lStatsSum = StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Boldness);
            lStatsSum += StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Charm);
            lStatsSum += StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Creativity);
            lStatsSum += StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Fun);
            lStatsSum += StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Money);
            lStatsSum += StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Smarts);

            if (lStatsSum >= Instance.StatsSumPointsNeededForSuccessEndingNone)
            {
                return true;
            }
            return false;
        }

        int lPollyLovePoints = 0;
        int lPollyFun = 0;
        int lPollyBoldness = 0;
        int lPollyLovePointsLow = 0;
        int lPollyFunLow = 0;
        int lPollyBoldnessLow = 0;
        int lVeraLovePoints = 0;
        int lVeraSmarts = 0;
        int lVeraCharm = 0;
        int lVeraMoney = 0;
        int lVeraLovePointsLow = 0;
        int lVeraSmartsLow = 0;
        int lVeraCharmLow = 0;
        int lVeraMoneyLow = 0;
        int lLiamLovePoints = 0;
        int lLiamCreativity = 0;
        int lLiamSmarts = 0;
        int lLiamLovePointsLow = 0;
        int lLiamCreativityLow = 0;
        int lLiamSmartsLow = 0;
        int lDamienLovePoints = 0;
        int lDamienBoldness = 0;
        int lDamienFun = 0;
        int lDamienLovePointsLow = 0;
        int lDamienBoldnessLow = 0;
        int lDamienFunLow = 0;
        int lScottLovePoints = 0;
        int lScottLovePointsLow = 0;
        int lMirandaLovePoints = 0;
        int lMirandaMoney = 0;
        int lMirandaCharm = 0;
        int lMirandaLovePointsLow = 0;
        int lMirandaMoneyLow = 0;
        int lMirandaCharmLow = 0;


        // Full and low thresholds come from the mode constants. Single-player modes set every low
        // threshold to 0, but their branch below never reads the low values.
        switch (GeneralManager.Instance.CurrentGameMode)
        {
            case NGameConstants.EGameMode.MultiRegular:
                lPollyLovePoints = NGameConstants.GameConstants.Success_PollyLovePoints_RegularMulti;
                lPollyFun = NGameConstants.GameConstants.Success_PollyFun_RegularMulti;
                lPollyBoldness = NGameConstants.GameConstants.Success_PollyBoldness_RegularMulti;
                lPollyLovePointsLow = NGameConstants.GameConstants.Success_PollyLovePoints_Low_RegularMulti;
                lPollyFunLow = NGameConstants.GameConstants.Success_PollyFun_Low_RegularMulti;
                lPollyBoldnessLow = NGameConstants.GameConstants.Success_PollyBoldness_Low_RegularMulti;
                lVeraLovePoints = NGameConstants.GameConstants.Success_VeraLovePoints_RegularMulti;
                lVeraSmarts = NGameConstants.GameConstants.Success_VeraSmarts_RegularMulti;
                lVeraCharm = NGameConstants.GameConstants.Success_VeraCharm_RegularMulti;
                lVeraMoney = NGameConstants.GameConstants.Success_VeraMoney_RegularMulti;
                lVeraLovePointsLow = NGameConstants.GameConstants.Success_VeraLovePoints_Low_RegularMulti;
                lVeraSmartsLow = NGameConstants.GameConstants.Success_VeraSmarts_Low_RegularMulti;
                lVeraCharmLow = NGameConstants.GameConstants.Success_VeraCharm_Low_RegularMulti;
                lVeraMoneyLow = NGameConstants.GameConstants.Success_VeraMoney_Low_RegularMulti;
                lLiamLovePoints = NGameConstants.GameConstants.Success_LiamLovePoints_RegularMulti;
                lLiamCreativity = NGameConstants.GameConstants.Success_LiamCreativity_RegularMulti;
                lLiamSmarts = NGameConstants.GameConstants.Success_LiamSmarts_RegularMulti;
                lLiamLovePointsLow = NGameConstants.GameConstants.Success_LiamLovePoints_Low_RegularMulti;
                lLiamCreativityLow = NGameConstants.GameConstants.Success_LiamCreativity_Low_RegularMulti;
                lLiamSmartsLow = NGameConstants.GameConstants.Success_LiamSmarts_Low_RegularMulti;
                lDamienLovePoints = NGameConstants.GameConstants.Success_DamienLovePoints_RegularMulti;
                lDamienBoldness = NGameConstants.GameConstants.Success_DamienBoldness_RegularMulti;
                lDamienFun = NGameConstants.GameConstants.Success_DamienFun_RegularMulti;
                lDamienLovePointsLow = NGameConstants.GameConstants.Success_DamienLovePoints_Low_RegularMulti;
                lDamienBoldnessLow = NGameConstants.GameConstants.Success_DamienBoldness_Low_RegularMulti;
                lDamienFunLow = NGameConstants.GameConstants.Success_DamienFun_Low_RegularMulti;
                lScottLovePoints = NGameConstants.GameConstants.Success_ScottLovePoints_RegularMulti;
                lScottLovePointsLow = NGameConstants.GameConstants.Success_ScottLovePoints_Low_RegularMulti;
                lMirandaLovePoints = NGameConstants.GameConstants.Success_MirandaLovePoints_RegularMulti;
                lMirandaMoney = NGameConstants.GameConstants.Success_MirandaMoney_RegularMulti;
                lMirandaCharm = NGameConstants.GameConstants.Success_MirandaCharm_RegularMulti;
                lMirandaLovePointsLow = NGameConstants.GameConstants.Success_MirandaLovePoints_Low_RegularMulti;
                lMirandaMoneyLow = NGameConstants.GameConstants.Success_MirandaMoney_Low_RegularMulti;
                lMirandaCharmLow = NGameConstants.GameConstants.Success_MirandaCharm_Low_RegularMulti;
                break;
            case NGameConstants.EGameMode.MultiShort:
                lPollyLovePoints = NGameConstants.GameConstants.Success_PollyLovePoints_ShortMulti;
                lPollyFun = NGameConstants.GameConstants.Success_PollyFun_ShortMulti;
                lPollyBoldness = NGameConstants.GameConstants.Success_PollyBoldness_ShortMulti;
                lPollyLovePointsLow = NGameConstants.GameConstants.Success_PollyLovePoints_Low_ShortMulti;
                lPollyFunLow = NGameConstants.GameConstants.Success_PollyFun_Low_ShortMulti;
                lPollyBoldnessLow = NGameConstants.GameConstants.Success_PollyBoldness_Low_ShortMulti;
                lVeraLovePoints = NGameConstants.GameConstants.Success_VeraLovePoints_ShortMulti;
                lVeraSmarts = NGameConstants.GameConstants.Success_VeraSmarts_ShortMulti;
                lVeraCharm = NGameConstants.GameConstants.Success_VeraCharm_ShortMulti;
                lVeraMoney = NGameConstants.GameConstants.Success_VeraMoney_ShortMulti;
                lVeraLovePointsLow = NGameConstants.GameConstants.Success_VeraLovePoints_Low_ShortMulti;
                lVeraSmartsLow = NGameConstants.GameConstants.Success_VeraSmarts_Low_ShortMulti;
                lVeraCharmLow = NGameConstants.GameConstants.Success_VeraCharm_Low_ShortMulti;
                lVeraMoneyLow = NGameConstants.GameConstants.Success_VeraMoney_Low_ShortMulti;
                lLiamLovePoints = NGameConstants.GameConstants.Success_LiamLovePoints_ShortMulti;
                lLiamCreativity = NGameConstants.GameConstants.Success_LiamCreativity_ShortMulti;
                lLiamSmarts = NGameConstants.GameConstants.Success_LiamSmarts_ShortMulti;
                lLiamLovePointsLow = NGameConstants.GameConstants.Success_LiamLovePoints_Low_ShortMulti;
                lLiamCreativityLow = NGameConstants.GameConstants.Success_LiamCreativity_Low_ShortMulti;
                lLiamSmartsLow = NGameConstants.GameConstants.Success_LiamSmarts_Low_ShortMulti;
                lDamienLovePoints = NGameConstants.GameConstants.Success_DamienLovePoints_ShortMulti;
                lDamienBoldness = NGameConstants.GameConstants.Success_DamienBoldness_ShortMulti;
                lDamienFun = NGameConstants.GameConstants.Success_DamienFun_ShortMulti;
                lDamienLovePointsLow = NGameConstants.GameConstants.Success_DamienLovePoints_Low_ShortMulti;
                lDamienBoldnessLow = NGameConstants.GameConstants.Success_DamienBoldness_Low_ShortMulti;
                lDamienFunLow = NGameConstants.GameConstants.Success_DamienFun_Low_ShortMulti;
                lScottLovePoints = NGameConstants.GameConstants.Success_ScottLovePoints_ShortMulti;
                lScottLovePointsLow = NGameConstants.GameConstants.Success_ScottLovePoints_Low_ShortMulti;
                lMirandaLovePoints = NGameConstants.GameConstants.Success_MirandaLovePoints_ShortMulti;
                lMirandaMoney = NGameConstants.GameConstants.Success_MirandaMoney_ShortMulti;
                lMirandaCharm = NGameConstants.GameConstants.Success_MirandaCharm_ShortMulti;
                lMirandaLovePointsLow = NGameConstants.GameConstants.Success_MirandaLovePoints_Low_ShortMulti;
                lMirandaMoneyLow = NGameConstants.GameConstants.Success_MirandaMoney_Low_ShortMulti;
                lMirandaCharmLow = NGameConstants.GameConstants.Success_MirandaCharm_Low_ShortMulti;
                break;
            case NGameConstants.EGameMode.SingleRegular:
                lPollyLovePoints = NGameConstants.GameConstants.Success_PollyLovePoints_RegularSingle;
                lPollyFun = NGameConstants.GameConstants.Success_PollyFun_RegularSingle;
                lPollyBoldness = NGameConstants.GameConstants.Success_PollyBoldness_RegularSingle;
                lPollyLovePointsLow = 0;
                lPollyFunLow = 0;
                lPollyBoldnessLow = 0;
                lVeraLovePoints = NGameConstants.GameConstants.Success_VeraLovePoints_RegularSingle;
                lVeraSmarts = NGameConstants.GameConstants.Success_VeraSmarts_RegularSingle;
                lVeraCharm = NGameConstants.GameConstants.Success_VeraCharm_RegularSingle;
                lVeraMoney = NGameConstants.GameConstants.Success_VeraMoney_RegularSingle;
                lVeraLovePointsLow = 0;
                lVeraSmartsLow = 0;
                lVeraCharmLow = 0;
                lVeraMoneyLow = 0;
                lLiamLovePoints = NGameConstants.GameConstants.Success_LiamLovePoints_RegularSingle;
                lLiamCreativity = NGameConstants.GameConstants.Success_LiamCreativity_RegularSingle;
                lLiamSmarts = NGameConstants.GameConstants.Success_LiamSmarts_RegularSingle;
                lLiamLovePointsLow = 0;
                lLiamCreativityLow = 0;
                lLiamSmartsLow = 0;
                lDamienLovePoints = NGameConstants.GameConstants.Success_DamienLovePoints_RegularSingle;
                lDamienBoldness = NGameConstants.GameConstants.Success_DamienBoldness_RegularSingle;
                lDamienFun = NGameConstants.GameConstants.Success_DamienFun_RegularSingle;
                lDamienLovePointsLow = 0;
                lDamienBoldnessLow = 0;
                lDamienFunLow = 0;
                lScottLovePoints = NGameConstants.GameConstants.Success_ScottLovePoints_RegularSingle;
                lScottLovePointsLow = 0;
                lMirandaLovePoints = NGameConstants.GameConstants.Success_MirandaLovePoints_RegularSingle;
                lMirandaMoney = NGameConstants.GameConstants.Success_MirandaMoney_RegularSingle;
                lMirandaCharm = NGameConstants.GameConstants.Success_MirandaCharm_RegularSingle;
                lMirandaLovePointsLow = 0;
                lMirandaMoneyLow = 0;
                lMirandaCharmLow = 0;
                break;
            case NGameConstants.EGameMode.SingleShort:
                lPollyLovePoints = NGameConstants.GameConstants.Success_PollyLovePoints_ShortSingle;
                lPollyFun = NGameConstants.GameConstants.Success_PollyFun_ShortSingle;
                lPollyBoldness = NGameConstants.GameConstants.Success_PollyBoldness_ShortSingle;
                lPollyLovePointsLow = 0;
                lPollyFunLow = 0;
                lPollyBoldnessLow = 0;
                lVeraLovePoints = NGameConstants.GameConstants.Success_VeraLovePoints_ShortSingle;
                lVeraSmarts = NGameConstants.GameConstants.Success_VeraSmarts_ShortSingle;
                lVeraCharm = NGameConstants.GameConstants.Success_VeraCharm_ShortSingle;
                lVeraMoney = NGameConstants.GameConstants.Success_VeraMoney_ShortSingle;
                lVeraLovePointsLow = 0;
                lVeraSmartsLow = 0;
                lVeraCharmLow = 0;
                lVeraMoneyLow = 0;
                lLiamLovePoints = NGameConstants.GameConstants.Success_LiamLovePoints_ShortSingle;
                lLiamCreativity = NGameConstants.GameConstants.Success_LiamCreativity_ShortSingle;
                lLiamSmarts = NGameConstants.GameConstants.Success_LiamSmarts_ShortSingle;
                lLiamLovePointsLow = 0;
                lLiamCreativityLow = 0;
                lLiamSmartsLow = 0;
                lDamienLovePoints = NGameConstants.GameConstants.Success_DamienLovePoints_ShortSingle;
                lDamienBoldness = NGameConstants.GameConstants.Success_DamienBoldness_ShortSingle;
                lDamienFun = NGameConstants.GameConstants.Success_DamienFun_ShortSingle;
                lDamienLovePointsLow = 0;
                lDamienBoldnessLow = 0;
                lDamienFunLow = 0;
                lScottLovePoints = NGameConstants.GameConstants.Success_ScottLovePoints_ShortSingle;
                lScottLovePointsLow = 0;
                lMirandaLovePoints = NGameConstants.GameConstants.Success_MirandaLovePoints_ShortSingle;
                lMirandaMoney = NGameConstants.GameConstants.Success_MirandaMoney_ShortSingle;
                lMirandaCharm = NGameConstants.GameConstants.Success_MirandaCharm_ShortSingle;
                lMirandaLovePointsLow = 0;
                lMirandaMoneyLow = 0;
                lMirandaCharmLow = 0;
                break;
            default:
                break;
        }

        // Love for the chosen NPC is read once and compared with each NPC's thresholds below.
        int loveCount = GetLovePointsFromPlayerToNpc(aPlayer, aNpc);

        // Single-player modes check only the full thresholds and leave the semi score at 0.
        if (GeneralManager.Instance.CurrentGameMode == NGameConstants.EGameMode.SingleRegular ||
            GeneralManager.Instance.CurrentGameMode == NGameConstants.EGameMode.SingleShort)
        {
            switch (aNpc)
            {
                case "POLLY":
                    if (loveCount >= lPollyLovePoints)
                    {
                        //stat check
                        return (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Fun) >= lPollyFun)
                        && (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Boldness) >= lPollyBoldness);
                    }
                    break;
                case "VERA":
                    if (loveCount >= lVeraLovePoints)
                    {
                        //stat check
                        return (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Smarts) >= lVeraSmarts)
                        && (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Charm) >= lVeraCharm)
                        && (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Money) >= lVeraMoney);
                    }
                    break;
                case "LIAM":
                    if (loveCount >= lLiamLovePoints)
                    {
                        //stat check
                        return (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Creativity) >= lLiamCreativity)
                        && (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Smarts) >= lLiamSmarts);
                    }
                    break;
                case "DAMIEN":
                    if (loveCount >= lDamienLovePoints)
                    {
                        //stat check
                        return (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Boldness) >= lDamienBoldness)
                        && (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Fun) >= lDamienFun);
                    }
                    break;
                // This NPC's success needs love alone, with no stat requirement.
                case "SCOTT":
                    if (loveCount >= lScottLovePoints)
                    {
                        return true;
                    }
                    break;
                case "MIRANDA":
                    if (loveCount >= lMirandaLovePoints)
                    {
                        //stat check
                        return (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Money) >= lMirandaMoney)
                        && (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Charm) >= lMirandaCharm);
                    }
                    break;
                default:
                    GeneralManager.Instance.LogToFileOrConsole("ERROR. NPC to choose ending is unknown! " + aNpc, true, false);

                    return false;
            }
            return false;
        }
        else
        {
            // Multiplayer modes check the full thresholds first, then the low ones, and compute
            // the semi score when only the low ones are met.
            switch (aNpc)
            {
                case "POLLY":
                    if (loveCount >= lPollyLovePoints
                        && (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Fun) >= lPollyFun)
                        && (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Boldness) >= lPollyBoldness))
                    {
                        return true;
                    }
                    else if (loveCount >= lPollyLovePointsLow
                        && (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Fun) >= lPollyFunLow)
                        && (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Boldness) >= lPollyBoldnessLow))
                    {
                        // The semi score averages each value's ratio to its full threshold, capped
                        // at 1. Example: with full thresholds of love 6, Fun 10 and Boldness 8,
                        // values 4, 10 and 6 give (0.667 + 1 + 0.75) / 3 ≈ 0.81.
                        aSemiSuccessValue =
                            ((float)Mathf.Min(loveCount, lPollyLovePoints) / (float)lPollyLovePoints +
                                (float)Mathf.Min(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Fun), lPollyFun) / (float)lPollyFun +
                                (float)Mathf.Min(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Boldness), lPollyBoldness) / (float)lPollyBoldness) / 3.0f;

                        return false;
                    }
                    break;
                case "VERA":
                    if (loveCount >= lVeraLovePoints
                        && (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Smarts) >= lVeraSmarts)
                        && (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Charm) >= lVeraCharm)
                        && (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Money) >= lVeraMoney))
                    {
                        return true;
                    }
                    else if (loveCount >= lVeraLovePointsLow
                        && (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Smarts) >= lVeraSmartsLow)
                        && (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Charm) >= lVeraCharmLow)
                        && (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Money) >= lVeraMoneyLow))
                    {
                        aSemiSuccessValue =
                            ((float)Mathf.Min(loveCount, lVeraLovePoints) / (float)lVeraLovePoints +
                                (float)Mathf.Min(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Smarts), lVeraSmarts) / (float)lVeraSmarts +
                                (float)Mathf.Min(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Charm), lVeraCharm) / (float)lVeraCharm +
                                (float)Mathf.Min(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Money), lVeraMoney) / (float)lVeraMoney) / 4.0f;

                        return false;
                    }
                    break;
                case "LIAM":
                    if (loveCount >= lLiamLovePoints
                        && (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Creativity) >= lLiamCreativity)
                        && (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Smarts) >= lLiamSmarts))
                    {
                        return true;
                    }
                    else if (loveCount >= lLiamLovePointsLow
                        && (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Creativity) >= lLiamCreativityLow)
                        && (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Smarts) >= lLiamSmartsLow))
                    {
                        aSemiSuccessValue =
                            ((float)Mathf.Min(loveCount, lLiamLovePoints) / (float)lLiamLovePoints +
                                (float)Mathf.Min(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Creativity), lLiamCreativity) / (float)lLiamCreativity +
                                (float)Mathf.Min(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Smarts), lLiamSmarts) / (float)lLiamSmarts) / 3.0f;

                        return false;
                    }
                    break;
                case "DAMIEN":
                    if (loveCount >= lDamienLovePoints
                        && (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Boldness) >= lDamienBoldness)
                        && (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Fun) >= lDamienFun))
                    {
                        return true;
                    }
                    else if (loveCount >= lDamienLovePointsLow
                        && (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Boldness) >= lDamienBoldnessLow)
                        && (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Fun) >= lDamienFunLow))
                    {
                        aSemiSuccessValue =
                            ((float)Mathf.Min(loveCount, lDamienLovePoints) / (float)lDamienLovePoints +
                                (float)Mathf.Min(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Boldness), lDamienBoldness) / (float)lDamienBoldness +
                                (float)Mathf.Min(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Fun), lDamienFun) / (float)lDamienFun) / 3.0f;

                        return false;
                    }
                    break;
                case "SCOTT":
                    if (loveCount >= lScottLovePoints)
                    {
                        return true;
                    }
                    else if (loveCount >= lScottLovePointsLow)
                    {
                        // With love as its only requirement, this NPC's semi score is the love
                        // ratio alone.
                        aSemiSuccessValue = (float)Mathf.Min(loveCount, lScottLovePoints) / (float)lScottLovePoints;

                        return false;
                    }
                    break;
                case "MIRANDA":
                    if (loveCount >= lMirandaLovePoints
                        && (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Money) >= lMirandaMoney)
                        && (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Charm) >= lMirandaCharm))
                    {
                        return true;
                    }
                    else if (loveCount >= lMirandaLovePointsLow
                        && (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Money) >= lMirandaMoneyLow)
                        && (StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Charm) >= lMirandaCharmLow))
                    {
                        aSemiSuccessValue =
                            ((float)Mathf.Min(loveCount, lMirandaLovePoints) / (float)lMirandaLovePoints +
                                (float)Mathf.Min(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Money), lMirandaMoney) / (float)lMirandaMoney +
                                (float)Mathf.Min(StatsManager.Instance.GetStatInt(aPlayer, NGameConstants.EStat.Charm), lMirandaCharm) / (float)lMirandaCharm) / 3.0f;

                        return false;
                    }
                    break;
                default:
                    GeneralManager.Instance.LogToFileOrConsole("ERROR. NPC to choose ending is unknown! " + aNpc, true, false);

                    return false;
            }
            return false;
        }
    }


    /// <summary>
    /// True only for a player who holds the BLANKET item and has also played an event whose name
    /// contains BLANKET3 (checked in upper case); owning the item alone is not enough.
    /// </summary>
    public bool CheckSpecialEnding_GhostProm(NGameConstants.EPlayerColor aPlayerColor)
    {
        if (DoesPlayerHaveItem(aPlayerColor, "BLANKET"))
        {
            //ghost prom only can be achieved with BLANKET3 event; the item alone could also come from a shop purchase
            for (int i = 0; i < mPlayersEventsPlayed_Event.Count; i++)
            {
                // Any entry in the player's history with that name passes, whatever choice was
                // made.
                if (EventManager.Instance.Events[mPlayersEventsPlayed_Event[i]].EventName.ToUpper().Contains("BLANKET3"))
                    if (mPlayersEventsPlayed_Player[i] == aPlayerColor)
                    {
                        return true;
                    }
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Finds the first recorded event whose name contains ORGY4 and that ended in a success option,
    /// and reports that event's player. When none is found the out value is Blue and the method
    /// returns false.
    /// </summary>
    public bool CheckSpecialEnding_Orgy(out NGameConstants.EPlayerColor aPlayerColorWithOrgySuccess)
    {
        aPlayerColorWithOrgySuccess = NGameConstants.EPlayerColor.Blue;

        // The search runs in history order, so the earliest success wins if more than one player
        // succeeded.
        for (int i = 0; i < mPlayersEventsPlayed_Event.Count; i++)
        {
            if (EventManager.Instance.Events[mPlayersEventsPlayed_Event[i]].EventName.ToUpper().Contains("ORGY4"))
            {
                if (
                    mPlayersEventsPlayed_Choice[i] == NGameConstants.EEventChoiceSelected.Option1Success ||
                    mPlayersEventsPlayed_Choice[i] == NGameConstants.EEventChoiceSelected.Option2Success)
                {
                    aPlayerColorWithOrgySuccess = mPlayersEventsPlayed_Player[i];
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True if any of the player's records for this event ended on a success option.
    /// </summary>
    private bool CheckIfPlayerSucceededEvent(NGameConstants.EPlayerColor aPlayerColor, int aEventIndex)
    {
        for (int i = 0; i < mPlayersEventsPlayed_Event.Count; i++)
        {
            if (mPlayersEventsPlayed_Event[i] == aEventIndex)
            {
                if (mPlayersEventsPlayed_Player[i] == aPlayerColor)
                {
                    if (
                        mPlayersEventsPlayed_Choice[i] == NGameConstants.EEventChoiceSelected.Option1Success ||
                        mPlayersEventsPlayed_Choice[i] == NGameConstants.EEventChoiceSelected.Option2Success)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Matches the event whatever choice was made; the choice argument passed to the internal
    /// method is ignored when aCheckChoice is false.
    /// </summary>
    public bool WasEventPlayedByAnyPlayer(int aEventIndex)
    {
        // The same internal scan serves both overloads.
        return InternalWasEventPlayedByAnyPlayer(aEventIndex, false, NGameConstants.EEventChoiceSelected.Option1Failure);
    }

    public bool WasEventPlayedByAnyPlayer(int aEventIndex, NGameConstants.EEventChoiceSelected aChoice)
    {
        return InternalWasEventPlayedByAnyPlayer(aEventIndex, true, aChoice);
    }

    /// <summary>
    /// One scan over the history; the first record matching the event, and the choice when asked,
    /// returns true.
    /// </summary>
    private bool InternalWasEventPlayedByAnyPlayer(int aEventIndex, bool aCheckChoice, NGameConstants.EEventChoiceSelected aChoice)
    {
        for (int i = 0; i < mPlayersEventsPlayed_Event.Count; i++)
        {
            if (mPlayersEventsPlayed_Event[i] == aEventIndex)
            {
                if (!aCheckChoice || mPlayersEventsPlayed_Choice[i] == aChoice)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Matches any choice for the given player.
    /// </summary>
    public bool WasEventPlayedByPlayer(NGameConstants.EPlayerColor aPlayer, int aEventIndex)
    {
        for (int i = 0; i < mPlayersEventsPlayed_Event.Count; i++)
        {
            if (mPlayersEventsPlayed_Event[i] == aEventIndex)
            {
                if (mPlayersEventsPlayed_Player[i] == aPlayer)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Counts the NPC's tag across every played event, so one event played twice counts twice and
    /// an NPC tagged twice in one event counts twice. Tags are compared exactly with the
    /// upper-cased name.
    /// </summary>
    public int GetNumberOfOccurrencesForNpcThisRun(string aNpc)
    {
        int retVal = 0;

        aNpc = aNpc.ToUpper();

        //Here we are taking multiple occurrencies of the same npc from the same event in lieu to have less chances of getting another unique new NPC ASAP we take more info.
        for (int i = 0; i < mPlayersEventsPlayed_Event.Count; i++)
        {
            // The event history holds event indexes into EventManager.Events.
            for (int j = 0; j < EventManager.Instance.Events[mPlayersEventsPlayed_Event[i]].CharacterTags.Length; j++)
            {
                if (EventManager.Instance.Events[mPlayersEventsPlayed_Event[i]].CharacterTags[j] == aNpc)
                {
                    retVal++;
                }
            }
        }
        return retVal;
    }

    /// <summary>
    /// Also used by AdvanceTurnEndingChooseNpc, where it relies on the index set for the ending
    /// choice.
    /// </summary>
    public bool IsCurrentPlayerLast()
    {
        return ((mCurrentPlayerIndex + 1) == ActivePlayers.Count);
    }

    /// <summary>
    /// A location is free when no active player chose it this global turn; the map is cleared each
    /// global turn.
    /// </summary>
    public bool IsLocationFree(NGameConstants.ESchoolLocation aLocation)
    {
        for (int i = 0; i < ActivePlayers.Count; i++)
        {
            NGameConstants.ESchoolLocation tmpLoc;
            if (mPlayersCurrentLocation.TryGetValue(ActivePlayers[i], out tmpLoc))
            {
                if(tmpLoc == aLocation)
                    return false;
            }
        }
        return true;
    }

    /// <summary>
    /// A seat string is free when it has no entry or an empty occupant list.
    /// </summary>
    public bool IsCafeteriaLocationFree(string aCafeteriaLocation)
    {
        return !mCharactersPerCafeteriaTable.ContainsKey(aCafeteriaLocation) || !(mCharactersPerCafeteriaTable[aCafeteriaLocation].Count > 0);
    }

    /// <summary>
    /// Checks every seat of the table named in the location. Example: "Table2_3" gives "Table2", so
    /// seats Table2_1 to Table2_4 are searched. The name is upper-cased to match how
    /// SetNpcInCafeteriaTable stores NPCs.
    /// </summary>
    public bool IsNpcInCafeteriaTable(string aNpc, string aCafeteriaLocation)
    {
        // A location with no '_' makes Substring(0, -1) throw.
        string tempLoc = aCafeteriaLocation.Substring(0, aCafeteriaLocation.IndexOf('_'));
        for (int i = 0; i < 4; i++)
        {
            string tempStrLookup = tempLoc + "_" + (i + 1);
            List<string> tempList;
            if (mCharactersPerCafeteriaTable.TryGetValue(tempStrLookup, out tempList))
                if (tempList.Contains(aNpc.ToUpper()))
                {
                    return true;
                }
        }
        return false;
    }

    /// <summary>
    /// Returns a random free seat from 1 to 4 at the given table according to the live occupancy
    /// map, or 0 when all four are taken.
    /// </summary>
    private int GetCafeteriaFreeRandomSeatForTable(int aTableNumber)
    {
        List<int> seatsList = new List<int>();
        seatsList.Add(1);
        seatsList.Add(2);
        seatsList.Add(3);
        seatsList.Add(4);

        //knuth shuffle
        int n = seatsList.Count;
        while (n > 1)
        {
            n--;
            int k = UnityEngine.Random.Range(0, n + 1);
            int value = seatsList[k];
            seatsList[k] = seatsList[n];
            seatsList[n] = value;
        }

        for (int i = 0; i < seatsList.Count; i++)
        {
            string aCafeteriaLocation = "Table" + aTableNumber + "_" + seatsList[i];

            if (IsCafeteriaLocationFree(aCafeteriaLocation))
            {
                return seatsList[i];
            }
        }

        // 0 is not a real seat, so callers get "Table{n}_0" if they use it.
        return 0;
    }

    /// <summary>
    /// Like GetCafeteriaFreeRandomSeatForTable but checks against the given seat list instead of
    /// the live map, so seats can be planned before anyone is seated. A null or empty list returns
    /// the first shuffled seat.
    /// </summary>
    private int GetCafeteriaFreeRandomSeatForTable_Precalc(List<int> aSeatsOccupiedThisTable)
    {
        List<int> seatsList = new List<int>();
        seatsList.Add(1);
        seatsList.Add(2);
        seatsList.Add(3);
        seatsList.Add(4);

        //knuth shuffle
        int n = seatsList.Count;
        while (n > 1)
        {
            n--;
            int k = UnityEngine.Random.Range(0, n + 1);
            int value = seatsList[k];
            seatsList[k] = seatsList[n];
            seatsList[n] = value;
        }

        for (int i = 0; i < seatsList.Count; i++)
        {
            // With nothing occupied, the first shuffled seat is taken at once.
            if (aSeatsOccupiedThisTable == null || aSeatsOccupiedThisTable.Count == 0)
                return seatsList[i];

            bool isFree = true;
            for (int j = 0; j < aSeatsOccupiedThisTable.Count; j++)
            {
                if (seatsList[i] == aSeatsOccupiedThisTable[j])
                {
                    isFree = false;
                }
            }
            if (isFree)
                return seatsList[i];
        }

        // Reached only when the list already covers seats 1 to 4.
        GeneralManager.Instance.LogToFileOrConsole("ERROR! Can't find a free seat for cafeteria precalc", true, false);
        return 0;
    }

    /// <summary>
    /// Seats an NPC at a table seat and creates its map sticker. Names are upper-cased, empty names
    /// are ignored, and a name already seated this turn is logged and skipped before any icon is
    /// made.
    /// </summary>
    private void SetNpcInCafeteriaTable(string aNpc, int aTableNumber, int aTableSeat)
    {
        // Empty names come from parsed tables that had no event.
        if (aNpc == string.Empty)
            return;

        aNpc = aNpc.ToUpper();

        string aCafeteriaLocation = "Table" + aTableNumber + "_" + aTableSeat;

        if (aCafeteriaLocation == string.Empty)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR. Cafeteria table " + aTableNumber + " is full.", true, false);
            return;
        }

        // Because of this check, applying the same cafeteria data twice in one turn creates no
        // duplicate icons.
        if (mAllCharactersInCafeteriaTables.ContainsKey(aNpc))
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR. Npc already present: " + aNpc, true, false);
            return;
        }
        else
        {
            mAllCharactersInCafeteriaTables.Add(aNpc, aCafeteriaLocation);
        }

        
        if (mCharactersPerCafeteriaTable.ContainsKey(aCafeteriaLocation))
        {
            mCharactersPerCafeteriaTable[aCafeteriaLocation].Add(aNpc);
        }
        else
        {
            List<string> tempList2 = new List<string>();
            tempList2.Add(aNpc);
            mCharactersPerCafeteriaTable.Add(aCafeteriaLocation, tempList2);
        }

        // The icon prefab is loaded from Resources on every call.
        GameObject tempIcon = Instantiate(Resources.Load("Prefabs/NpcMapIcon")) as GameObject;
        switch (aNpc)
        {
            case "POLLY":
                tempIcon.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Polly;
                break;
            case "VERA":
                tempIcon.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Vera;
                break;
            case "LIAM":
                tempIcon.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Liam;
                break;
            case "DAMIEN":
                tempIcon.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Damien;
                break;
            case "SCOTT":
                tempIcon.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Scott;
                break;
            case "MIRANDA":
                tempIcon.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Miranda;
                break;
            case "SHOPKEEPER":
                tempIcon.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Shopkeeper;
                break;
            case "COACH":
                tempIcon.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Coach;
                break;
            case "COVEN":
                tempIcon.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Coven;
                break;
            case "HUNTER":
                tempIcon.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Hunter;
                break;
            case "PRINCE":
                tempIcon.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Prince;
                break;
            case "WOLFPACK":
                tempIcon.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_WolfPack;
                break;
            case "BLOBERT":
                tempIcon.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Blobert;
                break;
            case "CALCULESTER":
                tempIcon.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Calculester;
                break;
            case "FAITH":
                tempIcon.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Faith;
                break;
            case "HOPE":
                tempIcon.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Hope;
                break;
            case "JOY":
                tempIcon.GetComponent<UI2DSprite>().sprite2D = EventManager.Instance.SpriteSticker_Coven;
                break;
            // An unknown name is logged, but its icon is still created and placed with the
            // prefab's own sprite.
            default:
                GeneralManager.Instance.LogToFileOrConsole("ERROR Npc not found: " + aNpc, true, false);
                break;
        }

        // Listed so NewGlobalTurnLogic and ResetGame can destroy it, and so Update can tell the
        // cafeteria has been populated.
        mNpcsIconsCafeteria.Add(tempIcon);
        tempIcon.name = "NpcMapIcon_" + aNpc.ToUpper();
        // Parented to the first UIRoot with unit scale, then placed at the world position
        // MapNavigation gives for the seat string.
        tempIcon.transform.parent = UIRoot.list[0].transform;
        tempIcon.transform.localScale = Vector3.one;
        tempIcon.transform.position = MapNavigation.Instance.GetCafeteriaLocationPositionByString(aCafeteriaLocation);
    }

    //Called in advance so coroutine from Cafeteria location can have the necessary info to calculate free locations
    public string[] CalculateCafeteriaFreeLocationsForThisTurn(List<List<int>> aSeatsOccupied, int aShopTable, int aShopSeatOccupied)
    {
        // Returns five seat strings, one per table. The shop table counts only the shop seat as
        // taken, and the others use aSeatsOccupied[table - 1], where null means any seat. Example:
        // table 2 with speakers at seats 1 and 3 yields "Table2_2" or "Table2_4". aSeatsOccupied
        // needs five entries.
        string[] retArr = new string[5];//number of tables
        for (int i = 1; i <= 5; i++)
        {
            List<int> seatsOccupiedThisTable;
            // The shop table has no speakers, so its only occupied seat is the shopkeeper's.
            if (i == aShopTable)
                seatsOccupiedThisTable = new List<int>() { aShopSeatOccupied };
            else
                seatsOccupiedThisTable = aSeatsOccupied[i - 1];

            retArr[i - 1] = "Table" + i + "_" + GetCafeteriaFreeRandomSeatForTable_Precalc(seatsOccupiedThisTable);
        }
        return retArr;
    }


    /// <summary>
    /// Table numbers run from 1 to 5. Before any cafeteria data has been applied the array is null
    /// and an empty string comes back.
    /// </summary>
    public string GetCafeteriaFreeLocationForTableForThisTurn(int aTableNumber)
    {
        if (mCafeteriaFreeLocationsForThisTurn == null)
            return string.Empty;
        return mCafeteriaFreeLocationsForThisTurn[aTableNumber - 1];
    }


    /// <summary>
    /// Overrides the label until the next change of player index rewrites it.
    /// </summary>
    public void ForceSetCurrentPlayerLabelText(string aForcedText)
    {
        mCurrentPlayerLabel.text = aForcedText;
    }
    
    /// <summary>
    /// These lookups use [] on the name and pronoun maps, which hold all four colors after a
    /// successful load.
    /// </summary>
    public string GetCurrentPlayerName()
    {
        return PlayerNames[mCurrentPlayerColor];
    }

    public string GetPlayerNameByColor(NGameConstants.EPlayerColor aPlayerColor)
    {
        return PlayerNames[aPlayerColor];
    }

    public string GetCurrentPlayerPronoun()
    {
        return PlayerPronouns[mCurrentPlayerColor];
    }

    public string GetPlayerPronounByColor(NGameConstants.EPlayerColor aPlayerColor)
    {
        return PlayerPronouns[aPlayerColor];
    }


    /// <summary>
    /// These counters are raised by other code during the run and only zeroed by ResetGame.
    /// </summary>
    public void RegisterThisRunProgress_NewEvent()
    {
        mProgressThisRun_NewEvents++;
    }

    public void RegisterThisRunProgress_NewOutcomes(int aHowMany)
    {
        mProgressThisRun_NewOutcomes += aHowMany;
    }

    public void RegisterThisRunProgress_NewSecretEnding()
    {
        mProgressThisRun_NewSecretEndings++;
    }

    /// <summary>
    /// Read-only access to the per-run counters.
    /// </summary>
    public int GetProgressThisRun_NewEvents()
    {
        return mProgressThisRun_NewEvents;
    }

    public int GetProgressThisRun_NewOutcomes()
    {
        return mProgressThisRun_NewOutcomes;
    }

    public int GetProgressThisRun_NewSecretEndings()
    {
        return mProgressThisRun_NewSecretEndings;
    }


    /// <summary>
    /// Picks the image key for the thanks-for-playing screen from this run's success or secret
    /// endings, as lower-case "color_npc" names such as "blue_vera". Unseen images are preferred,
    /// then any seen one. Within either set, four fixed names take priority in list order, and
    /// otherwise one is drawn at random. The pick is stored in PlayerPrefs and recorded as seen.
    /// </summary>
    public void ChooseThanksForPlayingNextImage()
    {
        // The key is deleted first, so a run with no candidates, or one that throws, leaves no
        // image from an earlier run.
        PlayerPrefs.DeleteKey("ThanksForPlayingImage");
        
        try
        {
            //get possibilities
            List<string> possibleImages = new List<string>();
            // Only players who both succeeded and chose a real NPC contribute; "none" choices are
            // skipped in any case.
            if (mPlayersWithSuccesOrSecretEnding != null)
                for (int i = 0; i < mPlayersWithSuccesOrSecretEnding.Count; i++)
                {
                    string tempNpc = string.Empty;
                    if (mPlayersEndingNpcChosen.TryGetValue(mPlayersWithSuccesOrSecretEnding[i], out tempNpc))
                        if (tempNpc.ToLower() != "none")
                        {
                            string tempName = mPlayersWithSuccesOrSecretEnding[i].ToString().ToLower() + "_" + mPlayersEndingNpcChosen[mPlayersWithSuccesOrSecretEnding[i]].ToLower();
                            possibleImages.Add(tempName);
                        }
                }

            // Candidates already recorded as seen are removed, scanning backward so RemoveAt keeps
            // the indexes valid.
            if (possibleImages.Count > 0)
            {
                List<string> possibleImagesNotSeen = new List<string>(possibleImages);
                for (int i = possibleImagesNotSeen.Count - 1; i >= 0; i--)
                {
                    if (GeneralManager.Instance.Progress_ThanksForPlayingImagesSeen != null)
                    for (int j = 0; j < GeneralManager.Instance.Progress_ThanksForPlayingImagesSeen.Count; j++)
                    {
                        if (GeneralManager.Instance.Progress_ThanksForPlayingImagesSeen[j] == possibleImagesNotSeen[i])
                        {
                            possibleImagesNotSeen.RemoveAt(i);
                            break;
                        }
                    }
                }

                // When every candidate was already seen, the fallback below picks from the full
                // list instead.
                if (possibleImagesNotSeen.Count > 0)
                {
                    //Replacements
                    for (int h = 0; h < possibleImagesNotSeen.Count; h++)
                    {
                        // The first of these four names found in list order is taken before any
                        // random draw.
                        if (possibleImagesNotSeen[h] == "green_liam" ||
                            possibleImagesNotSeen[h] == "blue_vera" ||
                            possibleImagesNotSeen[h] == "red_scott" ||
                            possibleImagesNotSeen[h] == "yellow_polly")
                        {
                            PlayerPrefs.SetString("ThanksForPlayingImage", possibleImagesNotSeen[h]);
                            GeneralManager.Instance.RegisterProgress_ThanksForPlayingImageSeen(possibleImagesNotSeen[h]);
                            return;
                        }
                    }

                    // The int overload of Random.Range excludes its maximum, so every unseen
                    // candidate can be drawn.
                    int rndNptImage = UnityEngine.Random.Range(0, possibleImagesNotSeen.Count);
                    PlayerPrefs.SetString("ThanksForPlayingImage", possibleImagesNotSeen[rndNptImage]);
                    GeneralManager.Instance.RegisterProgress_ThanksForPlayingImageSeen(possibleImagesNotSeen[rndNptImage]);
                    return;
                }
            }

            //If no un-seen thanks for playing images are available (or no pins), fallback on a random already seen
            if (possibleImages.Count > 0)
            {
                //Replacements
                for (int h = 0; h < possibleImages.Count; h++)
                {
                    // The fallback applies the same priority names, now over all candidates.
                    if (possibleImages[h] == "green_liam" ||
                        possibleImages[h] == "blue_vera" ||
                        possibleImages[h] == "red_scott" ||
                        possibleImages[h] == "yellow_polly")
                    {
                        PlayerPrefs.SetString("ThanksForPlayingImage", possibleImages[h]);
                        GeneralManager.Instance.RegisterProgress_ThanksForPlayingImageSeen(possibleImages[h]);
                        return;
                    }
                }

                int rndNptImage = UnityEngine.Random.Range(0, possibleImages.Count);
                PlayerPrefs.SetString("ThanksForPlayingImage", possibleImages[rndNptImage]);
                GeneralManager.Instance.RegisterProgress_ThanksForPlayingImageSeen(possibleImages[rndNptImage]);
                return;
            }
        }
        catch (Exception e)
        {
            // Errors are only logged; the key stays deleted.
            GeneralManager.Instance.LogToFileOrConsole("Error with thanksforplaying image! " + e, aIsError: false);
        }
    }
    


	//  Unity methods
	//  -------------------------------------------------------------------------    
	void Update () 
    {
        // Keeps the four current-player icons as tall as the reference widget every frame, so they
        // follow layout changes.
        CurrentPlayerIcon_Blue.height = CharIconReference.height;
        CurrentPlayerIcon_Green.height = CharIconReference.height;
        CurrentPlayerIcon_Red.height = CharIconReference.height;
        CurrentPlayerIcon_Yellow.height = CharIconReference.height;
        //secondary server fail safeguard
        if (GeneralManager.Instance.IsInOnlineMode && mCurrentTurnType == NGameConstants.ETurnType.Cafeteria)
        {
            // Online safeguard for cafeteria turns: while no NPC icons exist, cached data is
            // applied again at once, and with no cache a single delayed retry is scheduled.
            if (mNpcsIconsCafeteria.Count <= 0)
            {
                // Cached data is applied every frame until icons appear; if seating keeps failing
                // this repeats each frame.
                if (lSavedTable1Event != -1)
                {
                    Instance.OnlineSetCafeteriaEventsAndNpcsForThisTurn(lSavedTable1Event, lSavedTable2Event, lSavedTable3Event, lSavedTable4Event, lSavedTable5Event,
                lSavedStringList_SpeakersPerTable, lSavedStringList_SpeakersPerTableSeats, lSavedShopCafeteriaTableThisTurn, lSavedShopCafeteriaSeat,
                lSavedFreeLocationTable1, lSavedFreeLocationTable2, lSavedFreeLocationTable3, lSavedFreeLocationTable4, lSavedFreeLocationTable5);
                }
                else if (!lAskingServerForCafeteriaData)
                {
                    StartCoroutine("CoAskServerForCafeteriaData");
                }
            }
        }
	}
    
        //cafeteria synch
        private bool mOnlineSetNewTurnStuffFlag = false;
        /// <summary>
        /// Online cafeteria cache: OnlineSetCafeteriaEventsAndNpcsForThisTurn fills it, and
        /// ResetGame and a new cafeteria turn clear it. The table events use -1 for "empty" and the
        /// strings use string.Empty. mOnlineSetNewTurnStuffFlag, declared just above, is set when a
        /// turn's shop or cafeteria data arrives and consumed by CoNewPlayerTurn.
        /// </summary>
        private int lSavedTable1Event;
        private int lSavedTable2Event;
        private int lSavedTable3Event;
        private int lSavedTable4Event;
        private int lSavedTable5Event;
        private int lSavedShopCafeteriaTableThisTurn;
        private int lSavedShopCafeteriaSeat;
        private string lSavedStringList_SpeakersPerTable;
        private string lSavedStringList_SpeakersPerTableSeats;
        private string lSavedFreeLocationTable1;
        private string lSavedFreeLocationTable2;
        private string lSavedFreeLocationTable3;
        private string lSavedFreeLocationTable4;
        private string lSavedFreeLocationTable5;
        /// <summary>
        /// True while CoAskServerForCafeteriaData is running, so Update starts at most one at a
        /// time.
        /// </summary>
        private bool lAskingServerForCafeteriaData = false;
}
