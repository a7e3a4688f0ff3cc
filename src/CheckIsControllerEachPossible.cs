/*
 * Keeps the button enabled only while at least as many controllers are connected as there are
 * local players. For example, 2 controllers for 3 players disables it. If either manager is
 * missing, the button is also disabled.
 */
using UnityEngine;

public class CheckIsControllerEachPossible : MonoBehaviour
{
    UIButton mThisButton;

    void Awake() {
        mThisButton = GetComponent<UIButton>();
    }

    // Use this for initialization
    void Start()
    {
        // Runs the check once at start so the button state is right from the first frame.
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        if (!mThisButton.isEnabled) {
            if (InputManager.Instance != null && GeneralManager.Instance != null && InputManager.Instance.GetNumberOfConnectedControllers() >= GeneralManager.Instance.GetNumberOfLocalPlayers()) {
                mThisButton.isEnabled = true;
            }
        }
        else {
            if (InputManager.Instance == null || GeneralManager.Instance == null || InputManager.Instance.GetNumberOfConnectedControllers() < GeneralManager.Instance.GetNumberOfLocalPlayers()) {
                mThisButton.isEnabled = false;
            }
        }
    }

}
