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
            List<Object> lFound = new List<Object>();
            foreach (GameObject go in SceneObjects())
            {
                if (!aIncludeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) lFound.Add(go);
                foreach (Component c in go.mComponents) if (!c.mDestroyed && type.IsInstanceOfType(c)) lFound.Add(c);
            }
            return lFound;
        }
        #endregion

        #region messages
        private static readonly Dictionary<(Type, string), MethodInfo> sMessages = new Dictionary<(Type, string), MethodInfo>();

        private static MethodInfo Message(Type aType, string aName)
        {
            if (sMessages.TryGetValue((aType, aName), out MethodInfo lMethod)) return lMethod;
            for (Type k = aType; lMethod == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                lMethod = k.GetMethod(aName, kDeclared, null, Type.EmptyTypes, null);
            sMessages[(aType, aName)] = lMethod;
            return lMethod;
        }

        internal static bool HasMessage(MonoBehaviour mb, string aName) => Message(mb.GetType(), aName) != null;

        internal static void Call(MonoBehaviour mb, string aName)
        {
            MethodInfo lMethod = Message(mb.GetType(), aName);
            if (lMethod == null) return;
            object lResult = Invoke(lMethod, mb, null);
            if (lResult is IEnumerator lRoutine && !mb.mDestroyed && mb.gameObject.activeInHierarchy) mb.StartCoroutine(lRoutine);
        }

        private static object Invoke(MethodInfo aMethod, object aTarget, object[] aArgs)
        {
            try
            {
                return aMethod.Invoke(aTarget, aArgs);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
                return null;
            }
        }

        private static readonly Dictionary<(Type, string), List<MethodInfo>> sNamed = new Dictionary<(Type, string), List<MethodInfo>>();

        private static List<MethodInfo> Named(Type aType, string aName)
        {
            if (sNamed.TryGetValue((aType, aName), out List<MethodInfo> lMethods)) return lMethods;
            lMethods = new List<MethodInfo>();
            for (Type k = aType; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                foreach (MethodInfo m in k.GetMethods(kDeclared))
                    if (m.Name == aName && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) lMethods.Add(m);
            sNamed[(aType, aName)] = lMethods;
            return lMethods;
        }

        private static MethodInfo Pick(List<MethodInfo> aList, object aValue, bool aNeedEnumerator)
        {
            MethodInfo lNoArg = null;
            foreach (MethodInfo lMethod in aList)
            {
                if (aNeedEnumerator && !typeof(IEnumerator).IsAssignableFrom(lMethod.ReturnType)) continue;
                ParameterInfo[] lParams = lMethod.GetParameters();
                if (lParams.Length == 0) { lNoArg ??= lMethod; continue; }
                Type lParamType = lParams[0].ParameterType;
                if (aValue == null ? !lParamType.IsValueType || Nullable.GetUnderlyingType(lParamType) != null : lParamType.IsInstanceOfType(aValue)) return lMethod;
            }
            return lNoArg;
        }

        /// SendMessage: calls the named method (no argument, or one that takes the value); true if one was found.
        internal static bool InvokeMessage(MonoBehaviour mb, string aName, object aValue)
        {
            MethodInfo lMethod = Pick(Named(mb.GetType(), aName), aValue, false);
            if (lMethod == null) return false;
            Invoke(lMethod, mb, lMethod.GetParameters().Length == 0 ? null : new object[] { aValue });
            return true;
        }

        internal static MethodInfo FindCoroutineMethod(Type aType, string aName, object aValue) => Pick(Named(aType, aName), aValue, true);
        #endregion

        #region activation
        internal static bool[] ActiveStates(List<Transform> aAll)
        {
            bool[] lWasActive = new bool[aAll.Count];
            for (int i = 0; i < lWasActive.Length; i++) lWasActive[i] = aAll[i].mGameObject.activeInHierarchy;
            return lWasActive;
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
                object lYielded = lTop.Current;
                if (lYielded is IEnumerator lNested) { co.mStack.Push(lNested); continue; }
                co.mWait = lYielded;
                co.mWaitFrame = Time.sFrameCount;
                co.mWaitInEof = sInEndOfFrame;
                if (lYielded is WaitForSeconds lSeconds) co.mWaitUntil = Time.sTime + lSeconds.mSeconds;
                return;
            }
        }

        private static bool Ready(Coroutine co, bool aEof)
        {
            object lWait = co.mWait;
            if (lWait is WaitForEndOfFrame)
                return aEof && (co.mWaitInEof ? Time.sFrameCount > co.mWaitFrame : Time.sFrameCount >= co.mWaitFrame);
            if (aEof || Time.sFrameCount <= co.mWaitFrame) return false;
            if (lWait is WaitForSeconds) return Time.sTime + 1e-5 >= co.mWaitUntil;
            if (lWait is Coroutine c) return c.mDone;
            if (lWait is AsyncOperation op) return op.isDone;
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
        internal static void QueueDestroy(Object aObject, float aDelay) => sPendingDestroy.Add(new KeyValuePair<Object, double>(aObject, Time.sTime + aDelay));

        internal static void DestroyNow(Object aObject)
        {
            if (aObject.mDestroyed) return;
            if (aObject is GameObject go)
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
            else if (aObject is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
            }
            else if (aObject is Component c)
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
                aObject.mDestroyed = true;
            }
        }

        private static void ProcessDestroys()
        {
            for (int i = 0; i < sPendingDestroy.Count; i++)
            {
                if (sPendingDestroy[i].Value > Time.sTime + 1e-5) continue;
                Object lObject = sPendingDestroy[i].Key;
                sPendingDestroy.RemoveAt(i--);
                DestroyNow(lObject);
            }
        }

        internal static void Compact()
        {
            sObjects.RemoveAll(g => g.mDestroyed);
            sBehaviours.RemoveAll(b => b.mDestroyed);
        }
        #endregion

        #region frame
        /// <summary>
        /// There is no FixedUpdate or physics step in this loop, while Unity runs them before
        /// Update.
        /// </summary>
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
            // OnGUI runs once per frame here, while Unity calls it once for each GUI event, which
            // is at least a layout pass and a repaint pass.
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
