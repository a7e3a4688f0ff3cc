/*
 * Mirrors a button in online play. While enabled in online mode the button is registered with
 * GeneralManager under its object's name (unique in the loaded scenes), so that a click from
 * another peer finds it; a click made here goes to the other peers through the local online
 * player (OnlinePlayer.N_OnClickButton), whose Rpc clicks the same button there. For buttons whose
 * handler does not send its own N_* call. A UIEventTrigger on the same object is mirrored the same
 * way for its hover (OnlinePlayer.N_SetUITriggerHover).
 */
using UnityEngine;

public class OnlineButton : MonoBehaviour
{
    private UIButton mButton;
    private UIEventTrigger mTrigger;
    private bool mIsRegistered = false;
    private bool mIsLocalClick = false;

    #region Unity Functions

    void Awake()
    {
        mButton = GetComponent<UIButton>();
        mTrigger = GetComponent<UIEventTrigger>();
        mButton.onClick.Insert(0, new EventDelegate(NoteClick));
    }

    void OnEnable()
    {
        if (GeneralManager.Instance != null && GeneralManager.Instance.IsInOnlineMode)
        {
            GeneralManager.Instance.RegisterOnlineButton(gameObject.name, mButton);
            if (mTrigger != null)
            {
                GeneralManager.Instance.RegisterOnlineUITrigger(gameObject.name, mTrigger);
            }
            mIsRegistered = true;
        }
    }

    void OnDisable()
    {
        // Leaving online mode drops the whole registry.
        if (mIsRegistered && GeneralManager.Instance != null && GeneralManager.Instance.IsInOnlineMode)
        {
            GeneralManager.Instance.UnregisterOnlineButton(gameObject.name);
            if (mTrigger != null)
            {
                GeneralManager.Instance.UnregisterOnlineUITrigger(gameObject.name);
            }
        }
        mIsRegistered = false;
    }

    #endregion

    /// <summary>
    /// First of the button's handlers, so it runs only when the button takes the click, before the
    /// others may disable or hide it. Only the peer with the focus has input: a click here while
    /// input is locked is one that another peer sent.
    /// </summary>
    private void NoteClick()
    {
        mIsLocalClick = !InputManager.Instance.IsFullyDisabled;
    }

    /// <summary>
    /// NGUI: the player of this process clicked the button (a click sent by another peer calls
    /// UIButton.OnClick directly and does not come here); the button's handlers have run.
    /// </summary>
    void OnClick()
    {
        if (mIsLocalClick && GeneralManager.Instance.IsInOnlineMode && GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_OnClickButton(Network.player.guid, gameObject.name);
        }
        mIsLocalClick = false;
    }

    /// <summary>
    /// NGUI: the pointer of this process went over or off the object (a hover sent by another peer
    /// calls UIEventTrigger.OnHover directly and does not come here); only the peer with the focus sends.
    /// </summary>
    void OnHover(bool aIsOver)
    {
        if (mTrigger != null && mIsRegistered && !InputManager.Instance.IsFullyDisabled && GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_SetUITriggerHover(Network.player.guid, gameObject.name, aIsOver);
        }
    }
}
