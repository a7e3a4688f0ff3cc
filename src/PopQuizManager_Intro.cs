/*
 * Scene PopQuiz_IntroScene: plays the pop quiz intro event (PopQuiz_Intro) once. When it ends,
 * EventManager.L_OnEventEnd loads scene PopQuiz. Online, the server starts it for every peer.
 */
using UnityEngine;

public class PopQuizManager_Intro : MonoBehaviour
{
    public static PopQuizManager_Intro Instance;

    private const string INTRO_EVENT_NAME = "PopQuiz_Intro";

    private bool mIntroEventPlayed = false;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_OnlineStartPopQuizIntroEvent();
        }
        else
        {
            L_StartPopQuizIntroEvent();
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public bool IsIntroEventPlayed()
    {
        return mIntroEventPlayed;
    }

    public void L_StartPopQuizIntroEvent()
    {
        if (mIntroEventPlayed)
        {
            return;
        }
        mIntroEventPlayed = true;
        EventManager.Instance.StartEventByName(INTRO_EVENT_NAME);
    }
}
