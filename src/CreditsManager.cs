/*
 * Runs the Credits scene: after a short wait it starts the epilogue events (EPILOGUE_INTRO, the
 * custom lines, EPILOGUE_OUTRO); when the outro ends, EventManager calls
 * FinishEpilogueEventAndPlayVideo, which saves the progress, plays the credits video (with the
 * thanks-for-playing image the results chose, if any) and then fades back to Logo.
 * Reaching the credits consumes the online "N_GameEnding" flag, so Logo does not send us here again.
 */
using System.Collections;
using UnityEngine;

public class CreditsManager : MonoBehaviour
{
    public static CreditsManager Instance = null;

    public float StartEpilogueDelay = 1.0f;

    // The credits video is art: its screen is shown for the video's length.
    public UI2DSprite CreditsVideoSprite;
    public float CreditsVideoDuration = 3.0f;
    // The thanks-for-playing image named by PlayerPrefs "ThanksForPlayingImage" (art).
    public UI2DSprite ThanksForPlayingSprite;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        PlayerPrefs.DeleteKey("N_GameEnding");
        CreditsVideoSprite.gameObject.SetActive(false);
        ThanksForPlayingSprite.gameObject.SetActive(false);
        StartCoroutine(CoStartEpilogue());
    }

    private IEnumerator CoStartEpilogue()
    {
        yield return new WaitForSeconds(StartEpilogueDelay);
        EventManager.Instance.StartEpilogueEvent();
    }

    /// <summary>
    /// Called once the EPILOGUE_OUTRO event ends.
    /// </summary>
    public void FinishEpilogueEventAndPlayVideo()
    {
        SaveDataManager.SaveProgress();
        StartCoroutine(CoPlayVideoAndGoToLogo());
    }

    private IEnumerator CoPlayVideoAndGoToLogo()
    {
        CreditsVideoSprite.gameObject.SetActive(true);
        if (PlayerPrefs.HasKey("ThanksForPlayingImage"))
        {
            ThanksForPlayingSprite.sprite2D = Resources.Load<Sprite>("ThanksForPlaying/" + PlayerPrefs.GetString("ThanksForPlayingImage"));
            ThanksForPlayingSprite.gameObject.SetActive(true);
        }

        yield return new WaitForSeconds(CreditsVideoDuration);

        FaderManager.Instance.FadeOutAndLoadScene(1.0f, "Logo", false, true);
    }
}
