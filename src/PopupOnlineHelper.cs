/*
 * Shows a one-button message popup that slides in from above and whose text survives restarts.
 * Each message shown is written to the OnlinePopup player preference. It is removed only when
 * ConfirmOk is pressed, so Start shows it again if the game was closed before the player
 * acknowledged it. Messages come either as free text or as a 1-based index into the preset labels,
 * with optional extra text appended.
 */
using UnityEngine;
using System.Collections;

public class PopupOnlineHelper : MonoBehaviour
{
    public static PopupOnlineHelper Instance;

    public UILabel PopupMessageLabel;
    public UI2DSprite ScreenReference;
    public UIWidget BoxReference;

    public TweenPosition PopupTween;
    public UI2DSprite PopupSprite;
    public UIButton[] PopupButtons;
    public GameObject PopupDefaultButton;

    public UILabel[] PopupReferenceMessages;

    private GameObject mHoveredObject;
    private GameObject mDefaultNavObject;
    private bool mIsPopupShowed;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        PopupTween.enabled = false;

        PopupSprite.width = BoxReference.width;
        PopupSprite.height = BoxReference.height;

        PopupTween.transform.localPosition = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;

        GetComponent<UIPanel>().enabled = true;
        this.gameObject.SetActive(false);

        mIsPopupShowed = false;
        // A non-empty saved message means the last popup was never confirmed.
        if(PlayerPrefs.GetString("OnlinePopup", string.Empty) != string.Empty)
        {
            ShowPopup(PlayerPrefs.GetString("OnlinePopup"));
        }
    }

    public void ShowPopup(int aMessageIndex, string aExtraInfo = "")
    {
        // The index is 1-based. With three preset labels, 1 to 3 pick entries 0 to 2, while 0 or 4
        // return with nothing shown.
        if (aMessageIndex <= 0 || aMessageIndex > PopupReferenceMessages.Length)
        {
            return;
        }

        ShowPopup(PopupReferenceMessages[aMessageIndex - 1].text + aExtraInfo);
    }

    public void ShowPopup(string aMessage)
    {
        // Text and saved preference are updated before the active check. A message arriving while
        // the popup is open therefore replaces the text without replaying the slide.
        PopupMessageLabel.text = aMessage;
        PlayerPrefs.SetString("OnlinePopup", aMessage);

        if (this.gameObject.activeInHierarchy)
            return;

        mIsPopupShowed = true;
        mDefaultNavObject = UICamera.defaultNavigationObject;
        mHoveredObject = UICamera.hoveredObject;
        PopupSprite.width = BoxReference.width;
        PopupSprite.height = BoxReference.height;
        
        this.gameObject.SetActive(true);

        PopupTween.transform.localPosition = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;

        NGameConstants.GameConstants.ForceHoverSelectGO(PopupDefaultButton);
        EnableOrDisablePopupButtons(false);
        // Slides from one screen height above the reference down onto it, with the buttons
        // disabled until the tween's duration has passed.
        PopupTween.from = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
        PopupTween.to = ScreenReference.transform.localPosition;
        PopupTween.ResetAndPlayForward();

        StartCoroutine(CoWaitAndEnablePopupButtons(PopupTween.duration));
    }

    private IEnumerator CoWaitAndEnablePopupButtons(float aDelay)
    {
        yield return new WaitForSeconds(aDelay);

        EnableOrDisablePopupButtons(true);
    }
    
    public void ConfirmOk()
    {
        // The key is deleted first, so a restart during the slide-out won't show the message
        // again.
        PlayerPrefs.DeleteKey("OnlinePopup");
        EnableOrDisablePopupButtons(false);
        PopupTween.from = PopupTween.transform.localPosition;
        PopupTween.to = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
        PopupTween.ResetAndPlayForward();

        StartCoroutine(CoWaitAndConfirm(PopupTween.duration));
    }

    private IEnumerator CoWaitAndConfirm(float aDelay)
    {
        yield return new WaitForSeconds(aDelay);
        // Hands focus back to what was selected before opening, but only for non-mouse input.
        if (!InputManager.Instance.IsCurrentControlTypeMouse() && mHoveredObject != null)
        {
            NGameConstants.GameConstants.ForceHoverSelectGO(mHoveredObject);
            UICamera.defaultNavigationObject = mDefaultNavObject;
            mHoveredObject = null;
        }
        mIsPopupShowed = false;
        this.gameObject.SetActive(false);
    }

    private void EnableOrDisablePopupButtons(bool aEnable)
    {
        for (int index = 0; index < PopupButtons.Length; index++)
        {
            PopupButtons[index].isEnabled = aEnable;
        }
        NGameConstants.GameConstants.ForceHoverSelectGO(PopupDefaultButton);
    }

    public bool IsPopupShowed()
    {
        return mIsPopupShowed;
    }
}
