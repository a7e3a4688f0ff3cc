/*
 * Serialises server-side game-flow calls into network messages that every ready client receives
 * for this player object. Each method follows one pattern: it refuses to run unless the server is
 * active, writes a header of two shorts, then the RPC id and this object's netId, appends its
 * arguments in a fixed order, and hands the buffer to SendRPCInternal on channel 0. The methods
 * share no state beyond the component's NetworkIdentity and the per-RPC id constants, and none
 * needs another to have been called first. Receivers decode by position, so the write order in
 * each method is its wire format.
 */
using UnityEngine;
using UnityEngine.Networking;

public partial class OnlinePlayer : NetworkBehaviour
{
    /// <summary>
    /// The payload is only the common header and netId, so the message carries nothing beyond which
    /// RPC it is and which object it targets.
    /// </summary>
    public void CallRpcWaitAndStartPopQuiz()
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            // On a pure client, or before the server has started, the call only logs and returns.
            // Nothing is sent and no exception is raised, so the caller gets no signal apart from
            // the log entry.
            Debug.LogError("RPC Function RpcWaitAndStartPopQuiz called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        // The two shorts open every message in this file: the first is written as zero and the
        // second has the same value in every method. They must stay first and in this order,
        // because everything after them is read by position.
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        // The per-RPC id is written packed and tells the receiving side which RPC the payload
        // belongs to. If it does not match the id used when reading, the arguments would be
        // decoded for the wrong call.
        networkWriter.WritePackedUInt32((uint)kRpcRpcWaitAndStartPopQuiz);
        // The netId ties the call to this specific networked object. GetComponent is looked up
        // again on every send rather than cached.
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        // Every method here passes channel 0, so all of these messages share that one channel's
        // delivery and ordering behaviour relative to each other.
        SendRPCInternal(networkWriter, 0, "RpcWaitAndStartPopQuiz");
    } 

