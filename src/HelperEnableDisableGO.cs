/*
 * Lets callbacks activate or deactivate this component's own GameObject.
 */
using UnityEngine;

public class HelperEnableDisableGO : MonoBehaviour
{

    public void EnableGO() {
        gameObject.SetActive(true);
    }

    public void DisableGO() {
        gameObject.SetActive(false);
    }
}
