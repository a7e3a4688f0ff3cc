// Stand-in for NGUI: UIButton, a clickable button that runs its onClick delegates and swaps its
// UI2DSprite to the sprite of its state, plus the project's HelperEnableButton.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
    public static UIButton current;

    public Sprite hoverSprite2D;
    public Sprite pressedSprite2D;
    public Sprite disabledSprite2D;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField] bool mIsEnabled = true;
    bool mInitDone;
    UI2DSprite mSprite2D;
    [SerializeField] Sprite mNormalSprite2D;

    /// <summary>Enabled as a component and not switched off through isEnabled; a disabled button ignores clicks.</summary>
    public override bool isEnabled
    {
        get { return enabled && mIsEnabled; }
        set
        {
            if (isEnabled != value)
            {
                mIsEnabled = value;
                SetState(value ? State.Normal : State.Disabled, false);
            }
        }
    }

    /// <summary>The sprite shown in the normal state (taken from the sprite on this object the first time the button is used).</summary>
    public Sprite normalSprite2D
    {
        get { Init(); return mNormalSprite2D; }
        set
        {
            Init();
            mNormalSprite2D = value;
            if (mState == State.Normal)
            {
                SetSprite(value);
            }
        }
    }

    protected virtual void OnEnable()
    {
        Init();
        if (isEnabled)
        {
            SetState(UICamera.hoveredObject == gameObject ? State.Hover : State.Normal, true);
        }
        else
        {
            SetState(State.Disabled, true);
        }
    }

    public override void SetState(State aState, bool aInstant)
    {
        Init();
        base.SetState(aState, aInstant);
        switch (aState)
        {
            case State.Normal: SetSprite(mNormalSprite2D); break;
            case State.Hover: SetSprite(hoverSprite2D == null ? mNormalSprite2D : hoverSprite2D); break;
            case State.Pressed: SetSprite(pressedSprite2D == null ? mNormalSprite2D : pressedSprite2D); break;
            case State.Disabled: SetSprite(disabledSprite2D == null ? mNormalSprite2D : disabledSprite2D); break;
        }
    }

    /// <summary>NGUI message (also called by the game): runs the onClick delegates if the button is enabled.</summary>
    public virtual void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }

    /// <summary>Turns the button back on and into its normal state (called each time its object is enabled).</summary>
    public void HelperEnableButton()
    {
        mIsEnabled = true;
        SetState(State.Normal, true);
    }

    void Init()
    {
        if (!mInitDone)
        {
            mInitDone = true;
            mSprite2D = GetComponent<UI2DSprite>();
            if (mSprite2D != null && mNormalSprite2D == null)
            {
                mNormalSprite2D = mSprite2D.sprite2D;
            }
        }
    }

    void SetSprite(Sprite aSprite)
    {
        if (mSprite2D != null && aSprite != null)
        {
            mSprite2D.sprite2D = aSprite;
        }
    }
}