    /// <summary>
    /// Sends three quiz questions as fifteen ints. Question one carries three answer indices,
    /// question two carries three, and question three carries six. Each int is cast to uint and
    /// packed, so a small index such as 2 takes one byte, while -1 becomes 4294967295 and takes
    /// five bytes; casting back to int after reading restores -1.
    /// </summary>
    public void CallRpcStartPopQuiz(int aQuestionIndex1, int aAnswerIndex1_1, int aAnswerIndex1_2, int aAnswerIndex1_3, int aQuestionIndex2, 
    int aAnswerIndex2_1, int aAnswerIndex2_2, int aAnswerIndex2_3, int aQuestionIndex3, int aAnswerIndex3_1, int aAnswerIndex3_2, int aAnswerIndex3_3, 
    int aAnswerIndex3_4, int aAnswerIndex3_5, int aAnswerIndex3_6)
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcStartPopQuiz called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcStartPopQuiz);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        // Each question index is written before its own answers, grouped per question. Swapping
        // any two of these writes silently changes which value lands in which slot on the
        // receiving side, because no field names are sent.
        networkWriter.WritePackedUInt32((uint)aQuestionIndex1);
        networkWriter.WritePackedUInt32((uint)aAnswerIndex1_1);
        networkWriter.WritePackedUInt32((uint)aAnswerIndex1_2);
        networkWriter.WritePackedUInt32((uint)aAnswerIndex1_3);
        networkWriter.WritePackedUInt32((uint)aQuestionIndex2);
        networkWriter.WritePackedUInt32((uint)aAnswerIndex2_1);
        networkWriter.WritePackedUInt32((uint)aAnswerIndex2_2);
        networkWriter.WritePackedUInt32((uint)aAnswerIndex2_3);
        // The third block has six answer slots instead of three, so the payload is not three equal
        // groups, and a reader must consume 1+3, 1+3, then 1+6 values.
        networkWriter.WritePackedUInt32((uint)aQuestionIndex3);
        networkWriter.WritePackedUInt32((uint)aAnswerIndex3_1);
        networkWriter.WritePackedUInt32((uint)aAnswerIndex3_2);
        networkWriter.WritePackedUInt32((uint)aAnswerIndex3_3);
        networkWriter.WritePackedUInt32((uint)aAnswerIndex3_4);
        networkWriter.WritePackedUInt32((uint)aAnswerIndex3_5);
        networkWriter.WritePackedUInt32((uint)aAnswerIndex3_6);
        SendRPCInternal(networkWriter, 0, "RpcStartPopQuiz");
    } 

    /// <summary>
    /// Sends a player index and a stat as its integer enum value, both packed. Values up to 240
    /// cost one byte each, so a typical payload here is two bytes after the header.
    /// </summary>
    public void CallRpcPopQuizChooseAndDecreaseStat(int aPlayerIndex, int aStatEnumToDecrease)
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcPopQuizChooseAndDecreaseStat called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcPopQuizChooseAndDecreaseStat);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.WritePackedUInt32((uint)aPlayerIndex);
        networkWriter.WritePackedUInt32((uint)aStatEnumToDecrease);
        SendRPCInternal(networkWriter, 0, "RpcPopQuizChooseAndDecreaseStat");
    }

    /// <summary>
    /// Mixes encodings: the bool goes out as a single byte, followed by the scene index as a packed
    /// value, so the flag must be read before the index.
    /// </summary>
    public void CallRpcAdvanceStepCurrentEvent(bool aForceNextScene, int aNewSceneIndex)
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcAdvanceStepCurrentEvent called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcAdvanceStepCurrentEvent);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        // aNewSceneIndex is written even when aForceNextScene is false, which keeps the layout
        // fixed at one byte followed by one packed value whatever the flag's state.
        networkWriter.Write(aForceNextScene);
        networkWriter.WritePackedUInt32((uint)aNewSceneIndex);
        SendRPCInternal(networkWriter, 0, "RpcAdvanceStepCurrentEvent");
    } 

    /// <summary>
    /// The payload is a single packed int holding the option scene index.
    /// </summary>
    public void CallRpcShowEventChoiceOptions(int aOptionSceneIndex)
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcShowEventChoiceOptions called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcShowEventChoiceOptions);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.WritePackedUInt32((uint)aOptionSceneIndex);
        SendRPCInternal(networkWriter, 0, "RpcShowEventChoiceOptions");
    } 

    /// <summary>
    /// Sends the selected choice as one packed value. A negative choice such as -1 travels as
    /// 4294967295 in five bytes and only becomes -1 again if the reader casts back to int.
    /// </summary>
    public void CallRpcConfirmEventChoice(int aChoiceSelected)
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcConfirmEventChoice called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcConfirmEventChoice);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.WritePackedUInt32((uint)aChoiceSelected);
        SendRPCInternal(networkWriter, 0, "RpcConfirmEventChoice");
    } 

    /// <summary>
    /// The payload is one packed int identifying the event that ended.
    /// </summary>
    public void CallRpcOnEventEnd(int aEventEnded)
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcOnEventEnd called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcOnEventEnd);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.WritePackedUInt32((uint)aEventEnded);
        SendRPCInternal(networkWriter, 0, "RpcOnEventEnd");
    } 

    /// <summary>
    /// Header and netId only, with no arguments, so the RPC id alone tells receivers what to do.
    /// </summary>
    public void CallRpcTryFixOnlineInconsistency()
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcTryFixOnlineInconsistency called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcTryFixOnlineInconsistency);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        SendRPCInternal(networkWriter, 0, "RpcTryFixOnlineInconsistency");
    } 

    /// <summary>
    /// Sends three fields with three different encodings: the navigation mode as a fixed-width int,
    /// the active event as a length-prefixed string, and the event scene as a packed uint.
    /// </summary>
    public void CallRpcSetNavigationAndEvent(MapNavigation.ENavigationMode aNavMode, string aEventActive, int aEventScene)
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcSetNavigationAndEvent called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcSetNavigationAndEvent);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        // Unlike the other integers in this file, the enum is written with Write(int), so it
        // always costs four bytes and must be read with the matching fixed-width read; a packed
        // read here would misalign every field after it.
        networkWriter.Write((int)aNavMode);
        // The string is written with its length in front, so receivers know where it ends and
        // where the packed scene value begins.
        networkWriter.Write(aEventActive);
        networkWriter.WritePackedUInt32((uint)aEventScene);
        SendRPCInternal(networkWriter, 0, "RpcSetNavigationAndEvent");
    } 

    /// <summary>
    /// Same header-only layout as CallRpcTryFixOnlineInconsistency; only the RPC id differs between
    /// the two messages.
    /// </summary>
    public void CallRpcCheckFixOnlineInconsistency()
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcCheckFixOnlineInconsistency called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcCheckFixOnlineInconsistency);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        SendRPCInternal(networkWriter, 0, "RpcCheckFixOnlineInconsistency");
    } 

    /// <summary>
    /// Sends the shop location as its integer enum value in one packed field.
    /// </summary>
    public void CallRpcSetRandomShopLocationForThisTurn(int aEnumRandomShopLocation)
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcSetRandomShopLocationForThisTurn called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcSetRandomShopLocationForThisTurn);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.WritePackedUInt32((uint)aEnumRandomShopLocation);
        SendRPCInternal(networkWriter, 0, "RpcSetRandomShopLocationForThisTurn");
    } 

    /// <summary>
    /// Sends a whole turn's cafeteria setup in one message: five table event values, two speaker
    /// strings, the shop table and seat, then five free-location strings, which makes fourteen
    /// fields after the header. Keeping them in one message means clients never see part of a
    /// turn's setup on its own.
    /// </summary>
    public void CallRpcSetCafeteriaEventsAndNpcsForThisTurn(int aTable1Event, int aTable2Event, int aTable3Event, int aTable4Event, int aTable5Event,
        string aStringList_SpeakersPerTable, string aStringList_SpeakersPerTableSeats, int aShopCafeteriaTableThisTurn, int aShopCafeteriaSeat, 
        string aFreeLocationTable1, string aFreeLocationTable2, string aFreeLocationTable3, string aFreeLocationTable4, string aFreeLocationTable5)
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcSetCafeteriaEventsAndNpcsForThisTurn called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcSetCafeteriaEventsAndNpcsForThisTurn);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.WritePackedUInt32((uint)aTable1Event);
        networkWriter.WritePackedUInt32((uint)aTable2Event);
        networkWriter.WritePackedUInt32((uint)aTable3Event);
        networkWriter.WritePackedUInt32((uint)aTable4Event);
        networkWriter.WritePackedUInt32((uint)aTable5Event);
        // The two speaker lists travel as single strings. This method passes them through
        // unchanged; whatever joins their entries is decided wherever the strings are built.
        networkWriter.Write(aStringList_SpeakersPerTable);
        networkWriter.Write(aStringList_SpeakersPerTableSeats);
        // The shop table and seat sit between the two string groups, so a reader must switch from
        // strings to packed ints and back again in exactly this order.
        networkWriter.WritePackedUInt32((uint)aShopCafeteriaTableThisTurn);
        networkWriter.WritePackedUInt32((uint)aShopCafeteriaSeat);
        // The five free-location strings follow in table order, one to five, each with its own
        // length prefix.
        networkWriter.Write(aFreeLocationTable1);
        networkWriter.Write(aFreeLocationTable2);
        networkWriter.Write(aFreeLocationTable3);
        networkWriter.Write(aFreeLocationTable4);
        networkWriter.Write(aFreeLocationTable5);
        SendRPCInternal(networkWriter, 0, "RpcSetCafeteriaEventsAndNpcsForThisTurn");
    } 

    /// <summary>
    /// Uses the same field sequence as CallRpcSetCafeteriaEventsAndNpcsForThisTurn, with a client
    /// id string placed in front. It is still sent from the server to all ready clients, so the id
    /// travels as data inside the payload rather than choosing a recipient.
    /// </summary>
    public void CallRpcAskServerForCafeteriaData(string aClientId, int aTable1Event, int aTable2Event, int aTable3Event, int aTable4Event, int aTable5Event,
        string aStringList_SpeakersPerTable, string aStringList_SpeakersPerTableSeats, int aShopCafeteriaTableThisTurn, int aShopCafeteriaSeat, 
        string aFreeLocationTable1, string aFreeLocationTable2, string aFreeLocationTable3, string aFreeLocationTable4, string aFreeLocationTable5)
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcAskServerForCafeteriaData called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcAskServerForCafeteriaData);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        // The id comes before the table fields, so every value after it sits one string later than
        // in the other cafeteria message, and the two cannot share a reader unless this string is
        // read first.
        networkWriter.Write(aClientId);
        networkWriter.WritePackedUInt32((uint)aTable1Event);
        networkWriter.WritePackedUInt32((uint)aTable2Event);
        networkWriter.WritePackedUInt32((uint)aTable3Event);
        networkWriter.WritePackedUInt32((uint)aTable4Event);
        networkWriter.WritePackedUInt32((uint)aTable5Event);
        networkWriter.Write(aStringList_SpeakersPerTable);
        networkWriter.Write(aStringList_SpeakersPerTableSeats);
        networkWriter.WritePackedUInt32((uint)aShopCafeteriaTableThisTurn);
        networkWriter.WritePackedUInt32((uint)aShopCafeteriaSeat);
        networkWriter.Write(aFreeLocationTable1);
        networkWriter.Write(aFreeLocationTable2);
        networkWriter.Write(aFreeLocationTable3);
        networkWriter.Write(aFreeLocationTable4);
        networkWriter.Write(aFreeLocationTable5);
        SendRPCInternal(networkWriter, 0, "RpcAskServerForCafeteriaData");
    }

    /// <summary>
    /// Sends a player colour and a location, both as integer enum values in packed form.
    /// </summary>
    public void CallRpcSetPlayerLocation(int aEnumPlayerColor, int aEnumPlayerLocation)
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcSetPlayerLocation called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcSetPlayerLocation);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerColor);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerLocation);
        SendRPCInternal(networkWriter, 0, "RpcSetPlayerLocation");
    } 

    /// <summary>
    /// The colour is a packed enum value, but the cafeteria location travels as a string, unlike
    /// the packed location in CallRpcSetPlayerLocation.
    /// </summary>
    public void CallRpcSetPlayerCafeteriaLocation(int aEnumPlayerColor, string aPlayerCafeteriaLocation)
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcSetPlayerCafeteriaLocation called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcSetPlayerCafeteriaLocation);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerColor);
        networkWriter.Write(aPlayerCafeteriaLocation);
        SendRPCInternal(networkWriter, 0, "RpcSetPlayerCafeteriaLocation");
    } 

    /// <summary>
    /// The payload is one packed int holding the standard event the server chose.
    /// </summary>
    public void CallRpcChooseStandardEvent(int aStandardEventChosenByServer)
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcChooseStandardEvent called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcChooseStandardEvent);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.WritePackedUInt32((uint)aStandardEventChosenByServer);
        SendRPCInternal(networkWriter, 0, "RpcChooseStandardEvent");
    } 

    /// <summary>
    /// Same single-int layout as CallRpcChooseStandardEvent under a different RPC id, so receivers
    /// tell the two apart only by that id.
    /// </summary>
    public void CallRpcChooseSuitableEvent(int aEventChosenByServer)
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcChooseSuitableEvent called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcChooseSuitableEvent);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.WritePackedUInt32((uint)aEventChosenByServer);
        SendRPCInternal(networkWriter, 0, "RpcChooseSuitableEvent");
    }

    /// <summary>
    /// The payload is a single bool written as one byte.
    /// </summary>
    public void CallRpcAdvanceStepChallenge(bool aIsSceneTextFinished)
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcAdvanceStepChallenge called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcAdvanceStepChallenge);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aIsSceneTextFinished);
        SendRPCInternal(networkWriter, 0, "RpcAdvanceStepChallenge");
    } 

    /// <summary>
    /// Byte-for-byte the same layout as CallRpcAdvanceStepChallenge; only the RPC id separates a
    /// shop step from a challenge step.
    /// </summary>
    public void CallRpcAdvanceStepShop(bool aIsSceneTextFinished)
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcAdvanceStepShop called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcAdvanceStepShop);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aIsSceneTextFinished);
        SendRPCInternal(networkWriter, 0, "RpcAdvanceStepShop");
    } 

    /// <summary>
    /// The chosen items travel as one string. Any list structure inside it is passed through
    /// untouched and has to be parsed by the receiver.
    /// </summary>
    public void CallRpcItemsAvailable(string aItemsChosenString)
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcItemsAvailable called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcItemsAvailable);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aItemsChosenString);
        SendRPCInternal(networkWriter, 0, "RpcItemsAvailable");
    }

    /// <summary>
    /// The payload is one packed int holding the challenge the server chose.
    /// </summary>
    public void CallRpcChooseChallenge(int aChallengeChosenByServer)
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcChooseChallenge called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcChooseChallenge);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.WritePackedUInt32((uint)aChallengeChosenByServer);
        SendRPCInternal(networkWriter, 0, "RpcChooseChallenge");
    }

    /// <summary>
    /// Sends the player count followed by four colour slots. All four slots are written whatever
    /// aNumberOfPlayers is, so with 2 players slots three and four still take space and carry
    /// whatever values the caller passed.
    /// </summary>
    public void CallRpcOnlineChangePlayerOrder(int aNumberOfPlayers, int aEnumPlayerColorOrder1, int aEnumPlayerColorOrder2, int aEnumPlayerColorOrder3, int aEnumPlayerColorOrder4)
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcOnlineChangePlayerOrder called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcOnlineChangePlayerOrder);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        // The count is sent first, so a receiver can know how many of the four following slots it
        // should use before reading them.
        networkWriter.WritePackedUInt32((uint)aNumberOfPlayers);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerColorOrder1);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerColorOrder2);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerColorOrder3);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerColorOrder4);
        SendRPCInternal(networkWriter, 0, "RpcOnlineChangePlayerOrder");
    }

    /// <summary>
    /// Same five-int layout as CallRpcOnlineChangePlayerOrder: a number then four colour values,
    /// always all four, under its own RPC id.
    /// </summary>
    public void CallRpcConfirmGoToPlayerOrderRandom(int aPlayerNumber, int aEnumPlayerColor1, int aEnumPlayerColor2, int aEnumPlayerColor3, int aEnumPlayerColor4)
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcConfirmGoToPlayerOrderRandom called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcConfirmGoToPlayerOrderRandom);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.WritePackedUInt32((uint)aPlayerNumber);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerColor1);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerColor2);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerColor3);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerColor4);
        SendRPCInternal(networkWriter, 0, "RpcConfirmGoToPlayerOrderRandom");
    }

    /// <summary>
    /// Header and netId only; the RPC id is the whole message.
    /// </summary>
    public void CallRpcConfirmFinishPlayerOrderRandom()
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcConfirmFinishPlayerOrderRandom called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcConfirmFinishPlayerOrderRandom);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        SendRPCInternal(networkWriter, 0, "RpcConfirmFinishPlayerOrderRandom");
    }

    /// <summary>
    /// Same five-int layout as CallRpcConfirmGoToPlayerOrderRandom. The two differ only in RPC id,
    /// so swapping the ids would swap which handler runs on the same data.
    /// </summary>
    public void CallRpcChoosePlayerOrderRandom(int aPlayerNumber, int aEnumPlayerColor1, int aEnumPlayerColor2, int aEnumPlayerColor3, int aEnumPlayerColor4)
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcChoosePlayerOrderRandom called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcChoosePlayerOrderRandom);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.WritePackedUInt32((uint)aPlayerNumber);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerColor1);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerColor2);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerColor3);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerColor4);
        SendRPCInternal(networkWriter, 0, "RpcChoosePlayerOrderRandom");
    }

    /// <summary>
    /// Header and netId only, with no arguments.
    /// </summary>
    public void CallRpcConfirmGoToChallenge()
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcConfirmGoToChallenge called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcConfirmGoToChallenge);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        SendRPCInternal(networkWriter, 0, "RpcConfirmGoToChallenge");
    }

    /// <summary>
    /// The payload is one packed int holding the player index.
    /// </summary>
    public void CallRpcConfirmChallengePlayer(int aPlayerIndex)
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcConfirmChallengePlayer called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcConfirmChallengePlayer);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.WritePackedUInt32((uint)aPlayerIndex);
        SendRPCInternal(networkWriter, 0, "RpcConfirmChallengePlayer");
    }

    /// <summary>
    /// Reuses the number-plus-four-colours layout shared by the player-order messages, with all
    /// four colour slots always written.
    /// </summary>
    public void CallRpcConfirmFinishPlayerOrderChallenge(int aPlayerNumber, int aEnumPlayerColor1, int aEnumPlayerColor2, int aEnumPlayerColor3, int aEnumPlayerColor4)
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcConfirmFinishPlayerOrderChallenge called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcConfirmFinishPlayerOrderChallenge);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.WritePackedUInt32((uint)aPlayerNumber);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerColor1);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerColor2);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerColor3);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerColor4);
        SendRPCInternal(networkWriter, 0, "RpcConfirmFinishPlayerOrderChallenge");
    }

    /// <summary>
    /// Sends five packed ints in parameter order: the event, the player to play, the previous
    /// player for the two-player case, then the two interactive players. All five are always
    /// written, so fields that a given case does not use still have to carry some value.
    /// </summary>
    public void CallRpcChooseInteractiveWeekend(int aEventChosen, int aEnumPlayerToPlay, int aEnumInteractivePreviousPlayerToPlay2P, int aEnumInteractivePlayer1, int aEnumInteractivePlayer2)
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcChooseInteractiveWeekend called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcChooseInteractiveWeekend);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.WritePackedUInt32((uint)aEventChosen);
        networkWriter.WritePackedUInt32((uint)aEnumPlayerToPlay);
        networkWriter.WritePackedUInt32((uint)aEnumInteractivePreviousPlayerToPlay2P);
        networkWriter.WritePackedUInt32((uint)aEnumInteractivePlayer1);
        networkWriter.WritePackedUInt32((uint)aEnumInteractivePlayer2);
        SendRPCInternal(networkWriter, 0, "RpcChooseInteractiveWeekend");
    }

    /// <summary>
    /// The payload is one length-prefixed string naming the selected NPC.
    /// </summary>
    public void CallRpcEndingChooseNpc_SelectNpc(string aNpc)
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcEndingChooseNpc_SelectNpc called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcEndingChooseNpc_SelectNpc);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aNpc);
        SendRPCInternal(networkWriter, 0, "RpcEndingChooseNpc_SelectNpc");
    }

    /// <summary>
    /// Same single-string layout as CallRpcEndingChooseNpc_SelectNpc; the RPC id alone
    /// distinguishes a selection from a confirmation.
    /// </summary>
    public void CallRpcEndingChooseNpc_ConfirmNpcChosen(string aNpc)
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcEndingChooseNpc_ConfirmNpcChosen called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcEndingChooseNpc_ConfirmNpcChosen);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aNpc);
        SendRPCInternal(networkWriter, 0, "RpcEndingChooseNpc_ConfirmNpcChosen");
    }

    /// <summary>
    /// Header and netId only, with no arguments.
    /// </summary>
    public void CallRpcCancelChooseNpc()
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcCancelChooseNpc called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcCancelChooseNpc);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        SendRPCInternal(networkWriter, 0, "RpcCancelChooseNpc");
    }

    /// <summary>
    /// Sends a packed event value followed by a length-prefixed string, so a receiver must read the
    /// int first and then the string.
    /// </summary>
    public void CallRpcChooseEndingForPlayer(int aEventChosenByServer, string aSecretEndingLover)
    {
        // Client can't call RPC
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcChooseEndingForPlayer called on client.");
            return;
        }

        // Invoke the RPC on all ready clients
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcChooseEndingForPlayer);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.WritePackedUInt32((uint)aEventChosenByServer);
        networkWriter.Write(aSecretEndingLover);
        SendRPCInternal(networkWriter, 0, "RpcChooseEndingForPlayer");
    } 
}
