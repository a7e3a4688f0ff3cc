/*
 * Turns the label's outline effect on or off unless listening has been stopped. Disabling the
 * object clears the outline and resumes listening.
 */
using UnityEngine;

public class HelperOutlineLabel : MonoBehaviour
{
    UILabel mLabel;

    /// <summary>
    /// Starts false, so outline calls do nothing until ResumeListening runs or the object is
    /// disabled once.
    /// </summary>
    bool mIsListening;

    void OnEnable() {
        if (mLabel == null) {
            mLabel = GetComponent<UILabel>();
        }
    }

    void OnDisable() {
        DisableLabelOutline();
        mIsListening = true;
    }

    public void EnableLabelOutline() {
        if (mIsListening) {
            mLabel.effectStyle = UILabel.Effect.Outline;
        }
    }

    public void DisableLabelOutline() {
        if (mIsListening) {
            mLabel.effectStyle = UILabel.Effect.None;
        }
    }

    public void StopListening() {
        mIsListening = false;
    }

    public void ResumeListening() {
        mIsListening = true;
    }

}
