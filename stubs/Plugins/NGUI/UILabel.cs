// Stand-in for NGUI: UILabel, a widget holding text (no rendering), plus the project's SaveOriginalFont.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Outline,
    }

    [SerializeField] string mText = "";

    public Font trueTypeFont;

    public Effect effectStyle = Effect.None;

    Font mOriginalFont;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    /// <summary>The font the label had when its scene loaded, kept by SaveOriginalFont.</summary>
    public Font originalFont
    {
        get { return mOriginalFont; }
    }

    /// <summary>Keeps the label's current font as its original one (the game calls it on scene load, before labels are translated).</summary>
    public void SaveOriginalFont()
    {
        mOriginalFont = trueTypeFont;
    }
}
