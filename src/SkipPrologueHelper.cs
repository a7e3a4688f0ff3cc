/*
 * The "skip" button of the prologue (scene Prologue_Start). It shows only while a prologue event is
 * playing; clicking it ends that event at once, so the prologue goes on to its next step as if the
 * event had been read to the end.
 */
using UnityEngine;

public class SkipPrologueHelper : MonoBehaviour
{
    public static SkipPrologueHelper Instance;

    public GameObject SkipButton;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void CheckHideSkip()
    {
        SkipButton.SetActive(EventManager.Instance.IsAnyEventActive());
    }

    public void SkipPrologueEvent()
    {
        EventManager.Instance.SafeCheckAndEndAnyActiveEvent();
    }
}
