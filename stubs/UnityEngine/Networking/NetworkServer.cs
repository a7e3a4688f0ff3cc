// Stand-in for Unity's UNET (UnityEngine.Networking): NetworkServer, NetworkClient and the pump that dispatches their messages.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
    /// <summary>
    /// The server of the host process. connections[0] is the host's own (local) client, then one
    /// slot a remote client in the order they joined; a slot is set to null when its client leaves.
    /// </summary>
    public static class NetworkServer
    {
        public static bool active;
        public static List<NetworkConnection> connections = new List<NetworkConnection>();

        private static TcpListener sListener;
        private static readonly ConcurrentQueue<TcpClient> sAccepted = new ConcurrentQueue<TcpClient>();
        private static uint sNextNetId;

        /// <summary>Listens on aAddress:aPort and makes the host's local connection (slot 0).</summary>
        internal static bool Listen(string aAddress, int aPort)
        {
            try
            {
                // Listens over TCP, with each connection a TcpClient, while Unity's UNET runs over
                // its own UDP-based transport layer.
                sListener = new TcpListener(IPAddress.Parse(aAddress), aPort);
                sListener.Start();
            }
            catch (SocketException lException)
            {
                Debug.LogError("NetworkServer: cannot listen on " + aAddress + ":" + aPort + ": " + lException.Message);
                sListener = null;
                return false;
            }
            TcpListener lListener = sListener;
            Thread lAccept = new Thread(() => AcceptLoop(lListener));
            lAccept.IsBackground = true;
            lAccept.Start();
            active = true;
            connections = new List<NetworkConnection>();
            NetworkPump.Ensure();
            return true;
        }

        /// <summary>Slot 0: the host's own client, linked in-process.</summary>
        internal static NetworkConnection AddLocalClient()
        {
            NetworkConnection lServerSide = new NetworkConnection(connections.Count);
            NetworkConnection lClientSide = new NetworkConnection(0);
            lServerSide.mLocalPeer = lClientSide;
            lClientSide.mLocalPeer = lServerSide;
            lServerSide.isReady = true;
            connections.Add(lServerSide);
            NetworkClient.Start(lClientSide);
            return lServerSide;
        }

        /// <summary>Gives aPlayer a net id owned by aConnection and spawns it in every remote client.</summary>
        public static bool AddPlayerForConnection(NetworkConnection aConnection, GameObject aPlayer)
        {
            NetworkIdentity lIdentity = aPlayer.GetComponent<NetworkIdentity>();
            if (lIdentity == null)
            {
                lIdentity = aPlayer.AddComponent<NetworkIdentity>();
            }
            lIdentity.Register(++sNextNetId, aConnection, aConnection.IsLocal);
            foreach (NetworkConnection lConnection in connections)
            {
                if (lConnection != null && !lConnection.IsLocal)
                {
                    lConnection.Send(SpawnMessage(lIdentity, lConnection == aConnection));
                }
            }
            return true;
        }

        /// <summary>Sends a finished message to every ready connection (the host's own client included).</summary>
        internal static void SendToReady(byte[] aFrame)
        {
            foreach (NetworkConnection lConnection in connections)
            {
                if (lConnection != null && lConnection.isReady)
                {
                    lConnection.Send(aFrame);
                }
            }
        }

        /// <summary>Remote clients become not ready and load aSceneName; each reports Ready after its load.</summary>
        internal static void SendSceneChange(string aSceneName)
        {
            NetworkWriter lWriter = NetworkConnection.NewMessage(MsgType.Scene);
            lWriter.Write(aSceneName);
            byte[] lFrame = NetworkConnection.Finish(lWriter);
            foreach (NetworkConnection lConnection in connections)
            {
                if (lConnection != null && !lConnection.IsLocal)
                {
                    lConnection.isReady = false;
                    lConnection.Send(lFrame);
                }
            }
        }

        internal static void Shutdown()
        {
            if (sListener != null)
            {
                sListener.Stop();
                sListener = null;
            }
            foreach (NetworkConnection lConnection in connections)
            {
                if (lConnection != null)
                {
                    lConnection.Close();
                }
            }
            connections.Clear();
            active = false;
        }

        /// <summary>Main thread: takes new clients in, then dispatches what each connection received.</summary>
        internal static void Update()
        {
            TcpClient lTcp;
            while (active && sAccepted.TryDequeue(out lTcp))
            {
                AddConnection(new NetworkConnection(connections.Count, lTcp));
            }
            for (int i = 0; active && i < connections.Count; i++)
            {
                NetworkConnection lConnection = connections[i];
                int lCount = lConnection == null ? 0 : lConnection.mIncoming.Count;
                for (int j = 0; j < lCount && active && i < connections.Count && connections[i] == lConnection; j++)
                {
                    byte[] lFrame;
                    lConnection.mIncoming.TryDequeue(out lFrame);
                    if (lFrame == null)
                    {
                        RemoveConnection(lConnection);
                        break;
                    }
                    HandleMessage(lConnection, lFrame);
                }
            }
        }

        private static void AcceptLoop(TcpListener aListener)
        {
            try
            {
                while (true)
                {
                    sAccepted.Enqueue(aListener.AcceptTcpClient());
                }
            }
            catch (Exception)
            {
            }
        }

        private static void AddConnection(NetworkConnection aConnection)
        {
            connections.Add(aConnection);
            foreach (NetworkIdentity lIdentity in NetworkIdentity.sSpawned.Values)
            {
                aConnection.Send(SpawnMessage(lIdentity, false));
            }
            NetworkManager.singleton.OnServerConnect(aConnection);
            // The server makes the player as soon as a remote client connects; in Unity's UNET,
            // autoCreatePlayer makes the client ask for its player once connected, and the server
            // adds it when that request arrives.
            if (NetworkManager.singleton.autoCreatePlayer)
            {
                NetworkManager.singleton.OnServerAddPlayer(aConnection);
            }
        }

        private static void RemoveConnection(NetworkConnection aConnection)
        {
            connections[aConnection.connectionId] = null;
            aConnection.Close();
            // The leaver's objects are destroyed here before OnServerDisconnect runs, so an
            // override cannot keep them; in Unity's UNET it is the base OnServerDisconnect that
            // destroys a disconnected connection's players.
            foreach (NetworkIdentity lIdentity in new List<NetworkIdentity>(NetworkIdentity.sSpawned.Values))
            {
                if (lIdentity.connectionToClient == aConnection)
                {
                    NetworkWriter lWriter = NetworkConnection.NewMessage(MsgType.ObjectDestroy);
                    lWriter.Write(lIdentity.netId);
                    byte[] lFrame = NetworkConnection.Finish(lWriter);
                    foreach (NetworkConnection lOther in connections)
                    {
                        if (lOther != null && !lOther.IsLocal)
                        {
                            lOther.Send(lFrame);
                        }
                    }
                    NetworkIdentity.Unspawn(lIdentity.netId.Value);
                }
            }
            NetworkManager.singleton.OnServerDisconnect(aConnection);
        }

        private static void HandleMessage(NetworkConnection aConnection, byte[] aFrame)
        {
            NetworkReader lReader = new NetworkReader(aFrame);
            lReader.ReadInt16();
            short lMsgType = lReader.ReadInt16();
            if (lMsgType == MsgType.Ready)
            {
                aConnection.isReady = true;
            }
            else if (lMsgType == MsgType.Command)
            {
                int lHash = (int)lReader.ReadPackedUInt32();
                NetworkInstanceId lNetId = lReader.ReadNetworkId();
                NetworkIdentity lIdentity;
                if (!NetworkIdentity.sSpawned.TryGetValue(lNetId.Value, out lIdentity) || lIdentity == null)
                {
                    Debug.LogWarning("Command for unknown object " + lNetId);
                }
                else if (lIdentity.connectionToClient != aConnection)
                {
                    Debug.LogWarning("Command for object " + lNetId + " without authority, from connection " + aConnection.connectionId);
                }
                else
                {
                    NetworkBehaviour.InvokeCommand(lHash, lIdentity, lReader);
                }
            }
        }

        /// <summary>
        /// A spawn carries only the net id and an ownership flag, so each client instantiates
        /// playerPrefab for it; Unity's UNET spawn message names the prefab by asset id and also
        /// carries position and state.
        /// </summary>
        private static byte[] SpawnMessage(NetworkIdentity aIdentity, bool aIsYours)
        {
            NetworkWriter lWriter = NetworkConnection.NewMessage(MsgType.ObjectSpawn);
            lWriter.Write(aIdentity.netId);
            lWriter.Write(aIsYours);
            return NetworkConnection.Finish(lWriter);
        }
    }

    /// <summary>
    /// The client of this process: the host's own (local link) or a remote one (TCP). Remote
    /// clients instantiate NetworkManager.playerPrefab for the objects the server spawns.
    /// </summary>
    public static class NetworkClient
    {
        public static bool active;

        private static NetworkConnection sConnection;
        private static string sAwaitingScene;
        private static Scene sSceneBeforeLoad;
        private static bool sSceneHooked;

        /// <summary>Connects to a server over TCP; false (and logged) when nobody listens there.</summary>
        internal static bool Connect(string aAddress, int aPort)
        {
            TcpClient lTcp = new TcpClient();
            try
            {
                // Connecting blocks and fails at once here; in Unity's UNET, Connect returns
                // without waiting and the outcome comes later through the connect or disconnect
                // callbacks.
                lTcp.Connect(aAddress, aPort);
            }
            catch (SocketException lException)
            {
                Debug.LogError("NetworkClient: cannot connect to " + aAddress + ":" + aPort + ": " + lException.Message);
                lTcp.Close();
                return false;
            }
            Start(new NetworkConnection(0, lTcp));
            // Ready is sent by itself on connecting, and again after each scene the server asks
            // for, with no hook to change it; in Unity's UNET the NetworkManager's OnClientConnect
            // and OnClientSceneChanged send it.
            sConnection.Send(NetworkConnection.Finish(NetworkConnection.NewMessage(MsgType.Ready)));
            return true;
        }

        internal static void Start(NetworkConnection aConnection)
        {
            sConnection = aConnection;
            sAwaitingScene = null;
            active = true;
            if (!sSceneHooked)
            {
                sSceneHooked = true;
                SceneManager.activeSceneChanged += OnActiveSceneChanged;
            }
            NetworkPump.Ensure();
        }

        /// <summary>
        /// Sends a finished message to the server. A client that has loaded the scene the server
        /// asked for reports Ready first, so the server never drops the Rpcs that answer it.
        /// </summary>
        internal static void Send(byte[] aFrame)
        {
            Scene lActive = SceneManager.GetActiveScene();
            if (sAwaitingScene != null && lActive != sSceneBeforeLoad && lActive.name == sAwaitingScene)
            {
                SendReady();
            }
            sConnection.Send(aFrame);
        }

        internal static void Shutdown()
        {
            if (sConnection != null)
            {
                sConnection.Close();
                sConnection = null;
            }
            sAwaitingScene = null;
            active = false;
        }

        /// <summary>Main thread: dispatches what arrived before this frame's pump.</summary>
        internal static void Update()
        {
            NetworkConnection lConnection = sConnection;
            int lCount = lConnection == null ? 0 : lConnection.mIncoming.Count;
            for (int i = 0; i < lCount && active && sConnection == lConnection; i++)
            {
                byte[] lFrame;
                lConnection.mIncoming.TryDequeue(out lFrame);
                if (lFrame == null)
                {
                    Shutdown();
                    NetworkManager.singleton.OnClientDisconnect(lConnection);
                    return;
                }
                HandleMessage(lFrame);
            }
        }

        private static void SendReady()
        {
            sAwaitingScene = null;
            sConnection.Send(NetworkConnection.Finish(NetworkConnection.NewMessage(MsgType.Ready)));
        }

        private static void OnActiveSceneChanged(Scene aOldScene, Scene aNewScene)
        {
            if (active && sAwaitingScene != null && aNewScene.name == sAwaitingScene)
            {
                SendReady();
            }
        }

        private static void HandleMessage(byte[] aFrame)
        {
            NetworkReader lReader = new NetworkReader(aFrame);
            lReader.ReadInt16();
            short lMsgType = lReader.ReadInt16();
            if (lMsgType == MsgType.Rpc)
            {
                int lHash = (int)lReader.ReadPackedUInt32();
                NetworkInstanceId lNetId = lReader.ReadNetworkId();
                NetworkIdentity lIdentity;
                if (NetworkIdentity.sSpawned.TryGetValue(lNetId.Value, out lIdentity) && lIdentity != null)
                {
                    NetworkBehaviour.InvokeRpc(lHash, lIdentity, lReader);
                }
                else
                {
                    Debug.LogWarning("ClientRpc for unknown object " + lNetId);
                }
            }
            else if (lMsgType == MsgType.ObjectSpawn)
            {
                uint lNetId = lReader.ReadNetworkId().Value;
                bool lIsYours = lReader.ReadBoolean();
                GameObject lObject = Object.Instantiate(NetworkManager.singleton.playerPrefab);
                NetworkIdentity lIdentity = lObject.GetComponent<NetworkIdentity>();
                if (lIdentity == null)
                {
                    lIdentity = lObject.AddComponent<NetworkIdentity>();
                }
                lIdentity.Register(lNetId, null, lIsYours);
            }
            else if (lMsgType == MsgType.ObjectDestroy)
            {
                NetworkIdentity.Unspawn(lReader.ReadNetworkId().Value);
            }
            else if (lMsgType == MsgType.Scene)
            {
                sAwaitingScene = lReader.ReadString();
                sSceneBeforeLoad = SceneManager.GetActiveScene();
                SceneManager.LoadScene(sAwaitingScene);
            }
        }
    }

    /// <summary>
    /// Runs the server's and the client's dispatch once a frame, on the main thread, across scene loads.
    /// The host's own client first takes what its server sent it since the last frame (a local link has no
    /// delay, so that comes before any remote answer to it), then the server takes the remote messages, then
    /// the client what they produced.
    /// </summary>
    internal class NetworkPump : MonoBehaviour
    {
        private static NetworkPump sInstance;

        internal static void Ensure()
        {
            if (sInstance == null)
            {
                GameObject lObject = new GameObject("NetworkPump");
                DontDestroyOnLoad(lObject);
                sInstance = lObject.AddComponent<NetworkPump>();
            }
        }

        private void Update()
        {
            NetworkClient.Update();
            NetworkServer.Update();
            NetworkClient.Update();
        }
    }
}
