// Stand-in for the Unity engine: Component, Behaviour and Transform (local/world placement and the hierarchy).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject => mGameObject;
        public Transform transform => mGameObject?.transform;
        public override string name { get => mGameObject.name; set => mGameObject.name = value; }
        public string tag { get => mGameObject.tag; set => mGameObject.tag = value; }
        public bool CompareTag(string aTag) => mGameObject.tag == aTag;

        public T GetComponent<T>() => mGameObject.GetComponent<T>();
        public Component GetComponent(Type type) => mGameObject.GetComponent(type);
        public Component GetComponent(string type) => mGameObject.GetComponent(type);
        public T[] GetComponents<T>() => mGameObject.GetComponents<T>();
        public Component[] GetComponents(Type type) => mGameObject.GetComponents(type);
        public T GetComponentInChildren<T>() => mGameObject.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => mGameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => mGameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => mGameObject.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) => mGameObject.GetComponentsInChildren(includeInactive, result);
        public T GetComponentInParent<T>() => mGameObject.GetComponentInParent<T>();

        public void SendMessage(string methodName) => mGameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => mGameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => mGameObject.SendMessage(methodName, value, options);
        public void SendMessage(string methodName, SendMessageOptions options) => mGameObject.SendMessage(methodName, options);
        public void BroadcastMessage(string methodName) => mGameObject.BroadcastMessage(methodName);
        public void BroadcastMessage(string methodName, object parameter) => mGameObject.BroadcastMessage(methodName, parameter);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => mGameObject.BroadcastMessage(methodName, parameter, options);
    }

    public class Behaviour : Component
    {
        internal bool mEnabled = true;
        public bool enabled
        {
            get => mEnabled;
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                if (this is MonoBehaviour mb && !mDestroyed) Engine.Sync(mb);
            }
        }
        public bool isActiveAndEnabled => mEnabled && mGameObject != null && mGameObject.activeInHierarchy;
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();
        private Vector3 mLocalPosition;
        private Quaternion mLocalRotation = Quaternion.identity;
        private Vector3 mLocalScale = Vector3.one;

        internal Transform() { }

        public bool hasChanged { get; set; } = true;
        public Vector3 localPosition { get => mLocalPosition; set { mLocalPosition = value; hasChanged = true; } }
        public Quaternion localRotation { get => mLocalRotation; set { mLocalRotation = value; hasChanged = true; } }
        public Vector3 localScale { get => mLocalScale; set { mLocalScale = value; hasChanged = true; } }
        public Vector3 localEulerAngles { get => mLocalRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition);
            set => localPosition = mParent == null ? value : mParent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation;
            set => localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale);
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 lInParent = mLocalRotation * Vector3.Scale(mLocalScale, position) + mLocalPosition;
            return mParent == null ? lInParent : mParent.TransformPoint(lInParent);
        }
        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 lLocal = mParent == null ? position : mParent.InverseTransformPoint(position);
            lLocal = Quaternion.Inverse(mLocalRotation) * (lLocal - mLocalPosition);
            return new Vector3(Div(lLocal.x, mLocalScale.x), Div(lLocal.y, mLocalScale.y), Div(lLocal.z, mLocalScale.z));
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
        public Vector3 TransformVector(Vector3 v) => TransformPoint(v) - TransformPoint(Vector3.zero);
        public Vector3 InverseTransformVector(Vector3 v) => InverseTransformPoint(v) - InverseTransformPoint(Vector3.zero);
        private static float Div(float a, float b) => b == 0f ? 0f : a / b;
        public void Translate(Vector3 d) => localPosition += mParent == null ? rotation * d : Quaternion.Inverse(mParent.rotation) * (rotation * d);
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

        // ---- hierarchy ----
        public Transform parent { get => mParent; set => SetParent(value, true); }
        public Transform root { get { Transform t = this; while (t.mParent != null) t = t.mParent; return t; } }
        public int childCount => mChildren.Count;
        public Transform GetChild(int index) => mChildren[index];
        /// <summary>
        /// A root transform has no sibling order in this stub: GetSiblingIndex gives 0 and
        /// SetSiblingIndex returns without moving it, unlike Unity, where root objects are ordered
        /// among the root objects of their scene and both calls use that order.
        /// </summary>
        public int GetSiblingIndex() => mParent == null ? 0 : mParent.mChildren.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (mParent == null) return;
            mParent.mChildren.Remove(this);
            mParent.mChildren.Insert(Math.Clamp(index, 0, mParent.mChildren.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.mParent) if (t == p) return true; return false; }
        public void DetachChildren() { foreach (Transform c in mChildren.ToArray()) c.SetParent(null, true); }
        public IEnumerator GetEnumerator() => mChildren.ToArray().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, mParent)) return;
            Vector3 lPos = position; Quaternion lRot = rotation; Vector3 lScale = lossyScale;
            List<Transform> lAll = SelfAndDescendants();
            bool[] lWas = Engine.ActiveStates(lAll);
            mParent?.mChildren.Remove(this);
            mParent = parent;
            parent?.mChildren.Add(this);
            if (worldPositionStays)
            {
                rotation = lRot;
                position = lPos;
                Vector3 lParentScale = parent == null ? Vector3.one : parent.lossyScale;
                localScale = new Vector3(Div(lScale.x, lParentScale.x), Div(lScale.y, lParentScale.y), Div(lScale.z, lParentScale.z));
            }
            Engine.ApplyActivation(lAll, lWas);
        }

        public Transform Find(string n)
        {
            Transform lCurrent = this;
            foreach (string lPart in n.Split('/'))
            {
                lCurrent = lCurrent.FindDirectChild(lPart);
                if (lCurrent == null) return null;
            }
            return lCurrent;
        }
        internal Transform FindDirectChild(string aName)
        {
            foreach (Transform c in mChildren) if (!c.mDestroyed && c.mGameObject.name == aName) return c;
            return null;
        }
        internal List<Transform> SelfAndDescendants()
        {
            List<Transform> lAll = new List<Transform>();
            AddTree(lAll);
            return lAll;
        }
        private void AddTree(List<Transform> aList)
        {
            aList.Add(this);
            foreach (Transform c in mChildren) c.AddTree(aList);
        }
    }
}
