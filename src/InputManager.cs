/*
 * The game's input layer over Unity's Input: the game asks for actions (advance text, confirm,
 * cancel, directions, mouse click, online emoji), never for keys. Lives on the GeneralManager prefab.
 * Key map (pad: any joystick's buttons, and the stick through the Horizontal/Vertical axes):
 *   advance text   Return, KeypadEnter, Space, pad A (button 0), or the left mouse button (mouse allowed)
 *   confirm        Return, KeypadEnter, Space, pad A
 *   cancel         Escape, Backspace in menus (EInputMode.Normal); Backspace in InGameSchool; pad B (button 1)
 *   pause          Escape or pad Start (button 7) in InGameSchool (PauseHelper)
 *   directions     UpArrow, DownArrow, LeftArrow, RightArrow, the stick
 *   online emojis  Alpha1 Rad, Alpha2 Sexy, Alpha3 Lame, Alpha4 Insult (the first emoji of each)
 * Input is allowed unless IsFullyDisabled (online: every process but the one with focus; NGUI is
 * told too, and then delivers no click, hover or key) or GeneralManager.IsInputLocked; while
 * paused only the pause key works. The mouse is allowed in the shared control mode only. The
 * control type follows the last input: a mouse move or click makes it Mouse, a pad button or a
 * joystick axis Controller, a key Keyboard.
 */
using UnityEngine;
using NGameConstants;

public class InputManager : MonoBehaviour
{
    private enum EControlType
    {
        Mouse,
        Keyboard,
        Controller
    }

    public static InputManager Instance;

    private static readonly KeyCode[] ADVANCE_KEYS = { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.Space, KeyCode.JoystickButton0 };
    private static readonly KeyCode[] CONFIRM_KEYS = { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.Space, KeyCode.JoystickButton0 };
    private static readonly KeyCode[] CANCEL_KEYS_NORMAL = { KeyCode.Escape, KeyCode.Backspace, KeyCode.JoystickButton1 };
    private static readonly KeyCode[] CANCEL_KEYS_INGAME = { KeyCode.Backspace, KeyCode.JoystickButton1 };
    private static readonly KeyCode[] PAUSE_KEYS = { KeyCode.Escape, KeyCode.JoystickButton7 };
    private static readonly KeyCode[] DIRECTION_KEYS = { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow };
    private static readonly KeyCode[] EMOJI_KEYS = { KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4 };

    public bool IsFullyDisabled
    {
        get { return iIsFullyDisabled; }
        set
        {
            iIsFullyDisabled = value;
            UICamera.ignoreAllEvents = value;
            UpdateInputAllowedState();
        }
    }
    private bool iIsFullyDisabled;

