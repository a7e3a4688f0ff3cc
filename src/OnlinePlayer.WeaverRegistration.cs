/*
 * Binds network message ids to static handlers for this behaviour's commands and client RPCs. The
 * static constructor stores each id in its kCmd or kRpc field and at once registers a delegate
 * under that id and the OnlinePlayer type, so each assignment and its registration must stay
 * together. When a command arrives on the server, UNET calls the matching InvokeCmd handler with
 * the target behaviour and a reader. The handler refuses to run unless a server is active. It then
 * reads the arguments in the order the sender wrote them and calls the instance method.
 */
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// What the UNET weaver adds to OnlinePlayer: the message ids of every [Command] and [ClientRpc]
/// (FNV-1a of "OnlinePlayer:Cmd:"/"OnlinePlayer:Rpc:" + method name), the static constructor
/// that registers their Invoke handlers, and the InvokeCmd handlers of OnlinePlayer.cs and OnlinePlayer.PrepareGameCharacters.cs.
/// </summary>
public partial class OnlinePlayer : NetworkBehaviour
{
    #region Message ids

    /// <summary>
    /// Command ids begin here. Each field is static, so one value is shared by every OnlinePlayer
    /// instance. It stays 0 until the static constructor assigns it. C# runs that constructor
    /// before any static member is first used or any instance is created, so code that sends or
    /// dispatches a command sees the assigned id and never the default.
    /// </summary>
    private static int kCmdCmdStartOnlineMode;
    private static int kCmdCmdOnlineError_EndOnlineMode;
    /// <summary>
    /// This command and the three focus ids after it have no kRpc field with the same suffix among
    /// the RPC ids below. Most other commands here share a suffix with an RPC id, and the names
    /// differ only in the kCmdCmd versus kRpcRpc prefix.
    /// </summary>
    private static int kCmdCmdRpcCallback;
    private static int kCmdCmdOnline_NotifyPlayerFocusChangeAction;
    private static int kCmdCmdOnline_ChangeFocusToPlayerColor;
    private static int kCmdCmdOnline_ChangeFocusToServer;
    private static int kCmdCmdOnline_RestoreControlToPlayerOnFocus;
    /// <summary>
    /// Like the focus ids above, this id and the input-lock start-point id have no RPC id with the
    /// same suffix. The RPC ids whose names mention the input lock are
    /// kRpcRpcInputLockWaitAction_Start and kRpcRpcOnline_InputLockWaitAction_Unlock.
    /// </summary>
    private static int kCmdCmdRpcLoadedSceneCallback;
    private static int kCmdCmdInputLockWaitAction_ReachStartPoint;
    private static int kCmdCmdOnline_InputLockWaitAction_Unlock;
    /// <summary>
    /// The handlers below show each payload: one packed int for the emoji, two strings for the
    /// click, string, string, int and bool for the button state, and string, string and bool for
    /// the hover.
    /// </summary>
    private static int kCmdCmdSendOnlineEmoji;
    private static int kCmdCmdOnClickButton;
    private static int kCmdCmdSetButtonState;
    private static int kCmdCmdSetUITriggerHover;
    /// <summary>
    /// These four player ids lead to handlers that each read exactly one string, so their payloads
    /// have the same shape. Only the id tells the receiver which of the four methods to call.
    /// </summary>
    private static int kCmdCmdSetOnlinePlayers;
    private static int kCmdCmdSetPlayers_2;
    private static int kCmdCmdSetPlayers_3;
    private static int kCmdCmdSetPlayers_4;
    private static int kCmdCmdShowGameMode;
    private static int kCmdCmdShowControllerMode;
    private static int kCmdCmdStartPrologueEvent;
    /// <summary>
    /// From here most setup ids come in Blue, Green, Red and Yellow variants, with one id per
    /// color. A change to one of these actions has to be repeated for all four colors in this list,
    /// in the static constructor and in the handlers, or the colors will drift apart.
    /// </summary>
    private static int kCmdCmdSetCurrentPlayerCharacter_Blue;
    private static int kCmdCmdSetCurrentPlayerCharacter_Green;
    private static int kCmdCmdSetCurrentPlayerCharacter_Red;
    private static int kCmdCmdSetCurrentPlayerCharacter_Yellow;
    private static int kCmdCmdCancelPlayerCharacterBlue;
    private static int kCmdCmdCancelPlayerCharacterGreen;
    private static int kCmdCmdCancelPlayerCharacterRed;
    private static int kCmdCmdCancelPlayerCharacterYellow;
    private static int kCmdCmdOpenCustomizeNameBlue;
    private static int kCmdCmdOpenCustomizeNameGreen;
    private static int kCmdCmdOpenCustomizeNameRed;
    private static int kCmdCmdOpenCustomizeNameYellow;
    private static int kCmdCmdOpenCustomInputNameBlue;
    private static int kCmdCmdOpenCustomInputNameGreen;
    private static int kCmdCmdOpenCustomInputNameRed;
    private static int kCmdCmdOpenCustomInputNameYellow;
    private static int kCmdCmdOpenCustomizePronounBlue;
    private static int kCmdCmdOpenCustomizePronounGreen;
    private static int kCmdCmdOpenCustomizePronounRed;
    private static int kCmdCmdOpenCustomizePronounYellow;
    private static int kCmdCmdConfirmCustomizePronounBlue;
    private static int kCmdCmdConfirmCustomizePronounGreen;
    private static int kCmdCmdConfirmCustomizePronounRed;
    private static int kCmdCmdConfirmCustomizePronounYellow;
    /// <summary>
    /// In this block the name-confirm and name-input-cancel ids alternate color by color, unlike
    /// the grouped pronoun ids above. The order of declaration carries no meaning, because the
    /// static constructor assigns each value explicitly rather than deriving it from position.
    /// </summary>
    private static int kCmdCmdConfirmCustomizeNameBlue;
    private static int kCmdCmdCancelNameInputBlue;
    private static int kCmdCmdConfirmCustomizeNameGreen;
    private static int kCmdCmdCancelNameInputGreen;
    private static int kCmdCmdConfirmCustomizeNameRed;
    private static int kCmdCmdCancelNameInputRed;
    private static int kCmdCmdConfirmCustomizeNameYellow;
    private static int kCmdCmdCancelNameInputYellow;
    private static int kCmdCmdCancelCustomizePronounBlue;
    private static int kCmdCmdCancelCustomizePronounGreen;
    private static int kCmdCmdCancelCustomizePronounRed;
    private static int kCmdCmdCancelCustomizePronounYellow;
    private static int kCmdCmdCancelCustomizeNameBlue;
    private static int kCmdCmdCancelCustomizeNameGreen;
    private static int kCmdCmdCancelCustomizeNameRed;
    private static int kCmdCmdCancelCustomizeNameYellow;
    /// <summary>
    /// The per-color data-confirm ids close the setup group. Each one has an RPC id with the same
    /// suffix, from kRpcRpcConfirmBlueData through kRpcRpcConfirmYellowData.
    /// </summary>
    private static int kCmdCmdConfirmBlueData;
    private static int kCmdCmdConfirmGreenData;
    private static int kCmdCmdConfirmRedData;
    private static int kCmdCmdConfirmYellowData;
    /// <summary>
    /// Pop-quiz command ids. The RPC side has two more quiz ids,
    /// kRpcRpcOnlineStartPopQuizIntroEvent and kRpcRpcWaitAndStartPopQuiz, that have no command of
    /// the same suffix.
    /// </summary>
    private static int kCmdCmdPlayPopQuizIntroEvent;
    private static int kCmdCmdConfirmPopQuizAnswer;
    private static int kCmdCmdAdvanceStepPopQuiz;
    private static int kCmdCmdStartPopQuiz;
    private static int kCmdCmdPopQuizChooseAndDecreaseStat;
    /// <summary>
    /// Event-flow and consistency ids. Each of these commands has an RPC id with the same suffix
    /// further down, so renaming one means editing both fields, both registrations and the handler
    /// names they point to.
    /// </summary>
    private static int kCmdCmdAdvanceStepCurrentEvent;
    private static int kCmdCmdShowEventChoiceOptions;
    private static int kCmdCmdConfirmEventChoice;
    private static int kCmdCmdOnEventEnd;
    private static int kCmdCmdTryFixOnlineInconsistency;
    private static int kCmdCmdSetNavigationAndEvent;
    private static int kCmdCmdCheckFixOnlineInconsistency;
    /// <summary>
    /// Per-turn setup ids for shop location, cafeteria data and player locations. Each is assigned
    /// and registered exactly once in the static constructor, like the ids above.
    /// </summary>
    private static int kCmdCmdSetRandomShopLocationForThisTurn;
    private static int kCmdCmdSetCafeteriaEventsAndNpcsForThisTurn;
    private static int kCmdCmdAskServerForCafeteriaData;
    private static int kCmdCmdSetPlayerLocation;
    private static int kCmdCmdSetPlayerCafeteriaLocation;
    private static int kCmdCmdChooseStandardEvent;
    private static int kCmdCmdChooseSuitableEvent;
    private static int kCmdCmdAdvanceStepChallenge;
    private static int kCmdCmdAdvanceStepShop;
    /// <summary>
    /// The closest RPC id, kRpcRpcItemsAvailable, drops the Choose part of this name, so searching
    /// the RPC ids by this full suffix will not find it.
    /// </summary>
    private static int kCmdCmdChooseItemsAvailable;
    private static int kCmdCmdChooseChallenge;
    /// <summary>
    /// Player-order and challenge-confirm ids. Each of these seven has an RPC id with the same
    /// suffix.
    /// </summary>
    private static int kCmdCmdOnlineChangePlayerOrder;
    private static int kCmdCmdConfirmGoToPlayerOrderRandom;
    private static int kCmdCmdConfirmFinishPlayerOrderRandom;
    private static int kCmdCmdChoosePlayerOrderRandom;
    private static int kCmdCmdConfirmGoToChallenge;
    private static int kCmdCmdConfirmChallengePlayer;
    private static int kCmdCmdConfirmFinishPlayerOrderChallenge;
    private static int kCmdCmdChooseInteractiveWeekend;
    /// <summary>
    /// The ids from choosing an NPC through the result awards each have an RPC id with the same
    /// suffix further down.
    /// </summary>
    private static int kCmdCmdEndingChooseNpc_SelectNpc;
    private static int kCmdCmdEndingChooseNpc_ConfirmNpcChosen;
    private static int kCmdCmdCancelChooseNpc;
    private static int kCmdCmdChooseEndingForPlayer;
    private static int kCmdCmdChooseFailureFinalEndingEvent;
    private static int kCmdCmdChooseSuccessFinalEndingEvent;
    private static int kCmdCmdChooseResultAwards;
    /// <summary>
    /// This is the last command id. kRpcRpcPropagateDebug_OnlyShop shares its suffix and is the
    /// last id the static constructor registers.
    /// </summary>
    private static int kCmdCmdPropagateDebug_OnlyShop;
    /// <summary>
    /// RPC ids begin here. They are registered with RegisterRpcDelegate, so the server sends them
    /// and clients run their handlers. An RPC id uses a different literal from the command with the
    /// same suffix: -954886207 here versus 2103742705 for kCmdCmdStartOnlineMode.
    /// </summary>
    private static int kRpcRpcStartOnlineMode;
    private static int kRpcRpcOnlineError_EndOnlineMode;
    private static int kRpcRpcOnline_RestoreControlToPlayerOnFocus;
    /// <summary>
    /// No command id shares this suffix. The command ids that name the input lock are
    /// kCmdCmdInputLockWaitAction_ReachStartPoint and kCmdCmdOnline_InputLockWaitAction_Unlock.
    /// </summary>
    private static int kRpcRpcInputLockWaitAction_Start;
    private static int kRpcRpcOnline_InputLockWaitAction_Unlock;
    private static int kRpcRpcSendOnlineEmoji;
    private static int kRpcRpcOnClickButton;
    private static int kRpcRpcSetButtonState;
    private static int kRpcRpcSetUITriggerHover;
    private static int kRpcRpcSetOnlinePlayers;
    private static int kRpcRpcSetPlayers_2;
    private static int kRpcRpcSetPlayers_3;
    private static int kRpcRpcSetPlayers_4;
    private static int kRpcRpcShowGameMode;
    private static int kRpcRpcShowControllerMode;
    private static int kRpcRpcStartPrologueEvent;
    /// <summary>
    /// The per-color RPC ids mirror the per-color command ids one for one, in the same Blue, Green,
    /// Red, Yellow order and with the same interleaving of name confirm and name-input cancel.
    /// </summary>
    private static int kRpcRpcSetCurrentPlayerCharacter_Blue;
    private static int kRpcRpcSetCurrentPlayerCharacter_Green;
    private static int kRpcRpcSetCurrentPlayerCharacter_Red;
    private static int kRpcRpcSetCurrentPlayerCharacter_Yellow;
    private static int kRpcRpcCancelPlayerCharacterBlue;
    private static int kRpcRpcCancelPlayerCharacterGreen;
    private static int kRpcRpcCancelPlayerCharacterRed;
    private static int kRpcRpcCancelPlayerCharacterYellow;
    private static int kRpcRpcOpenCustomizeNameBlue;
    private static int kRpcRpcOpenCustomizeNameGreen;
    private static int kRpcRpcOpenCustomizeNameRed;
    private static int kRpcRpcOpenCustomizeNameYellow;
    private static int kRpcRpcOpenCustomInputNameBlue;
    private static int kRpcRpcOpenCustomInputNameGreen;
    private static int kRpcRpcOpenCustomInputNameRed;
    private static int kRpcRpcOpenCustomInputNameYellow;
    private static int kRpcRpcOpenCustomizePronounBlue;
    private static int kRpcRpcOpenCustomizePronounGreen;
    private static int kRpcRpcOpenCustomizePronounRed;
    private static int kRpcRpcOpenCustomizePronounYellow;
    private static int kRpcRpcConfirmCustomizePronounBlue;
    private static int kRpcRpcConfirmCustomizePronounGreen;
    private static int kRpcRpcConfirmCustomizePronounRed;
    private static int kRpcRpcConfirmCustomizePronounYellow;
    private static int kRpcRpcConfirmCustomizeNameBlue;
    private static int kRpcRpcCancelNameInputBlue;
    private static int kRpcRpcConfirmCustomizeNameGreen;
    private static int kRpcRpcCancelNameInputGreen;
    private static int kRpcRpcConfirmCustomizeNameRed;
    private static int kRpcRpcCancelNameInputRed;
    private static int kRpcRpcConfirmCustomizeNameYellow;
    private static int kRpcRpcCancelNameInputYellow;
    private static int kRpcRpcCancelCustomizePronounBlue;
    private static int kRpcRpcCancelCustomizePronounGreen;
    private static int kRpcRpcCancelCustomizePronounRed;
    private static int kRpcRpcCancelCustomizePronounYellow;
    private static int kRpcRpcCancelCustomizeNameBlue;
    private static int kRpcRpcCancelCustomizeNameGreen;
    private static int kRpcRpcCancelCustomizeNameRed;
    private static int kRpcRpcCancelCustomizeNameYellow;
    private static int kRpcRpcConfirmBlueData;
    private static int kRpcRpcConfirmGreenData;
    private static int kRpcRpcConfirmRedData;
    private static int kRpcRpcConfirmYellowData;
    /// <summary>
    /// This RPC and kRpcRpcWaitAndStartPopQuiz below have no command id with the same suffix,
    /// unlike their quiz neighbours.
    /// </summary>
    private static int kRpcRpcOnlineStartPopQuizIntroEvent;
    private static int kRpcRpcPlayPopQuizIntroEvent;
    private static int kRpcRpcConfirmPopQuizAnswer;
    private static int kRpcRpcAdvanceStepPopQuiz;
    private static int kRpcRpcWaitAndStartPopQuiz;
    private static int kRpcRpcStartPopQuiz;
    private static int kRpcRpcPopQuizChooseAndDecreaseStat;
    private static int kRpcRpcAdvanceStepCurrentEvent;
    private static int kRpcRpcShowEventChoiceOptions;
    private static int kRpcRpcConfirmEventChoice;
    private static int kRpcRpcOnEventEnd;
    private static int kRpcRpcTryFixOnlineInconsistency;
    private static int kRpcRpcSetNavigationAndEvent;
    private static int kRpcRpcCheckFixOnlineInconsistency;
    private static int kRpcRpcSetRandomShopLocationForThisTurn;
    private static int kRpcRpcSetCafeteriaEventsAndNpcsForThisTurn;
    private static int kRpcRpcAskServerForCafeteriaData;
    private static int kRpcRpcSetPlayerLocation;
    private static int kRpcRpcSetPlayerCafeteriaLocation;
    private static int kRpcRpcChooseStandardEvent;
    private static int kRpcRpcChooseSuitableEvent;
    private static int kRpcRpcAdvanceStepChallenge;
    private static int kRpcRpcAdvanceStepShop;
    /// <summary>
    /// The command id nearest to this one is kCmdCmdChooseItemsAvailable, whose name carries an
    /// extra Choose.
    /// </summary>
    private static int kRpcRpcItemsAvailable;
    private static int kRpcRpcChooseChallenge;
    private static int kRpcRpcOnlineChangePlayerOrder;
    private static int kRpcRpcConfirmGoToPlayerOrderRandom;
    private static int kRpcRpcConfirmFinishPlayerOrderRandom;
    private static int kRpcRpcChoosePlayerOrderRandom;
    private static int kRpcRpcConfirmGoToChallenge;
    private static int kRpcRpcConfirmChallengePlayer;
    private static int kRpcRpcConfirmFinishPlayerOrderChallenge;
    private static int kRpcRpcChooseInteractiveWeekend;
    private static int kRpcRpcEndingChooseNpc_SelectNpc;
    private static int kRpcRpcEndingChooseNpc_ConfirmNpcChosen;
    private static int kRpcRpcCancelChooseNpc;
    private static int kRpcRpcChooseEndingForPlayer;
    private static int kRpcRpcChooseFailureFinalEndingEvent;
    private static int kRpcRpcChooseSuccessFinalEndingEvent;
    private static int kRpcRpcChooseResultAwards;
    /// <summary>
    /// This is the last RPC id. Like every field above, it keeps the default 0 until its assignment
    /// in the static constructor runs.
    /// </summary>
    private static int kRpcRpcPropagateDebug_OnlyShop;

