/*
 * Covers or reveals the screen by changing the alpha of one full-screen sprite in coroutines, and
 * can end the fade by quitting the application or loading a scene. UpdateFader finds the sprite
 * and its parent panel. Each public fade method first calls EndPreviousFadings, which stops the
 * running coroutines, sets time scale back to 1 and carries out any quit or scene load that an
 * interrupted coroutine recorded in mQuitting or mLoadingScene. The method then sets the panel
 * depth and starts one coroutine. Each coroutine checks the sprite and panel again on every frame
 * and sets normal time again before it exits.
 */
using UI2DToolkit;
using UnityEngine;
using System.Collections;

public class FaderManager : MonoBehaviour
{
    /// <summary>
    /// The depth that UpdateFader sets, and the depth FadeToAlpha uses when no other is given; the
    /// other fade methods raise the panel to 10000 instead.
    /// </summary>
    private const int DefaultFaderPanelDepth = 1;

    public static FaderManager Instance = null; //If in the future we need the singleton pattern, use this.

    private UI2DSprite mFader = null; //The Fader
    private UIPanel mFaderPanel = null; //The Fader's panel

    /// <summary>
    /// Set when CoFadeOutAndLoadScene starts; if a new fade call stops that coroutine,
    /// EndPreviousFadings loads this scene.
    /// </summary>
    private string mLoadingScene = string.Empty; //Scene to load
    /// <summary>
    /// Set when CoFadeOutAndQuit starts; if a new fade call stops that coroutine,
    /// EndPreviousFadings still quits.
    /// </summary>
    private bool mQuitting = false; //If we are currently quitting the game

    #region General methods
    /// <summary>
    /// Assigns the FaderManager's Instance variable to itself, so if you need the fader just use the Instance variable (e.g. FaderManager.Instance)
    /// </summary>
    private void Awake()
    {
        // A later instance overwrites an earlier one, so Instance points at the one that woke
        // last.
        Instance = this;
    }

    /// <summary>
    /// FaderManager's initialization.
    /// </summary>
    private void Start()
    {
        // Start runs after the Awake calls of objects in the scene, which gives them a chance to
        // create the Fader first.
        UpdateFader();        
    }

    /// <summary>
    /// Updates the Fader and Fader Panel variables. Necesary so the fader can find the 2 objects if they were created after the FaderManager.
    /// </summary>
    public void UpdateFader()
    {
        // Matches the exact object name "Fader". The sprite's parent must have a UIPanel; if it
        // doesn't, mFaderPanel ends up null and every fade call logs and returns.
        GameObject lFaderObj = GameObject.Find("Fader");
        if (lFaderObj != null)
        {
            mFader = GameObject.Find("Fader").GetComponent<UI2DSprite>();
            mFaderPanel = mFader.transform.parent.GetComponent<UIPanel>();

            //The games were using 1 as the default depth order, so if some UI 
            //element tries to go under this value, we will change it to fix this.
            if (mFaderPanel != null)
                mFaderPanel.depth = DefaultFaderPanelDepth;
        }
        else
        {
            // With both references cleared, every fade method takes its not-found branch.
            mFader = null;
            mFaderPanel = null;
        }

        // Drops any pending quit or load without carrying it out, unlike EndPreviousFadings.
        mQuitting = false;
        mLoadingScene = string.Empty;
    }
    #endregion

    #region Fader management methods
    //Fades in and supresses any other fading that is happening at time of calling
    public void FadeIn(float aSpeed /*How fast the fade should be*/, bool aAlsoStopTimeScale /*wether it also should slow down the time for the fading*/, bool aForceFromOpaque = false)
    {
        // Runs before the null check, so even a call that finds no fader still stops earlier fades
        // and completes a pending quit or load.
        EndPreviousFadings();

        if (mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
            return;
        }

        // Moves the fader far above the default depth of 1; nothing lowers it again when the fade
        // ends.
        mFaderPanel.depth = 10000;

        if (aForceFromOpaque == true)
        {
            // Starting at 1 makes the fade cover the full range; otherwise it continues from the
            // current alpha. For example, at normal time an alpha of 0.4 clears in 0.4/aSpeed
            // seconds.
            mFader.alpha = 1f;
        }        

        StartCoroutine(CoFadeIn(aSpeed, aAlsoStopTimeScale));
    }

