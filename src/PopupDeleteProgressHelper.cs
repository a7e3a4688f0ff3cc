/*
 * Runs a two-step confirmation before progress is deleted. The first popup slides in from one
 * screen height above ScreenReference. Going on slides it down off the bottom while a confirm
 * popup slides in from the top, and only accepting that one calls DeleteProgress. Every move
 * disables the buttons for the tween's duration and re-enables them in a coroutine. TogglePopup
 * and the cancel key check whether the first button of each set is enabled to tell which stage is
 * showing. Closing restores the hover and navigation targets saved on opening unless the mouse is
 * in use.
 */
using UnityEngine;
using System.Collections;

public class PopupDeleteProgressHelper : MonoBehaviour
{
    public static PopupDeleteProgressHelper Instance;

    public UI2DSprite ScreenReference;
    public UIWidget BoxReference;

    public TweenPosition PopupTween;
    public UI2DSprite PopupSprite;
    public UIButton[] PopupButtons;
    public GameObject PopupDefaultButton;

    public TweenPosition ConfirmPopupTween;
    public UI2DSprite ConfirmPopupSprite;
    public UIButton[] ConfirmPopupButtons;
    public GameObject ConfirmPopupDefaultButton;

    private GameObject mHoveredObject;
    private GameObject mDefaultNavObject;
    private bool mIsPopupShowed;

    void Awake()
    {
        // Set in Awake so other objects can reach the popup before Start hides it.
        Instance = this;
    }

    void Start()
    {
        PopupTween.enabled = false;
        ConfirmPopupTween.enabled = false;

        PopupSprite.width = BoxReference.width;
        PopupSprite.height = BoxReference.height;
        ConfirmPopupSprite.width = BoxReference.width;
        ConfirmPopupSprite.height = BoxReference.height;

        // Both popups start parked one screen height above the reference, the off-screen spot they
        // slide in from and back to.
        PopupTween.transform.localPosition = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
        ConfirmPopupTween.transform.localPosition = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;

        GetComponent<UIPanel>().enabled = true;
        // The object starts hidden, and ShowPopup reactivates it.
        this.gameObject.SetActive(false);

        mIsPopupShowed = false;
    }

    /// <summary>
    /// With the popup hidden this opens it. Otherwise it backs out of whichever stage has enabled
    /// buttons. It does nothing while a tween has both sets disabled.
    /// </summary>
    public void TogglePopup()
    {
        if (!mIsPopupShowed)
        {
            ShowPopup();
        }
        else if (PopupButtons[0].isEnabled)
        {
            ConfirmNo();
        }
        else if (ConfirmPopupButtons[0].isEnabled) 
        {
            CancelConfirmSecondPopup();
        }
     }

    private void ShowPopup()
    {
        // An already active popup is left as it is, so repeated calls don't restart the slide.
        if (this.gameObject.activeInHierarchy)
            return;

        mIsPopupShowed = true;
        // Saved here so CoWaitAndConfirmNo can hand focus back to what was selected before
        // opening.
        mDefaultNavObject = UICamera.defaultNavigationObject;
        mHoveredObject = UICamera.hoveredObject;
        // Sizes are read again in case BoxReference changed since Start.
        PopupSprite.width = BoxReference.width;
        PopupSprite.height = BoxReference.height;
        ConfirmPopupSprite.width = BoxReference.width;
        ConfirmPopupSprite.height = BoxReference.height;
        this.gameObject.SetActive(true);
        ConfirmPopupTween.enabled = false;

        // Resets both popups above the screen, since a previous run may have left the first one
        // below it.
        ConfirmPopupTween.transform.localPosition = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
        PopupTween.transform.localPosition = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;

        NGameConstants.GameConstants.ForceHoverSelectGO(PopupDefaultButton);
        EnableOrDisablePopupButtons(false);
        EnableOrDisableConfirmPopupButtons(false);
        PopupTween.from = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
        PopupTween.to = ScreenReference.transform.localPosition;
        PopupTween.ResetAndPlayForward();

        // Buttons stay disabled until the slide-in has had its full duration.
        StartCoroutine(CoWaitAndEnablePopupButtons(PopupTween.duration));
    }

    private IEnumerator CoWaitAndEnablePopupButtons(float aDelay)
    {
        yield return new WaitForSeconds(aDelay);

        EnableOrDisablePopupButtons(true);
    }

    public void ConfirmNo()
    {
        EnableOrDisablePopupButtons(false);
        // Starts from the current position, so a popup stopped mid-tween doesn't jump.
        PopupTween.from = PopupTween.transform.localPosition;
        PopupTween.to = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
        PopupTween.ResetAndPlayForward();

        StartCoroutine(CoWaitAndConfirmNo(PopupTween.duration));
    }

