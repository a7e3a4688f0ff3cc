using UnityEngine;
using System.Collections;

using UnityEngine.SceneManagement;

using NGameConstants;

public class LoadingSceneManager_Logo : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(CoLoadScene(NConstants.SCENE_LOGO));
    }

    private IEnumerator CoLoadScene(string aSceneName)
    {
        // Loading is almost instantaneous now that it's threaded
        {
            AsyncOperation lOperation = SceneManager.LoadSceneAsync(aSceneName);
            lOperation.allowSceneActivation = false; // so scene is not displayed yet

            while (lOperation.progress < 0.9f)
            {
                yield return null;
            }

            lOperation.allowSceneActivation = true;
        }
    }
}
