// Stand-in for NGUI: TweenColor, tweens the color of the widget on its object.
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    UIWidget mWidget;

    public Color value
    {
        get { Cache(); return mWidget != null ? mWidget.color : Color.white; }
        set { Cache(); if (mWidget != null) { mWidget.color = value; } }
    }

    protected override void OnUpdate(float aFactor, bool aIsFinished)
    {
        value = Color.Lerp(from, to, aFactor);
    }

    void Cache()
    {
        if (mWidget == null)
        {
            mWidget = GetComponent<UIWidget>();
        }
    }
}
