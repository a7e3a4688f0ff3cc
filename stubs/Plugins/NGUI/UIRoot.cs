// Stand-in for NGUI: UIRoot, the top of a UI hierarchy; every enabled root is in UIRoot.list.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    /// <summary>The virtual screen height the UI is laid out for.</summary>
    public int manualHeight = 720;

    public int activeHeight
    {
        get { return manualHeight; }
    }

    protected virtual void OnEnable()
    {
        list.Add(this);
    }

    protected virtual void OnDisable()
    {
        list.Remove(this);
    }
}
