/*
 * The online lobby's network manager (scene OnlineLobby; it lives on until online play ends).
 * CreateMatch hosts on Port (a setting the start gives, 7777 by default) and JoinMatchByNameId joins
 * a host; matchmaking is not rebuilt, so a match id is the host's port on this machine. Every
 * process gets one networked player object holding its LobbyPlayer_Specific and its OnlinePlayer.
 * The lobby holds up to MaxLobbyPlayers players, shown in PlayerRows; when at least two are there
 * and all are ready, the server tells GeneralManager how many play and moves everyone to
 * LoadingScene_Online, where OnlinePlayer takes over. A lost link in the lobby shows a popup; a
 * lost link during the game shows the popup too, ends online mode with the fatal error and goes
 * back to Logo.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class LobbyManager_Specific : NetworkManager
{
    public static LobbyManager_Specific Instance = null;

    /// <summary>The port this process hosts on; the start sets it from "--port N".</summary>
    public static int Port { get; set; } = 7777;

    public const int MaxLobbyPlayers = 4;
    private const int MinLobbyPlayers = 2;

    // Messages of PopupOnlineHelper.PopupReferenceMessages (1-based) shown by the lobby.
    public const int POPUP_CONNECTION_FAILED = 1;
    public const int POPUP_CONNECTION_LOST = 2;
    public const int POPUP_KICKED = 3;
    public const int POPUP_LOBBY_FULL = 4;
    public const int POPUP_HOST_FAILED = 5;

    /// <summary>The four player rows of the lobby screen, top to bottom.</summary>
    public OnlinePlayerReference[] PlayerRows;

    // Every process's lobby player, in spawn order (net id), the same order in every process.
    private List<LobbyPlayer_Specific> mLobbyPlayers = new List<LobbyPlayer_Specific>();

    #region Unity Functions

    void Awake()
    {
        Instance = this;
        singleton = this;
        DontDestroyOnLoad(gameObject);
    }

    #endregion

    #region Match

    /// <summary>
    /// The host button: hosts a match on Port, with this process as its first player.
    /// </summary>
    public void CreateMatch()
    {
        if (NetworkServer.active || NetworkClient.active)
        {
            return;
        }
        if (!StartHost(Port))
        {
            ShowPopup(POPUP_HOST_FAILED);
        }
    }

    /// <summary>
    /// Joins the match named aNameId: the port of a host on this machine.
    /// </summary>
    public void JoinMatchByNameId(string aNameId)
    {
        int lPort;
        if (!int.TryParse(aNameId, out lPort) || !StartClient(networkAddress, lPort))
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Could not join lobby: " + aNameId, true, false);
            ShowPopup(POPUP_CONNECTION_FAILED);
        }
    }

    /// <summary>
    /// Stops hosting or leaves the host; every networked player object of this process goes.
    /// </summary>
    public void NetworkManagerShutdown()
    {
        if (NetworkServer.active)
        {
            StopHost();
        }
        else
        {
            StopClient();
        }
    }

    /// <summary>
    /// The normal end of an online game: the network goes down and the lobby manager with it.
    /// </summary>
    public void DestroyAndEndOnlineMode()
    {
        NetworkManagerShutdown();
        Destroy(gameObject);
    }

    /// <summary>
    /// The back button of the lobby screen.
    /// </summary>
    public void BackToMainMenu()
    {
        NetworkManagerShutdown();
        Destroy(gameObject);
        GeneralManager.Instance.LoadSceneWithLoading("Logo");
    }

    public void LeaveLobby(int aPopupIndex)
    {
        NetworkManagerShutdown();
        ShowPopup(aPopupIndex);
    }

    #endregion

    #region Lobby players

    /// <summary>
    /// A lobby player has spawned in this process. Our own joins the lobby, unless the lobby was
    /// already full when we came.
    /// </summary>
    public void AddLobbyPlayer(LobbyPlayer_Specific aPlayer)
    {
        int lIndex = 0;
        while (lIndex < mLobbyPlayers.Count && mLobbyPlayers[lIndex].netId.Value < aPlayer.netId.Value)
        {
            lIndex++;
        }
        mLobbyPlayers.Insert(lIndex, aPlayer);

        if (aPlayer.hasAuthority)
        {
            if (lIndex >= MaxLobbyPlayers)
            {
                LeaveLobby(POPUP_LOBBY_FULL);
                return;
            }
            aPlayer.CallCmdJoinLobby(Network.player.guid);
        }
        UpdateLobbyRows();
    }

    public void RemoveLobbyPlayer(LobbyPlayer_Specific aPlayer)
    {
        mLobbyPlayers.Remove(aPlayer);
        UpdateLobbyRows();
    }

    /// <summary>
    /// Server: sends every lobby player's client id and ready flag to all processes.
    /// </summary>
    public void SendLobbyState()
    {
        for (int i = 0; i < mLobbyPlayers.Count; i++)
        {
            mLobbyPlayers[i].CallRpcSetLobbyState(mLobbyPlayers[i].GetClientId(), mLobbyPlayers[i].IsPlayerReady());
        }
    }

    /// <summary>
    /// Server: with two to four players, all ready, the game starts for everyone.
    /// </summary>
    public void CheckAllPlayersReady()
    {
        if (mLobbyPlayers.Count < MinLobbyPlayers || mLobbyPlayers.Count > MaxLobbyPlayers)
        {
            return;
        }
        for (int i = 0; i < mLobbyPlayers.Count; i++)
        {
            if (!mLobbyPlayers[i].IsPlayerReady())
            {
                return;
            }
        }

        GeneralManager.Instance.SetNumberOfLobbyPlayers(mLobbyPlayers.Count);
        ServerChangeScene("LoadingScene_Online");
    }

    /// <summary>
    /// Shows each lobby player in its row (in net id order) and hides the free rows; only while
    /// the lobby screen is loaded.
    /// </summary>
    public void UpdateLobbyRows()
    {
        if (SceneManager.GetActiveScene().name != "OnlineLobby")
        {
            return;
        }

        for (int i = 0; i < PlayerRows.Length; i++)
        {
            if (i < mLobbyPlayers.Count)
            {
                LobbyPlayer_Specific lPlayer = mLobbyPlayers[i];
                if (PlayerRows[i].GetLobbyPlayer() != lPlayer)
                {
                    // Disabling the row clears the player it showed before.
                    PlayerRows[i].gameObject.SetActive(false);
                    PlayerRows[i].gameObject.SetActive(true);
                    PlayerRows[i].SetLobbyPlayer(lPlayer);
                }
                PlayerRows[i].transform.Find("ClientLabel").GetComponent<UILabel>().text = lPlayer.GetClientId();
                PlayerRows[i].ShowReadyState(lPlayer.IsPlayerReady());
                if (lPlayer.IsPlayerReady())
                {
                    PlayerRows[i].CheckDisableRemoveButton_Solo();
                }
                else
                {
                    PlayerRows[i].CheckEnableRemoveButton_Solo();
                }
            }
            else
            {
                PlayerRows[i].gameObject.SetActive(false);
            }
        }

        if (mLobbyPlayers.Count > 0)
        {
            PlayerRows[0].EnableReadyButtons();
        }
    }

    #endregion

    #region Disconnects

    /// <summary>
    /// Server: a player left. In the lobby its row goes with its player object; later in the game
    /// online mode ends for everyone.
    /// </summary>
    public override void OnServerDisconnect(NetworkConnection aConnection)
    {
        if (SceneManager.GetActiveScene().name == "OnlineLobby")
        {
            return;
        }

        ShowPopup(POPUP_CONNECTION_LOST);
        if (GeneralManager.Instance.IsInOnlineMode && GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.OnlineError_EndOnlineMode();
        }
        else
        {
            EndOnlineModeWithError();
        }
    }

    /// <summary>
    /// Client: the host is gone. In the lobby a popup tells it; later in the game online mode ends.
    /// </summary>
    public override void OnClientDisconnect(NetworkConnection aConnection)
    {
        base.OnClientDisconnect(aConnection);

        if (SceneManager.GetActiveScene().name == "OnlineLobby")
        {
            ShowPopup(POPUP_CONNECTION_LOST);
        }
        else
        {
            ShowPopup(POPUP_CONNECTION_LOST);
            EndOnlineModeWithError();
        }
    }

    /// <summary>
    /// What RpcOnlineError_EndOnlineMode does: the network goes down and Logo loads with the fatal
    /// error flag, which destroys the online objects there.
    /// </summary>
    private void EndOnlineModeWithError()
    {
        NetworkManagerShutdown();
        GeneralManager.Instance.IsInOnlineMode = false;
        GeneralManager.Instance.SetOnlineFatalError();
        GeneralManager.Instance.LoadSceneWithLoading("Logo");
    }

    #endregion

    private void ShowPopup(int aMessageIndex)
    {
        if (PopupOnlineHelper.Instance != null)
        {
            PopupOnlineHelper.Instance.ShowPopup(aMessageIndex);
        }
    }
}
