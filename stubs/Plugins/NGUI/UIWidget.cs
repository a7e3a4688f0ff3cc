// Stand-in for NGUI: UIWidget, a rectangle with color, size and depth (no rendering).
using UnityEngine;

public class UIWidget : UIRect
{
    [SerializeField] Color mColor = Color.white;
    [SerializeField] int mWidth = 100;
    [SerializeField] int mHeight = 100;
    [SerializeField] int mDepth = 0;

    /// <summary>Width divided by height, as the inspector keeps it.</summary>
    public float aspectRatio = 1f;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { Color lColor = mColor; lColor.a = value; mColor = lColor; }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = value; }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    /// <summary>NGUI rebuilds the widget's geometry; here nothing is drawn, so there is nothing to rebuild.</summary>
    public void MarkAsChanged()
    {
    }

    /// <summary>NGUI drops the widget from its panel's draw calls until the next fill; there are no draw calls here.</summary>
    public void RemoveFromPanel()
    {
    }
}
