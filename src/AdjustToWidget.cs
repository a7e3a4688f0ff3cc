/*
 * Keeps the widget on this object placed on a reference widget: every frame it takes the
 * reference's size and, unless only the size is asked for, its position. A null reference lets
 * the widget go, so tweens can move it freely.
 */
using UnityEngine;

public class AdjustToWidget : MonoBehaviour
{
    private UIWidget mWidget = null;
    private UIWidget mReferenceWidget = null;
    private bool mOnlySize = false;

    /// <summary>
    /// aOnlySize keeps the size of the reference but leaves the position to whoever moves the
    /// widget (a tween on the way in or out); null stops adjusting.
    /// </summary>
    public void SetReferenceWidget(UIWidget aReferenceWidget, bool aOnlySize)
    {
        mReferenceWidget = aReferenceWidget;
        mOnlySize = aOnlySize;
        Adjust();
    }

    void LateUpdate()
    {
        Adjust();
    }

    private void Adjust()
    {
        if (mReferenceWidget == null)
        {
            return;
        }

        if (mWidget == null)
        {
            mWidget = GetComponent<UIWidget>();
        }

        mWidget.width = mReferenceWidget.width;
        mWidget.height = mReferenceWidget.height;
        if (!mOnlySize)
        {
            transform.position = mReferenceWidget.transform.position;
        }
    }
}
