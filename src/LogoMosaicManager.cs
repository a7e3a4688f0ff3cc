/*
 * Runs a menu scene: it covers the camera view with a grid of sprite cells whose alternating
 * diagonals slide in opposite directions, and it animates the switch between the main menu and a
 * settings panel. Awake builds the grid and gives every cell an initial sprite. Each frame, Update
 * moves the cells. When they have travelled one diagonal step, CheckFixCellsOutOfBounds snaps them
 * back and FixMosaicSprites shifts every sprite one slot along its diagonal, topping up from
 * CalculateNewSpritesForBorder, so the mosaic looks endless. All of this shares the diagonal
 * numbering from GetDiagonalForCellIndex_Left/Right, which depends on the row-major, half-offset
 * layout made by CalculateCellsPositions. Menu transitions unbind each AdjustToWidget, tween it on
 * or off screen using the Fader widget's size as the offset, and rebind it and re-enable colliders
 * once the tween time has passed, while settings buttons forward to GeneralManager and refresh
 * labels and bars from PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// One MonoBehaviour holds both the mosaic background and the menu/settings transitions; the
/// Inspector references its methods use are dereferenced without null checks.
/// </summary>
public class LogoMosaicManager : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake; if several instances exist, the one whose Awake ran last is
    /// kept.
    /// </summary>
    public static LogoMosaicManager Instance;
    
    /// <summary>
    /// Camera whose top-left screen corner anchors the mosaic grid in CalculateCellsPositions; it
    /// is read during Awake, so it must already be assigned.
    /// </summary>
    public Camera CameraToUse;
    /// <summary>
    /// Pre-placed cells reused in order for the first grid slots; slots beyond its length are
    /// created from the Resources prefab "Prefabs/MosaicIcon", and entries beyond the grid size are
    /// left untouched.
    /// </summary>
    public UI2DSprite[] MosaicIcons;
    /// <summary>
    /// Ordinary cell sprites. InitSpritesInDiagonals needs at least one entry, and no sprite may
    /// appear twice here or also in SpritesRare, because Awake adds them all as dictionary keys
    /// with Add, which throws on a duplicate key.
    /// </summary>
    public Sprite[] SpritesPossible;
    /// <summary>
    /// Sprites that CalculateNewSpritesForBorder offers one at a time in round-robin order; it
    /// indexes this array directly, so it needs at least one entry once the cells start recycling.
    /// </summary>
    public Sprite[] SpritesRare;

    /// <summary>
    /// World-space width and height of one cell; either component below 0.001 makes
    /// CalculateCellsPositions log an error and build no grid.
    /// </summary>
    public Vector2 CellSize = Vector2.one;
    /// <summary>
    /// Speed of the sliding diagonals in world units per second, applied along a normalized
    /// direction in Update.
    /// </summary>
    public float CellsSpeed = 0.1f;
    /// <summary>
    /// Minimum (x) and maximum (y) seconds between direction changes, drawn with Random.Range; a y
    /// of zero or less stops Update from ever scheduling a change.
    /// </summary>
    public Vector2 TimeToChangeDirection_Random = Vector2.one;

    /// <summary>
    /// Shuffled copy of SpritesPossible read only by InitSpritesInDiagonals, whose first half feeds
    /// odd diagonals and whose second half feeds even ones.
    /// </summary>
    List<Sprite> mSpritesPossibleRandomized;

    /// <summary>
    /// Unit vector from the first cell of row 0 to the first cell of row 1, half a cell right and
    /// one cell down; used while mDirectionFlag_Right is false.
    /// </summary>
    Vector3 mMovementVector_Left;
    /// <summary>
    /// Unit vector from the second cell of row 0 to the first cell of row 1, half a cell left and
    /// one cell down; used while mDirectionFlag_Right is true.
    /// </summary>
    Vector3 mMovementVector_Right;
    /// <summary>
    /// Rest positions in row-major order, mColumnsCount per row, with every odd-indexed row shifted
    /// right by half a cell; index i here matches index i in mMosaicCellTransforms and
    /// mMosaicCellSprites.
    /// </summary>
    List<Vector2> mMosaicCellPositions;
    /// <summary>
    /// Cells per row; every row computation (index / mColumnsCount) and every diagonal step depends
    /// on it.
    /// </summary>
    int mColumnsCount;
    /// <summary>
    /// Half of mColumnsCount, rounded down; limits how many ordinary sprites
    /// CalculateNewSpritesForBorder collects per recycle.
    /// </summary>
    int mHalfColumnsCount;
    /// <summary>
    /// Cell transforms moved each frame, in the same order as mMosaicCellPositions.
    /// </summary>
    List<Transform> mMosaicCellTransforms;
    /// <summary>
    /// Sprite components of the same cells in the same order; FixMosaicSprites rewrites their
    /// sprite2D values.
    /// </summary>
    List<UI2DSprite> mMosaicCellSprites;

    /// <summary>
    /// Distance travelled along the current direction since the last snap; CheckFixCellsOutOfBounds
    /// subtracts one diagonal step each time it reaches mCellsDiagonalDistance.
    /// </summary>
    Vector3 mCellsDisplacement;
    /// <summary>
    /// Length of one diagonal step, the distance from cell 0 to the first cell of row 1; with a 1
    /// by 1 CellSize it is sqrt(0.5² + 1²), about 1.118.
    /// </summary>
    float mCellsDiagonalDistance;
    /// <summary>
    /// Seconds left until Update marks a direction change as pending.
    /// </summary>
    float mChangeDirectionTimer;

    /// <summary>
    /// Position in SpritesRare of the next rare sprite to offer; kept across calls so rare sprites
    /// rotate in order.
    /// </summary>
    int lRareIndex;
    
    /// <summary>
    /// Set by Update when the timer expires; the flip waits until the next diagonal snap, so cells
    /// change direction from their rest positions.
    /// </summary>
    bool mChangeDirPending;
    /// <summary>
    /// Selects the movement vector and which diagonal numbering (Right or Left) splits cells into
    /// forward- and backward-moving sets; starts false.
    /// </summary>
    bool mDirectionFlag_Right;

    /// <summary>
    /// Tally of how many cells currently show each sprite, rebuilt from zero on every
    /// CalculateNewSpritesForBorder call.
    /// </summary>
    Dictionary<Sprite, int> mSpritesCountDict;

    //Referencias da UI/////////////////////
    public GameObject MainMenuContainer;
    /// <summary>
    /// Settings panel; Start switches it on only around the anchor adjustments, and CoEnterSettings
    /// switches it on for the settings screen.
    /// </summary>
    public GameObject SettingsContainer;
    /// <summary>
    /// Logo that is unbound from LogoReference and tweened vertically by the Fader height during
    /// transitions.
    /// </summary>
    public AdjustToWidget LogoSprite;
    public UIWidget LogoReference;
    /// <summary>
    /// Start sets its alpha to 0 together with the logo sprite's alpha.
    /// </summary>
    public UIWidget MenuButtonsWidget;
    /// <summary>
    /// Collider helpers: both are disabled when leaving settings, and each is enabled again only in
    /// the callback that ends the matching entry transition.
    /// </summary>
    public EnableDisableCollidersHelper MainMenuColliderHelper;
    public EnableDisableCollidersHelper SettingsColliderHelper;
    /// <summary>
    /// Found by name "Fader" in Awake; its width and height are the offsets that push widgets off
    /// screen, so a scene without that object fails in Awake.
    /// </summary>
    UIWidget FaderWidget;

    //Botões do menu
    public AdjustToWidget PlayButton;
    /// <summary>
    /// Each AdjustToWidget is paired with the UIWidget of the same name plus Reference; transitions
    /// pass null to SetReferenceWidget before tweening the element, compute tween endpoints from
    /// the reference's local position, and pass the reference back after the tween time.
    /// </summary>
    public UIWidget PlayButtonReference;
    public AdjustToWidget OnlineButton;
    public UIWidget OnlineButtonReference;
    public AdjustToWidget GalleryButton;
    public UIWidget GalleryButtonReference;
    public AdjustToWidget SettingsButton;
    public UIWidget SettingsButtonReference;
    public AdjustToWidget QuitButton;
    public UIWidget QuitButtonReference;

    //Configurações
    public AdjustToWidget MusicLabel;
    /// <summary>
    /// The settings rows below tween in from the right in CoEnterSettings and out again in
    /// GoBackToMainMenu, each starting 0.03 seconds after the previous one.
    /// </summary>
    public UIWidget MusicLabelReference;
    public AdjustToWidget MusicUpButton;
    public UIWidget MusicUpButtonReference;
    public AdjustToWidget MusicBar;
    public UIWidget MusicBarReference;
    public AdjustToWidget MusicDownButton;
    public UIWidget MusicDownButtonReference;

    public AdjustToWidget SfxLabel;
    public UIWidget SfxLabelReference;
    public AdjustToWidget SfxUpButton;
    public UIWidget SfxUpButtonReference;
    public AdjustToWidget SfxBar;
    public UIWidget SfxBarReference;
    public AdjustToWidget SfxDownButton;
    public UIWidget SfxDownButtonReference;

    public AdjustToWidget EnableVoiceButton;
    public UIWidget EnableVoiceButtonReference;
    public AdjustToWidget VoiceEnabledTag;
    public UIWidget VoiceEnabledTagReference;
    public AdjustToWidget DisableVoiceButton;
    public UIWidget DisableVoiceButtonReference;
    public AdjustToWidget VoiceLabel;
    public UIWidget VoiceLabelReference;

    public AdjustToWidget WindowLabel;
    public UIWidget WindowLabelReference;
    public AdjustToWidget WindowLeftButton;
    public UIWidget WindowLeftButtonReference;
    public AdjustToWidget WindowTagLabel;
    public UIWidget WindowTagLabelReference;
    public AdjustToWidget WindowRightButton;
    public UIWidget WindowRightButtonReference;

    /// <summary>
    /// Shown only while the WindowedMode preference is nonzero, in CoEnterSettings and
    /// ToggleWindowMode.
    /// </summary>
    public GameObject WindowedSettingsParent;

    public AdjustToWidget WindowedLeftButton;
    public UIWidget WindowedLeftButtonReference;
    public AdjustToWidget WindowedTagLabel;
    public UIWidget WindowedTagLabelReference;
    public AdjustToWidget WindowedRightButton;
    public UIWidget WindowedRightButtonReference;

    public AdjustToWidget DisplayLabel;
    public UIWidget DisplayLabelReference;
    public AdjustToWidget DisplayLeftButton;
    public UIWidget DisplayLeftButtonReference;
    public AdjustToWidget DisplayTagLabel;
    public UIWidget DisplayTagLabelReference;
    public AdjustToWidget DisplayRightButton;
    public UIWidget DisplayRightButtonReference;

    public AdjustToWidget DeleteProgressButton;
    public UIWidget DeleteProgressButtonReference;

    public AdjustToWidget BackSettingsButton;
    public UIWidget BackSettingsButtonReference;

    /// <summary>
    /// Alpha tween of a darkening overlay: 0 to 0.6549 when entering settings, and back to 0 after
    /// a 0.3 second delay when leaving, starting from the UI2DSprite alpha on the same object.
    /// </summary>
    public TweenAlpha DarkerTweenA;

    /// <summary>
    /// The TweenPosition fields below are hidden from the Inspector and filled by SetUiReferences
    /// from the components on the matching AdjustToWidget objects.
    /// </summary>
    [HideInInspector]
    public TweenPosition LogoTweenP;
    [HideInInspector]
    public TweenPosition PlayButtonTweenP;
    [HideInInspector]
    public TweenPosition OnlineButtonTweenP;
    [HideInInspector]
    public TweenPosition GalleryButtonTweenP;
    [HideInInspector]
    public TweenPosition SettingsButtonTweenP;
    [HideInInspector]
    public TweenPosition QuitButtonTweenP;

    [HideInInspector]
    public TweenPosition MusicLabelTweenP;
    [HideInInspector]
    public TweenPosition MusicUpButtonTweenP;
    [HideInInspector]
    public TweenPosition MusicBarTweenP;
    [HideInInspector]
    public TweenPosition MusicDownButtonTweenP;

    [HideInInspector]
    public TweenPosition SfxLabelTweenP;
    [HideInInspector]
    public TweenPosition SfxUpButtonTweenP;
    [HideInInspector]
    public TweenPosition SfxBarTweenP;
    [HideInInspector]
    public TweenPosition SfxDownButtonTweenP;

    [HideInInspector]
    public TweenPosition EnableVoiceButtonTweenP;
    [HideInInspector]
    public TweenPosition VoiceEnabledTagTweenP;
    [HideInInspector]
    public TweenPosition DisableVoiceButtonTweenP;
    [HideInInspector]
    public TweenPosition VoiceLabelTweenP;

    [HideInInspector]
    public TweenPosition WindowLabelTweenP;
    [HideInInspector]
    public TweenPosition WindowLeftTweenP;
    [HideInInspector]
    public TweenPosition WindowTagTweenP;
    [HideInInspector]
    public TweenPosition WindowRightTweenP;

    [HideInInspector]
    public TweenPosition WindowedLeftTweenP;
    [HideInInspector]
    public TweenPosition WindowedTagTweenP;
    [HideInInspector]
    public TweenPosition WindowedRightTweenP;

    [HideInInspector]
    public TweenPosition DisplayLabelTweenP;
    [HideInInspector]
    public TweenPosition DisplayLeftTweenP;
    [HideInInspector]
    public TweenPosition DisplayTagTweenP;
    [HideInInspector]
    public TweenPosition DisplayRightTweenP;

    [HideInInspector]
    public TweenPosition DeleteProgressButtonTweenP;
    [HideInInspector]
    public TweenPosition BackSettingsButtonTweenP;

    /// <summary>
    /// Bar parts: the fill is scaled on x by the volume factor, capped at 0.98, and the marker is
    /// placed at background width times the uncapped factor.
    /// </summary>
    public UI2DSprite MusicBarBg;
    public UI2DSprite MusicBarFill;
    public UI2DSprite MusicBarMarker;

    public UI2DSprite SfxBarBg;
    public UI2DSprite SfxBarFill;
    public UI2DSprite SfxBarMarker;

    /// <summary>
    /// Shows the literal ON or OFF, not text from a language reference label.
    /// </summary>
    public UILabel VoiceEnabledLabel;

    public UILabel WindowModeTagLabel;
    /// <summary>
    /// Hidden labels whose text is copied into WindowModeTagLabel: the _F one when the WindowedMode
    /// preference is 0, the _W one when it is nonzero.
    /// </summary>
    public UILabel WindowModeTagLabel_LangRef_F;
    public UILabel WindowModeTagLabel_LangRef_W;
    /// <summary>
    /// Shows the WindowedMode_W and WindowedMode_H preferences as "W x H", defaulting to 800 x 600.
    /// </summary>
    public UILabel WindowedResolutionLabel;

    /// <summary>
    /// Shows the UnitySelectMonitor preference plus one, so a stored 0 reads as 1.
    /// </summary>
    public UILabel DisplayNumberTagLabel;

    /// <summary>
    /// Activated when a display change alters the stored monitor; hidden again on entering settings
    /// and on going back to the main menu.
    /// </summary>
    public GameObject RestartGameNotice;

    /////////////////////////////////////
    void Awake()
    {
        Instance = this;

        FaderWidget = GameObject.Find("Fader").GetComponent<UIWidget>();

        //MosaticManagerInicio
        mMosaicCellPositions = new List<Vector2>();
        // Positions must exist first, because the loop below creates exactly one cell per position
        // and the grid size comes from mMosaicCellPositions.Count.
        CalculateCellsPositions();

        mMosaicCellTransforms = new List<Transform>();
        mMosaicCellSprites = new List<UI2DSprite>();
        // Reuses MosaicIcons for the first slots and instantiates the prefab for the rest, so both
        // cell lists end with one entry per position, in position order.
        for (int i = 0; i < mMosaicCellPositions.Count; i++)
        {
            if (i < MosaicIcons.Length)
            {
                MosaicIcons[i].gameObject.SetActive(true);
                MosaicIcons[i].transform.position = mMosaicCellPositions[i];
                MosaicIcons[i].transform.localScale = Vector3.one;

                mMosaicCellTransforms.Add(MosaicIcons[i].transform);
                mMosaicCellSprites.Add(MosaicIcons[i]);
            }
            else
            {
                // Loaded from Resources for each extra cell; the prefab must carry a UI2DSprite,
                // since that component is stored for sprite assignment.
                var lNextMosaicCell = Instantiate(Resources.Load("Prefabs/MosaicIcon")) as GameObject;
                lNextMosaicCell.transform.position = mMosaicCellPositions[i];
                // Parented to the first UIRoot after positioning; assigning Transform.parent keeps
                // the world position just set.
                lNextMosaicCell.transform.parent = UIRoot.list[0].transform;
                lNextMosaicCell.transform.localScale = Vector3.one;

                mMosaicCellTransforms.Add(lNextMosaicCell.transform);
                mMosaicCellSprites.Add(lNextMosaicCell.GetComponent<UI2DSprite>());
            }
        }

        // Needs mColumnsCount and the filled cell lists, because both the diagonal numbering and
        // the sprite assignment read them.
        InitSpritesInDiagonals();

        mCellsDisplacement = Vector3.zero;
        // First direction-change delay; Random.Range with floats may return either bound.
        mChangeDirectionTimer = UnityEngine.Random.Range(TimeToChangeDirection_Random.x, TimeToChangeDirection_Random.y);

        ///
        mSpritesCountDict = new Dictionary<Sprite, int>();
        // Every sprite a cell can show gets a key here; CalculateNewSpritesForBorder increments
        // counts through the indexer, which throws for a sprite that has no key.
        for (int i = 0; i < SpritesPossible.Length; i++)
        {
            mSpritesCountDict.Add(SpritesPossible[i], 0);
        }

        for (int i = 0; i < SpritesRare.Length; i++)
        {
            mSpritesCountDict.Add(SpritesRare[i], 0);
        }
    }

    //Movimento da interface///////////////////////////////
    void Start()
    {
        // Marks the shared manager as offline whenever this menu starts.
        GeneralManager.Instance.IsInOnlineMode = false;
        MainMenuContainer.SetActive(true);
        // Logo and buttons start fully transparent; the settings container is on only for the
        // anchor calls that follow and is switched off again before the bindings.
        LogoSprite.GetComponent<UI2DSprite>().alpha = 0;
        MenuButtonsWidget.alpha = 0;
        SettingsContainer.SetActive(true);

        // These anchor fix-ups run on the main-menu reference widgets while SettingsContainer is
        // active; GoToSettingScreen does the same for the settings references.
        NGameConstants.GameConstants.AssureAnchorPositionY(LogoReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(PlayButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(OnlineButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(GalleryButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(SettingsButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(QuitButtonReference);
        SettingsContainer.SetActive(false);

        // Binds each main-menu element to its reference widget; MainMenuCallback restores the same
        // bindings after every return from settings.
        LogoSprite.SetReferenceWidget(LogoReference, false);
        PlayButton.SetReferenceWidget(PlayButtonReference, false);
        OnlineButton.SetReferenceWidget(OnlineButtonReference, false);
        GalleryButton.SetReferenceWidget(GalleryButtonReference, false);
        SettingsButton.SetReferenceWidget(SettingsButtonReference, false);
        QuitButton.SetReferenceWidget(QuitButtonReference, false);
    }//

    /// <summary>
    /// Starts the main-menu-to-settings transition: unbinds the menu elements, slides them off
    /// screen with staggered delays, then hands over to CoEnterSettings for the settings half.
    /// </summary>
    public void GoToSettingScreen()
    {
        //Put anchor positions back or the transition will be wrong
        NGameConstants.GameConstants.AssureAnchorPositionY(MusicLabelReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(MusicUpButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(MusicBarReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(MusicDownButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(SfxLabelReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(SfxUpButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(SfxBarReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(SfxDownButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(EnableVoiceButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(VoiceEnabledTagReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(DisableVoiceButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(VoiceLabelReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(DeleteProgressButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(BackSettingsButtonReference);

        NGameConstants.GameConstants.AssureAnchorPositionY(WindowLabelReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(WindowLeftButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(WindowTagLabelReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(WindowRightButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(WindowRightButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(WindowedLeftButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(WindowedTagLabelReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(WindowedRightButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(DisplayLabelReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(DisplayLeftButtonReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(DisplayTagLabelReference);
        NGameConstants.GameConstants.AssureAnchorPositionY(DisplayRightButtonReference);

        //Disable main menu UI
        LogoSprite.SetReferenceWidget(null, false);
        // Each element is unbound before its tween starts; the tween's from value is the element's
        // current local position, so it leaves from wherever it is.
        PlayButton.SetReferenceWidget(null, false);
        OnlineButton.SetReferenceWidget(null, false);
        GalleryButton.SetReferenceWidget(null, false);
        SettingsButton.SetReferenceWidget(null, false);
        QuitButton.SetReferenceWidget(null, false);

        LogoTweenP.delay = 0f;
        LogoTweenP.from = LogoSprite.transform.localPosition;
        // The logo leaves upward by the Fader height; Quit, Play, Online and Gallery leave left by
        // the Fader width and Settings right, with delays of 0, 0, 0.05, 0.1, 0.15 and 0.3
        // seconds.
        LogoTweenP.to = LogoReference.transform.localPosition + Vector3.up * FaderWidget.height;
        LogoTweenP.ResetAndPlayForward();

        QuitButtonTweenP.delay = 0f;
        QuitButtonTweenP.from = QuitButton.transform.localPosition;
        QuitButtonTweenP.to = QuitButtonReference.transform.localPosition - Vector3.right * FaderWidget.width;
        QuitButtonTweenP.ResetAndPlayForward();

        PlayButtonTweenP.delay = 0.05f;
        PlayButtonTweenP.from = PlayButton.transform.localPosition;
        PlayButtonTweenP.to = PlayButtonReference.transform.localPosition - Vector3.right * FaderWidget.width;
        PlayButtonTweenP.ResetAndPlayForward();

        OnlineButtonTweenP.delay = 0.1f;
        OnlineButtonTweenP.from = OnlineButton.transform.localPosition;
        OnlineButtonTweenP.to = OnlineButtonReference.transform.localPosition - Vector3.right * FaderWidget.width;
        OnlineButtonTweenP.ResetAndPlayForward();

        GalleryButtonTweenP.delay = 0.15f;
        GalleryButtonTweenP.from = GalleryButton.transform.localPosition;
        GalleryButtonTweenP.to = GalleryButtonReference.transform.localPosition - Vector3.right * FaderWidget.width;
        GalleryButtonTweenP.ResetAndPlayForward();

        SettingsButtonTweenP.delay = 0.3f;
        SettingsButtonTweenP.from = SettingsButton.transform.localPosition;
        SettingsButtonTweenP.to = SettingsButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        SettingsButtonTweenP.ResetAndPlayForward();

        //Finish Him!
        StartCoroutine(CoEnterSettings());
    }//

    /// <summary>
    /// Second half of the settings transition. The 0.5 second wait lets the exit tweens from
    /// GoToSettingScreen play before the panel appears; then every setting is read from PlayerPrefs
    /// into labels and bars, the overlay darkens, and 25 elements slide in from the right.
    /// </summary>
    IEnumerator CoEnterSettings()
    {
        yield return new WaitForSeconds(0.5f);
        SettingsContainer.SetActive(true);

        RestartGameNotice.SetActive(false);

        // A nonzero WindowedMode preference shows the resolution row and the _W text; zero shows
        // the _F text and hides the row.
        if (PlayerPrefs.GetInt("WindowedMode", 0) != 0)
        {
            WindowedSettingsParent.SetActive(true);
            WindowModeTagLabel.text = WindowModeTagLabel_LangRef_W.text;
            WindowedResolutionLabel.text = PlayerPrefs.GetInt("WindowedMode_W", 800) + " x " + PlayerPrefs.GetInt("WindowedMode_H", 600);
        }
        else
        {
            WindowModeTagLabel.text = WindowModeTagLabel_LangRef_F.text;
            WindowedSettingsParent.SetActive(false);
        }

        // The stored monitor index is zero-based and shown one-based; for example, a preference of
        // 1 shows "2".
        DisplayNumberTagLabel.text = (PlayerPrefs.GetInt("UnitySelectMonitor", 0) + 1).ToString();

        // The fill is moved to the background's world position and then 4 local units right before
        // it is scaled, so the bar is drawn from that offset.
        MusicBarFill.transform.position = MusicBarBg.transform.position;
        MusicBarFill.transform.localPosition += Vector3.right * 4f;
        // Sets the bar without animation; CoAnimateMusicBar later starts from whatever x scale
        // this leaves.
        SetMusicBarInstant();

        SfxBarFill.transform.position = SfxBarBg.transform.position;
        SfxBarFill.transform.localPosition += Vector3.right * 4f;
        SetSfxBarInstant();

        if (PlayerPrefs.GetInt("VoiceEnabled", 0) != 0)
        {
            VoiceEnabledLabel.text = "ON";
        }
        else
        {
            VoiceEnabledLabel.text = "OFF";
        }

        //Darker tween
        DarkerTweenA.from = 0;
        // Overlay alpha runs from 0 to 0.6549 with no delay; the reverse in GoBackToMainMenu
        // starts from the sprite's current alpha instead.
        DarkerTweenA.to = 0.6549f;
        DarkerTweenA.delay = 0f;
        DarkerTweenA.ResetAndPlayForward();

        //Disable Settings Screen UI
        MusicLabel.SetReferenceWidget(null, false);
        // SettingsScreenCallback rebinds exactly this set of elements once the last entry tween
        // has had time to finish.
        MusicUpButton.SetReferenceWidget(null, false);
        MusicBar.SetReferenceWidget(null, false);
        MusicDownButton.SetReferenceWidget(null, false);

        SfxLabel.SetReferenceWidget(null, false);
        SfxUpButton.SetReferenceWidget(null, false);
        SfxBar.SetReferenceWidget(null, false);
        SfxDownButton.SetReferenceWidget(null, false);

        EnableVoiceButton.SetReferenceWidget(null, false);
        VoiceEnabledTag.SetReferenceWidget(null, false);
        DisableVoiceButton.SetReferenceWidget(null, false);
        VoiceLabel.SetReferenceWidget(null, false);

        WindowLabel.SetReferenceWidget(null, false);
        WindowLeftButton.SetReferenceWidget(null, false);
        WindowTagLabel.SetReferenceWidget(null, false);
        WindowRightButton.SetReferenceWidget(null, false);

        WindowedLeftButton.SetReferenceWidget(null, false);
        WindowedTagLabel.SetReferenceWidget(null, false);
        WindowedRightButton.SetReferenceWidget(null, false);

        DisplayLeftButton.SetReferenceWidget(null, false);
        DisplayTagLabel.SetReferenceWidget(null, false);
        DisplayRightButton.SetReferenceWidget(null, false);

        DeleteProgressButton.SetReferenceWidget(null, false);

        BackSettingsButton.SetReferenceWidget(null, false);


        // Each tween starts lTweenStep (0.03 s) after the previous one, so the 25 entries below
        // get delays from 0 to 0.72 seconds, with the Back button first and Delete Progress last.
        float lTweenStep = 0.03f;
        float lTweenTotal = 0f;

        BackSettingsButtonTweenP.delay = lTweenTotal;
        // Entry tweens start one Fader width to the right of the reference position and end on it.
        BackSettingsButtonTweenP.from = BackSettingsButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        BackSettingsButtonTweenP.to = BackSettingsButtonReference.transform.localPosition;
        BackSettingsButtonTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        MusicLabelTweenP.delay = lTweenTotal;
        MusicLabelTweenP.from = MusicLabelReference.transform.localPosition + Vector3.right * FaderWidget.width;
        MusicLabelTweenP.to = MusicLabelReference.transform.localPosition;
        MusicLabelTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        MusicDownButtonTweenP.delay = lTweenTotal;
        MusicDownButtonTweenP.from = MusicDownButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        MusicDownButtonTweenP.to = MusicDownButtonReference.transform.localPosition;
        MusicDownButtonTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        MusicBarTweenP.delay = lTweenTotal;
        MusicBarTweenP.from = MusicBarReference.transform.localPosition + Vector3.right * FaderWidget.width;
        MusicBarTweenP.to = MusicBarReference.transform.localPosition;
        MusicBarTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        MusicUpButtonTweenP.delay = lTweenTotal;
        MusicUpButtonTweenP.from = MusicUpButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        MusicUpButtonTweenP.to = MusicUpButtonReference.transform.localPosition;
        MusicUpButtonTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        SfxLabelTweenP.delay = lTweenTotal;
        SfxLabelTweenP.from = SfxLabelReference.transform.localPosition + Vector3.right * FaderWidget.width;
        SfxLabelTweenP.to = SfxLabelReference.transform.localPosition;
        SfxLabelTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        SfxDownButtonTweenP.delay = lTweenTotal;
        SfxDownButtonTweenP.from = SfxDownButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        SfxDownButtonTweenP.to = SfxDownButtonReference.transform.localPosition;
        SfxDownButtonTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        SfxBarTweenP.delay = lTweenTotal;
        SfxBarTweenP.from = SfxBarReference.transform.localPosition + Vector3.right * FaderWidget.width;
        SfxBarTweenP.to = SfxBarReference.transform.localPosition;
        SfxBarTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        SfxUpButtonTweenP.delay = lTweenTotal;
        SfxUpButtonTweenP.from = SfxUpButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        SfxUpButtonTweenP.to = SfxUpButtonReference.transform.localPosition;
        SfxUpButtonTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        VoiceLabelTweenP.delay = lTweenTotal;
        VoiceLabelTweenP.from = VoiceLabelReference.transform.localPosition + Vector3.right * FaderWidget.width;
        VoiceLabelTweenP.to = VoiceLabelReference.transform.localPosition;
        VoiceLabelTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        DisableVoiceButtonTweenP.delay = lTweenTotal;
        DisableVoiceButtonTweenP.from = DisableVoiceButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        DisableVoiceButtonTweenP.to = DisableVoiceButtonReference.transform.localPosition;
        DisableVoiceButtonTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        VoiceEnabledTagTweenP.delay = lTweenTotal;
        VoiceEnabledTagTweenP.from = VoiceEnabledTagReference.transform.localPosition + Vector3.right * FaderWidget.width;
        VoiceEnabledTagTweenP.to = VoiceEnabledTagReference.transform.localPosition;
        VoiceEnabledTagTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        EnableVoiceButtonTweenP.delay = lTweenTotal;
        EnableVoiceButtonTweenP.from = EnableVoiceButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        EnableVoiceButtonTweenP.to = EnableVoiceButtonReference.transform.localPosition;
        EnableVoiceButtonTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        WindowLabelTweenP.delay = lTweenTotal;
        WindowLabelTweenP.from = WindowLabelReference.transform.localPosition + Vector3.right * FaderWidget.width;
        WindowLabelTweenP.to = WindowLabelReference.transform.localPosition;
        WindowLabelTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        WindowLeftTweenP.delay = lTweenTotal;
        WindowLeftTweenP.from = WindowLeftButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        WindowLeftTweenP.to = WindowLeftButtonReference.transform.localPosition;
        WindowLeftTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        WindowTagTweenP.delay = lTweenTotal;
        WindowTagTweenP.from = WindowTagLabelReference.transform.localPosition + Vector3.right * FaderWidget.width;
        WindowTagTweenP.to = WindowTagLabelReference.transform.localPosition;
        WindowTagTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        WindowRightTweenP.delay = lTweenTotal;
        WindowRightTweenP.from = WindowRightButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        WindowRightTweenP.to = WindowRightButtonReference.transform.localPosition;
        WindowRightTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        WindowedLeftTweenP.delay = lTweenTotal;
        WindowedLeftTweenP.from = WindowedLeftButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        WindowedLeftTweenP.to = WindowedLeftButtonReference.transform.localPosition;
        WindowedLeftTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        WindowedTagTweenP.delay = lTweenTotal;
        WindowedTagTweenP.from = WindowedTagLabelReference.transform.localPosition + Vector3.right * FaderWidget.width;
        WindowedTagTweenP.to = WindowedTagLabelReference.transform.localPosition;
        WindowedTagTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        WindowedRightTweenP.delay = lTweenTotal;
        WindowedRightTweenP.from = WindowedRightButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        WindowedRightTweenP.to = WindowedRightButtonReference.transform.localPosition;
        WindowedRightTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        DisplayLabelTweenP.delay = lTweenTotal;
        DisplayLabelTweenP.from = DisplayLabelReference.transform.localPosition + Vector3.right * FaderWidget.width;
        DisplayLabelTweenP.to = DisplayLabelReference.transform.localPosition;
        DisplayLabelTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        DisplayLeftTweenP.delay = lTweenTotal;
        DisplayLeftTweenP.from = DisplayLeftButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        DisplayLeftTweenP.to = DisplayLeftButtonReference.transform.localPosition;
        DisplayLeftTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        DisplayTagTweenP.delay = lTweenTotal;
        DisplayTagTweenP.from = DisplayTagLabelReference.transform.localPosition + Vector3.right * FaderWidget.width;
        DisplayTagTweenP.to = DisplayTagLabelReference.transform.localPosition;
        DisplayTagTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        DisplayRightTweenP.delay = lTweenTotal;
        DisplayRightTweenP.from = DisplayRightButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        DisplayRightTweenP.to = DisplayRightButtonReference.transform.localPosition;
        DisplayRightTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        DeleteProgressButtonTweenP.delay = lTweenTotal;
        DeleteProgressButtonTweenP.from = DeleteProgressButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        DeleteProgressButtonTweenP.to = DeleteProgressButtonReference.transform.localPosition;
        DeleteProgressButtonTweenP.ResetAndPlayForward();

        // Waits the delay plus duration of the Delete Progress tween, the last to start; a sibling
        // tween with a longer duration would still be running when the elements are rebound.
        yield return new WaitForSeconds(DeleteProgressButtonTweenP.delay + DeleteProgressButtonTweenP.duration);
        SettingsScreenCallback();
    }//

    /// <summary>
    /// Ends the settings transition: rebinds each settings element to its reference widget and only
    /// then enables the settings colliders. It is public and is also reached from CoEnterSettings.
    /// </summary>
    public void SettingsScreenCallback()
    {
        MusicLabel.SetReferenceWidget(MusicLabelReference, false);
        MusicUpButton.SetReferenceWidget(MusicUpButtonReference, false);
        MusicBar.SetReferenceWidget(MusicBarReference, false);
        MusicDownButton.SetReferenceWidget(MusicDownButtonReference, false);

        SfxLabel.SetReferenceWidget(SfxLabelReference, false);
        SfxUpButton.SetReferenceWidget(SfxUpButtonReference, false);
        SfxBar.SetReferenceWidget(SfxBarReference, false);
        SfxDownButton.SetReferenceWidget(SfxDownButtonReference, false);

        EnableVoiceButton.SetReferenceWidget(EnableVoiceButtonReference, false);
        VoiceEnabledTag.SetReferenceWidget(VoiceEnabledTagReference, false);
        DisableVoiceButton.SetReferenceWidget(DisableVoiceButtonReference, false);
        VoiceLabel.SetReferenceWidget(VoiceLabelReference, false);

        WindowLabel.SetReferenceWidget(WindowLabelReference, false);
        WindowLeftButton.SetReferenceWidget(WindowLeftButtonReference, false);
        WindowTagLabel.SetReferenceWidget(WindowTagLabelReference, false);
        WindowRightButton.SetReferenceWidget(WindowRightButtonReference, false);

        WindowedLeftButton.SetReferenceWidget(WindowedLeftButtonReference, false);
        WindowedTagLabel.SetReferenceWidget(WindowedTagLabelReference, false);
        WindowedRightButton.SetReferenceWidget(WindowedRightButtonReference, false);

        DisplayLeftButton.SetReferenceWidget(DisplayLeftButtonReference, false);
        DisplayTagLabel.SetReferenceWidget(DisplayTagLabelReference, false);
        DisplayRightButton.SetReferenceWidget(DisplayRightButtonReference, false);

        DeleteProgressButton.SetReferenceWidget(DeleteProgressButtonReference, false);

        BackSettingsButton.SetReferenceWidget(BackSettingsButtonReference, false);

        SettingsColliderHelper.EnableColliders();
    }//

    //Volume da música e SFX///////////////////////
    void SetMusicBarInstant()
    {
        // The volume preference is on a 0 to 10 scale (default 10) and is divided by 10; for
        // example, 7 gives fill scale 0.7 with the marker at 70% of the background width, while 10
        // gives scale 0.98 with the marker at full width.
        int lMusicVol = PlayerPrefs.GetInt("MusicVolume", 10);
        float lMusicFactor = (float)lMusicVol / 10f;
        MusicBarFill.transform.localScale = new Vector3(Mathf.Min(0.98f, lMusicFactor), 1f, 1f);
        MusicBarMarker.transform.localPosition = Vector3.right * MusicBarBg.width * lMusicFactor;
    }//

    void AnimateMusicBar()
    {
        // Stops any bar animation first, so repeated clicks restart from the fill's current scale
        // instead of running two loops; the string form of StartCoroutine is what lets the string
        // StopCoroutine find it.
        StopCoroutine("CoAnimateMusicBar");
        StartCoroutine("CoAnimateMusicBar", PlayerPrefs.GetInt("MusicVolume", 10));
    }//

    /// <summary>
    /// Moves the fill scale toward volume/10 at 2.5 units per second, moving the marker with it,
    /// then snaps both to the exact target. For example, from 0.5 to 0.6 with 0.016 s frames it
    /// goes 0.54, 0.58, then 0.62 overshoots, the loop breaks, and the final lines set 0.6.
    /// </summary>
    IEnumerator CoAnimateMusicBar(int lMusicVolume)
    {
        float lFactor = (float)lMusicVolume / 10f;
        // The start value is the fill's x scale, which is capped at 0.98; at volume 10 it reads
        // 0.98, not 1.0, so the equality test fails and one loop pass runs before the snap.
        float lCurrent = MusicBarFill.transform.localScale.x;
        // When already at the target, it snaps and ends without waiting a frame.
        if (lCurrent == lFactor)
        {
            MusicBarFill.transform.localScale = new Vector3(Mathf.Min(0.98f, lFactor), 1f, 1f);
            MusicBarMarker.transform.localPosition = Vector3.right * MusicBarBg.width * lFactor;
            yield break;
        }

        bool lIsAdd = lCurrent < lFactor;

        while (true)
        {
            // At 2.5 per second, a full 0 to 1 sweep takes 0.4 seconds.
            lCurrent = (lIsAdd) ? lCurrent + Time.deltaTime * 2.5f : lCurrent - Time.deltaTime * 2.5f;

            if (lIsAdd && lCurrent >= lFactor)
            {
                break;
            }
            else if (!lIsAdd && lCurrent <= lFactor)
            {
                break;
            }
            else
            {
                MusicBarFill.transform.localScale = new Vector3(Mathf.Min(0.98f, lCurrent), 1f, 1f);
                MusicBarMarker.transform.localPosition = Vector3.right * MusicBarBg.width * lCurrent;
            }

            // One step per frame, so the step size follows Time.deltaTime.
            yield return null;
        }

        // Reached only after an overshoot; the exact target replaces the overshot value.
        MusicBarFill.transform.localScale = new Vector3(Mathf.Min(0.98f, lFactor), 1f, 1f);
        MusicBarMarker.transform.localPosition = Vector3.right * MusicBarBg.width * lFactor;
    }//

    /// <summary>
    /// Same as SetMusicBarInstant, for the SfxVolume preference and the SFX bar parts.
    /// </summary>
    void SetSfxBarInstant()
    {
        int lSfxVol = PlayerPrefs.GetInt("SfxVolume", 10);
        float lSfxFactor = (float)lSfxVol / 10f;
        SfxBarFill.transform.localScale = new Vector3(Mathf.Min(0.98f, lSfxFactor), 1f, 1f);
        SfxBarMarker.transform.localPosition = Vector3.right * SfxBarBg.width * lSfxFactor;
    }//

    /// <summary>
    /// Restarts CoAnimateSfxBar by name with the stored SfxVolume, as AnimateMusicBar does for
    /// music.
    /// </summary>
    void AnimateSfxBar()
    {
        StopCoroutine("CoAnimateSfxBar");
        StartCoroutine("CoAnimateSfxBar", PlayerPrefs.GetInt("SfxVolume", 10));
    }//

    /// <summary>
    /// Same stepping, snapping and 0.98 cap as CoAnimateMusicBar, applied to the SFX fill and
    /// marker.
    /// </summary>
    IEnumerator CoAnimateSfxBar(int lSfxVolume)
    {
        float lFactor = (float)lSfxVolume / 10f;
        float lCurrent = SfxBarFill.transform.localScale.x;
        if (lCurrent == lFactor)
        {
            SfxBarFill.transform.localScale = new Vector3(Mathf.Min(0.98f, lFactor), 1f, 1f);
            SfxBarMarker.transform.localPosition = Vector3.right * SfxBarBg.width * lFactor;
            yield break;
        }

        bool lIsAdd = lCurrent < lFactor;

        while (true)
        {
            lCurrent = (lIsAdd) ? lCurrent + Time.deltaTime * 2.5f : lCurrent - Time.deltaTime * 2.5f;

            if (lIsAdd && lCurrent >= lFactor)
            {
                break;
            }
            else if (!lIsAdd && lCurrent <= lFactor)
            {
                break;
            }
            else
            {
                SfxBarFill.transform.localScale = new Vector3(Mathf.Min(0.98f, lCurrent), 1f, 1f);
                SfxBarMarker.transform.localPosition = Vector3.right * SfxBarBg.width * lCurrent;
            }

            yield return null;
        }

        SfxBarFill.transform.localScale = new Vector3(Mathf.Min(0.98f, lFactor), 1f, 1f);
        SfxBarMarker.transform.localPosition = Vector3.right * SfxBarBg.width * lFactor;
    }//

    //Controladores dos botões da página de configurações///////////////////
    public void GoBackToMainMenu()
    {
        // Both helpers are disabled first; MainMenuCallback later enables only the main-menu one,
        // so the settings colliders stay off until SettingsScreenCallback runs again.
        SettingsColliderHelper.DisableColliders();
        MainMenuColliderHelper.DisableColliders();

        MusicLabel.SetReferenceWidget(null, false);
        MusicUpButton.SetReferenceWidget(null, false);
        MusicBar.SetReferenceWidget(null, false);
        MusicDownButton.SetReferenceWidget(null, false);

        SfxLabel.SetReferenceWidget(null, false);
        SfxUpButton.SetReferenceWidget(null, false);
        SfxBar.SetReferenceWidget(null, false);
        SfxDownButton.SetReferenceWidget(null, false);

        EnableVoiceButton.SetReferenceWidget(null, false);
        VoiceEnabledTag.SetReferenceWidget(null, false);
        DisableVoiceButton.SetReferenceWidget(null, false);
        VoiceLabel.SetReferenceWidget(null, false);

        WindowLabel.SetReferenceWidget(null, false);
        WindowLeftButton.SetReferenceWidget(null, false);
        WindowTagLabel.SetReferenceWidget(null, false);
        WindowRightButton.SetReferenceWidget(null, false);

        WindowedLeftButton.SetReferenceWidget(null, false);
        WindowedTagLabel.SetReferenceWidget(null, false);
        WindowedRightButton.SetReferenceWidget(null, false);

        DisplayLeftButton.SetReferenceWidget(null, false);
        DisplayTagLabel.SetReferenceWidget(null, false);
        DisplayRightButton.SetReferenceWidget(null, false);

        DeleteProgressButton.SetReferenceWidget(null, false);

        BackSettingsButton.SetReferenceWidget(null, false);

        //Darker tween
        DarkerTweenA.from = DarkerTweenA.GetComponent<UI2DSprite>().color.a;
        // The fade-out starts from the overlay sprite's current alpha, so leaving during the
        // fade-in does not jump, and it begins after 0.3 seconds.
        DarkerTweenA.to = 0;
        DarkerTweenA.delay = 0.3f;
        DarkerTweenA.ResetAndPlayForward();

        // Exit tweens run in reverse entry order: Delete Progress at delay 0, each next one 0.03 s
        // later, ending with the Back button at 0.72 s.
        float lTweenStep = 0.03f;
        float lTweenTotal = 0f;

        DeleteProgressButtonTweenP.delay = lTweenTotal;
        // Exit tweens start where each element currently is and end one Fader width to the right
        // of its reference.
        DeleteProgressButtonTweenP.from = DeleteProgressButton.transform.localPosition;
        DeleteProgressButtonTweenP.to = DeleteProgressButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        DeleteProgressButtonTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        DisplayRightTweenP.delay = lTweenTotal;
        DisplayRightTweenP.from = DisplayRightButton.transform.localPosition;
        DisplayRightTweenP.to = DisplayRightButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        DisplayRightTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        DisplayTagTweenP.delay = lTweenTotal;
        DisplayTagTweenP.from = DisplayTagLabel.transform.localPosition;
        DisplayTagTweenP.to = DisplayTagLabelReference.transform.localPosition + Vector3.right * FaderWidget.width;
        DisplayTagTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        DisplayLeftTweenP.delay = lTweenTotal;
        DisplayLeftTweenP.from = DisplayLeftButton.transform.localPosition;
        DisplayLeftTweenP.to = DisplayLeftButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        DisplayLeftTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        DisplayLabelTweenP.delay = lTweenTotal;
        DisplayLabelTweenP.from = DisplayLabel.transform.localPosition;
        DisplayLabelTweenP.to = DisplayLabelReference.transform.localPosition + Vector3.right * FaderWidget.width;
        DisplayLabelTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        WindowedRightTweenP.delay = lTweenTotal;
        WindowedRightTweenP.from = WindowedRightButton.transform.localPosition;
        WindowedRightTweenP.to = WindowedRightButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        WindowedRightTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        WindowedTagTweenP.delay = lTweenTotal;
        WindowedTagTweenP.from = WindowedTagLabel.transform.localPosition;
        WindowedTagTweenP.to = WindowedTagLabelReference.transform.localPosition + Vector3.right * FaderWidget.width;
        WindowedTagTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        WindowedLeftTweenP.delay = lTweenTotal;
        WindowedLeftTweenP.from = WindowedLeftButton.transform.localPosition;
        WindowedLeftTweenP.to = WindowedLeftButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        WindowedLeftTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        WindowRightTweenP.delay = lTweenTotal;
        WindowRightTweenP.from = WindowRightButton.transform.localPosition;
        WindowRightTweenP.to = WindowRightButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        WindowRightTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        WindowTagTweenP.delay = lTweenTotal;
        WindowTagTweenP.from = WindowTagLabel.transform.localPosition;
        WindowTagTweenP.to = WindowTagLabelReference.transform.localPosition + Vector3.right * FaderWidget.width;
        WindowTagTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        WindowLeftTweenP.delay = lTweenTotal;
        WindowLeftTweenP.from = WindowLeftButton.transform.localPosition;
        WindowLeftTweenP.to = WindowLeftButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        WindowLeftTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        WindowLabelTweenP.delay = lTweenTotal;
        WindowLabelTweenP.from = WindowLabel.transform.localPosition;
        WindowLabelTweenP.to = WindowLabelReference.transform.localPosition + Vector3.right * FaderWidget.width;
        WindowLabelTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        EnableVoiceButtonTweenP.delay = lTweenTotal;
        EnableVoiceButtonTweenP.from = EnableVoiceButton.transform.localPosition;
        EnableVoiceButtonTweenP.to = EnableVoiceButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        EnableVoiceButtonTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        VoiceEnabledTagTweenP.delay = lTweenTotal;
        VoiceEnabledTagTweenP.from = VoiceEnabledTag.transform.localPosition;
        VoiceEnabledTagTweenP.to = VoiceEnabledTagReference.transform.localPosition + Vector3.right * FaderWidget.width;
        VoiceEnabledTagTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        DisableVoiceButtonTweenP.delay = lTweenTotal;
        DisableVoiceButtonTweenP.from = DisableVoiceButton.transform.localPosition;
        DisableVoiceButtonTweenP.to = DisableVoiceButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        DisableVoiceButtonTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        VoiceLabelTweenP.delay = lTweenTotal;
        VoiceLabelTweenP.from = VoiceLabel.transform.localPosition;
        VoiceLabelTweenP.to = VoiceLabelReference.transform.localPosition + Vector3.right * FaderWidget.width;
        VoiceLabelTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        SfxUpButtonTweenP.delay = lTweenTotal;
        SfxUpButtonTweenP.from = SfxUpButton.transform.localPosition;
        SfxUpButtonTweenP.to = SfxUpButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        SfxUpButtonTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        SfxBarTweenP.delay = lTweenTotal;
        SfxBarTweenP.from = SfxBar.transform.localPosition;
        SfxBarTweenP.to = SfxBarReference.transform.localPosition + Vector3.right * FaderWidget.width;
        SfxBarTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        SfxDownButtonTweenP.delay = lTweenTotal;
        SfxDownButtonTweenP.from = SfxDownButton.transform.localPosition;
        SfxDownButtonTweenP.to = SfxDownButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        SfxDownButtonTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        SfxLabelTweenP.delay = lTweenTotal;
        SfxLabelTweenP.from = SfxLabel.transform.localPosition;
        SfxLabelTweenP.to = SfxLabelReference.transform.localPosition + Vector3.right * FaderWidget.width;
        SfxLabelTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        MusicUpButtonTweenP.delay = lTweenTotal;
        MusicUpButtonTweenP.from = MusicUpButton.transform.localPosition;
        MusicUpButtonTweenP.to = MusicUpButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        MusicUpButtonTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        MusicBarTweenP.delay = lTweenTotal;
        MusicBarTweenP.from = MusicBar.transform.localPosition;
        MusicBarTweenP.to = MusicBarReference.transform.localPosition + Vector3.right * FaderWidget.width;
        MusicBarTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        MusicDownButtonTweenP.delay = lTweenTotal;
        MusicDownButtonTweenP.from = MusicDownButton.transform.localPosition;
        MusicDownButtonTweenP.to = MusicDownButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        MusicDownButtonTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        MusicLabelTweenP.delay = lTweenTotal;
        MusicLabelTweenP.from = MusicLabel.transform.localPosition;
        MusicLabelTweenP.to = MusicLabelReference.transform.localPosition + Vector3.right * FaderWidget.width;
        MusicLabelTweenP.ResetAndPlayForward();
        lTweenTotal += lTweenStep;

        BackSettingsButtonTweenP.delay = lTweenTotal;
        BackSettingsButtonTweenP.from = BackSettingsButton.transform.localPosition;
        // Unlike the other settings elements, the Back button leaves to the left, ending one Fader
        // width left of its reference.
        BackSettingsButtonTweenP.to = BackSettingsButtonReference.transform.localPosition - Vector3.right * FaderWidget.width;
        BackSettingsButtonTweenP.ResetAndPlayForward();

        // The restart notice is hidden as the panel leaves; CoEnterSettings hides it again on the
        // next entry.
        RestartGameNotice.SetActive(false);
        //Finish him!
        StartCoroutine(CoEnterMainMenu(BackSettingsButtonTweenP.delay + BackSettingsButtonTweenP.duration));
    }//

    /// <summary>
    /// Second half of the return. After aDelay, which is the Back button tween's delay plus
    /// duration, the logo drops in from one Fader height above and the buttons slide in from the
    /// left (Settings from the right); then MainMenuCallback rebinds them.
    /// </summary>
    IEnumerator CoEnterMainMenu(float aDelay)
    {
        yield return new WaitForSeconds(aDelay);

        // Keeps the main-menu colliders off until MainMenuCallback enables them after the entry
        // tweens.
        MainMenuColliderHelper.DisableColliders();

        //Disable main menu UI
        LogoSprite.SetReferenceWidget(null, false);
        PlayButton.SetReferenceWidget(null, false);
        OnlineButton.SetReferenceWidget(null, false);
        GalleryButton.SetReferenceWidget(null, false);
        SettingsButton.SetReferenceWidget(null, false);
        QuitButton.SetReferenceWidget(null, false);

        LogoTweenP.delay = 0f;
        LogoTweenP.from = LogoReference.transform.localPosition + Vector3.up * FaderWidget.height;
        LogoTweenP.to = LogoReference.transform.localPosition;
        LogoTweenP.ResetAndPlayForward();

        QuitButtonTweenP.delay = 0f;
        QuitButtonTweenP.from = QuitButtonReference.transform.localPosition - Vector3.right * FaderWidget.width;
        QuitButtonTweenP.to = QuitButtonReference.transform.localPosition;
        QuitButtonTweenP.ResetAndPlayForward();

        PlayButtonTweenP.delay = 0.05f;
        PlayButtonTweenP.from = PlayButtonReference.transform.localPosition - Vector3.right * FaderWidget.width;
        PlayButtonTweenP.to = PlayButtonReference.transform.localPosition;
        PlayButtonTweenP.ResetAndPlayForward();

        OnlineButtonTweenP.delay = 0.1f;
        OnlineButtonTweenP.from = OnlineButtonReference.transform.localPosition - Vector3.right * FaderWidget.width;
        OnlineButtonTweenP.to = OnlineButtonReference.transform.localPosition;
        OnlineButtonTweenP.ResetAndPlayForward();

        GalleryButtonTweenP.delay = 0.15f;
        GalleryButtonTweenP.from = GalleryButtonReference.transform.localPosition - Vector3.right * FaderWidget.width;
        GalleryButtonTweenP.to = GalleryButtonReference.transform.localPosition;
        GalleryButtonTweenP.ResetAndPlayForward();

        // The Settings button delay is 0.2 s here and 0.3 s on exit; the wait below treats this
        // tween's delay plus duration as the end of the whole entry.
        SettingsButtonTweenP.delay = 0.2f;
        SettingsButtonTweenP.from = SettingsButtonReference.transform.localPosition + Vector3.right * FaderWidget.width;
        SettingsButtonTweenP.to = SettingsButtonReference.transform.localPosition;
        SettingsButtonTweenP.ResetAndPlayForward();
        yield return new WaitForSeconds(SettingsButtonTweenP.delay + SettingsButtonTweenP.duration);

        MainMenuCallback();
    }//

    /// <summary>
    /// Rebinds the logo and main-menu buttons to their reference widgets and then enables the
    /// main-menu colliders; this runs once the entry tweens have had their time.
    /// </summary>
    public void MainMenuCallback()
    {
        LogoSprite.SetReferenceWidget(LogoReference, false);
        PlayButton.SetReferenceWidget(PlayButtonReference, false);
        OnlineButton.SetReferenceWidget(OnlineButtonReference, false);
        GalleryButton.SetReferenceWidget(GalleryButtonReference, false);
        SettingsButton.SetReferenceWidget(SettingsButtonReference, false);
        QuitButton.SetReferenceWidget(QuitButtonReference, false);

        MainMenuColliderHelper.EnableColliders();
    }//

    //Controladores dos botões do menu principal///////////
    public void FadeOutAndLoadPrologueScene()
    {
        // EverLaunched only has to exist, whatever its value. Without it, the voice popup is shown
        // instead of loading a scene: with false for the prologue and true for both online scenes.
        if (PlayerPrefs.HasKey("EverLaunched") == true)
        {
            FaderManager.Instance.FadeOutAndLoadScene(2f, "Prologue_Start", false, false);
        }
        else
        {
            PopupVoiceHelper.Instance.ShowPopup(false);
        }
    }//

    public void FadeOutAndLoadOnlineScene()
    {
        if (PlayerPrefs.HasKey("EverLaunched") == true)
        {
            FaderManager.Instance.FadeOutAndLoadScene(2f, "OnlineLobby", false, false);
        }
        else
        {
            PopupVoiceHelper.Instance.ShowPopup(true);
        }
    }//

    /// <summary>
    /// Same EverLaunched gate and popup flag as FadeOutAndLoadOnlineScene, but loads
    /// OnlineBugScene.
    /// </summary>
    public void FadeOutAndLoadOnlineBugScene()
    {
        if (PlayerPrefs.HasKey("EverLaunched") == true)
        {
            FaderManager.Instance.FadeOutAndLoadScene(2f, "OnlineBugScene", false, false);
        }
        else
        {
            PopupVoiceHelper.Instance.ShowPopup(true);
        }
    }//

    public void FadeOutAndQuit()
    {
        FaderManager.Instance.FadeOutAndQuit(2f, false);
    }//

    //Modificadores do volume da música e dos efeitos///////////////
    public void IncreaseVolumeMusic()
    {
        // GeneralManager changes the volume; AnimateMusicBar then reads MusicVolume from
        // PlayerPrefs, so the bar moves only if the manager has stored the new value there by the
        // time it returns.
        GeneralManager.Instance.IncreaseVolumeMusic();
        AnimateMusicBar();
    }//

    public void DecreaseVolumeMusic()
    {
        GeneralManager.Instance.DecreaseVolumeMusic();
        AnimateMusicBar();
    }//

    public void IncreaseVolumeSfx()
    {
        // The SFX bar follows the SfxVolume preference in the same way after GeneralManager
        // changes it.
        GeneralManager.Instance.IncreaseVolumeSfx();
        AnimateSfxBar();
    }//

    public void DecreaseVolumeSfx()
    {
        GeneralManager.Instance.DecreaseVolumeSfx();
        AnimateSfxBar();
    }//

    //Configurações do narrador
    public void EnableVoicesSfx()
    {
        // The label is set directly rather than read back from the VoiceEnabled preference.
        GeneralManager.Instance.EnableVoicesSfx();
        VoiceEnabledLabel.text = "ON";
    }//

    public void DisableVoicesSfx()
    {
        GeneralManager.Instance.DisableVoicesSfx();
        VoiceEnabledLabel.text = "OFF";
    }//

    public void ToggleVoicesSfx()
    {
        // Branches on the stored VoiceEnabled value before the change, so a nonzero value turns
        // voices off and zero turns them on.
        if (PlayerPrefs.GetInt("VoiceEnabled", 0) != 0)
        {
            GeneralManager.Instance.DisableVoicesSfx();
            VoiceEnabledLabel.text = "OFF";
        }
        else
        {
            GeneralManager.Instance.EnableVoicesSfx();
            VoiceEnabledLabel.text = "ON";
        }
    }//

    //Configurações de janela
    public void ToggleWindowMode()
    {
        // The branch comes from the stored WindowedMode value before GeneralManager changes it;
        // switching to windowed also refreshes the resolution text from the stored width and
        // height.
        if (PlayerPrefs.GetInt("WindowedMode", 0) != 0)
        {
            GeneralManager.Instance.SetWindowedMode(false);
            WindowModeTagLabel.text = WindowModeTagLabel_LangRef_F.text;
            WindowedSettingsParent.SetActive(false);
        }
        else
        {
            GeneralManager.Instance.SetWindowedMode(true);
            WindowModeTagLabel.text = WindowModeTagLabel_LangRef_W.text;
            WindowedSettingsParent.SetActive(true);
            WindowedResolutionLabel.text = PlayerPrefs.GetInt("WindowedMode_W", 800) + " x " + PlayerPrefs.GetInt("WindowedMode_H", 600);
        }
    }//

    /// <summary>
    /// The label is rebuilt from the preferences after GeneralManager changes the resolution,
    /// defaulting to 800 x 600 when the keys are missing.
    /// </summary>
    public void ReduceWindowedResolution()
    {
        GeneralManager.Instance.ChangeWindowedResolution(false);
        WindowedResolutionLabel.text = PlayerPrefs.GetInt("WindowedMode_W", 800) + " x " + PlayerPrefs.GetInt("WindowedMode_H", 600);
    }//

    public void IncreaseWindowedResolution()
    {
        GeneralManager.Instance.ChangeWindowedResolution(true);
        WindowedResolutionLabel.text = PlayerPrefs.GetInt("WindowedMode_W", 800) + " x " + PlayerPrefs.GetInt("WindowedMode_H", 600);
    }//

    /// <summary>
    /// Records the stored monitor before GeneralManager steps it down; the restart notice is shown
    /// only if the stored value changed. If the manager leaves the value as it was, the notice
    /// keeps its current state, and nothing here hides it.
    /// </summary>
    public void ReduceDisplayScreen()
    {
        int lPrevious = PlayerPrefs.GetInt("UnitySelectMonitor", 0);
        GeneralManager.Instance.ChangeDisplayScreen(false);
        DisplayNumberTagLabel.text = (PlayerPrefs.GetInt("UnitySelectMonitor", 0) + 1).ToString();
        if (PlayerPrefs.GetInt("UnitySelectMonitor", 0) != lPrevious)
        {
            RestartGameNotice.SetActive(true);
        }
    }//

    /// <summary>
    /// Mirror of ReduceDisplayScreen in the upward direction, with the same restart notice rule.
    /// </summary>
    public void IncreaseDisplayScreen()
    {
        int lPrevious = PlayerPrefs.GetInt("UnitySelectMonitor", 0);
        GeneralManager.Instance.ChangeDisplayScreen(true);
        DisplayNumberTagLabel.text = (PlayerPrefs.GetInt("UnitySelectMonitor", 0) + 1).ToString();
        if(PlayerPrefs.GetInt("UnitySelectMonitor", 0) != lPrevious)
        {
            RestartGameNotice.SetActive(true);
        }
    }//

    //Configurações de idioma
    public void ChangeLanguageEnglish()
    {
        GeneralManager.Instance.ChangeLanguageEnglish();
    }//

    public void ChangeLanguageChinese()
    {
        GeneralManager.Instance.ChangeLanguageChinese();
    }//

    public void TryDeleteProgress()
    {
        // Only toggles the confirmation popup; nothing is deleted here.
        PopupDeleteProgressHelper.Instance.TogglePopup();
    }//

    //Utilitários dos sprites do menu/////////////////////////////
    private void InitSpritesInDiagonals()
    {
        // Fisher–Yates shuffle of a copy of SpritesPossible: walking lCount down, each slot is
        // swapped with a random slot at or below it; Random.Range with ints excludes the upper
        // bound, hence lCount + 1.
        List<Sprite> lList = new List<Sprite>(SpritesPossible);

        int lCount = lList.Count;
        while (lCount > 1)
        {
            lCount--;
            int lRandIndex = UnityEngine.Random.Range(0, lCount + 1);
            var value = lList[lRandIndex];
            lList[lRandIndex] = lList[lCount];
            lList[lCount] = value;
        }

        mSpritesPossibleRandomized = new List<Sprite>(lList);

        List<int> lFilledIndexes = new List<int>();

        // The shuffled list is split: indices below lEvenIndexForSprites go to cells on odd left
        // diagonals and the rest to even ones, so neighbouring diagonals draw from separate
        // halves. With 5 sprites the split is 2, so odd diagonals cycle 0,1 and even ones 2,3,4;
        // with one sprite both sides reuse index 0.
        int lEvenIndexForSprites = mSpritesPossibleRandomized.Count / 2;
        int lEvenIndex = 0;
        int lSpriteIndex = lEvenIndexForSprites;

        // For each start cell it walks down that cell's left diagonal and fills every cell not yet
        // filled; each cell is visited at least as its own start, so every cell ends with a sprite
        // from SpritesPossible.
        for (int i = 0; i < mMosaicCellSprites.Count; i++)
        {
            int lNextCell = i;
            do
            {
                if (lFilledIndexes.Contains(lNextCell) == false)
                {
                    // C# keeps the sign in %, so a negative diagonal such as -1 gives -1 and still
                    // counts as odd under the != 0 test.
                    if (GetDiagonalForCellIndex_Left(lNextCell) % 2 != 0)
                    {
                        mMosaicCellSprites[lNextCell].sprite2D = mSpritesPossibleRandomized[lEvenIndex];
                        lEvenIndex++;
                        if (lEvenIndex >= lEvenIndexForSprites)
                        {
                            lEvenIndex = 0;
                        }
                    }
                    else
                    {
                        mMosaicCellSprites[lNextCell].sprite2D = mSpritesPossibleRandomized[lSpriteIndex];
                        lSpriteIndex++;
                        if (lSpriteIndex >= mSpritesPossibleRandomized.Count)
                        {
                            lSpriteIndex = lEvenIndexForSprites;
                        }
                    }

                    lFilledIndexes.Add(lNextCell);
                }

                int lIndexIter = 0;
                // Step down-right along the left diagonal: from an odd (half-shifted) row the next
                // cell is mColumnsCount + 1 ahead, from an even row mColumnsCount ahead. With 4
                // columns the path is 0 → 4 → 9 → 13.
                if (lNextCell / mColumnsCount % 2 == 1)
                {
                    lIndexIter = mColumnsCount + 1;
                }
                else
                {
                    lIndexIter = mColumnsCount;
                }

                lNextCell += lIndexIter;
            }
            // Stops at the end of the list or when the step has wrapped past the right edge, which
            // shows up as a different diagonal number.
            while (lNextCell < mMosaicCellSprites.Count
              && GetDiagonalForCellIndex_Left(i) == GetDiagonalForCellIndex_Left(lNextCell));
        }
    }//

    /// <summary>
    /// Fills mMosaicCellPositions with a grid covering the camera view plus a margin, and sets
    /// mColumnsCount, both movement directions and the diagonal step length. The other mosaic
    /// methods index by mColumnsCount, so this has to run first.
    /// </summary>
    private void CalculateCellsPositions()
    {
        mMosaicCellPositions.Clear();
        mColumnsCount = 0;

        mMovementVector_Left = Vector3.zero;
        mMovementVector_Right = Vector3.zero;

        // Tiny sizes are rejected because the column and row loops below add the cell size until a
        // bound is passed and would never end with a zero size; the grid then stays empty and both
        // vectors stay zero.
        if (CellSize.x < 0.001f || CellSize.y < 0.001f)
        {
            Debug.Log("INVALID CELL SIZE!");
            return;
        }

        // The start point is the world position of the screen's top-left corner, moved half a cell
        // left and half a cell up so the first cell sits beyond the corner.
        Vector2 lDrawingPointer = CameraToUse.ScreenToWorldPoint(new Vector2(0, CameraToUse.pixelRect.height));
        lDrawingPointer += new Vector2(CellSize.x * -0.5f, CellSize.y * 0.5f);

        // Bounds are twice the absolute corner coordinates; for example, a corner at (-5.5, 3.5)
        // gives 11 by 7.
        float lCameraBoundX = Mathf.Abs(lDrawingPointer.x) * 2;
        float lCameraBoundY = Mathf.Abs(lDrawingPointer.y) * 2;


        //Calculate columns, rows and corners///////////////////////
        Vector2 lTestVector = Vector2.zero;
        // Counts columns until the running width exceeds the bound plus one cell: with bound 11
        // and cell width 1 the test passes at width 13, so mColumnsCount is 13 and
        // mHalfColumnsCount is 6.
        while (true)
        {
            mColumnsCount++;
            lTestVector += Vector2.right * CellSize.x;
            if (lTestVector.x > lCameraBoundX + CellSize.x)
            {
                break;
            }
        }
        mHalfColumnsCount = mColumnsCount / 2;

        lTestVector = Vector2.zero;
        int lRowsCount = 1;
        while (true)
        {
            // Each pass lays one row of mColumnsCount positions left to right, starting from
            // lDrawingPointer plus the current row offset.
            for (int i = 0; i < mColumnsCount; i++)
            {
                mMosaicCellPositions.Add(lDrawingPointer + lTestVector);
                lTestVector += Vector2.right * CellSize.x;
            }

            lTestVector += Vector2.down * CellSize.y;

            // After rows 1, 3, 5… (counted from 1) the next row starts half a cell right, and
            // after even rows it starts at 0; so zero-based rows 1, 3, 5… are the shifted ones
            // that the i / mColumnsCount % 2 == 1 tests elsewhere rely on.
            if (lRowsCount % 2 == 1)
            {
                lTestVector.x = CellSize.x * 0.5f;
            }
            else
            {
                lTestVector.x = 0;
            }

            // The direction vectors are taken once, while lTestVector points at the first cell of
            // the second row.
            if (lRowsCount == 1)
            {
                mMovementVector_Left = ((Vector3)((lDrawingPointer + lTestVector) - lDrawingPointer)).normalized;
                mMovementVector_Right = ((Vector3)((lDrawingPointer + lTestVector) - (lDrawingPointer + Vector2.right * CellSize.x))).normalized;
            }

            lRowsCount++;

            // Stops after the row whose offset passes the bound plus one cell: bound 7 with cell
            // height 1 ends after 9 rows, giving 13 × 9 = 117 cells with the columns above.
            if (lTestVector.y < -lCameraBoundY - CellSize.y)
            {
                break;
            }
        }

        // Positive sizes always give at least two columns and two rows, so index mColumnsCount,
        // the first cell of row 1, exists here.
        mCellsDiagonalDistance = Vector3.Distance(mMosaicCellPositions[0], mMosaicCellPositions[mColumnsCount]);
    }//

    /// <summary>
    /// Each frame it counts down to the next direction change, moves every cell by the same step
    /// (half forward, half backward along the current direction), then lets
    /// CheckFixCellsOutOfBounds recycle them.
    /// </summary>
    void Update()
    {
        if (TimeToChangeDirection_Random.y > 0)
        {
            mChangeDirectionTimer -= Time.deltaTime;
            if (mChangeDirectionTimer <= 0)
            {
                mChangeDirPending = true;
                mChangeDirectionTimer = UnityEngine.Random.Range(TimeToChangeDirection_Random.x, TimeToChangeDirection_Random.y);
            }
        }

        // Frame step along the current unit vector; at speed 0.1 and 60 frames per second each
        // frame moves about 0.0017 units.
        Vector3 lPositionIncrement = (mDirectionFlag_Right) ? mMovementVector_Right * Time.deltaTime * CellsSpeed : mMovementVector_Left * Time.deltaTime * CellsSpeed;
        mCellsDisplacement += lPositionIncrement;

        for (int i = 0; i < mMosaicCellTransforms.Count; i++)
        {
            // Cells on odd diagonals under the numbering that matches the current direction move
            // forward and the rest move backward, so adjacent diagonals slide past each other.
            if ((mDirectionFlag_Right && GetDiagonalForCellIndex_Right(i) % 2 != 0)
                || (!mDirectionFlag_Right && GetDiagonalForCellIndex_Left(i) % 2 != 0))
            {
                mMosaicCellTransforms[i].position += lPositionIncrement;
            }
            else
            {
                mMosaicCellTransforms[i].position -= lPositionIncrement;
            }
        }

        CheckFixCellsOutOfBounds();
    }//

    /// <summary>
    /// Once the cells have drifted one full diagonal step, every cell goes back by that step onto a
    /// rest slot, FixMosaicSprites shifts the sprites one slot to hide the jump, and a pending
    /// direction change is applied. With a step of 1.118 and speed 0.1 this happens about every 11
    /// seconds.
    /// </summary>
    void CheckFixCellsOutOfBounds()
    {
        if (mCellsDisplacement.magnitude >= mCellsDiagonalDistance)
        {
            Vector3 lCellsDisplacementTargetDistance = (mDirectionFlag_Right) ? mMovementVector_Right * mCellsDiagonalDistance : mMovementVector_Left * mCellsDiagonalDistance;
            // Only one step is subtracted, so any overshoot carries into the next cycle.
            mCellsDisplacement -= lCellsDisplacementTargetDistance;

            for (int i = 0; i < mMosaicCellTransforms.Count; i++)
            {
                if ((mDirectionFlag_Right && GetDiagonalForCellIndex_Right(i) % 2 != 0)
                   || (!mDirectionFlag_Right && GetDiagonalForCellIndex_Left(i) % 2 != 0))
                {
                    // Forward-moving cells go back one step and backward-moving ones go forward
                    // one step, the exact reverse of what they accumulated.
                    mMosaicCellTransforms[i].position = (mDirectionFlag_Right) ? mMosaicCellTransforms[i].position - mMovementVector_Right * mCellsDiagonalDistance : mMosaicCellTransforms[i].position - mMovementVector_Left * mCellsDiagonalDistance;
                }
                else
                {
                    mMosaicCellTransforms[i].position = (mDirectionFlag_Right) ? mMosaicCellTransforms[i].position + mMovementVector_Right * mCellsDiagonalDistance : mMosaicCellTransforms[i].position + mMovementVector_Left * mCellsDiagonalDistance;
                }
            }

            // Runs after the snap and before the flip, because it shifts sprites along the
            // diagonals numbered for the direction just travelled.
            FixMosaicSprites();

            if (mChangeDirPending)
            {
                // The carried overshoot is discarded and every cell is set exactly on its rest
                // position, so the new direction starts from the grid layout and not from the old
                // direction's leftover offset.
                mCellsDisplacement = Vector3.zero;
                mChangeDirPending = false;
                mDirectionFlag_Right = !mDirectionFlag_Right;

                //Lets fix their position so the direction change is uniform
                for (int i = 0; i < mMosaicCellTransforms.Count; i++)
                {
                    mMosaicCellTransforms[i].position = mMosaicCellPositions[i];
                }
            }
        }
    }//

    /// <summary>
    /// Shifts each cell's sprite one slot along its diagonal to match the snap: cells on
    /// forward-moving (odd) diagonals take the previous cell's sprite, cells on backward-moving
    /// (even) ones take the next cell's. Cells with no source get a border sprite, or, once those
    /// run out, the sprite from the far end of their diagonal. The two branches differ in step
    /// sizes: mColumnsCount - 1 or mColumnsCount for the right numbering, mColumnsCount or
    /// mColumnsCount + 1 for the left.
    /// </summary>
    void FixMosaicSprites()
    {
        List<Sprite> lSpritesForBorder = CalculateNewSpritesForBorder();
        // The border list is shuffled in place with the same Fisher–Yates loop as
        // InitSpritesInDiagonals; it is null when no sprite qualified.
        if (lSpritesForBorder != null && lSpritesForBorder.Count > 0)
        {
            int lCount = lSpritesForBorder.Count;
            while (lCount > 1)
            {
                lCount--;
                int lRandIndex = UnityEngine.Random.Range(0, lCount + 1);
                var value = lSpritesForBorder[lRandIndex];
                lSpritesForBorder[lRandIndex] = lSpritesForBorder[lCount];
                lSpritesForBorder[lCount] = value;
            }
        }

        // Parallel lists of cells to refill and their fallback sprites, appended together so the
        // same position in both refers to the same cell.
        List<int> lIndexesFilled = new List<int>();
        List<Sprite> lSpritesSaved = new List<Sprite>();

        if (mDirectionFlag_Right)
        {
            //Faz a primeira verificação das diagonais "mortas"  
            for (int i = 0; i < mMosaicCellTransforms.Count; i++)
            {
                //Se a exceção for detectada em uma diagonal ímpar, vai entrar na iteração abaixo. Se a diagonal for par, teremos uma diagonal cheia no fundo
                if (GetDiagonalForCellIndex_Right(i) % 2 != 0)
                {
                    // Step back to the previous cell on a right diagonal: mColumnsCount - 1 from
                    // an odd (shifted) row, mColumnsCount from an even row; with 4 columns, cell 5
                    // in row 1 follows cell 2.
                    int lIteratingIndex = 0;
                    if (i / mColumnsCount % 2 == 1)
                    {
                        lIteratingIndex = mColumnsCount - 1;
                    }
                    else
                    {
                        lIteratingIndex = mColumnsCount;
                    }

                    //Sera' que entrou em uma exceção?  
                    if (i - lIteratingIndex < 0)
                    {
                        // A forward-moving cell with no previous cell heads its diagonal. The walk
                        // steps forward until it leaves the grid or the diagonal, then goes back
                        // one step to reach the last cell, whose sprite is saved before the shift
                        // overwrites anything.
                        int j = i;
                        lIteratingIndex = 0;

                        do
                        {
                            if (j / mColumnsCount % 2 == 1)
                            {
                                lIteratingIndex = mColumnsCount;
                            }
                            else
                            {
                                lIteratingIndex = mColumnsCount - 1;
                            }

                            j += lIteratingIndex;
                        }
                        while (j < mMosaicCellSprites.Count
                          && GetDiagonalForCellIndex_Right(i) == GetDiagonalForCellIndex_Right(j));


                        j -= lIteratingIndex;

                        //Validar se o indice não se estourou---  
                        if (j < mMosaicCellSprites.Count)
                        {
                            lIndexesFilled.Add(i);
                            lSpritesSaved.Add(mMosaicCellSprites[j].sprite2D);
                        }
                    }
                }
            }

            //Executa a substituição das peças
            for (int i = mMosaicCellTransforms.Count - 1; i >= 0; i--)
            {
                // Runs from the highest index down, so each cell copies its predecessor (a lower
                // index) before that predecessor is itself overwritten; ascending order would
                // spread one sprite down the whole diagonal.
                if (GetDiagonalForCellIndex_Right(i) % 2 != 0)
                {
                    int lIteratingIndex = 0;
                    if (i / mColumnsCount % 2 == 1)
                    {
                        lIteratingIndex = mColumnsCount - 1;
                    }
                    else
                    {
                        lIteratingIndex = mColumnsCount;
                    }

                    if (i - lIteratingIndex >= 0)
                    {
                        mMosaicCellSprites[i].sprite2D = mMosaicCellSprites[i - lIteratingIndex].sprite2D;
                    }
                }
            }

            //Insere as novas bosta
            for (int i = 0; i < lIndexesFilled.Count; i++)
            {
                // Border sprites are used first, in shuffled order; once they run out, the saved
                // tail sprite wraps around to the head, which keeps the diagonal's sequence
                // cyclic.
                if (lSpritesForBorder != null && lSpritesForBorder.Count > 0)
                {
                    mMosaicCellSprites[lIndexesFilled[i]].sprite2D = lSpritesForBorder[0];
                    lSpritesForBorder.RemoveAt(0);
                }
                else
                {
                    mMosaicCellSprites[lIndexesFilled[i]].sprite2D = lSpritesSaved[i];
                }
            }
            // Cleared so the backward pass starts with empty lists; any border sprites still left
            // carry over to it.
            lIndexesFilled.Clear();
            lSpritesSaved.Clear();

            //Faz a primeira verificação das diagonais "mortas" da par 
            for (int i = 0; i < mMosaicCellTransforms.Count; i++)
            {
                // On backward-moving (even) diagonals, a cell whose next cell would lie past the
                // end of the list is a tail; the walk back finds the diagonal's first cell, and
                // that cell's sprite is saved for the tail.
                if (GetDiagonalForCellIndex_Right(i) % 2 == 0)
                {
                    int lIteratingIndex = 0;

                    // The tail test uses mColumnsCount for odd rows and for first-column cells,
                    // otherwise mColumnsCount - 1.
                    if (i / mColumnsCount % 2 == 1 || i % mColumnsCount == 0)
                    {
                        lIteratingIndex = mColumnsCount;
                    }
                    else
                    {
                        lIteratingIndex = mColumnsCount - 1;
                    }

                    //Sera' que entrou em uma exceção?
                    if (i + lIteratingIndex >= mMosaicCellSprites.Count)
                    {
                        int j = i;
                        lIteratingIndex = 0;

                        do
                        {
                            if (j / mColumnsCount % 2 == 1)
                            {
                                lIteratingIndex = mColumnsCount - 1;
                            }
                            else
                            {
                                lIteratingIndex = mColumnsCount;
                            }

                            j -= lIteratingIndex;
                        }
                        while (j >= 0
                          && GetDiagonalForCellIndex_Right(i) == GetDiagonalForCellIndex_Right(j));

                        j += lIteratingIndex;

                        //Validar se o indice não se estourou
                        if (j < mMosaicCellSprites.Count)
                        {
                            lIndexesFilled.Add(i);
                            lSpritesSaved.Add(mMosaicCellSprites[j].sprite2D);
                        }
                    }
                }
            }

            //Executa a substituição das peças
            for (int i = 0; i < mMosaicCellTransforms.Count; i++)
            {
                // Ascending order, so each cell copies its successor (a higher index) before the
                // successor is overwritten.
                if (GetDiagonalForCellIndex_Right(i) % 2 == 0)
                {
                    int lIteratingIndex = 0;
                    if (i / mColumnsCount % 2 == 1)
                    {
                        lIteratingIndex = mColumnsCount;
                    }
                    else
                    {
                        lIteratingIndex = mColumnsCount - 1;
                    }

                    if (i + lIteratingIndex < mMosaicCellSprites.Count)
                    {
                        mMosaicCellSprites[i].sprite2D = mMosaicCellSprites[i + lIteratingIndex].sprite2D;
                    }
                }
            }

            //Insere as novas bosta
            for (int i = 0; i < lIndexesFilled.Count; i++)
            {
                if (lSpritesForBorder != null && lSpritesForBorder.Count > 0)
                {
                    mMosaicCellSprites[lIndexesFilled[i]].sprite2D = lSpritesForBorder[0];
                    lSpritesForBorder.RemoveAt(0);
                }
                else
                {
                    mMosaicCellSprites[lIndexesFilled[i]].sprite2D = lSpritesSaved[i];
                }
            }
        }
        else
        {
            //Faz a primeira verificação das diagonais "mortas"  
            for (int i = 0; i < mMosaicCellTransforms.Count; i++)
            {
                //Se a exceção for detectada em uma diagonal ímpar, vai entrar na iteração abaixo. Se a diagonal for par, teremos uma diagonal cheia no fundo
                if (GetDiagonalForCellIndex_Left(i) % 2 != 0)
                {
                    // The left numbering mirrors the right branch with the steps swapped: back one
                    // cell is mColumnsCount from an odd row and mColumnsCount + 1 from an even
                    // row; with 4 columns, 9 follows 4 and 13 follows 9.
                    int lIteratingIndex = 0;
                    if (i / mColumnsCount % 2 == 1)
                    {
                        lIteratingIndex = mColumnsCount;
                    }
                    else
                    {
                        lIteratingIndex = mColumnsCount + 1;
                    }

                    //Sera' que entrou em uma exceção?  
                    if (i - lIteratingIndex < 0)
                    {
                        int j = i;
                        lIteratingIndex = 0;

                        do
                        {
                            if (j / mColumnsCount % 2 == 1)
                            {
                                lIteratingIndex = mColumnsCount + 1;
                            }
                            else
                            {
                                lIteratingIndex = mColumnsCount;
                            }

                            j += lIteratingIndex;
                        }
                        while (j < mMosaicCellSprites.Count
                          && GetDiagonalForCellIndex_Left(i) == GetDiagonalForCellIndex_Left(j));


                        j -= lIteratingIndex;

                        //Validar se o indice não se estourou---  
                        if (j < mMosaicCellSprites.Count)
                        {
                            lIndexesFilled.Add(i);
                            lSpritesSaved.Add(mMosaicCellSprites[j].sprite2D);
                        }
                    }
                }
            }

            //Executa a substituição das peças
            for (int i = mMosaicCellTransforms.Count - 1; i >= 0; i--)
            {
                // Descending for the same reason as in the right branch: predecessors have lower
                // indices and must be read before being overwritten.
                if (GetDiagonalForCellIndex_Left(i) % 2 != 0)
                {
                    int lIteratingIndex = 0;
                    if (i / mColumnsCount % 2 == 1)
                    {
                        lIteratingIndex = mColumnsCount;
                    }
                    else
                    {
                        lIteratingIndex = mColumnsCount + 1;
                    }

                    if (i - lIteratingIndex >= 0)
                    {
                        mMosaicCellSprites[i].sprite2D = mMosaicCellSprites[i - lIteratingIndex].sprite2D;
                    }
                }
            }

            //Insere as novas bosta
            for (int i = 0; i < lIndexesFilled.Count; i++)
            {
                if (lSpritesForBorder != null && lSpritesForBorder.Count > 0)
                {
                    mMosaicCellSprites[lIndexesFilled[i]].sprite2D = lSpritesForBorder[0];
                    lSpritesForBorder.RemoveAt(0);
                }
                else
                {
                    mMosaicCellSprites[lIndexesFilled[i]].sprite2D = lSpritesSaved[i];
                }
            }
            lIndexesFilled.Clear();
            lSpritesSaved.Clear();

            //Faz a primeira verificação das diagonais "mortas" da par 
            for (int i = 0; i < mMosaicCellTransforms.Count; i++)
            {
                // Tail check for the backward-moving left diagonals, mirroring the right branch
                // with mColumnsCount + 1 in place of mColumnsCount and mColumnsCount in place of
                // mColumnsCount - 1.
                if (GetDiagonalForCellIndex_Left(i) % 2 == 0)
                {
                    int lIteratingIndex = 0;

                    if (i / mColumnsCount % 2 == 1 || i % mColumnsCount == 0)
                    {
                        lIteratingIndex = mColumnsCount + 1;
                    }
                    else
                    {
                        lIteratingIndex = mColumnsCount;
                    }

                    //Sera' que entrou em uma exceção?
                    if (i + lIteratingIndex >= mMosaicCellSprites.Count)
                    {
                        int j = i;
                        lIteratingIndex = 0;

                        do
                        {
                            if (j / mColumnsCount % 2 == 1)
                            {
                                lIteratingIndex = mColumnsCount;
                            }
                            else
                            {
                                lIteratingIndex = mColumnsCount + 1;
                            }

                            j -= lIteratingIndex;
                        }
                        while (j >= 0
                          && GetDiagonalForCellIndex_Left(i) == GetDiagonalForCellIndex_Left(j));

                        j += lIteratingIndex;

                        //Validar se o indice não se estourou
                        if (j < mMosaicCellSprites.Count)
                        {
                            lIndexesFilled.Add(i);
                            lSpritesSaved.Add(mMosaicCellSprites[j].sprite2D);
                        }
                    }
                }
            }

            //Executa a substituição das peças
            for (int i = 0; i < mMosaicCellTransforms.Count; i++)
            {
                if (GetDiagonalForCellIndex_Left(i) % 2 == 0)
                {
                    int lIteratingIndex = 0;
                    if (i / mColumnsCount % 2 == 1)
                    {
                        lIteratingIndex = mColumnsCount + 1;
                    }
                    else
                    {
                        lIteratingIndex = mColumnsCount;
                    }

                    if (i + lIteratingIndex < mMosaicCellSprites.Count)
                    {
                        mMosaicCellSprites[i].sprite2D = mMosaicCellSprites[i + lIteratingIndex].sprite2D;
                    }
                }
            }

            //Insere as novas bosta
            for (int i = 0; i < lIndexesFilled.Count; i++)
            {
                if (lSpritesForBorder != null && lSpritesForBorder.Count > 0)
                {
                    mMosaicCellSprites[lIndexesFilled[i]].sprite2D = lSpritesForBorder[0];
                    lSpritesForBorder.RemoveAt(0);
                }
                else
                {
                    mMosaicCellSprites[lIndexesFilled[i]].sprite2D = lSpritesSaved[i];
                }
            }
        }//

    }//

    //Encontrar o indice da diagonal a partir da posição de uma célula do mosaico
    private int GetDiagonalForCellIndex_Right(int aIndex)
    {
        // Walks up the right diagonal toward the upper right until it reaches row 0, and returns
        // that column (0 to mColumnsCount - 1). A diagonal that starts at the last cell of an odd
        // row is numbered mColumnsCount plus that row's odd-row count minus one. With 4 columns:
        // cell 5 → 2, cell 11 → 7 → 4, cell 15 → 5.
        int lInputNumber = aIndex;

        while (lInputNumber >= mColumnsCount)
        {
            // The last cell of an odd row has no upper-right neighbour, so it starts a diagonal;
            // the inner loop counts odd rows up to this one by subtracting two rows at a time.
            if (lInputNumber % (mColumnsCount * 2) == (mColumnsCount * 2) - 1)
            {
                int lDiagonalIndex = lInputNumber;
                int lLineIndex = 0;
                while (lDiagonalIndex > -1)
                {
                    lDiagonalIndex -= mColumnsCount * 2;
                    lLineIndex++;
                }

                lInputNumber = mColumnsCount + lLineIndex - 1;
                break;
            }
            else
            {
                // Otherwise it steps up-right: mColumnsCount - 1 back from a shifted row,
                // mColumnsCount back from an unshifted one.
                if (lInputNumber / mColumnsCount % 2 == 1)
                {
                    lInputNumber = lInputNumber - (mColumnsCount - 1);
                }
                else
                {
                    lInputNumber = lInputNumber - mColumnsCount;
                }
            }
        }

        return lInputNumber;
    }//

    private int GetDiagonalForCellIndex_Left(int aIndex)
    {
        // Walks up the left diagonal toward the upper left to row 0 and returns that column.
        // Diagonals starting at column 0 of an even row below the top get -1, -2, … for rows 2, 4,
        // …. With 4 columns, 13 → 9 → 4 → 0 gives 0, and 12 → 8 gives -1.
        int lInputNumber = aIndex;

        while (lInputNumber >= mColumnsCount)
        {

            // Column 0 of an even row has no upper-left neighbour; counting two-row blocks down to
            // zero gives row / 2, negated so these numbers never collide with top-row columns.
            if (lInputNumber % (mColumnsCount * 2) == 0)
            {
                int lDiagonalIndex = lInputNumber;
                int lLineIndex = 0;
                while (lDiagonalIndex > 0)
                {
                    lDiagonalIndex -= mColumnsCount * 2;
                    lLineIndex++;
                }

                lInputNumber = (-lLineIndex);
                break;
            }
            else
            {
                // Otherwise it steps up-left: mColumnsCount back from a shifted row, mColumnsCount
                // + 1 back from an unshifted one.
                if (lInputNumber / mColumnsCount % 2 == 1)
                {
                    lInputNumber = lInputNumber - mColumnsCount;
                }
                else
                {
                    lInputNumber = lInputNumber - (mColumnsCount + 1);
                }
            }
        }

        return lInputNumber;
    }//

    /// <summary>
    /// Picks sprites for the cells FixMosaicSprites leaves without a source, favouring sprites that
    /// are scarce on screen. It returns null when nothing qualifies, and it stops adding ordinary
    /// sprites once the list reaches mHalfColumnsCount entries.
    /// </summary>
    private List<Sprite> CalculateNewSpritesForBorder()
    {
        List<Sprite> lNewSprites = null;

        for (int i = 0; i < SpritesPossible.Length; i++)
        {
            // Counts are rebuilt from scratch on each call: every key is zeroed, then the sprite
            // on every cell is counted.
            mSpritesCountDict[SpritesPossible[i]] = 0;
        }

        for (int i = 0; i < SpritesRare.Length; i++)
        {
            mSpritesCountDict[SpritesRare[i]] = 0;
        }

        // The rare sprite is offered on 40% of calls, when Random.value is below 0.4.
        bool lRolledDice1InTen = (UnityEngine.Random.value < 0.4f);

        for (int i = 0; i < mMosaicCellSprites.Count; i++)
        {
            // Every cell's sprite is a key, because cells only get sprites from SpritesPossible,
            // SpritesRare or other cells, all of which Awake added.
            mSpritesCountDict[mMosaicCellSprites[i].sprite2D]++;
        }

        // The current rare sprite is added only if no cell shows it, and only then does the
        // round-robin index advance, so the same rare sprite is not added again while one is
        // visible.
        if (lRolledDice1InTen && mSpritesCountDict[SpritesRare[lRareIndex]] == 0)
        {
            if (lNewSprites == null) lNewSprites = new List<Sprite>();

            lNewSprites.Add(SpritesRare[lRareIndex]);
            lRareIndex++;
            if (lRareIndex >= SpritesRare.Length)
            {
                lRareIndex = 0;
            }
        }

        // Ordinary sprites are added in array order, with more copies the scarcer they are: a
        // count of 0–3 gives three, 4–6 two, 7–10 one, above 10 none. With a cap of 6 and counts
        // 2, 5, 12, 8, that is three of the first, two of the second, none of the third and one of
        // the fourth, and then the cap ends the loop; later sprites get nothing once the cap is
        // reached.
        for (int i = 0; i < SpritesPossible.Length; i++)
        {
            int lSpriteCout = mSpritesCountDict[SpritesPossible[i]];
            if (lSpriteCout <= 3)
            {
                if (lNewSprites == null) lNewSprites = new List<Sprite>();

                lNewSprites.Add(SpritesPossible[i]);
                if (lNewSprites.Count >= mHalfColumnsCount)
                {
                    break;
                }
                lNewSprites.Add(SpritesPossible[i]);
                if (lNewSprites.Count >= mHalfColumnsCount)
                {
                    break;
                }
                lNewSprites.Add(SpritesPossible[i]);
                if (lNewSprites.Count >= mHalfColumnsCount)
                {
                    break;
                }
            }
            else if (lSpriteCout <= 6)
            {
                if (lNewSprites == null) lNewSprites = new List<Sprite>();

                lNewSprites.Add(SpritesPossible[i]);
                if (lNewSprites.Count >= mHalfColumnsCount)
                {
                    break;
                }
                lNewSprites.Add(SpritesPossible[i]);
                if (lNewSprites.Count >= mHalfColumnsCount)
                {
                    break;
                }
            }
            else if (lSpriteCout <= 10)
            {
                if (lNewSprites == null) lNewSprites = new List<Sprite>();

                lNewSprites.Add(SpritesPossible[i]);
                if (lNewSprites.Count >= mHalfColumnsCount)
                {
                    break;
                }
            }
        }

        return lNewSprites;
    }//

    //UI references///////////////////////
    public void SetUiReferences()
    {
        // Looks up the TweenPosition on each animated element; the transition methods and
        // coroutines dereference these fields, so they must hold components before any transition
        // starts.
        LogoTweenP = LogoSprite.GetComponent<TweenPosition>();
        PlayButtonTweenP = PlayButton.GetComponent<TweenPosition>();
        OnlineButtonTweenP = OnlineButton.GetComponent<TweenPosition>();
        GalleryButtonTweenP = GalleryButton.GetComponent<TweenPosition>();
        SettingsButtonTweenP = SettingsButton.GetComponent<TweenPosition>();
        QuitButtonTweenP = QuitButton.GetComponent<TweenPosition>();

        MusicLabelTweenP = MusicLabel.GetComponent<TweenPosition>();
        MusicUpButtonTweenP = MusicUpButton.GetComponent<TweenPosition>();
        MusicBarTweenP = MusicBar.GetComponent<TweenPosition>();
        MusicDownButtonTweenP = MusicDownButton.GetComponent<TweenPosition>();

        SfxLabelTweenP = SfxLabel.GetComponent<TweenPosition>();
        SfxUpButtonTweenP = SfxUpButton.GetComponent<TweenPosition>();
        SfxBarTweenP = SfxBar.GetComponent<TweenPosition>();
        SfxDownButtonTweenP = SfxDownButton.GetComponent<TweenPosition>();

        EnableVoiceButtonTweenP = EnableVoiceButton.GetComponent<TweenPosition>();
        VoiceEnabledTagTweenP = VoiceEnabledTag.GetComponent<TweenPosition>();
        DisableVoiceButtonTweenP = DisableVoiceButton.GetComponent<TweenPosition>();
        VoiceLabelTweenP = VoiceLabel.GetComponent<TweenPosition>();

        WindowLabelTweenP = WindowLabel.GetComponent<TweenPosition>();
        WindowLeftTweenP = WindowLeftButton.GetComponent<TweenPosition>();
        WindowTagTweenP = WindowTagLabel.GetComponent<TweenPosition>();
        WindowRightTweenP = WindowRightButton.GetComponent<TweenPosition>();

        WindowedLeftTweenP = WindowedLeftButton.GetComponent<TweenPosition>();
        WindowedTagTweenP = WindowedTagLabel.GetComponent<TweenPosition>();
        WindowedRightTweenP = WindowedRightButton.GetComponent<TweenPosition>();

        DisplayLabelTweenP = DisplayLabel.GetComponent<TweenPosition>();
        DisplayLeftTweenP = DisplayLeftButton.GetComponent<TweenPosition>();
        DisplayTagTweenP = DisplayTagLabel.GetComponent<TweenPosition>();
        DisplayRightTweenP = DisplayRightButton.GetComponent<TweenPosition>();

        DeleteProgressButtonTweenP = DeleteProgressButton.GetComponent<TweenPosition>();
        BackSettingsButtonTweenP = BackSettingsButton.GetComponent<TweenPosition>();
    }//
}//
