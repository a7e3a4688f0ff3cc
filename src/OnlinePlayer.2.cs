using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public partial class OnlinePlayer : NetworkBehaviour
{
	[ClientRpc]
	private void RpcSetPlayers_4()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);

		PrepareGameManager.Instance.L_SetPlayers_4();
	}

    /////

	public void N_WaitAndShowGameMode()
	{
		if(isServer)
		{
			if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (ONLY SERVER) (" + Network.player.guid + ")");}

			StartCoroutine(CoWaitAndShowGameMode());
		}
	}

	IEnumerator CoWaitAndShowGameMode()
	{
		while(!GeneralManager.Instance.AreAllClientsReady())
		{
			yield return null;
		}
		if(!CheckOnline()) {yield break;}

		CmdShowGameMode();
	}

	[Command]
	private void CmdShowGameMode()
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(string.Empty, false);
		RpcShowGameMode();
	}

	[ClientRpc]
	private void RpcShowGameMode()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);

		PrepareGameManager.Instance.ShowGameMode();
	}

    /////

	public void N_WaitAndShowControllerMode()
	{
		if(isServer)
		{
			if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (ONLY SERVER) (" + Network.player.guid + ")");}

			StartCoroutine(CoWaitAndShowControllerMode());
		}
	}

	IEnumerator CoWaitAndShowControllerMode()
	{
		while(!GeneralManager.Instance.AreAllClientsReady())
		{
			yield return null;
		}
		if(!CheckOnline()) {yield break;}

		CmdShowControllerMode();
	}

	[Command]
	private void CmdShowControllerMode()
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(string.Empty, false);
		RpcShowControllerMode();
	}

	[ClientRpc]
	private void RpcShowControllerMode()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);

		PrepareGameManager.Instance.ShowControllerMode();
	}

    /////

	public void N_WaitAndStartPrologueEvent()
	{
		if(isServer)
		{
			if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (ONLY SERVER) (" + Network.player.guid + ")");}

			StartCoroutine(CoWaitAndStartPrologueEvent());
		}
	}

	IEnumerator CoWaitAndStartPrologueEvent()
	{
		while(!GeneralManager.Instance.AreAllClientsReady())
		{
			yield return null;
		}
		if(!CheckOnline()) {yield break;}

		CmdStartPrologueEvent();
	}

	[Command]
	private void CmdStartPrologueEvent()
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(string.Empty, false);
		RpcStartPrologueEvent();
	}

	[ClientRpc]
	private void RpcStartPrologueEvent()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);

		PrepareGameManager.Instance.StartPrologueEvent();
	}

	/////

	public void N_SetCurrentPlayerCharacter_Blue()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CmdSetCurrentPlayerCharacter_Blue(Network.player.guid);
	}

	[Command]
	private void CmdSetCurrentPlayerCharacter_Blue(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		RpcSetCurrentPlayerCharacter_Blue();
	}

	[ClientRpc]
	private void RpcSetCurrentPlayerCharacter_Blue()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		PrepareGameManager.Instance.L_SetCurrentPlayerCharacter_Blue();
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
	}

    /////

	public void N_SetCurrentPlayerCharacter_Green()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CmdSetCurrentPlayerCharacter_Green(Network.player.guid);
	}

	[Command]
	private void CmdSetCurrentPlayerCharacter_Green(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		RpcSetCurrentPlayerCharacter_Green();
	}

	[ClientRpc]
	private void RpcSetCurrentPlayerCharacter_Green()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		PrepareGameManager.Instance.L_SetCurrentPlayerCharacter_Green();
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_SetCurrentPlayerCharacter_Red()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CmdSetCurrentPlayerCharacter_Red(Network.player.guid);
	}

	[Command]
	private void CmdSetCurrentPlayerCharacter_Red(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		RpcSetCurrentPlayerCharacter_Red();
	}

	[ClientRpc]
	private void RpcSetCurrentPlayerCharacter_Red()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		PrepareGameManager.Instance.L_SetCurrentPlayerCharacter_Red();
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_SetCurrentPlayerCharacter_Yellow()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CmdSetCurrentPlayerCharacter_Yellow(Network.player.guid);
	}

	[Command]
	private void CmdSetCurrentPlayerCharacter_Yellow(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		RpcSetCurrentPlayerCharacter_Yellow();
	}

	[ClientRpc]
	private void RpcSetCurrentPlayerCharacter_Yellow()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		PrepareGameManager.Instance.L_SetCurrentPlayerCharacter_Yellow();
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
	}

    /////

	public void N_CancelPlayerCharacterBlue()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CmdCancelPlayerCharacterBlue(Network.player.guid);
	}

	[Command]
	private void CmdCancelPlayerCharacterBlue(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		RpcCancelPlayerCharacterBlue();
	}

	[ClientRpc]
	private void RpcCancelPlayerCharacterBlue()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);

		PrepareGameManager.Instance.L_CancelPlayerCharacterBlue();
	}

	/////

	public void N_CancelPlayerCharacterGreen()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CmdCancelPlayerCharacterGreen(Network.player.guid);
	}

	[Command]
	private void CmdCancelPlayerCharacterGreen(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		RpcCancelPlayerCharacterGreen();
	}

	[ClientRpc]
	private void RpcCancelPlayerCharacterGreen()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);

		PrepareGameManager.Instance.L_CancelPlayerCharacterGreen();
	}

	/////

	public void N_CancelPlayerCharacterRed()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CmdCancelPlayerCharacterRed(Network.player.guid);
	}

	[Command]
	private void CmdCancelPlayerCharacterRed(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		RpcCancelPlayerCharacterRed();
	}

	[ClientRpc]
	private void RpcCancelPlayerCharacterRed()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);

		PrepareGameManager.Instance.L_CancelPlayerCharacterRed();
	}

	/////

	public void N_CancelPlayerCharacterYellow()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CmdCancelPlayerCharacterYellow(Network.player.guid);
	}

	[Command]
	private void CmdCancelPlayerCharacterYellow(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		RpcCancelPlayerCharacterYellow();
	}

	[ClientRpc]
	private void RpcCancelPlayerCharacterYellow()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);

		PrepareGameManager.Instance.L_CancelPlayerCharacterYellow();
	}

	/////

	public void N_OpenCustomizeNameBlue()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CmdOpenCustomizeNameBlue(Network.player.guid);
	}

	[Command]
	private void CmdOpenCustomizeNameBlue(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		RpcOpenCustomizeNameBlue();
	}

	[ClientRpc]
	private void RpcOpenCustomizeNameBlue()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		PrepareGameManager.Instance.L_OpenCustomizeNameBlue();
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_OpenCustomizeNameGreen()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CmdOpenCustomizeNameGreen(Network.player.guid);
	}

	[Command]
	private void CmdOpenCustomizeNameGreen(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		RpcOpenCustomizeNameGreen();
	}

	[ClientRpc]
	private void RpcOpenCustomizeNameGreen()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		PrepareGameManager.Instance.L_OpenCustomizeNameGreen();
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_OpenCustomizeNameRed()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CmdOpenCustomizeNameRed(Network.player.guid);
	}

	[Command]
	private void CmdOpenCustomizeNameRed(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		RpcOpenCustomizeNameRed();
	}

	[ClientRpc]
	private void RpcOpenCustomizeNameRed()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		PrepareGameManager.Instance.L_OpenCustomizeNameRed();
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_OpenCustomizeNameYellow()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CmdOpenCustomizeNameYellow(Network.player.guid);
	}

	[Command]
	private void CmdOpenCustomizeNameYellow(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		RpcOpenCustomizeNameYellow();
	}

	[ClientRpc]
	private void RpcOpenCustomizeNameYellow()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		PrepareGameManager.Instance.L_OpenCustomizeNameYellow();
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_OpenCustomInputNameBlue()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CmdOpenCustomInputNameBlue(Network.player.guid);
	}

	[Command]
	private void CmdOpenCustomInputNameBlue(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		RpcOpenCustomInputNameBlue();
	}

	[ClientRpc]
	private void RpcOpenCustomInputNameBlue()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		PrepareGameManager.Instance.L_OpenCustomInputNameBlue();
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_OpenCustomInputNameGreen()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CmdOpenCustomInputNameGreen(Network.player.guid);
	}

	[Command]
	private void CmdOpenCustomInputNameGreen(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		RpcOpenCustomInputNameGreen();
	}

	[ClientRpc]
	private void RpcOpenCustomInputNameGreen()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		PrepareGameManager.Instance.L_OpenCustomInputNameGreen();
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_OpenCustomInputNameRed()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CmdOpenCustomInputNameRed(Network.player.guid);
	}

	[Command]
	private void CmdOpenCustomInputNameRed(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		RpcOpenCustomInputNameRed();
	}

	[ClientRpc]
	private void RpcOpenCustomInputNameRed()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		PrepareGameManager.Instance.L_OpenCustomInputNameRed();
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_OpenCustomInputNameYellow()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CmdOpenCustomInputNameYellow(Network.player.guid);
	}

	[Command]
	private void CmdOpenCustomInputNameYellow(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		RpcOpenCustomInputNameYellow();
	}

	[ClientRpc]
	private void RpcOpenCustomInputNameYellow()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		PrepareGameManager.Instance.L_OpenCustomInputNameYellow();
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_OpenCustomizePronounBlue()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CmdOpenCustomizePronounBlue(Network.player.guid);
	}

	[Command]
	private void CmdOpenCustomizePronounBlue(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		RpcOpenCustomizePronounBlue();
	}

	[ClientRpc]
	private void RpcOpenCustomizePronounBlue()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		PrepareGameManager.Instance.L_OpenCustomizePronounBlue();
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_OpenCustomizePronounGreen()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CmdOpenCustomizePronounGreen(Network.player.guid);
	}

	[Command]
	private void CmdOpenCustomizePronounGreen(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		RpcOpenCustomizePronounGreen();
	}

	[ClientRpc]
	private void RpcOpenCustomizePronounGreen()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		PrepareGameManager.Instance.L_OpenCustomizePronounGreen();
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_OpenCustomizePronounRed()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CmdOpenCustomizePronounRed(Network.player.guid);
	}

	[Command]
	private void CmdOpenCustomizePronounRed(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		RpcOpenCustomizePronounRed();
	}

	[ClientRpc]
	private void RpcOpenCustomizePronounRed()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		PrepareGameManager.Instance.L_OpenCustomizePronounRed();
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_OpenCustomizePronounYellow()
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CmdOpenCustomizePronounYellow(Network.player.guid);
	}

	[Command]
	private void CmdOpenCustomizePronounYellow(string aClientId)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		RpcOpenCustomizePronounYellow();
	}

	[ClientRpc]
	private void RpcOpenCustomizePronounYellow()
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		PrepareGameManager.Instance.L_OpenCustomizePronounYellow();
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_ConfirmCustomizePronounBlue(string aPronoun)
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CmdConfirmCustomizePronounBlue(Network.player.guid, aPronoun);
	}

	[Command]
	private void CmdConfirmCustomizePronounBlue(string aClientId, string aPronoun)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		RpcConfirmCustomizePronounBlue(aPronoun);
	}

	[ClientRpc]
	private void RpcConfirmCustomizePronounBlue(string aPronoun)
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		PrepareGameManager.Instance.L_ConfirmCustomizePronounBlue(aPronoun);
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_ConfirmCustomizePronounGreen(string aPronoun)
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CmdConfirmCustomizePronounGreen(Network.player.guid, aPronoun);
	}

	[Command]
	private void CmdConfirmCustomizePronounGreen(string aClientId, string aPronoun)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		RpcConfirmCustomizePronounGreen(aPronoun);
	}

	[ClientRpc]
	private void RpcConfirmCustomizePronounGreen(string aPronoun)
	{
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log("==R== RPC. " + Network.player.guid);}

		PrepareGameManager.Instance.L_ConfirmCustomizePronounGreen(aPronoun);
		GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
	}

	/////

	public void N_ConfirmCustomizePronounRed(string aPronoun)
	{
		if(!CheckOnline()) {return;}
		if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests) {Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");}
		CmdConfirmCustomizePronounRed(Network.player.guid, aPronoun);
	}

	[Command]
	private void CmdConfirmCustomizePronounRed(string aClientId, string aPronoun)
	{
		GeneralManager.Instance.ResetRpcCallbackCounter(aClientId, false);
		RpcConfirmCustomizePronounRed(aPronoun);
	}
}
