// The scene setup: the plainest stand-in for Unity's scene and prefab files. For each scene, the objects that
// the game's code finds by name or by type, with their components and the inspector values a job needs.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>Registers every scene and prefab with the engine stand-in.</summary>
        public static void RegisterAll()
        {
            EngineHost.RegisterScene(Launcher.FirstScene, BuildBoot);
            EngineHost.RegisterScene("LoadingScene", BuildLoadingScene);
            EngineHost.RegisterPrefab("Prefabs/GeneralManager", BuildGeneralManagerPrefab);
            RegisterMainMenu();
            RegisterPrologue();
            RegisterInGame();
            RegisterEnding();
            RegisterOnline();
        }

        // Scenes and prefabs that the other parts of the setup add, one partial file each.
        static partial void RegisterMainMenu();
        static partial void RegisterPrologue();
        static partial void RegisterInGame();
        static partial void RegisterEnding();
        static partial void RegisterOnline();

        /// <summary>InGame_School's parts for the weekend, the prom, the endings and the results page, added by the
        /// ending part of the setup to the scene that the in-game part builds (called before the roots activate).</summary>
        static partial void BuildInGameEndParts(GameObject aSceneRoot);

        // Build index 0: the manager instancer and the loader that boots into Logo.
        static void BuildBoot()
        {
            GameObject lRoot = Root("Boot");
            Add<GeneralManager_Instancer>(lRoot);
            Add<LoadingSceneManager_Logo>(lRoot);
            Activate(lRoot);
        }

        static void BuildLoadingScene()
        {
            GameObject lUi = UiRoot();
            Add<LoadingSceneManager>(Child(lUi, "LoadingSceneManager"));
            Label(lUi, "LoadingLabel", "Loading...");
            Activate(lUi);
        }

        // The persistent manager with the singletons that GeneralManager.Start reaches at once.
        static GameObject BuildGeneralManagerPrefab()
        {
            GameObject lRoot = Root("GeneralManager");
            GeneralManager lManager = Add<GeneralManager>(lRoot);
            lManager.Online_Emojis_Rad = Sprites("emoji_rad", 4);
            lManager.Online_Emojis_Sexy = Sprites("emoji_sexy", 4);
            lManager.Online_Emojis_Lame = Sprites("emoji_lame", 4);
            lManager.Online_Emojis_Insult = Sprites("emoji_insult", 4);
            // The unlockables as the editor's import wrote them into the prefab, and the events that the game measures
            // the seen list against (MapNavigation's count: those after the standard events, not Special).
            EventManager.CEventFlow[] lEvents = ImportUnlockables(lManager);
            lManager.EventsTotalCountForUnlockables = Array.FindAll(lEvents, e => e.EventType != NGameConstants.EEventType.None
                && e.EventType != NGameConstants.EEventType.Standard && e.EventType != NGameConstants.EEventType.Special).Length;
            Add<FaderManager>(lRoot);
            Add<InputManager>(lRoot);
            Add<SteamWrapper>(lRoot);
            Add<AudioController>(lRoot);
            Add<AudioSource>(lRoot);
            Activate(lRoot);
            return lRoot;
        }

        #region Building blocks
        /// <summary>A root object, inactive until Activate, so its components wake together with their fields set.</summary>
        public static GameObject Root(string aName)
        {
            GameObject lObject = new GameObject(aName);
            lObject.SetActive(false);
            return lObject;
        }

        public static GameObject Child(GameObject aParent, string aName)
        {
            GameObject lObject = new GameObject(aName);
            lObject.transform.SetParent(aParent.transform, false);
            return lObject;
        }

        public static T Add<T>(GameObject aObject) where T : Component
        {
            return aObject.AddComponent<T>();
        }

        public static void Activate(GameObject aRoot)
        {
            aRoot.SetActive(true);
        }

        /// <summary>
        /// An NGUI root with its panel, its UICamera and the full-screen "Fader" sprite that FaderManager looks for; in a
        /// scene loaded in online play, also the ready-state panel that GeneralManager looks up on each online scene load.
        /// </summary>
        public static GameObject UiRoot()
        {
            GameObject lRoot = Root("UI Root");
            Add<UIRoot>(lRoot);
            Add<UIPanel>(lRoot);
            Add<UICamera>(lRoot);
            GameObject lFaderPanel = Child(lRoot, "FaderPanel");
            Add<UIPanel>(lFaderPanel);
            Add<UI2DSprite>(Child(lFaderPanel, "Fader")).alpha = 0f;
            if (GeneralManager.Instance != null && GeneralManager.Instance.IsInOnlineMode) OnlineReadyStatePanel(lRoot);
            return lRoot;
        }

        /// <summary>A prefab of one sprite: the mosaic icon and the NPC icon that GameManager places at a cafeteria table.</summary>
        public static GameObject SpritePrefab(string aName)
        {
            GameObject lRoot = Root(aName);
            Add<UI2DSprite>(lRoot);
            Activate(lRoot);
            return lRoot;
        }

        /// <summary>A label object with its text.</summary>
        public static UILabel Label(GameObject aParent, string aName, string aText = "")
        {
            UILabel lLabel = Add<UILabel>(Child(aParent, aName));
            lLabel.text = aText;
            return lLabel;
        }

        /// <summary>
        /// A clickable NGUI button whose onClick calls aMethod on aTarget, as the inspector wires it; with aLabel,
        /// a child "Label" shows that text. Keys and pad navigate to it: a parent's buttons stand in a column, in
        /// the order they are made, and it starts selected.
        /// </summary>
        public static UIButton Button(GameObject aParent, string aName, MonoBehaviour aTarget, string aMethod, string aLabel = null)
        {
            GameObject lObject = Child(aParent, aName);
            lObject.transform.localPosition = new Vector3(0f, -100f * aParent.transform.childCount, 0f);
            Add<BoxCollider>(lObject);
            Add<UIKeyNavigation>(lObject).startsSelected = true;
            UIButton lButton = Add<UIButton>(lObject);
            if (aTarget != null) lButton.onClick.Add(new EventDelegate(aTarget, aMethod));
            if (aLabel != null) Label(lObject, "Label", aLabel);
            return lButton;
        }

        /// <summary>Blank sprites named after their art, for the sprite arrays the code indexes.</summary>
        public static Sprite[] Sprites(string aPrefix, int aCount)
        {
            Sprite[] lSprites = new Sprite[aCount];
            for (int i = 0; i < aCount; i++)
            {
                lSprites[i] = Sprite.Create(null, new Rect(0f, 0f, 1f, 1f), Vector2.zero);
                lSprites[i].name = aPrefix + "_" + i;
            }
            return lSprites;
        }
        #endregion
    }
}
