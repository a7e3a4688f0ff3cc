/*
 * Asks the player whether voice sound effects should be on, then leaves for the next scene.
 * ShowPopup records whether the game is online and slides the popup in from above. Yes or No sets
 * the voice option through GeneralManager and slides the popup out. It then starts a routine that
 * marks the game as launched before fading to either the online scene or the prologue scene.
 * Buttons stay disabled during each slide, so a choice can be made only once per showing.
 */
using UnityEngine;
using System.Collections;

public class PopupVoiceHelper : MonoBehaviour
{
    public static PopupVoiceHelper Instance;
    
    public UI2DSprite ScreenReference;
    public UIWidget BoxReference;

    public TweenPosition PopupTween;
    public UI2DSprite PopupSprite;
    public UIButton[] PopupButtons;
    public GameObject PopupDefaultButton;

    private bool mIsPopupShowed;
    private bool mIsOnlineGame;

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
    }

    public void ShowPopup(bool aIsOnlineGame)
    {
        // Repeated calls while visible keep the first online flag and don't restart the slide.
        if (this.gameObject.activeInHierarchy)
            return;
        
        // Kept until a button is pressed, where it picks the scene to load.
        mIsOnlineGame = aIsOnlineGame;
        mIsPopupShowed = true;
        PopupSprite.width = BoxReference.width;
        PopupSprite.height = BoxReference.height;
        
        this.gameObject.SetActive(true);

        PopupTween.transform.localPosition = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;

        NGameConstants.GameConstants.ForceHoverSelectGO(PopupDefaultButton);
        EnableOrDisablePopupButtons(false);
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

    public void ConfirmNo()
    {
        // The option is set at once, before the slide-out and scene change begin.
        GeneralManager.Instance.DisableVoicesSfx();
        EnableOrDisablePopupButtons(false);
        PopupTween.from = PopupTween.transform.localPosition;
        PopupTween.to = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
        PopupTween.ResetAndPlayForward();

        StartCoroutine(CoWaitAndConfirm(PopupTween.duration));
    }

    private IEnumerator CoWaitAndConfirm(float aDelay)
    {
        // The EverLaunched flag is written as soon as the routine starts, before any wait.
        PlayerPrefs.SetInt("EverLaunched", 1);
        // Waits a fixed quarter second, so the fade can begin before a longer slide-out finishes.
        yield return new WaitForSeconds(0.25f);
        if (mIsOnlineGame)
        {
            LogoMosaicManager.Instance.FadeOutAndLoadOnlineScene();
        }
        else
        {
            LogoMosaicManager.Instance.FadeOutAndLoadPrologueScene();
        }
    }

    public void ConfirmYes()
    {
        GeneralManager.Instance.EnableVoicesSfx();
        // Buttons go disabled before the slide, so neither answer can be picked again.
        EnableOrDisablePopupButtons(false);
        PopupTween.from = PopupTween.transform.localPosition;
        PopupTween.to = ScreenReference.transform.localPosition + Vector3.up * ScreenReference.height;
        PopupTween.ResetAndPlayForward();

        StartCoroutine(CoWaitAndConfirm(PopupTween.duration));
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
