// Stand-in for Unity's UNET (UnityEngine.Networking): NetworkIdentity and NetworkBehaviour.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Gives a GameObject its network id. Spawned objects are kept in one registry a process
    /// (the host's server and its own client share the same objects).
    /// </summary>
    public class NetworkIdentity : MonoBehaviour
    {
        internal static readonly Dictionary<uint, NetworkIdentity> sSpawned = new Dictionary<uint, NetworkIdentity>();

        private NetworkInstanceId mNetId;
        private bool mIsLocalPlayer;
        private NetworkConnection mOwner;

        public NetworkInstanceId netId
        {
            get { return mNetId; }
        }

        public bool isLocalPlayer
        {
            get { return mIsLocalPlayer; }
        }

        /// <summary>On the server: the connection of the client that owns this player object.</summary>
        public NetworkConnection connectionToClient
        {
            get { return mOwner; }
        }

        internal void Register(uint aNetId, NetworkConnection aOwner, bool aIsLocalPlayer)
        {
            mNetId = new NetworkInstanceId(aNetId);
            mOwner = aOwner;
            mIsLocalPlayer = aIsLocalPlayer;
            sSpawned[aNetId] = this;
            // The weaver's static constructors register the Invoke handlers; make sure they ran.
            foreach (NetworkBehaviour lBehaviour in GetComponents<NetworkBehaviour>())
            {
                RuntimeHelpers.RunClassConstructor(lBehaviour.GetType().TypeHandle);
            }
        }

        internal static void Unspawn(uint aNetId)
        {
            NetworkIdentity lIdentity;
            if (sSpawned.TryGetValue(aNetId, out lIdentity))
            {
                sSpawned.Remove(aNetId);
                if (lIdentity != null)
                {
                    Destroy(lIdentity.gameObject);
                }
            }
        }

        internal static void UnspawnAll()
        {
            foreach (uint lId in new List<uint>(sSpawned.Keys))
            {
                Unspawn(lId);
            }
        }
    }

    /// <summary>
    /// Base of the game's networked components. Commands and ClientRpcs travel as messages whose
    /// id is registered with its Invoke handler by the weaver's static constructor.
    /// </summary>
    public class NetworkBehaviour : MonoBehaviour
    {
        public delegate void CmdDelegate(NetworkBehaviour obj, NetworkReader reader);

        private class Invoker
        {
            public Type mClass;
            public CmdDelegate mFunction;
        }

        private static readonly Dictionary<int, Invoker> sCommands = new Dictionary<int, Invoker>();
        private static readonly Dictionary<int, Invoker> sRpcs = new Dictionary<int, Invoker>();

        /// <summary>True in the process that runs the server (the host); scene objects included.</summary>
        public bool isServer
        {
            // This reads only NetworkServer.active, so it is true even on an object that was never
            // spawned, unlike Unity's UNET, where isServer stays false until the object is spawned
            // on the server.
            get { return NetworkServer.active; }
        }

        public bool isClient
        {
            get { return NetworkClient.active; }
        }

        public bool isLocalPlayer
        {
            get
            {
                NetworkIdentity lIdentity = GetComponent<NetworkIdentity>();
                return lIdentity != null && lIdentity.isLocalPlayer;
            }
        }

        public bool hasAuthority
        {
            // In this stub only the local player has authority, whereas in Unity's UNET the server
            // also has authority over objects that no client owns.
            get { return isLocalPlayer; }
        }

        public NetworkInstanceId netId
        {
            get { return GetComponent<NetworkIdentity>().netId; }
        }

        public virtual bool OnSerialize(NetworkWriter writer, bool initialState)
        {
            return false;
        }

        public virtual void OnDeserialize(NetworkReader reader, bool initialState)
        {
        }

        protected static void RegisterCommandDelegate(Type invokeClass, int cmdHash, CmdDelegate func)
        {
            sCommands[cmdHash] = new Invoker { mClass = invokeClass, mFunction = func };
        }

        protected static void RegisterRpcDelegate(Type invokeClass, int cmdHash, CmdDelegate func)
        {
            sRpcs[cmdHash] = new Invoker { mClass = invokeClass, mFunction = func };
        }

        /// <summary>
        /// This stub ignores channelId and cmdName and sends every command the same way, whereas
        /// Unity sends it on the given channel.
        /// </summary>
        protected void SendCommandInternal(NetworkWriter writer, int channelId, string cmdName)
        {
            writer.FinishMessage();
            NetworkClient.Send(writer.ToArray());
        }

        protected void SendRPCInternal(NetworkWriter writer, int channelId, string rpcName)
        {
            writer.FinishMessage();
            NetworkServer.SendToReady(writer.ToArray());
        }

        internal static void InvokeCommand(int aHash, NetworkIdentity aIdentity, NetworkReader aReader)
        {
            Invoke(sCommands, "command", aHash, aIdentity, aReader);
        }

        internal static void InvokeRpc(int aHash, NetworkIdentity aIdentity, NetworkReader aReader)
        {
            Invoke(sRpcs, "ClientRpc", aHash, aIdentity, aReader);
        }

        private static void Invoke(Dictionary<int, Invoker> aTable, string aKind, int aHash, NetworkIdentity aIdentity, NetworkReader aReader)
        {
            Invoker lInvoker;
            if (!aTable.TryGetValue(aHash, out lInvoker))
            {
                Debug.LogError("Found no receiver for incoming " + aKind + " [" + aHash + "] on " + aIdentity.name);
                return;
            }
            foreach (NetworkBehaviour lBehaviour in aIdentity.GetComponents<NetworkBehaviour>())
            {
                if (lInvoker.mClass.IsInstanceOfType(lBehaviour))
                {
                    lInvoker.mFunction(lBehaviour, aReader);
                    return;
                }
            }
            Debug.LogError("Found no behaviour of type " + lInvoker.mClass + " for " + aKind + " [" + aHash + "] on " + aIdentity.name);
        }
    }
}
