// Stand-in for the Unity engine: Resources (registered prefab templates, blank placeholders for art).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> sPlaceholders = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// The prefab registered under the path (its template, or the template's component of the asked type);
        /// for any other path a blank placeholder of the asked type (a GameObject when untyped), the same one each time.
        public static Object Load(string path, Type systemTypeInstance)
        {
            GameObject lPrefab = EngineHost.Prefab(path);
            if (lPrefab != null)
            {
                if (systemTypeInstance.IsInstanceOfType(lPrefab)) return lPrefab;
                return typeof(Component).IsAssignableFrom(systemTypeInstance) ? lPrefab.GetComponent(systemTypeInstance) : null;
            }
            Type lType = systemTypeInstance == typeof(Object) ? typeof(GameObject) : systemTypeInstance;
            if (sPlaceholders.TryGetValue((path, lType), out Object lPlaceholder) && !lPlaceholder.mDestroyed) return lPlaceholder;
            lPlaceholder = Placeholder(path.Substring(path.LastIndexOf('/') + 1), lType);
            if (lPlaceholder != null) sPlaceholders[(path, lType)] = lPlaceholder;
            return lPlaceholder;
        }

        private static Object Placeholder(string aName, Type aType)
        {
            if (aType == typeof(GameObject) || typeof(Component).IsAssignableFrom(aType))
            {
                Engine.sTemplateBuildDepth++;
                try
                {
                    GameObject go = new GameObject(aName);
                    if (aType == typeof(GameObject)) return go;
                    if (aType.IsAbstract || aType == typeof(Component) || aType == typeof(Behaviour) || aType == typeof(MonoBehaviour)) return null;
                    return aType == typeof(Transform) ? go.transform : go.AddComponent(aType);
                }
                finally
                {
                    Engine.sTemplateBuildDepth--;
                }
            }
            if (aType.IsAbstract || aType == typeof(Object)) return null;
            Object lAsset = (Object)Activator.CreateInstance(aType, true);
            lAsset.name = aName;
            return lAsset;
        }

        public static T[] LoadAll<T>(string path) where T : Object => new T[0];

        /// Every live object of the type, active or not (prefab templates and placeholders are not included).
        public static Object[] FindObjectsOfTypeAll(Type type) => Engine.FindLive(type, true).ToArray();
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            List<T> lFound = new List<T>();
            foreach (Object o in Engine.FindLive(typeof(T), true)) lFound.Add((T)o);
            return lFound.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }
        public static void UnloadAsset(Object assetToUnload) { }

        internal static void Reset() => sPlaceholders.Clear();
    }
}
