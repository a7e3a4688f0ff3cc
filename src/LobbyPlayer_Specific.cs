/*
 * A player of the online lobby: one per process, spawned on the same networked object as that
 * process's OnlinePlayer (both on the lobby's playerPrefab). It carries the player's client id
 * and ready flag to every process, where LobbyManager_Specific shows it in its row
 * (OnlinePlayerReference). The row's buttons call TogglePlayerReady and OnRemovePlayerClick.
 * The Call/Invoke methods and message ids below are what the UNET weaver would have written
 * (ids: FNV-1a of "LobbyPlayer_Specific:Cmd:"/"LobbyPlayer_Specific:Rpc:" + method name).
 */
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// A lobby player registers itself with LobbyManager_Specific on Start and unregisters on destroy.
/// A ready toggle travels from the owning client to the server as a command. The server stores the
/// flag, sends the client id and flag to every process by RPC, and then checks whether the game can
/// start. Each RPC copies the values into the fields and redraws the rows. Commands and RPCs are
/// built by hand and keyed by the static ids, so each Call method must write its arguments in the
/// order its Invoke method reads them.
/// </summary>
public class LobbyPlayer_Specific : NetworkBehaviour
{
    /// <summary>
    /// Stays empty until the server's CmdJoinLobby sets it; RpcSetLobbyState then copies it to
    /// every process, where it fills the row's ClientLabel.
    /// </summary>
    private string mClientId = string.Empty;
    private bool mIsReady = false;

    #region Unity Functions

    void Start()
    {
        // LobbyManager_Specific.Instance must already exist here. The manager inserts this player
        // in net id order and, for our own player, sends CmdJoinLobby or leaves a full lobby.
        LobbyManager_Specific.Instance.AddLobbyPlayer(this);
    }

    void OnDestroy()
    {
        // The manager may already be gone, for example after DestroyAndEndOnlineMode destroyed it.
        if (LobbyManager_Specific.Instance != null)
        {
            LobbyManager_Specific.Instance.RemoveLobbyPlayer(this);
        }
    }

    #endregion

    #region Public

    public string GetClientId()
    {
        return mClientId;
    }

    public bool IsPlayerReady()
    {
        return mIsReady;
    }

    public void TogglePlayerReady()
    {
        // mIsReady is not changed locally; it flips only when the server's RpcSetLobbyState
        // arrives back.
        CallCmdSetReady(!mIsReady);
    }

    /// <summary>
    /// Our own row: leave the lobby. Another player's row, on the server: kick that player.
    /// </summary>
    public void OnRemovePlayerClick()
    {
        // Authority is tested first, so on the host a click on its own row stops hosting rather
        // than kicking.
        if (hasAuthority)
        {
            LobbyManager_Specific.Instance.NetworkManagerShutdown();
        }
        else if (isServer)
        {
            CallRpcKick();
        }
    }

    #endregion

    #region Commands and Rpcs

    /// <summary>
    /// The server keeps the player's client id and sends every player's state to all, so a
    /// newcomer also sees who is already ready.
    /// </summary>
    [Command]
    private void CmdJoinLobby(string aClientId)
    {
        mClientId = aClientId;
        // Sends the state of every lobby player, not only this one's.
        LobbyManager_Specific.Instance.SendLobbyState();
    }

    [Command]
    private void CmdSetReady(bool aIsReady)
    {
        mIsReady = aIsReady;
        // The field is set before the RPC goes out. On a host the RPC also runs in this process,
        // because it is a client too.
        CallRpcSetLobbyState(mClientId, mIsReady);
        // Runs after the new flag is stored, so this toggle counts toward all players being ready.
        LobbyManager_Specific.Instance.CheckAllPlayersReady();
    }

    [ClientRpc]
    private void RpcSetLobbyState(string aClientId, bool aIsReady)
    {
        mClientId = aClientId;
        mIsReady = aIsReady;
        // UpdateLobbyRows returns at once outside the OnlineLobby scene, so a late RPC changes
        // only the fields.
        LobbyManager_Specific.Instance.UpdateLobbyRows();
    }

