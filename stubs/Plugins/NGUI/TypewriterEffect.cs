// Stand-in for NGUI: TypewriterEffect, reveals the text of the label on its object a few characters each
// frame, and shows NextIcon when the whole text is out. The project's extras: IsTextFinished,
// ResetToBeginningAndPlay, OverrideCurrentAndResetToBeginningAndPlay, DontEnableIconOnNextTextFinish, ResetToEmpty.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;

    /// <summary>Shown when the text is fully revealed, hidden while it is being written.</summary>
    public UIWidget NextIcon;

    UILabel mLabel;
    string mFullText = "";
    string mShown;
    int mOffset;
    float mCharsDue;
    bool mFinished = true;
    bool mSkipIcon;

    void Update()
    {
        CacheLabel();
        if (mLabel.text != mShown)
        {
            // The label got new text from outside: write it from its start.
            Begin(mLabel.text);
        }
        if (mFinished)
        {
            return;
        }
        mCharsDue += Time.unscaledDeltaTime * charsPerSecond;
        while (mCharsDue >= 1f && mOffset < mFullText.Length)
        {
            mCharsDue -= 1f;
            mOffset = NextOffset(mOffset);
        }
        Show();
        if (mOffset >= mFullText.Length)
        {
            Complete();
        }
    }

    /// <summary>True once the whole text of the label is shown (new text not yet started counts as not finished).</summary>
    public bool IsTextFinished()
    {
        CacheLabel();
        if (mLabel.text != mShown)
        {
            return mLabel.text.Length == 0;
        }
        return mFinished;
    }

    /// <summary>Shows the whole text at once.</summary>
    public void Finish()
    {
        CacheLabel();
        if (mLabel.text != mShown)
        {
            Begin(mLabel.text);
        }
        mOffset = mFullText.Length;
        Show();
        if (!mFinished)
        {
            Complete();
        }
    }

    /// <summary>Starts writing the label's text again from its first character.</summary>
    public void ResetToBeginning()
    {
        CacheLabel();
        Begin(mLabel.text == mShown ? mFullText : mLabel.text);
    }

    public void ResetToBeginningAndPlay()
    {
        ResetToBeginning();
        enabled = true;
    }

    /// <summary>Drops the text being written in favour of the label's current text and writes that from its start.</summary>
    public void OverrideCurrentAndResetToBeginningAndPlay()
    {
        ResetToBeginningAndPlay();
    }

    /// <summary>The next time a text is fully written, NextIcon stays hidden.</summary>
    public void DontEnableIconOnNextTextFinish()
    {
        mSkipIcon = true;
    }

    /// <summary>Empties the label and stops writing.</summary>
    public void ResetToEmpty()
    {
        CacheLabel();
        mLabel.text = string.Empty;
        Begin(string.Empty);
    }

    void CacheLabel()
    {
        if (mLabel == null)
        {
            mLabel = GetComponent<UILabel>();
        }
    }

    void Begin(string aText)
    {
        mFullText = aText;
        mOffset = 0;
        mCharsDue = 0f;
        mFinished = false;
        if (NextIcon != null)
        {
            NextIcon.enabled = false;
        }
        Show();
        if (mFullText.Length == 0)
        {
            // Nothing to write: finished, with no icon to show.
            mFinished = true;
        }
    }

    void Show()
    {
        mShown = mFullText.Substring(0, mOffset);
        mLabel.text = mShown;
    }

    void Complete()
    {
        mFinished = true;
        if (!mSkipIcon && NextIcon != null)
        {
            NextIcon.enabled = true;
        }
        mSkipIcon = false;
    }

    /// <summary>The offset after the next character; an NGUI markup tag such as [ff0000] or [-] comes out whole.</summary>
    int NextOffset(int aOffset)
    {
        if (mFullText[aOffset] == '[')
        {
            int lClose = mFullText.IndexOf(']', aOffset);
            if (lClose > aOffset && lClose - aOffset <= 9)
            {
                return lClose + 1;
            }
        }
        return aOffset + 1;
    }
}
