// Stand-in for NGUI: UICamera, the event system. It reads no real pointer; the start delivers clicks and
// hovers through Notify, and the game moves hover and selection itself. Keyboard is the project's extra scheme.
using System;
using System.Reflection;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ControlScheme
    {
        Mouse,
        Touch,
        Controller,
        Keyboard,
    }

    /// <summary>A pointer (mouse, touch or controller) and the object it is on.</summary>
    public class MouseOrTouch
    {
        public GameObject current;
    }

    public delegate void KeyCodeDelegate(GameObject aGo, KeyCode aKey);

    /// <summary>The controller's pointer: the object that pad/keyboard navigation is on.</summary>
    public static MouseOrTouch controller = new MouseOrTouch();

    /// <summary>Called for each key sent to an object (nobody sets it in the game).</summary>
    public static KeyCodeDelegate onKey;

    public static ControlScheme currentScheme = ControlScheme.Mouse;

    /// <summary>While set, the player's clicks, hovers and keys reach no object (the game's input lock sets it).</summary>
    public static bool ignoreAllEvents;

    public static GameObject selectedObject;

    /// <summary>The object navigation starts from when nothing is selected.</summary>
    public static GameObject defaultNavigationObject;

    static GameObject mHoveredObject;

    /// <summary>The object under the pointer; changing it sends OnHover(false) to the old object and OnHover(true) to the new one.</summary>
    public static GameObject hoveredObject
    {
        get { return mHoveredObject; }
        set
        {
            if (mHoveredObject == value)
            {
                return;
            }
            GameObject lOld = mHoveredObject;
            mHoveredObject = value;
            if (lOld != null)
            {
                Notify(lOld, "OnHover", false);
            }
            if (value != null)
            {
                Notify(value, "OnHover", true);
            }
        }
    }

    public static void SetHoveredObjectToNull()
    {
        hoveredObject = null;
    }

    /// <summary>
    /// Sends the message aFuncName (with aObj as its argument, if the method takes one) to every
    /// component of an active object, as Unity's SendMessage does (what a receiver throws is logged,
    /// and the others still get the message). OnHover(true) also makes the
    /// object the hovered one and OnHover(false) to the hovered object clears it (the caller sends
    /// OnHover(false) to the previous object itself).
    /// </summary>
    public static void Notify(GameObject aGo, string aFuncName, object aObj)
    {
        if (aGo == null || !aGo.activeInHierarchy)
        {
            return;
        }
        if (aFuncName == "OnHover" && aObj is bool)
        {
            if ((bool)aObj)
            {
                mHoveredObject = aGo;
            }
            else if (mHoveredObject == aGo)
            {
                mHoveredObject = null;
            }
        }
        foreach (MonoBehaviour lComponent in aGo.GetComponents<MonoBehaviour>())
        {
            MethodInfo lMethod = FindMessage(lComponent.GetType(), aFuncName);
            if (lMethod != null)
            {
                object[] lArgs = lMethod.GetParameters().Length == 0 ? null : new object[] { aObj };
                try
                {
                    lMethod.Invoke(lComponent, lArgs);
                }
                catch (TargetInvocationException lException)
                {
                    Debug.LogException(lException.InnerException);
                }
            }
        }
    }

    static MethodInfo FindMessage(Type aType, string aFuncName)
    {
        for (Type lType = aType; lType != null && lType != typeof(MonoBehaviour); lType = lType.BaseType)
        {
            foreach (MethodInfo lMethod in lType.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (lMethod.Name == aFuncName && lMethod.GetParameters().Length <= 1)
                {
                    return lMethod;
                }
            }
        }
        return null;
    }
}
