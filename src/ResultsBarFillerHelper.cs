/*
 * A bar of the results page that grows to a target height scale over a given time. The bar starts
 * collapsed (MapNavigation sets its local scale to (1, 0, 1)); SetTargetScale makes it grow, frame
 * by frame, from its current height scale to the seen/total ratio.
 */
using UnityEngine;

public class ResultsBarFillerHelper : MonoBehaviour
{
    private bool mIsFilling = false;
    private float mStartScale;
    private float mTargetScale;
    private float mDuration;
    private float mTimer;

    /// <summary>
    /// Grows the bar from its current height scale to aTargetScale in aDuration seconds; with no
    /// duration the bar takes the target scale at once.
    /// </summary>
    public void SetTargetScale(float aTargetScale, float aDuration)
    {
        mStartScale = transform.localScale.y;
        mTargetScale = aTargetScale;
        mDuration = aDuration;
        mTimer = 0f;
        mIsFilling = true;

        if (mDuration <= 0f)
        {
            SetScaleY(mTargetScale);
            mIsFilling = false;
        }
    }

    void Update()
    {
        if (mIsFilling)
        {
            mTimer += Time.deltaTime;
            float lFactor = Mathf.Clamp01(mTimer / mDuration);
            SetScaleY(Mathf.Lerp(mStartScale, mTargetScale, lFactor));
            if (lFactor >= 1f)
            {
                mIsFilling = false;
            }
        }
    }

    private void SetScaleY(float aScaleY)
    {
        Vector3 lScale = transform.localScale;
        lScale.y = aScaleY;
        transform.localScale = lScale;
    }
}
