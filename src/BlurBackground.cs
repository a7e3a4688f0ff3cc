/*
 * Takes a one-frame snapshot of the screen through this object's camera into a render texture,
 * then fades it in on a UI texture behind menus and fades it out again later. The camera object
 * stays inactive and is switched on only while a coroutine runs, because an inactive object cannot
 * run coroutines and deactivating it stops them. Each public call stops both fades before it
 * starts one, so only one coroutine drives the alpha. The forced variant hides everything at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BlurBackground : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts reach the most recently awakened instance.
    /// </summary>
    public static BlurBackground Instance;

    public UITexture BlurTexture;


    public Material BlurMaterial;

    Camera mThisCamera;

    RenderTexture mTexture;

    void Awake() {
        Instance = this;
        mThisCamera = GetComponent<Camera>();
        gameObject.SetActive(false);
    }

    public void BuildAndActivateBlurTexture() {
        // Already fully shown, so no new capture is taken.
        if (BlurTexture.gameObject.activeInHierarchy && BlurTexture.alpha >= 1) {
            return;
        }

        gameObject.SetActive(true);
        
        // StopCoroutine with a string only matches coroutines started by name, which is why both
        // are started with strings.
        StopCoroutine("CoBuildAndActivateBlurTexture");
        StopCoroutine("CoDeactivateBlurTexture");
        StartCoroutine("CoBuildAndActivateBlurTexture");
    }

    IEnumerator CoBuildAndActivateBlurTexture() {
        if (mTexture != null) {
            if (mThisCamera.targetTexture == mTexture) {
                mThisCamera.targetTexture = null;
            }
            mTexture.Release();
            Destroy(mTexture);
        }
        RenderTexture lTexture = new RenderTexture(AspectUtility.screenWidth, AspectUtility.screenHeight, 0);
        mTexture = lTexture;
        BlurMaterial.SetTexture("_MainTex", lTexture);
        BlurTexture.mainTexture = lTexture;
        
        yield return null;


        mThisCamera.targetTexture = lTexture;

        yield return null;

        gameObject.SetActive(true);
        mThisCamera.enabled = true;
        // The UI texture is hidden while the camera renders for one frame, so the blur does not
        // appear in its own snapshot. Disabling the camera afterwards freezes the image.
        BlurTexture.gameObject.SetActive(false);
        yield return null;
        mThisCamera.enabled = false;
        yield return null;
        BlurTexture.gameObject.SetActive(true);
        float lAlpha = 0;
        BlurTexture.alpha = 0;
        yield return null;


        while (lAlpha < 1) {
            // Fades at 3 alpha per second. At 60 fps each frame adds 0.05, so the fade takes about
            // 20 frames.
            lAlpha += Time.deltaTime * 3;
            BlurTexture.alpha = lAlpha;
            yield return null;
        }
        BlurTexture.alpha = 1;
        gameObject.SetActive(false);
    }

    public void DeactivateBlurTexture() {
        gameObject.SetActive(true);

        StopCoroutine("CoBuildAndActivateBlurTexture");
        StopCoroutine("CoDeactivateBlurTexture");
        StartCoroutine("CoDeactivateBlurTexture");
    }

    IEnumerator CoDeactivateBlurTexture() {
        gameObject.SetActive(true);
        mThisCamera.enabled = false;
        BlurTexture.gameObject.SetActive(true);

        float lAlpha = BlurTexture.alpha;

        yield return null;

        while(lAlpha > 0) {
            lAlpha -= Time.deltaTime * 3;
            BlurTexture.alpha = lAlpha;
            yield return null;
        }
        BlurTexture.alpha = 0;

        BlurTexture.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    public void ForceImmediateDeactivateBuildTexture() {
        StopCoroutine("CoBuildAndActivateBlurTexture");
        StopCoroutine("CoDeactivateBlurTexture");
        BlurTexture.alpha = 0;

        BlurTexture.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

}
