/*
 * Packs and unpacks OnlinePlayer's client RPC traffic over UnityEngine.Networking. The static
 * InvokeRpc* handlers run on a client: each reads its arguments from a NetworkReader and calls the
 * matching instance method on the OnlinePlayer passed in. The CallRpc* methods run on the server:
 * each writes a short header, a method id constant, this object's netId and then its arguments
 * into a fresh NetworkWriter, and passes it to SendRPCInternal on channel 0. Every argument list
 * is positional with no field tags, so a receiver must read the same types in the same order the
 * sender wrote them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public partial class OnlinePlayer : NetworkBehaviour
{
	/// <summary>
	/// Handler for RpcConfirmEventChoice. obj is cast to OnlinePlayer without a type check, so a
	/// different NetworkBehaviour here throws InvalidCastException. The single int comes back from
	/// a packed unsigned value.
	/// </summary>
	protected static void InvokeRpcRpcConfirmEventChoice(NetworkBehaviour obj, NetworkReader reader)
	{
		// NetworkClient.active is false on a process with no running client, such as a server-only
		// host. In that case the call ends at the error log, no arguments are read and no game
		// method runs.
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcConfirmEventChoice called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcConfirmEventChoice((int)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// A negative int survives the packed round trip. For example, -1 is written as (uint)
	/// 4294967295 and the (int) cast here, in the default unchecked context, turns it back into -1.
	/// It just uses the longest packed form on the wire.
	/// </summary>
	protected static void InvokeRpcRpcOnEventEnd(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcOnEventEnd called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcOnEventEnd((int)reader.ReadPackedUInt32());
		}
	}
	/// <summary>
	/// This RPC carries no payload, so the reader is never touched. Only the id and netId that came
	/// before the payload chose this call.
	/// </summary>
	protected static void InvokeRpcRpcTryFixOnlineInconsistency(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcTryFixOnlineInconsistency called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcTryFixOnlineInconsistency();
		}
	}

	/// <summary>
	/// The navigation mode is read as a full 4-byte Int32 rather than a packed value, then cast to
	/// MapNavigation.ENavigationMode. A string and a packed int follow. C# evaluates arguments left
	/// to right, so the reads happen in parameter order, and the sender must write Int32, string,
	/// packed uint in exactly that order.
	/// </summary>
	protected static void InvokeRpcRpcSetNavigationAndEvent(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSetNavigationAndEvent called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcSetNavigationAndEvent((MapNavigation.ENavigationMode)reader.ReadInt32(), reader.ReadString(), (int)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// Takes no arguments, the same as RpcTryFixOnlineInconsistency above.
	/// </summary>
	protected static void InvokeRpcRpcCheckFixOnlineInconsistency(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcCheckFixOnlineInconsistency called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcCheckFixOnlineInconsistency();
		}
	}

	/// <summary>
	/// Reads one packed int, which is passed straight to the instance method.
	/// </summary>
	protected static void InvokeRpcRpcSetRandomShopLocationForThisTurn(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSetRandomShopLocationForThisTurn called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcSetRandomShopLocationForThisTurn((int)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// Fourteen values are read in strict parameter order: five ints, two strings, two ints, then
	/// five strings. If one type or position differs from the sender's, every read after it
	/// misreads the stream.
	/// </summary>
	protected static void InvokeRpcRpcSetCafeteriaEventsAndNpcsForThisTurn(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSetCafeteriaEventsAndNpcsForThisTurn called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcSetCafeteriaEventsAndNpcsForThisTurn((int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), reader.ReadString(), reader.ReadString(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString());
		}
	}

	/// <summary>
	/// Same layout as the cafeteria handler above, but with an extra leading string: one string,
	/// five ints, two strings, two ints, five strings, for fifteen values in all.
	/// </summary>
	protected static void InvokeRpcRpcAskServerForCafeteriaData(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcAskServerForCafeteriaData called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcAskServerForCafeteriaData(reader.ReadString(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), reader.ReadString(), reader.ReadString(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString());
		}
	}

	/// <summary>
	/// Two packed ints, read first argument first.
	/// </summary>
	protected static void InvokeRpcRpcSetPlayerLocation(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSetPlayerLocation called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcSetPlayerLocation((int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// An int followed by a string. Swapping the write order on the sending side would make the
	/// string read consume packed integer bytes.
	/// </summary>
	protected static void InvokeRpcRpcSetPlayerCafeteriaLocation(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSetPlayerCafeteriaLocation called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcSetPlayerCafeteriaLocation((int)reader.ReadPackedUInt32(), reader.ReadString());
		}
	}

	/// <summary>
	/// Reads one packed int.
	/// </summary>
	protected static void InvokeRpcRpcChooseStandardEvent(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcChooseStandardEvent called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcChooseStandardEvent((int)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// Same single-int shape as RpcChooseStandardEvent.
	/// </summary>
	protected static void InvokeRpcRpcChooseSuitableEvent(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcChooseSuitableEvent called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcChooseSuitableEvent((int)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// The flag is read with ReadBoolean, so the sender must write a bool at this position, not a
	/// packed int.
	/// </summary>
	protected static void InvokeRpcRpcAdvanceStepChallenge(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcAdvanceStepChallenge called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcAdvanceStepChallenge(reader.ReadBoolean());
		}
	}

	/// <summary>
	/// Same single-bool layout as the challenge step handler above.
	/// </summary>
	protected static void InvokeRpcRpcAdvanceStepShop(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcAdvanceStepShop called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcAdvanceStepShop(reader.ReadBoolean());
		}
	}

	/// <summary>
	/// Reads a single string argument.
	/// </summary>
	protected static void InvokeRpcRpcItemsAvailable(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcItemsAvailable called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcItemsAvailable(reader.ReadString());
		}
	}


	/// <summary>
	/// Reads one packed int.
	/// </summary>
	protected static void InvokeRpcRpcChooseChallenge(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcChooseChallenge called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcChooseChallenge((int)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// Five packed ints, read in parameter order.
	/// </summary>
	protected static void InvokeRpcRpcOnlineChangePlayerOrder(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcOnlineChangePlayerOrder called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcOnlineChangePlayerOrder((int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// Same five-int layout as RpcOnlineChangePlayerOrder.
	/// </summary>
	protected static void InvokeRpcRpcConfirmGoToPlayerOrderRandom(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcConfirmGoToPlayerOrderRandom called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcConfirmGoToPlayerOrderRandom((int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// No arguments are read.
	/// </summary>
	protected static void InvokeRpcRpcConfirmFinishPlayerOrderRandom(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcConfirmFinishPlayerOrderRandom called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcConfirmFinishPlayerOrderRandom();
		}
	}

	/// <summary>
	/// Five packed ints again. The order of the reads fixes which wire value goes to which
	/// parameter.
	/// </summary>
	protected static void InvokeRpcRpcChoosePlayerOrderRandom(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcChoosePlayerOrderRandom called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcChoosePlayerOrderRandom((int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// No arguments are read.
	/// </summary>
	protected static void InvokeRpcRpcConfirmGoToChallenge(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcConfirmGoToChallenge called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcConfirmGoToChallenge();
		}
	}

	/// <summary>
	/// Reads one packed int.
	/// </summary>
	protected static void InvokeRpcRpcConfirmChallengePlayer(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcConfirmChallengePlayer called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcConfirmChallengePlayer((int)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// Five packed ints, in the same shape as the other player-order handlers.
	/// </summary>
	protected static void InvokeRpcRpcConfirmFinishPlayerOrderChallenge(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcConfirmFinishPlayerOrderChallenge called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcConfirmFinishPlayerOrderChallenge((int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// Five packed ints in parameter order.
	/// </summary>
	protected static void InvokeRpcRpcChooseInteractiveWeekend(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcChooseInteractiveWeekend called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcChooseInteractiveWeekend((int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// Reads a single string.
	/// </summary>
	protected static void InvokeRpcRpcEndingChooseNpc_SelectNpc(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcEndingChooseNpc_SelectNpc called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcEndingChooseNpc_SelectNpc(reader.ReadString());
		}
	}

	/// <summary>
	/// Reads a single string, matching the select handler above.
	/// </summary>
	protected static void InvokeRpcRpcEndingChooseNpc_ConfirmNpcChosen(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcEndingChooseNpc_ConfirmNpcChosen called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcEndingChooseNpc_ConfirmNpcChosen(reader.ReadString());
		}
	}

	/// <summary>
	/// No arguments are read.
	/// </summary>
	protected static void InvokeRpcRpcCancelChooseNpc(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcCancelChooseNpc called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcCancelChooseNpc();
		}
	}

	/// <summary>
	/// Reads an int first, then a string.
	/// </summary>
	protected static void InvokeRpcRpcChooseEndingForPlayer(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcChooseEndingForPlayer called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcChooseEndingForPlayer((int)reader.ReadPackedUInt32(), reader.ReadString());
		}
	}

	/// <summary>
	/// Reads one packed int.
	/// </summary>
	protected static void InvokeRpcRpcChooseFailureFinalEndingEvent(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcChooseFailureFinalEndingEvent called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcChooseFailureFinalEndingEvent((int)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// Same single-int layout as the failure ending handler.
	/// </summary>
	protected static void InvokeRpcRpcChooseSuccessFinalEndingEvent(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcChooseSuccessFinalEndingEvent called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcChooseSuccessFinalEndingEvent((int)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// The player colour enum is read as a full Int32 and cast to NGameConstants.EPlayerColor,
	/// followed by three strings in order.
	/// </summary>
	protected static void InvokeRpcRpcChooseResultAwards(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcChooseResultAwards called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcChooseResultAwards((NGameConstants.EPlayerColor)reader.ReadInt32(), reader.ReadString(), reader.ReadString(), reader.ReadString());
		}
	}

	/// <summary>
	/// No arguments are read.
	/// </summary>
	protected static void InvokeRpcRpcPropagateDebug_OnlyShop(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcPropagateDebug_OnlyShop called on server.");
		}
		else
		{
			((OnlinePlayer)obj).RpcPropagateDebug_OnlyShop();
		}
	}

	/// <summary>
	/// Server-side sender for RpcStartOnlineMode. It builds the whole message in a new
	/// NetworkWriter and hands it to SendRPCInternal. A receiving handler must read a string and
	/// then a packed int.
	/// </summary>
	public void CallRpcStartOnlineMode(string aCurrentOnlinePlayerOnFocus, int aRandomSeed)
	{
		// When NetworkServer.active is false, the method logs and returns before any writer is
		// built, so nothing is sent.
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcStartOnlineMode called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		// The leading zero short fills the first 16-bit slot of the header, ahead of the message
		// type.
		networkWriter.Write((short)0);
		// 2 is the value of MsgType.Rpc in UnityEngine.Networking, which marks the message as a
		// client RPC.
		networkWriter.Write((short)2);
		// This id constant tells the receiver which RPC the message is for. It is written packed
		// as a uint.
		networkWriter.WritePackedUInt32((uint)kRpcRpcStartOnlineMode);
		// The netId names which networked object runs the call on the client. GetComponent needs a
		// NetworkIdentity on the same GameObject, or dereferencing its result throws.
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		// The payload follows the header in parameter order, with the string first.
		networkWriter.Write(aCurrentOnlinePlayerOnFocus);
		// The seed is cast to uint and packed, so a negative seed keeps its bits and is restored
		// by an (int) cast when read.
		networkWriter.WritePackedUInt32((uint)aRandomSeed);
		// Sends on channel 0. The name string labels the RPC for the library and does not go into
		// the payload written above.
		SendRPCInternal(networkWriter, 0, "RpcStartOnlineMode");
	}
	

	/// <summary>
	/// A header-only message: nothing follows the netId.
	/// </summary>
	public void CallRpcOnlineError_EndOnlineMode()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcOnlineError_EndOnlineMode called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcOnlineError_EndOnlineMode);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcOnlineError_EndOnlineMode");
	}
	
	

	/// <summary>
	/// The single string payload goes after the netId.
	/// </summary>
	public void CallRpcOnline_RestoreControlToPlayerOnFocus(string aCurrentOnlinePlayerOnFocus)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcOnline_RestoreControlToPlayerOnFocus called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcOnline_RestoreControlToPlayerOnFocus);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(aCurrentOnlinePlayerOnFocus);
		SendRPCInternal(networkWriter, 0, "RpcOnline_RestoreControlToPlayerOnFocus");
	}
	

	/// <summary>
	/// A header-only message with no arguments.
	/// </summary>
	public void CallRpcInputLockWaitAction_Start()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcInputLockWaitAction_Start called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcInputLockWaitAction_Start);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcInputLockWaitAction_Start");
	}

	/// <summary>
	/// A header-only message, built in the same way as RpcInputLockWaitAction_Start.
	/// </summary>
	public void CallRpcOnline_InputLockWaitAction_Unlock()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcOnline_InputLockWaitAction_Unlock called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcOnline_InputLockWaitAction_Unlock);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcOnline_InputLockWaitAction_Unlock");
	}

	/// <summary>
	/// The emoji id is sent as a packed uint, so the reader must use ReadPackedUInt32 and cast back
	/// to int.
	/// </summary>
	public void CallRpcSendOnlineEmoji(int aEmojiId)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSendOnlineEmoji called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcSendOnlineEmoji);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.WritePackedUInt32((uint)aEmojiId);
		SendRPCInternal(networkWriter, 0, "RpcSendOnlineEmoji");
	}

	/// <summary>
	/// Writes the client id string and then the GameObject name string. The reader must read them
	/// in that order.
	/// </summary>
	public void CallRpcOnClickButton(string aClientId, string aGOName)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcOnClickButton called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcOnClickButton);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(aClientId);
		networkWriter.Write(aGOName);
		SendRPCInternal(networkWriter, 0, "RpcOnClickButton");
	}
	
	/// <summary>
	/// Writes two strings, the state as a packed uint and then a bool. The matching reads are
	/// ReadString, ReadString, ReadPackedUInt32 and ReadBoolean, in that sequence.
	/// </summary>
	public void CallRpcSetButtonState(string aClientId, string aGOName, int aStateEnum, bool aImmediateState)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSetButtonState called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcSetButtonState);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(aClientId);
		networkWriter.Write(aGOName);
		// This state value is packed, unlike the enum arguments in the handlers above, which
		// travel as fixed 4-byte Int32 values.
		networkWriter.WritePackedUInt32((uint)aStateEnum);
		networkWriter.Write(aImmediateState);
		SendRPCInternal(networkWriter, 0, "RpcSetButtonState");
	}
	
	/// <summary>
	/// Two strings followed by the hover flag as a bool.
	/// </summary>
	public void CallRpcSetUITriggerHover(string aClientId, string aGOName, bool aIsHoverOver)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSetUITriggerHover called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcSetUITriggerHover);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(aClientId);
		networkWriter.Write(aGOName);
		networkWriter.Write(aIsHoverOver);
		SendRPCInternal(networkWriter, 0, "RpcSetUITriggerHover");
	}
	
	

	/// <summary>
	/// A header-only message with no arguments.
	/// </summary>
	public void CallRpcSetOnlinePlayers()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSetOnlinePlayers called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcSetOnlinePlayers);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcSetOnlinePlayers");
	}

	/// <summary>
	/// The _2, _3 and _4 senders write identical bytes except for the id constant, which alone
	/// tells the receiver which method to run.
	/// </summary>
	public void CallRpcSetPlayers_2()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSetPlayers_2 called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcSetPlayers_2);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcSetPlayers_2");
	}

	/// <summary>
	/// A header-only message. Only kRpcRpcSetPlayers_3 separates it from the _2 and _4 senders.
	/// </summary>
	public void CallRpcSetPlayers_3()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSetPlayers_3 called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcSetPlayers_3);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcSetPlayers_3");
	}

	/// <summary>
	/// A header-only message with the _4 id.
	/// </summary>
	public void CallRpcSetPlayers_4()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSetPlayers_4 called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcSetPlayers_4);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcSetPlayers_4");
	}
	
	
	/// <summary>
	/// A header-only message with no arguments.
	/// </summary>
	public void CallRpcShowGameMode()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcShowGameMode called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcShowGameMode);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcShowGameMode");
	}
	
	/// <summary>
	/// A header-only message with no arguments.
	/// </summary>
	public void CallRpcShowControllerMode()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcShowControllerMode called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcShowControllerMode);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcShowControllerMode");
	}

	/// <summary>
	/// A header-only message with no arguments.
	/// </summary>
	public void CallRpcStartPrologueEvent()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcStartPrologueEvent called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcStartPrologueEvent);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcStartPrologueEvent");
	}

	/// <summary>
	/// The Blue, Green and Red senders carry no argument. The colour is told apart only by which id
	/// constant is written.
	/// </summary>
	public void CallRpcSetCurrentPlayerCharacter_Blue()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSetCurrentPlayerCharacter_Blue called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcSetCurrentPlayerCharacter_Blue);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcSetCurrentPlayerCharacter_Blue");
	}

	/// <summary>
	/// A header-only message. Only the Green id separates it from the other two colour senders.
	/// </summary>
	public void CallRpcSetCurrentPlayerCharacter_Green()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSetCurrentPlayerCharacter_Green called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcSetCurrentPlayerCharacter_Green);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcSetCurrentPlayerCharacter_Green");
	}
	/// <summary>
	/// A header-only message with the Red id.
	/// </summary>
	public void CallRpcSetCurrentPlayerCharacter_Red()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSetCurrentPlayerCharacter_Red called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcSetCurrentPlayerCharacter_Red);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcSetCurrentPlayerCharacter_Red");
	}
}
