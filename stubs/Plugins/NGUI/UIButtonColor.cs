// Stand-in for NGUI: UIButtonColor, the state (normal, hover, pressed, disabled) of a button (no color tinting is drawn).
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    protected State mState = State.Normal;

    public State state
    {
        get { return mState; }
        set { SetState(value, false); }
    }

    public virtual bool isEnabled
    {
        get { return enabled; }
        set { enabled = value; }
    }

    /// <summary>Puts the button in the given state; aInstant skips the color fade (there is none here).</summary>
    public virtual void SetState(State aState, bool aInstant)
    {
        mState = aState;
    }

    /// <summary>NGUI message: the pointer came over (true) or left (false).</summary>
    protected virtual void OnHover(bool aIsOver)
    {
        if (isEnabled)
        {
            SetState(aIsOver ? State.Hover : State.Normal, false);
        }
    }
}
