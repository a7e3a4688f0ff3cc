// Stand-in for NGUI: TweenAlpha, tweens the alpha of the widget or panel on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect mRect;

    public float value
    {
        get { Cache(); return mRect != null ? mRect.alpha : 1f; }
        set { Cache(); if (mRect != null) { mRect.alpha = value; } }
    }

    protected override void OnUpdate(float aFactor, bool aIsFinished)
    {
        value = Mathf.Lerp(from, to, aFactor);
    }

    void Cache()
    {
        if (mRect == null)
        {
            mRect = GetComponent<UIRect>();
        }
    }
}
