// Stand-in for NGUI: TweenPosition, tweens its object's local position.
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void OnUpdate(float aFactor, bool aIsFinished)
    {
        value = Vector3.Lerp(from, to, aFactor);
    }
}
