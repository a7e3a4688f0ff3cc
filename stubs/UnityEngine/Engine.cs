// Stand-in for the Unity engine: the player loop (object registry, messages, coroutines, destruction), internal.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static int sTemplateBuildDepth;
        internal static readonly List<GameObject> sObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, double>> sPendingDestroy = new List<KeyValuePair<Object, double>>();
        internal static bool sInEndOfFrame;

        private const BindingFlags kDeclared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        #region registry
        internal static void RegisterGameObject(GameObject go)
        {
            if (!go.mIsTemplate) sObjects.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            for (int i = 0; i < sObjects.Count; i++)
                if (!sObjects[i].mDestroyed) yield return sObjects[i];
        }

        internal static Component CreateComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = go;
            go.mComponents.Add(c);
            if (c is MonoBehaviour mb && !go.mIsTemplate) sBehaviours.Add(mb);
            return c;
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb) Sync(mb);
        }

        /// Live components (or GameObjects) of a type; all of them, or only those on active objects.
        internal static List<Object> FindLive(Type type, bool aIncludeInactive)
        {
            List<Object> l = new List<Object>();
            foreach (GameObject go in SceneObjects())
            {
                if (!aIncludeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) l.Add(go);
                foreach (Component c in go.mComponents) if (!c.mDestroyed && type.IsInstanceOfType(c)) l.Add(c);
            }
            return l;
        }
        #endregion

        #region messages
        private static readonly Dictionary<(Type, string), MethodInfo> sMessages = new Dictionary<(Type, string), MethodInfo>();

        private static MethodInfo Message(Type t, string aName)
        {
            if (sMessages.TryGetValue((t, aName), out MethodInfo m)) return m;
            for (Type k = t; m == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                m = k.GetMethod(aName, kDeclared, null, Type.EmptyTypes, null);
            sMessages[(t, aName)] = m;
            return m;
        }

        internal static bool HasMessage(MonoBehaviour mb, string aName) => Message(mb.GetType(), aName) != null;

        internal static void Call(MonoBehaviour mb, string aName)
        {
            MethodInfo m = Message(mb.GetType(), aName);
            if (m == null) return;
            object r = Invoke(m, mb, null);
            if (r is IEnumerator e && !mb.mDestroyed && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
        }

        private static object Invoke(MethodInfo m, object aTarget, object[] aArgs)
        {
            try
            {
                return m.Invoke(aTarget, aArgs);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
                return null;
            }
        }

        private static readonly Dictionary<(Type, string), List<MethodInfo>> sNamed = new Dictionary<(Type, string), List<MethodInfo>>();

        private static List<MethodInfo> Named(Type t, string aName)
        {
            if (sNamed.TryGetValue((t, aName), out List<MethodInfo> l)) return l;
            l = new List<MethodInfo>();
            for (Type k = t; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                foreach (MethodInfo m in k.GetMethods(kDeclared))
                    if (m.Name == aName && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) l.Add(m);
            sNamed[(t, aName)] = l;
            return l;
        }

        private static MethodInfo Pick(List<MethodInfo> aList, object aValue, bool aNeedEnumerator)
        {
            MethodInfo lNoArg = null;
            foreach (MethodInfo m in aList)
            {
                if (aNeedEnumerator && !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) continue;
                ParameterInfo[] p = m.GetParameters();
                if (p.Length == 0) { lNoArg ??= m; continue; }
                Type pt = p[0].ParameterType;
                if (aValue == null ? !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null : pt.IsInstanceOfType(aValue)) return m;
            }
            return lNoArg;
        }

        /// SendMessage: calls the named method (no argument, or one that takes the value); true if one was found.
        internal static bool InvokeMessage(MonoBehaviour mb, string aName, object aValue)
        {
            MethodInfo m = Pick(Named(mb.GetType(), aName), aValue, false);
            if (m == null) return false;
            Invoke(m, mb, m.GetParameters().Length == 0 ? null : new object[] { aValue });
            return true;
        }

        internal static MethodInfo FindCoroutineMethod(Type t, string aName, object aValue) => Pick(Named(t, aName), aValue, true);
        #endregion

        #region activation
        internal static bool[] ActiveStates(List<Transform> aAll)
        {
            bool[] l = new bool[aAll.Count];
            for (int i = 0; i < l.Length; i++) l[i] = aAll[i].mGameObject.activeInHierarchy;
            return l;
        }

        internal static void ApplyActivation(List<Transform> aAll, bool[] aWas)
        {
            for (int i = 0; i < aAll.Count; i++)
            {
                GameObject go = aAll[i].mGameObject;
                if (go.mDestroyed || go.activeInHierarchy == aWas[i]) continue;
                foreach (Component c in go.mComponents.ToArray())
                    if (c is MonoBehaviour mb) Sync(mb);
            }
        }

        /// Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object's activity and its enabled flag.
        internal static void Sync(MonoBehaviour mb)
        {
            if (mb.mDestroyed || mb.gameObject.mIsTemplate || EngineHost.EditMode) return;
            bool lActive = mb.gameObject.activeInHierarchy;
            if (lActive && !mb.mAwoken)
            {
                mb.mAwoken = true;
                Call(mb, "Awake");
                if (mb.mDestroyed) return;
                lActive = mb.gameObject.activeInHierarchy;
            }
            bool lRun = lActive && mb.mEnabled;
            if (lRun && !mb.mEnabledState)
            {
                mb.mEnabledState = true;
                Call(mb, "OnEnable");
            }
            else if (!lRun && mb.mEnabledState)
            {
                mb.mEnabledState = false;
                Call(mb, "OnDisable");
            }
            if (!lActive) StopCoroutines(mb, c => true);
        }
        #endregion

        #region coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator aRoutine, string aMethodName)
        {
            if (aRoutine == null) return null;
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { mOwner = mb, mMethodName = aMethodName, mRoot = aRoutine };
            co.mStack.Push(aRoutine);
            sCoroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> aMatch)
        {
            foreach (Coroutine co in sCoroutines)
                if (!co.mDone && co.mOwner == (object)mb && aMatch(co)) co.mDone = true;
        }

        private static void Advance(Coroutine co)
        {
            while (!co.mDone)
            {
                if (co.mStack.Count == 0) { co.mDone = true; return; }
                IEnumerator lTop = co.mStack.Peek();
                bool lMore;
                try
                {
                    lMore = lTop.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    co.mDone = true;
                    return;
                }
                if (co.mDone) return;
                if (!lMore) { co.mStack.Pop(); continue; }
                object y = lTop.Current;
                if (y is IEnumerator e) { co.mStack.Push(e); continue; }
                co.mWait = y;
                co.mWaitFrame = Time.sFrameCount;
                co.mWaitInEof = sInEndOfFrame;
                if (y is WaitForSeconds w) co.mWaitUntil = Time.sTime + w.mSeconds;
                return;
            }
        }

        private static bool Ready(Coroutine co, bool aEof)
        {
            object w = co.mWait;
            if (w is WaitForEndOfFrame)
                return aEof && (co.mWaitInEof ? Time.sFrameCount > co.mWaitFrame : Time.sFrameCount >= co.mWaitFrame);
            if (aEof || Time.sFrameCount <= co.mWaitFrame) return false;
            if (w is WaitForSeconds) return Time.sTime + 1e-5 >= co.mWaitUntil;
            if (w is Coroutine c) return c.mDone;
            if (w is AsyncOperation op) return op.isDone;
            return true;
        }

        private static void ResumeCoroutines(bool aEof)
        {
            sInEndOfFrame = aEof;
            Coroutine[] lAll = sCoroutines.ToArray();
            foreach (Coroutine co in lAll)
            {
                if (co.mDone) continue;
                if (co.mOwner.mDestroyed || !co.mOwner.gameObject.activeInHierarchy) { co.mDone = true; continue; }
                if (Ready(co, aEof)) Advance(co);
            }
            sCoroutines.RemoveAll(c => c.mDone);
            sInEndOfFrame = false;
        }
        #endregion

        #region destruction
        internal static void QueueDestroy(Object o, float t) => sPendingDestroy.Add(new KeyValuePair<Object, double>(o, Time.sTime + t));

        internal static void DestroyNow(Object o)
        {
            if (o.mDestroyed) return;
            if (o is GameObject go)
            {
                List<Transform> lAll = go.transform.SelfAndDescendants();
                foreach (Transform t in lAll)
                    foreach (Component c in t.mGameObject.mComponents.ToArray())
                        if (c is MonoBehaviour mb && mb.mEnabledState && !mb.mDestroyed) { mb.mEnabledState = false; Call(mb, "OnDisable"); }
                foreach (Transform t in lAll)
                    foreach (Component c in t.mGameObject.mComponents.ToArray())
                        if (c is MonoBehaviour mb && mb.mAwoken && !mb.mDestroyed) { mb.mAwoken = false; Call(mb, "OnDestroy"); }
                if (go.mDestroyed) return;
                go.transform.mParent?.mChildren.Remove(go.transform);
                go.transform.mParent = null;
                foreach (Transform t in go.transform.SelfAndDescendants())
                {
                    t.mGameObject.mDestroyed = true;
                    foreach (Component c in t.mGameObject.mComponents)
                    {
                        c.mDestroyed = true;
                        if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
                    }
                }
            }
            else if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.mEnabledState) { mb.mEnabledState = false; Call(mb, "OnDisable"); }
                    if (mb.mAwoken) { mb.mAwoken = false; Call(mb, "OnDestroy"); }
                    StopCoroutines(mb, x => true);
                }
                c.mDestroyed = true;
                c.gameObject.mComponents.Remove(c);
            }
            else
            {
                o.mDestroyed = true;
            }
        }

        private static void ProcessDestroys()
        {
            for (int i = 0; i < sPendingDestroy.Count; i++)
            {
                if (sPendingDestroy[i].Value > Time.sTime + 1e-5) continue;
                Object o = sPendingDestroy[i].Key;
                sPendingDestroy.RemoveAt(i--);
                DestroyNow(o);
            }
        }

        internal static void Compact()
        {
            sObjects.RemoveAll(g => g.mDestroyed);
            sBehaviours.RemoveAll(b => b.mDestroyed);
        }
        #endregion

        #region frame
        internal static void Frame()
        {
            Time.BeginFrame();
            Input.BeginFrame();

            // Start, before the first Update (also for objects that a Start creates).
            for (bool lAny = true; lAny;)
            {
                lAny = false;
                foreach (MonoBehaviour mb in sBehaviours.ToArray())
                    if (!mb.mStarted && mb.mEnabledState && !mb.mDestroyed)
                    {
                        mb.mStarted = true;
                        lAny = true;
                        Call(mb, "Start");
                    }
            }
            RunPhase("Update");
            ResumeCoroutines(false);
            RunPhase("LateUpdate");
            Event.sInGUI = true;
            RunPhase("OnGUI");
            Event.sInGUI = false;
            ResumeCoroutines(true);
            ProcessDestroys();
            SceneManagement.SceneManager.EndOfFrame();
            Compact();
        }

        private static void RunPhase(string aMessage)
        {
            foreach (MonoBehaviour mb in sBehaviours.ToArray())
                if (mb.mStarted && mb.mEnabledState && !mb.mDestroyed && HasMessage(mb, aMessage)) Call(mb, aMessage);
        }

        internal static void Quit()
        {
            foreach (MonoBehaviour mb in sBehaviours.ToArray())
                if (!mb.mDestroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnApplicationQuit");
            foreach (GameObject go in new List<GameObject>(SceneObjects()))
                if (go.transform.mParent == null) DestroyNow(go);
            sPendingDestroy.Clear();
            sCoroutines.Clear();
            Compact();
        }

        internal static void Clear()
        {
            foreach (GameObject go in sObjects)
            {
                go.mDestroyed = true;
                foreach (Component c in go.mComponents) c.mDestroyed = true;
            }
            sObjects.Clear();
            sBehaviours.Clear();
            sCoroutines.Clear();
            sPendingDestroy.Clear();
        }
        #endregion
    }
}
