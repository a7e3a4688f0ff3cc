// Stand-in for NGUI: UIKeyNavigation, the objects that keyboard/pad navigation moves to from this one.
using UnityEngine;

public class UIKeyNavigation : MonoBehaviour
{
    public GameObject onUp;
    public GameObject onDown;
}
