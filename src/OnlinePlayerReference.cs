/*
 * Drives one player slot in an online lobby list. Awake caches this slot's labels, buttons and
 * ready sprite, plus the ReadyButton of the first four children of the shared parent.
 * SetLobbyPlayer binds a LobbyPlayer_Specific and shows a remove button for a player with
 * authority, or a kick button when viewed by the server. Ready and kick clicks are forwarded to
 * the bound player. The button captions come from scene labels and are read again one frame later,
 * so a caption left empty earlier is filled in then. OnEnable hides the buttons and OnDisable
 * clears the binding so the slot can be reused.
 */
using UnityEngine;
using System.Collections;

public class OnlinePlayerReference : MonoBehaviour
{
  public Sprite ReadyOkSprite;
  public Sprite ReadyNoSprite;

  #region private
  private LobbyPlayer_Specific mThisPlayer;
  private UILabel mClientLabel;
  private UILabel mClientName;
  private GameObject mKickPlayerButton;
  private UILabel mKickPlayerButtonLabel;
  private GameObject mReadyButton;
  private UI2DSprite mReadyUISprite;
  private UIButton[] mPlayersReadyButtons;
  private bool mHasAuthority;
  private bool mIsServer;
  private string mRemoveString = string.Empty;
  private string mKickString = string.Empty;
  private bool mRemovePending;
  private bool mKickPending;
  private string mOriginalName = "Player";
  #endregion

  #region Unity Functions
  private void Awake()
  {
    mClientName = transform.GetComponent<UILabel>();
    mOriginalName = mClientName.text;

    mClientLabel = transform.Find("ClientLabel").GetComponent<UILabel>();

    mKickPlayerButton = transform.Find("KickButton").gameObject;
    // The kick caption label may be any of four child names; the first one found, checked from
    // KickLabel1 to KickLabel4, is used.
    Transform kickLabel = mKickPlayerButton.transform.Find("KickLabel1");
    if (kickLabel == null)
    {
      kickLabel = mKickPlayerButton.transform.Find("KickLabel2");
    }
    if (kickLabel == null)
    {
      kickLabel = mKickPlayerButton.transform.Find("KickLabel3");
    }
    if (kickLabel == null)
    {
      kickLabel = mKickPlayerButton.transform.Find("KickLabel4");
    }

    mKickPlayerButtonLabel = kickLabel.GetComponent<UILabel>();

    mReadyButton = transform.Find("ReadyButton").gameObject;
    mReadyUISprite = transform.Find("ReadySprite").GetComponent<UI2DSprite>();

    // Each slot holds all four ready buttons, so a click in any slot can disable or enable the
    // ready buttons of every slot. The parent needs at least four children, each with a
    // ReadyButton child.
    mPlayersReadyButtons = new UIButton[4];
    for (int i = 0; i < 4; i++)
    {
        mPlayersReadyButtons[i] = transform.parent.GetChild(i).Find("ReadyButton").GetComponent<UIButton>();
    }
  }

  private void Start()
  {
    mRemoveString = GameObject.Find("RemoveLabelReference").GetComponent<UILabel>().text;
    mKickString = GameObject.Find("KickLabelReference").GetComponent<UILabel>().text;
    // The captions read above may still be empty. CoGetStrings reads them again one frame later.
    StartCoroutine(CoGetStrings());
  }

  private IEnumerator CoGetStrings()
  {
    yield return null;

    mRemoveString = GameObject.Find("RemoveLabelReference").GetComponent<UILabel>().text;
    mKickString = GameObject.Find("KickLabelReference").GetComponent<UILabel>().text;
    // The pending flags mark a caption that was set while its string was still empty. The
    // now-known text is written once and the flag is cleared.
    if (mRemovePending)
    {
      mRemovePending = false;
      mKickPlayerButtonLabel.text = mRemoveString;
    }
    if (mKickPending)
    {
      mKickPending = false;
      mKickPlayerButtonLabel.text = mKickString;
    }
  }
  #endregion

  #region Public
  /// <summary>
  /// Authority is checked first, so a server viewing its own player gets the remove caption, not
  /// kick. Only the authority player gets a visible ready button.
  /// </summary>
  public void SetLobbyPlayer(LobbyPlayer_Specific aPlayer)
  {
    mIsServer = aPlayer.isServer;
    mHasAuthority = aPlayer.hasAuthority;

    if (mHasAuthority)
    {
      mKickPlayerButton.SetActive(true);
      mKickPlayerButtonLabel.text = mRemoveString;
      // An empty string means Start has not supplied the caption yet. The flag tells CoGetStrings
      // to apply it.
      if (mRemoveString == string.Empty)
      {
        mRemovePending = true;
      }
      mReadyButton.SetActive(true);
    }
    else if (mIsServer)
    {
      mKickPlayerButton.SetActive(true);
      mKickPlayerButtonLabel.text = mKickString;
      if (mKickString == string.Empty)
      {
        mKickPending = true;
      }
    }

    mThisPlayer = aPlayer;
  }

