// Stand-in for the Unity engine: what the serializer does for scenes and prefabs (fills fresh components' fields, clones hierarchies).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serializer
    {
        private const BindingFlags kDeclared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const int kMaxDepth = 7;

        private static bool IsEngineOrPlugin(Type t)
        {
            string a = t.Assembly.GetName().Name;
            return a == "UnityEngine" || a == "Plugins";
        }

        private static bool IsEngine(Type t) => t.Assembly == typeof(Object).Assembly;

        private static bool IsSerialized(FieldInfo f)
            => !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        /// A class Unity serializes by value: [Serializable], not a UnityEngine.Object, not from the runtime library.
        private static bool IsSerializableClass(Type t)
            => t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
               && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
               && (t.Namespace == null || !t.Namespace.StartsWith("System"));

        private static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        private static object NewInstance(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        /// The serialized fields declared by a type's own levels (not by the engine's or the plug-ins' classes).
        private static IEnumerable<FieldInfo> GameFields(Type t, Type aStop)
        {
            for (Type k = t; k != null && k != aStop && k != typeof(object); k = k.BaseType)
            {
                if (IsEngineOrPlugin(k)) continue;
                foreach (FieldInfo f in k.GetFields(kDeclared)) if (IsSerialized(f)) yield return f;
            }
        }

        #region filling
        /// As a scene holds a freshly added component: game-declared serialized fields that are null get blank objects,
        /// [Serializable] instances, empty arrays/lists.
        internal static void FillSerializedFields(Component c)
        {
            foreach (FieldInfo f in GameFields(c.GetType(), typeof(MonoBehaviour)))
                f.SetValue(c, Fill(f.FieldType, f.GetValue(c), f.Name, c, 0));
        }

        private static object Fill(Type ft, object aValue, string aName, Component aOwner, int aDepth)
        {
            if (aDepth > kMaxDepth) return aValue;
            if (aValue != null)
            {
                if (ft.IsArray && IsSerializableClass(ft.GetElementType()))
                {
                    Array a = (Array)aValue;
                    for (int i = 0; i < a.Length; i++) a.SetValue(Fill(ft.GetElementType(), a.GetValue(i), aName, aOwner, aDepth + 1), i);
                }
                else if (IsList(ft) && IsSerializableClass(ft.GetGenericArguments()[0]))
                {
                    IList l = (IList)aValue;
                    for (int i = 0; i < l.Count; i++) l[i] = Fill(ft.GetGenericArguments()[0], l[i], aName, aOwner, aDepth + 1);
                }
                else if (IsSerializableClass(ft))
                {
                    FillClass(aValue, aOwner, aDepth);
                }
                return aValue;
            }
            if (typeof(Object).IsAssignableFrom(ft)) return IsEngineOrPlugin(ft) ? Blank(ft, aName, aOwner) : null;
            if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
            if (IsList(ft)) return Activator.CreateInstance(ft);
            if (IsSerializableClass(ft))
            {
                object o = NewInstance(ft);
                FillClass(o, aOwner, aDepth);
                return o;
            }
            return null;
        }

        private static void FillClass(object o, Component aOwner, int aDepth)
        {
            foreach (FieldInfo f in GameFields(o.GetType(), null))
                f.SetValue(o, Fill(f.FieldType, f.GetValue(o), f.Name, aOwner, aDepth + 1));
        }

        private static Object Blank(Type ft, string aName, Component aOwner)
        {
            if (ft.IsAbstract || ft == typeof(Object) || ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour))
                return null;
            if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
            {
                GameObject go = new GameObject(aName);
                go.transform.SetParent(aOwner.transform, false);
                if (ft == typeof(GameObject)) return go;
                if (ft == typeof(Transform)) return go.transform;
                return go.AddComponent(ft);
            }
            Object lAsset = (Object)Activator.CreateInstance(ft, true);
            lAsset.name = aName;
            return lAsset;
        }
        #endregion

        #region cloning
        internal static Object Instantiate(Object aOriginal, Transform aParent, bool aSetPose = false, Vector3 aPos = default, Quaternion aRot = default)
        {
            if (aOriginal is null || aOriginal.mDestroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject lSource = aOriginal as GameObject ?? (aOriginal as Component)?.gameObject;
            if (lSource == null)
            {
                Object lCopy = (Object)NewInstance(aOriginal.GetType());
                CopyAll(aOriginal, lCopy, aOriginal.GetType(), typeof(Object), new Dictionary<Object, Object>());
                lCopy.name = aOriginal.name + "(Clone)";
                return lCopy;
            }

            Dictionary<Object, Object> lMap = new Dictionary<Object, Object>();
            List<KeyValuePair<Component, Component>> lPairs = new List<KeyValuePair<Component, Component>>();
            GameObject lRoot = CloneTree(lSource.transform, null, lMap, lPairs).gameObject;
            lRoot.name = lSource.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> p in lPairs) CopyComponent(p.Key, p.Value, lMap);

            Transform t = lRoot.transform;
            if (aParent != null)
            {
                t.mParent = aParent;
                aParent.mChildren.Add(t);
            }
            if (aSetPose)
            {
                t.position = aPos;
                t.rotation = aRot;
            }
            if (lRoot.activeInHierarchy)
                foreach (Transform x in t.SelfAndDescendants())
                    foreach (Component c in x.mGameObject.mComponents.ToArray())
                        if (c is MonoBehaviour mb) Engine.Sync(mb);
            return lMap[aOriginal];
        }

        private static Transform CloneTree(Transform aSrc, Transform aParent, Dictionary<Object, Object> aMap, List<KeyValuePair<Component, Component>> aPairs)
        {
            GameObject lSrcGo = aSrc.gameObject;
            GameObject go = new GameObject(lSrcGo.name);
            go.mActiveSelf = lSrcGo.mActiveSelf;
            go.tag = lSrcGo.tag;
            go.layer = lSrcGo.layer;
            Transform t = go.transform;
            t.localPosition = aSrc.localPosition;
            t.localRotation = aSrc.localRotation;
            t.localScale = aSrc.localScale;
            if (aParent != null)
            {
                t.mParent = aParent;
                aParent.mChildren.Add(t);
            }
            aMap[lSrcGo] = go;
            aMap[aSrc] = t;
            foreach (Component c in lSrcGo.mComponents)
            {
                if (c is Transform || c.mDestroyed) continue;
                Component n = Engine.CreateComponent(go, c.GetType());
                aMap[c] = n;
                aPairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform ch in aSrc.mChildren) CloneTree(ch, t, aMap, aPairs);
            return t;
        }

        private static void CopyComponent(Component aSrc, Component aDst, Dictionary<Object, Object> aMap)
        {
            if (aSrc is Behaviour b) ((Behaviour)aDst).mEnabled = b.mEnabled;
            CopyAll(aSrc, aDst, aSrc.GetType(), typeof(MonoBehaviour), aMap);
        }

        /// Engine levels (property-backed state): all instance fields; other levels: the serialized fields, as Unity copies them.
        private static void CopyAll(object aSrc, object aDst, Type t, Type aStop, Dictionary<Object, Object> aMap)
        {
            for (Type k = t; k != null && k != aStop && k != typeof(Component) && k != typeof(Behaviour) && k != typeof(Object) && k != typeof(object); k = k.BaseType)
            {
                bool lCopyAllFields = IsEngine(k);
                foreach (FieldInfo f in k.GetFields(kDeclared))
                {
                    if (f.IsNotSerialized || (!lCopyAllFields && !IsSerialized(f))) continue;
                    f.SetValue(aDst, CopyValue(f.GetValue(aSrc), aMap, 0));
                }
            }
        }

        private static object CopyValue(object v, Dictionary<Object, Object> aMap, int aDepth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return aMap.TryGetValue(o, out Object m) ? m : o;
                case string _: return v;
            }
            Type t = v.GetType();
            if (t.IsValueType || aDepth > kMaxDepth) return v;
            if (t.IsArray)
            {
                Array a = (Array)v;
                if (a.Rank != 1) return a.Clone();
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), aMap, aDepth + 1), i);
                return n;
            }
            if (IsList(t))
            {
                IList l = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) l.Add(CopyValue(e, aMap, aDepth + 1));
                return l;
            }
            if (IsSerializableClass(t))
            {
                object n = NewInstance(t);
                for (Type k = t; k != null && k != typeof(object); k = k.BaseType)
                {
                    bool lCopyAllFields = IsEngine(k);
                    foreach (FieldInfo f in k.GetFields(kDeclared))
                        if (!f.IsNotSerialized && (lCopyAllFields || IsSerialized(f))) f.SetValue(n, CopyValue(f.GetValue(v), aMap, aDepth + 1));
                }
                return n;
            }
            return v;
        }
        #endregion
    }
}
