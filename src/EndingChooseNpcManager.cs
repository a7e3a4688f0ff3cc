/*
 * Runs an end-of-game screen where the current player picks one of six NPC portraits, or a seventh
 * "none" entry that shows the player's own character, and then confirms or cancels that choice.
 * Hover calls slide and highlight portraits and move a selection circle and a name box. Each
 * select, confirm and cancel call goes through the online player object when one exists, and
 * otherwise goes straight to the matching L_ method. Selecting fades the portraits out and slides
 * in a confirm panel. Confirming hands the name to GameManager, while cancelling slides the panel
 * away and fades the portraits back in. The seven portrait entries, their reference widgets and
 * the hover methods all share one index order, so they must stay aligned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using NGameConstants;
using Object = System.Object;
using Random = UnityEngine.Random;

public class EndingChooseNpcManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently awakened instance; other code reaches this screen through
    /// it.
    /// </summary>
    public static EndingChooseNpcManager Instance;

    /// <summary>
    /// Ordered list of portraits. Indices 0-5 match the six Hover/Select NPC methods and index 6 is
    /// the "none" slot, which gets the player's colored character. FadeInEndingChooseNpc refuses to
    /// run with fewer than seven entries.
    /// </summary>
    [SerializeField]
    public CNpcPromSprite[] NpcPromSprites;

    /// <summary>
    /// Rest positions, indexed like NpcPromSprites. Their widths also set how far side portraits
    /// slide away on hover, so this array must be at least as long as NpcPromSprites.
    /// </summary>
    public UIWidget[] NpcPromSpritesReferences;
    /// <summary>
    /// Index 0 becomes the default controller navigation target whenever the buttons are enabled.
    /// The colliders of all entries decide whether the mouse still counts as hovering.
    /// </summary>
    public UIButton[] NpcPromButtons;

    public UILabel LabelEndingChooseNpc;

    public GameObject ConfirmContainer;
    public UIWidget ConfirmContainerReference;
    public UILabel LabelEndingConfirmNpc;
    public UILabel LabelHelperAskNone;

    public UI2DSprite SelectionCircle;

    public UI2DSprite NpcNameBox;
    public UILabel NpcNameLabel;
    public UI2DSprite NpcNameArrow;
    public UIWidget NpcNameBoxReference;

    public UIWidget ConfirmPlayerToPromReference;
    public UIWidget ConfirmNpcToPromReference;
    public UI2DSprite ConfirmPlayerToPromSprite;
    public UI2DSprite ConfirmNpcToPromSprite;

    public UIButton ConfirmButtonYes;
    public UIButton ConfirmButtonNo;

    /// <summary>
    /// Uppercase name of the current pick, or "NONE"; empty after ResetEndingChooseNpc. This is the
    /// value ConfirmNpcChosen forwards.
    /// </summary>
    private string mNpcChosen = String.Empty;

    public Sprite SelectionCirleSprite_Blue;
    public Sprite SelectionCirleSprite_Green;
    public Sprite SelectionCirleSprite_Red;
    public Sprite SelectionCirleSprite_Yellow;

    public Sprite CharacterSprite_Blue;
    public Sprite CharacterSprite_Green;
    public Sprite CharacterSprite_Red;
    public Sprite CharacterSprite_Yellow;

    public Sprite CharacterGlowSprite_Blue;
    public Sprite CharacterGlowSprite_Green;
    public Sprite CharacterGlowSprite_Red;
    public Sprite CharacterGlowSprite_Yellow;

    private TweenPosition mSelectionCircleTweenP;
    private TweenAlpha mSelectionCircleTweenA;

    private TweenPosition mNpcNameTweenP;
    private TweenAlpha mNpcNameTweenA;

    private TweenPosition mConfirmContainerTweenP;
    private TweenPosition mConfirmPlayerToPromTweenP;
    private TweenPosition mConfirmNpcToPromTweenP;

    private Collider[] NpcPromButtonsColliders;
    private string mNoneOfThemString;
    /// <summary>
    /// Template text of the confirm label, cached in Awake. Showing the confirm panel replaces its
    /// "NPC" placeholder, and hiding the panel restores this template so the next pick can replace
    /// it again.
    /// </summary>
    private string mConfirmNpcLabelDefaultString;
    private string mAskNoneString;

    /// <summary>
    /// One above the highest portrait depth found in Awake, so the hovered portrait draws over
    /// every other one. Example: depths 3, 5 and 4 give 6.
    /// </summary>
    private int mOverDepth;

    /// <summary>
    /// Per-portrait data. Only the three visible fields are assigned in the inspector; Awake fills
    /// the hidden ones from the sprite's own components, depth, GameObject name and starting
    /// sprite.
    /// </summary>
    [Serializable]
    public class CNpcPromSprite
    {
        public UI2DSprite cSprite;
        public UI2DSprite cGlow;
        /// <summary>
        /// Optional sprite swapped in while the portrait is hovered. When it is null the portrait
        /// keeps its sprite, and cDefaultSprite is never put back.
        /// </summary>
        public Sprite cMoodSprite;

        [HideInInspector]
        public Sprite cDefaultSprite;

        [HideInInspector]
        public string cNpcName;
        [HideInInspector]
        public TweenScale cTweenS;
        [HideInInspector]
        public TweenPosition cTweenP;
        [HideInInspector]
        public TweenColor cTweenC;

        [HideInInspector]
        public int cDefaultSpriteDepth;
    }

    private void Awake()
    {
        Instance = this;
        mOverDepth = 0;

        // Caches tweens and rest values for each portrait and tracks the maximum depth. The hover
        // label later shows cNpcName, so each portrait GameObject's name doubles as its display
        // text.
        for (int i = 0; i < NpcPromSprites.Length; i++)
        {
            NpcPromSprites[i].cTweenS = NpcPromSprites[i].cSprite.GetComponent<TweenScale>();
            NpcPromSprites[i].cTweenP = NpcPromSprites[i].cSprite.GetComponent<TweenPosition>();
            NpcPromSprites[i].cTweenC = NpcPromSprites[i].cSprite.GetComponent<TweenColor>();
            NpcPromSprites[i].cDefaultSpriteDepth = NpcPromSprites[i].cSprite.depth;
            NpcPromSprites[i].cNpcName = NpcPromSprites[i].cSprite.name;
            NpcPromSprites[i].cDefaultSprite = NpcPromSprites[i].cSprite.sprite2D;

            if (NpcPromSprites[i].cSprite.depth > mOverDepth)
            {
                mOverDepth = NpcPromSprites[i].cSprite.depth;
            }
        }

        mOverDepth++;

        mSelectionCircleTweenP = SelectionCircle.GetComponent<TweenPosition>();
        mSelectionCircleTweenA = SelectionCircle.GetComponent<TweenAlpha>();

        mNpcNameTweenP = NpcNameBox.GetComponent<TweenPosition>();
        mNpcNameTweenA = NpcNameBox.GetComponent<TweenAlpha>();

        mConfirmContainerTweenP = ConfirmContainer.GetComponent<TweenPosition>();
        mConfirmPlayerToPromTweenP = ConfirmPlayerToPromSprite.GetComponent<TweenPosition>();
        mConfirmNpcToPromTweenP = ConfirmNpcToPromSprite.GetComponent<TweenPosition>();

        NpcPromButtonsColliders = new Collider[NpcPromButtons.Length];

        for (int i = 0; i < NpcPromButtons.Length; i++)
        {
            NpcPromButtonsColliders[i] = NpcPromButtons[i].GetComponent<Collider>();
        }

        // The three label texts are read once here, before being hidden or cleared, and are reused
        // later. Changing these labels at runtime before Awake changes what gets cached.
        mAskNoneString = LabelHelperAskNone.text;
        LabelHelperAskNone.gameObject.SetActive(false);

        mNoneOfThemString = NpcNameLabel.text;
        NpcNameLabel.text = string.Empty;

        mConfirmNpcLabelDefaultString = LabelEndingConfirmNpc.text;
    }

    /// <summary>
    /// Puts the choose screen into its start state: portraits fully opaque at their reference
    /// positions, glows off, and color and scale tweens sampled at their start. Position tweens are
    /// disabled so they cannot pull the sprites away after the snap. The confirm panel is hidden
    /// and the choice is cleared. NPC buttons are left as they were; FadeInEndingChooseNpc enables
    /// them.
    /// </summary>
    public void ResetEndingChooseNpc()
    {
        LabelEndingChooseNpc.alpha = 1;
        ConfirmContainer.SetActive(false);

        for (int i = 0; i < NpcPromSprites.Length; i++)
        {
            NpcPromSprites[i].cSprite.alpha = 1;
            NpcPromSprites[i].cGlow.alpha = 1;
            NpcPromSprites[i].cGlow.enabled = false;
            NpcPromSprites[i].cTweenC.Sample(0, true);
            NpcPromSprites[i].cTweenS.Sample(0, true);
            NpcPromSprites[i].cTweenP.enabled = false;

            NpcPromSprites[i].cSprite.transform.localPosition = NpcPromSpritesReferences[i].transform.localPosition;
        }

        ConfirmPlayerToPromSprite.sprite2D = null;
        ConfirmNpcToPromSprite.sprite2D = null;

        mNpcChosen = string.Empty;

        mSelectionCircleTweenA.Sample(0, true);
        mNpcNameTweenA.Sample(0, true);
    }

    /// <summary>
    /// Sets every NPC button's enabled state. When enabling with a non-mouse control type, it
    /// clears UICamera hover and selection so navigation restarts from button 0. NpcPromButtons
    /// must then hold at least one entry.
    /// </summary>
    public void EnableOrDisableAllButtons(bool aEnableOrDisable)
    {
        for(int i = 0; i < NpcPromButtons.Length; i++)
        {
            NpcPromButtons[i].isEnabled = aEnableOrDisable;
        }

        if (aEnableOrDisable)
        {
            if (!InputManager.Instance.IsCurrentControlTypeMouse())
            {
                UICamera.hoveredObject = null;
                UICamera.selectedObject = null;
            }

            UICamera.defaultNavigationObject = NpcPromButtons[0].gameObject;
        }
    }

    /// <summary>
    /// Same as EnableOrDisableAllButtons but for Yes and No. When enabling with a non-mouse control
    /// type, Yes ends up both hovered and selected, so a controller lands on confirm by default.
    /// </summary>
    public void EnableOrDisableConfirmButtons(bool aEnableOrDisable)
    {
        ConfirmButtonYes.isEnabled = aEnableOrDisable;
        ConfirmButtonNo.isEnabled = aEnableOrDisable;

        if (aEnableOrDisable)
        {
            if (!InputManager.Instance.IsCurrentControlTypeMouse())
            {
                UICamera.hoveredObject = null;
                UICamera.hoveredObject = ConfirmButtonYes.gameObject;
                UICamera.selectedObject = ConfirmButtonYes.gameObject;
            }

            UICamera.defaultNavigationObject = ConfirmButtonYes.gameObject;
        }
    }

    public void FadeOutEndingChooseNpc()
    {
        StartCoroutine(CoFadeOutEndingChooseNpc());
    }

    /// <summary>
    /// Disables the buttons first, then lowers the alpha by 3 per second, so the fade lasts about a
    /// third of a second. At 60 fps each step is about 0.05, which is roughly 20 frames. The last
    /// step usually lands below zero without being applied, so the final loop sets exactly 0.
    /// </summary>
    IEnumerator CoFadeOutEndingChooseNpc()
    {
        EnableOrDisableAllButtons(false);

        float lAlpha = 1;

        while (lAlpha > 0)
        {
            LabelEndingChooseNpc.alpha = lAlpha;

            for (int i = 0; i < NpcPromSprites.Length; i++)
            {
                NpcPromSprites[i].cSprite.alpha = lAlpha;
                NpcPromSprites[i].cGlow.alpha = lAlpha;
            }

            lAlpha -= 3 * Time.deltaTime;
            yield return null;
        }

        LabelEndingChooseNpc.alpha = 0;

        for (int i = 0; i < NpcPromSprites.Length; i++)
        {
            NpcPromSprites[i].cSprite.alpha = 0;
            NpcPromSprites[i].cGlow.alpha = 0;
        }
    }

    /// <summary>
    /// Rejects a portrait array shorter than seven entries, then tints the circle, the name arrow
    /// and the index-6 portrait and its glow for the given player color. Colors outside the four
    /// cases keep whatever sprites were set before.
    /// </summary>
    public void FadeInEndingChooseNpc(EPlayerColor aCurrentPlayer)
    {
        if(NpcPromSprites.Length < 7) // the last one is the none of them
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR. Npc prom sprites not set!", true, false);
            return;
        }

        switch (aCurrentPlayer)
        {
            case EPlayerColor.Blue:
                SelectionCircle.sprite2D = SelectionCirleSprite_Blue;
                NpcPromSprites[6].cSprite.sprite2D = CharacterSprite_Blue;
                NpcPromSprites[6].cGlow.sprite2D = CharacterGlowSprite_Blue;
                NpcNameArrow.sprite2D = EventManager.Instance.SpriteOptionArrow_Blue;
                break;
            case EPlayerColor.Green:
                SelectionCircle.sprite2D = SelectionCirleSprite_Green;
                NpcPromSprites[6].cSprite.sprite2D = CharacterSprite_Green;
                NpcPromSprites[6].cGlow.sprite2D = CharacterGlowSprite_Green;
                NpcNameArrow.sprite2D = EventManager.Instance.SpriteOptionArrow_Green;
                break;
            case EPlayerColor.Red:
                SelectionCircle.sprite2D = SelectionCirleSprite_Red;
                NpcPromSprites[6].cSprite.sprite2D = CharacterSprite_Red;
                NpcPromSprites[6].cGlow.sprite2D = CharacterGlowSprite_Red;
                NpcNameArrow.sprite2D = EventManager.Instance.SpriteOptionArrow_Red;
                break;
            case EPlayerColor.Yellow:
                SelectionCircle.sprite2D = SelectionCirleSprite_Yellow;
                NpcPromSprites[6].cSprite.sprite2D = CharacterSprite_Yellow;
                NpcPromSprites[6].cGlow.sprite2D = CharacterGlowSprite_Yellow;
                NpcNameArrow.sprite2D = EventManager.Instance.SpriteOptionArrow_Yellow;
                break;
        }

        StartCoroutine(CoFadeInEndingChooseNpc());
    }

    /// <summary>
    /// Mirror of the fade-out: alpha rises by 3 per second, is clamped to exactly 1, and only then
    /// are the NPC buttons enabled. Input therefore stays blocked until the portraits are fully
    /// visible.
    /// </summary>
    IEnumerator CoFadeInEndingChooseNpc()
    {
        EnableOrDisableAllButtons(false);

        float lAlpha = 0;

        while (lAlpha < 1)
        {
            LabelEndingChooseNpc.alpha = lAlpha;

            for (int i = 0; i < NpcPromSprites.Length; i++)
            {
                NpcPromSprites[i].cSprite.alpha = lAlpha;
                NpcPromSprites[i].cGlow.alpha = lAlpha;
            }

            lAlpha += 3 * Time.deltaTime;
            yield return null;
        }

        LabelEndingChooseNpc.alpha = 1;

        for (int i = 0; i < NpcPromSprites.Length; i++)
        {
            NpcPromSprites[i].cSprite.alpha = 1;
            NpcPromSprites[i].cGlow.alpha = 1;
        }

        EnableOrDisableAllButtons(true);
    }

    /// <summary>
    /// Each hover method maps to a fixed portrait index, 0 through 6 in order, which must match the
    /// layout of NpcPromSprites.
    /// </summary>
    public void HoverNpcDamien()
    {
        ManageTweenHoverFromSprite(0);
    }

    public void HoverNpcPolly()
    {
        ManageTweenHoverFromSprite(1);
    }

    public void HoverNpcScott()
    {
        ManageTweenHoverFromSprite(2);
    }

    public void HoverNpcVera()
    {
        ManageTweenHoverFromSprite(3);
    }

    public void HoverNpcMiranda()
    {
        ManageTweenHoverFromSprite(4);
    }

    public void HoverNpcLiam()
    {
        ManageTweenHoverFromSprite(5);
    }

    public void HoverNpcNone()
    {
        ManageTweenHoverFromSprite(6);
    }

    /// <summary>
    /// aForceUnhover skips the checks for disabled input and mouse control type, but the
    /// pointer-inside-button test still applies.
    /// </summary>
    public void UnhoverNpcs(bool aForceUnhover = false)
    {
        ManageTweenUnhoverSprite(aForceUnhover);
    }

    /// <summary>
    /// Highlights one portrait. Entries before it slide one reference width to the left of their
    /// rest spot, and entries after it slide one width to the right. Example: with index 2 hovered,
    /// 0 and 1 go left and 3 to 6 go right. Every tween starts from the current position, so an
    /// interrupted slide continues smoothly instead of jumping.
    /// </summary>
    void ManageTweenHoverFromSprite(int aSpriteIndex)
    {
        //  go back all of the others to their initial position
        for(int i = 0; i < aSpriteIndex; i++)
        {
            NpcPromSprites[i].cTweenS.PlayReverse();

            NpcPromSprites[i].cTweenP.from = NpcPromSprites[i].cSprite.transform.localPosition;
            // Target is the rest position shifted left by the reference widget's width; a width of
            // 150 puts it 150 units left of rest.
            NpcPromSprites[i].cTweenP.to = NpcPromSpritesReferences[i].transform.localPosition - Vector3.right * NpcPromSpritesReferences[i].width;
            NpcPromSprites[i].cTweenP.ResetAndPlayForward();

            // Pushed-aside portraits play the color tween forward. The hovered portrait and the
            // unhover reset both play it in reverse.
            NpcPromSprites[i].cTweenC.PlayForward();
            NpcPromSprites[i].cGlow.enabled = false;

            // Restores the inspector depth so only the hovered portrait sits at mOverDepth.
            NpcPromSprites[i].cSprite.depth = NpcPromSprites[i].cDefaultSpriteDepth;

            if(NpcPromSprites[i].cMoodSprite != null)
            {
                NpcPromSprites[i].cSprite.sprite2D = NpcPromSprites[i].cDefaultSprite;
            }
        }
        
        //  move the selected sprite in
        NpcPromSprites[aSpriteIndex].cTweenS.PlayForward();

        NpcPromSprites[aSpriteIndex].cTweenP.from = NpcPromSprites[aSpriteIndex].cSprite.transform.localPosition;
        NpcPromSprites[aSpriteIndex].cTweenP.to = NpcPromSpritesReferences[aSpriteIndex].transform.localPosition;
        NpcPromSprites[aSpriteIndex].cTweenP.ResetAndPlayForward();

        NpcPromSprites[aSpriteIndex].cTweenC.PlayReverse();
        NpcPromSprites[aSpriteIndex].cGlow.enabled = true;

        // Draws the hovered portrait above every other one; mOverDepth is one higher than any
        // default depth.
        NpcPromSprites[aSpriteIndex].cSprite.depth = mOverDepth;

        if (NpcPromSprites[aSpriteIndex].cMoodSprite != null)
        {
            NpcPromSprites[aSpriteIndex].cSprite.sprite2D = NpcPromSprites[aSpriteIndex].cMoodSprite;
        }

        //  move the selection circle
        mSelectionCircleTweenA.PlayForward();

        mSelectionCircleTweenP.from = mSelectionCircleTweenP.transform.localPosition;
        // The circle sits 80 units above the hovered portrait's rest position.
        mSelectionCircleTweenP.to = NpcPromSpritesReferences[aSpriteIndex].transform.localPosition + Vector3.up * 80.0f;
        mSelectionCircleTweenP.ResetAndPlayForward();

        //  move the npc name
        mNpcNameTweenA.PlayForward();

        mNpcNameTweenP.from = mNpcNameTweenP.transform.localPosition;
        // The name box follows the portrait horizontally but keeps the fixed height of
        // NpcNameBoxReference.
        mNpcNameTweenP.to = new Vector3(NpcPromSpritesReferences[aSpriteIndex].transform.localPosition.x, NpcNameBoxReference.transform.localPosition.y, 0.0f);
        mNpcNameTweenP.ResetAndPlayForward();

        // Only the last entry shows the cached "none" text; every other entry shows its GameObject
        // name.
        if(aSpriteIndex < NpcPromSprites.Length-1)
        {
            NpcNameLabel.text = NpcPromSprites[aSpriteIndex].cNpcName;
        }
        else
        {
            NpcNameLabel.text = mNoneOfThemString;
        }

        // move out the rest
        for (int i = aSpriteIndex + 1; i < NpcPromSprites.Length; i++)
        {
            NpcPromSprites[i].cTweenS.PlayReverse();

            NpcPromSprites[i].cTweenP.from = NpcPromSprites[i].cSprite.transform.localPosition;
            NpcPromSprites[i].cTweenP.to = NpcPromSpritesReferences[i].transform.localPosition + Vector3.right * NpcPromSpritesReferences[i].width;
            NpcPromSprites[i].cTweenP.ResetAndPlayForward();

            NpcPromSprites[i].cTweenC.PlayForward();
            NpcPromSprites[i].cGlow.enabled = false;

            NpcPromSprites[i].cSprite.depth = NpcPromSprites[i].cDefaultSpriteDepth;

            if (NpcPromSprites[i].cMoodSprite != null)
            {
                NpcPromSprites[i].cSprite.sprite2D = NpcPromSprites[i].cDefaultSprite;
            }
        }
    }

    /// <summary>
    /// Unhovering runs as a coroutine so the pointer check can wait a frame.
    /// </summary>
    void ManageTweenUnhoverSprite(bool aForceUnhover)
    {
        StartCoroutine(CoUnhoverSprite(aForceUnhover));
    }

    /// <summary>
    /// Waits one frame, then resets everything only if the mouse point lies outside every button
    /// collider. Moving straight from one portrait to the next therefore does not flash back to the
    /// rest layout. Without forcing, it does nothing when input is fully disabled or the control
    /// type is not mouse.
    /// </summary>
    IEnumerator CoUnhoverSprite(bool aForceUnhover)
    {
        if(aForceUnhover || (!InputManager.Instance.IsFullyDisabled))
        {
            if(aForceUnhover || (InputManager.Instance.IsCurrentControlTypeMouse()))
            {
                yield return null;

                bool lMouseInsideAnyCollider = false;

                for (int i = 0; i < NpcPromButtonsColliders.Length; i++)
                {
                    // The mouse screen point is converted with the main camera and tested against
                    // each collider's world-space bounds.
                    if (NpcPromButtonsColliders[i].bounds.Contains(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
                    {
                        lMouseInsideAnyCollider = true;
                        break;
                    }
                }

                if (!lMouseInsideAnyCollider)
                {
                    for (int i = 0; i < NpcPromSprites.Length; i++)
                    {
                        // Every portrait, including one that was hovered, returns to its rest
                        // position, normal scale, reverse color state and default depth, with its
                        // glow off.
                        NpcPromSprites[i].cTweenS.PlayReverse();

                        NpcPromSprites[i].cTweenP.from = NpcPromSprites[i].cSprite.transform.localPosition;
                        NpcPromSprites[i].cTweenP.to = NpcPromSpritesReferences[i].transform.localPosition;
                        NpcPromSprites[i].cTweenP.ResetAndPlayForward();

                        NpcPromSprites[i].cTweenC.PlayReverse();
                        NpcPromSprites[i].cGlow.enabled = false;

                        NpcPromSprites[i].cSprite.depth = NpcPromSprites[i].cDefaultSpriteDepth;

                        if (NpcPromSprites[i].cMoodSprite != null)
                        {
                            NpcPromSprites[i].cSprite.sprite2D = NpcPromSprites[i].cDefaultSprite;
                        }
                    }

                    mSelectionCircleTweenA.PlayReverse();
                    mNpcNameTweenA.PlayReverse();
                }
            }
        }
    }

    /// <summary>
    /// Each select method picks a fixed uppercase name. In an online session the request goes
    /// through LocalOnlinePlayer; otherwise L_SelectNpc runs locally. The same strings are matched
    /// by the switches below and in CoShowConfirmScreenForNpcAndPlayer.
    /// </summary>
    public void SelectNpcDamien()
    {
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_EndingChooseNpc_SelectNpc("DAMIEN");
        }
        else
        {
            L_SelectNpc("DAMIEN");
        }
    }

    public void SelectNpcPolly()
    {
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_EndingChooseNpc_SelectNpc("POLLY");
        }
        else
        {
            L_SelectNpc("POLLY");
        }
    }

    public void SelectNpcScott()
    {
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_EndingChooseNpc_SelectNpc("SCOTT");
        }
        else
        {
            L_SelectNpc("SCOTT");
        }
    }

    public void SelectNpcVera()
    {
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_EndingChooseNpc_SelectNpc("VERA");
        }
        else
        {
            L_SelectNpc("VERA");
        }
    }

    public void SelectNpcMiranda()
    {
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_EndingChooseNpc_SelectNpc("MIRANDA");
        }
        else
        {
            L_SelectNpc("MIRANDA");
        }
    }

    public void SelectNpcLiam()
    {
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_EndingChooseNpc_SelectNpc("LIAM");
        }
        else
        {
            L_SelectNpc("LIAM");
        }
    }

    public void SelectNpcNone()
    {
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_EndingChooseNpc_SelectNpc("NONE");
        }
        else
        {
            L_SelectNpc("NONE");
        }
    }

    /// <summary>
    /// Local handling of a pick. It clears UI focus, forces an unhover, starts the confirm panel,
    /// records the name, and plays a voice line. An unknown name plays nothing but still opens the
    /// panel.
    /// </summary>
    public void L_SelectNpc(string aNpcName)
    {
        UICamera.SetHoveredObjectToNull();
        UICamera.selectedObject = null;

        UnhoverNpcs(true);

        // The coroutine runs up to its first wait right away, so the fade-out has already started
        // when this returns.
        StartCoroutine(CoShowConfirmScreenForNpcAndPlayer(aNpcName));

        mNpcChosen = aNpcName;

        switch(aNpcName)
        {
            case "DAMIEN":
                // Random.value is in [0, 1]. Below 0.33 plays the first clip, below 0.66 the
                // second, and the rest the third, so the last clip is slightly more likely.
                // Example: 0.5 plays the second clip. Each NPC case below uses the same split.
                float lRandomd = Random.value;

                if (lRandomd < 0.33f)
                {
                    AudioController.Play("D_heynoob");
                }
                else if (lRandomd < 0.66f)
                {
                    AudioController.Play("D_wassup");
                }
                else
                {
                    AudioController.Play("D_yo");
                }
                break;
            case "POLLY":
                float lRandomp = Random.value;
                if (lRandomp < 0.33f)
                {
                    AudioController.Play("P_heyboo");
                }
                else if (lRandomp < 0.66f)
                {
                    AudioController.Play("P_hiii");
                }
                else
                {
                    AudioController.Play("P_pollytime");
                }
                break;
            case "SCOTT":
                float lRandoms = Random.value;
                if (lRandoms < 0.33f)
                {
                    AudioController.Play("S_heybro");
                }
                else if (lRandoms < 0.66f)
                {
                    AudioController.Play("S_howdy");
                }
                else
                {
                    AudioController.Play("Sex_howl");
                }
                break;
            case "VERA":
                float lRandomv = Random.value;
                if (lRandomv < 0.33f)
                {
                    AudioController.Play("V_heythere");
                }
                else if (lRandomv < 0.66f)
                {
                    AudioController.Play("V_heyyou");
                }
                else
                {
                    AudioController.Play("V_hi");
                }
                break;
            case "MIRANDA":
                float lRandomm = Random.value;
                if (lRandomm < 0.33f)
                {
                    AudioController.Play("M_huzzah");
                }
                else if (lRandomm < 0.66f)
                {
                    AudioController.Play("Mex_happysurprise");
                }
                else
                {
                    AudioController.Play("Mex_sing");
                }
                break;
            case "LIAM":
                float lRandoml = Random.value;
                if (lRandoml < 0.33f)
                {
                    AudioController.Play("L_howironic");
                }
                else if (lRandoml < 0.66f)
                {
                    AudioController.Play("L_ohhey");
                }
                else
                {
                    AudioController.Play("L_welcometoliam");
                }
                break;
            case "NONE":
                // The "none" pick plays a clip chosen by the current player's color; other colors
                // play nothing.
                switch (GameManager.Instance.CurrentPlayerColor)
                {
                    case EPlayerColor.Blue:
                        AudioController.Play("BLUE_SELECT");
                        break;
                    case EPlayerColor.Green:
                        AudioController.Play("GREEN_SELECT");
                        break;
                    case EPlayerColor.Red:
                        AudioController.Play("RED_SELECT");
                        break;
                    case EPlayerColor.Yellow:
                        AudioController.Play("YELLOW_SELECT");
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Confirms whatever mNpcChosen holds, online or local. After ResetEndingChooseNpc with no
    /// pick, that is the empty string.
    /// </summary>
    public void ConfirmNpcChosen()
    {
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_EndingChooseNpc_ConfirmNpcChosen(mNpcChosen);
        }
        else
        {
            L_ConfirmNpcChosen(mNpcChosen);
        }
    }

    /// <summary>
    /// Stores the name again, since an online call may arrive with a different value. It slides the
    /// confirm panel out without returning to the choose screen and passes the name to
    /// GameManager.AdvanceTurnEndingChooseNpc.
    /// </summary>
    public void L_ConfirmNpcChosen(string aNpcName)
    {
        mNpcChosen = aNpcName;

        UICamera.SetHoveredObjectToNull();
        UICamera.selectedObject = null;

        StartCoroutine(CoHideConfirmScreen(false));

        GameManager.Instance.AdvanceTurnEndingChooseNpc(mNpcChosen);

        AudioController.Play("UI_MenuConfirm");
    }

    public void CancelChooseNpc()
    {
        if (GeneralManager.Instance.LocalOnlinePlayer != null)
        {
            GeneralManager.Instance.LocalOnlinePlayer.N_CancelChooseNpc();
        }
        else
        {
            L_CancelChooseNpc();
        }
    }

    /// <summary>
    /// Slides the confirm panel out with aIsGoingBack set, which fades the choose screen back in
    /// and re-enables its buttons when done.
    /// </summary>
    public void L_CancelChooseNpc()
    {
        UICamera.SetHoveredObjectToNull();
        UICamera.selectedObject = null;

        StartCoroutine(CoHideConfirmScreen(true));
    }

    /// <summary>
    /// Fades the choose screen out alongside this coroutine, waits 0.25 s, then fills and slides in
    /// the confirm panel. Yes and No stay disabled for the 0.5 s slide, so they cannot be pressed
    /// mid-animation.
    /// </summary>
    IEnumerator CoShowConfirmScreenForNpcAndPlayer(string aNpc)
    {
        mNpcChosen = aNpc;

        // fade label out
        StartCoroutine(CoFadeOutEndingChooseNpc());

        yield return new WaitForSeconds(0.25f);

        ConfirmContainer.SetActive(true);

        if(aNpc == "NONE")
        {
            // The "none" pick uses the cached ask-none text, wrapped in the player's color tag and
            // closed with "[-]".
            LabelEndingConfirmNpc.text = GameConstants.GetColorTagForPlayer(GameManager.Instance.CurrentPlayerColor) + mAskNoneString + "[-]";
        }
        else
        {
            // Replaces the "NPC" placeholder in the current label text with the capitalized name:
            // "VERA" becomes "V" + "era", which gives "Vera". This works only while the label
            // still holds the template that CoHideConfirmScreen restores; an empty name would
            // throw at Substring.
            LabelEndingConfirmNpc.text = GameConstants.GetColorTagForPlayer(GameManager.Instance.CurrentPlayerColor) +  LabelEndingConfirmNpc.text.Replace("NPC", aNpc.Substring(0,1) + aNpc.Substring(1).ToLower()) + "[-]";
        }

        // The panel starts two reference heights above its rest spot; a height of 200 means it
        // starts 400 units higher.
        mConfirmContainerTweenP.from = ConfirmContainerReference.transform.localPosition + Vector3.up * ConfirmContainerReference.height * 2;
        mConfirmContainerTweenP.to = ConfirmContainerReference.transform.localPosition;
        mConfirmContainerTweenP.ResetAndPlayForward();

        EnableOrDisableConfirmButtons(false);

        // set sprites
        ConfirmPlayerToPromSprite.sprite2D = NpcPromSprites[6].cSprite.sprite2D;

        switch (aNpc)
        {
            case "DAMIEN":
                ConfirmNpcToPromSprite.sprite2D = NpcPromSprites[0].cSprite.sprite2D;
                break;
            case "POLLY":
                ConfirmNpcToPromSprite.sprite2D = NpcPromSprites[1].cSprite.sprite2D;
                break;
            case "SCOTT":
                ConfirmNpcToPromSprite.sprite2D = NpcPromSprites[2].cSprite.sprite2D;
                break;
            case "VERA":
                ConfirmNpcToPromSprite.sprite2D = NpcPromSprites[3].cSprite.sprite2D;
                break;
            case "MIRANDA":
                ConfirmNpcToPromSprite.sprite2D = NpcPromSprites[4].cSprite.sprite2D;
                break;
            case "LIAM":
                ConfirmNpcToPromSprite.sprite2D = NpcPromSprites[5].cSprite.sprite2D;
                break;
            // The "none" pick leaves the NPC confirm slot empty; unknown names keep the sprite
            // cleared by the last hide or reset.
            case "NONE":
                ConfirmNpcToPromSprite.sprite2D = null;
                break;
        }

        // Both confirm sprites rise from one sprite height below their reference spots.
        mConfirmPlayerToPromTweenP.from = ConfirmPlayerToPromReference.transform.localPosition - Vector3.up * ConfirmPlayerToPromSprite.height;
        mConfirmPlayerToPromTweenP.to = ConfirmPlayerToPromReference.transform.localPosition;
        mConfirmPlayerToPromTweenP.ResetAndPlayForward();

        mConfirmNpcToPromTweenP.from = ConfirmNpcToPromReference.transform.localPosition - Vector3.up * ConfirmNpcToPromSprite.height;
        mConfirmNpcToPromTweenP.to = ConfirmNpcToPromReference.transform.localPosition;
        mConfirmNpcToPromTweenP.ResetAndPlayForward();

        yield return new WaitForSeconds(0.5f);

        EnableOrDisableConfirmButtons(true);
    }

    /// <summary>
    /// Reverses the slides of the show coroutine from wherever they are now. After 0.25 s it
    /// restores the label template and clears the panel, so the next pick starts from a clean
    /// state. Only a cancel (aIsGoingBack) brings the choose screen back; a confirm leaves it faded
    /// out.
    /// </summary>
    IEnumerator CoHideConfirmScreen(bool aIsGoingBack)
    {
        mConfirmContainerTweenP.from = mConfirmContainerTweenP.transform.localPosition;
        mConfirmContainerTweenP.to = ConfirmContainerReference.transform.localPosition + Vector3.up * ConfirmContainerReference.height * 2;
        mConfirmContainerTweenP.ResetAndPlayForward();

        EnableOrDisableConfirmButtons(false);

        mConfirmPlayerToPromTweenP.from = mConfirmPlayerToPromTweenP.transform.localPosition;
        mConfirmPlayerToPromTweenP.to = ConfirmPlayerToPromReference.transform.localPosition - Vector3.up * ConfirmPlayerToPromSprite.height;
        mConfirmPlayerToPromTweenP.ResetAndPlayForward();

        mConfirmNpcToPromTweenP.from = mConfirmNpcToPromTweenP.transform.localPosition;
        mConfirmNpcToPromTweenP.to = ConfirmNpcToPromReference.transform.localPosition - Vector3.up * ConfirmNpcToPromSprite.height;
        mConfirmNpcToPromTweenP.ResetAndPlayForward();

        yield return new WaitForSeconds(0.25f);

        LabelEndingConfirmNpc.text = mConfirmNpcLabelDefaultString;
        ConfirmContainer.SetActive(false);
        ConfirmPlayerToPromSprite.sprite2D = null;
        ConfirmNpcToPromSprite.sprite2D = null;

        if (aIsGoingBack)
        {
            StartCoroutine(CoFadeInEndingChooseNpc());
        }
    }
}
