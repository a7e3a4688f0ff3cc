// Stand-in for NGUI: UIEventTrigger, runs its delegate lists when NGUI's hover and click messages reach its object.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
    public static UIEventTrigger current;

    public List<EventDelegate> onHoverOver = new List<EventDelegate>();
    public List<EventDelegate> onHoverOut = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>NGUI message (also called by the game for mirrored online hovers).</summary>
    public void OnHover(bool aIsOver)
    {
        if (current == null)
        {
            current = this;
            EventDelegate.Execute(aIsOver ? onHoverOver : onHoverOut);
            current = null;
        }
    }

    void OnClick()
    {
        if (current == null)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }
}
