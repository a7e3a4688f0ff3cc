/*
 * Mirrors a button in online play. While enabled in online mode the button is registered with
 * GeneralManager under its object's name (unique in the loaded scenes), so that a click from
 * another peer finds it; a click made here goes to the other peers through the local online
 * player (OnlinePlayer.N_OnClickButton), whose Rpc clicks the same button there. For buttons whose
 * handler does not send its own N_* call.
 */
using UnityEngine;

public class OnlineButton : MonoBehaviour
{
    private UIButton mButton;
    private bool mIsRegistered = false;

    #region Unity Functions

    void Awake()
    {
        mButton = GetComponent<UIButton>();
    }

    void OnEnable()
    {
        if (GeneralManager.Instance != null && GeneralManager.Instance.IsInOnlineMode)
        {
            GeneralManager.Instance.RegisterOnlineButton(gameObject.name, mButton);
            mIsRegistered = true;
        }
    }

    void OnDisable()
    {
        // Leaving online mode drops the whole registry.
        if (mIsRegistered && GeneralManager.Instance != null && GeneralManager.Instance.IsInOnlineMode)
        {
            GeneralManager.Instance.UnregisterOnlineButton(gameObject.name);
        }
        mIsRegistered = false;
    }

    #endregion

    /// <summary>
    /// NGUI: the player of this process clicked the button (a click sent by another peer calls
    /// UIButton.OnClick directly and does not come here). The button's own handler runs first and may
    /// have hidden it already (unregistering it), so online mode is checked rather than the registry.
    /// </summary>
    void OnClick()
    {
        if (GeneralManager.Instance.IsInOnlineMode && mButton.isEnabled && GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_OnClickButton(Network.player.guid, gameObject.name);
        }
    }
}
