/*
 * Switches every collider in the assigned array on or off together. An empty array does nothing.
 */
using UnityEngine;

public class EnableDisableCollidersHelper : MonoBehaviour
{
    public Collider[] CollidersToManage;

    public void EnableColliders() {
        for (int i = 0; i < CollidersToManage.Length; i++) {
            CollidersToManage[i].enabled = true;
        }
    }

    public void DisableColliders() {
        for (int i = 0; i < CollidersToManage.Length; i++) {
            CollidersToManage[i].enabled = false;
        }
    }

}
