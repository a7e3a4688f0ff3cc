// Stand-in for NGUI: TweenHeight, tweens the height of the widget on its object.
using UnityEngine;

public class TweenHeight : UITweener
{
    public int from = 100;
    public int to = 100;

    UIWidget mWidget;

    public int value
    {
        get { Cache(); return mWidget != null ? mWidget.height : 0; }
        set { Cache(); if (mWidget != null) { mWidget.height = value; } }
    }

    protected override void OnUpdate(float aFactor, bool aIsFinished)
    {
        value = Mathf.RoundToInt(Mathf.Lerp(from, to, aFactor));
    }

    void Cache()
    {
        if (mWidget == null)
        {
            mWidget = GetComponent<UIWidget>();
        }
    }
}