    [ClientRpc]
    private void RpcKick()
    {
        // The RPC reaches every process, but only the process that owns the kicked player leaves,
        // with the kicked popup.
        if (hasAuthority)
        {
            LobbyManager_Specific.Instance.LeaveLobby(LobbyManager_Specific.POPUP_KICKED);
        }
    }

    #endregion

    #region Weaver output

    private static int kCmdCmdJoinLobby;
    private static int kCmdCmdSetReady;
    private static int kRpcRpcSetLobbyState;
    private static int kRpcRpcKick;

    /// <summary>
    /// Each handler is registered under its id. The sending and receiving processes must use the
    /// same id for a call to be dispatched.
    /// </summary>
    static LobbyPlayer_Specific()
    {
        kCmdCmdJoinLobby = -1153785579;
        NetworkBehaviour.RegisterCommandDelegate(typeof(LobbyPlayer_Specific), kCmdCmdJoinLobby, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdJoinLobby));
        kCmdCmdSetReady = -1355710852;
        NetworkBehaviour.RegisterCommandDelegate(typeof(LobbyPlayer_Specific), kCmdCmdSetReady, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSetReady));
        kRpcRpcSetLobbyState = -979425876;
        NetworkBehaviour.RegisterRpcDelegate(typeof(LobbyPlayer_Specific), kRpcRpcSetLobbyState, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSetLobbyState));
        kRpcRpcKick = 1192517301;
        NetworkBehaviour.RegisterRpcDelegate(typeof(LobbyPlayer_Specific), kRpcRpcKick, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcKick));
    }

    public void CallCmdJoinLobby(string aClientId)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdJoinLobby called on server.");
            return;
        }

        // On the host a command runs directly, with no message sent.
        if (base.isServer)
        {
            CmdJoinLobby(aClientId);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        // The message is a short 0, the type (5 is UNET's MsgType.Command), the packed id, the
        // object's net id and then the arguments.
        networkWriter.Write((short)0);
        networkWriter.Write((short)((ushort)5));
        networkWriter.WritePackedUInt32((uint)kCmdCmdJoinLobby);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        // Sent on channel 0; the string is the name of the command.
        SendCommandInternal(networkWriter, 0, "CmdJoinLobby");
    }

    public void CallCmdSetReady(bool aIsReady)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdSetReady called on server.");
            return;
        }

        if (base.isServer)
        {
            CmdSetReady(aIsReady);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)((ushort)5));
        networkWriter.WritePackedUInt32((uint)kCmdCmdSetReady);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aIsReady);
        SendCommandInternal(networkWriter, 0, "CmdSetReady");
    }

    public void CallRpcSetLobbyState(string aClientId, bool aIsReady)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcSetLobbyState called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        // The RPC message type is 2, UNET's MsgType.Rpc; the layout otherwise matches the
        // commands.
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcSetLobbyState);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(aClientId);
        networkWriter.Write(aIsReady);
        SendRPCInternal(networkWriter, 0, "RpcSetLobbyState");
    }

    public void CallRpcKick()
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcKick called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcKick);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        SendRPCInternal(networkWriter, 0, "RpcKick");
    }

    /// <summary>
    /// The reader is already past the header, so only the arguments are read, in the order
    /// CallCmdJoinLobby wrote them.
    /// </summary>
    protected static void InvokeCmdCmdJoinLobby(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdJoinLobby called on client.");
            return;
        }
        ((LobbyPlayer_Specific)obj).CmdJoinLobby(reader.ReadString());
    }

    protected static void InvokeCmdCmdSetReady(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSetReady called on client.");
            return;
        }
        ((LobbyPlayer_Specific)obj).CmdSetReady(reader.ReadBoolean());
    }

    protected static void InvokeRpcRpcSetLobbyState(NetworkBehaviour obj, NetworkReader reader)
    {
        // RPC handlers check for an active client, whereas command handlers check for an active
        // server.
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcSetLobbyState called on server.");
        }
        else
        {
            ((LobbyPlayer_Specific)obj).RpcSetLobbyState(reader.ReadString(), reader.ReadBoolean());
        }
    }

    protected static void InvokeRpcRpcKick(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcKick called on server.");
        }
        else
        {
            ((LobbyPlayer_Specific)obj).RpcKick();
        }
    }

    #endregion
}
