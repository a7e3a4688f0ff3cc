/*
 * Each frame copies another sprite's color onto this object's sprite so the two stay matched.
 */
using UnityEngine;

public class CopyColor : MonoBehaviour
{
    public UI2DSprite SpriteToCopy;


    // Core ------------
    UI2DSprite mSprite;

    void Awake() {
        mSprite = GetComponent<UI2DSprite>();
    }

    // Update is called once per frame
    void Update()
    {
        mSprite.color = SpriteToCopy.color;
    }
}
