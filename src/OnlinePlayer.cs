/*
 * Keeps each client's game in step during online play. Public methods run on the caller, often
 * disabling input or checking online state, then hand off to a Call-prefixed counterpart of a
 * [Command] method. UNET runs that method on the server, where GeneralManager holds the shared
 * state (focus, player list, RPC acknowledgement counters) and fans the result out through
 * [ClientRpc] methods, which run on every client. Many RPC handlers report back with
 * CmdRpcCallback so the server knows when every client has handled a broadcast. Later steps, such
 * as focus changes and queued button clicks, wait on those acknowledgements.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Networking;

using Object = UnityEngine.Object;

/// <summary>
/// The online player contains a reference to all the NetworkBehaviour methods that we can call throughout the game.
/// </summary>
public partial class OnlinePlayer : NetworkBehaviour
{
	#region Properties

	private bool mInconsistencyFixFlag = false;

	#endregion

	#region MonoBehavior Awake

	/// <summary>
	/// The object must survive scene loads because online flows switch scenes, for example to
	/// Prologue_Start or Logo, while this player keeps sending and receiving.
	/// </summary>
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}


	#endregion

	#region Online General

	/// <summary>
	/// Input is fully disabled on every instance, but only the local player's instance registers
	/// itself with GeneralManager and sends the start command. Remote copies of other players stop
	/// after disabling input.
	/// </summary>
	public void StartOnlineMode(string aClientId, bool aIsServer) {
		SteamWrapper.Instance.ClearInLobby();
		
		GeneralManager.Instance.IsInOnlineMode = true;

		InputManager.Instance.IsFullyDisabled = true;
		if (isLocalPlayer) {
			GeneralManager.Instance.LocalOnlinePlayer = this;
			GeneralManager.Instance.IsOnlineServer =  isServer;
			GeneralManager.Instance.AddLocalOnlinePlayer();
			CallCmdStartOnlineMode(aClientId, aIsServer);
		}
	}

	[Command]
	private void CmdStartOnlineMode(string aClientId, bool aIsServer) {
		GeneralManager.Instance.IsInOnlineMode = true;

		GeneralManager.Instance.ResetCurrentOnlineClientOnFocus();

		int numberReady = 0;
		for (int i = 0; i < NetworkServer.connections.Count; i++) {
			if (NetworkServer.connections[i] != null && NetworkServer.connections[i].isReady) {
				numberReady++;
			}
		}
		
		NGameConstants.EInitOnlinePlayerOutcome initOnlinePlayerOutcome = GeneralManager.Instance.InitOnlinePlayer(aClientId, aIsServer, numberReady);
		switch (initOnlinePlayerOutcome) {
			case NGameConstants.EInitOnlinePlayerOutcome.ErrorWithPlayers: {
				OnlineError_EndOnlineMode();
				break;
			}
			case NGameConstants.EInitOnlinePlayerOutcome.ReadyToStartGame: {
				// DateTime.Now.Millisecond gives a seed from 0 to 999. For example, a start at
				// millisecond 437 stores 437 on the server, and the RPC below hands 437 to every
				// client so shared randomness matches.
				GeneralManager.Instance.OnlineRandomSeedSynced = DateTime.Now.Millisecond;
				CallRpcStartOnlineMode(GeneralManager.Instance.GetCurrentOnlineClientOnFocus(), GeneralManager.Instance.OnlineRandomSeedSynced);
				// The server loads the first scene itself right after broadcasting the focus and
				// seed.
				GeneralManager.Instance.LoadSceneDirectly("Prologue_Start");
				break;
			}
		}
	}

	[ClientRpc]
	private void RpcStartOnlineMode(string aCurrentOnlinePlayerOnFocus, int aRandomSeed) {
		GeneralManager.Instance.OnlineRandomSeedSynced = aRandomSeed;
		// Only the client whose guid equals the focused id gets input. With focus "A", client "A"
		// sets the flag to false and client "B" sets it to true.
		InputManager.Instance.IsFullyDisabled = (aCurrentOnlinePlayerOnFocus != Network.player.guid);
	}

	/// <summary>
	/// Clears the flag locally before asking the server to tear down, so local code sees offline
	/// mode at once.
	/// </summary>
	public void OnlineError_EndOnlineMode() {
		GeneralManager.Instance.IsInOnlineMode = false;
		CallCmdOnlineError_EndOnlineMode();
	}

	[Command]
	private void CmdOnlineError_EndOnlineMode() {
		GeneralManager.Instance.IsInOnlineMode = false;
		GeneralManager.Instance.ResetOnlinePlayers();
		
		CallRpcOnlineError_EndOnlineMode();
	}

	[ClientRpc]
	private void RpcOnlineError_EndOnlineMode() {
		LobbyManager_Specific.Instance.NetworkManagerShutdown();

		GeneralManager.Instance.IsInOnlineMode = false;
		GeneralManager.Instance.SetOnlineFatalError();

		GeneralManager.Instance.LoadSceneWithLoading("Logo");
	}
	
	/// <summary>
	/// Runs purely locally with no command or RPC, so other clients are not told by this path.
	/// </summary>
	public void DestroyAndEndOnlineMode() {
		GeneralManager.Instance.IsInOnlineMode = false;

		LobbyManager_Specific.Instance.DestroyAndEndOnlineMode();
		GeneralManager.Instance.IsInOnlineMode = false;
		GeneralManager.Instance.ResetOnlinePlayers();
		GeneralManager.Instance.DestroyOnlineStuff();
	}

	/// <summary>
	/// Guard used at the top of networked actions, where callers return at once on false. Input
	/// stays fully disabled even when it returns true. When not in online mode, it re-enables
	/// input, clears players, shuts networking down, flags the error, loads Logo and destroys this
	/// player object.
	/// </summary>
	public bool CheckOnline() {
		InputManager.Instance.IsFullyDisabled = true;
		if (!GeneralManager.Instance.IsInOnlineMode) {
			GeneralManager.Instance.LogToFileOrConsole("ERROR! GeneralManager not in online mode!", true, false);

			InputManager.Instance.IsFullyDisabled = false;
			GeneralManager.Instance.ResetOnlinePlayers();

			LobbyManager_Specific.Instance.NetworkManagerShutdown();
			
			GeneralManager.Instance.SetOnlineFatalError();
			GeneralManager.Instance.LoadSceneWithLoading("Logo");
			Destroy(gameObject);
			return false;
		}
		return true;
	}


	#endregion

	#region RPC callbacks

	[Command]
	private void CmdRpcCallback(string aClientId) {
		GeneralManager.Instance.ReceiveRpcCallback(aClientId);
	}


	#endregion

	#region Calls from GeneralManager

	/// <summary>
	/// Input is disabled before the server picks the next focused player. It comes back only
	/// through a later restore broadcast.
	/// </summary>
	public void Online_NotifyPlayerFocusChangeAction() {
		InputManager.Instance.IsFullyDisabled = true;
		CallCmdOnline_NotifyPlayerFocusChangeAction();
	}

	[Command]
	private void CmdOnline_NotifyPlayerFocusChangeAction() {
		GeneralManager.Instance.AdvanceOnlinePlayerWithFocus();
	}

	public void Online_ChangeFocusToPlayerColor(NGameConstants.EPlayerColor aPlayerColorToFocus) {
		InputManager.Instance.IsFullyDisabled = true;
		// The enum travels as an int and is cast back on the server.
		CallCmdOnline_ChangeFocusToPlayerColor((int) aPlayerColorToFocus);
	}

	[Command]
	private void CmdOnline_ChangeFocusToPlayerColor(int aEnumPlayerColorToFocus) {
		GeneralManager.Instance.ChangeOnlineFocusToPlayerColor((NGameConstants.EPlayerColor)aEnumPlayerColorToFocus);
	}

	public void Online_ChangeFocusToServer() {
		InputManager.Instance.IsFullyDisabled = true;
		CallCmdOnline_ChangeFocusToServer();
	}

	[Command]
	private void CmdOnline_ChangeFocusToServer() {
		GeneralManager.Instance.ChangeOnlineFocusToServer();
	}

	public void Online_RestoreControlToPlayerOnFocus() {
		CallCmdOnline_RestoreControlToPlayerOnFocus();
	}

	[Command]
	private void CmdOnline_RestoreControlToPlayerOnFocus() {
		if (GeneralManager.Instance.IsWaitingForRpcCallbacks()) { //We can't change the player until all RPCs have been received
			CallRpcOnline_RestoreControlToPlayerOnFocus(string.Empty);
			StartCoroutine(CoWaitAndRestoreControlToPlayerOnFocus());
		}
		else {
			CallRpcOnline_RestoreControlToPlayerOnFocus(GeneralManager.Instance.GetCurrentOnlineClientOnFocus());
		}
	}

	[ClientRpc]
	private void RpcOnline_RestoreControlToPlayerOnFocus(string aCurrentOnlinePlayerOnFocus) {
		InputManager.Instance.IsFullyDisabled = (aCurrentOnlinePlayerOnFocus != Network.player.guid);
	}

	/// <summary>
	/// Polls every frame until no callbacks are pending, then waits one second. It checks again
	/// because new RPCs may have gone out during the wait; if so, it restarts the whole restore
	/// cycle.
	/// </summary>
	private IEnumerator CoWaitAndRestoreControlToPlayerOnFocus() {
		while (GeneralManager.Instance.IsWaitingForRpcCallbacks()) {
			yield return null;
		}
		yield return new WaitForSeconds(1.0f);
		if (!GeneralManager.Instance.IsWaitingForRpcCallbacks()) { //We can't change the player until all RPCs have been received
			CallRpcOnline_RestoreControlToPlayerOnFocus(GeneralManager.Instance.GetCurrentOnlineClientOnFocus());
		}
		else {
			Online_RestoreControlToPlayerOnFocus(); //Try again later
		}
	}

	[Command]
	public void CmdRpcLoadedSceneCallback(string aLoadedScene) {
		GeneralManager.Instance.ReceiveRpcLoadedSceneCallback(aLoadedScene);
	}


	#endregion

	#region Input Lock / Unlock. I CANOT call gameobjects because of efficiency

	/// <summary>
	/// Sends this client's guid so the server can count arrivals at the lock point.
	/// </summary>
	public void Online_InputLockWaitAction_ReachStartPoint() {
		if (!CheckOnline()) {
			return;
		}
		
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {
			Debug.Log(">>IL>> Send InputLock (" + Network.player.guid + ")");
		}
		CallCmdInputLockWaitAction_ReachStartPoint(Network.player.guid);
	}

	[Command]
	private void CmdInputLockWaitAction_ReachStartPoint(string aClientId) {
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {
			Debug.Log("<<IL<< RECEIVED InputLock from: " + aClientId);
		}
		// When GeneralManager reports that enough lock callbacks have arrived, the counter is
		// reset first, the lock RPC is broadcast, and only then is this arrival recorded. This way
		// it counts toward the fresh round. Otherwise the arrival is just recorded.
		if (GeneralManager.Instance.CheckInputLockedCallbacks()) { //Only start when all the clients have arrived
			GeneralManager.Instance.ResetRpcInputLockCallbackCounter(false);
			CallRpcInputLockWaitAction_Start();
			GeneralManager.Instance.ReceiveRpcInputLockCallback();
		}
		else {
			GeneralManager.Instance.ReceiveRpcInputLockCallback();
		}
	}

	[ClientRpc]
	private void RpcInputLockWaitAction_Start() {
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {
			Debug.Log("==IL== RPC Input locked. " + Network.player.guid);
		}
		GeneralManager.Instance.IsInputLocked = true;
	}

	[Command]
	public void CmdOnline_InputLockWaitAction_Unlock() {
		CallRpcOnline_InputLockWaitAction_Unlock();
	}

	[ClientRpc]
	private void RpcOnline_InputLockWaitAction_Unlock() {
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {
			Debug.Log("==IL== RPC Input UNlocked. " + Network.player.guid);
		}
		GeneralManager.Instance.IsInputLocked = false;
	}

	#endregion



	#region Emojis

	public void SendOnlineEmoji(int aEmojiId) {
		CallCmdSendOnlineEmoji(aEmojiId);
	}

	[Command]
	public void CmdSendOnlineEmoji(int aEmojiId) {
		CallRpcSendOnlineEmoji(aEmojiId);
	}

	[ClientRpc]
	private void RpcSendOnlineEmoji(int aEmojiId) {
		GeneralManager.Instance.ActivateOnlineEmoji(aEmojiId);
	}

	#endregion

	#region GUI - General

	/// <summary>
	/// Mirrors a local button click on the other clients. aClientId marks the clicking client so it
	/// does not click twice.
	/// </summary>
	public void N_OnClickButton(string aClientId, string aGOName) {
		if (!CheckOnline()) {
			return;
		}
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {
			Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");
		}
		CallCmdOnClickButton(aClientId, aGOName);
	}

	[Command]
	private void CmdOnClickButton(string aClientId, string aGOName) {
		// If the server is still waiting for earlier non-input acknowledgements, the same reset
		// and broadcast are queued as a delegate capturing both arguments. Clicks therefore reach
		// clients in order rather than overlapping.
		if (!GeneralManager.Instance.IsWaitingForNonInputRpcCallbacks()) { //Only start when all the clients have arrived
			GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
			CallRpcOnClickButton(aClientId, aGOName);
		}
		else {
			GeneralManager.Instance.QueueCallback(delegate() {
				GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
				CallRpcOnClickButton(aClientId, aGOName);
			});
		}
	}

	[ClientRpc]
	private void RpcOnClickButton(string aClientId, string aGOName) {
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {
			Debug.Log("==R== RPC. " + Network.player.guid);
		}
		// Every client acknowledges, including the originator, so the server's counter can
		// complete.
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);
		
		if (Network.player.guid != aClientId) {	
			UIButton button = GeneralManager.Instance.GetOnlineButtonByName(aGOName);
			if(button != null) {
				// If the button is not found by name, the click is stored as pending in
				// GeneralManager instead of being dropped.
				button.OnClick();

			} else {
				GeneralManager.Instance.SetPendingOnlineButtonClick(aGOName);
			}
		}
	}

	/// <summary>
	/// Unlike clicks, state changes skip CheckOnline and acknowledgements and are relayed straight
	/// through the server.
	/// </summary>
	public void N_SetButtonState(string aClientId, string aGOName, int aStateEnum, bool aImmediateState) {
		CallCmdSetButtonState(aClientId, aGOName, aStateEnum, aImmediateState);
	}
	
	[Command]
	private void CmdSetButtonState(string aClientId, string aGOName, int aStateEnum, bool aImmediateState) {
		CallRpcSetButtonState(aClientId, aGOName, aStateEnum, aImmediateState);
	}

	[ClientRpc]
	private void RpcSetButtonState(string aClientId, string aGOName, int aStateEnum, bool aImmediateState) {
		if (Network.player.guid != aClientId) {
			UIButton button = GeneralManager.Instance.GetOnlineButtonByName(aGOName);
			if (button != null) {
				// The state crosses the network as an int and is cast back to UIButtonColor.State.
				// Unknown buttons get a pending state instead.
				button.SetState((UIButtonColor.State) aStateEnum, aImmediateState);
			}
			else {
				GeneralManager.Instance.SetPendingOnlineButtonState(aGOName, aStateEnum, aImmediateState);
			}
		}
	}

	public void N_SetUITriggerHover(string aClientId, string aGOName, bool aIsHoverOver) {
		CallCmdSetUITriggerHover(aClientId, aGOName, aIsHoverOver);
	}

	[Command]
	private void CmdSetUITriggerHover(string aClientId, string aGOName, bool aIsHoverOver) {
		CallRpcSetUITriggerHover(aClientId, aGOName, aIsHoverOver);
	}

	[ClientRpc]
	private void RpcSetUITriggerHover(string aClientId, string aGOName, bool aIsHoverOver) {
		if (Network.player.guid != aClientId) {
			UIEventTrigger trigger = GeneralManager.Instance.GetOnlineUITriggerByName(aGOName);
			if (trigger != null) {
				trigger.OnHover(aIsHoverOver);
			}
			else {
				// Hover changes for triggers not yet found are kept as pending state in
				// GeneralManager.
				GeneralManager.Instance.SetPendingOnlineUITriggerState(aGOName, aIsHoverOver);
			}
		}
	}


	#endregion



	#region PrepareGame Calls

	/// <summary>
	/// Every caller loses input, but only the server instance, and only while players are unset,
	/// starts the setup sequence.
	/// </summary>
	public void N_WaitAndSetPlayers() {
		InputManager.Instance.IsFullyDisabled = true;
		
		if (isServer && !PrepareGameManager.Instance.ArePlayersSet()) {
			StartCoroutine(CoWaitAndSetPlayers());
		}
	}

	/// <summary>
	/// Waits until GeneralManager reports the scene loaded on all clients, then two more seconds,
	/// before telling clients to set players.
	/// </summary>
	private IEnumerator CoWaitAndSetPlayers() {
		while (!GeneralManager.Instance.IsOnlineSceneAllClientsLoaded()) {
			yield return null;
		}
		yield return new WaitForSeconds(2.0f);
		CallRpcSetOnlinePlayers();
	}

	[ClientRpc]
	private void RpcSetOnlinePlayers() {
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {
			Debug.Log("==R== RPC. " + Network.player.guid);
		}
		// Each client acknowledges, and the server's own copy then starts the next step if players
		// are still unset.
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);

		if (isServer && !PrepareGameManager.Instance.ArePlayersSet()) {
			StartCoroutine(CoSetOnlinePlayers());
		}
	}

	/// <summary>
	/// Waits until all clients are ready, yields one extra frame, and re-checks online mode before
	/// asking the server to broadcast the setup for the current player count.
	/// </summary>
	private IEnumerator CoSetOnlinePlayers() {
		while (!GeneralManager.Instance.AreAllClientsReady()) {
			yield return null;
		}
		yield return null;
		
		if (!CheckOnline()) {
			yield break;
		}
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {
			Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");
		}
		CallCmdSetOnlinePlayers(Network.player.guid);
	}

	[Command]
	private void CmdSetOnlinePlayers(string aClientId) {
		// Only counts 2, 3 and 4 are handled; any other count sends nothing. Each case resets the
		// callback counter for the requesting client before broadcasting.
		switch (GeneralManager.Instance.GetNumberOfOnlinePlayers()) {
			case 2: {
				GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
				CallRpcSetPlayers_2();
				break;
			}
			case 3: {
				GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
				CallRpcSetPlayers_3();
				break;
			}

			case 4: {
				GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
				CallRpcSetPlayers_4();
				break;
			}
		}
	}

	//TWO PLAYERS
	public void N_SetPlayers_2() {
		if (!CheckOnline()) {
			return;
		}
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {
			Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");
		}
		CallCmdSetPlayers_2(Network.player.guid);
	}

	[Command]
	private void CmdSetPlayers_2(string aClientId) {
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		CallRpcSetPlayers_2();
	}

	[ClientRpc]
	private void RpcSetPlayers_2() {
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {
			Debug.Log("==R== RPC. " + Network.player.guid);
		}
		// Acknowledge first, then apply the two-player setup on this client's PrepareGameManager.
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);

		//Since we are in the local player, we will run it locally:
		PrepareGameManager.Instance.L_SetPlayers_2();
	}

	//THREE PLAYERS
	public void N_SetPlayers_3() {
		if (!CheckOnline()) {
			return;
		}
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {
			Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");
		}
		CallCmdSetPlayers_3(Network.player.guid);
	}

	[Command]
	private void CmdSetPlayers_3(string aClientId) {
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		CallRpcSetPlayers_3();
	}

	[ClientRpc]
	private void RpcSetPlayers_3() {
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {
			Debug.Log("==R== RPC. " + Network.player.guid);
		}
		// Acknowledge first, then apply the three-player setup locally.
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);

		//Since we are in the local player, we will run it locally:
		PrepareGameManager.Instance.L_SetPlayers_3();
	}

	//FOUR PLAYERS
	public void N_SetPlayers_4() {
		if (!CheckOnline()) {
			return;
		}
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {
			Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");
		}
		CallCmdSetPlayers_4(Network.player.guid);
	}

	[Command]
	private void CmdSetPlayers_4(string aClientId) {
		// Resets the counter for the requester before the four-player broadcast, like the other
		// counts.
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		CallRpcSetPlayers_4();
	}

	#endregion
}
