// Stand-in for the Unity engine: MonoBehaviour, coroutines and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken, mStarted, mEnabledState;

        public bool useGUILayout { get; set; } = true;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo lMethod = Engine.FindCoroutineMethod(GetType(), methodName, value);
            if (lMethod == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator lRoutine;
            try
            {
                lRoutine = (IEnumerator)lMethod.Invoke(this, lMethod.GetParameters().Length == 0 ? null : new object[] { value });
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
                return null;
            }
            return Engine.StartCoroutine(this, lRoutine, methodName);
        }
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.mMethodName == methodName);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, c => c.mRoot == routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, c => c == routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this, c => true);

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal string mMethodName;
        internal IEnumerator mRoot;
        internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal bool mDone;
        internal object mWait;
        internal int mWaitFrame;
        internal bool mWaitInEof;
        internal double mWaitUntil;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float mSeconds;
        private double mUntil = -1;
        public WaitForSecondsRealtime(float time) { mSeconds = time; }
        public override bool keepWaiting
        {
            get
            {
                if (mUntil < 0) mUntil = Time.sUnscaledTime + mSeconds;
                if (Time.sUnscaledTime + 1e-5 < mUntil) return true;
                mUntil = -1;
                return false;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> mPredicate;
        public WaitUntil(Func<bool> predicate) { mPredicate = predicate; }
        public override bool keepWaiting => !mPredicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> mPredicate;
        public WaitWhile(Func<bool> predicate) { mPredicate = predicate; }
        public override bool keepWaiting => mPredicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool mIsDone;
        internal float mProgress;
        internal string mSceneName;
        public bool isDone => mIsDone;
        public float progress => mProgress;
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        /// <summary>
        /// A handler added after Complete has run is never called in this stub, unlike Unity, which
        /// calls a handler added to an already finished operation at once.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Complete() { mIsDone = true; mProgress = 1f; completed?.Invoke(this); }
    }
}
