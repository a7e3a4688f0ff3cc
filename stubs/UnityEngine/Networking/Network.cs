// Stand-in for Unity's legacy networking API (UnityEngine.Network, NetworkPlayer): the id of this process's player.
using System;

namespace UnityEngine
{
    public struct NetworkPlayer
    {
        private readonly string mGuid;

        internal NetworkPlayer(string aGuid)
        {
            mGuid = aGuid;
        }

        public string guid
        {
            get { return mGuid; }
        }
    }

    public class Network
    {
        private static string sPlayerGuid;

        /// <summary>This process's id: a new Guid unless the start sets one (e.g. from -netid).</summary>
        public static string playerGuid
        {
            get { return sPlayerGuid ?? (sPlayerGuid = Guid.NewGuid().ToString("N")); }
            set { sPlayerGuid = value; }
        }

        public static NetworkPlayer player
        {
            get { return new NetworkPlayer(playerGuid); }
        }
    }
}
