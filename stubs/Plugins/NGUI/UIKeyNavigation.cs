// Stand-in for NGUI: UIKeyNavigation, the objects that keyboard/pad navigation moves to from this one (its links, else
// the nearest navigable object in that direction), and the list of enabled ones that UICamera's navigation goes through.
using System.Collections.Generic;
using UnityEngine;

public class UIKeyNavigation : MonoBehaviour
{
    /// <summary>The enabled navigation components, in the order they were enabled.</summary>
    public static List<UIKeyNavigation> list = new List<UIKeyNavigation>();

    /// <summary>Navigation that starts from no object (and no navigable default one) goes to the first navigable one that starts selected.</summary>
    public bool startsSelected;
    public GameObject onUp;
    public GameObject onDown;

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    /// <summary>Whether navigation may go to aGo: active, with an enabled UIKeyNavigation and collider, its button (if any) enabled.</summary>
    public static bool IsNavigable(GameObject aGo)
    {
        if (aGo == null || !aGo.activeInHierarchy)
        {
            return false;
        }
        UIKeyNavigation lNav = aGo.GetComponent<UIKeyNavigation>();
        Collider lCollider = aGo.GetComponent<Collider>();
        UIButton lButton = aGo.GetComponent<UIButton>();
        return lNav != null && lNav.enabled && lCollider != null && lCollider.enabled && (lButton == null || lButton.isEnabled);
    }

    /// <summary>
    /// Where an arrow key leads from this object: its link for that key if navigable, else the nearest navigable
    /// object within 45 degrees of that direction (by position), or null.
    /// </summary>
    public GameObject GetTarget(KeyCode aKey)
    {
        GameObject lLink = aKey == KeyCode.UpArrow ? onUp : aKey == KeyCode.DownArrow ? onDown : null;
        if (IsNavigable(lLink))
        {
            return lLink;
        }
        Vector3 lDirection = aKey == KeyCode.UpArrow ? Vector3.up : aKey == KeyCode.DownArrow ? Vector3.down : aKey == KeyCode.LeftArrow ? Vector3.left : Vector3.right;
        GameObject lNearest = null;
        float lMin = float.MaxValue;
        foreach (UIKeyNavigation lNav in list)
        {
            if (lNav == this || !IsNavigable(lNav.gameObject))
            {
                continue;
            }
            Vector3 lOffset = lNav.transform.position - transform.position;
            float lDistance = lOffset.magnitude;
            if (lDistance > 0f && Vector3.Dot(lDirection, lOffset) / lDistance >= 0.707f && lDistance < lMin)
            {
                lNearest = lNav.gameObject;
                lMin = lDistance;
            }
        }
        return lNearest;
    }
}