    private IEnumerator CoWaitAndConfirmNo(float aDelay)
    {
        yield return new WaitForSeconds(aDelay);
        // Focus is restored only for non-mouse control and only if something was hovered.
        // ConfirmConfirmSecondPopup clears the saved object to skip this.
        if (!InputManager.Instance.IsCurrentControlTypeMouse() && mHoveredObject != null)
        {
            NGameConstants.GameConstants.ForceHoverSelectGO(mHoveredObject);
            UICamera.defaultNavigationObject = mDefaultNavObject;
            mHoveredObject = null;
        }
        mIsPopupShowed = false;
        this.gameObject.SetActive(false);
    }

    public void ShowConfirmSecondPopup()
    {
        EnableOrDisablePopupButtons(false);
        PopupTween.from = PopupTween.transform.localPosition;
        // Moving down by one screen height sends the first popup off the bottom while the confirm
        // popup enters from the top.
        PopupTween.to = ScreenReference.transform.localPosition - Vector3.up * ScreenReference.height; //bring down
        PopupTween.ResetAndPlayForward();

        ConfirmPopupTween.transform.localPosition = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
        ConfirmPopupTween.from = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
        ConfirmPopupTween.to = ScreenReference.transform.localPosition;
        ConfirmPopupTween.ResetAndPlayForward();

        // Waits the first popup's tween duration, since both tweens start together.
        StartCoroutine(CoWaitAndEnableConfirmPopupButtons(PopupTween.duration));
    }

    private IEnumerator CoWaitAndEnableConfirmPopupButtons(float aDelay)
    {
        yield return new WaitForSeconds(aDelay);

        EnableOrDisableConfirmPopupButtons(true);
    }

    public void CancelConfirmSecondPopup()
    {
        EnableOrDisablePopupButtons(false);
        EnableOrDisableConfirmPopupButtons(false);
        ConfirmPopupTween.from = ConfirmPopupTween.transform.localPosition;
        ConfirmPopupTween.to = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
        ConfirmPopupTween.ResetAndPlayForward();

        // The first popup is already below the screen, so only the confirm popup slides out before
        // the shared close routine hides the whole object.
        StartCoroutine(CoWaitAndConfirmNo(ConfirmPopupTween.duration));
    }

    public void ConfirmConfirmSecondPopup()
    {
        // Progress is deleted before the popup closes. Both button sets are then disabled, so the
        // choice can't be made twice.
        GeneralManager.Instance.DeleteProgress();

        EnableOrDisablePopupButtons(false);
        EnableOrDisableConfirmPopupButtons(false);
        // Clearing these keeps CoWaitAndConfirmNo from restoring focus to objects saved before the
        // deletion.
        mHoveredObject = null;
        mDefaultNavObject = null;

        AudioController.Play("PopQuiz_IntroStart");

        StartCoroutine(CoWaitToGiveFeedback());
    }

    private IEnumerator CoWaitToGiveFeedback()
    {
        // A fixed 0.4 s pause comes between the sound starting and the confirm popup sliding out.
        yield return new WaitForSeconds(0.4f);
        ConfirmPopupTween.from = ConfirmPopupTween.transform.localPosition;
        ConfirmPopupTween.to = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
        ConfirmPopupTween.ResetAndPlayForward();

        StartCoroutine(CoWaitAndConfirmNo(ConfirmPopupTween.duration));
    }

    private void EnableOrDisablePopupButtons(bool aEnable)
    {
        for (int index = 0; index < PopupButtons.Length; index++)
        {
            PopupButtons[index].isEnabled = aEnable;
        }
        // The default button is selected again after each change, so controller navigation stays
        // on this popup.
        NGameConstants.GameConstants.ForceHoverSelectGO(PopupDefaultButton);
    }

    private void EnableOrDisableConfirmPopupButtons(bool aEnable)
    {
        for (int index = 0; index < ConfirmPopupButtons.Length; index++)
        {
            ConfirmPopupButtons[index].isEnabled = aEnable;
        }
        NGameConstants.GameConstants.ForceHoverSelectGO(ConfirmPopupDefaultButton);
    }

    public bool IsPopupShowed()
    {
        return mIsPopupShowed;
    }

    void Update()
    {
        // Cancel acts like No on the first popup or like cancel on the second. The back sound
        // plays on any cancel press while the popup is shown.
        if (mIsPopupShowed && InputManager.Instance.IsCancelKeyDown())
        {
            if (PopupButtons[0].isEnabled)
            {
                ConfirmNo();
            }
            else if (ConfirmPopupButtons[0].isEnabled)
            {
                CancelConfirmSecondPopup();
            }
            AudioController.Play("UI_MenuGoBack");
        }
    }
}
