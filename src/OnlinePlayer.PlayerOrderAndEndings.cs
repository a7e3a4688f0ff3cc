/*
 * Relays player-order, challenge, interactive-weekend, ending-NPC and award decisions through the
 * server so that every client applies the same outcome. Two patterns recur. In a confirm action,
 * an N_ method sends the local Network.player.guid. The server command resets that client's RPC
 * callback counter and broadcasts. Each client runs its local step and acknowledges through
 * CallCmdRpcCallback. In a choose action, the server acts only for the client currently on focus,
 * computes the result itself, and broadcasts it for every client to store without acknowledging.
 */
using UnityEngine;
using UnityEngine.Networking;


public partial class OnlinePlayer : NetworkBehaviour {
	

    /// <summary>
    /// Runs on the server. Online focus is cleared before the sender's callback counter is reset
    /// and the finish is broadcast, so the following choose commands, which compare against the
    /// focus client, see the cleared state.
    /// </summary>
    [Command]
    private void CmdConfirmFinishPlayerOrderRandom(string aClientId){
        GeneralManager.Instance.TempSetNoOnlineClientOnFocus();
        GeneralManager.Instance.ResetRpcCallbackCounter(aClientId);
        CallRpcConfirmFinishPlayerOrderRandom();
    }
    
    [ClientRpc]
    private void RpcConfirmFinishPlayerOrderRandom(){
        // Logged on receipt, mirroring the ">>R>> Send RESET callback" line the sender logs before
        // the command goes out.
        if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests){
            Debug.Log("==R== RPC. " + Network.player.guid);
        }
        
