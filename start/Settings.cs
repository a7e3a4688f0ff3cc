// The start's settings: command-line options handed to the stand-ins and the lobby before the first scene.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Start
{
    public static class Settings
    {
        public static int Port = 7777;
        public static bool Host;
        public static string SteamId;
        public static string NetId;
        public static int Controllers;

        public static void Apply()
        {
            LobbyManager_Specific.Port = Port;
            if (SteamId != null) SteamWrapper.UserId = SteamId;
            if (NetId != null) Network.playerGuid = NetId;
            EngineHost.ConnectJoysticks(Controllers);
            if (Host)
            {
                GameObject lHostStart = new GameObject("HostStart");
                Object.DontDestroyOnLoad(lHostStart);
                lHostStart.AddComponent<HostStart>();
            }
        }
    }

    /// <summary>"--host": once the menu (Logo) is up, opens the lobby there and hosts a match, as the lobby's host button does.</summary>
    public class HostStart : MonoBehaviour
    {
        bool mLobbyAsked;

        void Update()
        {
            string lScene = SceneManager.GetActiveScene().name;
            if (!mLobbyAsked && lScene == "Logo")
            {
                mLobbyAsked = true;
                GeneralManager.Instance.LoadSceneWithLoading("OnlineLobby");
            }
            else if (lScene == "OnlineLobby" && LobbyManager_Specific.Instance != null)
            {
                LobbyManager_Specific.Instance.CreateMatch();
                Destroy(gameObject);
            }
        }
    }
}
