// Stand-in for Unity's UNET (UnityEngine.Networking): NetworkManager, which hosts, joins, spawns players and changes scenes.
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Hosts (server + its own client, listening on networkAddress:port) or joins a host over TCP.
    /// Every process instantiates the player objects from the same playerPrefab. The virtual On* hooks
    /// are for a subclass (the game's lobby manager).
    /// </summary>
    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;

        /// <summary>The address the host listens on and clients join by default.</summary>
        public string networkAddress = "127.0.0.1";
        public int networkPort;
        /// <summary>Give each new connection (the host's own first) a player object as it connects.</summary>
        public bool autoCreatePlayer = true;
        /// <summary>The prefab of a player object (a NetworkIdentity is added if it has none); the same in every process.</summary>
        public GameObject playerPrefab;

        private void Awake()
        {
            singleton = this;
        }

        /// <summary>Starts the server on networkAddress:aPort plus this process's own client.</summary>
        public bool StartHost(int aPort)
        {
            singleton = this;
            networkPort = aPort;
            if (!NetworkServer.Listen(networkAddress, aPort))
            {
                return false;
            }
            NetworkConnection lLocal = NetworkServer.AddLocalClient();
            OnServerConnect(lLocal);
            if (autoCreatePlayer)
            {
                OnServerAddPlayer(lLocal);
            }
            return true;
        }

        /// <summary>Joins the host at aAddress:aPort; false if it cannot be reached.</summary>
        public bool StartClient(string aAddress, int aPort)
        {
            singleton = this;
            networkAddress = aAddress;
            networkPort = aPort;
            return NetworkClient.Connect(aAddress, aPort);
        }

        public void StopHost()
        {
            NetworkServer.Shutdown();
            StopClient();
        }

        public void StopClient()
        {
            NetworkClient.Shutdown();
            NetworkIdentity.UnspawnAll();
        }

        /// <summary>Server: every client loads aNewSceneName and reports Ready; the server loads it here.</summary>
        public virtual void ServerChangeScene(string aNewSceneName)
        {
            NetworkServer.SendSceneChange(aNewSceneName);
            SceneManager.LoadScene(aNewSceneName);
        }

        /// <summary>Server: a client (or the host's own) has connected.</summary>
        public virtual void OnServerConnect(NetworkConnection conn)
        {
        }

        public virtual void OnServerAddPlayer(NetworkConnection conn)
        {
            NetworkServer.AddPlayerForConnection(conn, Instantiate(playerPrefab));
        }

        /// <summary>Server: a client left; its slot in NetworkServer.connections is already null and its player destroyed.</summary>
        public virtual void OnServerDisconnect(NetworkConnection conn)
        {
        }

        /// <summary>Client: the link to the server is gone.</summary>
        public virtual void OnClientDisconnect(NetworkConnection conn)
        {
            StopClient();
        }
    }
}
