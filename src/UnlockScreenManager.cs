/*
 * The popup of the Prefabs/UI/UnlockUI prefab. GeneralManager instantiates it under the first NGUI
 * root and fills its label with the unlock's description and its sprite with the unlock's picture.
 * A click on the popup closes it and asks GeneralManager for the next unlock of this run, so the
 * queued unlocks show one after the other.
 */
using UnityEngine;

public class UnlockScreenManager : MonoBehaviour
{
    public UILabel labelToChange;
    public UI2DSprite spriteToChange;

    private bool mIsClosing = false;

    void OnClick()
    {
        if (mIsClosing)
        {
            return;
        }

        mIsClosing = true;
        GeneralManager.Instance.CheckMoreUnlockablesThisRun();
        Destroy(gameObject);
    }
}
