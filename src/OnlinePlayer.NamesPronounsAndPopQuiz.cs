/*
 * Relays lobby and pop-quiz actions between networked players, using one repeated round trip. A
 * public N_ method is called locally; it returns early when CheckOnline fails, and otherwise sends
 * a [Command] carrying this machine's Network.player.guid plus any payload. On the server the
 * command resets the RPC callback counter for that id and broadcasts a [ClientRpc]. Each client
 * acknowledges through its own LocalOnlinePlayer.CallCmdRpcCallback and hands the payload to
 * PrepareGameManager, PopQuizManager or PopQuizManager_Intro to apply. The colour confirmations
 * also notify a focus change and bind a colour to a client id on the server, and the pop-quiz
 * intro chains two server-only coroutines that wait on all clients before the event plays
 * everywhere.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;


public partial class OnlinePlayer : NetworkBehaviour
{
#region C/S.PrepareGamePron.Red

	#region Data Retrieve {S=>C}
	/// <summary>
	/// Applies the red pronoun broadcast by the server on each client. As in the yellow pronoun
	/// handler, the local change is made before the acknowledgment is sent, so by the time the
	/// server counts this callback the pronoun is already set here.
	/// </summary>
	[ClientRpc]
	void RpcConfirmCustomizePronounRed (string aPronoun)
	{
		// Logging only happens when Debug_PrintOnlineRpcRequests is set. The guid shows which
		// machine ran the RPC, since the same method runs once on every client.
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log ("==R== RPC. " + Network.player.guid);
		PrepareGameManager.Instance.L_ConfirmCustomizePronounRed (aPronoun);
		// The acknowledgment is sent from the local player's object rather than from this one,
		// because a UNET command can only be issued from the object this client owns. The guid
		// lets the server tell which client has answered.
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback (Network.player.guid);
	}
	#endregion Data Retrieve {S=>C}
#endregion C/S.PrepareGamePron.Red


#region C/S.PrepareGamePron.Yellow

	#region Data Send {C=>S}
	/// <summary>
	/// Local entry for confirming the yellow pronoun. When CheckOnline returns false nothing is
	/// sent and nothing is applied by this method.
	/// </summary>
	public void N_ConfirmCustomizePronounYellow (string aPronoun)
	{ // {L=>|}
		if (!CheckOnline ())
			return; // Both check needed here because assign may be overwritten anyway.
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log (">>R>> Send RESET callback (" + Network.player.guid + ")");
		// The guid travels with the pronoun so the server can key ResetRpcCallbackCounter to the
		// client that started the action.
		CallCmdConfirmCustomizePronounYellow (Network.player.guid, aPronoun);
	}
	/// <summary>
	/// Runs on the server. The counter is reset before the broadcast, so the acknowledgments
	/// produced by RpcConfirmCustomizePronounYellow are counted against a fresh counter and not
	/// added to a previous action's.
	/// </summary>
	[Command]
	void CmdConfirmCustomizePronounYellow (string aClientId, string aPronoun)
	{ // {C=>S}
		GeneralManager.Instance.ResetRpcCallbackCounter (aClientId);
		CallRpcConfirmCustomizePronounYellow(aPronoun);
	}
	#endregion Data Send {C=>S}

	#region Data Retrieve {S=>C}
	/// <summary>
	/// Same order as the red pronoun handler: L_ConfirmCustomizePronounYellow runs first, then the
	/// acknowledgment is sent.
	/// </summary>
	[ClientRpc]
	void RpcConfirmCustomizePronounYellow (string aPronoun)
	{
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log ("==R== RPC. " + Network.player.guid);
		PrepareGameManager.Instance.L_ConfirmCustomizePronounYellow(aPronoun);
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback (Network.player.guid);
	}
	#endregion Data Retrieve {S=>C}
#endregion C/S.PrepareGamePron.Yellow


#region C/S.PrepareGameName.Blue

	#region Data Send {C=>S}
	/// <summary>
	/// Confirms the blue player's name. It follows the pronoun path, and the name string is
	/// forwarded unchanged through the command and the broadcast to every client.
	/// </summary>
	public void N_ConfirmCustomizeNameBlue (string aNameToSet)
	{ // {L=>|}
		if (!CheckOnline ())
			return; // Both check needed here because assign may be overwritten anyway.
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log (">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdConfirmCustomizeNameBlue (Network.player.guid, aNameToSet);
	}
	/// <summary>
	/// Server side: resets the sender's callback counter, then broadcasts the name.
	/// </summary>
	[Command]
	void CmdConfirmCustomizeNameBlue (string aClientId, string aNameToSet)
	{ // {C=>S}
		GeneralManager.Instance.ResetRpcCallbackCounter (aClientId);
		CallRpcConfirmCustomizeNameBlue (aNameToSet);
	}
	#endregion Data Send {C=>S}

	#region Data Retrieve {S=>C}
	/// <summary>
	/// Here the acknowledgment is sent before the local change, the reverse of the pronoun handlers
	/// above. The server's counter can therefore advance before this client has applied the name,
	/// so keep each handler's order in mind when editing.
	/// </summary>
	[ClientRpc]
	void RpcConfirmCustomizeNameBlue (string aNameToSet)
	{
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log ("==R== RPC. " + Network.player.guid);
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback (Network.player.guid);
		PrepareGameManager.Instance.L_ConfirmCustomizeNameBlue(aNameToSet);
	}
	#endregion Data Retrieve {S=>C}
#endregion C/S.PrepareGameName.Blue


#region C/S.PrepareGameName.Blue_Cancel

	#region Data Send {C=>S}
	/// <summary>
	/// Cancels blue name input. It carries no payload, only the sender's guid for the counter
	/// reset.
	/// </summary>
	public void N_CancelNameInputBlue ()
	{ // {L=>|}
		if (!CheckOnline ())
			return; // Both check needed here because assign may be overwritten anyway.
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log (">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdCancelNameInputBlue (Network.player.guid);
	}
	/// <summary>
	/// Resets the sender's counter and broadcasts the cancel to all clients.
	/// </summary>
	[Command]
	void CmdCancelNameInputBlue (string aClientId)
	{ // {C=>S}
		GeneralManager.Instance.ResetRpcCallbackCounter (aClientId);
		CallRpcCancelNameInputBlue ();
	}
	#endregion Data Send {C=>S}

	#region Data Retrieve {S=>C}
	/// <summary>
	/// Acknowledges first, then lets PrepareGameManager undo the blue name input locally.
	/// </summary>
	[ClientRpc]
	void RpcCancelNameInputBlue ()
	{
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log ("==R== RPC. " + Network.player.guid);
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback (Network.player.guid);
		PrepareGameManager.Instance.L_CancelNameInputBlue ();
	}
	#endregion Data Retrieve {S=>C}
#endregion C/S.PrepareGameName.Blue_Cancel


#region C/S.PrepareGameName.Green

	#region Data Send {C=>S}
	/// <summary>
	/// Green counterpart of the blue name confirm, with the same guid-plus-name payload.
	/// </summary>
	public void N_ConfirmCustomizeNameGreen (string aNameToSet)
	{ // {L=>|}
		if (!CheckOnline ())
			return; // Both check needed here because assign may be overwritten anyway.
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log (">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdConfirmCustomizeNameGreen (Network.player.guid, aNameToSet);
	}
	/// <summary>
	/// Server: counter reset keyed by the green sender's guid, then broadcast.
	/// </summary>
	[Command]
	void CmdConfirmCustomizeNameGreen (string aClientId, string aNameToSet)
	{ // {C=>S}
		GeneralManager.Instance.ResetRpcCallbackCounter (aClientId);
		CallRpcConfirmCustomizeNameGreen (aNameToSet);
	}
	#endregion Data Send {C=>S}

	#region Data Retrieve {S=>C}
	/// <summary>
	/// Acknowledgment precedes L_ConfirmCustomizeNameGreen, as in the other name handlers.
	/// </summary>
	[ClientRpc]
	void RpcConfirmCustomizeNameGreen (string aNameToSet)
	{
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log ("==R== RPC. " + Network.player.guid);
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback (Network.player.guid);
		PrepareGameManager.Instance.L_ConfirmCustomizeNameGreen(aNameToSet);
	}
	#endregion Data Retrieve {S=>C}
#endregion C/S.PrepareGameName.Green


#region C/S.PrepareGameName.Green_Cancel

	#region Data Send {C=>S}
	/// <summary>
	/// Cancels green name input; only the guid is sent.
	/// </summary>
	public void N_CancelNameInputGreen ()
	{ // {L=>|}
		if (!CheckOnline ())
			return; // Both check needed here because assign may be overwritten anyway.
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log (">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdCancelNameInputGreen (Network.player.guid);
	}
	/// <summary>
	/// Resets the counter for aClientId before broadcasting the cancel.
	/// </summary>
	[Command]
	void CmdCancelNameInputGreen (string aClientId)
	{ // {C=>S}
		GeneralManager.Instance.ResetRpcCallbackCounter (aClientId);
		CallRpcCancelNameInputGreen ();
	}
	#endregion Data Send {C=>S}

	#region Data Retrieve {S=>C}
	/// <summary>
	/// Each client acknowledges, then cancels the green name input locally.
	/// </summary>
	[ClientRpc]
	void RpcCancelNameInputGreen ()
	{
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log ("==R== RPC. " + Network.player.guid);
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback (Network.player.guid);
		PrepareGameManager.Instance.L_CancelNameInputGreen ();
	}
	#endregion Data Retrieve {S=>C}
#endregion C/S.PrepareGameName.Green_Cancel


#region C/S.PrepareGameName.Red

	#region Data Send {C=>S}
	/// <summary>
	/// Red name confirm; the name is passed through untouched, so any validation belongs to the
	/// caller or to PrepareGameManager.
	/// </summary>
	public void N_ConfirmCustomizeNameRed (string aNameToSet)
	{ // {L=>|}
		if (!CheckOnline ())
			return; // Both check needed here because assign may be overwritten anyway.
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log (">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdConfirmCustomizeNameRed (Network.player.guid, aNameToSet);
	}
	/// <summary>
	/// Server step for the red name: reset the sender's counter, then broadcast.
	/// </summary>
	[Command]
	void CmdConfirmCustomizeNameRed (string aClientId, string aNameToSet)
	{ // {C=>S}
		GeneralManager.Instance.ResetRpcCallbackCounter (aClientId);
		CallRpcConfirmCustomizeNameRed (aNameToSet);
	}
	#endregion Data Send {C=>S}

	#region Data Retrieve {S=>C}
	/// <summary>
	/// Acknowledges, then applies the red name on this client.
	/// </summary>
	[ClientRpc]
	void RpcConfirmCustomizeNameRed (string aNameToSet)
	{
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log ("==R== RPC. " + Network.player.guid);
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback (Network.player.guid);
		PrepareGameManager.Instance.L_ConfirmCustomizeNameRed(aNameToSet);
	}
	#endregion Data Retrieve {S=>C}
#endregion C/S.PrepareGameName.Red


#region C/S.PrepareGameName.Red_Cancel

	#region Data Send {C=>S}
	/// <summary>
	/// Cancels red name input with no payload beyond the guid.
	/// </summary>
	public void N_CancelNameInputRed ()
	{ // {L=>|}
		if (!CheckOnline ())
			return; // Both check needed here because assign may be overwritten anyway.
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log (">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdCancelNameInputRed (Network.player.guid);
	}
	/// <summary>
	/// Server resets the sender's counter and relays the cancel.
	/// </summary>
	[Command]
	void CmdCancelNameInputRed (string aClientId)
	{ // {C=>S}
		GeneralManager.Instance.ResetRpcCallbackCounter (aClientId);
		CallRpcCancelNameInputRed ();
	}
	#endregion Data Send {C=>S}

	#region Data Retrieve {S=>C}
	/// <summary>
	/// Acknowledgment first, then L_CancelNameInputRed.
	/// </summary>
	[ClientRpc]
	void RpcCancelNameInputRed ()
	{
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log ("==R== RPC. " + Network.player.guid);
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback (Network.player.guid);
		PrepareGameManager.Instance.L_CancelNameInputRed ();
	}
	#endregion Data Retrieve {S=>C}
#endregion C/S.PrepareGameName.Red_Cancel


#region C/S.PrepareGameName.Yellow

	#region Data Send {C=>S}
	/// <summary>
	/// Yellow name confirm, the last of the four colour variants of the name path.
	/// </summary>
	public void N_ConfirmCustomizeNameYellow (string aNameToSet)
	{ // {L=>|}
		if (!CheckOnline ())
			return; // Both check needed here because assign may be overwritten anyway.
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log (">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdConfirmCustomizeNameYellow (Network.player.guid, aNameToSet);
	}
	/// <summary>
	/// Counter reset for the yellow sender, then broadcast of the name.
	/// </summary>
	[Command]
	void CmdConfirmCustomizeNameYellow (string aClientId, string aNameToSet)
	{ // {C=>S}
		GeneralManager.Instance.ResetRpcCallbackCounter (aClientId);
		CallRpcConfirmCustomizeNameYellow (aNameToSet);
	}
	#endregion Data Send {C=>S}

	#region Data Retrieve {S=>C}
	/// <summary>
	/// Acknowledges, then sets the yellow name locally.
	/// </summary>
	[ClientRpc]
	void RpcConfirmCustomizeNameYellow (string aNameToSet)
	{
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log ("==R== RPC. " + Network.player.guid);
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback (Network.player.guid);
		PrepareGameManager.Instance.L_ConfirmCustomizeNameYellow(aNameToSet);
	}
	#endregion Data Retrieve {S=>C}
#endregion C/S.PrepareGameName.Yellow


#region C/S.PrepareGameNam.Yellow_Cancel

	#region Data Send {C=>S}
	/// <summary>
	/// Cancels yellow name input; only the guid is sent.
	/// </summary>
	public void N_CancelNameInputYellow ()
	{ // {L=>|}
		if (!CheckOnline ())
			return; // Both check needed here because assign may be overwritten anyway.
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log (">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdCancelNameInputYellow (Network.player.guid);
	}
	/// <summary>
	/// Resets the counter and relays the cancel to every client.
	/// </summary>
	[Command]
	void CmdCancelNameInputYellow (string aClientId)
	{ // {C=>S}
		GeneralManager.Instance.ResetRpcCallbackCounter (aClientId);
		CallRpcCancelNameInputYellow ();
	}
	#endregion Data Send {C=>S}

	#region Data Retrieve {S=>C}
	/// <summary>
	/// Acknowledgment, then L_CancelNameInputYellow on this client.
	/// </summary>
	[ClientRpc]
	void RpcCancelNameInputYellow ()
	{
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log ("==R== RPC. " + Network.player.guid);
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback (Network.player.guid);
		PrepareGameManager.Instance.L_CancelNameInputYellow ();
	}
	#endregion Data Retrieve {S=>C}
#endregion C/S.PrepareGameNam.Yellow_Cancel


#region C/S.PrepareGameCancel.PrononBlue

	#region Data Send {C=>S}
	/// <summary>
	/// Cancels the blue pronoun customization. This is a separate action from the name cancels and
	/// reaches its own PrepareGameManager method.
	/// </summary>
	public void N_CancelCustomizePronounBlue ()
	{ // {L=>|}
		if (!CheckOnline ())
			return; // Both check needed here because assign may be overwritten anyway.
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log (">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdCancelCustomizePronounBlue (Network.player.guid);
	}
	/// <summary>
	/// Server: reset keyed by the sender's guid, then broadcast.
	/// </summary>
	[Command]
	void CmdCancelCustomizePronounBlue (string aClientId)
	{ // {C=>S}
		GeneralManager.Instance.ResetRpcCallbackCounter (aClientId);
		CallRpcCancelCustomizePronounBlue ();
	}
	#endregion Data Send {C=>S}

	#region Data Retrieve {S=>C}
	/// <summary>
	/// Acknowledges before undoing the blue pronoun locally, unlike the pronoun confirm handlers,
	/// which apply first.
	/// </summary>
	[ClientRpc]
	void RpcCancelCustomizePronounBlue ()
	{
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log ("==R== RPC. " + Network.player.guid);
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback (Network.player.guid);
		PrepareGameManager.Instance.L_CancelCustomizePronounBlue();
	}
	#endregion Data Retrieve {S=>C}
#endregion C/S.PrepareGameCancel.PrononBlue


#region C/S.PrepareGameCancel.PrononGreen

	#region Data Send {C=>S}
	/// <summary>
	/// Green pronoun cancel; no payload beyond the guid.
	/// </summary>
	public void N_CancelCustomizePronounGreen ()
	{ // {L=>|}
		if (!CheckOnline ())
			return; // Both check needed here because assign may be overwritten anyway.
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log (">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdCancelCustomizePronounGreen (Network.player.guid);
	}
	/// <summary>
	/// Resets the green sender's counter and broadcasts.
	/// </summary>
	[Command]
	void CmdCancelCustomizePronounGreen (string aClientId)
	{ // {C=>S}
		GeneralManager.Instance.ResetRpcCallbackCounter (aClientId);
		CallRpcCancelCustomizePronounGreen ();
	}
	#endregion Data Send {C=>S}

	#region Data Retrieve {S=>C}
	/// <summary>
	/// Acknowledgment, then L_CancelCustomizePronounGreen.
	/// </summary>
	[ClientRpc]
	void RpcCancelCustomizePronounGreen ()
	{
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log ("==R== RPC. " + Network.player.guid);
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback (Network.player.guid);
		PrepareGameManager.Instance.L_CancelCustomizePronounGreen ();
	}
	#endregion Data Retrieve {S=>C}
#endregion C/S.PrepareGameCancel.PrononGreen


#region C/S.PrepareGameCancel.PrononRed

	#region Data Send {C=>S}
	/// <summary>
	/// Red pronoun cancel, same shape as blue and green.
	/// </summary>
	public void N_CancelCustomizePronounRed ()
	{ // {L=>|}
		if (!CheckOnline ())
			return; // Both check needed here because assign may be overwritten anyway.
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log (">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdCancelCustomizePronounRed (Network.player.guid);
	}
	/// <summary>
	/// Counter reset, then relay to all clients.
	/// </summary>
	[Command]
	void CmdCancelCustomizePronounRed (string aClientId)
	{ // {C=>S}
		GeneralManager.Instance.ResetRpcCallbackCounter (aClientId);
		CallRpcCancelCustomizePronounRed ();
	}
	#endregion Data Send {C=>S}

	#region Data Retrieve {S=>C}
	/// <summary>
	/// Acknowledges, then cancels the red pronoun locally.
	/// </summary>
	[ClientRpc]
	void RpcCancelCustomizePronounRed ()
	{
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log ("==R== RPC. " + Network.player.guid);
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback (Network.player.guid);
		PrepareGameManager.Instance.L_CancelCustomizePronounRed ();
	}
	#endregion Data Retrieve {S=>C}
#endregion C/S.PrepareGameCancel.PrononRed


#region C/S.PrepareGameCancel.PrononYellow

	#region Data Send {C=>S}
	/// <summary>
	/// Yellow pronoun cancel.
	/// </summary>
	public void N_CancelCustomizePronounYellow ()
	{ // {L=>|}
		if (!CheckOnline ())
			return; // Both check needed here because assign may be overwritten anyway.
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log (">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdCancelCustomizePronounYellow (Network.player.guid);
	}
	/// <summary>
	/// Resets the yellow sender's counter before broadcasting.
	/// </summary>
	[Command]
	void CmdCancelCustomizePronounYellow (string aClientId)
	{ // {C=>S}
		GeneralManager.Instance.ResetRpcCallbackCounter (aClientId);
		CallRpcCancelCustomizePronounYellow ();
	}
	#endregion Data Send {C=>S}

	#region Data Retrieve {S=>C}
	/// <summary>
	/// Acknowledgment, then L_CancelCustomizePronounYellow.
	/// </summary>
	[ClientRpc]
	void RpcCancelCustomizePronounYellow ()
	{
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log ("==R== RPC. " + Network.player.guid);
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback (Network.player.guid);
		PrepareGameManager.Instance.L_CancelCustomizePronounYellow ();
	}
	#endregion Data Retrieve {S=>C}
#endregion C/S.PrepareGameCancel.PrononYellow


#region C/S.PrepareGameCancel.NameBlue

	#region Data Send {C=>S}
	/// <summary>
	/// Cancels the whole blue name customization. It calls L_CancelCustomizeNameBlue, which is a
	/// different method from the L_CancelNameInputBlue used by N_CancelNameInputBlue.
	/// </summary>
	public void N_CancelCustomizeNameBlue ()
	{ // {L=>|}
		if (!CheckOnline ())
			return; // Both check needed here because assign may be overwritten anyway.
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log (">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdCancelCustomizeNameBlue (Network.player.guid);
	}
	/// <summary>
	/// Server: reset keyed by the sender's guid, then broadcast.
	/// </summary>
	[Command]
	void CmdCancelCustomizeNameBlue (string aClientId)
	{ // {C=>S}
		GeneralManager.Instance.ResetRpcCallbackCounter (aClientId);
		CallRpcCancelCustomizeNameBlue ();
	}
	#endregion Data Send {C=>S}

	#region Data Retrieve {S=>C}
	/// <summary>
	/// Acknowledges, then cancels the blue name customization locally.
	/// </summary>
	[ClientRpc]
	void RpcCancelCustomizeNameBlue ()
	{
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log ("==R== RPC. " + Network.player.guid);
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback (Network.player.guid);
		PrepareGameManager.Instance.L_CancelCustomizeNameBlue ();
	}
	#endregion Data Retrieve {S=>C}
#endregion C/S.PrepareGameCancel.NameBlue


#region C/S.PrepareGameCancel.NameGreen

	#region Data Send {C=>S}
	/// <summary>
	/// Green variant of the name-customization cancel.
	/// </summary>
	public void N_CancelCustomizeNameGreen ()
	{ // {L=>|}
		if (!CheckOnline ())
			return; // Both check needed here because assign may be overwritten anyway.
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log (">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdCancelCustomizeNameGreen (Network.player.guid);
	}
	/// <summary>
	/// Counter reset and relay.
	/// </summary>
	[Command]
	void CmdCancelCustomizeNameGreen (string aClientId)
	{ // {C=>S}
		GeneralManager.Instance.ResetRpcCallbackCounter (aClientId);
		CallRpcCancelCustomizeNameGreen ();
	}
	#endregion Data Send {C=>S}

	#region Data Retrieve {S=>C}
	/// <summary>
	/// Acknowledgment first, then the local cancel.
	/// </summary>
	[ClientRpc]
	void RpcCancelCustomizeNameGreen ()
	{
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log ("==R== RPC. " + Network.player.guid);
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback (Network.player.guid);
		PrepareGameManager.Instance.L_CancelCustomizeNameGreen ();
	}
	#endregion Data Retrieve {S=>C}
#endregion C/S.PrepareGameCancel.NameGreen


#region C/S.PrepareGameCancel.NameRed

	#region Data Send {C=>S}
	/// <summary>
	/// Red variant of the name-customization cancel.
	/// </summary>
	public void N_CancelCustomizeNameRed ()
	{ // {L=>|}
		if (!CheckOnline ())
			return; // Both check needed here because assign may be overwritten anyway.
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log (">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdCancelCustomizeNameRed (Network.player.guid);
	}
	/// <summary>
	/// Resets the red sender's counter and broadcasts.
	/// </summary>
	[Command]
	void CmdCancelCustomizeNameRed (string aClientId)
	{ // {C=>S}
		GeneralManager.Instance.ResetRpcCallbackCounter (aClientId);
		CallRpcCancelCustomizeNameRed ();
	}
	#endregion Data Send {C=>S}

	#region Data Retrieve {S=>C}
	/// <summary>
	/// Acknowledges, then L_CancelCustomizeNameRed.
	/// </summary>
	[ClientRpc]
	void RpcCancelCustomizeNameRed ()
	{
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log ("==R== RPC. " + Network.player.guid);
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback (Network.player.guid);
		PrepareGameManager.Instance.L_CancelCustomizeNameRed ();
	}
	#endregion Data Retrieve {S=>C}
#endregion C/S.PrepareGameCancel.NameRed


#region C/S.PrepareGameCancel.NameYellow

	#region Data Send {C=>S}
	/// <summary>
	/// Yellow variant of the name-customization cancel.
	/// </summary>
	public void N_CancelCustomizeNameYellow ()
	{ // {L=>|}
		if (!CheckOnline ())
			return; // Both check needed here because assign may be overwritten anyway.
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log (">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdCancelCustomizeNameYellow (Network.player.guid);
	}
	/// <summary>
	/// Counter reset, then broadcast to all clients.
	/// </summary>
	[Command]
	void CmdCancelCustomizeNameYellow (string aClientId)
	{ // {C=>S}
		GeneralManager.Instance.ResetRpcCallbackCounter (aClientId);
		CallRpcCancelCustomizeNameYellow ();
	}
	#endregion Data Send {C=>S}

	#region Data Retrieve {S=>C}
	/// <summary>
	/// Acknowledgment, then the local yellow cancel.
	/// </summary>
	[ClientRpc]
	void RpcCancelCustomizeNameYellow ()
	{
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log ("==R== RPC. " + Network.player.guid);
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback (Network.player.guid);
		PrepareGameManager.Instance.L_CancelCustomizeNameYellow ();
	}
	#endregion Data Retrieve {S=>C}
#endregion C/S.PrepareGameCancel.NameYellow


#region C/S.PrepareGame.Blue

	#region Data Send {C=>S}
	/// <summary>
	/// Unlike the methods above, this forwards the caller-supplied aClientId instead of
	/// Network.player.guid. Blue can therefore be bound to any client id the caller passes, while
	/// the log still prints this machine's guid.
	/// </summary>
	public void N_ConfirmBlueData (string aClientId)
	{ // {L=>|}
		if (!CheckOnline ())
			return; // Both check needed here because assign may be overwritten anyway.
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log (">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdConfirmBlueData (aClientId);
	}
	/// <summary>
	/// On the server the order is: focus-change notification, counter reset for aClientId, colour
	/// binding, broadcast. For example, N_ConfirmBlueData("abc") leads to
	/// AssignPlayerColorToClientId(Blue, "abc") on the server, and then every client runs
	/// L_ConfirmBlueData with no arguments.
	/// </summary>
	[Command]
	void CmdConfirmBlueData (string aClientId)
	{ // {C=>S}
		Online_NotifyPlayerFocusChangeAction ();
		GeneralManager.Instance.ResetRpcCallbackCounter (aClientId);
		GeneralManager.Instance.AssignPlayerColorToClientId (NGameConstants.EPlayerColor.Blue, aClientId);
		CallRpcConfirmBlueData ();
	}
	#endregion Data Send {C=>S}

	#region Data Retrieve {S=>C}
	/// <summary>
	/// The broadcast carries no data. The colour-to-id binding is recorded only on the server by
	/// AssignPlayerColorToClientId.
	/// </summary>
	[ClientRpc]
	void RpcConfirmBlueData ()
	{
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log ("==R== RPC. " + Network.player.guid);
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback (Network.player.guid);
		PrepareGameManager.Instance.L_ConfirmBlueData ();
	}
	#endregion Data Retrieve {S=>C}
#endregion C/S.PrepareGame.Blue


#region C/S.PrepareGame.Green

	#region Data Send {C=>S}
	/// <summary>
	/// Green colour confirm. As with blue, the id is the caller's argument, not this machine's
	/// guid.
	/// </summary>
	public void N_ConfirmGreenData (string aClientId)
	{ // {L=>|}
		if (!CheckOnline ())
			return; // Both check needed here because assign may be overwritten anyway.
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log (">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdConfirmGreenData (aClientId);
	}
	/// <summary>
	/// Same server order as blue: notify focus change, reset the counter, bind Green to aClientId,
	/// broadcast.
	/// </summary>
	[Command]
	void CmdConfirmGreenData (string aClientId)
	{ // {C=>S}
		Online_NotifyPlayerFocusChangeAction ();
		GeneralManager.Instance.ResetRpcCallbackCounter (aClientId);
		GeneralManager.Instance.AssignPlayerColorToClientId (NGameConstants.EPlayerColor.Green, aClientId);
		CallRpcConfirmGreenData ();
	}
	#endregion Data Send {C=>S}

	#region Data Retrieve {S=>C}
	/// <summary>
	/// Acknowledges, then runs L_ConfirmGreenData locally.
	/// </summary>
	[ClientRpc]
	void RpcConfirmGreenData ()
	{
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log ("==R== RPC. " + Network.player.guid);
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback (Network.player.guid);
		PrepareGameManager.Instance.L_ConfirmGreenData ();
	}
	#endregion Data Retrieve {S=>C}
#endregion C/S.PrepareGame.Green


#region C/S.PrepareGame.Red

	#region Data Send {C=>S}
	/// <summary>
	/// Red colour confirm, forwarding the caller's aClientId.
	/// </summary>
	public void N_ConfirmRedData (string aClientId)
	{ // {L=>|}
		if (!CheckOnline ())
			return; // Both check needed here because assign may be overwritten anyway.
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log (">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdConfirmRedData (aClientId);
	}
	/// <summary>
	/// Binds Red to aClientId after the focus notification and the counter reset, then broadcasts.
	/// </summary>
	[Command]
	void CmdConfirmRedData (string aClientId)
	{ // {C=>S}
		Online_NotifyPlayerFocusChangeAction ();
		GeneralManager.Instance.ResetRpcCallbackCounter (aClientId);
		GeneralManager.Instance.AssignPlayerColorToClientId (NGameConstants.EPlayerColor.Red, aClientId);
		CallRpcConfirmRedData ();
	}
	#endregion Data Send {C=>S}

	#region Data Retrieve {S=>C}
	/// <summary>
	/// Acknowledgment, then L_ConfirmRedData.
	/// </summary>
	[ClientRpc]
	void RpcConfirmRedData ()
	{
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log ("==R== RPC. " + Network.player.guid);
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback (Network.player.guid);
		PrepareGameManager.Instance.L_ConfirmRedData ();
	}
	#endregion Data Retrieve {S=>C}
#endregion C/S.PrepareGame.Red


#region C/S.PrepareGame.Yellow

	#region Data Send {C=>S}
	/// <summary>
	/// Yellow colour confirm, forwarding the caller's aClientId.
	/// </summary>
	public void N_ConfirmYellowData (string aClientId)
	{ // {L=>|}
		if (!CheckOnline ())
			return; // Both check needed here because assign may be overwritten anyway.
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log (">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdConfirmYellowData (aClientId);
	}
	/// <summary>
	/// Binds Yellow to aClientId after notifying the focus change and resetting the counter.
	/// </summary>
	[Command]
	void CmdConfirmYellowData (string aClientId)
	{ // {C=>S}
		Online_NotifyPlayerFocusChangeAction ();
		GeneralManager.Instance.ResetRpcCallbackCounter (aClientId);
		GeneralManager.Instance.AssignPlayerColorToClientId (NGameConstants.EPlayerColor.Yellow, aClientId);
		CallRpcConfirmYellowData ();
	}
	#endregion Data Send {C=>S}

	#region Data Retrieve {S=>C}
	/// <summary>
	/// Acknowledges, then runs L_ConfirmYellowData on this client.
	/// </summary>
	[ClientRpc]
	void RpcConfirmYellowData ()
	{
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log ("==R== RPC. " + Network.player.guid);
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback (Network.player.guid);
		PrepareGameManager.Instance.L_ConfirmYellowData ();
	}
	#endregion Data Retrieve {S=>C}
#endregion C/S.PrepareGame.Yellow


#region C/S.IntroPopQuizEvent.LocalPlayer

	#region N_OnlinePopQuizStartEvent
	/// <summary>
	/// Runs on every machine and disables all input on each of them. Only the server, and only
	/// while the intro has not yet played, starts the wait that leads to the event. Nothing in this
	/// method turns input back on.
	/// </summary>
	public void N_OnlineStartPopQuizIntroEvent ()
	{ // {Both}
		InputManager.Instance.IsFullyDisabled = true;
		if (isServer && !PopQuizManager_Intro.Instance.IsIntroEventPlayed ())
			StartCoroutine (CoWaitToPlayPopQuizIntroEvent ()); // Workaround for ignore sync anim vars * (Desynch order)
	}
	/// <summary>
	/// Server-only coroutine. It checks once per frame until every client reports the online scene
	/// loaded, then waits a further 2 seconds before broadcasting the start.
	/// </summary>
	IEnumerator CoWaitToPlayPopQuizIntroEvent ()
	{
		while (!GeneralManager.Instance.IsOnlineSceneAllClientsLoaded ()) // Delay wrong timing input error.
			yield return null;
		yield return new WaitForSeconds (2f);
		CallRpcOnlineStartPopQuizIntroEvent ();
	}
	#endregion N_OnlinePopQuizStartEvent

	#region RpcOnlinePopQuizStartEvent
	/// <summary>
	/// Every client acknowledges. Only the server instance continues, and only if the intro still
	/// has not played; this is checked again because time has passed since the check in
	/// N_OnlineStartPopQuizIntroEvent.
	/// </summary>
	[ClientRpc]
	void RpcOnlineStartPopQuizIntroEvent ()
	{ // {Server => Local + Client}
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log ("==R== RPC. " + Network.player.guid);
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback (Network.player.guid);
		if (isServer && !PopQuizManager_Intro.Instance.IsIntroEventPlayed ()) {
			if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
				Debug.Log (">>R>> Send RESET callback (ONLY SERVER) (" + Network.player.guid + ")");
			StartCoroutine (CoPlayPopQuizIntroEvent ());
		}
	}
	/// <summary>
	/// Server coroutine that checks each frame for AreAllClientsReady, then yields one more frame.
	/// If CheckOnline then fails it stops without sending anything, so the intro does not play.
	/// </summary>
	IEnumerator CoPlayPopQuizIntroEvent ()
	{
		while (!GeneralManager.Instance.AreAllClientsReady()) // Both players focus on pop quiz.
			yield return null;
		yield return null; // Just a little wait to avoid frame conflicts.
		if (!CheckOnline ())
			yield break; // A player (or two) may rejected (many first pop quiz exts).
		CallCmdPlayPopQuizIntroEvent ();
	}
	#endregion RpcOnlinePopQuizStartEvent

	#region CmdPopQuizStartEvent
	/// <summary>
	/// The counter reset here passes string.Empty instead of a sender guid, because no N_ method
	/// supplies an id on this path; the request comes from the server's own coroutine.
	/// </summary>
	[Command]
	void CmdPlayPopQuizIntroEvent ()
	{ // {Client => Server}
		GeneralManager.Instance.ResetRpcCallbackCounter (string.Empty);
		CallRpcPlayPopQuizIntroEvent ();
	}
	#endregion CmdPopQuizStartEvent

	#region RpcPlayPopQuizStartEvent
	/// <summary>
	/// Final step of the intro chain: every client acknowledges, then starts the intro event
	/// locally through PopQuizManager_Intro.
	/// </summary>
	[ClientRpc]
	void RpcPlayPopQuizIntroEvent ()
	{ // {Client => Server + Local + Client}
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log ("==R== RPC. " + Network.player.guid);
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback (Network.player.guid);
		PopQuizManager_Intro.Instance.L_StartPopQuizIntroEvent ();
	}
	#endregion RpcPlayPopQuizStartEvent
#endregion C/S.IntroPopQuizEvent.LocalPlayer


#region C/S.InPopQuiz.Answer

	#region N_ConfirmPopQuizAnswer
	/// <summary>
	/// Sends a pop-quiz answer. aPlayerIndex and aOption are forwarded unchanged through the
	/// command and the broadcast, with no range check in this file, so their validity rests with
	/// PopQuizManager.L_ConfirmPopQuizAnswer.
	/// </summary>
	public void N_ConfirmPopQuizAnswer (int aPlayerIndex, int aOption)
	{ // {NC0}
		if (!CheckOnline ())
			return; // Both check needed here because assign may be overwritten anyway.
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log (">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdConfirmPopQuizAnswer (Network.player.guid, aPlayerIndex, aOption);
	}
	/// <summary>
	/// Here the counter reset comes before Online_NotifyPlayerFocusChangeAction, the reverse of the
	/// colour commands, which notify first.
	/// </summary>
	[Command]
	// {NC0.1}
	void CmdConfirmPopQuizAnswer (string aClientId, int aPlayerIndex, int aOption)
	{ // {C0=>S}
		GeneralManager.Instance.ResetRpcCallbackCounter (aClientId);
		Online_NotifyPlayerFocusChangeAction ();
		CallRpcConfirmPopQuizAnswer (aPlayerIndex, aOption);
	}
	/// <summary>
	/// Each client acknowledges, then applies the same player index and option locally, so all
	/// clients see the same answer.
	/// </summary>
	[ClientRpc]
	void RpcConfirmPopQuizAnswer (int aPlayerIndex, int aOption)
	{ // {NC0.2}
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log ("==R== RPC. " + Network.player.guid);
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback (Network.player.guid);
		PopQuizManager.Instance.L_ConfirmPopQuizAnswer (aPlayerIndex, aOption);
	}
	#endregion N_ConfirmPopQuizAnswer

	#region N_AdvanceStepPopQuiz
	/// <summary>
	/// Advances the pop quiz one step for everyone; only the sender's guid is sent.
	/// </summary>
	public void N_AdvanceStepPopQuiz ()
	{ // {NC1}
		if (!CheckOnline ())
			return; // Both check needed here because assign may be overwritten anyway.
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log (">>R>> Send RESET callback (" + Network.player.guid + ")");
		CallCmdAdvanceStepPopQuiz (Network.player.guid);
	}
	/// <summary>
	/// Server resets the sender's counter and broadcasts the advance.
	/// </summary>
	[Command]
	// {NC1.1}
	void CmdAdvanceStepPopQuiz (string aClientId)
	{ // {C0=>S}
		GeneralManager.Instance.ResetRpcCallbackCounter (aClientId);
		CallRpcAdvanceStepPopQuiz ();
	}
	/// <summary>
	/// Acknowledgment first, then L_AdvanceStepPopQuiz on this client.
	/// </summary>
	[ClientRpc]
	void RpcAdvanceStepPopQuiz ()
	{ // {NC1.2}
		if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
			Debug.Log ("==R== RPC. " + Network.player.guid);
		GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback (Network.player.guid);
		PopQuizManager.Instance.L_AdvanceStepPopQuiz ();
	}
	#endregion N_AdvanceStepPopQuiz
#endregion C/S.InPopQuiz.Answer


#region C/S.WaitAndStartPopQuiz

	#region N_OnlineWaitAndStartPopQuiz
	/// <summary>
	/// Like the intro entry, this runs on every machine and disables input on each, but only the
	/// server starts CoWaitToStartPopQuiz; on clients the method does nothing else.
	/// </summary>
	public void N_WaitAndStartPopQuiz ()
	{ // {Both}
		InputManager.Instance.IsFullyDisabled = true;
		if (isServer) {
			if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests)
				Debug.Log (">>R>> Send RESET callback (ONLY SERVER) (" + Network.player.guid + ")");
			StartCoroutine (CoWaitToStartPopQuiz()); // Next step.
		}
	}
	#endregion N_OnlineWaitAndStartPopQuiz
#endregion C/S.WaitAndStartPopQuiz
}
