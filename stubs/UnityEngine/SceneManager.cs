// Stand-in for the Unity engine: UnityEngine.SceneManagement (scenes are built by the start's registered Actions).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene : IEquatable<Scene>
    {
        internal string mName;
        internal int mBuildIndex;
        internal int mHandle;

        public string name => mName;
        public int buildIndex => mHandle == 0 ? -1 : mBuildIndex;
        public int handle => mHandle;
        public bool isLoaded => mHandle != 0 && mHandle == SceneManager.sActive.mHandle;
        public string path => mName == null ? null : "Assets/Scenes/" + mName + ".unity";
        public bool IsValid() => mHandle != 0;
        public int rootCount => GetRootGameObjects().Length;
        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> lRoots = new List<GameObject>();
            if (isLoaded)
                foreach (GameObject go in Engine.SceneObjects())
                    if (go.transform.mParent == null && !go.mDontDestroyOnLoad) lRoots.Add(go);
            return lRoots.ToArray();
        }
        public static bool operator ==(Scene a, Scene b) => a.mHandle == b.mHandle;
        public static bool operator !=(Scene a, Scene b) => a.mHandle != b.mHandle;
        public bool Equals(Scene o) => mHandle == o.mHandle;
        public override bool Equals(object o) => o is Scene s && s.mHandle == mHandle;
        public override int GetHashCode() => mHandle;
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> sBuilders = new Dictionary<string, Action>();
        internal static readonly List<string> sOrder = new List<string>();
        internal static Scene sActive;
        private static int sNextHandle;
        private static string sPendingLoad;
        private static readonly List<AsyncOperation> sAsyncOps = new List<AsyncOperation>();

        public static event UnityAction<Scene, Scene> activeSceneChanged;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        /// <summary>
        /// Only one scene is ever loaded here, so the count is 0 or 1.
        /// </summary>
        public static int sceneCount => sActive.mHandle == 0 ? 0 : 1;
        public static int sceneCountInBuildSettings => sOrder.Count;
        public static Scene GetActiveScene() => sActive;
        /// <summary>
        /// The index is ignored, and the active scene is returned for any value, while Unity
        /// returns the scene at that position.
        /// </summary>
        public static Scene GetSceneAt(int index) => sActive;
        public static Scene GetSceneByName(string name) => sActive.mName == name ? sActive : default;
        /// <summary>
        /// Nothing changes and no activeSceneChanged event is raised; the result only says whether
        /// the given scene is already the active one, whereas Unity makes the given loaded scene
        /// active.
        /// </summary>
        public static bool SetActiveScene(Scene scene) => scene == sActive;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(NameOf(sceneBuildIndex));
        /// <summary>
        /// The mode is ignored: every load destroys the current scene roots, as a Single load
        /// would, whereas in Unity an Additive load keeps the current scenes loaded beside the new
        /// one.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!Known(sceneName)) return;
            sPendingLoad = sceneName;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(NameOf(sceneBuildIndex));
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!Known(sceneName)) return null;
            AsyncOperation op = new AsyncOperation { mSceneName = sceneName };
            sAsyncOps.Add(op);
            return op;
        }

        private static string NameOf(int aIndex) => aIndex >= 0 && aIndex < sOrder.Count ? sOrder[aIndex] : "#" + aIndex;

        private static bool Known(string aName)
        {
            if (aName != null && sBuilders.ContainsKey(aName)) return true;
            Debug.LogError("Scene '" + aName + "' couldn't be loaded because it has not been added to the build settings (no scene of that name is registered with EngineHost.RegisterScene).");
            return false;
        }

        /// End of frame: a LoadScene requested during the frame happens now; async loads climb to 0.9 over three
        /// frames and switch once allowSceneActivation is true.
        internal static void EndOfFrame()
        {
            if (sPendingLoad != null)
            {
                string lName = sPendingLoad;
                sPendingLoad = null;
                Switch(lName, true);
            }
            foreach (AsyncOperation op in sAsyncOps.ToArray())
            {
                if (op.mProgress < 0.9f - 1e-4f)
                {
                    op.mProgress = Math.Min(0.9f, op.mProgress + 0.3f);
                    continue;
                }
                if (!op.allowSceneActivation) continue;
                sAsyncOps.Remove(op);
                Switch(op.mSceneName, true);
                op.Complete();
            }
        }

        internal static void Switch(string aName, bool aRaiseActiveChanged)
        {
            Scene lOld = sActive;
            foreach (GameObject go in new List<GameObject>(Engine.SceneObjects()))
                if (!go.mDestroyed && go.transform.mParent == null && !go.mDontDestroyOnLoad) Engine.DestroyNow(go);
            Engine.Compact();
            if (lOld.mHandle != 0) Raise(() => sceneUnloaded?.Invoke(lOld));
            sActive = new Scene { mName = aName, mBuildIndex = sOrder.IndexOf(aName), mHandle = ++sNextHandle };
            Time.sLevelLoadTime = Time.sTime;
            sBuilders[aName]();
            Raise(() => sceneLoaded?.Invoke(sActive, LoadSceneMode.Single));
            if (aRaiseActiveChanged) Raise(() => activeSceneChanged?.Invoke(lOld, sActive));
        }

        private static void Raise(Action aHandler)
        {
            try { aHandler(); }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        internal static void Reset()
        {
            sBuilders.Clear();
            sOrder.Clear();
            sActive = default;
            sPendingLoad = null;
            sAsyncOps.Clear();
            activeSceneChanged = null;
            sceneLoaded = null;
            sceneUnloaded = null;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public class UnityEvent
    {
        private UnityAction mCalls;
        public void AddListener(UnityAction call) => mCalls += call;
        public void RemoveListener(UnityAction call) => mCalls -= call;
        public void RemoveAllListeners() => mCalls = null;
        public void Invoke() => mCalls?.Invoke();
    }
}

namespace UnityEngine.Serialization
{
    /// Placeholder: the namespace is imported by the game; nothing from it is used.
    internal class SerializationPlaceholder { }
}

namespace UnityEditor
{
    /// Placeholder: the namespace is imported by a runtime class of the game; nothing from it is used.
    internal class EditorPlaceholder { }
}
