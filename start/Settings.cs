// The start's settings: command-line options handed to the stand-ins and the lobby before the first scene.
using UnityEngine;

namespace Start
{
    public static class Settings
    {
        public static int Port = 7777;
        public static bool Host;
        public static string SteamId;
        public static string NetId;

        public static void Apply()
        {
            LobbyManager_Specific.Port = Port;
            if (SteamId != null) SteamWrapper.UserId = SteamId;
            if (NetId != null) Network.playerGuid = NetId;
        }
    }
}
