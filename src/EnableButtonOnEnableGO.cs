/*
 * Calls the sibling button's HelperEnableButton each time this object is enabled.
 */
using UnityEngine;

public class EnableButtonOnEnableGO : MonoBehaviour
{
    UIButton mMyButton;

    void Awake() {
        mMyButton = gameObject.GetComponent<UIButton>();
    }

    void OnEnable() {
        mMyButton.HelperEnableButton();
    }
}
