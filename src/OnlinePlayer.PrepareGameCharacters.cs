/*
 * Relays character-preparation actions between the server and every client in a networked lobby:
 * each action runs through a chain of public N_ method, server-side [Command] method and
 * client-side [ClientRpc] method. Client-initiated actions check CheckOnline, send the local
 * Network.player.guid through a CallCmd method, and the server resets the RPC callback counter for
 * that id before broadcasting through a CallRpc method. Each [ClientRpc] handler acknowledges
 * through the local player's CallCmdRpcCallback and applies the change through the matching
 * PrepareGameManager method. The N_WaitAnd methods instead start only on the server and hold the
 * broadcast until GeneralManager reports all clients ready. All of them rely on the shared
 * GeneralManager and PrepareGameManager singletons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public partial class OnlinePlayer : NetworkBehaviour
{
	/// <summary>
	/// Client-side handler with no arguments: every client that receives it acknowledges first and
	/// then runs PrepareGameManager.L_SetPlayers_4.
	/// </summary>
	[ClientRpc]
	private void RpcSetPlayers_4()
	{
		// Logging is gated on the Debug_PrintOnlineRpcRequests flag and does not affect control
		// flow.
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}
		// The acknowledgement goes through LocalOnlinePlayer rather than this object, because this
		// RPC can arrive on another player's object. A client can only send commands from its own
		// local player object. The guid tells the server which peer is acknowledging.
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);

		// The acknowledgement has already been sent at this point. It therefore reaches the server
		// even if L_SetPlayers_4 throws.
		PrepareGameManager.Instance.L_SetPlayers_4();
	}

    /////

	public void N_WaitAndShowGameMode()
	{
		// On a client this method does nothing. Only the server starts the wait, so there is one
		// broadcast per call rather than one per peer.
		if(isServer)
		{
			if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (ONLY SERVER) (" + Network.player.guid + ")");}

			// Runs as a coroutine so the server can keep ticking frames while it waits for the
			// clients.
			StartCoroutine(CoWaitAndShowGameMode());
		}
	}

	/// <summary>
	/// Waits frame by frame until every client is ready, then triggers the game-mode broadcast
	/// once, unless the session went offline during the wait.
	/// </summary>
	IEnumerator CoWaitAndShowGameMode()
	{
		// yield return null resumes on the next frame, so AreAllClientsReady is polled once per
		// frame. This loop has no time limit: it keeps polling until the method returns true or
		// the coroutine is stopped.
		while(!GeneralManager.Instance.AreAllClientsReady())
		{
			yield return null;
		}
		// Online state is checked only after the wait, because any number of frames may have
		// passed and the connection may have changed since N_WaitAndShowGameMode was called.
		if(!CheckOnline()) {yield break;}

		CallCmdShowGameMode();
	}

	/// <summary>
	/// Runs on the server. It passes string.Empty instead of a client id because this action was
	/// started by the server's own coroutine, not by a client request.
	/// </summary>
	[Command]
	private void CmdShowGameMode()
	{
		// The counter is cleared before the broadcast goes out. Acknowledgements sent by the
		// RpcShowGameMode handlers are therefore counted on the fresh counter rather than being
		// erased by a later reset.
		GeneralManager.Instance.ResetRpcCallbackCounter(string.Empty, false);
		CallRpcShowGameMode();
	}

	/// <summary>
	/// Runs on each client: acknowledge, then show the game-mode step locally.
	/// </summary>
	[ClientRpc]
	private void RpcShowGameMode()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);

		PrepareGameManager.Instance.ShowGameMode();
	}

    /////

	public void N_WaitAndShowControllerMode()
	{
		// Same server-only gate as N_WaitAndShowGameMode; clients return without doing anything.
		if(isServer)
		{
			if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (ONLY SERVER) (" + Network.player.guid + ")");}

			StartCoroutine(CoWaitAndShowControllerMode());
		}
	}

	/// <summary>
	/// Same wait-then-broadcast sequence as CoWaitAndShowGameMode, ending in the controller-mode
	/// command.
	/// </summary>
	IEnumerator CoWaitAndShowControllerMode()
	{
		while(!GeneralManager.Instance.AreAllClientsReady())
		{
			yield return null;
		}
		// Skips the command if the session is no longer online after the wait; the coroutine then
		// just ends.
		if(!CheckOnline()) {yield break;}

		CallCmdShowControllerMode();
	}

	[Command]
	private void CmdShowControllerMode()
	{
		// Server-started action, so the reset carries string.Empty and is done before
		// CallRpcShowControllerMode.
		GeneralManager.Instance.ResetRpcCallbackCounter(string.Empty, false);
		CallRpcShowControllerMode();
	}

	[ClientRpc]
	private void RpcShowControllerMode()
	{
		// Acknowledges before calling ShowControllerMode, so the server counts this client even if
		// the local UI step fails.
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);

		PrepareGameManager.Instance.ShowControllerMode();
	}

    /////

	public void N_WaitAndStartPrologueEvent()
	{
		// Only the server schedules the prologue start; other peers receive it through
		// RpcStartPrologueEvent.
		if(isServer)
		{
			if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (ONLY SERVER) (" + Network.player.guid + ")");}

			StartCoroutine(CoWaitAndStartPrologueEvent());
		}
	}

	/// <summary>
	/// Holds the prologue start until AreAllClientsReady returns true. Once it continues, the
	/// command is sent a single time.
	/// </summary>
	IEnumerator CoWaitAndStartPrologueEvent()
	{
		while(!GeneralManager.Instance.AreAllClientsReady())
		{
			yield return null;
		}
		if(!CheckOnline()) {yield break;}

		CallCmdStartPrologueEvent();
	}

	[Command]
	private void CmdStartPrologueEvent()
	{
		// Empty id for a server-started action, reset before the broadcast like the other
		// server-started steps.
		GeneralManager.Instance.ResetRpcCallbackCounter(string.Empty, false);
		CallRpcStartPrologueEvent();
	}

	[ClientRpc]
	private void RpcStartPrologueEvent()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}
		// Acknowledgement precedes StartPrologueEvent here, in the same order as the other
		// server-started broadcasts.
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);

		PrepareGameManager.Instance.StartPrologueEvent();
	}

	/////

	public void N_SetCurrentPlayerCharacter_Blue()
	{
		// When CheckOnline fails the method returns without sending anything, so no peer applies
		// the blue selection.
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		// The local guid travels with the command so the server can key the counter reset to the
		// client that asked.
		CallCmdSetCurrentPlayerCharacter_Blue(Network.player.guid);
	}

	[Command]
	private void CmdSetCurrentPlayerCharacter_Blue(string aClientId)
	{
		// Client-initiated actions pass the requesting client's id to the reset, unlike the
		// server-initiated steps above, which pass string.Empty.
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		CallRpcSetCurrentPlayerCharacter_Blue();
	}

	/// <summary>
	/// Broadcast to every client, including the one that made the request; that client also waits
	/// for this RPC rather than applying the change directly.
	/// </summary>
	[ClientRpc]
	private void RpcSetCurrentPlayerCharacter_Blue()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		// The local change is applied before acknowledging. If L_SetCurrentPlayerCharacter_Blue
		// throws, no acknowledgement is sent from this client.
		PrepareGameManager.Instance.L_SetCurrentPlayerCharacter_Blue();
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);
	}

    /////

	public void N_SetCurrentPlayerCharacter_Green()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		// Green follows the same request path as blue: guid to the server, then a broadcast to all
		// clients.
		CallCmdSetCurrentPlayerCharacter_Green(Network.player.guid);
	}

	[Command]
	private void CmdSetCurrentPlayerCharacter_Green(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		CallRpcSetCurrentPlayerCharacter_Green();
	}

	[ClientRpc]
	private void RpcSetCurrentPlayerCharacter_Green()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		// Apply-then-acknowledge order, as in the blue handler.
		PrepareGameManager.Instance.L_SetCurrentPlayerCharacter_Green();
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_SetCurrentPlayerCharacter_Red()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		// Red selection request; nothing is sent if CheckOnline fails.
		CallCmdSetCurrentPlayerCharacter_Red(Network.player.guid);
	}

	[Command]
	private void CmdSetCurrentPlayerCharacter_Red(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		CallRpcSetCurrentPlayerCharacter_Red();
	}

	[ClientRpc]
	private void RpcSetCurrentPlayerCharacter_Red()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		// All clients, including the requester, apply the red selection here before acknowledging.
		PrepareGameManager.Instance.L_SetCurrentPlayerCharacter_Red();
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_SetCurrentPlayerCharacter_Yellow()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		// Yellow selection request, keyed to the local guid.
		CallCmdSetCurrentPlayerCharacter_Yellow(Network.player.guid);
	}

	[Command]
	private void CmdSetCurrentPlayerCharacter_Yellow(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		CallRpcSetCurrentPlayerCharacter_Yellow();
	}

	[ClientRpc]
	private void RpcSetCurrentPlayerCharacter_Yellow()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		// Apply-then-acknowledge, matching the other selection handlers.
		PrepareGameManager.Instance.L_SetCurrentPlayerCharacter_Yellow();
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);
	}

    /////

	public void N_CancelPlayerCharacterBlue()
	{
		// Cancelling uses the same guarded request path as selecting.
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CallCmdCancelPlayerCharacterBlue(Network.player.guid);
	}

	[Command]
	private void CmdCancelPlayerCharacterBlue(string aClientId)
	{
		// The reset is keyed to the client that asked to cancel, before the cancel is broadcast.
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		CallRpcCancelPlayerCharacterBlue();
	}

	[ClientRpc]
	private void RpcCancelPlayerCharacterBlue()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}
		// Unlike the selection handlers, the cancel handlers acknowledge before applying, so the
		// acknowledgement is sent even if L_CancelPlayerCharacterBlue throws.
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);

		// Runs on every client, so the blue cancellation is mirrored on all peers.
		PrepareGameManager.Instance.L_CancelPlayerCharacterBlue();
	}

	/////

	public void N_CancelPlayerCharacterGreen()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CallCmdCancelPlayerCharacterGreen(Network.player.guid);
	}

	[Command]
	private void CmdCancelPlayerCharacterGreen(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		CallRpcCancelPlayerCharacterGreen();
	}

	[ClientRpc]
	private void RpcCancelPlayerCharacterGreen()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}
		// Acknowledge-first order, as in the blue cancel.
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);

		PrepareGameManager.Instance.L_CancelPlayerCharacterGreen();
	}

	/////

	public void N_CancelPlayerCharacterRed()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CallCmdCancelPlayerCharacterRed(Network.player.guid);
	}

	[Command]
	private void CmdCancelPlayerCharacterRed(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		CallRpcCancelPlayerCharacterRed();
	}

	[ClientRpc]
	private void RpcCancelPlayerCharacterRed()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}
		// Acknowledge-first, then the red cancel is applied locally.
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);

		PrepareGameManager.Instance.L_CancelPlayerCharacterRed();
	}

	/////

	public void N_CancelPlayerCharacterYellow()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CallCmdCancelPlayerCharacterYellow(Network.player.guid);
	}

	[Command]
	private void CmdCancelPlayerCharacterYellow(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		CallRpcCancelPlayerCharacterYellow();
	}

	[ClientRpc]
	private void RpcCancelPlayerCharacterYellow()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}
		// Acknowledge-first, then the yellow cancel is applied locally.
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);

		PrepareGameManager.Instance.L_CancelPlayerCharacterYellow();
	}

	/////

	public void N_OpenCustomizeNameBlue()
	{
		// Opening the name-customisation view is also broadcast, so every peer runs the same
		// L_OpenCustomizeName call.
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CallCmdOpenCustomizeNameBlue(Network.player.guid);
	}

	[Command]
	private void CmdOpenCustomizeNameBlue(string aClientId)
	{
		// Reset keyed to the requesting client before every peer is told to open the view.
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		CallRpcOpenCustomizeNameBlue();
	}

	[ClientRpc]
	private void RpcOpenCustomizeNameBlue()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		// Apply-then-acknowledge: the view is opened locally before this client reports back.
		PrepareGameManager.Instance.L_OpenCustomizeNameBlue();
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_OpenCustomizeNameGreen()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CallCmdOpenCustomizeNameGreen(Network.player.guid);
	}

	[Command]
	private void CmdOpenCustomizeNameGreen(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		CallRpcOpenCustomizeNameGreen();
	}

	[ClientRpc]
	private void RpcOpenCustomizeNameGreen()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		// Same order for green: open the view, then acknowledge.
		PrepareGameManager.Instance.L_OpenCustomizeNameGreen();
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_OpenCustomizeNameRed()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CallCmdOpenCustomizeNameRed(Network.player.guid);
	}

	[Command]
	private void CmdOpenCustomizeNameRed(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		CallRpcOpenCustomizeNameRed();
	}

	[ClientRpc]
	private void RpcOpenCustomizeNameRed()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		// Same order for red.
		PrepareGameManager.Instance.L_OpenCustomizeNameRed();
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_OpenCustomizeNameYellow()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CallCmdOpenCustomizeNameYellow(Network.player.guid);
	}

	[Command]
	private void CmdOpenCustomizeNameYellow(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		CallRpcOpenCustomizeNameYellow();
	}

	[ClientRpc]
	private void RpcOpenCustomizeNameYellow()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		// Same order for yellow.
		PrepareGameManager.Instance.L_OpenCustomizeNameYellow();
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_OpenCustomInputNameBlue()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		// The custom-input-name request carries only the guid; no name text is sent along this
		// path.
		CallCmdOpenCustomInputNameBlue(Network.player.guid);
	}

	[Command]
	private void CmdOpenCustomInputNameBlue(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		CallRpcOpenCustomInputNameBlue();
	}

	[ClientRpc]
	private void RpcOpenCustomInputNameBlue()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		// Every peer runs L_OpenCustomInputNameBlue before acknowledging.
		PrepareGameManager.Instance.L_OpenCustomInputNameBlue();
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_OpenCustomInputNameGreen()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CallCmdOpenCustomInputNameGreen(Network.player.guid);
	}

	[Command]
	private void CmdOpenCustomInputNameGreen(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		CallRpcOpenCustomInputNameGreen();
	}

	[ClientRpc]
	private void RpcOpenCustomInputNameGreen()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		// Green variant, same apply-then-acknowledge order.
		PrepareGameManager.Instance.L_OpenCustomInputNameGreen();
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_OpenCustomInputNameRed()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CallCmdOpenCustomInputNameRed(Network.player.guid);
	}

	[Command]
	private void CmdOpenCustomInputNameRed(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		CallRpcOpenCustomInputNameRed();
	}

	[ClientRpc]
	private void RpcOpenCustomInputNameRed()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		// Red variant.
		PrepareGameManager.Instance.L_OpenCustomInputNameRed();
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_OpenCustomInputNameYellow()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CallCmdOpenCustomInputNameYellow(Network.player.guid);
	}

	[Command]
	private void CmdOpenCustomInputNameYellow(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		CallRpcOpenCustomInputNameYellow();
	}

	[ClientRpc]
	private void RpcOpenCustomInputNameYellow()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		// Yellow variant.
		PrepareGameManager.Instance.L_OpenCustomInputNameYellow();
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_OpenCustomizePronounBlue()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		// The pronoun-customisation view opens on all peers through the same guid-keyed request.
		CallCmdOpenCustomizePronounBlue(Network.player.guid);
	}

	[Command]
	private void CmdOpenCustomizePronounBlue(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		CallRpcOpenCustomizePronounBlue();
	}

	[ClientRpc]
	private void RpcOpenCustomizePronounBlue()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		// The view is opened before acknowledging.
		PrepareGameManager.Instance.L_OpenCustomizePronounBlue();
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_OpenCustomizePronounGreen()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CallCmdOpenCustomizePronounGreen(Network.player.guid);
	}

	[Command]
	private void CmdOpenCustomizePronounGreen(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		CallRpcOpenCustomizePronounGreen();
	}

	[ClientRpc]
	private void RpcOpenCustomizePronounGreen()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		// Green pronoun view, same order.
		PrepareGameManager.Instance.L_OpenCustomizePronounGreen();
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_OpenCustomizePronounRed()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CallCmdOpenCustomizePronounRed(Network.player.guid);
	}

	[Command]
	private void CmdOpenCustomizePronounRed(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		CallRpcOpenCustomizePronounRed();
	}

	[ClientRpc]
	private void RpcOpenCustomizePronounRed()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		// Red pronoun view, same order.
		PrepareGameManager.Instance.L_OpenCustomizePronounRed();
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_OpenCustomizePronounYellow()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CallCmdOpenCustomizePronounYellow(Network.player.guid);
	}

	[Command]
	private void CmdOpenCustomizePronounYellow(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		CallRpcOpenCustomizePronounYellow();
	}

	[ClientRpc]
	private void RpcOpenCustomizePronounYellow()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		// Yellow pronoun view, same order.
		PrepareGameManager.Instance.L_OpenCustomizePronounYellow();
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_ConfirmCustomizePronounBlue(string aPronoun)
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		// The chosen pronoun string is sent with the guid. It is passed on unchanged from here to
		// the command, the RPC and finally L_ConfirmCustomizePronounBlue.
		CallCmdConfirmCustomizePronounBlue(Network.player.guid, aPronoun);
	}

	[Command]
	private void CmdConfirmCustomizePronounBlue(string aClientId, string aPronoun)
	{
		// Only the client id is used for the reset. The pronoun is passed straight into the
		// broadcast without being checked here.
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		CallRpcConfirmCustomizePronounBlue(aPronoun);
	}

	[ClientRpc]
	private void RpcConfirmCustomizePronounBlue(string aPronoun)
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		// Each client stores the same pronoun value it received, then acknowledges.
		PrepareGameManager.Instance.L_ConfirmCustomizePronounBlue(aPronoun);
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_ConfirmCustomizePronounGreen(string aPronoun)
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		// Green confirmation: the same pronoun pass-through as blue.
		CallCmdConfirmCustomizePronounGreen(Network.player.guid, aPronoun);
	}

	[Command]
	private void CmdConfirmCustomizePronounGreen(string aClientId, string aPronoun)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		CallRpcConfirmCustomizePronounGreen(aPronoun);
	}

	[ClientRpc]
	private void RpcConfirmCustomizePronounGreen(string aPronoun)
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		// Green pronoun applied on each client before its acknowledgement.
		PrepareGameManager.Instance.L_ConfirmCustomizePronounGreen(aPronoun);
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_ConfirmCustomizePronounRed(string aPronoun)
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		// Red confirmation request carrying the pronoun string.
		CallCmdConfirmCustomizePronounRed(Network.player.guid, aPronoun);
	}

	[Command]
	private void CmdConfirmCustomizePronounRed(string aClientId, string aPronoun)
	{
		// The counter reset is keyed to the requesting client, and the pronoun is forwarded
		// unchanged in CallRpcConfirmCustomizePronounRed.
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		CallRpcConfirmCustomizePronounRed(aPronoun);
	}
}
