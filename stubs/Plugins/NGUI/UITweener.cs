// Stand-in for NGUI: UITweener, the base of the tweens. While enabled it moves its factor from 0 to 1 (or back)
// over `duration` seconds after `delay`, one step each frame, and applies it through OnUpdate; a Once tween
// disables itself at the end and runs onFinished. ResetAndPlayForward/Reverse are the project's extras.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public Style style = Style.Once;
    public float delay = 0f;
    public float duration = 1f;
    public bool ignoreTimeScale = true;

    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor = 0f;
    float mDirection = 1f;
    bool mStarted = false;
    float mDelayLeft = 0f;

    /// <summary>How far the tween is, from 0 (from) to 1 (to).</summary>
    public float tweenFactor
    {
        get { return mFactor; }
        set { mFactor = Mathf.Clamp01(value); }
    }

    protected virtual void Update()
    {
        float lDelta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= lDelta;
            return;
        }

        mFactor += (duration > 0f ? 1f / duration : 1000f) * mDirection * lDelta;

        if (style == Style.Loop)
        {
            if (mFactor > 1f)
            {
                mFactor -= Mathf.Floor(mFactor);
            }
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mDirection = -mDirection;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mDirection = -mDirection;
            }
        }

        if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    /// <summary>Applies the value at aFactor (0 = from, 1 = to) at once.</summary>
    public void Sample(float aFactor, bool aIsFinished)
    {
        OnUpdate(Mathf.Clamp01(aFactor), aIsFinished);
    }

    /// <summary>Sets the tweened value for the factor (0..1).</summary>
    protected abstract void OnUpdate(float aFactor, bool aIsFinished);

    public void Play(bool aForward)
    {
        mDirection = aForward ? 1f : -1f;
        enabled = true;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>Goes back to the start of the current direction (from when forward, to when reversed); the delay counts again.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    /// <summary>Restarts from `from` and plays towards `to`.</summary>
    public void ResetAndPlayForward()
    {
        mDirection = 1f;
        ResetToBeginning();
        Play(true);
    }

    /// <summary>Restarts from `to` and plays back towards `from`.</summary>
    public void ResetAndPlayReverse()
    {
        mDirection = -1f;
        ResetToBeginning();
        Play(false);
    }
}