    private EInputMode mInputMode = EInputMode.Normal;
    private EControlType mControlType = EControlType.Mouse;
    private bool mInputAllowed = true;
    private bool mMouseAllowed = true;
    private Vector3 mLastMousePosition;
    private bool mJoystickAxisWasPushed;
    private bool mJoystickAxisPushedThisFrame;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        mLastMousePosition = Input.mousePosition;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    void Update()
    {
        bool lJoystickAxisPushed = GetNumberOfConnectedControllers() > 0 && !IsAnyKeyHeld(DIRECTION_KEYS) &&
                                   (Input.GetAxisRaw("Horizontal") != 0f || Input.GetAxisRaw("Vertical") != 0f);
        mJoystickAxisPushedThisFrame = lJoystickAxisPushed && !mJoystickAxisWasPushed;
        mJoystickAxisWasPushed = lJoystickAxisPushed;

        if (Input.mousePosition != mLastMousePosition || Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
        {
            SetControlType(EControlType.Mouse);
        }
        else if (mJoystickAxisPushedThisFrame || IsAnyPadButtonDown())
        {
            SetControlType(EControlType.Controller);
        }
        else if (Input.anyKeyDown)
        {
            SetControlType(EControlType.Keyboard);
        }
        mLastMousePosition = Input.mousePosition;
    }

    #region State

    public void SetInputMode(EInputMode aInputMode)
    {
        mInputMode = aInputMode;
    }

    public void UpdateInputAllowedState()
    {
        bool lIsLocked = GeneralManager.Instance != null && GeneralManager.Instance.IsInputLocked;
        mInputAllowed = !iIsFullyDisabled && !lIsLocked;
        mMouseAllowed = GeneralManager.Instance == null || GeneralManager.Instance.CurrentInputControlMode == EInputControlMode.Share;
    }

    /// <summary>
    /// Allows input until the next UpdateInputAllowedState, whoever has the focus (results page).
    /// </summary>
    public void ForceOverrideSetInputAllowed()
    {
        mInputAllowed = true;
    }

    /// <summary>
    /// Gives NGUI the current control type; aForceMouse first makes it the mouse.
    /// </summary>
    public void UpdateUiCamera(bool aForceMouse)
    {
        if (aForceMouse)
        {
            mControlType = EControlType.Mouse;
        }
        switch (mControlType)
        {
            case EControlType.Mouse:
                UICamera.currentScheme = UICamera.ControlScheme.Mouse;
                break;
            case EControlType.Keyboard:
                UICamera.currentScheme = UICamera.ControlScheme.Keyboard;
                break;
            case EControlType.Controller:
                UICamera.currentScheme = UICamera.ControlScheme.Controller;
                break;
        }
    }

    public bool IsCurrentControlTypeMouse()
    {
        return mControlType == EControlType.Mouse;
    }

    public bool IsCurrentControlTypeController()
    {
        return mControlType == EControlType.Controller;
    }

    public bool IsMouseAllowed()
    {
        return IsGameInputAllowed() && mMouseAllowed && IsCurrentControlTypeMouse();
    }

    public int GetNumberOfConnectedControllers()
    {
        int lCount = 0;
        string[] lNames = Input.GetJoystickNames();
        for (int i = 0; i < lNames.Length; i++)
        {
            if (!string.IsNullOrEmpty(lNames[i]))
            {
                lCount++;
            }
        }
        return lCount;
    }

    private void SetControlType(EControlType aControlType)
    {
        if (mControlType != aControlType)
        {
            mControlType = aControlType;
            UpdateUiCamera(false);
        }
    }

    private bool IsGameInputAllowed()
    {
        return mInputAllowed && (PauseHelper.Instance == null || !PauseHelper.Instance.IsPaused());
    }

    #endregion

    #region Actions

    public bool IsAdvanceTextKeyDown()
    {
        return (IsGameInputAllowed() && IsAnyKeyDown(ADVANCE_KEYS)) || IsMouseButtonDown();
    }

    public bool IsConfirmKeyDown()
    {
        return IsGameInputAllowed() && IsAnyKeyDown(CONFIRM_KEYS);
    }

    public bool IsCancelKeyDown()
    {
        return IsGameInputAllowed() && IsAnyKeyDown(mInputMode == EInputMode.InGameSchool ? CANCEL_KEYS_INGAME : CANCEL_KEYS_NORMAL);
    }

    public bool IsPauseKeyDown()
    {
        return mInputAllowed && mInputMode == EInputMode.InGameSchool && IsAnyKeyDown(PAUSE_KEYS);
    }

    /// <summary>
    /// aOnlyOnPress: only the frame the key goes down or the stick is pushed; otherwise while it is held.
    /// </summary>
    public bool IsDirectionPressedUp(bool aOnlyOnPress)
    {
        return IsGameInputAllowed() && (aOnlyOnPress ? Input.GetKeyDown(KeyCode.UpArrow) : Input.GetKey(KeyCode.UpArrow)) || IsStickPushed(aOnlyOnPress, 1f);
    }

    public bool IsDirectionPressedDown(bool aOnlyOnPress)
    {
        return IsGameInputAllowed() && (aOnlyOnPress ? Input.GetKeyDown(KeyCode.DownArrow) : Input.GetKey(KeyCode.DownArrow)) || IsStickPushed(aOnlyOnPress, -1f);
    }

    /// <summary>The stick pushed (aOnlyOnPress: this frame) up (aSign 1) or down (-1).</summary>
    private bool IsStickPushed(bool aOnlyOnPress, float aSign)
    {
        return IsGameInputAllowed() && (aOnlyOnPress ? mJoystickAxisPushedThisFrame : mJoystickAxisWasPushed) && Input.GetAxisRaw("Vertical") * aSign > 0f;
    }

    public bool IsAnyDirectionKeyDown()
    {
        return IsAnyDirectionKeyDownFromKeyboard() || IsAnyDirectionKeyDownFromAnyJoystickAxis();
    }

    public bool IsAnyDirectionKeyDownFromKeyboard()
    {
        return IsGameInputAllowed() && IsAnyKeyDown(DIRECTION_KEYS);
    }

    public bool IsAnyDirectionKeyDownFromAnyJoystickAxis()
    {
        return IsGameInputAllowed() && mJoystickAxisPushedThisFrame;
    }

    public bool IsMouseButtonDown()
    {
        return IsGameInputAllowed() && mMouseAllowed && Input.GetMouseButtonDown(0);
    }

    /// <summary>
    /// Online only, whoever has the focus: the id of the emoji whose key went down, or -1. The id
    /// counts through GeneralManager's Rad, Sexy, Lame and Insult sprites laid end to end.
    /// </summary>
    public int GetOnlineEmojiSent()
    {
        if (!GeneralManager.Instance.IsInOnlineMode)
        {
            return -1;
        }
        int[] lCategoryLengths =
        {
            GeneralManager.Instance.Online_Emojis_Rad.Length,
            GeneralManager.Instance.Online_Emojis_Sexy.Length,
            GeneralManager.Instance.Online_Emojis_Lame.Length,
            GeneralManager.Instance.Online_Emojis_Insult.Length
        };
        int lFirstId = 0;
        for (int i = 0; i < EMOJI_KEYS.Length; i++)
        {
            if (Input.GetKeyDown(EMOJI_KEYS[i]))
            {
                return lFirstId;
            }
            lFirstId += lCategoryLengths[i];
        }
        return -1;
    }

    private bool IsAnyKeyDown(KeyCode[] aKeys)
    {
        for (int i = 0; i < aKeys.Length; i++)
        {
            if (Input.GetKeyDown(aKeys[i]))
            {
                return true;
            }
        }
        return false;
    }

    private bool IsAnyPadButtonDown()
    {
        for (KeyCode lKey = KeyCode.JoystickButton0; lKey <= KeyCode.JoystickButton19; lKey++)
        {
            if (Input.GetKeyDown(lKey))
            {
                return true;
            }
        }
        return false;
    }

    private bool IsAnyKeyHeld(KeyCode[] aKeys)
    {
        for (int i = 0; i < aKeys.Length; i++)
        {
            if (Input.GetKey(aKeys[i]))
            {
                return true;
            }
        }
        return false;
    }

    #endregion
}
