/*
 * The pause of the in-game school scene: the pause key (InputManager.IsPauseKeyDown) pauses and
 * resumes. While paused the pause panel shows, the game's input is off (InputManager) and, offline,
 * game time stops; online time runs on, as the other players' game does.
 */
using UnityEngine;

public class PauseHelper : MonoBehaviour
{
    public static PauseHelper Instance;

    public GameObject PausePanel;

    private bool mIsPaused;

    void Awake()
    {
        Instance = this;
        PausePanel.SetActive(false);
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
            if (mIsPaused && !GeneralManager.Instance.IsInOnlineMode)
            {
                Time.timeScale = 1f;
            }
        }
    }

    void Update()
    {
        if (InputManager.Instance.IsPauseKeyDown())
        {
            SetPaused(!mIsPaused);
        }
    }

    public bool IsPaused()
    {
        return mIsPaused;
    }

    private void SetPaused(bool aPaused)
    {
        mIsPaused = aPaused;
        PausePanel.SetActive(aPaused);
        if (!GeneralManager.Instance.IsInOnlineMode)
        {
            Time.timeScale = aPaused ? 0f : 1f;
        }
    }
}
