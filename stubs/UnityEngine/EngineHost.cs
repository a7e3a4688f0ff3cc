// Stand-in for the Unity engine: EngineHost, the driver that the start and the tests use to run the player loop.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameStep = 1f / 30f;
        public static string DataPath = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        /// Edit mode, as in the Unity editor before Play: adding or activating a script sends it no Awake/OnEnable.
        public static bool EditMode;

        internal static readonly Dictionary<string, Func<GameObject>> sPrefabBuilders = new Dictionary<string, Func<GameObject>>();
        internal static readonly Dictionary<string, GameObject> sPrefabs = new Dictionary<string, GameObject>();
        private static bool sQuitRequested;

        public static bool QuitRequested => sQuitRequested;
        internal static void RequestQuit() => sQuitRequested = true;

        /// Registers a scene by name; its build index is the order of registration.
        public static void RegisterScene(string aName, Action aBuild)
        {
            if (!SceneManager.sBuilders.ContainsKey(aName)) SceneManager.sOrder.Add(aName);
            SceneManager.sBuilders[aName] = aBuild;
        }

        /// Registers what Resources.Load(aPath) returns: a template built once, on first load, inactive and in no scene.
        public static void RegisterPrefab(string aPath, Func<GameObject> aBuild)
        {
            sPrefabBuilders[aPath] = aBuild;
            sPrefabs.Remove(aPath);
        }

        internal static GameObject Prefab(string aPath)
        {
            if (sPrefabs.TryGetValue(aPath, out GameObject go)) return go;
            if (!sPrefabBuilders.TryGetValue(aPath, out Func<GameObject> lBuild)) return null;
            Engine.sTemplateBuildDepth++;
            try
            {
                go = lBuild();
            }
            finally
            {
                Engine.sTemplateBuildDepth--;
            }
            sPrefabs[aPath] = go;
            return go;
        }

        /// Loads the first scene, as Unity starts build index 0 (Awake/OnEnable run now, Start in the first frame).
        public static void Boot(string aFirstScene)
        {
            if (!SceneManager.sBuilders.ContainsKey(aFirstScene))
            {
                Debug.LogError("Scene '" + aFirstScene + "' is not registered.");
                return;
            }
            SceneManager.Switch(aFirstScene, false);
        }

        public static void Step() => Engine.Frame();

        public static void Run(float aSeconds)
        {
            int lFrames = (int)Math.Round(aSeconds / FrameStep);
            for (int i = 0; i < lFrames && !sQuitRequested; i++) Engine.Frame();
        }

        /// As Unity on quit: OnApplicationQuit, then OnDisable and OnDestroy of everything; PlayerPrefs are saved.
        public static void Shutdown()
        {
            Engine.Quit();
            PlayerPrefs.Save();
        }

        public static void Reset()
        {
            Engine.Clear();
            foreach (GameObject go in sPrefabs.Values) go.mDestroyed = true;
            sPrefabBuilders.Clear();
            sPrefabs.Clear();
            Resources.Reset();
            SceneManager.Reset();
            Input.Reset();
            Time.Reset();
            PlayerPrefs.Reset();
            Screen.Reset();
            sQuitRequested = false;
            EditMode = false;
        }

        public static void PressKey(KeyCode aKey) => Input.Press(aKey);

        public static void SetMousePosition(Vector3 aPos) => Input.sMousePosition = aPos;

        /// Connects aCount joysticks (Input.GetJoystickNames: "Controller 1".."Controller N").
        public static void ConnectJoysticks(int aCount)
        {
            Input.sJoystickNames = new string[aCount];
            for (int i = 0; i < aCount; i++) Input.sJoystickNames[i] = "Controller " + (i + 1);
        }

        /// Pushes the first pad's stick (Horizontal aX, Vertical aY, each -1..1) for the next frame.
        public static void MoveStick(float aX, float aY) => Input.MoveStick(new Vector2(aX, aY));
    }
}