  public LobbyPlayer_Specific GetLobbyPlayer()
  {
    return mThisPlayer;
  }

  public string GetClientTag()
  {
    return mClientLabel.text;
  }

  public string GetClientName()
  {
    return mClientName.text;
  }

  /// <summary>
  /// All ready buttons are disabled before the toggle. They stay disabled until EnableReadyButtons
  /// is called. If no player is bound, the error is logged and popup 15 is shown instead.
  /// </summary>
  public void OnClickReady()
  {
    if (mThisPlayer == null)
    {
      GeneralManager.Instance.LogToFileOrConsole("ERROR ACCESSING PLAYER");
      if (PopupOnlineHelper.Instance != null)
      {
        PopupOnlineHelper.Instance.ShowPopup(15);
      }
      return;
    }
    DisableReadyButtons();
    mThisPlayer.TogglePlayerReady();
  }

  public void DisableReadyButtons()
  {
    UICamera.SetHoveredObjectToNull();
    for (int i = 0; i < mPlayersReadyButtons.Length; i++)
    {
        mPlayersReadyButtons[i].isEnabled = false;
    }
    UICamera.SetHoveredObjectToNull();
  }

  public void EnableReadyButtons()
  {
    UICamera.SetHoveredObjectToNull();
    for (int i = 0; i < mPlayersReadyButtons.Length; i++)
    {
        mPlayersReadyButtons[i].isEnabled = true;
    }
    UICamera.SetHoveredObjectToNull();
  }

  public void ShowReadyState(bool aIsReady)
  {
    if (aIsReady)
    {
      mReadyUISprite.sprite2D = ReadyOkSprite;
    }
    else
    {
      mReadyUISprite.sprite2D = ReadyNoSprite;
    }
  }
  /// <summary>
  /// Compares sprite references, so this is true only while ReadyOkSprite is assigned.
  /// </summary>
  public bool IsShowingReady()
  {
    return mReadyUISprite.sprite2D == ReadyOkSprite;
  }

  public void KickPlayer()
  {
    if (mThisPlayer == null)
    {
      GeneralManager.Instance.LogToFileOrConsole("ERROR ACCESSING PLAYER");
      if (PopupOnlineHelper.Instance != null)
      {
        PopupOnlineHelper.Instance.ShowPopup(15);
      }
      return;
    }
    mThisPlayer.OnRemovePlayerClick();
  }

  /// <summary>
  /// Repeats the kick-button branch of SetLobbyPlayer, using the flags it stored, and leaves the
  /// ready button as it is.
  /// </summary>
  public void CheckEnableRemoveButton_Solo()
  {
    if (mHasAuthority)
    {
      mKickPlayerButton.SetActive(true);
      mKickPlayerButtonLabel.text = mRemoveString;
      if (mRemoveString == string.Empty)
      {
        mRemovePending = true;
      }
    }
    else if (mIsServer)
    {
      mKickPlayerButton.SetActive(true);
      mKickPlayerButtonLabel.text = mKickString;
      if (mKickString == string.Empty)
      {
        mKickPending = true;
      }
    }
  }

  public void CheckDisableRemoveButton_Solo()
  {
    // Together the two branches hide the button unless the viewer is the server and has no
    // authority. For example, isServer true and hasAuthority false keeps it visible. Any other
    // combination hides it.
    if ((!mIsServer) && (!mHasAuthority))
    {
      mKickPlayerButton.SetActive(false);
    }
    else if (mHasAuthority)
    {
      mKickPlayerButton.SetActive(false);
    }
  }
  #endregion

  #region Unity Functions
  private void OnEnable()
  {
    // Buttons stay hidden until SetLobbyPlayer or CheckEnableRemoveButton_Solo shows them.
    mKickPlayerButton.SetActive(false);
    mReadyButton.SetActive(false);
  }

  private void OnDisable()
  {
    // Restores the name captured in Awake and clears the flags, so a later bind starts from a
    // blank slot.
    mThisPlayer = null;
    mClientLabel.text = string.Empty;
    mClientName.text = mOriginalName;
    mIsServer = false;
    mHasAuthority = false;
  }
  #endregion
}
