/*
 * Server-only senders that pack a call into a NetworkWriter and pass it to SendRPCInternal on
 * channel 0 for delivery to clients. Each writes the same two-short header, the matching kRpc
 * constant and this object's netId, then appends its own arguments. Calling any of them without an
 * active server logs an error and sends nothing.
 */
using UnityEngine;
using UnityEngine.Networking;

public partial class OnlinePlayer : NetworkBehaviour
{
    public void CallRpcChooseFailureFinalEndingEvent(int aEventChosenByServer) {
        // This guard stops clients from starting these messages; on that path nothing is written
        // or sent.
        if (!NetworkServer.active) {
            Debug.LogError("RPC Function RpcChooseFailureFinalEndingEvent called on client.");
            return;
        }
        NetworkWriter aWriter = new NetworkWriter();
        aWriter.Write((short)0);
        aWriter.Write((short)2);
        aWriter.WritePackedUInt32((uint)kRpcRpcChooseFailureFinalEndingEvent);
        aWriter.Write(GetComponent<NetworkIdentity>().netId);
        // The int is cast to uint without a range check and then packed, so 5 takes one byte while
        // -1 becomes 4294967295 and takes five.
        aWriter.WritePackedUInt32((uint)aEventChosenByServer);
        SendRPCInternal(aWriter, 0, "RpcChooseFailureFinalEndingEvent");
    }

    public void CallRpcChooseSuccessFinalEndingEvent(int aEventChosenByServer) {
        if (!NetworkServer.active) {
            Debug.LogError("RPC Function RpcChooseSuccessFinalEndingEvent called on client.");
            return;
        }
        NetworkWriter aWriter = new NetworkWriter();
        aWriter.Write((short)0);
        aWriter.Write((short)2);
        aWriter.WritePackedUInt32((uint)kRpcRpcChooseSuccessFinalEndingEvent);
        aWriter.Write(GetComponent<NetworkIdentity>().netId);
        aWriter.WritePackedUInt32((uint)aEventChosenByServer);
        SendRPCInternal(aWriter, 0, "RpcChooseSuccessFinalEndingEvent");
    }

    public void CallRpcChooseResultAwards(NGameConstants.EPlayerColor aPlayer, string aPlayerAward, string aNpc, string aNpcAward) {
        if (!NetworkServer.active) {
            Debug.LogError("RPC Function RpcChooseResultAwards called on client.");
            return;
        }
        NetworkWriter aWriter = new NetworkWriter();
        aWriter.Write((short)0);
        aWriter.Write((short)2);
        aWriter.WritePackedUInt32((uint)kRpcRpcChooseResultAwards);
        aWriter.Write(GetComponent<NetworkIdentity>().netId);
        // The enum is written as a plain 4-byte int, unlike the packed event index in the two
        // senders above.
        aWriter.Write((int)aPlayer);
        // The writer stores no field names, so a reader must take the color, player award, NPC and
        // NPC award in exactly this order.
        aWriter.Write(aPlayerAward);
        aWriter.Write(aNpc);
        aWriter.Write(aNpcAward);
        SendRPCInternal(aWriter, 0, "RpcChooseResultAwards");
    }

    public void CallRpcPropagateDebug_OnlyShop() {
        if (!NetworkServer.active) {
            Debug.LogError("RPC Function RpcPropagateDebug_OnlyShop called on client.");
            return;
        }
        NetworkWriter aWriter = new NetworkWriter();
        aWriter.Write((short)0);
        aWriter.Write((short)2);
        aWriter.WritePackedUInt32((uint)kRpcRpcPropagateDebug_OnlyShop);
        aWriter.Write(GetComponent<NetworkIdentity>().netId);
        // This message has no arguments, so the kRpc constant and netId alone identify the call.
        SendRPCInternal(aWriter, 0, "RpcPropagateDebug_OnlyShop");
    }
}
