// Stand-in for NGUI: TweenRotation, tweens its object's local rotation between two sets of Euler angles.
using UnityEngine;

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value
    {
        get { return transform.localRotation; }
        set { transform.localRotation = value; }
    }

    protected override void OnUpdate(float aFactor, bool aIsFinished)
    {
        value = Quaternion.Euler(Vector3.Lerp(from, to, aFactor));
    }
}
