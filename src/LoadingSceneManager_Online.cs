using UnityEngine;
using System.Collections;

using UnityEngine.Networking;

public class LoadingSceneManager_Online : NetworkBehaviour
{
    void Start()
    {
        StartCoroutine(CoInitOnlinePlayers());
    }

    private IEnumerator CoInitOnlinePlayers()
    {
        // wait for a very short while for server to receive data and send to clients
        yield return new WaitForSeconds(0.5f);

		OnlinePlayer[] lPlayers = FindObjectsOfType<OnlinePlayer>();
		for (int i = 0; i < lPlayers.Length; i++)
		{
			lPlayers[i].StartOnlineMode(Network.player.guid, (lPlayers[i].isLocalPlayer && isServer));
		}
    }
}
