// Stand-in for NGUI: UITexture, a widget showing a texture (no rendering).
using UnityEngine;

public class UITexture : UIWidget
{
    [SerializeField] Texture mTexture;

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }
}
