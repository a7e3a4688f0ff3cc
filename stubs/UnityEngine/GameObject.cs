// Stand-in for the Unity engine: GameObject (hierarchy membership, activation, components, messages; no rendering).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActiveSelf = true;
        internal bool mIsTemplate;          // a prefab template or an art placeholder: never active, in no scene
        internal bool mDontDestroyOnLoad;
        private readonly Transform mTransform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }
        public GameObject(string name)
        {
            base.name = name;
            mIsTemplate = Engine.sTemplateBuildDepth > 0;
            mTransform = new Transform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            Engine.RegisterGameObject(this);
        }

        public Transform transform => mTransform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when the tag is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public bool CompareTag(string aTag) => tag == aTag;
        public bool activeSelf => mActiveSelf;
        public bool activeInHierarchy
        {
            get
            {
                if (mDestroyed || mIsTemplate) return false;
                for (Transform t = mTransform; t != null; t = t.mParent)
                    if (!t.mGameObject.mActiveSelf) return false;
                return true;
            }
        }
        /// <summary>
        /// Every object outside a template reports the active scene here, unlike Unity, where each
        /// object keeps the scene it was created or loaded into and DontDestroyOnLoad objects move
        /// to a scene of their own.
        /// </summary>
        public UnityEngine.SceneManagement.Scene scene => mIsTemplate ? default : SceneManagement.SceneManager.GetActiveScene();

        public void SetActive(bool value)
        {
            if (mActiveSelf == value) return;
            List<Transform> lAll = mTransform.SelfAndDescendants();
            bool[] lWas = Engine.ActiveStates(lAll);
            mActiveSelf = value;
            Engine.ApplyActivation(lAll, lWas);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            // Only the first type each attribute names is added here, unlike Unity, which also
            // adds the second and third types a RequireComponent can name.
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            Component c = Engine.CreateComponent(this, componentType);
            Serializer.FillSerializedFields(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in mComponents) if (!c.mDestroyed && c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents) if (!c.mDestroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in mComponents) if (!c.mDestroyed && c.GetType().Name == type) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            List<T> lComponents = new List<T>();
            foreach (Component c in mComponents) if (!c.mDestroyed && c is T t) lComponents.Add(t);
            return lComponents.ToArray();
        }
        public Component[] GetComponents(Type type)
        {
            List<Component> lComponents = new List<Component>();
            foreach (Component c in mComponents) if (!c.mDestroyed && type.IsInstanceOfType(c)) lComponents.Add(c);
            return lComponents.ToArray();
        }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] lComponents = GetComponentsInChildren<T>(includeInactive);
            return lComponents.Length > 0 ? lComponents[0] : default;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> lComponents = new List<T>();
            foreach (Transform t in mTransform.SelfAndDescendants())
            {
                if (!includeInactive && !t.mGameObject.activeInHierarchy) continue;
                foreach (Component c in t.mGameObject.mComponents) if (!c.mDestroyed && c is T x) lComponents.Add(x);
            }
            return lComponents.ToArray();
        }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { result.Clear(); result.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public T GetComponentInParent<T>()
        {
            for (Transform t = mTransform; t != null; t = t.mParent)
            {
                if (!t.mGameObject.activeInHierarchy) continue;
                T lComponent = t.mGameObject.GetComponent<T>();
                if (lComponent != null) return lComponent;
            }
            return default;
        }

        // ---- messages ----
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool lFound = false;
            foreach (Component c in mComponents.ToArray())
                if (c is MonoBehaviour mb && !mb.mDestroyed) lFound |= Engine.InvokeMessage(mb, methodName, value);
            if (!lFound && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool lFound = false;
            foreach (Transform t in mTransform.SelfAndDescendants())
            {
                if (!t.mGameObject.activeInHierarchy) continue;
                foreach (Component c in t.mGameObject.mComponents.ToArray())
                    if (c is MonoBehaviour mb && !mb.mDestroyed) lFound |= Engine.InvokeMessage(mb, methodName, parameter);
            }
            if (!lFound && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        // ---- find ----
        public static GameObject Find(string name)
        {
            bool lRooted = name.StartsWith("/");
            string[] lParts = name.TrimStart('/').Split('/');
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.name != lParts[0] || !go.activeInHierarchy) continue;
                if (lRooted && go.transform.mParent != null) continue;
                Transform lCurrent = go.transform;
                for (int i = 1; i < lParts.Length && lCurrent != null; i++)
                {
                    lCurrent = lCurrent.FindDirectChild(lParts[i]);
                    if (lCurrent != null && !lCurrent.mGameObject.activeInHierarchy) lCurrent = null;
                }
                if (lCurrent != null) return lCurrent.mGameObject;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.SceneObjects()) if (go.activeInHierarchy && go.tag == tag) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> lFound = new List<GameObject>();
            foreach (GameObject go in Engine.SceneObjects()) if (go.activeInHierarchy && go.tag == tag) lFound.Add(go);
            return lFound.ToArray();
        }
    }
}
