/*
 * Tweens the colour of the widget on its object like TweenColor, but leaves the widget's alpha
 * alone, so a fade running on the same widget is not undone. Used to dim and light up the NPC
 * illustrations of an event.
 */
using UnityEngine;

public class TweenColorNoAlpha : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    private UIWidget mWidget;

    protected override void OnUpdate(float aFactor, bool aIsFinished)
    {
        if (mWidget == null)
        {
            mWidget = GetComponent<UIWidget>();
        }

        Color lColor = Color.Lerp(from, to, aFactor);
        lColor.a = mWidget.color.a;
        mWidget.color = lColor;
    }
}