        MapNavigation.Instance.L_ConfirmFinishPlayerOrderRandom();
        // The acknowledgement goes through LocalOnlinePlayer rather than this object, because a
        // ClientRpc runs on every client's copy of each player object, while commands can only be
        // sent from the client's own player object.
        GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);
    }
    
    
    
    /// <summary>
    /// There is no CheckOnline guard here, and the client id is taken from the caller instead of
    /// read from Network.player.guid, so the caller decides which id the server compares with the
    /// focus.
    /// </summary>
    public void N_ChoosePlayerOrderRandom(string aClientId){
        CallCmdChoosePlayerOrderRandom(aClientId);
    }
    
    [Command]
    private void CmdChoosePlayerOrderRandom(string aClientId){
        // A request from any client other than the one on focus is dropped silently. No RPC is
        // sent and nothing is reported back.
        if(aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus()){
            int aPlayerNumber;
            int aEnumPlayerColor1;
            int aEnumPlayerColor2;
            int aEnumPlayerColor3;
            int aEnumPlayerColor4;
            // The random order is computed once, on the server, and only its results travel. That
            // way every client receives the same player number and colour sequence instead of
            // rolling its own.
            MapNavigation.Instance.CalculateAndGetPlayerOrderRandom(out aPlayerNumber, out aEnumPlayerColor1, out aEnumPlayerColor2, out aEnumPlayerColor3, out aEnumPlayerColor4);
            
            CallRpcChoosePlayerOrderRandom(aPlayerNumber, aEnumPlayerColor1, aEnumPlayerColor2, aEnumPlayerColor3, aEnumPlayerColor4);
       }
    }
    
    [ClientRpc]
    private void RpcChoosePlayerOrderRandom(int aPlayerNumber, int aEnumPlayerColor1, int aEnumPlayerColor2, int aEnumPlayerColor3, int aEnumPlayerColor4){
        // The colours arrive as ints and are cast back to EPlayerColor here, in the same order
        // they were produced by CalculateAndGetPlayerOrderRandom.
        MapNavigation.Instance.OnlineSetChosenPlayerOrderRandom(aPlayerNumber, 
                                                                (NGameConstants.EPlayerColor)aEnumPlayerColor1, 
                                                                (NGameConstants.EPlayerColor)aEnumPlayerColor2, 
                                                                (NGameConstants.EPlayerColor)aEnumPlayerColor3, 
                                                                (NGameConstants.EPlayerColor)aEnumPlayerColor4);
    }
    
    public void N_ConfirmGoToChallenge(){
        // When CheckOnline fails the method returns without sending anything, so no client,
        // including this one, runs the confirm step through this path.
        if(!CheckOnline()){
            return;
        }
        
        if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests){
            Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");
        }
        
        // The guid identifies the sender, so the server can reset that client's callback counter
        // before broadcasting.
        CallCmdConfirmGoToChallenge(Network.player.guid);
    }
    
    [Command]
    private void CmdConfirmGoToChallenge(string aClientId){
        // Unlike the finish-order commands, this one leaves the online focus unchanged.
        GeneralManager.Instance.ResetRpcCallbackCounter(aClientId);
        CallRpcConfirmGoToChallenge();
    }
    
    [ClientRpc]
    private void RpcConfirmGoToChallenge(){
        if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests){
            Debug.Log("==R== RPC. " + Network.player.guid);
        }
        
        MapNavigation.Instance.L_ConfirmGoToChallenge();
        GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);
    }
    

    
    
    
    public void N_ConfirmChallengePlayer(int aPlayerIndex){
        if(!CheckOnline()){
            return;
        }
        
        if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests){
            Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");
        }
        
        
        
        // aPlayerIndex is passed through the server unchanged and reaches every client's
        // L_ConfirmChallengePlayer.
        CallCmdConfirmChallengePlayer(Network.player.guid, aPlayerIndex);
    }
    
    [Command]
    private void CmdConfirmChallengePlayer(string aClientId, int aPlayerIndex){
        GeneralManager.Instance.ResetRpcCallbackCounter(aClientId);
        CallRpcConfirmChallengePlayer(aPlayerIndex);
    }
    
    [ClientRpc]
    private void RpcConfirmChallengePlayer(int aPlayerIndex){
        if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests){
            Debug.Log("==R== RPC. " + Network.player.guid);
        }
        
        MapNavigation.Instance.L_ConfirmChallengePlayer(aPlayerIndex);
        GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);
    }
    
    
    
    
    
    
    
    
    
    public void N_ConfirmFinishPlayerOrderChallenge(int aPlayerNumber, int aEnumPlayerColor1, int aEnumPlayerColor2, int aEnumPlayerColor3, int aEnumPlayerColor4){
        if(!CheckOnline()){
            return;
        }
        
        if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests){
            Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");
        }
        
        
        
        // The order and colours here come from the sending client, not from a server calculation.
        // Each colour travels as an int.
        CallCmdConfirmFinishPlayerOrderChallenge(Network.player.guid, aPlayerNumber, aEnumPlayerColor1, aEnumPlayerColor2, aEnumPlayerColor3, aEnumPlayerColor4);
    }
    
    [Command]
    private void CmdConfirmFinishPlayerOrderChallenge(string aClientId, int aPlayerNumber, int aEnumPlayerColor1, int aEnumPlayerColor2, int aEnumPlayerColor3, int aEnumPlayerColor4){
        // Like the random-order finish, focus is cleared before the counter reset and broadcast.
        GeneralManager.Instance.TempSetNoOnlineClientOnFocus();
        GeneralManager.Instance.ResetRpcCallbackCounter(aClientId);
        CallRpcConfirmFinishPlayerOrderChallenge(aPlayerNumber, aEnumPlayerColor1, aEnumPlayerColor2, aEnumPlayerColor3, aEnumPlayerColor4);
    }
    
    [ClientRpc]
    private void RpcConfirmFinishPlayerOrderChallenge(int aPlayerNumber, int aEnumPlayerColor1, int aEnumPlayerColor2, int aEnumPlayerColor3, int aEnumPlayerColor4){
        if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests){
            Debug.Log("==R== RPC. " + Network.player.guid);
        }
        
        // The sender's order is stored through the same setter the random path uses, before the
        // local confirm step runs. Every client therefore holds identical order data when
        // L_ConfirmFinishPlayerOrderChallenge executes.
        MapNavigation.Instance.OnlineSetChosenPlayerOrderRandom(aPlayerNumber, 
                                                                (NGameConstants.EPlayerColor)aEnumPlayerColor1, 
                                                                (NGameConstants.EPlayerColor)aEnumPlayerColor2, 
                                                                (NGameConstants.EPlayerColor)aEnumPlayerColor3, 
                                                                (NGameConstants.EPlayerColor)aEnumPlayerColor4);
                                                                
        MapNavigation.Instance.L_ConfirmFinishPlayerOrderChallenge();
        GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);
    }
    
    
    
    
    
    
    
    public void N_ChooseInteractiveWeekend(string aClientId){
        CallCmdChooseInteractiveWeekend(aClientId);
    }
    
    [Command]
    private void CmdChooseInteractiveWeekend(string aClientId){
        if(aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus()){
            // These values are seeds passed by ref, so the calculation can read them and overwrite
            // them. For example, with LastStandardEvent at 7, the event starts at 8, and each
            // player slot starts at -1.
            int aEventChosen = EventManager.Instance.LastStandardEvent + 1;
            int aEnumPlayerToPlay = -1;
            int aEnumInteractivePreviousPlayerToPlay2P = -1;
            int aEnumInteractivePlayer1 = -1;
            int aEnumInteractivePlayer2 = -1;
            
            EventManager.Instance.CalculateInteractiveWeekend(ref aEventChosen, ref aEnumPlayerToPlay, ref aEnumInteractivePreviousPlayerToPlay2P, ref aEnumInteractivePlayer1, ref aEnumInteractivePlayer2);
            // The server moves focus to the player colour chosen for the weekend before
            // broadcasting. Later choose commands then pass the focus check only for the client
            // that focus now names.
            GeneralManager.Instance.ChangeOnlineFocusToPlayerColor((NGameConstants.EPlayerColor)aEnumPlayerToPlay);
            
            CallRpcChooseInteractiveWeekend(aEventChosen, aEnumPlayerToPlay, aEnumInteractivePreviousPlayerToPlay2P, aEnumInteractivePlayer1, aEnumInteractivePlayer2);
       }
    }
    
    [ClientRpc]
    private void RpcChooseInteractiveWeekend(int aEventChosen, int aEnumPlayerToPlay, int aEnumInteractivePreviousPlayerToPlay2P, int aEnumInteractivePlayer1, int aEnumInteractivePlayer2){
        // Every client stores the five values exactly as the server computed them. No callback is
        // sent for this RPC.
        EventManager.Instance.OnlineSetChosenInteractiveWeekend(aEventChosen, aEnumPlayerToPlay, aEnumInteractivePreviousPlayerToPlay2P, aEnumInteractivePlayer1, aEnumInteractivePlayer2);
    }
    
    
    
    
    
    
    
    public void N_EndingChooseNpc_SelectNpc(string aNpc){
        if(!CheckOnline()){
            return;
        }
        
        if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests){
            Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");
        }
        
        // The NPC is identified by the string it is sent as, and is relayed to all clients
        // unchanged.
        CallCmdEndingChooseNpc_SelectNpc(Network.player.guid, aNpc);
    }
    
    [Command]
    private void CmdEndingChooseNpc_SelectNpc(string aClientId, string aNpc){
        // Runs on the server. The sender's counter is reset, and the selection is forwarded
        // without any focus check.
        GeneralManager.Instance.ResetRpcCallbackCounter(aClientId);
        CallRpcEndingChooseNpc_SelectNpc(aNpc);
    }
    
    [ClientRpc]
    private void RpcEndingChooseNpc_SelectNpc(string aNpc){
        if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests){
            Debug.Log("==R== RPC. " + Network.player.guid);
        }
        
        EndingChooseNpcManager.Instance.L_SelectNpc(aNpc);
        GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);
    }
    
    
    
    public void N_EndingChooseNpc_ConfirmNpcChosen(string aNpc){
        if(!CheckOnline()){
            return;
        }
        
        if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests){
            Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");
        }
        
        // Same flow as the selection above, but ends in L_ConfirmNpcChosen on each client.
        CallCmdEndingChooseNpc_ConfirmNpcChosen(Network.player.guid, aNpc);
    }
    
    [Command]
    private void CmdEndingChooseNpc_ConfirmNpcChosen(string aClientId, string aNpc){
        GeneralManager.Instance.ResetRpcCallbackCounter(aClientId);
        CallRpcEndingChooseNpc_ConfirmNpcChosen(aNpc);
    }
    
    [ClientRpc]
    private void RpcEndingChooseNpc_ConfirmNpcChosen(string aNpc){
        if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests){
            Debug.Log("==R== RPC. " + Network.player.guid);
        }
        
        EndingChooseNpcManager.Instance.L_ConfirmNpcChosen(aNpc);
        GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);
    }
    
    public void N_CancelChooseNpc(){
        if(!CheckOnline()){
            return;
        }
        
        if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests){
            Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")");
        }
        
        // Same confirm flow with no payload. Each client runs L_CancelChooseNpc and then
        // acknowledges.
        CallCmdCancelChooseNpc(Network.player.guid);
    }
    
    [Command]
    private void CmdCancelChooseNpc(string aClientId){
        GeneralManager.Instance.ResetRpcCallbackCounter(aClientId);
        CallRpcCancelChooseNpc();
    }
    
    [ClientRpc]
    private void RpcCancelChooseNpc(){
        if(GeneralManager.Instance.Debug_PrintOnlineRpcRequests){
            Debug.Log("==R== RPC. " + Network.player.guid);
        }
        
        EndingChooseNpcManager.Instance.L_CancelChooseNpc();
        GeneralManager.Instance.LocalOnlinePlayer.CallCmdRpcCallback(Network.player.guid);
    }
    
    
    
    
    
    
    
    public void N_ChooseEndingForPlayer(string aClientId, NGameConstants.EPlayerColor aPlayer){
        CallCmdChooseEndingForPlayer(aClientId, aPlayer);
    }
    
    [Command]
    private void CmdChooseEndingForPlayer(string aClientId, NGameConstants.EPlayerColor aPlayer){
        // The ending is decided on the server for the given player colour. The out parameter
        // always replaces the initial value of aSecretEndingLover.
        if(aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus()){
            string aSecretEndingLover = string.Empty;
            int aEventChosenByServer = GameManager.Instance.GetEndingForPlayer(aPlayer, out aSecretEndingLover);
            
            // The event number and the lover string are sent together, so every client stores the
            // same pair through OnlineSetChosenEnding.
            CallRpcChooseEndingForPlayer(aEventChosenByServer, aSecretEndingLover);
       }
    }
    
    [ClientRpc]
    private void RpcChooseEndingForPlayer(int aEventChosenByServer, string aSecretEndingLover){
        GameManager.Instance.OnlineSetChosenEnding(aEventChosenByServer, aSecretEndingLover);
    }
    
    
    
    
    public void N_ChooseFailureFinalEndingEvent(string aClientId){
        CallCmdChooseFailureFinalEndingEvent(aClientId);
    }
    
    [Command]
    private void CmdChooseFailureFinalEndingEvent(string aClientId){
        if(aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus()){
            // The failure ending is calculated only here, on the server. Clients receive just the
            // resulting event number.
            int aEventChosenByServer = EventManager.Instance.CalculateAndGetFailureFinalEnding();
            
            CallRpcChooseFailureFinalEndingEvent(aEventChosenByServer);
       }
    }
    
    [ClientRpc]
    private void RpcChooseFailureFinalEndingEvent(int aEventChosenByServer){
        EventManager.Instance.OnlineSetChosenFailureFinalEnding(aEventChosenByServer);
    }
    
    
    
    
    
    
    public void N_ChooseSuccessFinalEndingEvent(string aClientId, string aNpc){
        CallCmdChooseSuccessFinalEndingEvent(aClientId, aNpc);
    }
    
    [Command]
    private void CmdChooseSuccessFinalEndingEvent(string aClientId, string aNpc){
        if(aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus()){
            // aNpc is supplied by the requesting client. The server uses it to calculate the
            // success ending but relays only the event number.
            int aEventChosenByServer = EventManager.Instance.CalculateAndGetSuccessFinalEnding(aNpc);
            
            CallRpcChooseSuccessFinalEndingEvent(aEventChosenByServer);
       }
    }
    
    [ClientRpc]
    private void RpcChooseSuccessFinalEndingEvent(int aEventChosenByServer){
        EventManager.Instance.OnlineSetChosenSuccessFinalEnding(aEventChosenByServer);
    }
    
    
    
    
    
    
    
    public void N_ChooseResultAwards(string aClientId){
        CallCmdChooseResultAwards(aClientId);
    }
    
    [Command]
    private void CmdChooseResultAwards(string aClientId){
        if(aClientId == GeneralManager.Instance.GetCurrentOnlineClientOnFocus()){
            NGameConstants.EPlayerColor aPlayer;
            string aPlayerAward;
            string aNpc;
            string aNpcAward;
            // All four award values come out of one server-side calculation. They are broadcast
            // together so that the player award and the NPC award match on every client.
            MapNavigation.Instance.CalculateAndGetResultAwards(out aPlayer, out aPlayerAward, out aNpc, out aNpcAward);
            
            CallRpcChooseResultAwards(aPlayer, aPlayerAward, aNpc, aNpcAward);
       }
    }
    
    [ClientRpc]
    private void RpcChooseResultAwards(NGameConstants.EPlayerColor aPlayer, string aPlayerAward, string aNpc, string aNpcAward){
        // In this RPC the player colour is sent as the enum itself, not as an int cast back on
        // receipt.
        MapNavigation.Instance.OnlineSetChosenResultAwards(aPlayer, aPlayerAward, aNpc, aNpcAward);
    }
    
    
    
    
    /// <summary>
    /// There is no CheckOnline check, no focus check and no callback counter in this chain. Calling
    /// it sets Debug_OnlyShopGame to true on every client, and nothing in this code sets the flag
    /// back.
    /// </summary>
    public void N_PropagateDebug_OnlyShop(){
        CallCmdPropagateDebug_OnlyShop();
    }
    
    [Command]
    private void CmdPropagateDebug_OnlyShop(){
        CallRpcPropagateDebug_OnlyShop();
    }
    
    [ClientRpc]
    private void RpcPropagateDebug_OnlyShop(){
        GeneralManager.Instance.Debug_OnlyShopGame = true;
    }
}
