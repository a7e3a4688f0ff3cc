/*
 * Each frame, shows the label only while the linked sprite is enabled.
 */
using UnityEngine;

public class LabelEnableIfSprite : MonoBehaviour
{

    public UI2DSprite SpriteConnected;

    UILabel mLabel;

    void Awake() {
        mLabel = GetComponent<UILabel>();
    }

    void Update() {
        mLabel.enabled = SpriteConnected.enabled;
    }

}
