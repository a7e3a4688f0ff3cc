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
        /// <summary>
        /// Values nested deeper than this are left untouched when filling and shared rather than
        /// copied when cloning, whereas Unity's serializer stops at a depth limit of 10.
        /// </summary>
        private const int kMaxDepth = 7;

        private static bool IsEngineOrPlugin(Type aType)
        {
            string lAssembly = aType.Assembly.GetName().Name;
            return lAssembly == "UnityEngine" || lAssembly == "Plugins";
        }

        private static bool IsEngine(Type aType) => aType.Assembly == typeof(Object).Assembly;

        private static bool IsSerialized(FieldInfo f)
            => !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        /// A class Unity serializes by value: [Serializable], not a UnityEngine.Object, not from the runtime library.
        private static bool IsSerializableClass(Type aType)
            => aType.IsClass && !aType.IsAbstract && aType != typeof(string) && !typeof(Object).IsAssignableFrom(aType) && !typeof(Delegate).IsAssignableFrom(aType)
               && aType.IsDefined(typeof(SerializableAttribute), false) && aType.Assembly != typeof(object).Assembly
               && (aType.Namespace == null || !aType.Namespace.StartsWith("System"));

        private static bool IsList(Type aType) => aType.IsGenericType && aType.GetGenericTypeDefinition() == typeof(List<>);

        private static object NewInstance(Type aType)
        {
            try { return Activator.CreateInstance(aType, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(aType); }
        }

        /// The serialized fields declared by a type's own levels (not by the engine's or the plug-ins' classes).
        private static IEnumerable<FieldInfo> GameFields(Type aType, Type aStop)
        {
            for (Type k = aType; k != null && k != aStop && k != typeof(object); k = k.BaseType)
            {
                if (IsEngineOrPlugin(k)) continue;
                foreach (FieldInfo f in k.GetFields(kDeclared)) if (IsSerialized(f)) yield return f;
            }
        }

        #region filling
        /// As a scene holds a freshly added component: game-declared serialized fields that are null get blank objects,
        /// [Serializable] instances, empty arrays/lists.
        internal static void FillSerializedFields(Component aComponent)
        {
            foreach (FieldInfo f in GameFields(aComponent.GetType(), typeof(MonoBehaviour)))
                f.SetValue(aComponent, Fill(f.FieldType, f.GetValue(aComponent), f.Name, aComponent, 0));
        }

        private static object Fill(Type aType, object aValue, string aName, Component aOwner, int aDepth)
        {
            if (aDepth > kMaxDepth) return aValue;
            if (aValue != null)
            {
                if (aType.IsArray && IsSerializableClass(aType.GetElementType()))
                {
                    Array lArray = (Array)aValue;
                    for (int i = 0; i < lArray.Length; i++) lArray.SetValue(Fill(aType.GetElementType(), lArray.GetValue(i), aName, aOwner, aDepth + 1), i);
                }
                else if (IsList(aType) && IsSerializableClass(aType.GetGenericArguments()[0]))
                {
                    IList lList = (IList)aValue;
                    for (int i = 0; i < lList.Count; i++) lList[i] = Fill(aType.GetGenericArguments()[0], lList[i], aName, aOwner, aDepth + 1);
                }
                else if (IsSerializableClass(aType))
                {
                    FillClass(aValue, aOwner, aDepth);
                }
                return aValue;
            }
            // A null reference to an engine or plug-in type gets a blank object, and for
            // GameObject and component types that is a new child GameObject of the owner, while
            // Unity leaves an unassigned reference null; null references to game-defined types
            // stay null here.
            if (typeof(Object).IsAssignableFrom(aType)) return IsEngineOrPlugin(aType) ? Blank(aType, aName, aOwner) : null;
            if (aType.IsArray) return Array.CreateInstance(aType.GetElementType(), 0);
            if (IsList(aType)) return Activator.CreateInstance(aType);
            if (IsSerializableClass(aType))
            {
                object lInstance = NewInstance(aType);
                FillClass(lInstance, aOwner, aDepth);
                return lInstance;
            }
            return null;
        }

        private static void FillClass(object aInstance, Component aOwner, int aDepth)
        {
            foreach (FieldInfo f in GameFields(aInstance.GetType(), null))
                f.SetValue(aInstance, Fill(f.FieldType, f.GetValue(aInstance), f.Name, aOwner, aDepth + 1));
        }

        private static Object Blank(Type aType, string aName, Component aOwner)
        {
            if (aType.IsAbstract || aType == typeof(Object) || aType == typeof(Component) || aType == typeof(Behaviour) || aType == typeof(MonoBehaviour))
                return null;
            if (aType == typeof(GameObject) || typeof(Component).IsAssignableFrom(aType))
            {
                GameObject go = new GameObject(aName);
                go.transform.SetParent(aOwner.transform, false);
                if (aType == typeof(GameObject)) return go;
                if (aType == typeof(Transform)) return go.transform;
                return go.AddComponent(aType);
            }
            Object lAsset = (Object)Activator.CreateInstance(aType, true);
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

            Transform lRootTransform = lRoot.transform;
            if (aParent != null)
            {
                lRootTransform.mParent = aParent;
                aParent.mChildren.Add(lRootTransform);
            }
            if (aSetPose)
            {
                lRootTransform.position = aPos;
                lRootTransform.rotation = aRot;
            }
            if (lRoot.activeInHierarchy)
                foreach (Transform x in lRootTransform.SelfAndDescendants())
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
            Transform lTransform = go.transform;
            lTransform.localPosition = aSrc.localPosition;
            lTransform.localRotation = aSrc.localRotation;
            lTransform.localScale = aSrc.localScale;
            if (aParent != null)
            {
                lTransform.mParent = aParent;
                aParent.mChildren.Add(lTransform);
            }
            aMap[lSrcGo] = go;
            aMap[aSrc] = lTransform;
            foreach (Component c in lSrcGo.mComponents)
            {
                if (c is Transform || c.mDestroyed) continue;
                Component lCopy = Engine.CreateComponent(go, c.GetType());
                aMap[c] = lCopy;
                aPairs.Add(new KeyValuePair<Component, Component>(c, lCopy));
            }
            foreach (Transform ch in aSrc.mChildren) CloneTree(ch, lTransform, aMap, aPairs);
            return lTransform;
        }

        private static void CopyComponent(Component aSrc, Component aDst, Dictionary<Object, Object> aMap)
        {
            if (aSrc is Behaviour b) ((Behaviour)aDst).mEnabled = b.mEnabled;
            CopyAll(aSrc, aDst, aSrc.GetType(), typeof(MonoBehaviour), aMap);
        }

        /// Engine levels (property-backed state): all instance fields; other levels: the serialized fields, as Unity copies them.
        private static void CopyAll(object aSrc, object aDst, Type aType, Type aStop, Dictionary<Object, Object> aMap)
        {
            for (Type k = aType; k != null && k != aStop && k != typeof(Component) && k != typeof(Behaviour) && k != typeof(Object) && k != typeof(object); k = k.BaseType)
            {
                bool lCopyAllFields = IsEngine(k);
                foreach (FieldInfo f in k.GetFields(kDeclared))
                {
                    if (f.IsNotSerialized || (!lCopyAllFields && !IsSerialized(f))) continue;
                    f.SetValue(aDst, CopyValue(f.GetValue(aSrc), aMap, 0));
                }
            }
        }

        private static object CopyValue(object aValue, Dictionary<Object, Object> aMap, int aDepth)
        {
            switch (aValue)
            {
                case null: return null;
                case Object o: return aMap.TryGetValue(o, out Object m) ? m : o;
                case string _: return aValue;
            }
            Type lType = aValue.GetType();
            if (lType.IsValueType || aDepth > kMaxDepth) return aValue;
            if (lType.IsArray)
            {
                Array lArray = (Array)aValue;
                // Multidimensional arrays get a shallow clone that keeps the same element
                // references, while Unity does not serialize such arrays and so does not carry
                // them over to a clone.
                if (lArray.Rank != 1) return lArray.Clone();
                Array lCopy = Array.CreateInstance(lType.GetElementType(), lArray.Length);
                for (int i = 0; i < lArray.Length; i++) lCopy.SetValue(CopyValue(lArray.GetValue(i), aMap, aDepth + 1), i);
                return lCopy;
            }
            if (IsList(lType))
            {
                IList lCopy = (IList)Activator.CreateInstance(lType);
                foreach (object e in (IList)aValue) lCopy.Add(CopyValue(e, aMap, aDepth + 1));
                return lCopy;
            }
            if (IsSerializableClass(lType))
            {
                object lCopy = NewInstance(lType);
                for (Type k = lType; k != null && k != typeof(object); k = k.BaseType)
                {
                    bool lCopyAllFields = IsEngine(k);
                    foreach (FieldInfo f in k.GetFields(kDeclared))
                        if (!f.IsNotSerialized && (lCopyAllFields || IsSerialized(f))) f.SetValue(lCopy, CopyValue(f.GetValue(aValue), aMap, aDepth + 1));
                }
                return lCopy;
            }
            // Any other reference value, such as a Dictionary in a public field, ends up shared by
            // the original and the clone, while Unity does not serialize such types and so does
            // not copy the value.
            return aValue;
        }
        #endregion
    }
}
