// Stand-in for NGUI: EventDelegate, a call to a method (by target and name, with parameters) or to a callback.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Calls a named method on a target by reflection, or a stored callback instead; Cache resolves the
/// method on first use and gives one Parameter per declared argument, reusing earlier Parameter
/// objects by position, and setting target or methodName makes it resolve again.
/// </summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    /// <summary>One argument of the method; obj is the inspector's object reference, value overrides it.</summary>
    [Serializable]
    public class Parameter
    {
        public UnityEngine.Object obj;
        [NonSerialized] public Type expectedType = typeof(void);
        [NonSerialized] object mValue;

        public Parameter()
        {
        }

        public Parameter(UnityEngine.Object aObj)
        {
            obj = aObj;
        }

        public object value
        {
            get
            {
                if (mValue != null)
                {
                    return mValue;
                }
                if (expectedType == typeof(GameObject) && obj is Component)
                {
                    return ((Component)obj).gameObject;
                }
                return obj;
            }
            set { mValue = value; }
        }
    }

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [SerializeField] Parameter[] mParameters;

    [NonSerialized] Callback mCachedCallback;
    [NonSerialized] MethodInfo mMethod;
    [NonSerialized] bool mCached;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback aCall)
    {
        mCachedCallback = aCall;
        mCached = true;
    }

    public EventDelegate(MonoBehaviour aTarget, string aMethodName)
    {
        mTarget = aTarget;
        mMethodName = aMethodName;
    }

    public MonoBehaviour target
    {
        get { return mTarget; }
        set { mTarget = value; mCached = false; }
    }

    public string methodName
    {
        get { return mMethodName; }
        set { mMethodName = value; mCached = false; }
    }

    /// <summary>The method's arguments, one per parameter it declares (set their obj or value before Execute).</summary>
    public Parameter[] parameters
    {
        get { Cache(); return mParameters; }
    }

    /// <summary>Calls the method; false when there is nothing to call.</summary>
    public bool Execute()
    {
        Cache();
        if (mCachedCallback != null)
        {
            mCachedCallback();
            return true;
        }
        if (mTarget == null || mMethod == null)
        {
            return false;
        }
        object[] lArgs = null;
        if (mParameters.Length > 0)
        {
            lArgs = new object[mParameters.Length];
            for (int i = 0; i < mParameters.Length; i++)
            {
                lArgs[i] = mParameters[i].value;
            }
        }
        try
        {
            mMethod.Invoke(mTarget, lArgs);
        }
        catch (TargetInvocationException lException)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(lException.InnerException).Throw();
        }
        return true;
    }

    /// <summary>
    /// Runs every delegate of the list in order (a handler may change the list while it runs); what one throws
    /// is logged and the next still runs.
    /// </summary>
    public static void Execute(List<EventDelegate> aList)
    {
        // Entries are not checked for null and none is removed after running, unlike NGUI, which
        // skips null entries and drops one-shot delegates.
        for (int i = 0; i < aList.Count; i++)
        {
            try
            {
                aList[i].Execute();
            }
            catch (Exception lException)
            {
                Debug.LogException(lException);
            }
        }
    }

    public static EventDelegate Add(List<EventDelegate> aList, Callback aCallback)
    {
        EventDelegate lDelegate = new EventDelegate(aCallback);
        aList.Add(lDelegate);
        return lDelegate;
    }

    /// <summary>
    /// Appends even when an equal delegate is already in the list, unlike NGUI, whose Add skips
    /// duplicates.
    /// </summary>
    public static void Add(List<EventDelegate> aList, EventDelegate aDelegate)
    {
        aList.Add(aDelegate);
    }

    /// <summary>Replaces the whole list with one callback.</summary>
    public static EventDelegate Set(List<EventDelegate> aList, Callback aCallback)
    {
        aList.Clear();
        return Add(aList, aCallback);
    }

    void Cache()
    {
        if (mCached)
        {
            return;
        }
        mCached = true;
        mMethod = null;
        Parameter[] lOld = mParameters;
        mParameters = new Parameter[0];
        if (mTarget == null || string.IsNullOrEmpty(mMethodName))
        {
            return;
        }
        for (Type lType = mTarget.GetType(); lType != null && mMethod == null; lType = lType.BaseType)
        {
            foreach (MethodInfo lMethod in lType.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (lMethod.Name == mMethodName)
                {
                    mMethod = lMethod;
                    break;
                }
            }
        }
        if (mMethod == null)
        {
            Debug.LogError("EventDelegate: " + mTarget.GetType() + " has no method " + mMethodName);
            return;
        }
        ParameterInfo[] lInfos = mMethod.GetParameters();
        mParameters = new Parameter[lInfos.Length];
        for (int i = 0; i < lInfos.Length; i++)
        {
            mParameters[i] = (lOld != null && i < lOld.Length && lOld[i] != null) ? lOld[i] : new Parameter();
            mParameters[i].expectedType = lInfos[i].ParameterType;
        }
    }
}