    //Fades out and supresses any other fading that is happening at time of calling
    public void FadeOut(float aSpeed /*How fast the fade should be*/, bool aAlsoStopTimeScale /*wether it also should slow down the time for the fading*/)
    {
        EndPreviousFadings();

        if (mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Fader not found!", true, false);
            return;
        }

        mFaderPanel.depth = 10000;

        StartCoroutine(CoFadeOut(aSpeed, aAlsoStopTimeScale));
    }

    //Fades in or out until it reaches the desired alpha. Supresses any other fading that is happening at time of calling
    public void FadeToAlpha(float aTargetAlpha /*desired alpha*/, float aSpeed /*How fast the fade should be*/, float aDelay, int aFaderDepthOrder = DefaultFaderPanelDepth /*Depth of the fader's panel*/)
    {
        EndPreviousFadings();

        if (mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
            return;
        }

        // Unlike the other fades, the depth comes from the caller and defaults to 1, so a partial
        // overlay can sit beneath other UI.
        mFaderPanel.depth = aFaderDepthOrder;

        StartCoroutine(CoFadeToAlpha(aTargetAlpha, aSpeed, aDelay));
    }
    #endregion

    #region Fader Quit method
    public void FadeOutAndQuit(float aSpeed /*How fast the fade should be*/, bool aAlsoStopTimeScale /*wether it also should slow down the time for the fading*/)
    {
        EndPreviousFadings();

        if (mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);            
            return;
        }

        mFaderPanel.depth = 10000;

