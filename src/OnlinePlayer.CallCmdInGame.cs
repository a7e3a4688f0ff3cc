using System;
using UnityEngine;
using UnityEngine.Networking;
using Random = UnityEngine.Random;

public partial class OnlinePlayer : NetworkBehaviour
{
    // Called from the client when a special event must be SHOWN
    public void CallCmdShowEventChoiceOptions(
        string aClientId,
        int aOptionSceneIndex)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdShowEventChoiceOptions called on server.");
        }
        else if (this.isServer)
        {
            this.CmdShowEventChoiceOptions(aClientId, aOptionSceneIndex);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdShowEventChoiceOptions);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            networkWriter.WritePackedUInt32((uint)aOptionSceneIndex);
            this.SendCommandInternal(networkWriter, 0, "CmdShowEventChoiceOptions");
        }
    }

    // Called from all clients when a special event choice is confirmed
    public void CallCmdConfirmEventChoice(
        string aClientId,
        int aChoiceSelected)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdConfirmEventChoice called on server.");
        }
        else if (this.isServer)
        {
            this.CmdConfirmEventChoice(aClientId, aChoiceSelected);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdConfirmEventChoice);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            networkWriter.WritePackedUInt32((uint)aChoiceSelected);
            this.SendCommandInternal(networkWriter, 0, "CmdConfirmEventChoice");
        }
    }

    // Called from all clients when the special event is FINISHED (not just shown).
    public void CallCmdOnEventEnd(string aClientId,
        int aEventEnded)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdOnEventEnd called on server.");
        }
        else if (this.isServer)
        {
            this.CmdOnEventEnd(aClientId, aEventEnded);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdOnEventEnd);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            networkWriter.WritePackedUInt32((uint)aEventEnded);
            this.SendCommandInternal(networkWriter, 0, "CmdOnEventEnd");
        }
    }

    // The clients wants the server to try end the online inconsistency
    public void CallCmdTryFixOnlineInconsistency()
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdTryFixOnlineInconsistency called on server.");
        }
        else if (this.isServer)
        {
            this.CmdTryFixOnlineInconsistency();
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdTryFixOnlineInconsistency);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            this.SendCommandInternal(networkWriter, 0, "CmdTryFixOnlineInconsistency");
        }
    }

    // Used by the clients when they want to set the (visual) navigation mode, the active event and the active event scene based on the navigation event instead of the player (so it only has effect when the player steps on events that change the arrows or to message events where the arrows are not shown)
    public void CallCmdSetNavigationAndEvent(
        string aClientId,
        MapNavigation.ENavigationMode aNavMode,
        string aEventActive,
        int aEventScene)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdSetNavigationAndEvent called on server.");
        }
        else if (this.isServer)
        {
            this.CmdSetNavigationAndEvent(aClientId, aNavMode, aEventActive, aEventScene);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdSetNavigationAndEvent);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            networkWriter.Write((int)aNavMode);
            networkWriter.Write(aEventActive);
            networkWriter.WritePackedUInt32((uint)aEventScene);
            this.SendCommandInternal(networkWriter, 0, "CmdSetNavigationAndEvent");
        }
    }

    // The clients request the server to check for inconsistencies (assuming nothing critical happened). If everything matches, he accepts the request and notifies all clients (not only the requesting one)
    public void CallCmdCheckFixOnlineInconsistency(
        string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdCheckFixOnlineInconsistency called on server.");
        }
        else if (this.isServer)
        {
            this.CmdCheckFixOnlineInconsistency(aClientId);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdCheckFixOnlineInconsistency);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            this.SendCommandInternal(networkWriter, 0, "CmdCheckFixOnlineInconsistency");
        }
    }

    // The clients pick which shop datasheet should be used during a specific turn, so that all clients use the very same. Because it is random, the server must set it. Message calls to that function occur during shopping time, only for the turn player. Thus, there is no need to wait for OKs, etc. We also do not need to use RPC calls, because the host is also a client. Thus, if the client shows a datasheet, it also calls the command to change it!!! Therefore, everybody uses the correct datasheet.
    public void CallCmdSetRandomShopLocationForThisTurn(
        string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError(
                (object)"Command function CmdSetRandomShopLocationForThisTurn called on server.");
        }
        else if (this.isServer)
        {
            this.CmdSetRandomShopLocationForThisTurn(aClientId);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32(
                (uint)OnlinePlayer.kCmdCmdSetRandomShopLocationForThisTurn);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            this.SendCommandInternal(
                networkWriter, 0, "CmdSetRandomShopLocationForThisTurn");
        }
    }

    // Online impact: The clients pick the event and other choices of npcs to start the cafeteria for one specific day, so that all clients go to the same non-random event. Because it is random, the server must set it. All choices are performed during sleep time. Thus, there is no need to wait for OKs, etc. We also do not need to use RPC calls, because the host is also a client. Thus, if the client shows a datasheet, it also calls the command to change it!!! Therefore, everybody uses the correct datasheet. All in all, everything is treated here with the aim of making sure that all players get the same player/npc/location data for each scene of the cafeteria, including the very beginning, for which we store all data in the server so that it can be retrieved by those clients in need.
    public void CallCmdSetCafeteriaEventsAndNpcsForThisTurn(
        string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)
                "Command function CmdSetCafeteriaEventsAndNpcsForThisTurn called on server.");
        }
        else if (this.isServer)
        {
            this.CmdSetCafeteriaEventsAndNpcsForThisTurn(aClientId);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32(
                (uint)OnlinePlayer.kCmdCmdSetCafeteriaEventsAndNpcsForThisTurn);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            this.SendCommandInternal(
                networkWriter, 0, "CmdSetCafeteriaEventsAndNpcsForThisTurn");
        }
    }

    // Online impact: The client asks the server to calculate the data and send it back to the client. It is the furthest we can do, otherwise stuff gets messy and nasty.
    public void CallCmdAskServerForCafeteriaData(
        string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError(
                (object)"Command function CmdAskServerForCafeteriaData called on server.");
        }
        else if (this.isServer)
        {
            this.CmdAskServerForCafeteriaData(aClientId);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32(
                (uint)OnlinePlayer.kCmdCmdAskServerForCafeteriaData);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            this.SendCommandInternal(
                networkWriter, 0, "CmdAskServerForCafeteriaData");
        }
    }

    // All the clients tell the server where their current player is (OLD. USED AFTER THE PLAYER ORDER)
    public void CallCmdSetPlayerLocation(
        string aClientId,
        int aEnumPlayerColor,
        int aEnumPlayerLocation)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdSetPlayerLocation called on server.");
        }
        else if (this.isServer)
        {
            this.CmdSetPlayerLocation(aClientId, aEnumPlayerColor, aEnumPlayerLocation);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdSetPlayerLocation);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            networkWriter.WritePackedUInt32((uint)aEnumPlayerColor);
            networkWriter.WritePackedUInt32((uint)aEnumPlayerLocation);
            this.SendCommandInternal(networkWriter, 0, "CmdSetPlayerLocation");
        }
    }

    // All the clients tell the server where their current player is (NEW. ONLY USED DURING THE CAFETERIA, and only under special scenarios)
    public void CallCmdSetPlayerCafeteriaLocation(
        string aClientId,
        int aEnumPlayerColor,
        string aPlayerCafeteriaLocation)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError(
                (object)"Command function CmdSetPlayerCafeteriaLocation called on server.");
        }
        else if (this.isServer)
        {
            this.CmdSetPlayerCafeteriaLocation(
                aClientId, aEnumPlayerColor, aPlayerCafeteriaLocation);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32(
                (uint)OnlinePlayer.kCmdCmdSetPlayerCafeteriaLocation);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            networkWriter.WritePackedUInt32((uint)aEnumPlayerColor);
            networkWriter.Write(aPlayerCafeteriaLocation);
            this.SendCommandInternal(
                networkWriter, 0, "CmdSetPlayerCafeteriaLocation");
        }
    }

    // Some games, like pictochat challenge, start immediately after choosing a standard event. So we do the following as a convoluted way to starting the challenge: first, the main scene notifies the server to choose the next challenge event to be played; then, when processing the event, we check if the player is in the upcoming pictochat challenge place, in which case we start the challenge rigth away!
    public void CallCmdChooseStandardEvent(
        string aClientId,
        int aEnumPlayerLocation)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdChooseStandardEvent called on server.");
        }
        else if (this.isServer)
        {
            this.CmdChooseStandardEvent(aClientId, aEnumPlayerLocation);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdChooseStandardEvent);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            networkWriter.WritePackedUInt32((uint)aEnumPlayerLocation);
            this.SendCommandInternal(networkWriter, 0, "CmdChooseStandardEvent");
        }
    }

    // The clients tell the server that it got to a standard event and it was supposed to find the suitable challenge event. If all the clients agree it is time for a challenge, the server picks one event for all clients at random.
    // NEW: it can spawn rewards and items (only rewards, not consumables or otherwise weird and special stuff), as of season 3 challenge
    public void CallCmdChooseSuitableEvent(
        string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdChooseSuitableEvent called on server.");
        }
        else if (this.isServer)
        {
            this.CmdChooseSuitableEvent(aClientId);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdChooseSuitableEvent);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            this.SendCommandInternal(networkWriter, 0, "CmdChooseSuitableEvent");
        }
    }

    // The client tells the server that the lines are finished moving forward, for the specific challenge. If everybody is ready, the server advances
    public void CallCmdAdvanceStepChallenge(
        string aClientId,
        bool aIsSceneTextFinished)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdAdvanceStepChallenge called on server.");
        }
        else if (this.isServer)
        {
            this.CmdAdvanceStepChallenge(aClientId, aIsSceneTextFinished);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32(
                (uint)OnlinePlayer.kCmdCmdAdvanceStepChallenge);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            networkWriter.Write(aIsSceneTextFinished);
            this.SendCommandInternal(networkWriter, 0, "CmdAdvanceStepChallenge");
        }
    }

    // The client tells the server that the lines are finished moving forward, for the specific shop step. If everybody is ready, the server advances
    public void CallCmdAdvanceStepShop(
        string aClientId,
        bool aIsSceneTextFinished)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdAdvanceStepShop called on server.");
        }
        else if (this.isServer)
        {
            this.CmdAdvanceStepShop(aClientId, aIsSceneTextFinished);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdAdvanceStepShop);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            networkWriter.Write(aIsSceneTextFinished);
            this.SendCommandInternal(networkWriter, 0, "CmdAdvanceStepShop");
        }
    }

    // The clients choose the items any of the players may buy in the store (random generator set at the server, since we use RPC calls)
    public void CallCmdChooseItemsAvailable(
        string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdChooseItemsAvailable called on server.");
        }
        else if (this.isServer)
        {
            this.CmdChooseItemsAvailable(aClientId);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdChooseItemsAvailable);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            this.SendCommandInternal(networkWriter, 0, "CmdChooseItemsAvailable");
        }
    }

    // The clients choose a challenge to be played, as the random option, when it is time for it (random generator set at the server, since we use RPC calls)
    public void CallCmdChooseChallenge(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdChooseChallenge called on server.");
        }
        else if (this.isServer)
        {
            this.CmdChooseChallenge(aClientId);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdChooseChallenge);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            this.SendCommandInternal(networkWriter, 0, "CmdChooseChallenge");
        }
    }

    public void CallCmdOnlineChangePlayerOrder(
        string aClientId,
        int aNumberOfPlayers,
        int aEnumPlayerColorOrder1,
        int aEnumPlayerColorOrder2,
        int aEnumPlayerColorOrder3,
        int aEnumPlayerColorOrder4)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdOnlineChangePlayerOrder called on server.");
        }
        else if (this.isServer)
        {
            this.CmdOnlineChangePlayerOrder(aClientId, aNumberOfPlayers,
                aEnumPlayerColorOrder1, aEnumPlayerColorOrder2,
                aEnumPlayerColorOrder3, aEnumPlayerColorOrder4);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32(
                (uint)OnlinePlayer.kCmdCmdOnlineChangePlayerOrder);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            networkWriter.WritePackedUInt32((uint)aNumberOfPlayers);
            networkWriter.WritePackedUInt32((uint)aEnumPlayerColorOrder1);
            networkWriter.WritePackedUInt32((uint)aEnumPlayerColorOrder2);
            networkWriter.WritePackedUInt32((uint)aEnumPlayerColorOrder3);
            networkWriter.WritePackedUInt32((uint)aEnumPlayerColorOrder4);
            this.SendCommandInternal(
                networkWriter, 0, "CmdOnlineChangePlayerOrder");
        }
    }

    // The client asks the others to move onto the platform.
    public void CallCmdConfirmGoToPlayerOrderRandom(
        string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError(
                (object)"Command function CmdConfirmGoToPlayerOrderRandom called on server.");
        }
        else if (this.isServer)
        {
            this.CmdConfirmGoToPlayerOrderRandom(aClientId);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32(
                (uint)OnlinePlayer.kCmdCmdConfirmGoToPlayerOrderRandom);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            this.SendCommandInternal(
                networkWriter, 0, "CmdConfirmGoToPlayerOrderRandom");
        }
    }

    // The clients tell the server that the player order has finished being set (after computing the random number of 24h turns to define which will be the order), so that the server can tell everybody else to go back to the main scene.
    public void CallCmdConfirmFinishPlayerOrderRandom(
        string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError(
                (object)"Command function CmdConfirmFinishPlayerOrderRandom called on server.");
        }
        else if (this.isServer)
        {
            this.CmdConfirmFinishPlayerOrderRandom(aClientId);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32(
                (uint)OnlinePlayer.kCmdCmdConfirmFinishPlayerOrderRandom);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            this.SendCommandInternal(
                networkWriter, 0, "CmdConfirmFinishPlayerOrderRandom");
        }
    }

    // The clients choose the player order to be used, when according to the special event chosen ("player order random") (random generation set at the server, since we use RPC calls)
    public void CallCmdChoosePlayerOrderRandom(
        string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError(
                (object)"Command function CmdChoosePlayerOrderRandom called on server.");
        }
        else if (this.isServer)
        {
            this.CmdChoosePlayerOrderRandom(aClientId);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32(
                (uint)OnlinePlayer.kCmdCmdChoosePlayerOrderRandom);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            this.SendCommandInternal(
                networkWriter, 0, "CmdChoosePlayerOrderRandom");
        }
    }

    // The client asks the others to move onto the platform.
    public void CallCmdConfirmGoToChallenge(
        string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdConfirmGoToChallenge called on server.");
        }
        else if (this.isServer)
        {
            this.CmdConfirmGoToChallenge(aClientId);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32(
                (uint)OnlinePlayer.kCmdCmdConfirmGoToChallenge);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            this.SendCommandInternal(networkWriter, 0, "CmdConfirmGoToChallenge");
        }
    }

    // The clients tell the server to spawn an opponent(if any)
    public void CallCmdConfirmChallengePlayer(
        string aClientId,
        int aPlayerIndex)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError(
                (object)"Command function CmdConfirmChallengePlayer called on server.");
        }
        else if (this.isServer)
        {
            this.CmdConfirmChallengePlayer(aClientId, aPlayerIndex);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32(
                (uint)OnlinePlayer.kCmdCmdConfirmChallengePlayer);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            networkWriter.WritePackedUInt32((uint)aPlayerIndex);
            this.SendCommandInternal(
                networkWriter, 0, "CmdConfirmChallengePlayer");
        }
    }

    // The clients tell the server that the player order has finished being set, so that the server can tell everybody else to go back to the main scene.
    public void CallCmdConfirmFinishPlayerOrderChallenge(
        string aClientId,
        int aPlayerNumber,
        int aEnumPlayerColor1,
        int aEnumPlayerColor2,
        int aEnumPlayerColor3,
        int aEnumPlayerColor4)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)
                "Command function CmdConfirmFinishPlayerOrderChallenge called on server.");
        }
        else if (this.isServer)
        {
            this.CmdConfirmFinishPlayerOrderChallenge(aClientId, aPlayerNumber,
                aEnumPlayerColor1, aEnumPlayerColor2, aEnumPlayerColor3,
                aEnumPlayerColor4);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32(
                (uint)OnlinePlayer.kCmdCmdConfirmFinishPlayerOrderChallenge);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            networkWriter.WritePackedUInt32((uint)aPlayerNumber);
            networkWriter.WritePackedUInt32((uint)aEnumPlayerColor1);
            networkWriter.WritePackedUInt32((uint)aEnumPlayerColor2);
            networkWriter.WritePackedUInt32((uint)aEnumPlayerColor3);
            networkWriter.WritePackedUInt32((uint)aEnumPlayerColor4);
            this.SendCommandInternal(
                networkWriter, 0, "CmdConfirmFinishPlayerOrderChallenge");
        }
    }

    // The client picks one interactive weekend event. It is sent to everybody else.
    public void CallCmdChooseInteractiveWeekend(
        string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError(
                (object)"Command function CmdChooseInteractiveWeekend called on server.");
        }
        else if (this.isServer)
        {
            this.CmdChooseInteractiveWeekend(aClientId);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32(
                (uint)OnlinePlayer.kCmdCmdChooseInteractiveWeekend);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            this.SendCommandInternal(
                networkWriter, 0, "CmdChooseInteractiveWeekend");
        }
    }

    // Online impact: The client picks one npc and notifies all clients, who update the player cards with the npc collage.
    public void CallCmdEndingChooseNpc_SelectNpc(
        string aClientId,
        string aNpc)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError(
                (object)"Command function CmdEndingChooseNpc_SelectNpc called on server.");
        }
        else if (this.isServer)
        {
            this.CmdEndingChooseNpc_SelectNpc(aClientId, aNpc);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32(
                (uint)OnlinePlayer.kCmdCmdEndingChooseNpc_SelectNpc);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            networkWriter.Write(aNpc);
            this.SendCommandInternal(
                networkWriter, 0, "CmdEndingChooseNpc_SelectNpc");
        }
    }

    // Online impact: The client confirms an npc. The server checks if all clients are ready to continue
    public void CallCmdEndingChooseNpc_ConfirmNpcChosen(
        string aClientId,
        string aNpc)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError(
                (object)"Command function CmdEndingChooseNpc_ConfirmNpcChosen called on server.");
        }
        else if (this.isServer)
        {
            this.CmdEndingChooseNpc_ConfirmNpcChosen(aClientId, aNpc);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32(
                (uint)OnlinePlayer.kCmdCmdEndingChooseNpc_ConfirmNpcChosen);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            networkWriter.Write(aNpc);
            this.SendCommandInternal(
                networkWriter, 0, "CmdEndingChooseNpc_ConfirmNpcChosen");
        }
    }

    // Online impact: The client requests the server to cancel the npc choice (unselect) during the selection phase
    public void CallCmdCancelChooseNpc(
        string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdCancelChooseNpc called on server.");
        }
        else if (this.isServer)
        {
            this.CmdCancelChooseNpc(aClientId);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdCancelChooseNpc);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            this.SendCommandInternal(networkWriter, 0, "CmdCancelChooseNpc");
        }
    }

    // Online impact: The client picks an ending if it needs one
    public void CallCmdChooseEndingForPlayer(
        string aClientId,
        NGameConstants.EPlayerColor aPlayer)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError(
                (object)"Command function CmdChooseEndingForPlayer called on server.");
        }
        else if (this.isServer)
        {
            this.CmdChooseEndingForPlayer(aClientId, aPlayer);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32(
                (uint)OnlinePlayer.kCmdCmdChooseEndingForPlayer);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            networkWriter.Write((int)aPlayer);
            this.SendCommandInternal(networkWriter, 0, "CmdChooseEndingForPlayer");
        }
    }

    // Online impact: The client dude has failure final ending, need to spawn random event and notify all other clients
    public void CallCmdChooseFailureFinalEndingEvent(
        string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError(
                (object)"Command function CmdChooseFailureFinalEndingEvent called on server.");
        }
        else if (this.isServer)
        {
            this.CmdChooseFailureFinalEndingEvent(aClientId);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32(
                (uint)OnlinePlayer.kCmdCmdChooseFailureFinalEndingEvent);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            this.SendCommandInternal(
                networkWriter, 0, "CmdChooseFailureFinalEndingEvent");
        }
    }

    // Online impact: The client dude has success final ending, need to spawn random npc, using a challenge event mechanism (spawn all npc datasheets and notify everybody else).
    public void CallCmdChooseSuccessFinalEndingEvent(
        string aClientId,
        string aNpc)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError(
                (object)"Command function CmdChooseSuccessFinalEndingEvent called on server.");
        }
        else if (this.isServer)
        {
            this.CmdChooseSuccessFinalEndingEvent(aClientId, aNpc);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32(
                (uint)OnlinePlayer.kCmdCmdChooseSuccessFinalEndingEvent);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            networkWriter.Write(aNpc);
            this.SendCommandInternal(
                networkWriter, 0, "CmdChooseSuccessFinalEndingEvent");
        }
    }

    // Online impact: The client presses the button on results screen and ask the server for which happened
    public void CallCmdChooseResultAwards(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"Command function CmdChooseResultAwards called on server.");
        }
        else if (this.isServer)
        {
            this.CmdChooseResultAwards(aClientId);
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)OnlinePlayer.kCmdCmdChooseResultAwards);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(aClientId);
            this.SendCommandInternal(networkWriter, 0, "CmdChooseResultAwards");
        }
    }

    // Notify the rest of the players to debug stuff and change modifications as needed. Only used in the shop screen to debug.
    public void CallCmdPropagateDebug_OnlyShop()
    {
        if (!NetworkClient.active)
        {
            Debug.LogError(
                (object)"Command function CmdPropagateDebug_OnlyShop called on server.");
        }
        else if (this.isServer)
        {
            this.CmdPropagateDebug_OnlyShop();
        }
        else
        {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32(
                (uint)OnlinePlayer.kCmdCmdPropagateDebug_OnlyShop);
            networkWriter.Write(this.GetComponent<NetworkIdentity>().netId);
            this.SendCommandInternal(networkWriter, 0, "CmdPropagateDebug_OnlyShop");
        }
    }

    protected static void InvokeRpcRpcStartOnlineMode(
        NetworkBehaviour obj,
        NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcStartOnlineMode called on server.");
        }
        else
        {
            ((OnlinePlayer)obj).RpcStartOnlineMode(reader.ReadString(),
                (int)reader.ReadPackedUInt32());
        }
    }

    protected static void InvokeRpcRpcOnlineError_EndOnlineMode(
        NetworkBehaviour obj,
        NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError((object)"RPC RpcOnlineError_EndOnlineMode called on server.");
        }
        else
        {
            ((OnlinePlayer)obj).RpcOnlineError_EndOnlineMode();
        }
    }
}
