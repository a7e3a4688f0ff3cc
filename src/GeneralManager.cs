/*
 * Keeps one manager object alive across every scene and routes all scene loads through it; online,
 * only the server calls ServerChangeScene, and each peer acknowledges the new scene from
 * OnSceneLoaded. Three counters (scene loaded, general RPC, input lock) count acknowledgements
 * against the number of distinct clients, and while any round is open, focus and turn-order
 * changes are parked and applied when the last acknowledgement lands. Two coroutines started by
 * name act as a five-second warning timer and a fifteen-second forced unlock. Settings live in
 * PlayerPrefs, the progress lists feed CheckUnlockables, and each scene load reapplies cursor,
 * input mode, music and translated labels.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using TortaZaTools;
using System.IO;
using System;
using System.Linq;
using System.Text;

/// <summary>
/// Only the first instance survives (see Awake), and other scripts reach it through Instance, so
/// all state here is global to the running game and outlives scene changes.
/// </summary>
public class GeneralManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake by the surviving instance only; ResetRpcCallbackCounter also reads its own
	/// flags through it.
	/// </summary>
	public static GeneralManager Instance;

    /// <summary>
    /// Seconds the drawn cursor stays on screen after something asks to hide it; CheckCursor counts
    /// this down before switching the cursor off.
    /// </summary>
    private const float CursorCooldownTime = 0.5f;

    [HideInInspector]
    public bool ShowcaseMode = false;

    [HideInInspector]
    public bool DebugMode = false;

    [HideInInspector]
    public bool Debug_EnabledLog;
    [HideInInspector]
    public bool Debug_LogPlayersData;
    [HideInInspector]
    public bool Debug_LogSuccessPerTurn;
    [HideInInspector]
    public bool Debug_EncryptionDisabled;

    [HideInInspector]
    public bool Debug_SucceedEvents;

    [HideInInspector]
    public bool Debug_ForcedEvent;
    [HideInInspector]
    public bool Debug_ForcedEventPermanent;
    [HideInInspector]
    public int Debug_ForcedEventIndex;

    [HideInInspector]
    public bool Debug_AutoSpeedTestEvents;
    [HideInInspector]
    public bool Debug_AutoSpeedFromStart;
    [HideInInspector]
    public bool Debug_LoopGameCycle;
    [HideInInspector]
    public bool Debug_RandomPopQuizAtStart;
    [HideInInspector]
    public bool Debug_PrintEventsChosen;
    private bool Debug_PrintOnlineConsistencyChecks = false;
    private bool Debug_PrintOnlineRpcCallbacks = false;
    /// <summary>
    /// Backing value for the read-only Debug_PrintOnlineRpcRequests below; with no setter, other
    /// classes can check request logging but cannot switch it.
    /// </summary>
    private bool iDebug_PrintOnlineRpcRequests = false;
    [HideInInspector]
    public bool Debug_PrintOnlineRpcRequests
    {
        get
        {
            return iDebug_PrintOnlineRpcRequests;
        }
    }

    [HideInInspector]
    public bool Debug_OnlyShopGame = false;

    /// <summary>
    /// Reads true when either its own stored flag or Debug_AutoSpeedFromStart is on, so clearing it
    /// through the setter has no visible effect while auto speed from start stays enabled.
    /// </summary>
    [HideInInspector]
    public bool Debug_AutoSpeedTestEvents_ChooseChoice
    {
        get
        {
            return iDebug_AutoSpeedTestEvents_ChooseChoice || Debug_AutoSpeedFromStart;
        }
        set
        {
            iDebug_AutoSpeedTestEvents_ChooseChoice = value;
        }
    }
    /// <summary>
    /// Serialized although hidden, so the stored value is kept with the scene or prefab rather than
    /// reset each run.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private bool iDebug_AutoSpeedTestEvents_ChooseChoice = false;

    //------------------------

    public NGameConstants.ELanguage GameLanguage;
    public Font DefaultChineseFont;
    public Font DefaultRussianFont;

    public Texture2D CursorTexture;

    public bool UseBlurMode = true;

    public bool UseStandardEventsAnimations = false;

    public Sprite Online_Sprite_ReadyState;
    public Sprite Online_Sprite_NotReadyState;

    public Sprite[] Online_Emojis_Rad;
    public Sprite[] Online_Emojis_Sexy;
    public Sprite[] Online_Emojis_Lame;
    public Sprite[] Online_Emojis_Insult;

    /// <summary>
    /// Serialized backing field for CurrentGameMode; always assign through the property so the
    /// PlayerPrefs copy stays in step.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private NGameConstants.EGameMode iCurrentGameMode;
    /// <summary>
    /// The setter writes the enum name to PlayerPrefs "GameMode"; Start parses that string back,
    /// and loading the Logo scene deletes the key, so the saved mode only survives while play has
    /// not returned to Logo.
    /// </summary>
    public NGameConstants.EGameMode CurrentGameMode
    {
        get
        {
            return iCurrentGameMode;
        }
        set
        {
            iCurrentGameMode = value;
            PlayerPrefs.SetString("GameMode", value.ToString());
        }
    }

    [HideInInspector]
    [SerializeField]
    private NGameConstants.EInputControlMode iCurrentInputControlMode;
    /// <summary>
    /// Every assignment makes InputManager recompute which input is allowed, so
    /// InputManager.Instance must already exist the first time Start sets this.
    /// </summary>
    public NGameConstants.EInputControlMode CurrentInputControlMode
    {
        get
        {
            return iCurrentInputControlMode;
        }
        set
        {
            iCurrentInputControlMode = value;
            InputManager.Instance.UpdateInputAllowedState();
        }
    }

    /// <summary>
    /// Only an actual change does work: turning online mode on creates the button and UI trigger
    /// registries that RegisterOnlineButton and RegisterOnlineUITrigger need, and turning it off
    /// clears all online state and stops both timing coroutines. Assigning the current value again
    /// changes nothing.
    /// </summary>
    public bool IsInOnlineMode
    {
        get
        {
            return iIsInOnlineMode;
        }
        set
        {
            if (iIsInOnlineMode != value)
            {
                iIsInOnlineMode = value;
                if (!value)
                {
                    FinishOnlineMode_ResetVariables();
                }
                else
                {
                    StartOnlineMode_ResetVariables();
                }
            }
        }
    }
    private bool iIsInOnlineMode = false;

    /// <summary>
    /// Like IsInOnlineMode, only a real change reaches InputManager, so repeated locks or unlocks
    /// cost nothing.
    /// </summary>
    public bool IsInputLocked
    {
        get
        {
            return iIsInputLocked;
        }
        set
        {
            if (iIsInputLocked != value)
            {
                iIsInputLocked = value;
                InputManager.Instance.UpdateInputAllowedState();
            }
        }
    }
    private bool iIsInputLocked;

    /// <summary>
    /// Maps each local player colour to a seat number starting at 1 in registration order; created
    /// or cleared whenever Prologue_Start loads, and null before that.
    /// </summary>
    private Dictionary<NGameConstants.EPlayerColor, int> mPlayersLocalNumbers;

    /// <summary>
    /// Client id that currently holds control online, paired with its index into
    /// mOnlinePlayers_ClientIds; an index of -1 means no client has focus yet.
    /// </summary>
    private string mCurrentOnlineClientOnFocus = string.Empty;
    private int mCurrentClientIdIndex = -1;

    /// <summary>
    /// Cursor state: the global and local flags are two separate show requests that must both be
    /// true, mCursorCooldownFlag is what OnGUI draws by, the temp flag marks a running hide
    /// countdown, and mCursorCooldown is the seconds left in it.
    /// </summary>
    private bool mCursorVisibleFlag = true;
    private bool mCursorVisibleFlag_Local = true;
    private bool mCursorCooldownFlag = true;
    private bool mCursorCooldownCheckTemp = false;
    private float mCursorCooldown = 0f;

    /// <summary>
    /// The ordered list gets one entry per InitOnlinePlayer call and can repeat a client id, and
    /// its order is the turn order; the unique list holds each id once and is the total every
    /// acknowledgement counter is compared against.
    /// </summary>
    private List<string> mOnlinePlayers_ClientIds;
    private List<string> mOnlinePlayers_UniqueClientIds;
    /// <summary>
    /// Colour to client id, filled by AssignPlayerColorToClientId and read when focus is moved by
    /// colour or the turn order is rebuilt.
    /// </summary>
    private Dictionary<NGameConstants.EPlayerColor, string> mOnlinePlayers_PlayerColorAssignedToClientIds;

    private int mNumberOfLobbyPlayers = 0;

    /// <summary>
    /// True from the server's ServerChangeScene call until every distinct client has acknowledged
    /// the load; while it is set, a second load request is parked in the two pending error fields
    /// instead of running.
    /// </summary>
    private bool mOnlineWaitingForLoadedScene;
    private string mOnlinePendingErrorSceneToLoad = string.Empty;
    private bool mOnlinePendingErrorScene;
    /// <summary>
    /// Name of the scene the server expects next; OnSceneLoaded compares it with the scene that
    /// actually loaded and then clears it.
    /// </summary>
    private string mOnlineLoadedSceneFlag = string.Empty;

    [HideInInspector]
    public OnlinePlayer LocalOnlinePlayer           = null;
    [HideInInspector]
    public bool IsOnlineServer                      = false;

    /// <summary>
    /// Acknowledgement counters: each rises by one per client reply and drops back to 0 when it
    /// reaches the distinct client count, so a non-zero value means a round is still open. The two
    /// ready flags record whether the last round of each kind completed.
    /// </summary>
    private int mRpcLoadedSceneCallback             = 0;
    private int mRpcCallback                        = 0;
    private bool mAllClientsReady                   = false;
    private int mRpcInputLockCallback               = 0;
    private bool mInputLockAllClientsReady          = false;
    private int mOnlineLocalPlayersCount            = 0;
    
    /// <summary>
    /// Buttons that other peers can press by name; clicks and state changes that arrive before a
    /// button registers wait in the pending lists, whose three state lists must stay index-aligned.
    /// </summary>
    private Dictionary<string, UIButton> mOnlineButtonsDictionary;
    private bool mAreOnlineButtonsPendingClick      = false;
    private List<string> mOnlineButtonsPendingClick_Names;
    private bool mAreOnlineButtonsPendingState      = false;
    private List<string> mOnlineButtonsPendingState_Names;
    private List<int> mOnlineButtonsPendingState_States;
    private List<bool> mOnlineButtonsPendingState_IsImmediate;

    /// <summary>
    /// Same scheme for hover events on UI triggers; the name and hover lists are index-aligned.
    /// </summary>
    private Dictionary<string, UIEventTrigger> mOnlineUITriggersDictionary;
    private bool mAreOnlineUITriggersPending                          = false;
    private List<string> mOnlineUITriggersPending_Names;
    private List<bool> mOnlineUITriggersPending_IsHoverOver;

    /// <summary>
    /// Index into mOnlinePlayers_ClientIds to give focus once the open RPC rounds finish; -1 means
    /// no change is waiting.
    /// </summary>
    private int mOnlinePendingChangePlayerWithFocusIndex               = -1;
    /// <summary>
    /// Lobby id taken from the command line; when non-empty, startup goes straight to OnlineLobby
    /// and joins it.
    /// </summary>
    private string mBypassToLobbyId                                    = string.Empty;

    private bool mOnlineFatalErrorFlag                                 = false;
    private bool mOnlineFinishingGame                                  = false;

    /// <summary>
    /// One-slot callback: when a general RPC round completes it runs instead of the normal control
    /// restore and is then cleared; queuing again before that overwrites it.
    /// </summary>
    private System.Action mQueuedCallback                              = null;

    /// <summary>
    /// New turn order waiting for the open rounds to finish; CheckOnlinePendingChangeFocus copies
    /// it into mOnlinePlayers_ClientIds before applying the pending focus index.
    /// </summary>
    private List<string> mOnlinePendingChangePlayerOrder               = null;

    private bool mIsScheduledControlRestore                            = false;

    /// <summary>
    /// Found again on every online scene load from the ready-state panel; the three arrays share
    /// indexes, one entry per emoji slot.
    /// </summary>
    private UIWidget OnlineEmojiReference;
    private UI2DSprite[] OnlineEmojiSprites;
    private TweenScale[] OnlineEmojiTweensScale;
    private TweenAlpha[] OnlineEmojiTweensAlpha;

    /// <summary>
    /// Shared seed that GetPrearrangedRandom uses online so every peer draws the same value.
    /// </summary>
    [HideInInspector]
    public int OnlineRandomSeedSynced;

    /// <summary>
    /// Set when the communication error sprite is shown; the reset and receive paths check it
    /// before hiding the sprite.
    /// </summary>
    private bool mShowingErrorSpriteFlag                               = false;

    //----------------------------------------

    [System.NonSerialized]
    public List<string> Progress_EventsSeenAllTime_EventName = null;
    [System.NonSerialized]
    public List<bool[]> Progress_EventsSeenAllTime_Choices = null;

    [System.NonSerialized]
    public List<string> Progress_SuccessEndingsSeenAllTime_Npc = null;
    [System.NonSerialized]
    public List<int> Progress_SuccessEndingsSeenAllTime_Count = null;
    [System.NonSerialized]
    public List<string> Progress_FailureEndingsSeenAllTime_Npc;
    [System.NonSerialized]
    public List<int> Progress_FailureEndingsSeenAllTime_Count;
    [System.NonSerialized]
    public List<string> Progress_SecretEndingsSeenAllTime_EventName = null;
    [System.NonSerialized]
    public List<string> Progress_SecretEndingsSeenAllTime_Npc = null;
    [System.NonSerialized]
    public List<int> Progress_SecretEndingsSeenAllTime_Count = null;

    [System.NonSerialized]
    public List<int> Progress_ChallengesSeenAllTime = null;

    [System.NonSerialized]
    public List<string> Progress_ItemsBought_ItemName = null;

    [System.NonSerialized]
    public List<string> Progress_EventsSeenWithCoven_EventName = null;

    [System.NonSerialized]
    public List<string> Progress_UnlockablesUnlocked = null;

    /// <summary>
    /// Event name and remaining penalty pairs; RegisterProgress_ReduceBigPlotlinePenalty removes a
    /// pair once its penalty reaches 0.
    /// </summary>
    [System.NonSerialized]
    public List<string> Progress_BigPlotlinePenalties_EventName = null;
    [System.NonSerialized]
    public List<int> Progress_BigPlotlinePenalties_Penalty = null;

    [System.NonSerialized]
    public List<string> Progress_ThanksForPlayingImagesSeen = null;

    // -----------------------------

    [Serializable]
    public class CUnlockableConditions
    {
        public string cUnlockableNameId;
        public NGameConstants.EUnlockableType cUnlockableType;
        public string cUnlockableData;
        [SerializeField]
        public CUnlockableRequirement[] cUnlockableRequirements;
        public Sprite cSprite;
        public string cDescription;

        public CUnlockableConditions(string aUnlockableNameId, NGameConstants.EUnlockableType aUnlockableType, string aUnlockableData, CUnlockableRequirement[] aUnlockableRequirements, Sprite aSprite, string aDescription)
        {
            cUnlockableNameId = aUnlockableNameId;
            cUnlockableType = aUnlockableType;
            cUnlockableData = aUnlockableData;
            cUnlockableRequirements = aUnlockableRequirements;
            cSprite = aSprite;
            cDescription = aDescription;
        }
    }
    [Serializable]
    public class CUnlockableRequirement
    {
        public NGameConstants.EUnlockableRequirementType cUnlockableRequirementType;
        public string cUnlockableRequirementData;
        public int cUnlockableRequirementNumericalData;

        public CUnlockableRequirement(NGameConstants.EUnlockableRequirementType aUnlockableRequirementType, string aUnlockableRequirementData, int aUnlockableRequirementNumericalData)
        {
            cUnlockableRequirementType = aUnlockableRequirementType;
            cUnlockableRequirementData = aUnlockableRequirementData;
            cUnlockableRequirementNumericalData = aUnlockableRequirementNumericalData;
        }
    }
    [SerializeField]
    public CUnlockableConditions[] UnlockablesConditions;
    /// <summary>
    /// Rebuilt by every CheckUnlockables call; item names are stored lower-cased, event names as
    /// written in the data.
    /// </summary>
    [HideInInspector]
    public List<string> LockedItems = null;
    [HideInInspector]
    public List<string> LockedEvents = null;
    /// <summary>
    /// Denominator for the EventsSeen percentage in CheckUnlockableRequirements; it needs a
    /// positive value before unlockables are checked.
    /// </summary>
    [HideInInspector]
    public int EventsTotalCountForUnlockables = 0;

    [SerializeField]
    [HideInInspector]
    private List<CUnlockableConditions> mUnlockedThisRun;

    // -----------------------------

    private void Awake()
	{
		// The lookup includes this object, so a count above one means a manager already persists
		// from an earlier scene and this copy must go.
		var duplicates = GameObject.FindObjectsOfType<GeneralManager>();

		if (duplicates.Length > 1)
		{
			// DestroyImmediate plus return keeps the duplicate from overwriting Instance or
			// registering anything before it disappears.
			DestroyImmediate(this.gameObject);
            return;
		}

		Instance = this;

		DontDestroyOnLoad(this.gameObject);



        // Check if we have to go straight to lobby on startup (this way session data will be kept):
        string[] lCommandLineArgs = System.Environment.GetCommandLineArgs();
        bool lLaunchedByArgument = false;
        for (int i = 0; i < lCommandLineArgs.Length; i++)
        {
            if (lCommandLineArgs[i].Contains("-lobby"))
            {
                lLaunchedByArgument = true;
                mBypassToLobbyId = lCommandLineArgs[i].Replace("-lobby_", string.Empty);
            }
        }
        if (!lLaunchedByArgument)
        {
            mBypassToLobbyId = string.Empty;
        }
        
        // Check if is the first time lauching the game, to select highest resolution:
        if (!PlayerPrefs.HasKey("FirstLauch"))
        {
            int lWidth, lHeight;
            GetHighestResolution16_9(out lWidth, out lHeight);
            Screen.SetResolution(lWidth, lHeight, true);
        }
    }

	private void Start()
	{
		// Restores the mode saved by the CurrentGameMode setter; a string that no longer parses to
		// an enum value is logged and replaced with MultiRegular, which is saved back through the
		// setter.
		string lGameModeString = PlayerPrefs.GetString("GameMode", string.Empty);
        if (lGameModeString != string.Empty)
        {
            try
            {
                CurrentGameMode = (NGameConstants.EGameMode)System.Enum.Parse(typeof(NGameConstants.EGameMode), lGameModeString, true);
            }
            catch
            {
                LogToFileOrConsole("ERROR! Unknown game mode! " + lGameModeString, true);
                CurrentGameMode = NGameConstants.EGameMode.MultiRegular;
            }
        }

        // Control mode always starts as Share, whatever it was when the game last closed.
        CurrentInputControlMode = NGameConstants.EInputControlMode.Share;

        FaderManager.Instance.UpdateFader();
        // Progress is loaded before the first OnSceneLoaded call so that CheckUnlockables there
        // sees the stored lists.
        SaveDataManager.LoadProgress(false);
        LoadSettings();

        // From now on every active scene change reaches OnSceneLoaded; the scene already open at
        // this point is handed over by the direct call below.
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged += OnSceneLoaded;


        
        // With a lobby id from the command line, the first scene is skipped and the loading screen
        // leads to OnlineLobby, where OnSceneLoaded performs the join.
        if (mBypassToLobbyId != string.Empty)
        {
            LoadSceneWithLoading("OnlineLobby");
        }
        else
        {
            OnSceneLoaded(UnityEngine.SceneManagement.SceneManager.GetActiveScene(), UnityEngine.SceneManagement.SceneManager.GetActiveScene());
        }
    }
    
    /// <summary>
    /// The target is stored under "SceneToLoad" for the loading scene to read, then LoadingScene is
    /// opened. Online, only the server, or a peer flagged as finishing the game, does this; other
    /// clients ignore the call because the server's scene change moves them.
    /// </summary>
    public void LoadSceneWithLoading(string aSceneToLoad)
    {
        bool lLoad = false;
        if (!IsInOnlineMode)
        {
            lLoad = true;
        }
        else
        {
            if (IsOnlineServer || mOnlineFinishingGame)
            {
                lLoad = true;
            }
        }

        if (lLoad)
        {
            PlayerPrefs.SetString("SceneToLoad", aSceneToLoad);
            LoadSceneDirectly("LoadingScene");
        }
    }

    /// <summary>
    /// Offline the scene loads at once. Online only the server acts: it waits for open RPC rounds,
    /// checks the connection, resets all three counters and asks the network manager to switch
    /// scenes for everyone; on clients the call does nothing.
    /// </summary>
    public void LoadSceneDirectly(string aSceneToLoad)
    {
        if (!IsInOnlineMode)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(aSceneToLoad);
        }
        else if (IsOnlineServer)
        {
            // A general round or an input lock round is still open, so a coroutine waits for it
            // and calls this method again, which repeats every check below.
            if (mRpcCallback > 0)
            {
                StartCoroutine(CoWaitRpcCallbackToLoadScene(aSceneToLoad));
                return;
            }
            else if (mRpcInputLockCallback > 0)
            {
                StartCoroutine(CoWaitRpcInputLockCallbackToLoadScene(aSceneToLoad));
                return;
            }

            // With a local player, a failed connection check stops the load; without one, all
            // input is disabled for the switch.
            if (LocalOnlinePlayer != null)
            {
                // Check if we have a connection error before:
                if (!LocalOnlinePlayer.CheckOnline())
                {
                    return;
                }
            }
            else
            {
                InputManager.Instance.IsFullyDisabled = true;
            }
            
            // Passing true keeps these two resets from starting the five-second warning timer,
            // while the loaded-scene reset starts its own timer for the acknowledgements of the
            // coming load.
            ResetRpcCallbackCounter(string.Empty, true);
            ResetRpcLoadedSceneCallbackCounter();
            ResetRpcInputLockCallbackCounter(true);



            // A load is still waiting for acknowledgements, so this request is parked and
            // CheckOnlinePendingErrorSceneToLoad retries it later. If the request was for
            // LoadingScene, the real destination is taken from "SceneToLoad" and the key removed,
            // so the retry loads the destination directly.
            if (mOnlineWaitingForLoadedScene)
            {
                LogToFileOrConsole("WARNING! Trying to load a scene before the previous one finished loading online!!", false, true);
                mOnlinePendingErrorScene = true;
                if (aSceneToLoad != "LoadingScene")
                {
                    mOnlinePendingErrorSceneToLoad = aSceneToLoad;
                }
                else
                {
                    mOnlinePendingErrorSceneToLoad = PlayerPrefs.GetString("SceneToLoad");
                    PlayerPrefs.DeleteKey("SceneToLoad");
                }
                return;
            }

            // The online loading scene is not tracked as an expected scene, so its load neither
            // sets the waiting flag nor gets checked by name in OnSceneLoaded.
            if (aSceneToLoad != "LoadingScene_Online")
            {
                mOnlineWaitingForLoadedScene = true;
                mOnlineLoadedSceneFlag = aSceneToLoad;
            }
            UnityEngine.Networking.NetworkManager.singleton.ServerChangeScene(aSceneToLoad);
        }
    }

    /// <summary>
    /// The round completes when mAllClientsReady turns true; one more frame passes before the
    /// retry, which re-runs all of LoadSceneDirectly's checks.
    /// </summary>
    private IEnumerator CoWaitRpcCallbackToLoadScene(string aSceneToLoad)
    {
        while (!mAllClientsReady)
        {
            yield return null;
        }
        yield return null;
        LoadSceneDirectly(aSceneToLoad);
    }
    /// <summary>
    /// Waits for the input lock counter to return to 0, then one frame, then retries the whole
    /// load.
    /// </summary>
    private IEnumerator CoWaitRpcInputLockCallbackToLoadScene(string aSceneToLoad)
    {
        while (mRpcInputLockCallback > 0)
        {
            yield return null;
        }
        yield return null;
        LoadSceneDirectly(aSceneToLoad);
    }

	/// <summary>
	/// aScene2 is the newly active scene. Order matters: online cleanup and acknowledgement come
	/// first, then the expected-scene check, scene-specific resets, label translation, unlock
	/// checks, fader and camera updates, cursor, input mode and music.
	/// </summary>
	private void OnSceneLoaded(UnityEngine.SceneManagement.Scene aScene1, UnityEngine.SceneManagement.Scene aScene2)
	{
        // A fatal online error takes effect once Logo loads: networking objects are destroyed and
        // online mode ends, and because setting IsInOnlineMode to false runs the full online
        // reset, the online block below is skipped for this load.
        if (mOnlineFatalErrorFlag && aScene2.name == "Logo")
        {
            mOnlineFatalErrorFlag = false;
            DestroyOnlineStuff();
            ResetOnlinePlayers();
            IsInOnlineMode = false;
        }

        //------- RESTORE ONLINE SCENE -----------------
        if (IsInOnlineMode)
        {
            // Each peer reports the scene name to the server through its own player object; no
            // player object is expected in the online loading scene or the lobby, so only other
            // scenes log the missing reference.
            if (LocalOnlinePlayer != null)
            {
                LocalOnlinePlayer.CallCmdRpcLoadedSceneCallback(aScene2.name);
            }
            else if (aScene2.name != "LoadingScene_Online" && aScene2.name != "OnlineLobby")
            {
                LogToFileOrConsole("ERROR! LocalOnlinePlayer not set!!", true);
            }

            //------
            GameObject lOnlineReadyStatePanel = GameObject.Find("Online_ReadyState_Panel");
            if (lOnlineReadyStatePanel != null)
            {
                Transform lEmojiReference = lOnlineReadyStatePanel.transform.Find("OnlineEmojiReference");
                if (lEmojiReference != null)
                {
                    OnlineEmojiReference = lEmojiReference.GetComponent<UIWidget>();

                    Transform lEmojiSpritesHolder = lOnlineReadyStatePanel.transform.Find("OnlineEmojisSprites");
                    OnlineEmojiSprites = new UI2DSprite[lEmojiSpritesHolder.childCount];
                    OnlineEmojiTweensScale = new TweenScale[lEmojiSpritesHolder.childCount];
                    OnlineEmojiTweensAlpha = new TweenAlpha[lEmojiSpritesHolder.childCount];
                    for (int i = 0; i < lEmojiSpritesHolder.childCount; i++)
                    {
                        OnlineEmojiSprites[i] = lEmojiSpritesHolder.GetChild(i).GetComponent<UI2DSprite>();
                        OnlineEmojiTweensScale[i] = OnlineEmojiSprites[i].GetComponent<TweenScale>();
                        OnlineEmojiTweensAlpha[i] = OnlineEmojiSprites[i].GetComponent<TweenAlpha>();
                    }
                }
            }
        }
        // The expected scene name is cleared whether or not it matched, so a mismatch is logged
        // once and never blocks later loads.
        if (mOnlineLoadedSceneFlag != string.Empty)
        {
            if (mOnlineLoadedSceneFlag != aScene2.name)
            {
                LogToFileOrConsole("ERROR! Expected online scene: " + mOnlineLoadedSceneFlag + "; loaded instead: " + aScene2.name, false, true);
            }
            mOnlineLoadedSceneFlag = string.Empty;
        }
        //------- RESTORE ONLINE SCENE -----------------

        if (aScene2.name == "Logo")
        {
            if (PlayerPrefs.GetInt("N_GameEnding", 0) != 0)
            {
                Instance.LoadSceneWithLoading("Credits");
                return;
            }
            PlayerPrefs.DeleteKey("GameMode");
            PlayerPrefs.DeleteKey("Players");
            PlayerPrefs.DeleteKey("OnlinePopup");
            CurrentInputControlMode = NGameConstants.EInputControlMode.Share;
        }
        else if (aScene2.name == "Prologue_Start")
        {
            if (mPlayersLocalNumbers == null)
            {
                mPlayersLocalNumbers = new Dictionary<NGameConstants.EPlayerColor, int>();
            }
            else
            {
                mPlayersLocalNumbers.Clear();
            }
        }
        // Returning to Logo clears the lobby state kept by SteamWrapper; reaching OnlineLobby with
        // a bypass id joins that lobby now or, if its manager has not started yet, from a
        // coroutine.
        if (aScene2.name == "Logo")
        {
            SteamWrapper.Instance.ClearInLobby();
        }
        else if (aScene2.name == "OnlineLobby" && mBypassToLobbyId != string.Empty)
        {
            if (LobbyManager_Specific.Instance == null)
            {
                StartCoroutine(CoWaitForLobbyManagerAndJoinLobby());
            }
            else
            {
                LobbyManager_Specific.Instance.JoinMatchByNameId(mBypassToLobbyId);
                mBypassToLobbyId = string.Empty;
            }
        }

        // true marks a scene load: original fonts are saved and, in English, labels keep their
        // scene text.
        CheckChangeSceneLabelsTextByLanguage(aScene2.name, true);
        // Unlock requirements are re-evaluated only on Logo and InGame_School, and the first newly
        // unlocked item is shown straight away.
        if (aScene2.name == "Logo" || aScene2.name == "InGame_School")
        {
            CheckUnlockables();
            CheckShowUnlockUI();
        }

        FaderManager.Instance.UpdateFader();
        InputManager.Instance.UpdateUiCamera(false);

        // Loading scenes hide the cursor at once by clearing the cooldown state directly instead
        // of waiting out the half-second delay; the scene after them shows it again.
        if (aScene2.name == "LoadingScene" || aScene2.name == "LoadingScene_Online")
        {
            SetCursorVisible(false);
            mCursorCooldownFlag = false;
            mCursorCooldownCheckTemp = false;
            mCursorCooldown = 0f;
        }
        else
        {
            SetCursorVisible(true);
        }

        if (aScene2.name == "InGame_School")
        {
            InputManager.Instance.SetInputMode(NGameConstants.EInputMode.InGameSchool);
        }
        else
        {
            InputManager.Instance.SetInputMode(NGameConstants.EInputMode.Normal);
        }

        // PlayMusicSong skips a song that is already playing, so scenes sharing a track, such as
        // Logo and OnlineLobby, keep it running without a restart.
        switch (aScene2.name)
        {
            case "Logo":
                PlayMusicSong("Crocotiger");
                break;
            case "OnlineLobby":
                PlayMusicSong("Crocotiger");
                break;
            case "Prologue_Start":
                PlayMusicSong("PolivoxBoxGarage");
                break;
            case "PopQuiz_IntroScene":
                PlayMusicSong("PolivoxBoxGarage");
                break;
            case "PopQuiz":
                PlayMusicSong("PolivoxBoxGarage");
                break;
            case "InGame_School":
                PlayRandomInGameMusicSong();
                break;
        }
    }
    /// <summary>
    /// Checks for the lobby manager on each of the next two frames and joins as soon as it appears;
    /// if it is still missing after the second frame, no join happens and mBypassToLobbyId keeps
    /// its value.
    /// </summary>
    private IEnumerator CoWaitForLobbyManagerAndJoinLobby()
    {
        yield return null;
        if (LobbyManager_Specific.Instance != null)
        {
            LobbyManager_Specific.Instance.JoinMatchByNameId(mBypassToLobbyId);
            mBypassToLobbyId = string.Empty;
            yield break;
        }
        yield return null;
        if (LobbyManager_Specific.Instance != null)
        {
            LobbyManager_Specific.Instance.JoinMatchByNameId(mBypassToLobbyId);
            mBypassToLobbyId = string.Empty;
            yield break;
        }
    }

    /// <summary>
    /// Destroys every lobby player, online player and lobby manager found in the loaded scenes,
    /// used together with ResetOnlinePlayers when online play is torn down.
    /// </summary>
    public void DestroyOnlineStuff()
    {
        LobbyPlayer_Specific[] lAllLobbyPlayers = GameObject.FindObjectsOfType<LobbyPlayer_Specific>();
        for (int i = 0; i < lAllLobbyPlayers.Length; i++)
        {
            if (lAllLobbyPlayers[i] != null && lAllLobbyPlayers[i].gameObject != null)
            {
                Destroy(lAllLobbyPlayers[i].gameObject);
            }
        }

        OnlinePlayer[] lAllOnlinePlayers = GameObject.FindObjectsOfType<OnlinePlayer>();
        for (int i = 0; i < lAllOnlinePlayers.Length; i++)
        {
            if (lAllOnlinePlayers[i] != null && lAllOnlinePlayers[i].gameObject != null)
            {
                Destroy(lAllOnlinePlayers[i].gameObject);
            }
        }

        LobbyManager_Specific[] lAllLobbyManager = GameObject.FindObjectsOfType<LobbyManager_Specific>();
        for (int i = 0; i < lAllLobbyManager.Length; i++)
        {
            if (lAllLobbyManager[i] != null && lAllLobbyManager[i].gameObject != null)
            {
                Destroy(lAllLobbyManager[i].gameObject);
            }
        }
    }
	
	/// <summary>
	/// Already playing means no call, so the song carries on from where it is instead of
	/// restarting.
	/// </summary>
	public void PlayMusicSong(string aSongName)
    {
        if (!AudioController.IsPlaying(aSongName))
        {
            AudioController.PlayMusic(aSongName);
        }
	}
    private string mLastRandomInGameMusicSongChosen = string.Empty;
    /// <summary>
    /// Candidates still playing are dropped so the pick differs from the current track, and
    /// GetPrearrangedRandom makes all online peers pick the same index. The backward loop keeps
    /// RemoveAt from skipping the entry after a removed one.
    /// </summary>
    public void PlayRandomInGameMusicSong()
    {
        List<string> lInGameSongs = new List<string>();

        lInGameSongs.Add("Crocotiger");
        lInGameSongs.Add("Moonrace");
        lInGameSongs.Add("PolivoxBoxGarage");
        lInGameSongs.Add("SonOfChupacabra");
        lInGameSongs.Add("WarParty");
        lInGameSongs.Add("BackToBermudaTriangle");
        lInGameSongs.Add("CemeteryBeach");
        lInGameSongs.Add("PadrePizzicato");

        for (int i = lInGameSongs.Count - 1; i >= 0; i--)
        {
            if (AudioController.IsPlaying(lInGameSongs[i]))
            {
                lInGameSongs.RemoveAt(i);
            }
        }

        if (lInGameSongs.Count > 0)
        {
            mLastRandomInGameMusicSongChosen = lInGameSongs[GetPrearrangedRandom(0, lInGameSongs.Count)];
            PlayMusicSong(mLastRandomInGameMusicSongChosen);
        }
    }
    /// <summary>
    /// Replays the last random choice; before any choice it is the empty string.
    /// </summary>
    public void PlayLastRandomInGameMusicSongChosen()
    {
        PlayMusicSong(mLastRandomInGameMusicSongChosen);
    }

    /// <summary>
    /// The system cursor is hidden on every GUI pass and a texture drawn in its place, shown while
    /// the cooldown flag is up or while paused under mouse control.
    /// </summary>
    private void OnGUI()
    {
        Cursor.visible = false;

        if (CursorTexture != null)
        {
            if (mCursorCooldownFlag || (PauseHelper.Instance != null && PauseHelper.Instance.IsPaused() && InputManager.Instance.IsCurrentControlTypeMouse()))
            {
                // Size and offset scale with screen height: at 1080 pixels the size is 66.96, the
                // texture is shifted about 13.93 left and 4.02 up from the pointer.
                float lSizeFactor = AspectUtility.screenHeight * 0.062f;
                GUI.DrawTexture(new Rect(Event.current.mousePosition.x - 13f * lSizeFactor * 0.016f, Event.current.mousePosition.y - 2f * lSizeFactor * 0.03f, lSizeFactor, lSizeFactor), CursorTexture);
            }
        }
    }
    
	/// <summary>
	/// Writes to the console at the chosen severity and always appends to the log file; errors and
	/// warnings start on a fresh line with a marker so they stand out in the file.
	/// </summary>
	public void LogToFileOrConsole(string aString, bool aIsError = false, bool aIsWarning = false)
    {
        string lString = string.Empty;
        if (aIsError)
        {
            Debug.LogError(aString);
            lString = "\n>>ERROR<< ";
        }
        else if (aIsWarning)
        {
            Debug.LogWarning(aString);
            lString = "\n>>WARNING<< ";
        }
        else
        {
            Debug.Log(aString);
        }
        Debug_HistoryTestEvents_Log(lString + aString);
    }
    
    /// <summary>
    /// Opened on the first log line and kept open until OnDisable; one file per day named from the
    /// date, appended to across runs of the same day.
    /// </summary>
    private StreamWriter lAutoSpeedTestEventsWriter;
	/// <summary>
	/// With aNewLine false the text is written without a line break, so a later call continues the
	/// same line. StreamWriter does not flush after each write, so lines reach the disk when its
	/// buffer fills or the writer is closed.
	/// </summary>
	public void Debug_HistoryTestEvents_Log(string aLogLine, bool aNewLine = true)
    {
		if (lAutoSpeedTestEventsWriter == null)
        {
			if (!System.IO.Directory.Exists(Application.dataPath + "/../MPLogs"))
            {
				System.IO.Directory.CreateDirectory(Application.dataPath + "/../MPLogs");
            }
			lAutoSpeedTestEventsWriter = new StreamWriter(Application.dataPath + "/../MPLogs/MPLog_" + System.DateTime.Now.ToString("dd-MM-yy") + ".txt", true);
        }

        if (aNewLine)
        {
            lAutoSpeedTestEventsWriter.WriteLine(aLogLine);
        }
        else
        {
            lAutoSpeedTestEventsWriter.Write(aLogLine);
        }

    }

    /// <summary>
    /// Progress is saved whenever the manager is disabled, which includes shutdown, and closing the
    /// log writer flushes any buffered lines.
    /// </summary>
    void OnDisable()
	{
        SaveDataManager.SaveProgress();

        if (lAutoSpeedTestEventsWriter != null)
        {
            lAutoSpeedTestEventsWriter.Close();
        }
	}

    // Log Choice's Success
    public void Debug_ChoiceSuccess_Log(int aTurn, bool aIsSuccess)
    {

        string lAllText = string.Empty;
        string lChoicesText = string.Empty;
        string lThisTurnText = string.Empty;
        string lNextTurnsText = string.Empty;

        if (File.Exists(Application.dataPath + "/../MPLogs/PlayersChoices.txt"))
        {
            StreamReader lReader = new StreamReader(Application.dataPath + "/../MPLogs/PlayersChoices.txt");
            string line;
            while ((line = lReader.ReadLine()) != null)
            {
                // Lines are rejoined with "\n" and the final one removed, so the text matches the
                // file without a trailing break.
                lAllText += line + "\n";
            }
            lReader.Close();

            if (lAllText.Length > 0)
            {
                lAllText = lAllText.Substring(0, lAllText.Length - 1); //Quit last '\n'
                
                // No block for this turn yet, so the whole file is kept as the text before it and
                // a new block will be appended.
                if (lAllText.IndexOf(">TURN " + aTurn + "<") < 0)
                {
                    lChoicesText = lAllText;
                    lThisTurnText = string.Empty;
                    lNextTurnsText = string.Empty;
                }
                else
                {
                    lChoicesText = lAllText;
                    // Trailing spaces are trimmed because each header is written with two leading
                    // spaces; they belong to this turn's block and are written again with the new
                    // header.
                    lChoicesText = lChoicesText.Substring(0, lChoicesText.IndexOf(">TURN " + aTurn + "<"));
                    for (; lChoicesText.Length > 0 && lChoicesText[lChoicesText.Length - 1] == ' ';)
                    {
                        lChoicesText = lChoicesText.Substring(0, lChoicesText.Length - 1);
                    }

                    lThisTurnText = lAllText;
                    lThisTurnText = lThisTurnText.Substring(lThisTurnText.IndexOf(">TURN " + aTurn + "<"));
                    // The text after this turn starts past its ">><<" marker, leading newlines
                    // removed; a single newline is put back before it when the file is rewritten.
                    lNextTurnsText = lThisTurnText.Substring(lThisTurnText.IndexOf(">><<") + 4);
                    for (; lNextTurnsText.Length > 0 && lNextTurnsText[0] == '\n';)
                    {
                        lNextTurnsText = lNextTurnsText.Substring(1);
                    }
                    lThisTurnText = lThisTurnText.Substring(0, lThisTurnText.IndexOf(">><<"));
                }
            }
        }
        
        lNextTurnsText = "\n" + lNextTurnsText;

        if (lThisTurnText == string.Empty)
        {
            lThisTurnText = ">TURN " + aTurn + "<\n\n\n\n\n>><<\n\n";
        }
        string[] lLinesInTurn = lThisTurnText.Split('\n');

        if (lLinesInTurn.Length < 6)
        {
            LogToFileOrConsole("ERROR parsing Choice Log", true);
            return;
        }

        if (lLinesInTurn[1] == null)
        {
            lLinesInTurn[1] = string.Empty;
        }

        string lSuccessesInTurn = lLinesInTurn[1];
        // A comma goes in only when results exist, so the list reads "S,F,S" with no leading
        // comma.
        if (lLinesInTurn[1].Length > 0)
        {
            lSuccessesInTurn += ",";
        }
        lSuccessesInTurn += (aIsSuccess) ? "S" : "F";

        string[] lSuccessesStringItems = lSuccessesInTurn.Split(',');
        int lSuccessItems = 0;
        int lFailItems = 0;
        for (int i = 0; i < lSuccessesStringItems.Length; i++)
        {
            if (lSuccessesStringItems[i] == "S")
            {
                lSuccessItems++;
            }
            else if (lSuccessesStringItems[i] == "F")
            {
                lFailItems++;
            }
        }
        // Ratio is successes over all results times 100: "S,F" plus a success gives "S,F,S", so 2
        // successes, 1 fail, about 66.67 %. At least one result was just added, so the total is
        // never 0.
        float lRatioSuccessTotal = lSuccessItems + lFailItems;
        lRatioSuccessTotal = lSuccessItems / lRatioSuccessTotal;
        lRatioSuccessTotal *= 100f;
        string lRatioString = "Success: " + lSuccessItems + " ; Fails: " + lFailItems + " ; Success ratio: " + lRatioSuccessTotal + " %";

        lThisTurnText = "  >TURN " + aTurn + "<\n" + lSuccessesInTurn + "\n\n" + lRatioString + "\n\n>><<\n\n";

        if (!System.IO.Directory.Exists(Application.dataPath + "/../MPLogs"))
        {
            System.IO.Directory.CreateDirectory(Application.dataPath + "/../MPLogs");
        }

        // The whole file is overwritten with the three parts in order, keeping other turns intact.
        StreamWriter lWriter = new StreamWriter(Application.dataPath + "/../MPLogs/PlayersChoices.txt");
        lWriter.Write(lChoicesText);
        lWriter.Write(lThisTurnText);
        lWriter.Write(lNextTurnsText);
        lWriter.Close();

    }

    /// <summary>
    /// The cursor is updated every frame, while the online queues, the parked scene load and emoji
    /// input are only processed during online play.
    /// </summary>
    private void Update()
    {
        //------------------

        CheckCursor();

        //------------------
        
        if (IsInOnlineMode)
        {
            CheckOnlineButtonsPendingClick();
            CheckOnlineButtonsPendingState();

            CheckOnlineUITriggersPending();

            CheckOnlinePendingErrorSceneToLoad();

            //------

            CheckOnlineEmojis();
        }
    }

    /// <summary>
    /// Showing is immediate and hiding is delayed. If the cursor is hidden or a hide countdown
    /// runs, and both show requests hold with mouse input allowed, it shows at once and the
    /// countdown is cancelled. If it is shown with no countdown and any condition fails, a 0.5 s
    /// countdown starts. A hide request at time 0 therefore takes effect at 0.5 s.
    /// </summary>
    private void CheckCursor()
    {
        if (!mCursorCooldownFlag || mCursorCooldownCheckTemp)
        {
            if (mCursorVisibleFlag && mCursorVisibleFlag_Local && InputManager.Instance.IsMouseAllowed())
            {
                mCursorCooldownFlag = true;
                mCursorCooldown = 0f;
                mCursorCooldownCheckTemp = false;
            }
        }
        else if (!mCursorCooldownCheckTemp)
        {
            if (!mCursorVisibleFlag || !mCursorVisibleFlag_Local || !InputManager.Instance.IsMouseAllowed())
            {
                mCursorCooldownCheckTemp = true;
                mCursorCooldown = CursorCooldownTime;
            }
        }

        if (mCursorCooldown > 0f)
        {
            mCursorCooldown -= Time.deltaTime;
            if (mCursorCooldown <= 0f)
            {
                // When the countdown ends the conditions are read again, so a request that was
                // withdrawn and re-made in time keeps the cursor visible.
                mCursorCooldownFlag = (mCursorVisibleFlag && mCursorVisibleFlag_Local && InputManager.Instance.IsMouseAllowed());
                mCursorCooldownCheckTemp = false;
            }
        }
    }
    
	/// <summary>
	/// Volume is stored as a step from 0 to 10 per category; ChangeVolume enforces the range.
	/// </summary>
	public void IncreaseVolumeMusic()
	{
        ChangeVolume(true, "MusicVolume", "MUSIC");
	}

	public void DecreaseVolumeMusic()
	{
        ChangeVolume(false, "MusicVolume", "MUSIC");
	}

	/// <summary>
	/// The confirm sound plays after the change, so the player hears the new effect level.
	/// </summary>
	public void IncreaseVolumeSfx()
	{
        ChangeVolume(true, "SfxVolume", "SFX");
        AudioController.Play("UI_MenuConfirm");
    }

	public void DecreaseVolumeSfx()
	{
        ChangeVolume(false, "SfxVolume", "SFX");
        AudioController.Play("UI_MenuConfirm");
	}
	
	/// <summary>
	/// Enabling voices always sets step 10, ignoring any earlier voice setting; disabling sets 0
	/// but keeps "VoiceEnabled" so LoadSettings applies the same choice next launch.
	/// </summary>
	public void EnableVoicesSfx()
	{
		PlayerPrefs.SetInt("VoiceEnabled", 1);
		SetVolume(10, "VoiceVolume", "VOICE");
        AudioController.Play("BLUE_SELECT");
    }
	
	public void DisableVoicesSfx()
	{
		PlayerPrefs.SetInt("VoiceEnabled", 0);
		SetVolume(0, "VoiceVolume", "VOICE");
	}

	/// <summary>
	/// Voice is set one step above the effects level, capped at 10, and silenced when effects are
	/// muted: effects 4 gives voice 5, effects 10 gives 10.
	/// </summary>
	private void UpdateVoicesVolume()
	{
		if (PlayerPrefs.GetInt("SfxVolume", 10) > 0)
		{
			SetVolume(Mathf.Min(10, PlayerPrefs.GetInt("SfxVolume", 10 ) + 1), "VoiceVolume", "VOICE");
		}
		else
		{
			SetVolume(0, "VoiceVolume", "VOICE");
		}
	}

	/// <summary>
	/// Windowed mode reuses the saved window size, seeding it with the largest 16:9 mode on first
	/// use; fullscreen always takes the largest 16:9 mode, ignoring the saved window size.
	/// </summary>
	public void SetWindowedMode(bool aIsWindowed)
	{
		if (aIsWindowed)
		{
			PlayerPrefs.SetInt("WindowedMode", 1);
			Screen.fullScreen = false;
            if (!PlayerPrefs.HasKey("WindowedMode_W"))
            {
                int lWidth, lHeight;
                GetHighestResolution16_9(out lWidth, out lHeight);
                PlayerPrefs.SetInt("WindowedMode_W", lWidth);
                PlayerPrefs.SetInt("WindowedMode_H", lHeight);
                Screen.SetResolution(lWidth, lHeight, false);
            }
            else
            {
                Screen.SetResolution(PlayerPrefs.GetInt("WindowedMode_W", 800), PlayerPrefs.GetInt("WindowedMode_H", 600), false);
            }
        }
        else
		{
			PlayerPrefs.SetInt("WindowedMode", 0);
			Screen.fullScreen = true;
            int lWidth, lHeight;
            GetHighestResolution16_9(out lWidth, out lHeight);
            Screen.SetResolution(lWidth, lHeight, true);
        }
	}

	/// <summary>
	/// Moves the saved window size one 16:9 step up or down through GetResolution16_9, saves it and
	/// applies it windowed; a missing saved size is first seeded with the largest 16:9 mode.
	/// </summary>
	public void ChangeWindowedResolution(bool aGetUpperOrLower)
	{
        if (!PlayerPrefs.HasKey("WindowedMode_W"))
        {
            int lWidth, lHeight;
            GetHighestResolution16_9(out lWidth, out lHeight);
            PlayerPrefs.SetInt("WindowedMode_W", lWidth);
            PlayerPrefs.SetInt("WindowedMode_H", lHeight);
        }
        int lSavedWidth = PlayerPrefs.GetInt("WindowedMode_W", 800);
        int lSavedHeight = PlayerPrefs.GetInt("WindowedMode_H", 600);
        GetResolution16_9(aGetUpperOrLower, ref lSavedWidth, ref lSavedHeight);
        PlayerPrefs.SetInt("WindowedMode_W", lSavedWidth);
        PlayerPrefs.SetInt("WindowedMode_H", lSavedHeight);
        Screen.SetResolution(PlayerPrefs.GetInt("WindowedMode_W", 800), PlayerPrefs.GetInt("WindowedMode_H", 600), false);
	}

	/// <summary>
	/// The monitor index is kept under "UnitySelectMonitor" within 0 to the display count minus 1,
	/// and steps past either end are ignored: with two displays, index 1 cannot rise because 1
	/// &lt;= 0 fails.
	/// </summary>
	public void ChangeDisplayScreen(bool aIncreaseOrReduce)
	{
        if (!aIncreaseOrReduce)
        {
			int lSelectedMonitor = PlayerPrefs.GetInt("UnitySelectMonitor", 0);
            if (lSelectedMonitor > 0)
            {
                lSelectedMonitor--;
				PlayerPrefs.SetInt("UnitySelectMonitor", lSelectedMonitor);
                ApplyResolutionSettings();
            }
		}
        else
		{
			int lMaxDisplayNumber = Display.displays.Length;
			int lSelectedMonitor = PlayerPrefs.GetInt("UnitySelectMonitor", 0);
			if (lSelectedMonitor <= lMaxDisplayNumber - 2)
			{
				lSelectedMonitor++;
				PlayerPrefs.SetInt("UnitySelectMonitor", lSelectedMonitor);
                ApplyResolutionSettings();
            }
		}
	}

    /// <summary>
    /// Passing false marks a manual switch, so the current scene's labels are replaced even for
    /// English, bringing back English text after another language.
    /// </summary>
    public void ChangeLanguageEnglish()
    {
        GameLanguage = NGameConstants.ELanguage.English;
        CheckChangeSceneLabelsTextByLanguage(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, false);
    }
    public void ChangeLanguageChinese()
    {
        GameLanguage = NGameConstants.ELanguage.Chinese;
        CheckChangeSceneLabelsTextByLanguage(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, false);
    }

    public void DeleteProgress()
    {
        string lPath = Application.dataPath + "/../UserData/";
        if (Directory.Exists(lPath))
        {
            Directory.Delete(lPath, true);
        }
        Progress_EventsSeenAllTime_EventName = Progress_SuccessEndingsSeenAllTime_Npc = Progress_FailureEndingsSeenAllTime_Npc = Progress_SecretEndingsSeenAllTime_EventName = Progress_SecretEndingsSeenAllTime_Npc = Progress_ItemsBought_ItemName = Progress_EventsSeenWithCoven_EventName = Progress_UnlockablesUnlocked = Progress_BigPlotlinePenalties_EventName = Progress_ThanksForPlayingImagesSeen = null;
        Progress_SuccessEndingsSeenAllTime_Count = Progress_FailureEndingsSeenAllTime_Count = Progress_SecretEndingsSeenAllTime_Count = Progress_ChallengesSeenAllTime = Progress_BigPlotlinePenalties_Penalty = null;
        Progress_EventsSeenAllTime_Choices = null;
        SaveDataManager.SaveProgress();
    }

    /// <summary>
    /// Order matters: the screen is set first, then stored volume steps are applied, defaulting to
    /// 10, and voices are treated as enabled when the key is missing. On the first run all three
    /// steps are forced to 10, and "FirstLauch" is only written at the end so Awake's first-run
    /// check stops matching afterwards.
    /// </summary>
    private void LoadSettings()
    {
        ApplyResolutionSettings();

		int lMusicVolumeInt = PlayerPrefs.GetInt("MusicVolume", 10);
        int lSfxVolumeInt = PlayerPrefs.GetInt("SfxVolume", 10);
        int lVoicesVolumeInt = PlayerPrefs.GetInt("VoiceVolume", 10);
		SetVolume(lMusicVolumeInt, "MusicVolume", "MUSIC");
        SetVolume(lSfxVolumeInt, "SfxVolume", "SFX");
        if (!PlayerPrefs.HasKey("VoiceEnabled"))
        {
            PlayerPrefs.SetInt("VoiceEnabled", 1);
        }

        if (PlayerPrefs.GetInt("VoiceEnabled", 0) != 0)
        {
            SetVolume(lVoicesVolumeInt, "VoiceVolume", "VOICE");
        }
        else
        {
            SetVolume(0, "VoiceVolume", "VOICE");
        }

        if (PlayerPrefs.GetInt("FirstLauch", 0) != 1)
        {
            SetVolume(10, "MusicVolume", "MUSIC");
            SetVolume(10, "SfxVolume", "SFX");
            SetVolume(10, "VoiceVolume", "VOICE");
        }
        PlayerPrefs.SetInt("FirstLauch", 1);
    }

	/// <summary>
	/// Applies the stored windowed or fullscreen choice at startup with the same rules as
	/// SetWindowedMode, without changing the stored choice.
	/// </summary>
	private void ApplyResolutionSettings()
	{
		if (PlayerPrefs.GetInt("WindowedMode", 0) != 0)
		{
			Screen.fullScreen = false;
            if (!PlayerPrefs.HasKey("WindowedMode_W"))
            {
                int lWidth, lHeight;
                GetHighestResolution16_9(out lWidth, out lHeight);
                PlayerPrefs.SetInt("WindowedMode_W", lWidth);
                PlayerPrefs.SetInt("WindowedMode_H", lHeight);
                Screen.SetResolution(lWidth, lHeight, false);
            }
            else
            {
                Screen.SetResolution(PlayerPrefs.GetInt("WindowedMode_W", 800), PlayerPrefs.GetInt("WindowedMode_H", 600), false);
            }
        }
        else
		{
			Screen.fullScreen = true;
            int lWidth, lHeight;
            GetHighestResolution16_9(out lWidth, out lHeight);
            Screen.SetResolution(lWidth, lHeight, true);
        }
	}
    /// <summary>
    /// Sorts the monitor's modes by width, largest first (with equal widths the later one is taken
    /// first), and returns the first whose width over height, rounded to two decimals, equals 1.78.
    /// 1920x1080 gives 1.78 and matches, so does 1366x768 at 1.7786; 1920x1200 gives 1.6. With no
    /// match the result stays 800x600.
    /// </summary>
    private void GetHighestResolution16_9(out int aWidth, out int aHeight)
    {
        aWidth = 800;
        aHeight = 600;

        List<Resolution> lOriginalList = new List<Resolution>(Screen.resolutions);
        List<Resolution> lNewList = new List<Resolution>();
        while (lOriginalList.Count > 0)
        {
            int lHeighestWidth = 0;
            int lHeighestWidthIndex = 0;
            for (int i = 0; i < lOriginalList.Count; i++)
            {
                if (lOriginalList[i].width >= lHeighestWidth)
                {
                    lHeighestWidth = lOriginalList[i].width;
                    lHeighestWidthIndex = i;
                }
            }
            lNewList.Add(lOriginalList[lHeighestWidthIndex]);
            lOriginalList.RemoveAt(lHeighestWidthIndex);
        }

        float lRatio16_9 = (float)System.Math.Round(16f / 9f, 2);
        for (int i = 0; i < lNewList.Count; i++)
        {
            if (Mathf.Approximately(lRatio16_9, (float)System.Math.Round((float)lNewList[i].width / (float)lNewList[i].height, 2)))
            {
                aWidth = lNewList[i].width;
                aHeight = lNewList[i].height;
                break;
            }
        }
    }
    /// <summary>
    /// Widths under 800 are reset to 800x600 first. Among 16:9 modes from largest to smallest,
    /// lCurrent tracks the last one passed. With 2560x1440, 1920x1080 and 1280x720, going up from
    /// 1920 returns 2560 and going down returns 1280. Going up from the top or down from the bottom
    /// leaves the size as it is, and a width not in the list ends on the smallest 16:9 mode.
    /// </summary>
    private void GetResolution16_9(bool aGetUpperOrLower, ref int aWidth, ref int aHeight)
    {
        if (aWidth < 800)
        {
            aWidth = 800;
            aHeight = 600;
        }

        List<Resolution> lOriginalList = new List<Resolution>(Screen.resolutions);
        List<Resolution> lNewList = new List<Resolution>();
        while (lOriginalList.Count > 0)
        {
            int lHeighestWidth = 0;
            int lHeighestWidthIndex = 0;
            for (int i = 0; i < lOriginalList.Count; i++)
            {
                if (lOriginalList[i].width >= lHeighestWidth)
                {
                    lHeighestWidth = lOriginalList[i].width;
                    lHeighestWidthIndex = i;
                }
            }
            // Repeated modes are added once, so stepping moves to a different size each time.
            if (!lNewList.Contains(lOriginalList[lHeighestWidthIndex]))
            {
                lNewList.Add(lOriginalList[lHeighestWidthIndex]);
            }
            lOriginalList.RemoveAt(lHeighestWidthIndex);
        }


        float lRatio16_9 = (float)System.Math.Round(16f / 9f, 2);
        bool lFoundAlreadyCorrectOne = false;
        int lCurrentWidth = aWidth;
        int lCurrentHeight = aHeight;
        for (int i = 0; i < lNewList.Count; i++)
        {
            if (Mathf.Approximately(lRatio16_9, (float)System.Math.Round((float)lNewList[i].width / (float)lNewList[i].height, 2)))
            {
                if (lFoundAlreadyCorrectOne)
                {
                    aWidth = lNewList[i].width;
                    aHeight = lNewList[i].height;
                    return;
                }

                if (aWidth == lNewList[i].width)
                {
                    if (aGetUpperOrLower)
                    {
                        aWidth = lCurrentWidth;
                        aHeight = lCurrentHeight;
                        return;
                    }
                    lFoundAlreadyCorrectOne = true;
                }

                lCurrentWidth = lNewList[i].width;
                lCurrentHeight = lNewList[i].height;
            }
        }

        aWidth = lCurrentWidth;
        aHeight = lCurrentHeight;
    }

	/// <summary>
	/// Steps are clamped to 0–10 by refusing the move at either end, so pressing down at 0 or up at
	/// 10 changes nothing.
	/// </summary>
	private void ChangeVolume(bool aIncreaseOrDecrease, string aPlayerPrefsKey, string aAudioCategory)
	{
		int lVolumeInt = PlayerPrefs.GetInt(aPlayerPrefsKey, 10);
		if (aIncreaseOrDecrease && lVolumeInt < 10 || !aIncreaseOrDecrease && lVolumeInt > 0)
		{
			if (aIncreaseOrDecrease)
			{
				lVolumeInt++;
			}
			else
			{
				lVolumeInt--;
			}

			SetVolume(lVolumeInt, aPlayerPrefsKey, aAudioCategory);
		}
	}

	/// <summary>
	/// Step 0 mutes and step 10 sets full volume, while steps 1 to 9 map to fixed fractions passed
	/// through AudioObject.TransformVolume. A step outside 0–10 is still saved but leaves the
	/// category volume unchanged.
	/// </summary>
	private void SetVolume(int aVolume, string aPlayerPrefsKey, string aAudioCategory)
	{
        bool lReturnMusic = false;
        // Noted before the change: raising music from a silent category starts the menu song
        // afterwards, which PlayMusicSong skips if it is already playing.
        if (aAudioCategory == "MUSIC" && aVolume > 0 && AudioController.GetCategoryVolume("MUSIC") <= 0f)
        {
            lReturnMusic = true;
        }

		PlayerPrefs.SetInt(aPlayerPrefsKey, aVolume);
		switch (aVolume)
		{
			case 0:
				AudioController.SetCategoryVolume(aAudioCategory, 0.00f);
				break;
		    case 1:
				AudioController.SetCategoryVolume(aAudioCategory, AudioObject.TransformVolume(0.125f));
				break;
			case 2:
				AudioController.SetCategoryVolume(aAudioCategory, AudioObject.TransformVolume(0.200f));
				break;
			case 3:
				AudioController.SetCategoryVolume(aAudioCategory, AudioObject.TransformVolume(0.250f));
				break;
			case 4:
				AudioController.SetCategoryVolume(aAudioCategory, AudioObject.TransformVolume(0.300f));
				break;
			case 5:
				AudioController.SetCategoryVolume(aAudioCategory, AudioObject.TransformVolume(0.350f));
				break;
			case 6:
				AudioController.SetCategoryVolume(aAudioCategory, AudioObject.TransformVolume(0.400f));
				break;
			case 7:
				AudioController.SetCategoryVolume(aAudioCategory, AudioObject.TransformVolume(0.450f));
				break;
			case 8:
				AudioController.SetCategoryVolume(aAudioCategory, AudioObject.TransformVolume(0.550f));
				break;
			case 9:
				AudioController.SetCategoryVolume(aAudioCategory, AudioObject.TransformVolume(0.750f));
				break;
			case 10:
				AudioController.SetCategoryVolume(aAudioCategory, 1.0f);
				break;
		}

        if (lReturnMusic)
        {
            PlayMusicSong("Crocotiger");
        }
	}


    /// <summary>
    /// Polls InputManager each online frame; -1 means no emoji was chosen, and a chosen one goes
    /// out through the local player object.
    /// </summary>
    private void CheckOnlineEmojis()
    {
        int lEmojiId = InputManager.Instance.GetOnlineEmojiSent();
        if (lEmojiId != -1 && LocalOnlinePlayer != null)
        {
            LocalOnlinePlayer.SendOnlineEmoji(lEmojiId);
        }
    }
    /// <summary>
    /// Shows a received emoji in a free slot. The first inactive sprite is used; if all are active,
    /// the slot whose alpha tween has advanced furthest is reused, and if none has started, the
    /// emoji is dropped.
    /// </summary>
    public void ActivateOnlineEmoji(int aEmojiId)
    {
        if (OnlineEmojiReference == null || OnlineEmojiSprites == null)
        {
            return;
        }

        int lSelectIndex = -1;
        for (int i = 0; i < OnlineEmojiSprites.Length; i++)
        {
            if (!OnlineEmojiSprites[i].gameObject.activeInHierarchy)
            {
                lSelectIndex = i;
                break;
            }
        }
        if (lSelectIndex == -1)
        {
            int lLowesetAlphaIndex = -1;
            float lLowestAlphaTweenFactor = 0f;
            for (int i = 0; i < OnlineEmojiTweensAlpha.Length; i++)
            {
                if (OnlineEmojiTweensAlpha[i].tweenFactor > lLowestAlphaTweenFactor)
                {
                    lLowestAlphaTweenFactor = OnlineEmojiTweensAlpha[i].tweenFactor;
                    lLowesetAlphaIndex = i;
                }
            }
            if (lLowesetAlphaIndex == -1)
            {
                return;
            }
            lSelectIndex = lLowesetAlphaIndex;
        }

        // The id picks a category by where it falls in the four arrays laid end to end: with four
        // sprites each, ids 0–3 are Rad, 4–7 Sexy, 8–11 Lame and 12–15 Insult. An id past all four
        // leaves the slot's previous sprite.
        if (aEmojiId < Online_Emojis_Rad.Length)
        {
            OnlineEmojiSprites[lSelectIndex].sprite2D = Online_Emojis_Rad[0];
        }
        else if (aEmojiId < Online_Emojis_Rad.Length + Online_Emojis_Sexy.Length)
        {
            OnlineEmojiSprites[lSelectIndex].sprite2D = Online_Emojis_Sexy[2];
        }
        else if (aEmojiId < Online_Emojis_Rad.Length + Online_Emojis_Sexy.Length + Online_Emojis_Lame.Length)
        {
            OnlineEmojiSprites[lSelectIndex].sprite2D = Online_Emojis_Lame[3];
        }
        else if (aEmojiId < Online_Emojis_Rad.Length + Online_Emojis_Sexy.Length + Online_Emojis_Lame.Length + Online_Emojis_Insult.Length)
        {
            OnlineEmojiSprites[lSelectIndex].sprite2D = Online_Emojis_Insult[3];
        }

        // The slot takes the reference widget's size and position, then moves a random distance of
        // up to one reference width left or right.
        OnlineEmojiSprites[lSelectIndex].width = OnlineEmojiReference.width;
        OnlineEmojiSprites[lSelectIndex].height = OnlineEmojiReference.height;
        OnlineEmojiSprites[lSelectIndex].transform.position = OnlineEmojiReference.transform.position;
        float lSprite_dx = OnlineEmojiReference.width * 1f;
        OnlineEmojiSprites[lSelectIndex].transform.localPosition += Vector3.right * UnityEngine.Random.Range(-lSprite_dx, lSprite_dx);

        // Deactivating and reactivating the slot, then resetting both tweens, restarts the pop and
        // fade even when an old, still visible slot is reused.
        OnlineEmojiSprites[lSelectIndex].gameObject.SetActive(false);
        OnlineEmojiSprites[lSelectIndex].gameObject.SetActive(true);
        OnlineEmojiTweensScale[lSelectIndex].ResetAndPlayForward();
        OnlineEmojiTweensAlpha[lSelectIndex].ResetAndPlayForward();
    }

    /// <summary>
    /// Every TextMesh in the scene is destroyed first, not only earlier debug texts, then a fresh
    /// "DebugText" prefab from Resources shows the new text.
    /// </summary>
    public void ShowDebugText(string aDebugText)
    {
        var lDebugTextHolders = FindObjectsOfType<TextMesh>();

        for (int i = 0; i < lDebugTextHolders.Length; i++)
        {
            Destroy(lDebugTextHolders[i].gameObject);
        }

        var lDebugTextOnBlackPanel = Instantiate(Resources.Load("DebugText", typeof(GameObject))) as GameObject;
        var lLabel = lDebugTextOnBlackPanel.GetComponent<TextMesh>();
        lLabel.text = aDebugText;
    }

    /// <summary>
    /// Seats follow registration order: the first colour gets 1, the next 2. The dictionary exists
    /// only after Prologue_Start has loaded, and registering the same colour twice throws, since
    /// Dictionary.Add rejects duplicate keys.
    /// </summary>
    public void RegisterLocalPlayer(NGameConstants.EPlayerColor aPlayerColor)
    {
        mPlayersLocalNumbers.Add(aPlayerColor, mPlayersLocalNumbers.Count + 1);
    }
    /// <summary>
    /// Counts local players on this online peer; GetNumberOfLocalPlayers returns it online when no
    /// seats were registered.
    /// </summary>
    public void AddLocalOnlinePlayer()
    {
        mOnlineLocalPlayersCount++;
    }
    /// <summary>
    /// Gives -1 before any seats exist; for an unregistered colour, strict mode gives -1 and
    /// otherwise online play gives 1 and offline play -1.
    /// </summary>
    public int GetPlayerLocalNumber(NGameConstants.EPlayerColor aPlayer, bool aStrict = false)
    {
        if (mPlayersLocalNumbers == null)
        {
            return -1;
        }

        int lPlayerLocalNumber;
        if (mPlayersLocalNumbers.TryGetValue(aPlayer, out lPlayerLocalNumber))
        {
            return lPlayerLocalNumber;
        }
        else
        {
            if (aStrict)
            {
                return -1;
            }
            else
            {
                return (IsInOnlineMode) ? 1 : -1;
            }
        }
    }

    /// <summary>
    /// Registered seats win; otherwise offline asks PrepareGameManager and logs an error with 0
    /// when it is absent, and online returns the local online player count.
    /// </summary>
    public int GetNumberOfLocalPlayers()
    {
        if (mPlayersLocalNumbers != null && mPlayersLocalNumbers.Count > 0)
        {
            return mPlayersLocalNumbers.Count;
        }
        else if (!IsInOnlineMode)
        {
            if (PrepareGameManager.Instance != null)
            {
                return PrepareGameManager.Instance.GetNumberPlayers();
            }
            else
            {
                LogToFileOrConsole("ERROR, could not get local players number", true);
            }
        }
        else
        {
            return mOnlineLocalPlayersCount;
        }
        return 0;
    }
    /// <summary>
    /// Asks whichever scene manager is present, in this order: GameManager, PrepareGameManager,
    /// PopQuizManager, and a fixed 1 for the quiz intro and credits; -1 when none is loaded.
    /// </summary>
    public int GetCurrentPlayerLocalNumber()
    {
        if (GameManager.Instance != null)
        {
            return GetPlayerLocalNumber(GameManager.Instance.CurrentPlayerColor);
        }
        else if (PrepareGameManager.Instance != null)
        {
            return PrepareGameManager.Instance.GetCurrentPlayerNumber();
        }
        else if (PopQuizManager.Instance != null)
        {
            return PopQuizManager.Instance.GetCurrentPlayerNumber(); 
        }
        else if (PopQuizManager_Intro.Instance != null || CreditsManager.Instance != null)
        {
            return 1;
        }

        return -1;
    }

    public string GetCurrentOnlineClientOnFocus()
    {
        return mCurrentOnlineClientOnFocus;
    }
    public void ResetCurrentOnlineClientOnFocus()
    {
        mCurrentOnlineClientOnFocus = string.Empty;
        mCurrentClientIdIndex = -1;
    }
    /// <summary>
    /// Clears the focused id but keeps the index, so AdvanceOnlinePlayerWithFocus still moves on
    /// from the same position.
    /// </summary>
    public void TempSetNoOnlineClientOnFocus()
    {
        mCurrentOnlineClientOnFocus = string.Empty;
    }
    public void SetNumberOfLobbyPlayers(int aNumberOfLobbyPlayers)
    {
        mNumberOfLobbyPlayers = aNumberOfLobbyPlayers;
    }




    /// <summary>
    /// Server entries are moved to index 0 so the server goes first: with [A,B] and server S,
    /// adding S gives [A,B,S], the last slot takes A, then index 0 takes S, giving [S,B,A]. Play is
    /// ready once distinct ids reach the connection count and entries reach the lobby player count,
    /// and it takes at least two distinct ids.
    /// </summary>
    public NGameConstants.EInitOnlinePlayerOutcome InitOnlinePlayer(string aClientId, bool aIsServer, int aNetworkConnections)
    {
        if (mOnlinePlayers_ClientIds == null)
        {
            mOnlinePlayers_ClientIds = new List<string>();
            mOnlinePlayers_UniqueClientIds = new List<string>();
        }

        if (aIsServer && mOnlinePlayers_ClientIds.Count > 0)
        {
            mOnlinePlayers_ClientIds.Add(aClientId);
            mOnlinePlayers_ClientIds[mOnlinePlayers_ClientIds.Count - 1] = mOnlinePlayers_ClientIds[0];
            mOnlinePlayers_ClientIds[0] = aClientId;
            if (!mOnlinePlayers_UniqueClientIds.Contains(aClientId))
            {
                mOnlinePlayers_UniqueClientIds.Add(aClientId);
            }
        }
        else
        {
            mOnlinePlayers_ClientIds.Add(aClientId);
            if (!mOnlinePlayers_UniqueClientIds.Contains(aClientId))
            {
                mOnlinePlayers_UniqueClientIds.Add(aClientId);
            }
        }

        if (mOnlinePlayers_UniqueClientIds.Count >= aNetworkConnections && mOnlinePlayers_ClientIds.Count >= mNumberOfLobbyPlayers)
        {
            if (mOnlinePlayers_UniqueClientIds.Count <= 1)
            {
                LogToFileOrConsole("ERROR! Not enough players for online mode!", true);
                return NGameConstants.EInitOnlinePlayerOutcome.ErrorWithPlayers;
            }
            // Focus starts on index 0, which is the server whenever it has registered.
            mCurrentClientIdIndex = 0;
            mCurrentOnlineClientOnFocus = mOnlinePlayers_ClientIds[mCurrentClientIdIndex];
            return NGameConstants.EInitOnlinePlayerOutcome.ReadyToStartGame;
        }

        return NGameConstants.EInitOnlinePlayerOutcome.PlayerInitCorrect;
    }
    /// <summary>
    /// Drops all three player lookups and clears focus; InitOnlinePlayer rebuilds the lists on its
    /// next call.
    /// </summary>
    public void ResetOnlinePlayers()
    {
        mOnlinePlayers_ClientIds = null;
        mOnlinePlayers_UniqueClientIds = null;
        mOnlinePlayers_PlayerColorAssignedToClientIds = null;
        ResetCurrentOnlineClientOnFocus();
    }

    /// <summary>
    /// Moves focus to the next entry, wrapping around: with three entries, index 2 goes to 0. While
    /// an RPC round is open the move is parked and applied when the round ends; the warnings above
    /// do not stop the call.
    /// </summary>
    public void AdvanceOnlinePlayerWithFocus()
    {
        if (GameManager.Instance != null)
        {
            LogToFileOrConsole("ERROR! The function AdvanceOnlinePlayerWithFocus should only be used outside the InGame scene.", false, true);
        }

        if (mRpcLoadedSceneCallback > 0)
        {
            LogToFileOrConsole("ERROR! Trying to change focus during scene loading. This won't work.", false, true);
        }

        if (mRpcCallback > 0 || mRpcInputLockCallback > 0)
        {
            if (mOnlinePendingChangePlayerWithFocusIndex != -1)
            {
                LogToFileOrConsole("ERROR! Changing Online Player With Focus overbook (overwriting an existent pending change)", false, true);
            }
            mOnlinePendingChangePlayerWithFocusIndex = (mCurrentClientIdIndex + 1) % mOnlinePlayers_ClientIds.Count;
        }
        else
        {
            mCurrentClientIdIndex = (mCurrentClientIdIndex + 1) % mOnlinePlayers_ClientIds.Count;
            mCurrentOnlineClientOnFocus = mOnlinePlayers_ClientIds[mCurrentClientIdIndex];
            LocalOnlinePlayer.Online_RestoreControlToPlayerOnFocus();
        }
    }

    /// <summary>
    /// Needs InitOnlinePlayer to have run, since the list is null before it.
    /// </summary>
    public int GetNumberOfOnlinePlayers()
    {
        return mOnlinePlayers_ClientIds.Count;
    }

    /// <summary>
    /// Finds the client assigned to the colour and gives it focus, parking the change while an RPC
    /// round is open; an unknown colour is logged and ignored.
    /// </summary>
    public void ChangeOnlineFocusToPlayerColor(NGameConstants.EPlayerColor aPlayerColorToFocus)
    {
        if (mRpcLoadedSceneCallback > 0)
        {
            LogToFileOrConsole("ERROR! Trying to change focus during scene loading. This won't work.", false, true);
        }

        string lClientIdToFocus = string.Empty;
        if (!mOnlinePlayers_PlayerColorAssignedToClientIds.TryGetValue(aPlayerColorToFocus, out lClientIdToFocus))
        {
            LogToFileOrConsole("ERROR! Player color " + aPlayerColorToFocus + " not present in online players list!", true);
            return;
        }

        // The colour already has focus and nothing is parked, so only control is restored, with no
        // search or pending change.
        if (lClientIdToFocus == mCurrentOnlineClientOnFocus && mOnlinePendingChangePlayerWithFocusIndex == -1)
        {
            LocalOnlinePlayer.Online_RestoreControlToPlayerOnFocus();
            return;
        }

        if (mRpcCallback > 0 || mRpcInputLockCallback > 0)
        {
            if (mOnlinePendingChangePlayerWithFocusIndex != -1)
            {
                LogToFileOrConsole("ERROR! Changing Online Player With Focus overbook (overwriting an existent pending change)", false, true);
            }

            // Focus is stored by index, so with repeated ids the first entry for this client is
            // used.
            for (int i = 0; i < mOnlinePlayers_ClientIds.Count; i++)
            {
                if (mOnlinePlayers_ClientIds[i] == lClientIdToFocus)
                {
                    mOnlinePendingChangePlayerWithFocusIndex = i;
                    return;
                }
            }
        }
        else
        {
            for (int i = 0; i < mOnlinePlayers_ClientIds.Count; i++)
            {
                if (mOnlinePlayers_ClientIds[i] == lClientIdToFocus)
                {
                    mCurrentClientIdIndex = i;
                    mCurrentOnlineClientOnFocus = lClientIdToFocus;
                    LocalOnlinePlayer.Online_RestoreControlToPlayerOnFocus();
                    return;
                }
            }
        }
        LogToFileOrConsole("ERROR! Client id not found! : " + lClientIdToFocus, true);
    }

    /// <summary>
    /// Server only: the server's own network guid is its client id. Focus moves to the first list
    /// entry with that id, parked while a round is open, and returns at once when the server
    /// already has focus.
    /// </summary>
    public void ChangeOnlineFocusToServer()
    {
        if (!IsOnlineServer)
        {
            LogToFileOrConsole("ERROR! ChangeOnlineFocusToServer can only be called on the server!", true);
            return;
        }

        if (UnityEngine.Network.player.guid == mCurrentOnlineClientOnFocus)
        {
            return;
        }

        if (mRpcLoadedSceneCallback > 0)
        {
            LogToFileOrConsole("ERROR! Trying to change focus during scene loading. This won't work.", false, true);
        }

        if (mRpcCallback > 0 || mRpcInputLockCallback > 0)
        {
            if (mOnlinePendingChangePlayerWithFocusIndex != -1)
            {
                LogToFileOrConsole("ERROR! Changing Online Player With Focus overbook (overwriting an existent pending change)", false, true);
            }

            for (int i = 0; i < mOnlinePlayers_ClientIds.Count; i++)
            {
                if (UnityEngine.Network.player.guid == mOnlinePlayers_ClientIds[i])
                {
                    mOnlinePendingChangePlayerWithFocusIndex = i;
                    return;
                }
            }
        }
        else
        {
            for (int i = 0; i < mOnlinePlayers_ClientIds.Count; i++)
            {
                if (UnityEngine.Network.player.guid == mOnlinePlayers_ClientIds[i])
                {
                    mCurrentClientIdIndex = i;
                    mCurrentOnlineClientOnFocus = mOnlinePlayers_ClientIds[i];
                    LocalOnlinePlayer.Online_RestoreControlToPlayerOnFocus();
                    return;
                }
            }
        }
        LogToFileOrConsole("ERROR! Client id not found for server!", true);
    }

    /// <summary>
    /// Builds the new order from up to four colours, using only the first aNumberOfPlayers. Any
    /// unknown colour or id, or a count that differs from the local list, aborts before anything
    /// changes. The order then takes effect, with focus on its first player, now or when the open
    /// rounds finish.
    /// </summary>
    public void ChangeOnlinePlayerOrderAndFocusToFirstOne(int aNumberOfPlayers, NGameConstants.EPlayerColor aPlayerColorOrder1, NGameConstants.EPlayerColor aPlayerColorOrder2, NGameConstants.EPlayerColor aPlayerColorOrder3, NGameConstants.EPlayerColor aPlayerColorOrder4)
    {
        if (aNumberOfPlayers != mOnlinePlayers_ClientIds.Count)
        {
            LogToFileOrConsole("ERROR! Player number mismatch! Locally: " + mOnlinePlayers_ClientIds.Count + " ; Online: " + aNumberOfPlayers, true);
            return;
        }

        List<NGameConstants.EPlayerColor> lNewOrder = new List<NGameConstants.EPlayerColor>();
        lNewOrder.Add(aPlayerColorOrder1);
        if (aNumberOfPlayers >= 2)
        {
            lNewOrder.Add(aPlayerColorOrder2);
        }
        if (aNumberOfPlayers >= 3)
        {
            lNewOrder.Add(aPlayerColorOrder3);
        }
        if (aNumberOfPlayers >= 4)
        {
            lNewOrder.Add(aPlayerColorOrder4);
        }

        List<string> lNewOrderClientIds = new List<string>();
        for (int i = 0; i < lNewOrder.Count; i++)
        {
            string lClientId = string.Empty;

            if (!mOnlinePlayers_PlayerColorAssignedToClientIds.TryGetValue(lNewOrder[i], out lClientId))
            {
                LogToFileOrConsole("ERROR! Player color " + lNewOrder[i] + " not present in online players list!", true);
                return;
            }

            bool lIdFound = false;
            for (int j = 0; j < mOnlinePlayers_ClientIds.Count; j++)
            {
                if (mOnlinePlayers_ClientIds[j] == lClientId)
                {
                    lIdFound = true;
                    lNewOrderClientIds.Add(lClientId);
                    break;
                }
            }
            if (!lIdFound)
            {
                LogToFileOrConsole("ERROR! Client id not found! : " + lClientId, true);
                return;
            }
        }

        if (lNewOrderClientIds.Count != mOnlinePlayers_ClientIds.Count)
        {
            LogToFileOrConsole("ERROR! Player number mismatch! New order: " + lNewOrderClientIds.Count + " ; Old order: " + mOnlinePlayers_ClientIds.Count, true);
            return;
        }

        if (mRpcLoadedSceneCallback > 0)
        {
            LogToFileOrConsole("ERROR! Trying to change focus during scene loading. This won't work.", false, true);
        }

        if (mRpcCallback > 0 || mRpcInputLockCallback > 0)
        {
            if (mOnlinePendingChangePlayerWithFocusIndex != -1)
            {
                LogToFileOrConsole("ERROR! Changing Online Player With Focus overbook (overwriting an existent pending change)", false, true);
            }

            // Order and focus are parked together: CheckOnlinePendingChangeFocus copies the order
            // first, so index 0 then means the new first player.
            mOnlinePendingChangePlayerOrder = lNewOrderClientIds;

            mOnlinePendingChangePlayerWithFocusIndex = 0;
        }
        else
        {
            for (int i = 0; i < lNewOrderClientIds.Count; i++)
            {
                mOnlinePlayers_ClientIds[i] = lNewOrderClientIds[i];
            }

            mCurrentClientIdIndex = 0;
            mCurrentOnlineClientOnFocus = mOnlinePlayers_ClientIds[mCurrentClientIdIndex];
            LocalOnlinePlayer.Online_RestoreControlToPlayerOnFocus();
        }
    }

    /// <summary>
    /// Links a colour to a client already in the ordered list; an unknown id only logs a warning. A
    /// colour can be assigned once, since Dictionary.Add throws on a repeated key.
    /// </summary>
    public void AssignPlayerColorToClientId(NGameConstants.EPlayerColor aPlayerColor, string aClientId)
    {
        if (mOnlinePlayers_PlayerColorAssignedToClientIds == null)
        {
            mOnlinePlayers_PlayerColorAssignedToClientIds = new Dictionary<NGameConstants.EPlayerColor, string>();
        }

        for (int i = 0; i < mOnlinePlayers_ClientIds.Count; i++)
        {
            if (mOnlinePlayers_ClientIds[i] == aClientId)
            {
                mOnlinePlayers_PlayerColorAssignedToClientIds.Add(aPlayerColor, aClientId);
                return;
            }
        }

        LogToFileOrConsole("ERROR! Client id not found! : " + aClientId, false, true);
    }

    /// <summary>
    /// Opens the scene-load acknowledgement round and restarts the five-second warning timer. The
    /// timer is started and stopped by name because Unity only stops coroutines by name when they
    /// were started by name.
    /// </summary>
    public void ResetRpcLoadedSceneCallbackCounter()
    {
        mRpcLoadedSceneCallback = 0;
        if (Debug_PrintOnlineRpcCallbacks)
        {
            Debug.LogWarning("RESET Rpc LoadedScene (0/" + ((mOnlinePlayers_UniqueClientIds != null) ? mOnlinePlayers_UniqueClientIds.Count.ToString() : "0") + ")");
        }

        #region Debug - timeout
        if (Debug_PrintOnlineConsistencyChecks) { Debug.LogWarning("> START consistency check 1"); } // PRINT
        StopCoroutine("CoCheckOnlinePlayersConsistency");
        StartCoroutine("CoCheckOnlinePlayersConsistency");

        if (mShowingErrorSpriteFlag)
        {
            EnableOrDisableOnlineCommErrorSprite(false);
        }
        #endregion
    }
    /// <summary>
    /// Counted against distinct clients. When every client has reported, the warning timer stops,
    /// any error sprite is hidden, the waiting flag clears so parked loads may run, and control
    /// returns to the client with focus.
    /// </summary>
    public void ReceiveRpcLoadedSceneCallback(string aLoadedScene)
    {
        mRpcLoadedSceneCallback++;
        if (Debug_PrintOnlineRpcCallbacks)
        {
            Debug.LogWarning("RECEIVE Rpc LoadedScene (" + mRpcLoadedSceneCallback + "/" + mOnlinePlayers_UniqueClientIds.Count + ")");
        }

        if (mRpcLoadedSceneCallback >= mOnlinePlayers_UniqueClientIds.Count)
        {
            #region Debug - timeout / mShowingErrorSpriteFlag
            if (Debug_PrintOnlineConsistencyChecks) { Debug.LogWarning("< STOP consistency check 2"); } // PRINT
            StopCoroutine("CoCheckOnlinePlayersConsistency");

            if (mShowingErrorSpriteFlag)
            {
                EnableOrDisableOnlineCommErrorSprite(false);
            }
            #endregion

            mRpcLoadedSceneCallback = 0;

            if (Debug_PrintOnlineRpcCallbacks)
            {
                Debug.LogWarning("RESET Rpc LoadedScene (0/" + ((mOnlinePlayers_UniqueClientIds != null) ? mOnlinePlayers_UniqueClientIds.Count.ToString() : "0") +  ")");
            }

            mOnlineWaitingForLoadedScene = false;
            LocalOnlinePlayer.Online_RestoreControlToPlayerOnFocus();
        }
    }
    public bool IsOnlineSceneAllClientsLoaded()
    {
        return !mOnlineWaitingForLoadedScene;
    }

    /// <summary>
    /// Applies a parked turn order, then a parked focus index, restoring control only in the second
    /// case. The result tells callers whether control was already restored so they do not restore
    /// it twice.
    /// </summary>
    private bool CheckOnlinePendingChangeFocus()
    {
        bool lPendingFocusChange = false;
        if (mOnlinePendingChangePlayerOrder != null)
        {
            for (int i = 0; i < mOnlinePendingChangePlayerOrder.Count; i++)
            {
                mOnlinePlayers_ClientIds[i] = mOnlinePendingChangePlayerOrder[i];
            }
            mOnlinePendingChangePlayerOrder = null;
        }
        if (mOnlinePendingChangePlayerWithFocusIndex != -1)
        {
            lPendingFocusChange = true;

            mCurrentClientIdIndex = mOnlinePendingChangePlayerWithFocusIndex;
            mOnlinePendingChangePlayerWithFocusIndex = -1;
            mCurrentOnlineClientOnFocus = mOnlinePlayers_ClientIds[mCurrentClientIdIndex];
            LocalOnlinePlayer.Online_RestoreControlToPlayerOnFocus();
        }
        return lPendingFocusChange;
    }

    /// <summary>
    /// Opens a new general RPC round. If the previous round had not finished, the mismatch is
    /// logged, the counter dropped and any parked focus change applied. The warning timer restarts
    /// unless suppressed, and the fifteen-second forced unlock restarts as well.
    /// </summary>
    public void ResetRpcCallbackCounter(string aClientId, bool aDontCheckConsistency = false)
    {
        if (Instance.Debug_PrintOnlineRpcRequests)
        {
            Debug.Log("<<R<< RECEIVED callback from: " + aClientId);
        }

        if (mRpcCallback > 0)
        {
            LogToFileOrConsole("ERROR. Inconsistency with online players communication.", true);
            mRpcCallback = 0;
            CheckOnlinePendingChangeFocus();
        }

        mRpcCallback = 0;
        mAllClientsReady = false;

        if (Debug_PrintOnlineRpcCallbacks)
        {
            Debug.LogWarning("RESET Rpc (0/" + ((mOnlinePlayers_UniqueClientIds != null) ? mOnlinePlayers_UniqueClientIds.Count.ToString() : "0") + ") : " + aClientId);
        }

        //------- FATAL ERROR TIMEOUT RUTINE ---------------
        if (Debug_PrintOnlineConsistencyChecks) { Debug.LogWarning("> START consistency check 3"); } // PRINT
        StopCoroutine("CoCheckOnlinePlayersConsistency");
        if (!aDontCheckConsistency)
        {
            StartCoroutine("CoCheckOnlinePlayersConsistency");
        }
        StopCoroutine("CoScheduleControlRestore");
        StartCoroutine("CoScheduleControlRestore");

        if (mShowingErrorSpriteFlag)
        {
            EnableOrDisableOnlineCommErrorSprite(false);
        }
    }
    /// <summary>
    /// One reply per call. When replies reach the distinct client count, the round closes, time
    /// scale returns to 1 and either the queued callback runs or, when no input lock round is open,
    /// control is restored.
    /// </summary>
    public void ReceiveRpcCallback(string aClientId)
    {
        if (mRpcLoadedSceneCallback > 0)
        {
            LogToFileOrConsole("ERROR! Received Rpc callback during scene loading. Some messages won't arrive.", false, true);
        }

        mRpcCallback++;
        if (Debug_PrintOnlineRpcCallbacks)
        {
            Debug.LogWarning("RECEIVE Rpc (" + mRpcCallback + "/" + mOnlinePlayers_UniqueClientIds.Count + ") : " + aClientId);
        }

        if (mRpcCallback >= mOnlinePlayers_UniqueClientIds.Count)
        {
            mRpcCallback = 0;
            mAllClientsReady = true;
            Time.timeScale = 1;

            if (Debug_PrintOnlineRpcCallbacks)
            {
                Debug.LogWarning("RESET Rpc (0/" + mOnlinePlayers_UniqueClientIds.Count + ")" + ((mRpcInputLockCallback == 0) ? string.Empty : " - Waiting for InputLock..."));
            }
            
            // A queued callback replaces the control restore for this round and runs once; any
            // parked focus change waits for a later round.
            if (mQueuedCallback != null)
            {
                mQueuedCallback.Invoke();
                mQueuedCallback = null;
            }
            else if (mRpcInputLockCallback == 0)
            {
                #region FATAL ERROR TIMEOUT RUTINE
                if (Debug_PrintOnlineConsistencyChecks) { Debug.LogWarning("< STOP consistency check 4"); } // PRINT
                StopCoroutine("CoCheckOnlinePlayersConsistency");

                if (mShowingErrorSpriteFlag)
                {
                    EnableOrDisableOnlineCommErrorSprite(false);
                }

                StopCoroutine("CoScheduleControlRestore");
                StartCoroutine("CoScheduleControlRestore");
                #endregion

                if (!CheckOnlinePendingChangeFocus())
                {
                    LocalOnlinePlayer.Online_RestoreControlToPlayerOnFocus();
                }
            }
        }
        else
        {
            mAllClientsReady = false;
        }
    }

    /// <summary>
    /// Five seconds after a round opens without closing, a warning is logged and the error sprite
    /// shown; the round itself stays open.
    /// </summary>
    private IEnumerator CoCheckOnlinePlayersConsistency()
    {
        yield return new WaitForSeconds(5f);
        LogToFileOrConsole("TIMEOUT ERROR. Inconsistency with online players communication.", false, true);

        EnableOrDisableOnlineCommErrorSprite(true);
    }

    /// <summary>
    /// Starts the forced unlock loop by name, so the Stop calls elsewhere can end it.
    /// </summary>
    public void ScheduleControlRestore()
    {
        StartCoroutine("CoScheduleControlRestore");
    }
    /// <summary>
    /// Every fifteen seconds, the input lock round is forced closed, other peers are told to
    /// unlock, and control is restored when no general round is open. Each reset of either counter
    /// restarts it, so it fires only after fifteen quiet seconds; the flag stays set until online
    /// mode resets it.
    /// </summary>
    private IEnumerator CoScheduleControlRestore()
    {
        mIsScheduledControlRestore = true;
        while (true)
        {
            yield return new WaitForSeconds(15f);
            mRpcInputLockCallback = 0;
            mInputLockAllClientsReady = true;
            LocalOnlinePlayer.CallCmdOnline_InputLockWaitAction_Unlock();
            if (mRpcCallback == 0 && !CheckOnlinePendingChangeFocus())
            {
                LocalOnlinePlayer.Online_RestoreControlToPlayerOnFocus();
            }
        }
    }
    public bool IsScheduledControlRestore()
    {
        return mIsScheduledControlRestore;
    }

    /// <summary>
    /// Shows or hides the error sprite on the ready-state panel when the scene has one; showing it
    /// sets mShowingErrorSpriteFlag, which the reset and receive paths check before hiding it.
    /// </summary>
    public void EnableOrDisableOnlineCommErrorSprite(bool aEnableOrDisable)
    {
        GameObject lOnlineReadyStatePanel = GameObject.Find("Online_ReadyState_Panel");
        if (lOnlineReadyStatePanel != null)
        {
            Transform lEmojiReference = lOnlineReadyStatePanel.transform.Find("Online_CommErrorSprite");
            if (lEmojiReference != null)
            {
                UI2DSprite lOnlineCommErrorSprite = lEmojiReference.GetComponent<UI2DSprite>();
                if (lOnlineCommErrorSprite != null)
                {
                    lOnlineCommErrorSprite.enabled = aEnableOrDisable;
                    if (aEnableOrDisable)
                    {
                        mShowingErrorSpriteFlag = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Opens a new input lock round. An unfinished previous round is logged, peers are told to
    /// unlock and any parked focus change is applied before the counter starts again from 0.
    /// </summary>
    public void ResetRpcInputLockCallbackCounter(bool aDontCheckConsistency = false)
    {
        if (mRpcInputLockCallback > 0)
        {
            LogToFileOrConsole("ERROR. Inconsistency with online players communication.", false, true);
            LocalOnlinePlayer.CallCmdOnline_InputLockWaitAction_Unlock();
            mRpcInputLockCallback = 0;
            CheckOnlinePendingChangeFocus();
        }

        mRpcInputLockCallback = 0;
        mInputLockAllClientsReady = false;

        if (Debug_PrintOnlineRpcCallbacks)
        {
            Debug.LogWarning("RESET Rpc InputLock (0/" + ((mOnlinePlayers_UniqueClientIds != null) ? mOnlinePlayers_UniqueClientIds.Count.ToString() : "0") + ")");
        }

        //------- FATAL ERROR TIMEOUT RUTINE ---------------
        if (Debug_PrintOnlineConsistencyChecks) { Debug.LogWarning("> START consistency check 5"); } // PRINT
        StopCoroutine("CoCheckOnlinePlayersConsistency");
        if (!aDontCheckConsistency)
        {
            StartCoroutine("CoCheckOnlinePlayersConsistency");
        }

        if (mShowingErrorSpriteFlag)
        {
            EnableOrDisableOnlineCommErrorSprite(false);
        }
    }
    /// <summary>
    /// When all distinct clients have replied, peers are told to unlock; control is restored here
    /// only if no general round is open, otherwise ReceiveRpcCallback restores it when that round
    /// ends.
    /// </summary>
    public void ReceiveRpcInputLockCallback()
    {
        if (mRpcLoadedSceneCallback > 0)
        {
            LogToFileOrConsole("ERROR! Received Rpc callback during scene loading. Some messages won't arrive.", false, true);
        }

        mRpcInputLockCallback++;
        if (Debug_PrintOnlineRpcCallbacks)
        {
            Debug.LogWarning("RECEIVE Rpc InputLock (" + mRpcInputLockCallback + "/" + mOnlinePlayers_UniqueClientIds.Count + ")");
        }

        if (mRpcInputLockCallback >= mOnlinePlayers_UniqueClientIds.Count)
        {
            mRpcInputLockCallback = 0;
            mInputLockAllClientsReady = true;

            LocalOnlinePlayer.CallCmdOnline_InputLockWaitAction_Unlock();

            if (Debug_PrintOnlineRpcCallbacks)
            {
                Debug.LogWarning("RESET Rpc InputLock (0/" + mOnlinePlayers_UniqueClientIds.Count + ")" + ((mRpcCallback == 0) ? string.Empty : " - Waiting for Rpc..."));
            }

            if (mRpcCallback == 0)
            {
                #region Restore Controls
                if (Debug_PrintOnlineConsistencyChecks) { Debug.LogWarning("< STOP consistency check 6"); } // PRINT
                StopCoroutine("CoCheckOnlinePlayersConsistency");
                if (mShowingErrorSpriteFlag)
                {
                    EnableOrDisableOnlineCommErrorSprite(false);
                }

                StopCoroutine("CoScheduleControlRestore");
                StartCoroutine("CoScheduleControlRestore");
                #endregion

                if (!CheckOnlinePendingChangeFocus())
                {
                    LocalOnlinePlayer.Online_RestoreControlToPlayerOnFocus();
                }
            }
        }
        else
        {
            mInputLockAllClientsReady = false;
        }
    }
    /// <summary>
    /// True only when no input lock round is open and the last one completed; right after
    /// ResetRpcInputLockCallbackCounter it is false until all replies arrive.
    /// </summary>
    public bool CheckInputLockedCallbacks()
    {
        bool lRpcNonInputFlag = true;

        return (mRpcInputLockCallback == 0 && mInputLockAllClientsReady == lRpcNonInputFlag);
    }
    public bool IsWaitingForRpcCallbacks()
    {
        return (mRpcCallback > 0 || mRpcInputLockCallback > 0);
    }
    public bool IsWaitingForNonInputRpcCallbacks()
    {
        return mRpcCallback > 0;
    }
    public bool AreAllClientsReady()
    {
        return mAllClientsReady;
    }
    public bool AreInputLockAllClientsReady()
    {
        return mInputLockAllClientsReady;
    }

    /// <summary>
    /// Runs a load parked by LoadSceneDirectly once the previous load is fully acknowledged; the
    /// fields are cleared before the call so a new overlap can park again.
    /// </summary>
    private void CheckOnlinePendingErrorSceneToLoad()
    {
        if (mOnlinePendingErrorScene && !mOnlineWaitingForLoadedScene)
        {
            mOnlinePendingErrorScene = false;
            string lSceneToLoad = mOnlinePendingErrorSceneToLoad;
            mOnlinePendingErrorSceneToLoad = string.Empty;
            LoadSceneDirectly(lSceneToLoad);
        }
    }

    /// <summary>
    /// Names must be unique across the loaded scenes; a duplicate is logged and Debug.Break pauses
    /// the editor. The registry exists only in online mode.
    /// </summary>
    public void RegisterOnlineButton(string aButtonName, UIButton aButton)
    {
        if (!mOnlineButtonsDictionary.ContainsKey(aButtonName))
        {
            mOnlineButtonsDictionary.Add(aButtonName, aButton);
        }
        else
        {
            LogToFileOrConsole("HEY! Change button name to a unique one: " + aButtonName + ", " + aButton.GetInstanceID(), true);
            Debug.Break();
        }
    }
    public void UnregisterOnlineButton(string aButtonName)
    {
        UIButton lButton = null;
        if (mOnlineButtonsDictionary.TryGetValue(aButtonName, out lButton))
        {
            mOnlineButtonsDictionary.Remove(aButtonName);
        }
        else
        {
            LogToFileOrConsole("ERROR unregistering online button not present: " + aButtonName, true);
        }
    }
    /// <summary>
    /// Returns null for unknown names, which keeps a queued click or state waiting.
    /// </summary>
    public UIButton GetOnlineButtonByName(string aButtonName)
    {
        UIButton lButton = null;
        if (mOnlineButtonsDictionary.TryGetValue(aButtonName, out lButton))
        {
            return lButton;
        }
        return null;
    }

    /// <summary>
    /// Clicks received from other peers are queued by name and fired in Update once the button is
    /// registered, so a click that arrives before its scene finishes loading is not lost.
    /// </summary>
    public void SetPendingOnlineButtonClick(string aButtonName)
    {
        if (mOnlineButtonsPendingClick_Names == null)
        {
            mOnlineButtonsPendingClick_Names = new List<string>();
        }
        mOnlineButtonsPendingClick_Names.Add(aButtonName);
        mAreOnlineButtonsPendingClick = true;
        LogToFileOrConsole("> Pending button... " + aButtonName, false, true);
    }
    /// <summary>
    /// The three lists gain one entry together, so their indexes stay aligned for
    /// CheckOnlineButtonsPendingState.
    /// </summary>
    public void SetPendingOnlineButtonState(string aButtonName, int aStateEnum, bool aImmediateState)
    {
        if (mOnlineButtonsPendingState_Names == null)
        {
            mOnlineButtonsPendingState_Names = new List<string>();
            mOnlineButtonsPendingState_States = new List<int>();
            mOnlineButtonsPendingState_IsImmediate = new List<bool>();
        }
        mOnlineButtonsPendingState_Names.Add(aButtonName);
        mOnlineButtonsPendingState_States.Add(aStateEnum);
        mOnlineButtonsPendingState_IsImmediate.Add(aImmediateState);
        mAreOnlineButtonsPendingState = true;
    }

    /// <summary>
    /// Each registered entry is clicked and removed, and the method calls itself on the shorter
    /// list; entries whose buttons have not registered stay for a later frame.
    /// </summary>
    private void CheckOnlineButtonsPendingClick()
    {
        if (mAreOnlineButtonsPendingClick)
        {
            for (int i = 0; i < mOnlineButtonsPendingClick_Names.Count; i++)
            {
                UIButton lButton = GetOnlineButtonByName(mOnlineButtonsPendingClick_Names[i]);
                if (lButton != null)
                {
                    lButton.OnClick();
                    mOnlineButtonsPendingClick_Names.RemoveAt(i);
                    if (mOnlineButtonsPendingClick_Names.Count <= 0)
                    {
                        mAreOnlineButtonsPendingClick = false;
                    }
                    else
                    {
                        CheckOnlineButtonsPendingClick();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same scheme as the click queue, applying the stored state number as an NGUI button state and
    /// removing all three list entries together.
    /// </summary>
    private void CheckOnlineButtonsPendingState()
    {
        if (mAreOnlineButtonsPendingState)
        {
            for (int i = 0; i < mOnlineButtonsPendingState_Names.Count; i++)
            {
                UIButton lButton = GetOnlineButtonByName(mOnlineButtonsPendingState_Names[i]);
                if (lButton != null)
                {
                    lButton.SetState((UIButtonColor.State)mOnlineButtonsPendingState_States[i], mOnlineButtonsPendingState_IsImmediate[i]);
                    mOnlineButtonsPendingState_Names.RemoveAt(i);
                    mOnlineButtonsPendingState_States.RemoveAt(i);
                    mOnlineButtonsPendingState_IsImmediate.RemoveAt(i);
                    if (mOnlineButtonsPendingState_Names.Count <= 0)
                    {
                        mAreOnlineButtonsPendingState = false;
                    }
                    else
                    {
                        CheckOnlineButtonsPendingState();
                    }
                }
            }
        }
    }

    public void RegisterOnlineUITrigger(string aUITriggerName, UIEventTrigger aUITrigger)
    {
        if (!mOnlineUITriggersDictionary.ContainsKey(aUITriggerName))
        {
            mOnlineUITriggersDictionary.Add(aUITriggerName, aUITrigger);
        }
        else
        {
            LogToFileOrConsole("HEY! Change UITrigger name to a unique one: " + aUITriggerName + ", " + aUITrigger.GetInstanceID(), true);
            Debug.Break();
        }
    }
    public void UnregisterOnlineUITrigger(string aUITriggerName)
    {
        UIEventTrigger lUITrigger = null;
        if (mOnlineUITriggersDictionary.TryGetValue(aUITriggerName, out lUITrigger))
        {
            mOnlineUITriggersDictionary.Remove(aUITriggerName);
        }
        else
        {
            LogToFileOrConsole("ERROR unregistering online UITrigger not present: " + aUITriggerName, true);
        }
    }
    public UIEventTrigger GetOnlineUITriggerByName(string aUITriggerName)
    {
        UIEventTrigger lUITrigger = null;
        if (mOnlineUITriggersDictionary.TryGetValue(aUITriggerName, out lUITrigger))
        {
            return lUITrigger;
        }
        return null;
    }
    /// <summary>
    /// Hover changes are queued by name the same way as button clicks and applied once the trigger
    /// registers.
    /// </summary>
    public void SetPendingOnlineUITriggerState(string aUITriggerName, bool aIsHoverOver)
    {
        if (mOnlineUITriggersPending_Names == null)
        {
            mOnlineUITriggersPending_Names = new List<string>();
            mOnlineUITriggersPending_IsHoverOver = new List<bool>();
        }
        mOnlineUITriggersPending_Names.Add(aUITriggerName);
        mOnlineUITriggersPending_IsHoverOver.Add(aIsHoverOver);
        mAreOnlineUITriggersPending = true;
    }
    private void CheckOnlineUITriggersPending()
    {
        if (mAreOnlineUITriggersPending)
        {
            for (int i = 0; i < mOnlineUITriggersPending_Names.Count; i++)
            {
                UIEventTrigger lUITrigger = GetOnlineUITriggerByName(mOnlineUITriggersPending_Names[i]);
                if (lUITrigger != null)
                {
                    lUITrigger.OnHover(mOnlineUITriggersPending_IsHoverOver[i]);
                    mOnlineUITriggersPending_Names.RemoveAt(i);
                    mOnlineUITriggersPending_IsHoverOver.RemoveAt(i);
                    if (mOnlineUITriggersPending_Names.Count <= 0)
                    {
                        mAreOnlineUITriggersPending = false;
                    }
                    else
                    {
                        CheckOnlineUITriggersPending();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Both this flag and the local one must be true for the cursor to show; CheckCursor applies
    /// the change with its hide delay.
    /// </summary>
    public void SetCursorVisible(bool aVisible)
    {
        mCursorVisibleFlag = aVisible;
    }
    public void SetCursorVisible_Local(bool aVisible)
    {
        mCursorVisibleFlag_Local = aVisible;
    }

    /// <summary>
    /// Online, the generator is reseeded with the shared seed before each draw, so every peer gets
    /// the same value for the same range, then reseeded from the clock's milliseconds so other
    /// random calls do not follow the shared seed. The upper bound is exclusive: (0, 8) gives 0 to
    /// 7.
    /// </summary>
    public int GetPrearrangedRandom(int aFrom, int aTo)
    {
        if (IsInOnlineMode)
        {
            UnityEngine.Random.InitState(OnlineRandomSeedSynced);
            int lRandomValue = UnityEngine.Random.Range(aFrom, aTo);
            UnityEngine.Random.InitState(System.DateTime.Now.Millisecond);
            return lRandomValue;
        }
        return UnityEngine.Random.Range(aFrom, aTo);
    }

    /// <summary>
    /// Returns every online field to its offline value, unlocks input, shows the cursor and stops
    /// both timing coroutines, so a later online session starts clean.
    /// </summary>
    private void FinishOnlineMode_ResetVariables()
    {
        InputManager.Instance.IsFullyDisabled = false;
        IsInputLocked = false;

        mCursorVisibleFlag = true;
        mCursorVisibleFlag_Local = true;
        mCursorCooldownFlag = true;
        mCursorCooldownCheckTemp = false;
        mCursorCooldown = 0f;

        mCurrentOnlineClientOnFocus = string.Empty;
        mCurrentClientIdIndex = -1;
        mOnlinePlayers_ClientIds = null;
        mOnlinePlayers_UniqueClientIds = null;
        mOnlinePlayers_PlayerColorAssignedToClientIds = null;
        mNumberOfLobbyPlayers = 0;

        mOnlineWaitingForLoadedScene = false;
        mOnlinePendingErrorScene = false;
        mOnlinePendingErrorSceneToLoad = string.Empty;

        LocalOnlinePlayer = null;
        IsOnlineServer = false;
        mOnlineLoadedSceneFlag = string.Empty;

        mRpcLoadedSceneCallback = 0;
        mRpcCallback = 0;
        mRpcInputLockCallback = 0;

        mAllClientsReady = false;
        mInputLockAllClientsReady = false;

        mOnlineLocalPlayersCount = 0;

        mOnlineButtonsDictionary = null;
        mAreOnlineButtonsPendingClick = false;
        mOnlineButtonsPendingClick_Names = null;
        mAreOnlineButtonsPendingState = false;
        mOnlineButtonsPendingState_Names = null;
        mOnlineButtonsPendingState_States = null;
        mOnlineButtonsPendingState_IsImmediate = null;

        mOnlineUITriggersDictionary = null;
        mAreOnlineUITriggersPending = false;
        mOnlineUITriggersPending_Names = null;
        mOnlineUITriggersPending_IsHoverOver = null;

        mOnlinePendingChangePlayerWithFocusIndex = -1;
        mOnlinePendingChangePlayerOrder = null;

        mQueuedCallback = null;

        mIsScheduledControlRestore = false;
        
        StopCoroutine("CoCheckOnlinePlayersConsistency");
        StopCoroutine("CoScheduleControlRestore");
    }
    /// <summary>
    /// Creates the registries that online buttons and triggers register into, and clears the queued
    /// callback, finishing flag and both coroutines left from any earlier session.
    /// </summary>
    private void StartOnlineMode_ResetVariables()
    {
        mOnlineButtonsDictionary = new Dictionary<string, UIButton>();
        mOnlineUITriggersDictionary = new Dictionary<string, UIEventTrigger>();
        mQueuedCallback = null;

        mIsScheduledControlRestore = false;

        mOnlineFinishingGame = false;

        StopCoroutine("CoCheckOnlinePlayersConsistency");
        StopCoroutine("CoScheduleControlRestore");
    }

    /// <summary>
    /// Only raises the flag; the teardown happens in OnSceneLoaded when Logo next loads, which also
    /// clears it.
    /// </summary>
    public void SetOnlineFatalError()
    {
        mOnlineFatalErrorFlag = true;
    }
    public bool IsOnlineFatalError()
    {
        return mOnlineFatalErrorFlag;
    }

    /// <summary>
    /// While true, a non-server peer may also trigger LoadSceneWithLoading; starting online mode
    /// clears it.
    /// </summary>
    public void SetOnlineFinishingGame(bool aValue)
    {
        mOnlineFinishingGame = aValue;
    }


    //--------------------

    public void RegisterProgress_SeenEvent(string aEventName, int aEventChoiceEnum)
    {
        if (Progress_EventsSeenAllTime_EventName == null)
        {
            Progress_EventsSeenAllTime_EventName = new List<string>();
            Progress_EventsSeenAllTime_Choices = new List<bool[]>();
        }

        if (!Progress_EventsSeenAllTime_EventName.Contains(aEventName))
        {
            if (GameManager.Instance != null)
            {
                GameManager.Instance.RegisterThisRunProgress_NewEvent();
                GameManager.Instance.RegisterThisRunProgress_NewOutcomes(1);
            }
            bool[] lChoices = new bool[4];
            lChoices[0] = false;
            lChoices[1] = false;
            lChoices[2] = false;
            lChoices[3] = false;

            if (aEventChoiceEnum >= 0 && aEventChoiceEnum < 4)
            {
                lChoices[aEventChoiceEnum] = true;
            }

            Progress_EventsSeenAllTime_EventName.Add(aEventName);
            Progress_EventsSeenAllTime_Choices.Add(lChoices);
        }
        else
        {
            int lIndex = Progress_EventsSeenAllTime_EventName.IndexOf(aEventName);

            if (Progress_EventsSeenAllTime_Choices[lIndex][0] && Progress_EventsSeenAllTime_Choices[lIndex][1] && Progress_EventsSeenAllTime_Choices[lIndex][2] && Progress_EventsSeenAllTime_Choices[lIndex][3])
            {
                return;
            }

            bool[] lChoices = new bool[4];
            lChoices[0] = false;
            lChoices[1] = false;
            lChoices[2] = false;
            lChoices[3] = false;

            if (aEventChoiceEnum >= 0 && aEventChoiceEnum < 4)
            {
                lChoices[aEventChoiceEnum] = true;
            }

            int lChoicesSeenNow = 0;
            if (lChoices[0] && !Progress_EventsSeenAllTime_Choices[lIndex][0])
            {
                lChoicesSeenNow++;
            }
            if (lChoices[1] && !Progress_EventsSeenAllTime_Choices[lIndex][1])
            {
                lChoicesSeenNow++;
            }
            if (lChoices[2] && !Progress_EventsSeenAllTime_Choices[lIndex][2])
            {
                lChoicesSeenNow++;
            }
            if (lChoices[3] && !Progress_EventsSeenAllTime_Choices[lIndex][3])
            {
                lChoicesSeenNow++;
            }

            if (GameManager.Instance != null)
            {
                GameManager.Instance.RegisterThisRunProgress_NewOutcomes(lChoicesSeenNow);
            }

            lChoices[0] = lChoices[0] || Progress_EventsSeenAllTime_Choices[lIndex][0];
            lChoices[1] = lChoices[1] || Progress_EventsSeenAllTime_Choices[lIndex][1];
            lChoices[2] = lChoices[2] || Progress_EventsSeenAllTime_Choices[lIndex][2];
            lChoices[3] = lChoices[3] || Progress_EventsSeenAllTime_Choices[lIndex][3];

            Progress_EventsSeenAllTime_Choices[lIndex] = lChoices;
        }
    }
    /// <summary>
    /// Records each event name once, whatever the number of calls.
    /// </summary>
    public void RegisterProgress_SeenEventWithCoven(string aEventName)
    {
        if (Progress_EventsSeenWithCoven_EventName == null)
        {
            Progress_EventsSeenWithCoven_EventName = new List<string>();
        }

        if (!Progress_EventsSeenWithCoven_EventName.Contains(aEventName))
        {
            Progress_EventsSeenWithCoven_EventName.Add(aEventName);
        }
    }
    /// <summary>
    /// Each distinct item name counts once, and reaching 17 distinct names sets the SHOPAHOLIC
    /// achievement.
    /// </summary>
    public void RegisterProgress_ItemBought(string aItemName)
    {
        if (Progress_ItemsBought_ItemName == null)
        {
            Progress_ItemsBought_ItemName = new List<string>();
        }

        if (!Progress_ItemsBought_ItemName.Contains(aItemName))
        {
            Progress_ItemsBought_ItemName.Add(aItemName);

			if (Progress_ItemsBought_ItemName.Count >= 17)
			{
				SteamWrapper.Instance.SetAchievement (NGameConstants.EAchievement.SHOPAHOLIC);
			}
        }
    }
    public void RegisterProgress_ChallengeSeen(int aChallengeId)
    {
        if (Progress_ChallengesSeenAllTime == null)
        {
            Progress_ChallengesSeenAllTime = new List<int>();
        }

        if (!Progress_ChallengesSeenAllTime.Contains(aChallengeId))
        {
            Progress_ChallengesSeenAllTime.Add(aChallengeId);
        }
    }

    /// <summary>
    /// Counts successes per NPC name. The string "NONE" sets a different achievement from a named
    /// NPC, and six distinct names set POLYAMOROUS.
    /// </summary>
    public void RegisterProgress_SuccessEnding(string aNpc)
    {
        if (Progress_SuccessEndingsSeenAllTime_Npc == null)
        {
            Progress_SuccessEndingsSeenAllTime_Npc = new List<string>();
            Progress_SuccessEndingsSeenAllTime_Count = new List<int>();
        }

        if (!Progress_SuccessEndingsSeenAllTime_Npc.Contains(aNpc))
        {
            Progress_SuccessEndingsSeenAllTime_Npc.Add(aNpc);
            Progress_SuccessEndingsSeenAllTime_Count.Add(1);
        }
        else
        {
            int lIndex = Progress_SuccessEndingsSeenAllTime_Npc.IndexOf(aNpc);
            Progress_SuccessEndingsSeenAllTime_Count[lIndex]++;
        }

		if (aNpc == "NONE")
		{
			SteamWrapper.Instance.SetAchievement(NGameConstants.EAchievement.GOOD_ON_MY_OWN);
		}
		else
		{
			SteamWrapper.Instance.SetAchievement(NGameConstants.EAchievement.CASANOVA);
		}
		if (Progress_SuccessEndingsSeenAllTime_Npc.Count >= 6) // 6 because every votable NPC can have one
		{
			SteamWrapper.Instance.SetAchievement (NGameConstants.EAchievement.POLYAMOROUS);
		}
    }
    /// <summary>
    /// Mirrors RegisterProgress_SuccessEnding with the failure lists and achievements.
    /// </summary>
    public void RegisterProgress_FailureEnding(string aNpc)
    {
        if (Progress_FailureEndingsSeenAllTime_Npc == null)
        {
            Progress_FailureEndingsSeenAllTime_Npc = new List<string>();
            Progress_FailureEndingsSeenAllTime_Count = new List<int>();
        }

        if (!Progress_FailureEndingsSeenAllTime_Npc.Contains(aNpc))
        {
            Progress_FailureEndingsSeenAllTime_Npc.Add(aNpc);
            Progress_FailureEndingsSeenAllTime_Count.Add(1);
        }
        else
        {
            int lIndex = Progress_FailureEndingsSeenAllTime_Npc.IndexOf(aNpc);
            Progress_FailureEndingsSeenAllTime_Count[lIndex]++;
        }

		if (aNpc == "NONE")
		{
			SteamWrapper.Instance.SetAchievement(NGameConstants.EAchievement.FOREVER_ALONE);
		}
		else
		{
			SteamWrapper.Instance.SetAchievement(NGameConstants.EAchievement.EPIC_LOSER);
		}
		if (Progress_FailureEndingsSeenAllTime_Npc.Count >= 6) // 6 because every votable NPC can have one
		{
			SteamWrapper.Instance.SetAchievement (NGameConstants.EAchievement.BEST_AT_FAILING);
		}
    }
    /// <summary>
    /// Ghost variants count as one ending, orgy variants as one, and a name ending in "_EXTRA" plus
    /// a suffix pairs with its base name, so once "X" is known, "X_EXTRA1" adds no new ending. The
    /// achievement and run counter need GameManager, but the name is stored either way, and a
    /// repeat only raises its count.
    /// </summary>
    public void RegisterProgress_SecretEnding(string aEventName, string aNpc)
    {
        if (Progress_SecretEndingsSeenAllTime_EventName == null)
        {
            Progress_SecretEndingsSeenAllTime_EventName = new List<string>();
            Progress_SecretEndingsSeenAllTime_Npc = new List<string>();
            Progress_SecretEndingsSeenAllTime_Count = new List<int>();
        }

        if (!Progress_SecretEndingsSeenAllTime_EventName.Contains(aEventName))
        {
            if (GameManager.Instance != null)
            {
                bool lNewOne = true;
                if (aEventName.Contains("secretending_ghost"))
                {
                    for (int i = 0; i < Progress_SecretEndingsSeenAllTime_EventName.Count; i++)
                    {
                        if (Progress_SecretEndingsSeenAllTime_EventName[i].Contains("secretending_ghost"))
                        {
                            lNewOne = false;
                            break;
                        }
                    }
                }
                else if (aEventName.Contains("secretending_orgy"))
                {
                    for (int i = 0; i < Progress_SecretEndingsSeenAllTime_EventName.Count; i++)
                    {
                        if (Progress_SecretEndingsSeenAllTime_EventName[i].Contains("secretending_orgy"))
                        {
                            lNewOne = false;
                            break;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < Progress_SecretEndingsSeenAllTime_EventName.Count; i++)
                    {
                        if (aEventName.Contains("_EXTRA"))
                        {
                            if (aEventName.Substring(0, aEventName.IndexOf("_EXTRA")) == Progress_SecretEndingsSeenAllTime_EventName[i])
                            {
                                lNewOne = false;
                                break;
                            }
                        }
                        else
                        {
                            if (Progress_SecretEndingsSeenAllTime_EventName[i].Contains("_EXTRA") && Progress_SecretEndingsSeenAllTime_EventName[i].Substring(0, Progress_SecretEndingsSeenAllTime_EventName[i].IndexOf("_EXTRA")) == aEventName)
                            {
                                lNewOne = false;
                                break;
                            }
                        }
                    }
                }

                if (lNewOne)
                {
					SteamWrapper.Instance.SetAchievement(NGameConstants.EAchievement.THAT_WAS_UNEXPECTED);
				    GameManager.Instance.RegisterThisRunProgress_NewSecretEnding();
                } 
            }

            Progress_SecretEndingsSeenAllTime_EventName.Add(aEventName);
            Progress_SecretEndingsSeenAllTime_Npc.Add(aNpc);
            Progress_SecretEndingsSeenAllTime_Count.Add(1);
        }
        else
        {
            int lIndex = Progress_SecretEndingsSeenAllTime_EventName.IndexOf(aEventName);
            Progress_SecretEndingsSeenAllTime_Count[lIndex]++;
        }
    }

    /// <summary>
    /// Names already recorded are ignored, so only newly met unlockables join the popup queue;
    /// mUnlockedThisRun must exist, and CheckUnlockables creates it.
    /// </summary>
    public void RegisterProgress_UnlockableUnlocked(CUnlockableConditions aUnlockable)
    {
        if (Progress_UnlockablesUnlocked == null)
        {
            Progress_UnlockablesUnlocked = new List<string>();
        }

        if (!Progress_UnlockablesUnlocked.Contains(aUnlockable.cUnlockableNameId))
        {
            LogToFileOrConsole("UNLOCKABLE UNLOCKED! " + aUnlockable.cUnlockableNameId);
            Progress_UnlockablesUnlocked.Add(aUnlockable.cUnlockableNameId);
            mUnlockedThisRun.Add(aUnlockable);
        }
    }

    /// <summary>
    /// A repeated event overwrites its penalty rather than adding to it.
    /// </summary>
    public void RegisterProgress_BigPlotlinePenalty(string aEventName, int aPenalty)
    {
        if (Progress_BigPlotlinePenalties_EventName == null)
        {
            Progress_BigPlotlinePenalties_EventName = new List<string>();
            Progress_BigPlotlinePenalties_Penalty = new List<int>();
        }

        if (!Progress_BigPlotlinePenalties_EventName.Contains(aEventName))
        {
            Progress_BigPlotlinePenalties_EventName.Add(aEventName);
            Progress_BigPlotlinePenalties_Penalty.Add(aPenalty);
        }
        else
        {
            int lIndex = Progress_BigPlotlinePenalties_EventName.IndexOf(aEventName);
            Progress_BigPlotlinePenalties_Penalty[lIndex] = aPenalty;
        }
    }
    /// <summary>
    /// Each call lowers the penalty by one and removes the pair at 0: a penalty of 2 disappears
    /// after two calls.
    /// </summary>
    public void RegisterProgress_ReduceBigPlotlinePenalty(string aEventName)
    {
        if (Progress_BigPlotlinePenalties_EventName != null && Progress_BigPlotlinePenalties_EventName.Contains(aEventName))
        {
            int lIndex = Progress_BigPlotlinePenalties_EventName.IndexOf(aEventName);
            Progress_BigPlotlinePenalties_Penalty[lIndex]--;
            if (Progress_BigPlotlinePenalties_Penalty[lIndex] <= 0)
            {
                Progress_BigPlotlinePenalties_EventName.RemoveAt(lIndex);
                Progress_BigPlotlinePenalties_Penalty.RemoveAt(lIndex);
            }
        }
    }

    public void RegisterProgress_ThanksForPlayingImageSeen(string aImageName)
    {
        if (Progress_ThanksForPlayingImagesSeen == null)
        {
            Progress_ThanksForPlayingImagesSeen = new List<string>();
        }

        if (!Progress_ThanksForPlayingImagesSeen.Contains(aImageName))
        {
            Progress_ThanksForPlayingImagesSeen.Add(aImageName);
        }
    }

    //--------------------

    public void CheckUnlockables()
    {
        if (mUnlockedThisRun == null)
        {
            mUnlockedThisRun = new List<CUnlockableConditions>();
        }
        else
        {
            mUnlockedThisRun.Clear();
        }

        if (LockedItems == null)
        {
            LockedItems = new List<string>();
        }
        else
        {
            LockedItems.Clear();
        }

        if (LockedEvents == null)
        {
            LockedEvents = new List<string>();
        }
        else
        {
            LockedEvents.Clear();
        }

        for (int i = 0; i < UnlockablesConditions.Length; i++)
        {
            switch (UnlockablesConditions[i].cUnlockableType)
            {
                case NGameConstants.EUnlockableType.Item:
                    if (!CheckUnlockableRequirements(UnlockablesConditions[i].cUnlockableRequirements))
                    {
                        LockedItems.Add(UnlockablesConditions[i].cUnlockableData.ToLower());
                    }
                    else
                    {
                        RegisterProgress_UnlockableUnlocked(UnlockablesConditions[i]);
                    }
                    break;

                case NGameConstants.EUnlockableType.Event:
                    if (!CheckUnlockableRequirements(UnlockablesConditions[i].cUnlockableRequirements))
                    {
                        LockedEvents.Add(UnlockablesConditions[i].cUnlockableData);
                    }
                    else
                    {
                        RegisterProgress_UnlockableUnlocked(UnlockablesConditions[i]);
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// All requirements must hold, so an empty array means unlocked. EventsSeen compares a
    /// percentage: 30 of 120 events is 25 %, meeting a requirement of 25. NPC names are upper-cased
    /// before comparison, and "ALLNPCS" needs every LovableNpcs name present.
    /// </summary>
    private bool CheckUnlockableRequirements(CUnlockableRequirement[] aRequirements)
    {
        for (int i = 0; i < aRequirements.Length; i++)
        {
            switch (aRequirements[i].cUnlockableRequirementType)
            {
                case NGameConstants.EUnlockableRequirementType.EventsSeen:
                    if (Progress_EventsSeenAllTime_EventName == null)
                    {
                        return false;
                    }
                    float lPercent = (Progress_EventsSeenAllTime_EventName.Count * 100f) / EventsTotalCountForUnlockables;
                    if (Progress_EventsSeenAllTime_EventName.Count <= 0 || lPercent < aRequirements[i].cUnlockableRequirementNumericalData)
                    {
                        return false;
                    }
                    break;
                case NGameConstants.EUnlockableRequirementType.EventsSeenWithNpc:
                    if (Progress_EventsSeenWithCoven_EventName == null)
                    {
                        return false;
                    }
                    if (Progress_EventsSeenWithCoven_EventName.Count < aRequirements[i].cUnlockableRequirementNumericalData)
                    {
                        return false;
                    }
                    break;
                case NGameConstants.EUnlockableRequirementType.SecretEndingWithNpc:
                    if (Progress_SecretEndingsSeenAllTime_Npc == null)
                    {
                        return false;
                    }
                    string lSecretEndingNpcRequirement = aRequirements[i].cUnlockableRequirementData.ToUpper();
                    if(lSecretEndingNpcRequirement != "ALLNPCS")
                    {
                        bool lFound = false;
                        for (int j = 0; j < Progress_SecretEndingsSeenAllTime_Npc.Count; j++)
                        {
                            if (Progress_SecretEndingsSeenAllTime_Npc[j] == lSecretEndingNpcRequirement)
                            {
                                lFound = true;
                                break;
                            }
                        }
                        if (!lFound)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        List<string> lLovableNpcsLeftToCheck = new List<string>(NGameConstants.GameConstants.LovableNpcs);
                        for (int j = 0; j < Progress_SecretEndingsSeenAllTime_Npc.Count; j++)
                        {
                            if (lLovableNpcsLeftToCheck.Contains(Progress_SecretEndingsSeenAllTime_Npc[j]))
                            {
                                lLovableNpcsLeftToCheck.Remove(Progress_SecretEndingsSeenAllTime_Npc[j]);
                                if (lLovableNpcsLeftToCheck.Count <= 0)
                                {
                                    break;
                                }
                            }
                        }
                        if (lLovableNpcsLeftToCheck.Count > 0)
                        {
                            return false;
                        }
                    }
                    break;
                case NGameConstants.EUnlockableRequirementType.SuccessEndingWithNpc:
                    if (Progress_SuccessEndingsSeenAllTime_Npc == null)
                    {
                        return false;
                    }
                    string lSuccessEndingNpcRequirement = aRequirements[i].cUnlockableRequirementData.ToUpper();
                    if(lSuccessEndingNpcRequirement != "ALLNPCS")
                    {
                        bool lFound = false;
                        for (int j = 0; j < Progress_SuccessEndingsSeenAllTime_Npc.Count; j++)
                        {
                            if (Progress_SuccessEndingsSeenAllTime_Npc[j] == lSuccessEndingNpcRequirement)
                            {
                                lFound = true;
                                break;
                            }
                        }
                        if (!lFound)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        List<string> lLovableNpcsLeftToCheck = new List<string>(NGameConstants.GameConstants.LovableNpcs);
                        for (int j = 0; j < Progress_SuccessEndingsSeenAllTime_Npc.Count; j++)
                        {
                            if (lLovableNpcsLeftToCheck.Contains(Progress_SuccessEndingsSeenAllTime_Npc[j]))
                            {
                                lLovableNpcsLeftToCheck.Remove(Progress_SuccessEndingsSeenAllTime_Npc[j]);
                                if (lLovableNpcsLeftToCheck.Count <= 0)
                                {
                                    break;
                                }
                            }
                        }
                        if (lLovableNpcsLeftToCheck.Count > 0)
                        {
                            return false;
                        }
                    }
                    break;
                // Either list can satisfy the NPC; for "ALLNPCS" each lovable NPC may come from
                // success endings or secret endings, so missing ones in one list can be covered by
                // the other.
                case NGameConstants.EUnlockableRequirementType.SuccessOrSecretEndingWithNpc:
                    string lUnlockableNpcRequirement = aRequirements[i].cUnlockableRequirementData.ToUpper();
                    if(lUnlockableNpcRequirement != "ALLNPCS")
                    {
                        bool lFound = false;
                        if (Progress_SuccessEndingsSeenAllTime_Npc != null)
                        {
                            for (int j = 0; j < Progress_SuccessEndingsSeenAllTime_Npc.Count; j++)
                            {
                                if (Progress_SuccessEndingsSeenAllTime_Npc[j] == lUnlockableNpcRequirement)
                                {
                                    lFound = true;
                                    break;
                                }
                            }
                        }
                        if (!lFound && Progress_SecretEndingsSeenAllTime_Npc != null)
                        {
                            for (int j = 0; j < Progress_SecretEndingsSeenAllTime_Npc.Count; j++)
                            {
                                if (Progress_SecretEndingsSeenAllTime_Npc[j] == lUnlockableNpcRequirement)
                                {
                                    lFound = true;
                                    break;
                                }
                            }
                        }
                        if (!lFound)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        List<string> lLovableNpcsLeftToCheck = new List<string>(NGameConstants.GameConstants.LovableNpcs);
                        if (Progress_SuccessEndingsSeenAllTime_Npc != null)
                        {
                            for (int j = 0; j < Progress_SuccessEndingsSeenAllTime_Npc.Count; j++)
                            {
                                if (lLovableNpcsLeftToCheck.Contains(Progress_SuccessEndingsSeenAllTime_Npc[j]))
                                {
                                    lLovableNpcsLeftToCheck.Remove(Progress_SuccessEndingsSeenAllTime_Npc[j]);
                                    if (lLovableNpcsLeftToCheck.Count <= 0)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        if (lLovableNpcsLeftToCheck.Count > 0 && Progress_SecretEndingsSeenAllTime_Npc != null)
                        {
                            for (int j = 0; j < Progress_SecretEndingsSeenAllTime_Npc.Count; j++)
                            {
                                if (lLovableNpcsLeftToCheck.Contains(Progress_SecretEndingsSeenAllTime_Npc[j]))
                                {
                                    lLovableNpcsLeftToCheck.Remove(Progress_SecretEndingsSeenAllTime_Npc[j]);
                                    if (lLovableNpcsLeftToCheck.Count <= 0)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        if (lLovableNpcsLeftToCheck.Count > 0)
                        {
                            return false;
                        }
                    }
                    break;
                case NGameConstants.EUnlockableRequirementType.SecretEndingsCount:
                    if (Progress_SecretEndingsSeenAllTime_EventName == null)
                    {
                        return false;
                    }
                    if (Progress_SecretEndingsSeenAllTime_EventName.Count < aRequirements[i].cUnlockableRequirementNumericalData)
                    {
                        return false;
                    }
                    break;
                case NGameConstants.EUnlockableRequirementType.BuyShopItems:
                    if (Progress_ItemsBought_ItemName == null)
                    {
                        return false;
                    }
                    if (Progress_ItemsBought_ItemName.Count < aRequirements[i].cUnlockableRequirementNumericalData)
                    {
                        return false;
                    }
                    break;
            }
        }
        return true;
    }
    /// <summary>
    /// Waits one frame, then shows the next queued unlock; call it again after each popup to show
    /// the rest.
    /// </summary>
    public void CheckMoreUnlockablesThisRun()
    {
        StartCoroutine(CoCheckShowUnlockUI());
    }

    /// <summary>
    /// Stored until the next completed general round, replacing any callback queued before.
    /// </summary>
    public void QueueCallback(System.Action aCallback)
    {
        mQueuedCallback = aCallback;
    }

    private IEnumerator CoCheckShowUnlockUI()
    {
        yield return null;
        CheckShowUnlockUI();
    }
    /// <summary>
    /// Shows at most one popup per call, for the front of the queue, under the first NGUI root; the
    /// entry is removed even when no root exists.
    /// </summary>
    private void CheckShowUnlockUI()
    {
        if (mUnlockedThisRun.Count > 0)
        {
            if (UIRoot.list != null && UIRoot.list.Count > 0 && UIRoot.list[0] != null)
            {
                GameObject lUnlockUI = Instantiate(Resources.Load("Prefabs/UI/UnlockUI"), UIRoot.list[0].transform) as GameObject;
                UnlockScreenManager lUnlockScreenManager = lUnlockUI.GetComponent<UnlockScreenManager>();
                lUnlockScreenManager.labelToChange.text = mUnlockedThisRun[0].cDescription.ToUpper();
                lUnlockScreenManager.spriteToChange.sprite2D = mUnlockedThisRun[0].cSprite;
            }
            mUnlockedThisRun.RemoveAt(0);
        }
    }

    //--------------------

    private void CheckChangeSceneLabelsTextByLanguage(string aSceneName, bool aIsFromLoadScene)
    {
        Dictionary<string, string> lLabelsText = ConstructLabelsTextDictionary(aSceneName);
        bool lReplaceLabels = (lLabelsText != null && lLabelsText.Count > 0 && (!aIsFromLoadScene || GameLanguage != NGameConstants.ELanguage.English));
        UILabel[] lLabels = GetSceneLabels();

        for (int i = 0; i < lLabels.Length; i++)
        {
            if (aIsFromLoadScene)
            {
                lLabels[i].SaveOriginalFont();
            }

            string lSearchLabel;

            if (lReplaceLabels && lLabelsText.TryGetValue(lLabels[i].name + "|" + lLabels[i].transform.parent.name, out lSearchLabel))
            {
                if (lSearchLabel != string.Empty)
                {
                    lLabels[i].text = lSearchLabel.Replace("[n]", "\n");
                    lLabels[i].RemoveFromPanel();
                    lLabels[i].MarkAsChanged();
                }
            }
        }
    }

    /// <summary>
    /// Reads a tab-separated file named after the scene: key, English, Chinese, then Russian. A
    /// missing translation column falls back to English, and a missing file returns null with a
    /// warning. A repeated key throws, since Dictionary.Add rejects duplicates.
    /// </summary>
    private Dictionary<string, string> ConstructLabelsTextDictionary(string aSceneName)
    {
        StreamReader lStreamReader = null;

        try
        {
            lStreamReader = new StreamReader(Application.dataPath + "/Resources/LabelsLanguageFiles/" + aSceneName + ".tsv", Encoding.UTF8);
        }
        catch
        {
            LogToFileOrConsole("ERROR opening file! No .tsv File found: " + Application.dataPath + "/Resources/LabelsLanguageFiles/" + aSceneName + ".tsv", false, true);
            return null;
        }

        Dictionary<string, string> lLabelsTexts = new Dictionary<string, string>();
        string line;
        char[] lSplitter = new char[] { '\t' };
        while ((line = lStreamReader.ReadLine()) != null)
        {
            string[] lLineFields = line.Split(lSplitter);
            string lLabelText = string.Empty;

            switch (GameLanguage)
            {
                case NGameConstants.ELanguage.English:
                    lLabelText = (lLineFields.Length >= 2) ? lLineFields[1] : string.Empty;
                    break;
                case NGameConstants.ELanguage.Chinese:
                    lLabelText = (lLineFields.Length >= 3) ? lLineFields[2] : lLineFields[1];
                    break;
                case NGameConstants.ELanguage.Russian:
                    lLabelText = (lLineFields.Length >= 4) ? lLineFields[3] : lLineFields[1];
                    break;
                default:
                    Debug.LogError("UNDEFINED LANGUAGE!");
                    lLabelText = lLineFields[1];
                    break;
            }
            lLabelsTexts.Add(lLineFields[0], lLabelText);
        }
        lStreamReader.Close();

        return lLabelsTexts;
    }

    /// <summary>
    /// FindObjectsOfTypeAll also returns inactive labels, so hidden panels are translated before
    /// they appear.
    /// </summary>
    private static UILabel[] GetSceneLabels()
    {
        var lRootedObjects = Resources.FindObjectsOfTypeAll(typeof(UILabel));
        List<UILabel> lSceneRootedlLabels = new List<UILabel>();

        for (int i = 0; i < lRootedObjects.Length; i++)
        {
            if (lRootedObjects[i] as UILabel != null)
            {
                lSceneRootedlLabels.Add(lRootedObjects[i] as UILabel);
            }
        }

        return lSceneRootedlLabels.ToArray();
    }

    /// <summary>
    /// The online popup flag lasts only for one session and is removed on quit.
    /// </summary>
    private void OnApplicationQuit()
    {
        PlayerPrefs.DeleteKey("OnlinePopup");
    }
}
