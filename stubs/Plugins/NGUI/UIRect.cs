// Stand-in for NGUI: UIRect, the base of widgets and panels (no anchors are kept, nothing is drawn).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    /// <summary>The rectangle's own alpha (a widget's color alpha, a panel's alpha).</summary>
    public abstract float alpha { get; set; }

    /// <summary>NGUI re-places anchored rectangles here; this stand-in keeps no anchors, so positions stay as they are.</summary>
    public void UpdateAnchors()
    {
    }
}
