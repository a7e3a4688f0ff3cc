// Stand-in for NGUI: UICamera, the event system. It reads no real pointer; the start delivers clicks and
// hovers through Notify, and the game moves hover and selection itself. Keyboard is the project's extra scheme.
// While the scheme is not the mouse, the arrow keys and the stick move the controller's object (UIKeyNavigation)
// and the submit key clicks it.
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
            if (value != null && value.GetComponent<UIKeyNavigation>() != null)
            {
                controller.current = value;
            }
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

    static GameObject mPressed;
    static bool mStickWasPushed;

    /// <summary>
    /// NGUI's keyboard and controller input, while the control scheme is not the mouse and events are not ignored: an
    /// arrow key or a push of the stick ("Horizontal"/"Vertical") moves the controller's object; the submit key (Return,
    /// or a pad's button 0) clicks it on release, if it was the controller's object when the key went down.
    /// </summary>
    void Update()
    {
        Vector2 lStick = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
        bool lStickPushed = lStick != Vector2.zero && !mStickWasPushed;
        mStickWasPushed = lStick != Vector2.zero;
        if (currentScheme == ControlScheme.Mouse || ignoreAllEvents)
        {
            mPressed = null;
            return;
        }
        KeyCode lKey = KeyCode.None;
        foreach (KeyCode lArrow in new[] { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow })
        {
            if (Input.GetKeyDown(lArrow))
            {
                lKey = lArrow;
            }
        }
        if (lKey == KeyCode.None && lStickPushed)
        {
            lKey = Mathf.Abs(lStick.y) >= Mathf.Abs(lStick.x) ? (lStick.y > 0f ? KeyCode.UpArrow : KeyCode.DownArrow) : (lStick.x > 0f ? KeyCode.RightArrow : KeyCode.LeftArrow);
        }
        if (lKey != KeyCode.None)
        {
            Navigate(lKey);
        }
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.JoystickButton0))
        {
            mPressed = UIKeyNavigation.IsNavigable(controller.current) ? controller.current : null;
        }
        else if ((Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.JoystickButton0)) && mPressed != null)
        {
            GameObject lClicked = mPressed;
            mPressed = null;
            if (lClicked == controller.current && UIKeyNavigation.IsNavigable(lClicked))
            {
                if (onKey != null)
                {
                    onKey(lClicked, KeyCode.Return);
                }
                Notify(lClicked, "OnClick", null);
            }
        }
    }

    /// <summary>
    /// Moves the controller's object by an arrow key: along its UIKeyNavigation, or, with none yet, to
    /// defaultNavigationObject (else the first navigable object that starts selected).
    /// The new object is hovered and selected, with the OnHover and OnSelect messages.
    /// </summary>
    static void Navigate(KeyCode aKey)
    {
        GameObject lFrom = UIKeyNavigation.IsNavigable(controller.current) ? controller.current : null;
        GameObject lTarget = lFrom != null ? lFrom.GetComponent<UIKeyNavigation>().GetTarget(aKey) : null;
        if (lFrom == null)
        {
            lTarget = UIKeyNavigation.IsNavigable(defaultNavigationObject) ? defaultNavigationObject : null;
            for (int i = 0; i < UIKeyNavigation.list.Count && lTarget == null; i++)
            {
                lTarget = UIKeyNavigation.list[i].startsSelected && UIKeyNavigation.IsNavigable(UIKeyNavigation.list[i].gameObject) ? UIKeyNavigation.list[i].gameObject : null;
            }
        }
        if (lTarget == null)
        {
            return;
        }
        if (onKey != null)
        {
            onKey(lFrom != null ? lFrom : lTarget, aKey);
        }
        controller.current = lTarget;
        hoveredObject = lTarget;
        if (selectedObject != lTarget)
        {
            Notify(selectedObject, "OnSelect", false);
            selectedObject = lTarget;
            Notify(lTarget, "OnSelect", true);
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
