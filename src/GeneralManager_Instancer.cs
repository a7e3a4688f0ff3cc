/*
 * Spawns the GeneralManager prefab from Resources on Awake when none is found.
 */
using UnityEngine;

public class GeneralManager_Instancer : MonoBehaviour
{
    void Awake()
    {
        if (FindObjectsOfType<GeneralManager>().Length == 0)
            Instantiate(Resources.Load("Prefabs/GeneralManager"), null);
    }
}
