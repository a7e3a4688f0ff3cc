// The scene setup of online play: the lobby (OnlineLobby), the online loading scene, the ready-state panel
// (emojis and the communication error sprite) that each scene played online holds and GeneralManager finds
// after each online scene load, and the overlay kept across scenes with an error popup for lost links outside the lobby.
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Start
{
    /// <summary>
    /// What a player sees of online play beside the screen: prints a line when the online scene, the shared
    /// random seed or this process's input lock changes (checked at the end of each frame).
    /// </summary>
    public class OnlineStatus : MonoBehaviour
    {
        string mShown;

        void LateUpdate()
        {
            if (!GeneralManager.Instance.IsInOnlineMode)
            {
                return;
            }
            string lStatus = "online: scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name
                + ", seed " + GeneralManager.Instance.OnlineRandomSeedSynced
                + (InputManager.Instance.IsFullyDisabled ? ", input locked" : ", input free");
            if (lStatus != mShown)
            {
                mShown = lStatus;
                System.Console.WriteLine(lStatus);
            }
        }
    }

    /// <summary>
    /// Unity runs its frames on the wall clock; the start runs them as fast as it can. While the lobby's
    /// network manager lives (from the lobby to the end of online play) frames keep to the wall clock, so that
    /// two processes' scripts meet. A process that falls behind (e.g. waiting for its script) starts afresh.
    /// </summary>
    public class OnlineRealTimePacing : MonoBehaviour
    {
        Stopwatch mClock;
        int mFrames;

        void Update()
        {
            if (mClock == null)
            {
                mClock = Stopwatch.StartNew();
                mFrames = 0;
            }
            mFrames++;
            double lAhead = mFrames * EngineHost.FrameStep - mClock.Elapsed.TotalSeconds;
            if (lAhead > 0)
            {
                Thread.Sleep((int)(lAhead * 1000));
            }
            else if (lAhead < -0.25)
            {
                mClock = null;
            }
        }
    }

    public static partial class Scenes
    {
        // PopupOnlineHelper.PopupReferenceMessages, 1-based as ShowPopup(index) reads them.
        static readonly string[] sOnlinePopupMessages =
        {
            "Could not connect to the lobby.",
            "The connection was lost.",
            "You were kicked from the lobby.",
            "The lobby is full.",
            "Could not host a lobby.",
            "Online error.", "Online error.", "Online error.", "Online error.", "Online error.",
            "Online error.", "Online error.", "Online error.", "Online error.",
            "Error accessing player.",
            "Online error.",
        };

        const int OnlineEmojiSlots = 4;

        static partial void RegisterOnline()
        {
            EngineHost.RegisterScene("OnlineLobby", BuildOnlineLobby);
            EngineHost.RegisterScene("LoadingScene_Online", BuildLoadingSceneOnline);
            EngineHost.RegisterPrefab("Prefabs/OnlinePlayer", BuildOnlinePlayerPrefab);
        }

        // The lobby manager's player prefab: the networked object each process gets, with its lobby player and its
        // online player.
        static GameObject BuildOnlinePlayerPrefab()
        {
            GameObject lPlayer = new GameObject("OnlinePlayer");
            Add<UnityEngine.Networking.NetworkIdentity>(lPlayer);
            Add<LobbyPlayer_Specific>(lPlayer);
            Add<OnlinePlayer>(lPlayer);
            return lPlayer;
        }

        static void BuildOnlineLobby()
        {
            GameObject lUi = UiRoot();

            // The network manager lives on (DontDestroyOnLoad) and so is a root of its own.
            GameObject lManagerObject = Root("LobbyManager");
            LobbyManager_Specific lManager = Add<LobbyManager_Specific>(lManagerObject);
            lManager.playerPrefab = Resources.Load<GameObject>("Prefabs/OnlinePlayer");
            Add<OnlineRealTimePacing>(lManagerObject);
            Add<OnlineStatus>(lManagerObject);

            Label(lUi, "LobbyTitle", "Online lobby");
            Label(lUi, "RemoveLabelReference", "Remove");
            Label(lUi, "KickLabelReference", "Kick");

            // The four rows are siblings: each row finds the ReadyButton of every sibling by index.
            GameObject lRowsObject = Child(lUi, "PlayerRows");
            lManager.PlayerRows = new OnlinePlayerReference[LobbyManager_Specific.MaxLobbyPlayers];
            for (int i = 0; i < lManager.PlayerRows.Length; i++)
            {
                GameObject lRow = Child(lRowsObject, "PlayerRow" + (i + 1));
                Add<UILabel>(lRow).text = "Player " + (i + 1);
                Label(lRow, "ClientLabel");
                GameObject lKick = Child(lRow, "KickButton");
                Add<BoxCollider>(lKick);
                UIButton lKickButton = Add<UIButton>(lKick);
                Label(lKick, "KickLabel1");
                GameObject lReady = Child(lRow, "ReadyButton");
                Add<BoxCollider>(lReady);
                UIButton lReadyButton = Add<UIButton>(lReady);
                Label(lReady, "ReadyLabel", "Ready");
                Add<UI2DSprite>(Child(lRow, "ReadySprite"));

                OnlinePlayerReference lReference = Add<OnlinePlayerReference>(lRow);
                lReference.ReadyOkSprite = NamedSprite("lobby_ready_ok");
                lReference.ReadyNoSprite = NamedSprite("lobby_ready_no");
                lKickButton.onClick.Add(new EventDelegate(lReference, "KickPlayer"));
                lReadyButton.onClick.Add(new EventDelegate(lReference, "OnClickReady"));
                lManager.PlayerRows[i] = lReference;
            }

            Button(lUi, "HostButton", lManager, "CreateMatch");
            Button(lUi, "BackButton", lManager, "BackToMainMenu");
            OnlinePopup(lUi);

            Activate(lManagerObject);
            Activate(lUi);
        }

        static void BuildLoadingSceneOnline()
        {
            GameObject lUi = UiRoot();
            Add<LoadingSceneManager_Online>(Child(lUi, "LoadingSceneManager_Online"));
            // Online play starts in this scene (the later ones get their panel from UiRoot while online).
            OnlineReadyStatePanel(lUi);
            Activate(lUi);

            if (GameObject.Find("OnlineOverlay") == null)
            {
                BuildOnlineOverlay();
            }
        }

        /// <summary>
        /// The overlay of online play, built once with the first online session and kept across scenes: the
        /// popup that tells of a lost link after the game returns to Logo. The emoji art goes to GeneralManager's
        /// inspector arrays, four sprites a category.
        /// </summary>
        static void BuildOnlineOverlay()
        {
            GeneralManager lGeneral = GeneralManager.Instance;
            lGeneral.Online_Emojis_Rad = Sprites("emoji_rad", 4);
            lGeneral.Online_Emojis_Sexy = Sprites("emoji_sexy", 4);
            lGeneral.Online_Emojis_Lame = Sprites("emoji_lame", 4);
            lGeneral.Online_Emojis_Insult = Sprites("emoji_insult", 4);

            GameObject lOverlay = Root("OnlineOverlay");
            Object.DontDestroyOnLoad(lOverlay);
            // No UIRoot of its own: the menu parents its mosaic to the first UIRoot (UIRoot.list[0]).
            Add<UIPanel>(lOverlay);
            OnlinePopup(lOverlay);
            Activate(lOverlay);
        }

        /// <summary>The ready-state panel of a scene played online: emoji reference, emoji slots, communication error sprite.</summary>
        static void OnlineReadyStatePanel(GameObject aUi)
        {
            GameObject lPanel = Child(aUi, "Online_ReadyState_Panel");
            Add<UIPanel>(lPanel);
            Add<UIWidget>(Child(lPanel, "OnlineEmojiReference"));
            GameObject lSlots = Child(lPanel, "OnlineEmojisSprites");
            for (int i = 0; i < OnlineEmojiSlots; i++)
            {
                // A free slot is an inactive one; the tweens pop and fade it when an emoji comes.
                GameObject lSlot = Child(lSlots, "OnlineEmoji" + (i + 1));
                lSlot.SetActive(false);
                Add<UI2DSprite>(lSlot);
                TweenScale lScale = Add<TweenScale>(lSlot);
                lScale.from = Vector3.zero;
                lScale.to = Vector3.one;
                lScale.duration = 0.3f;
                lScale.enabled = false;
                TweenAlpha lAlpha = Add<TweenAlpha>(lSlot);
                lAlpha.from = 1f;
                lAlpha.to = 0f;
                lAlpha.duration = 2f;
                lAlpha.enabled = false;
            }
            UI2DSprite lCommError = Add<UI2DSprite>(Child(lPanel, "Online_CommErrorSprite"));
            lCommError.sprite2D = NamedSprite("online_comm_error");
            lCommError.enabled = false;
        }

        /// <summary>The online message popup: a panel that hides itself at Start, its OK button and messages.</summary>
        static PopupOnlineHelper OnlinePopup(GameObject aParent)
        {
            GameObject lPopupObject = Child(aParent, "OnlinePopup");
            Add<UIPanel>(lPopupObject);
            GameObject lMessages = Child(lPopupObject, "PopupReferenceMessages");
            lMessages.SetActive(false);
            UILabel[] lLabels = new UILabel[sOnlinePopupMessages.Length];
            for (int i = 0; i < lLabels.Length; i++)
            {
                lLabels[i] = Label(lMessages, "PopupMessage" + (i + 1), sOnlinePopupMessages[i]);
            }
            PopupOnlineHelper lPopup = Add<PopupOnlineHelper>(lPopupObject);
            lPopup.PopupReferenceMessages = lLabels;
            lPopup.PopupTween.enabled = false;
            UIButton lOk = Button(lPopupObject, "PopupOkButton", lPopup, "ConfirmOk");
            lPopup.PopupButtons = new UIButton[] { lOk };
            lPopup.PopupDefaultButton = lOk.gameObject;
            return lPopup;
        }

        static Sprite NamedSprite(string aName)
        {
            Sprite lSprite = Sprite.Create(null, new Rect(0f, 0f, 1f, 1f), Vector2.zero);
            lSprite.name = aName;
            return lSprite;
        }
    }
}