        StartCoroutine(CoFadeOutAndQuit(aSpeed, aAlsoStopTimeScale));
    }
    #endregion

    #region Fader Scene Load management methods
    public void FadeOutAndLoadScene(float aSpeed /*How fast the fade should be*/, string aScene /*scene to load*/, bool aAlsoStopTimeScale = false /*wether it also should slow down the time for the fading*/, bool aAlsoStopMusic = false /*wether it also should stop the music*/)
    {
        EndPreviousFadings();

        // Without a fader the scene still loads, at once and without a fade, so the caller always
        // gets the scene change.
        if (mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
            if (aAlsoStopMusic)
                AudioController.StopMusic();

            GeneralManager.Instance.LoadSceneWithLoading(aScene);
            return;
        }

        mFaderPanel.depth = 10000;

        StartCoroutine(CoFadeOutAndLoadScene(aSpeed, aScene, aAlsoStopTimeScale, aAlsoStopMusic));
    }

    /// <summary>
    /// Ends any Fader Management method's coroutines, sets the default time, and finishes any pending quit or scene load
    /// </summary>
    private void EndPreviousFadings()
    {        
        // Stopping a fade that set timeScale to 0.001 also skips the reset at its end, so time is
        // set back to 1 here.
        StopAllCoroutines();
        Time.timeScale = 1f;

        //Check if it was quitting
        if (mQuitting)
            Application.Quit();
        else if (mLoadingScene != string.Empty) //Check if it was trying to load a scene
        { 
            // Copied and cleared before the load call, so the field is already empty if anything
            // during that call starts another fade.
            string lLoadingScene = mLoadingScene;
            mLoadingScene = string.Empty;
            GeneralManager.Instance.LoadSceneWithLoading(lLoadingScene);
        }

        mQuitting = false;
        mLoadingScene = string.Empty;
    }
    #endregion

    #region Fader Coroutines

    ///<summary>
    /// Coroutine that fades in the screen, as a normal coroutine, it is ended after the self fading has concluded
    /// </summary>
    private IEnumerator CoFadeIn(float aSpeed /*How fast the fade should be*/, bool aAlsoStopTimeScale /*wether it also should slow down the time for the fading*/)
    {
        if (mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
            yield break;
        }

        if (aAlsoStopTimeScale)
        {
            // In online mode game time keeps its normal speed; a missing GeneralManager counts as
            // offline.
            if (GeneralManager.Instance == null || GeneralManager.Instance.IsInOnlineMode == false)
                Time.timeScale = 0.001f;
        }

        // The wait below runs on scaled time: at timeScale 0.001 it lasts about half a real
        // second, and at 1 it lasts until the next frame.
        float lAlpha = mFader.alpha;

        //Due to even in slow times, this has an initial delay
        yield return new WaitForSeconds(0.0005f);

        // Each frame subtracts deltaTime*aSpeed, multiplied by 100 when aAlsoStopTimeScale is set.
        // When timeScale is 0.001, that comes to a tenth of aSpeed per real second; for example,
        // speed 2 clears a full alpha in about 5 real seconds.
        while (lAlpha > 0f)
        {
            // The fader can be destroyed mid-fade, so this check runs every frame and sets normal
            // time before stopping.
            if (mFader == null || mFaderPanel == null)
            {
                GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
                Time.timeScale = 1f;
                yield break;
            }

            lAlpha -= (Time.deltaTime * (aAlsoStopTimeScale ? 100f : 1f) * aSpeed);
            mFader.alpha = lAlpha;
            yield return null;
        }

        if (mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
            Time.timeScale = 1f;
            yield break;
        }

        // The last step usually goes past zero; this sets the final value to exactly 0.
        mFader.alpha = 0f;

        Time.timeScale = 1f;
    }

    ///<summary>
    /// Coroutine that fades out the screen, as a normal coroutine, it is ended after the self fading has concluded
    /// </summary>
    private IEnumerator CoFadeOut(float aSpeed, bool aAlsoStopTimeScale)
    {
        if (mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Fader not found!", true, false);            
            yield break;
        }

        if (aAlsoStopTimeScale)
        {
            if (GeneralManager.Instance == null || GeneralManager.Instance.IsInOnlineMode == false)
                Time.timeScale = 0.001f;
        }

        // Rises from the current alpha after a one-frame wait instead of CoFadeIn's timed delay.
        float lAlpha = mFader.alpha;
        yield return null;

        while (lAlpha < 1f)
        {
            if (mFader == null || mFaderPanel == null)
            {
                GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
                Time.timeScale = 1f;
                yield break;
            }

            // Same rate as CoFadeIn, in the opposite direction.
            lAlpha += (Time.deltaTime * (aAlsoStopTimeScale ? 100f : 1f) * aSpeed);
            mFader.alpha = lAlpha;
            yield return null;
        }

        if (mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
            Time.timeScale = 1f;
            yield break;
        }

        // Sets the final value to exactly 1 after the last step goes past it.
        mFader.alpha = 1f;

        Time.timeScale = 1f;
    }

    ///<summary>
    /// Coroutine that fades in or out the screen until it reaches the target alpha, as a normal coroutine, it is ended after the self fading has concluded
    /// </summary>
    private IEnumerator CoFadeToAlpha(float aTargetAlpha, float aSpeed, float aDelay)
    {
        if (mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
            yield break;
        }

        float lAlpha = mFader.alpha;
        // The direction is fixed before the delay. Equal alpha counts as upward, so the loop is
        // skipped and only the final assignment runs.
        bool lUp = lAlpha <= aTargetAlpha;

        // aDelay is measured in scaled game time; this coroutine never changes timeScale.
        yield return new WaitForSeconds(aDelay);

        while ((lUp == true && lAlpha < aTargetAlpha) || (lUp == false && lAlpha > aTargetAlpha))
        {
            if (mFader == null || mFaderPanel == null)
            {
                GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
                yield break;
            }

            // Moves aSpeed units per second toward the target. For example, going from 0.2 to 0.5
            // at speed 2 takes about 0.15 s, and the last step goes slightly past.
            lAlpha += (Time.deltaTime * aSpeed * (lUp == true ? 1 : -1));
            mFader.alpha = lAlpha;
            yield return null;
        }

        if (mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
            yield break;
        }

        // Replaces the value past the target with the exact target.
        mFader.alpha = aTargetAlpha;
    }

    ///<summary>
    /// Coroutine that fades out the screen and closes the game, as a normal coroutine, it is ended after the self fading has concluded
    /// </summary>
    private IEnumerator CoFadeOutAndQuit(float aSpeed, bool aAlsoStopTimeScale)
    {
        // Set before any check or yield, so a fade call that stops this coroutine still ends in a
        // quit.
        mQuitting = true;
        if (mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
            // Every way out of this coroutine quits, whether or not the fader exists.
            Application.Quit();
            yield break;
        }

        if (aAlsoStopTimeScale)
        {
            if (GeneralManager.Instance == null || GeneralManager.Instance.IsInOnlineMode == false)
                Time.timeScale = 0.001f;
        }

        float lAlpha = mFader.alpha;
        yield return null;

        while (lAlpha < 1f)
        {
            if (mFader == null || mFaderPanel == null)
            {
                GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
                Time.timeScale = 1f;
                Application.Quit();
                yield break;
            }

            lAlpha += (Time.deltaTime * (aAlsoStopTimeScale ? 100f : 1f) * aSpeed);
            mFader.alpha = lAlpha;
            yield return null;
        }

        // Normal time is set before quitting.
        Time.timeScale = 1f;

        if (mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
            Application.Quit();
            yield break;
        }

        mFader.alpha = 1f;

        Application.Quit();
    }    

    ///<summary>
    /// Coroutine that fades out the screen and then loads a scene, as a normal coroutine, it is ended after the self fading has concluded
    /// </summary>
    private IEnumerator CoFadeOutAndLoadScene(float aSpeed, string aScene, bool aAlsoStopTimeScale, bool aAlsoStopMusic)
    {
        // Recorded before any yield, so a fade call that interrupts this coroutine loads this
        // scene instead of dropping it.
        mLoadingScene = aScene;        
        if (mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
            if (aAlsoStopMusic)
                AudioController.StopMusic();
            mLoadingScene = string.Empty;
            GeneralManager.Instance.LoadSceneWithLoading(aScene);
            yield break;
        }

        if (aAlsoStopTimeScale)
        {
            if (GeneralManager.Instance == null || GeneralManager.Instance.IsInOnlineMode == false)
                Time.timeScale = 0.001f;
        }

        float lAlpha = mFader.alpha;
        yield return null;

        while (lAlpha < 1f)
        {
            if (mFader == null || mFaderPanel == null)
            {
                GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
                // If the fader disappears mid-fade, the coroutine still honours the music request
                // and still loads the scene.
                if (aAlsoStopMusic)
                    AudioController.StopMusic();
                Time.timeScale = 1f;
                mLoadingScene = string.Empty;
                GeneralManager.Instance.LoadSceneWithLoading(aScene);
                yield break;
            }
            
            lAlpha += (Time.deltaTime * (aAlsoStopTimeScale ? 100f : 1f) * aSpeed);
            mFader.alpha = lAlpha;
            yield return null;
        }

        //The conditions are different so the music is stopped as soon as the screen is 100% opaque
        if (aAlsoStopMusic)
            AudioController.StopMusic();

        // timeScale carries over between scenes in Unity, so it is set back to 1 before the load
        // is requested.
        Time.timeScale = 1f;

        if (mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
            mLoadingScene = string.Empty;
            GeneralManager.Instance.LoadSceneWithLoading(aScene);
            yield break;
        }

        // On the normal path the screen is fully opaque and the music is already stopped if
        // requested when the load is requested.
        mFader.alpha = 1f;
        mLoadingScene = string.Empty;
        GeneralManager.Instance.LoadSceneWithLoading(aScene);
    }
    #endregion
}
