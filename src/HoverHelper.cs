/*
 * Forces the NGUI button on this object into its hover or normal state. Calls made before Start
 * has cached the button do nothing.
 */
using UnityEngine;

public class HoverHelper : MonoBehaviour
{
    UIButton mButton;

	// Use this for initialization
	void Start ()
    {
        mButton = GetComponent<UIButton>();
	}

    public void SetHoverState()
    {
        if (mButton != null)
        {
            mButton.SetState(UIButtonColor.State.Hover, true);
        }
    }

    public void SetNormalState()
    {
        if (mButton != null)
        {
            mButton.SetState(UIButtonColor.State.Normal, true);
        }
    }
}
