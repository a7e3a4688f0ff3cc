// Stand-in for NGUI: TweenWidth, tweens the width of the widget on its object.
using UnityEngine;

public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;

    UIWidget mWidget;

    public int value
    {
        get { Cache(); return mWidget != null ? mWidget.width : 0; }
        set { Cache(); if (mWidget != null) { mWidget.width = value; } }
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