    #endregion

    #region Registration

    /// <summary>
    /// Registers every handler of this class once per application domain. C# runs a static
    /// constructor before the first instance is created, so each handler is in UNET's tables before
    /// any OnlinePlayer can receive a message. Each pair of lines assigns the id first and
    /// registers it second. Swapping a pair would register the delegate under 0, the field's
    /// default, and leave the real id with no handler.
    /// </summary>
    static OnlinePlayer()
    {
        // Worked trace: after these two lines, a command message that carries id 2103742705 and
        // targets an OnlinePlayer is dispatched to InvokeCmdCmdStartOnlineMode. The literal
        // travels in every such message, so server and clients must run builds with the same
        // value, or the server finds no handler for the id a client sends.
        kCmdCmdStartOnlineMode = 2103742705;
        // typeof(OnlinePlayer) ties the registration to this class. The delegate wraps a static
        // method, so a single delegate serves every OnlinePlayer object. The target instance
        // reaches the handler as its obj argument when the message is dispatched.
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdStartOnlineMode, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdStartOnlineMode));
        // The negative literal is an ordinary id. The fields are signed 32-bit ints, so any value
        // with the top bit set prints as negative, and the sign has no meaning of its own.
        kCmdCmdOnlineError_EndOnlineMode = -1149346932;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOnlineError_EndOnlineMode, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdOnlineError_EndOnlineMode));
        // kCmdCmdRpcCallback and kCmdCmdRpcLoadedSceneCallback are commands despite the Rpc in
        // their names. They are registered through RegisterCommandDelegate, so their handlers are
        // the server-side InvokeCmd ones.
        kCmdCmdRpcCallback = 1617562005;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdRpcCallback, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdRpcCallback));
        kCmdCmdOnline_NotifyPlayerFocusChangeAction = 1619202649;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOnline_NotifyPlayerFocusChangeAction, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdOnline_NotifyPlayerFocusChangeAction));
        kCmdCmdOnline_ChangeFocusToPlayerColor = 923775022;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOnline_ChangeFocusToPlayerColor, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdOnline_ChangeFocusToPlayerColor));
        kCmdCmdOnline_ChangeFocusToServer = -1087510671;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOnline_ChangeFocusToServer, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdOnline_ChangeFocusToServer));
        kCmdCmdOnline_RestoreControlToPlayerOnFocus = -1321976983;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOnline_RestoreControlToPlayerOnFocus, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdOnline_RestoreControlToPlayerOnFocus));
        kCmdCmdRpcLoadedSceneCallback = 1168120986;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdRpcLoadedSceneCallback, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdRpcLoadedSceneCallback));
        kCmdCmdInputLockWaitAction_ReachStartPoint = 1162121175;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdInputLockWaitAction_ReachStartPoint, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdInputLockWaitAction_ReachStartPoint));
        // This id, 1970840460, and kRpcRpcOnline_InputLockWaitAction_Unlock, 601160892, share a
        // suffix but go through different Register calls with different literals. Changing one
        // leaves the other as it is.
        kCmdCmdOnline_InputLockWaitAction_Unlock = 1970840460;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOnline_InputLockWaitAction_Unlock, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdOnline_InputLockWaitAction_Unlock));
        kCmdCmdSendOnlineEmoji = -262633104;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdSendOnlineEmoji, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSendOnlineEmoji));
        kCmdCmdOnClickButton = 532506034;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOnClickButton, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdOnClickButton));
        kCmdCmdSetButtonState = 1895226194;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdSetButtonState, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSetButtonState));
        kCmdCmdSetUITriggerHover = 2041924829;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdSetUITriggerHover, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSetUITriggerHover));
        kCmdCmdSetOnlinePlayers = 585180160;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdSetOnlinePlayers, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSetOnlinePlayers));
        // The three player-count ids get literals that are not related to each other (-1575910016,
        // -1559132397, -1475244302). None is computed from another, so each must be listed and
        // registered on its own.
        kCmdCmdSetPlayers_2 = -1575910016;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdSetPlayers_2, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSetPlayers_2));
        kCmdCmdSetPlayers_3 = -1559132397;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdSetPlayers_3, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSetPlayers_3));
        kCmdCmdSetPlayers_4 = -1475244302;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdSetPlayers_4, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSetPlayers_4));
        kCmdCmdShowGameMode = 787795235;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdShowGameMode, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdShowGameMode));
        kCmdCmdShowControllerMode = 1589014977;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdShowControllerMode, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdShowControllerMode));
        kCmdCmdStartPrologueEvent = -1628317536;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdStartPrologueEvent, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdStartPrologueEvent));
        // The per-color registrations from here on follow the Blue, Green, Red, Yellow order of
        // the field list. Dispatch does not depend on that order, but keeping it makes a missing
        // or duplicated color easy to spot.
        kCmdCmdSetCurrentPlayerCharacter_Blue = 963618339;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdSetCurrentPlayerCharacter_Blue, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSetCurrentPlayerCharacter_Blue));
        kCmdCmdSetCurrentPlayerCharacter_Green = 605845534;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdSetCurrentPlayerCharacter_Green, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSetCurrentPlayerCharacter_Green));
        kCmdCmdSetCurrentPlayerCharacter_Red = -884074450;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdSetCurrentPlayerCharacter_Red, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSetCurrentPlayerCharacter_Red));
        kCmdCmdSetCurrentPlayerCharacter_Yellow = -521481341;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdSetCurrentPlayerCharacter_Yellow, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSetCurrentPlayerCharacter_Yellow));
        kCmdCmdCancelPlayerCharacterBlue = -1266392193;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdCancelPlayerCharacterBlue, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdCancelPlayerCharacterBlue));
        kCmdCmdCancelPlayerCharacterGreen = 1547356986;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdCancelPlayerCharacterGreen, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdCancelPlayerCharacterGreen));
        kCmdCmdCancelPlayerCharacterRed = -1740658486;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdCancelPlayerCharacterRed, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdCancelPlayerCharacterRed));
        kCmdCmdCancelPlayerCharacterYellow = 207896335;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdCancelPlayerCharacterYellow, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdCancelPlayerCharacterYellow));
        kCmdCmdOpenCustomizeNameBlue = -1124521799;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOpenCustomizeNameBlue, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdOpenCustomizeNameBlue));
        kCmdCmdOpenCustomizeNameGreen = -532806120;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOpenCustomizeNameGreen, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdOpenCustomizeNameGreen));
        kCmdCmdOpenCustomizeNameRed = 44656328;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOpenCustomizeNameRed, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdOpenCustomizeNameRed));
        kCmdCmdOpenCustomizeNameYellow = -502099515;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOpenCustomizeNameYellow, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdOpenCustomizeNameYellow));
        kCmdCmdOpenCustomInputNameBlue = -838197493;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOpenCustomInputNameBlue, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdOpenCustomInputNameBlue));
        kCmdCmdOpenCustomInputNameGreen = 2125424374;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOpenCustomInputNameGreen, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdOpenCustomInputNameGreen));
        kCmdCmdOpenCustomInputNameRed = -447358826;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOpenCustomInputNameRed, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdOpenCustomInputNameRed));
        kCmdCmdOpenCustomInputNameYellow = -1590033381;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOpenCustomInputNameYellow, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdOpenCustomInputNameYellow));
        kCmdCmdOpenCustomizePronounBlue = 1149580485;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOpenCustomizePronounBlue, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdOpenCustomizePronounBlue));
        kCmdCmdOpenCustomizePronounGreen = -29900412;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOpenCustomizePronounGreen, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdOpenCustomizePronounGreen));
        kCmdCmdOpenCustomizePronounRed = -1208579948;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOpenCustomizePronounRed, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdOpenCustomizePronounRed));
        kCmdCmdOpenCustomizePronounYellow = 1061706065;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOpenCustomizePronounYellow, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdOpenCustomizePronounYellow));
        kCmdCmdConfirmCustomizePronounBlue = 1492414683;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdConfirmCustomizePronounBlue, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdConfirmCustomizePronounBlue));
        kCmdCmdConfirmCustomizePronounGreen = 1519445734;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdConfirmCustomizePronounGreen, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdConfirmCustomizePronounGreen));
        kCmdCmdConfirmCustomizePronounRed = -1459561210;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdConfirmCustomizePronounRed, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdConfirmCustomizePronounRed));
        kCmdCmdConfirmCustomizePronounYellow = -978541557;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdConfirmCustomizePronounYellow, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdConfirmCustomizePronounYellow));
        // Each line pair must name the same field in both statements and point at the handler for
        // the same color. If a copied pair kept the previous color's field, that field would be
        // overwritten, and this color's id would stay 0 and would be registered with the wrong
        // handler.
        kCmdCmdConfirmCustomizeNameBlue = 1096942691;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdConfirmCustomizeNameBlue, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdConfirmCustomizeNameBlue));
        kCmdCmdCancelNameInputBlue = 257578334;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdCancelNameInputBlue, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdCancelNameInputBlue));
        kCmdCmdConfirmCustomizeNameGreen = 2040134750;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdConfirmCustomizeNameGreen, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdConfirmCustomizeNameGreen));
        kCmdCmdCancelNameInputGreen = 1370701297;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdCancelNameInputGreen, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdCancelNameInputGreen));
        kCmdCmdConfirmCustomizeNameRed = -1383034514;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdConfirmCustomizeNameRed, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdConfirmCustomizeNameRed));
        kCmdCmdCancelNameInputRed = -1198925395;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdCancelNameInputRed, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdCancelNameInputRed));
        kCmdCmdConfirmCustomizeNameYellow = -1484378941;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdConfirmCustomizeNameYellow, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdConfirmCustomizeNameYellow));
        kCmdCmdCancelNameInputYellow = 820611598;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdCancelNameInputYellow, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdCancelNameInputYellow));
        kCmdCmdCancelCustomizePronounBlue = -270601909;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdCancelCustomizePronounBlue, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdCancelCustomizePronounBlue));
        kCmdCmdCancelCustomizePronounGreen = -1752701898;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdCancelCustomizePronounGreen, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdCancelCustomizePronounGreen));
        kCmdCmdCancelCustomizePronounRed = 1250097878;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdCancelCustomizePronounRed, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdCancelCustomizePronounRed));
        kCmdCmdCancelCustomizePronounYellow = 201421915;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdCancelCustomizePronounYellow, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdCancelCustomizePronounYellow));
        kCmdCmdCancelCustomizeNameBlue = -630808365;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdCancelCustomizeNameBlue, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdCancelCustomizeNameBlue));
        kCmdCmdCancelCustomizeNameGreen = 136672942;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdCancelCustomizeNameGreen, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdCancelCustomizeNameGreen));
        kCmdCmdCancelCustomizeNameRed = 1414713982;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdCancelCustomizeNameRed, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdCancelCustomizeNameRed));
        kCmdCmdCancelCustomizeNameYellow = -1671607149;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdCancelCustomizeNameYellow, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdCancelCustomizeNameYellow));
        // Data-confirm registrations for the four colors. After this block the registrations move
        // on to the pop-quiz and event commands, which have no color variants.
        kCmdCmdConfirmBlueData = -39802711;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdConfirmBlueData, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdConfirmBlueData));
        kCmdCmdConfirmGreenData = -2104792192;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdConfirmGreenData, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdConfirmGreenData));
        kCmdCmdConfirmRedData = -1158603952;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdConfirmRedData, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdConfirmRedData));
        kCmdCmdConfirmYellowData = 1523663781;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdConfirmYellowData, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdConfirmYellowData));
        kCmdCmdPlayPopQuizIntroEvent = 187859263;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdPlayPopQuizIntroEvent, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdPlayPopQuizIntroEvent));
        kCmdCmdConfirmPopQuizAnswer = -835897881;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdConfirmPopQuizAnswer, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdConfirmPopQuizAnswer));
        kCmdCmdAdvanceStepPopQuiz = 650917497;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdAdvanceStepPopQuiz, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdAdvanceStepPopQuiz));
        kCmdCmdStartPopQuiz = -483380543;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdStartPopQuiz, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdStartPopQuiz));
        kCmdCmdPopQuizChooseAndDecreaseStat = -993530015;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdPopQuizChooseAndDecreaseStat, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdPopQuizChooseAndDecreaseStat));
        kCmdCmdAdvanceStepCurrentEvent = -1820233522;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdAdvanceStepCurrentEvent, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdAdvanceStepCurrentEvent));
        kCmdCmdShowEventChoiceOptions = -1602884499;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdShowEventChoiceOptions, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdShowEventChoiceOptions));
        kCmdCmdConfirmEventChoice = 189902080;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdConfirmEventChoice, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdConfirmEventChoice));
        kCmdCmdOnEventEnd = 2034756035;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOnEventEnd, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdOnEventEnd));
        // The TryFix and CheckFix inconsistency commands are separate, each with its own id, and
        // SetNavigationAndEvent is registered between them. Order here does not affect dispatch.
        // What matters is that every registration has run before a message with that id arrives.
        kCmdCmdTryFixOnlineInconsistency = -251657859;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdTryFixOnlineInconsistency, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdTryFixOnlineInconsistency));
        kCmdCmdSetNavigationAndEvent = -2063989764;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdSetNavigationAndEvent, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSetNavigationAndEvent));
        kCmdCmdCheckFixOnlineInconsistency = 1759218984;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdCheckFixOnlineInconsistency, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdCheckFixOnlineInconsistency));
        kCmdCmdSetRandomShopLocationForThisTurn = 288182939;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdSetRandomShopLocationForThisTurn, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSetRandomShopLocationForThisTurn));
        kCmdCmdSetCafeteriaEventsAndNpcsForThisTurn = -131043425;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdSetCafeteriaEventsAndNpcsForThisTurn, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSetCafeteriaEventsAndNpcsForThisTurn));
        kCmdCmdAskServerForCafeteriaData = 1017231092;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdAskServerForCafeteriaData, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdAskServerForCafeteriaData));
        kCmdCmdSetPlayerLocation = 2080272023;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdSetPlayerLocation, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSetPlayerLocation));
        kCmdCmdSetPlayerCafeteriaLocation = 834734445;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdSetPlayerCafeteriaLocation, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSetPlayerCafeteriaLocation));
        kCmdCmdChooseStandardEvent = 2015256409;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdChooseStandardEvent, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdChooseStandardEvent));
        kCmdCmdChooseSuitableEvent = -1663232799;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdChooseSuitableEvent, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdChooseSuitableEvent));
        kCmdCmdAdvanceStepChallenge = -2078855674;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdAdvanceStepChallenge, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdAdvanceStepChallenge));
        kCmdCmdAdvanceStepShop = -1011098687;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdAdvanceStepShop, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdAdvanceStepShop));
        // The handler named here keeps the Choose prefix of its field, while the matching RPC
        // registration below uses InvokeRpcRpcItemsAvailable.
        kCmdCmdChooseItemsAvailable = 1632201261;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdChooseItemsAvailable, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdChooseItemsAvailable));
        kCmdCmdChooseChallenge = 565553707;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdChooseChallenge, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdChooseChallenge));
        kCmdCmdOnlineChangePlayerOrder = 1839676743;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdOnlineChangePlayerOrder, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdOnlineChangePlayerOrder));
        kCmdCmdConfirmGoToPlayerOrderRandom = -1145382142;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdConfirmGoToPlayerOrderRandom, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdConfirmGoToPlayerOrderRandom));
        kCmdCmdConfirmFinishPlayerOrderRandom = 68595134;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdConfirmFinishPlayerOrderRandom, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdConfirmFinishPlayerOrderRandom));
        kCmdCmdChoosePlayerOrderRandom = 1444630178;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdChoosePlayerOrderRandom, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdChoosePlayerOrderRandom));
        kCmdCmdConfirmGoToChallenge = 1143332875;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdConfirmGoToChallenge, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdConfirmGoToChallenge));
        kCmdCmdConfirmChallengePlayer = -884551309;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdConfirmChallengePlayer, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdConfirmChallengePlayer));
        kCmdCmdConfirmFinishPlayerOrderChallenge = -1184422286;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdConfirmFinishPlayerOrderChallenge, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdConfirmFinishPlayerOrderChallenge));
        kCmdCmdChooseInteractiveWeekend = 255589091;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdChooseInteractiveWeekend, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdChooseInteractiveWeekend));
        kCmdCmdEndingChooseNpc_SelectNpc = 1953288952;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdEndingChooseNpc_SelectNpc, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdEndingChooseNpc_SelectNpc));
        kCmdCmdEndingChooseNpc_ConfirmNpcChosen = -1215042960;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdEndingChooseNpc_ConfirmNpcChosen, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdEndingChooseNpc_ConfirmNpcChosen));
        kCmdCmdCancelChooseNpc = -861537709;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdCancelChooseNpc, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdCancelChooseNpc));
        kCmdCmdChooseEndingForPlayer = 1584554713;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdChooseEndingForPlayer, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdChooseEndingForPlayer));
        kCmdCmdChooseFailureFinalEndingEvent = -141173975;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdChooseFailureFinalEndingEvent, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdChooseFailureFinalEndingEvent));
        kCmdCmdChooseSuccessFinalEndingEvent = -1615451148;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdChooseSuccessFinalEndingEvent, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdChooseSuccessFinalEndingEvent));
        kCmdCmdChooseResultAwards = -2044724591;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdChooseResultAwards, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdChooseResultAwards));
        // This is the last command registration. Every line after it registers an RPC handler.
        kCmdCmdPropagateDebug_OnlyShop = 148798200;
        NetworkBehaviour.RegisterCommandDelegate(typeof(OnlinePlayer), kCmdCmdPropagateDebug_OnlyShop, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdPropagateDebug_OnlyShop));
        // RPC registrations call RegisterRpcDelegate but still construct
        // NetworkBehaviour.CmdDelegate, because commands and RPCs share the same (behaviour,
        // reader) handler signature. The Register call is what marks the id as an RPC.
        kRpcRpcStartOnlineMode = -954886207;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcStartOnlineMode, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcStartOnlineMode));
        kRpcRpcOnlineError_EndOnlineMode = 1466849564;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcOnlineError_EndOnlineMode, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcOnlineError_EndOnlineMode));
        kRpcRpcOnline_RestoreControlToPlayerOnFocus = 2065099385;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcOnline_RestoreControlToPlayerOnFocus, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcOnline_RestoreControlToPlayerOnFocus));
        // This RPC has no command registered under the same suffix. Input-lock commands are
        // registered above under kCmdCmdInputLockWaitAction_ReachStartPoint and
        // kCmdCmdOnline_InputLockWaitAction_Unlock.
        kRpcRpcInputLockWaitAction_Start = -1473925954;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcInputLockWaitAction_Start, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcInputLockWaitAction_Start));
        kRpcRpcOnline_InputLockWaitAction_Unlock = 601160892;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcOnline_InputLockWaitAction_Unlock, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcOnline_InputLockWaitAction_Unlock));
        kRpcRpcSendOnlineEmoji = -136560800;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcSendOnlineEmoji, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSendOnlineEmoji));
        kRpcRpcOnClickButton = 991159714;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcOnClickButton, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcOnClickButton));
        kRpcRpcSetButtonState = -154973310;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcSetButtonState, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSetButtonState));
        kRpcRpcSetUITriggerHover = -1552057043;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcSetUITriggerHover, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSetUITriggerHover));
        kRpcRpcSetOnlinePlayers = -985470800;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcSetOnlinePlayers, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSetOnlinePlayers));
        kRpcRpcSetPlayers_2 = -337037584;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcSetPlayers_2, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSetPlayers_2));
        kRpcRpcSetPlayers_3 = -320259965;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcSetPlayers_3, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSetPlayers_3));
        kRpcRpcSetPlayers_4 = -236371870;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcSetPlayers_4, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSetPlayers_4));
        kRpcRpcShowGameMode = 1147962387;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcShowGameMode, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcShowGameMode));
        kRpcRpcShowControllerMode = 739232593;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcShowControllerMode, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcShowControllerMode));
        kRpcRpcStartPrologueEvent = 2062959472;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcStartPrologueEvent, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcStartPrologueEvent));
        // Per-color RPC registrations. Like the command block, each action appears four times, one
        // per color, each with its own literal and its own InvokeRpc handler.
        kRpcRpcSetCurrentPlayerCharacter_Blue = 1708028115;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcSetCurrentPlayerCharacter_Blue, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSetCurrentPlayerCharacter_Blue));
        kRpcRpcSetCurrentPlayerCharacter_Green = 2089936558;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcSetCurrentPlayerCharacter_Green, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSetCurrentPlayerCharacter_Green));
        kRpcRpcSetCurrentPlayerCharacter_Red = 258851454;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcSetCurrentPlayerCharacter_Red, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSetCurrentPlayerCharacter_Red));
        kRpcRpcSetCurrentPlayerCharacter_Yellow = -485385069;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcSetCurrentPlayerCharacter_Yellow, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSetCurrentPlayerCharacter_Yellow));
        kRpcRpcCancelPlayerCharacterBlue = 17724975;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcCancelPlayerCharacterBlue, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcCancelPlayerCharacterBlue));
        kRpcRpcCancelPlayerCharacterGreen = -346691702;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcCancelPlayerCharacterGreen, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcCancelPlayerCharacterGreen));
        kRpcRpcCancelPlayerCharacterRed = 732478426;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcCancelPlayerCharacterRed, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcCancelPlayerCharacterRed));
        kRpcRpcCancelPlayerCharacterYellow = 2100002079;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcCancelPlayerCharacterYellow, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcCancelPlayerCharacterYellow));
        kRpcRpcOpenCustomizeNameBlue = 1338718537;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcOpenCustomizeNameBlue, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcOpenCustomizeNameBlue));
        kRpcRpcOpenCustomizeNameGreen = 1515838088;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcOpenCustomizeNameGreen, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcOpenCustomizeNameGreen));
        kRpcRpcOpenCustomizeNameRed = 416748280;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcOpenCustomizeNameRed, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcOpenCustomizeNameRed));
        kRpcRpcOpenCustomizeNameYellow = -1400797963;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcOpenCustomizeNameYellow, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcOpenCustomizeNameYellow));
        kRpcRpcOpenCustomInputNameBlue = -685664293;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcOpenCustomInputNameBlue, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcOpenCustomInputNameBlue));
        kRpcRpcOpenCustomInputNameGreen = -73053210;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcOpenCustomInputNameGreen, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcOpenCustomInputNameGreen));
        kRpcRpcOpenCustomInputNameRed = -793544186;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcOpenCustomInputNameRed, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcOpenCustomInputNameRed));
        kRpcRpcOpenCustomInputNameYellow = 1489478411;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcOpenCustomInputNameYellow, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcOpenCustomInputNameYellow));
        kRpcRpcOpenCustomizePronounBlue = -1193483691;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcOpenCustomizePronounBlue, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcOpenCustomizePronounBlue));
        kRpcRpcOpenCustomizePronounGreen = 376666548;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcOpenCustomizePronounGreen, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcOpenCustomizePronounGreen));
        kRpcRpcOpenCustomizePronounRed = 1284182148;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcOpenCustomizePronounRed, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcOpenCustomizePronounRed));
        kRpcRpcOpenCustomizePronounYellow = 1376378625;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcOpenCustomizePronounYellow, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcOpenCustomizePronounYellow));
        kRpcRpcConfirmCustomizePronounBlue = -35894069;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcConfirmCustomizePronounBlue, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcConfirmCustomizePronounBlue));
        kRpcRpcConfirmCustomizePronounGreen = 492760758;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcConfirmCustomizePronounGreen, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcConfirmCustomizePronounGreen));
        kRpcRpcConfirmCustomizePronounRed = 1362583894;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcConfirmCustomizePronounRed, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcConfirmCustomizePronounRed));
        kRpcRpcConfirmCustomizePronounYellow = 1032256475;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcConfirmCustomizePronounYellow, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcConfirmCustomizePronounYellow));
        kRpcRpcConfirmCustomizeNameBlue = 919208787;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcConfirmCustomizeNameBlue, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcConfirmCustomizeNameBlue));
        kRpcRpcCancelNameInputBlue = 443510510;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcCancelNameInputBlue, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcCancelNameInputBlue));
        kRpcRpcConfirmCustomizeNameGreen = -124156370;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcConfirmCustomizeNameGreen, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcConfirmCustomizeNameGreen));
        kRpcRpcCancelNameInputGreen = 999698785;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcCancelNameInputGreen, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcCancelNameInputGreen));
        kRpcRpcConfirmCustomizeNameRed = 816412158;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcConfirmCustomizeNameRed, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcConfirmCustomizeNameRed));
        kRpcRpcCancelNameInputRed = -1321205987;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcCancelNameInputRed, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcCancelNameInputRed));
        kRpcRpcConfirmCustomizeNameYellow = -1559121133;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcConfirmCustomizeNameYellow, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcConfirmCustomizeNameYellow));
        kRpcRpcCancelNameInputYellow = 1484206782;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcCancelNameInputYellow, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcCancelNameInputYellow));
        kRpcRpcCancelCustomizePronounBlue = 2128608827;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcCancelCustomizePronounBlue, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcCancelCustomizePronounBlue));
        kRpcRpcCancelCustomizePronounGreen = -1402938938;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcCancelCustomizePronounGreen, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcCancelCustomizePronounGreen));
        kRpcRpcCancelCustomizePronounRed = 875728102;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcCancelCustomizePronounRed, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcCancelCustomizePronounRed));
        kRpcRpcCancelCustomizePronounYellow = 105263979;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcCancelCustomizePronounYellow, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcCancelCustomizePronounYellow));
        kRpcRpcCancelCustomizeNameBlue = 430041411;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcCancelCustomizeNameBlue, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcCancelCustomizeNameBlue));
        kRpcRpcCancelCustomizeNameGreen = 528142270;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcCancelCustomizeNameGreen, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcCancelCustomizeNameGreen));
        kRpcRpcCancelCustomizeNameRed = 1837868494;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcCancelCustomizeNameRed, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcCancelCustomizeNameRed));
        kRpcRpcCancelCustomizeNameYellow = 2111837859;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcCancelCustomizeNameYellow, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcCancelCustomizeNameYellow));
        kRpcRpcConfirmBlueData = -946107815;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcConfirmBlueData, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcConfirmBlueData));
        kRpcRpcConfirmGreenData = -1252903088;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcConfirmGreenData, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcConfirmGreenData));
        kRpcRpcConfirmRedData = 1103306208;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcConfirmRedData, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcConfirmRedData));
        kRpcRpcConfirmYellowData = -2037327051;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcConfirmYellowData, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcConfirmYellowData));
        // This id and kRpcRpcWaitAndStartPopQuiz, registered a few lines below, are the two quiz
        // RPCs with no command of the same suffix.
        kRpcRpcOnlineStartPopQuizIntroEvent = 899983544;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcOnlineStartPopQuizIntroEvent, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcOnlineStartPopQuizIntroEvent));
        kRpcRpcPlayPopQuizIntroEvent = -366572625;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcPlayPopQuizIntroEvent, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcPlayPopQuizIntroEvent));
        kRpcRpcConfirmPopQuizAnswer = 882865975;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcConfirmPopQuizAnswer, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcConfirmPopQuizAnswer));
        kRpcRpcAdvanceStepPopQuiz = 37160713;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcAdvanceStepPopQuiz, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcAdvanceStepPopQuiz));
        kRpcRpcWaitAndStartPopQuiz = -987207519;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcWaitAndStartPopQuiz, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcWaitAndStartPopQuiz));
        kRpcRpcStartPopQuiz = -933226479;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcStartPopQuiz, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcStartPopQuiz));
        kRpcRpcPopQuizChooseAndDecreaseStat = 1487875377;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcPopQuizChooseAndDecreaseStat, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcPopQuizChooseAndDecreaseStat));
        kRpcRpcAdvanceStepCurrentEvent = -1270108066;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcAdvanceStepCurrentEvent, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcAdvanceStepCurrentEvent));
        kRpcRpcShowEventChoiceOptions = -2064168067;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcShowEventChoiceOptions, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcShowEventChoiceOptions));
        kRpcRpcConfirmEventChoice = 960943696;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcConfirmEventChoice, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcConfirmEventChoice));
        kRpcRpcOnEventEnd = -1413814925;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcOnEventEnd, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcOnEventEnd));
        kRpcRpcTryFixOnlineInconsistency = -1453017459;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcTryFixOnlineInconsistency, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcTryFixOnlineInconsistency));
        kRpcRpcSetNavigationAndEvent = 1912776332;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcSetNavigationAndEvent, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSetNavigationAndEvent));
        kRpcRpcCheckFixOnlineInconsistency = 202503256;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcCheckFixOnlineInconsistency, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcCheckFixOnlineInconsistency));
        kRpcRpcSetRandomShopLocationForThisTurn = 190990475;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcSetRandomShopLocationForThisTurn, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSetRandomShopLocationForThisTurn));
        kRpcRpcSetCafeteriaEventsAndNpcsForThisTurn = -1652005457;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcSetCafeteriaEventsAndNpcsForThisTurn, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSetCafeteriaEventsAndNpcsForThisTurn));
        kRpcRpcAskServerForCafeteriaData = 475624292;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcAskServerForCafeteriaData, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcAskServerForCafeteriaData));
        kRpcRpcSetPlayerLocation = -1802090585;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcSetPlayerLocation, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSetPlayerLocation));
        kRpcRpcSetPlayerCafeteriaLocation = 1709314653;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcSetPlayerCafeteriaLocation, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSetPlayerCafeteriaLocation));
        kRpcRpcChooseStandardEvent = -322274327;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcChooseStandardEvent, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcChooseStandardEvent));
        kRpcRpcChooseSuitableEvent = 1343174193;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcChooseSuitableEvent, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcChooseSuitableEvent));
        kRpcRpcAdvanceStepChallenge = -1206329162;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcAdvanceStepChallenge, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcAdvanceStepChallenge));
        kRpcRpcAdvanceStepShop = -1154752623;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcAdvanceStepShop, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcAdvanceStepShop));
        // The delegate here is InvokeRpcRpcItemsAvailable, without the Choose prefix used on the
        // command side at kCmdCmdChooseItemsAvailable.
        kRpcRpcItemsAvailable = -2106321060;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcItemsAvailable, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcItemsAvailable));
        kRpcRpcChooseChallenge = -1058747685;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcChooseChallenge, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcChooseChallenge));
        kRpcRpcOnlineChangePlayerOrder = -1251260105;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcOnlineChangePlayerOrder, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcOnlineChangePlayerOrder));
        kRpcRpcConfirmGoToPlayerOrderRandom = -1082068430;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcConfirmGoToPlayerOrderRandom, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcConfirmGoToPlayerOrderRandom));
        kRpcRpcConfirmFinishPlayerOrderRandom = -1597720274;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcConfirmFinishPlayerOrderRandom, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcConfirmFinishPlayerOrderRandom));
        kRpcRpcChoosePlayerOrderRandom = 1880590226;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcChoosePlayerOrderRandom, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcChoosePlayerOrderRandom));
        kRpcRpcConfirmGoToChallenge = 1527430523;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcConfirmGoToChallenge, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcConfirmGoToChallenge));
        kRpcRpcConfirmChallengePlayer = 480572579;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcConfirmChallengePlayer, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcConfirmChallengePlayer));
        kRpcRpcConfirmFinishPlayerOrderChallenge = -816444382;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcConfirmFinishPlayerOrderChallenge, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcConfirmFinishPlayerOrderChallenge));
        kRpcRpcChooseInteractiveWeekend = 1364642835;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcChooseInteractiveWeekend, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcChooseInteractiveWeekend));
        kRpcRpcEndingChooseNpc_SelectNpc = -1716850680;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcEndingChooseNpc_SelectNpc, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcEndingChooseNpc_SelectNpc));
        kRpcRpcEndingChooseNpc_ConfirmNpcChosen = 1845943392;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcEndingChooseNpc_ConfirmNpcChosen, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcEndingChooseNpc_ConfirmNpcChosen));
        kRpcRpcCancelChooseNpc = 1979865891;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcCancelChooseNpc, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcCancelChooseNpc));
        kRpcRpcChooseEndingForPlayer = 1224446153;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcChooseEndingForPlayer, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcChooseEndingForPlayer));
        kRpcRpcChooseFailureFinalEndingEvent = 1525268505;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcChooseFailureFinalEndingEvent, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcChooseFailureFinalEndingEvent));
        kRpcRpcChooseSuccessFinalEndingEvent = -1254697948;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcChooseSuccessFinalEndingEvent, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcChooseSuccessFinalEndingEvent));
        kRpcRpcChooseResultAwards = -1525440127;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcChooseResultAwards, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcChooseResultAwards));
        // This is the last registration. It mirrors kCmdCmdPropagateDebug_OnlyShop at the end of
        // the command block.
        kRpcRpcPropagateDebug_OnlyShop = -1496537496;
        NetworkBehaviour.RegisterRpcDelegate(typeof(OnlinePlayer), kRpcRpcPropagateDebug_OnlyShop, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcPropagateDebug_OnlyShop));
    }

    #endregion

    #region Command handlers

    /// <summary>
    /// Server-side dispatcher for CmdStartOnlineMode. It reads a string and then a bool. C#
    /// evaluates call arguments left to right, so the reads happen in parameter order and must
    /// match the order the sender wrote them. For example, a payload of "abc" followed by true
    /// gives CmdStartOnlineMode("abc", true). If the command's parameters change, these reads must
    /// change with them.
    /// </summary>
    protected static void InvokeCmdCmdStartOnlineMode(NetworkBehaviour obj, NetworkReader reader)
    {
        // Every handler in this region starts with this guard. NetworkServer.active is false in a
        // process that is only a client. In that case the handler logs and returns before reading
        // anything, so the payload is dropped and the command method never runs there.
        if (!NetworkServer.active)
        {
            // The logged text names the command as a literal string, so it does not follow a
            // rename of the method. Each handler carries its own copy of the check and the
            // message.
            Debug.LogError("Command CmdStartOnlineMode called on client.");
            // Returning instead of throwing means the caller gets no error back. The only trace of
            // the rejected command is the log entry above.
            return;
        }
        ((OnlinePlayer)obj).CmdStartOnlineMode(reader.ReadString(), reader.ReadBoolean());
    }

    /// <summary>
    /// A command with no arguments. The reader is passed in but never read, so any bytes in it are
    /// ignored. The cast to OnlinePlayer would throw InvalidCastException for another behaviour
    /// type. The registration key is typeof(OnlinePlayer), so lookups through this id are tied to
    /// this class.
    /// </summary>
    protected static void InvokeCmdCmdOnlineError_EndOnlineMode(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOnlineError_EndOnlineMode called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdOnlineError_EndOnlineMode();
    }

    /// <summary>
    /// Reads one string and passes it to CmdRpcCallback. UNET's ReadString reads a length-prefixed
    /// string, so this call consumes exactly the bytes that one WriteString on the sending side
    /// produced and no more.
    /// </summary>
    protected static void InvokeCmdCmdRpcCallback(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdRpcCallback called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdRpcCallback(reader.ReadString());
    }

    /// <summary>
    /// No payload. Only the target object matters here, and UNET supplies it as obj rather than
    /// through the reader.
    /// </summary>
    protected static void InvokeCmdCmdOnline_NotifyPlayerFocusChangeAction(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOnline_NotifyPlayerFocusChangeAction called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdOnline_NotifyPlayerFocusChangeAction();
    }

    /// <summary>
    /// Reads the player color as a packed unsigned int and casts it to int. In C#'s default
    /// unchecked context the cast keeps the bit pattern, so 3 stays 3, while a value sent from -1
    /// arrives as 4294967295 and comes back as -1. Small non-negative values take fewer bytes in
    /// the packed encoding than large or negative ones.
    /// </summary>
    protected static void InvokeCmdCmdOnline_ChangeFocusToPlayerColor(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOnline_ChangeFocusToPlayerColor called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdOnline_ChangeFocusToPlayerColor((int)reader.ReadPackedUInt32());
    }

    /// <summary>
    /// No payload, like the focus-change notification above. The command acts on obj alone.
    /// </summary>
    protected static void InvokeCmdCmdOnline_ChangeFocusToServer(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOnline_ChangeFocusToServer called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdOnline_ChangeFocusToServer();
    }

    /// <summary>
    /// Its RPC counterpart, kRpcRpcOnline_RestoreControlToPlayerOnFocus, is registered under a
    /// different literal. So the command and the RPC are distinct messages even though they share a
    /// suffix.
    /// </summary>
    protected static void InvokeCmdCmdOnline_RestoreControlToPlayerOnFocus(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOnline_RestoreControlToPlayerOnFocus called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdOnline_RestoreControlToPlayerOnFocus();
    }

    /// <summary>
    /// Reads a single string for CmdRpcLoadedSceneCallback. The same guard means a client that
    /// receives this message discards the string unread.
    /// </summary>
    protected static void InvokeCmdCmdRpcLoadedSceneCallback(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdRpcLoadedSceneCallback called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdRpcLoadedSceneCallback(reader.ReadString());
    }

    /// <summary>
    /// Reads one string for the start-point command. This is the only command in this region whose
    /// name refers to the input lock and that carries a payload. The unlock command below reads
    /// nothing.
    /// </summary>
    protected static void InvokeCmdCmdInputLockWaitAction_ReachStartPoint(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdInputLockWaitAction_ReachStartPoint called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdInputLockWaitAction_ReachStartPoint(reader.ReadString());
    }

    /// <summary>
    /// No payload. The reader is left untouched, so any bytes a sender added would be ignored, not
    /// rejected.
    /// </summary>
    protected static void InvokeCmdCmdOnline_InputLockWaitAction_Unlock(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOnline_InputLockWaitAction_Unlock called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdOnline_InputLockWaitAction_Unlock();
    }

    /// <summary>
    /// Uses the same packed-int decoding as the focus color handler. An emoji value of 5 written by
    /// the sender fits in one packed byte and is read back as 5.
    /// </summary>
    protected static void InvokeCmdCmdSendOnlineEmoji(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSendOnlineEmoji called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdSendOnlineEmoji((int)reader.ReadPackedUInt32());
    }

    /// <summary>
    /// Reads two strings in order. The first read becomes the first parameter. Because both values
    /// have the same type, a swap on the sending side would still decode without error but would
    /// silently exchange the two values.
    /// </summary>
    protected static void InvokeCmdCmdOnClickButton(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOnClickButton called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdOnClickButton(reader.ReadString(), reader.ReadString());
    }

    /// <summary>
    /// Reads four values in parameter order: string, string, packed int, bool. For a payload of
    /// "a", "b", 7, false the call is CmdSetButtonState("a", "b", 7, false). The int goes through
    /// the same unchecked cast as the focus color, so a negative state survives the round trip
    /// through its bit pattern.
    /// </summary>
    protected static void InvokeCmdCmdSetButtonState(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSetButtonState called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdSetButtonState(reader.ReadString(), reader.ReadString(), (int)reader.ReadPackedUInt32(), reader.ReadBoolean());
    }

    /// <summary>
    /// Reads string, string, bool in that order. It matches the button-state handler above without
    /// its int, so the two commands cannot share a decoder even though their first two arguments
    /// match.
    /// </summary>
    protected static void InvokeCmdCmdSetUITriggerHover(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSetUITriggerHover called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdSetUITriggerHover(reader.ReadString(), reader.ReadString(), reader.ReadBoolean());
    }

    /// <summary>
    /// One string argument. It has the same payload shape as the three numbered player handlers
    /// that follow.
    /// </summary>
    protected static void InvokeCmdCmdSetOnlinePlayers(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSetOnlinePlayers called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdSetOnlinePlayers(reader.ReadString());
    }

    /// <summary>
    /// This handler and the next two differ only in the method they call. The registered id that
    /// selected the handler is the only thing that decides which of them runs.
    /// </summary>
    protected static void InvokeCmdCmdSetPlayers_2(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSetPlayers_2 called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdSetPlayers_2(reader.ReadString());
    }

    protected static void InvokeCmdCmdSetPlayers_3(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSetPlayers_3 called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdSetPlayers_3(reader.ReadString());
    }

    protected static void InvokeCmdCmdSetPlayers_4(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSetPlayers_4 called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdSetPlayers_4(reader.ReadString());
    }

    /// <summary>
    /// This handler and the next two take no payload. Each casts obj and calls its command directly
    /// once the server guard passes.
    /// </summary>
    protected static void InvokeCmdCmdShowGameMode(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdShowGameMode called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdShowGameMode();
    }

    protected static void InvokeCmdCmdShowControllerMode(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdShowControllerMode called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdShowControllerMode();
    }

    protected static void InvokeCmdCmdStartPrologueEvent(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdStartPrologueEvent called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdStartPrologueEvent();
    }

    /// <summary>
    /// The four SetCurrentPlayerCharacter handlers each read one string and differ only by color.
    /// UNET picks among them by id alone, so the color is never read from the payload.
    /// </summary>
    protected static void InvokeCmdCmdSetCurrentPlayerCharacter_Blue(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSetCurrentPlayerCharacter_Blue called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdSetCurrentPlayerCharacter_Blue(reader.ReadString());
    }

    protected static void InvokeCmdCmdSetCurrentPlayerCharacter_Green(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSetCurrentPlayerCharacter_Green called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdSetCurrentPlayerCharacter_Green(reader.ReadString());
    }

    protected static void InvokeCmdCmdSetCurrentPlayerCharacter_Red(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSetCurrentPlayerCharacter_Red called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdSetCurrentPlayerCharacter_Red(reader.ReadString());
    }

    protected static void InvokeCmdCmdSetCurrentPlayerCharacter_Yellow(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSetCurrentPlayerCharacter_Yellow called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdSetCurrentPlayerCharacter_Yellow(reader.ReadString());
    }

    /// <summary>
    /// The cancel-character handlers repeat the per-color pattern: one string each, one handler per
    /// color, each registered under its own id in the static constructor.
    /// </summary>
    protected static void InvokeCmdCmdCancelPlayerCharacterBlue(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdCancelPlayerCharacterBlue called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdCancelPlayerCharacterBlue(reader.ReadString());
    }

    protected static void InvokeCmdCmdCancelPlayerCharacterGreen(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdCancelPlayerCharacterGreen called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdCancelPlayerCharacterGreen(reader.ReadString());
    }

    protected static void InvokeCmdCmdCancelPlayerCharacterRed(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdCancelPlayerCharacterRed called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdCancelPlayerCharacterRed(reader.ReadString());
    }

    protected static void InvokeCmdCmdCancelPlayerCharacterYellow(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdCancelPlayerCharacterYellow called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdCancelPlayerCharacterYellow(reader.ReadString());
    }

    /// <summary>
    /// The open-name-customization handlers follow the same per-color, one-string pattern as the
    /// character handlers above.
    /// </summary>
    protected static void InvokeCmdCmdOpenCustomizeNameBlue(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOpenCustomizeNameBlue called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdOpenCustomizeNameBlue(reader.ReadString());
    }

    protected static void InvokeCmdCmdOpenCustomizeNameGreen(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOpenCustomizeNameGreen called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdOpenCustomizeNameGreen(reader.ReadString());
    }

    protected static void InvokeCmdCmdOpenCustomizeNameRed(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOpenCustomizeNameRed called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdOpenCustomizeNameRed(reader.ReadString());
    }

    /// <summary>
    /// This is the last handler in this region. It has the same guard, read and call shape as every
    /// handler above, reading a single string for the yellow color.
    /// </summary>
    protected static void InvokeCmdCmdOpenCustomizeNameYellow(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdOpenCustomizeNameYellow called on client.");
            return;
        }
        ((OnlinePlayer)obj).CmdOpenCustomizeNameYellow(reader.ReadString());
    }

    #endregion
}
