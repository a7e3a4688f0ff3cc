// Stand-in for the Unity engine: UnityEngine.Object (identity, destroyed-equals-null, Instantiate/Destroy/Find) and the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int sNextId;
        private readonly int mInstanceId = --sNextId;
        private string mName = string.Empty;
        internal bool mDestroyed;

        public virtual string name { get => mName; set => mName = value; }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() => mInstanceId;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object aOther) => aOther is Object o ? this == o : aOther == null && mDestroyed;
        public override int GetHashCode() => mInstanceId;

        private static bool IsNull(Object o) => o is null || o.mDestroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool lANull = IsNull(a), lBNull = IsNull(b);
            if (lANull || lBNull) return lANull && lBNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        // ---- Instantiate ----
        public static Object Instantiate(Object original) => Serializer.Instantiate(original, null);
        public static Object Instantiate(Object original, Transform parent) => Serializer.Instantiate(original, parent);
        /// <summary>
        /// instantiateInWorldSpace is ignored, whereas Unity uses it to choose between keeping the
        /// world position and placing the copy relative to the parent.
        /// </summary>
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Serializer.Instantiate(original, parent);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
            => Serializer.Instantiate(original, null, true, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
            => Serializer.Instantiate(original, parent, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Serializer.Instantiate(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Serializer.Instantiate(original, parent);

        // ---- Destroy ----
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.QueueDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
        /// <summary>
        /// allowDestroyingAssets is ignored; Unity refuses to destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => DestroyImmediate(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.mDontDestroyOnLoad = true;
        }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object
        {
            T[] lFound = FindObjectsOfType<T>();
            return lFound.Length > 0 ? lFound[0] : null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> lFound = new List<T>();
            foreach (Object o in Engine.FindLive(typeof(T), false)) lFound.Add((T)o);
            return lFound.ToArray();
        }
        public static Object FindObjectOfType(Type type)
        {
            Object[] lFound = FindObjectsOfType(type);
            return lFound.Length > 0 ? lFound[0] : null;
        }
        public static Object[] FindObjectsOfType(Type type) => Engine.FindLive(type, false).ToArray();
    }

    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// These inspector attributes drop their arguments, while Unity keeps them in public fields
    /// such as header, tooltip, min and max.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
