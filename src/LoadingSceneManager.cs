/*
 * Reads a one-use target scene name from PlayerPrefs, deletes the key, and loads that scene in a
 * way that depends on the GeneralManager online flags. Start picks the branch,
 * StartLoadingSceneToLoad consumes the key and starts the CoLoadScene coroutine, and CoLoadScene
 * does the load. Offline, it loads asynchronously. On an online server, it waits until
 * IsOnlineSceneAllClientsLoaded reports true and then loads directly. An online client only
 * consumes the key and logs an error if a name was stored.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.SceneManagement;

using NGameConstants;

public class LoadingSceneManager : MonoBehaviour
{
    void Start()
    {
        if (!GeneralManager.Instance.IsInOnlineMode)
        {
            this.StartLoadingSceneToLoad();
        }
        else
        {
            bool lIsOnlineServer = GeneralManager.Instance.IsOnlineServer;

            if (lIsOnlineServer)
            {
                this.StartLoadingSceneToLoad();
            }
            else
            {
                string lSceneName = PlayerPrefs.GetString(NConstants.PP_SCENETOLOAD, NConstants.SCENE_NULL);
                // The client still deletes the key, so a later run of this scene cannot pick up a
                // stored name.
                PlayerPrefs.DeleteKey(NConstants.PP_SCENETOLOAD);

                if(lSceneName != NConstants.SCENE_NULL)
                    GeneralManager.Instance.LogToFileOrConsole(NConstants.ERROR_ONLINECLIENT_SHOULD_NOT_HAVE_SCENETOLOAD, false, true);
            }
        }
    }

    private void StartLoadingSceneToLoad()
    {
        string lSceneName = PlayerPrefs.GetString(NConstants.PP_SCENETOLOAD, NConstants.SCENE_NULL);
        PlayerPrefs.DeleteKey(NConstants.PP_SCENETOLOAD); // reset since it's one-use only and don't want to be messed up

        // With no stored name, it falls back to the logo scene rather than loading nothing.
        if (lSceneName != NConstants.SCENE_NULL)
        {
            StartCoroutine(CoLoadScene(lSceneName));
        }
        else
        {
            GeneralManager.Instance.LogToFileOrConsole(NConstants.ERROR_SCENE_NOT_PRESENT, true, false);
            GeneralManager.Instance.LoadSceneDirectly(NConstants.SCENE_LOGO);
        }
    }

    private IEnumerator CoLoadScene(string aSceneName)
    {
        // Online client
        if (GeneralManager.Instance.IsInOnlineMode && !GeneralManager.Instance.IsOnlineServer)
        {
            GeneralManager.Instance.LogToFileOrConsole(NConstants.ERROR_WATCH_OUT_TRYING_TO_LOAD_SCENE_INCONSISTENTLY, true, false);
            yield break;
        }

        // Singleplayer game, loading is almost instantaneous now that it's threaded
        if (!GeneralManager.Instance.IsInOnlineMode)
        {
            AsyncOperation lOperation = SceneManager.LoadSceneAsync(aSceneName);
            lOperation.allowSceneActivation = false; // so scene is not displayed yet

            // Unity holds progress at 0.9 while allowSceneActivation is false, so this loop waits
            // until everything but activation is done.
            while (lOperation.progress < 0.9f)
            {
                yield return null;
            }

            // non-online players => allows scene to be shown
            lOperation.allowSceneActivation = true;
        }
        // Online server, special code for synced scene loading
        else
        {
            float lTimer = 0f;
            bool lWarningShowed = false;

            // The loop also exits if the instance stops being an online server mid-wait; the two
            // frames below then still run and the scene loads directly.
            while (GeneralManager.Instance.IsOnlineServer && !GeneralManager.Instance.IsOnlineSceneAllClientsLoaded())
            {
                lTimer += Time.deltaTime;

                // warning - 10 seconds passed
                if (!lWarningShowed && lTimer > 10f)
                {
                    lWarningShowed = true;
                    GeneralManager.Instance.LogToFileOrConsole(NConstants.ERROR_ONLINE_TIMEOUT_INCONSISTENT, false, true);
                    GeneralManager.Instance.EnableOrDisableOnlineCommErrorSprite(true);
                }

                // timeout: 15 secs passed
                else if (lTimer > 15f)
                {
                    GeneralManager.Instance.LogToFileOrConsole(NConstants.ERROR_ONLINE_TIMEOUT_LOADINGTIME_EXIT, true, false);

                    LobbyManager_Specific.Instance.NetworkManagerShutdown();
                    // With the flag cleared, Start takes the offline branch if this scene runs
                    // again.
                    GeneralManager.Instance.IsInOnlineMode = false;

                    GeneralManager.Instance.SetOnlineFatalError();

                    GeneralManager.Instance.LoadSceneWithLoading(NConstants.SCENE_LOGO);
                    yield break;
                }

                yield return null;
            }

            yield return null;
            yield return null;

            GeneralManager.Instance.LoadSceneDirectly(aSceneName);
        }
    }
}
