// The scene setup for the main menu: Logo (LogoMosaicManager's mosaic, menu and settings, the voice and delete-progress
// popups, the logo by language, the small helper components there) and the prefabs MosaicIcon and DebugText
// (Prefabs/UI/UnlockUI is built by the ending part, Scenes.Ending.cs).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>
        /// Hooks the main menu into EngineHost: the scene name Logo maps to BuildLogo, and two
        /// resource paths map to factories that build their prefab on request.
        /// </summary>
        static partial void RegisterMainMenu()
        {
            EngineHost.RegisterScene("Logo", BuildLogo);
            // Mosaic cells made beyond the eight placed in the scene come from this path, and
            // SpritePrefab builds each one from the name MosaicIcon.
            EngineHost.RegisterPrefab("Prefabs/MosaicIcon", () => SpritePrefab("MosaicIcon"));
            EngineHost.RegisterPrefab("DebugText", BuildDebugTextPrefab);
        }

        /// <summary>
        /// Builds the Logo scene in a fixed order: fader, mosaic, main menu, settings, removal of
        /// the blank tweens, SetUiReferences, navigation positions, popups, audio, and activation
        /// last. SetUiReferences can find the tweens only after BuildMainMenu and BuildSettings
        /// have placed them, and the grid positions run after it.
        /// </summary>
        static void BuildLogo()
        {
            GameObject lUi = UiRoot();
            UIWidget lFader = lUi.transform.Find("FaderPanel").Find("Fader").GetComponent<UIWidget>();
            // The fader is sized to a 1280 by 720 screen so it covers the whole view.
            lFader.width = 1280;
            lFader.height = 720;

            LogoMosaicManager lMenu = Add<LogoMosaicManager>(Child(lUi, "LogoMosaicManager"));

            // The mosaic: an orthographic UI camera whose view the cells cover; 8 cells in the scene, the rest
            // instantiated from Prefabs/MosaicIcon.
            Camera lCamera = Add<Camera>(Child(lUi, "Camera"));
            lCamera.orthographic = true;
            // Unity's orthographic size is half the view height, so this camera sees two units
            // vertically, and each 1.5-unit cell set below spans three quarters of that height.
            lCamera.orthographicSize = 1f;
            // The camera object made for the CameraToUse field is destroyed and the field is
            // pointed at the camera built here, so the scene is not left with a second camera.
            Object.DestroyImmediate(lMenu.CameraToUse.gameObject);
            lMenu.CameraToUse = lCamera;
            GameObject lMosaic = Child(lUi, "Mosaic");
            // The array size fixes how many cells the scene holds, and each cell gets its own
            // MosaicIcon child under Mosaic.
            lMenu.MosaicIcons = new UI2DSprite[8];
            for (int i = 0; i < lMenu.MosaicIcons.Length; i++)
            {
                lMenu.MosaicIcons[i] = Add<UI2DSprite>(Child(lMosaic, "MosaicIcon"));
            }
            lMenu.SpritesPossible = Sprites("mosaic", 8);
            lMenu.SpritesRare = Sprites("mosaic_rare", 2);
            lMenu.CellSize = new Vector2(1.5f, 1.5f);
            lMenu.CellsSpeed = 0.5f;
            lMenu.TimeToChangeDirection_Random = new Vector2(4f, 8f);

            BuildMainMenu(lUi, lMenu);
            BuildSettings(lUi, lMenu);

            // Unused blank tweens: the tweens live on the moved objects, found as the editor's SetUiReferences found them.
            foreach (FieldInfo lField in typeof(LogoMosaicManager).GetFields())
            {
                // GetFields without binding flags returns only public fields, so only public
                // TweenPosition fields of the manager are cleared here. The TweenPosition
                // components that Adjusted, MenuButton and SettingsButton added stay on their
                // widgets.
                if (lField.FieldType == typeof(TweenPosition))
                {
                    Object.DestroyImmediate(((Component)lField.GetValue(lMenu)).gameObject);
                }
            }
            // Runs after the blank tween objects are gone and before the row loop moves the
            // reference widgets.
            lMenu.SetUiReferences();
            // Where the menu and settings buttons stand (their references), for key and pad navigation: rows top to
            // bottom, each row's buttons left to right.
            UIWidget[][] lRows =
            {
                new[] { lMenu.PlayButtonReference }, new[] { lMenu.OnlineButtonReference }, new[] { lMenu.GalleryButtonReference },
                new[] { lMenu.SettingsButtonReference }, new[] { lMenu.QuitButtonReference },
                new[] { lMenu.MusicDownButtonReference, lMenu.MusicUpButtonReference }, new[] { lMenu.SfxDownButtonReference, lMenu.SfxUpButtonReference },
                new[] { lMenu.DisableVoiceButtonReference, lMenu.VoiceEnabledTagReference, lMenu.EnableVoiceButtonReference },
                new[] { lMenu.WindowLeftButtonReference, lMenu.WindowRightButtonReference },
                new[] { lMenu.WindowedLeftButtonReference, lMenu.WindowedRightButtonReference },
                new[] { lMenu.DisplayLeftButtonReference, lMenu.DisplayRightButtonReference },
                new[] { lMenu.DeleteProgressButtonReference }, new[] { lMenu.BackSettingsButtonReference },
            };
            for (int r = 0; r < lRows.Length; r++)
            {
                // Row r and column c give (100·c, −100·r). For example, the voice row is r = 7, so
                // EnableVoiceButtonReference at c = 2 lands at (200, −700, 0), and the back button
                // at r = 12 lands at (0, −1200, 0).
                for (int c = 0; c < lRows[r].Length; c++) lRows[r][c].transform.localPosition = new Vector3(100f * c, -100f * r, 0f);
            }

            // The popups' buttons are not in the grid above; each popup names its own buttons and
            // default button.
            BuildVoicePopup(lUi);
            BuildDeleteProgressPopup(lUi);

            // A second audio source in the scene: the persistent one on GeneralManager already plays, so this one goes.
            GameObject lAudio = Child(lUi, "MenuAudioSource");
            Add<AudioSource>(lAudio);
            Add<DisableAudioSources>(lAudio);

            // Activation comes last, once every component, reference and position above is set.
            Activate(lUi);
        }

        // Logo, its shadow and the five menu buttons; they fade in, then the menu takes clicks and hover outlines.
        static void BuildMainMenu(GameObject aUi, LogoMosaicManager aMenu)
        {
            // The container made for the MainMenuContainer field is reparented under the UI root
            // rather than rebuilt, so the manager's reference to it stays valid.
            GameObject lMain = Move(aMenu.MainMenuContainer, aUi);

            aMenu.LogoSprite = Adjusted<UI2DSprite>(lMain, "Logo");
            // LogoSprite holds the AdjustToWidget that Adjusted returns, while the sprite itself
            // is the UI2DSprite that Adjusted added on the same object.
            UI2DSprite lLogo = aMenu.LogoSprite.GetComponent<UI2DSprite>();
            LogoByLanguage lByLanguage = Add<LogoByLanguage>(lLogo.gameObject);
            lByLanguage.LogoSprite = lLogo;
            // LogoByLanguage receives both logo sprites and the sprite it sets, all on the logo's
            // own object.
            lByLanguage.Logo_English = Sprite.Create("logo_english");
            lByLanguage.Logo_Chinese = Sprite.Create("logo_chinese");
            // The logo fade has no delay set, unlike the buttons' fade below, which waits 0.5
            // seconds.
            TweenAlpha lLogoFade = Add<TweenAlpha>(lLogo.gameObject);
            lLogoFade.from = 0f;
            lLogoFade.to = 1f;

            UI2DSprite lShadow = Add<UI2DSprite>(Child(lMain, "LogoShadow"));
            lShadow.sprite2D = Sprite.Create("logo_shadow");
            // SpriteToCopy points the shadow at the logo sprite whose alpha the fade above
            // animates.
            Add<CopyColor>(lShadow.gameObject).SpriteToCopy = lLogo;

            // The buttons widget made for MenuButtonsWidget is moved under the main menu
            // container, so the buttons sit inside it and go inactive with it.
            GameObject lButtons = Move(aMenu.MenuButtonsWidget.gameObject, lMain);
            aMenu.PlayButton = MenuButton(lButtons, "PlayButton", aMenu, "FadeOutAndLoadPrologueScene", "Play");
            aMenu.OnlineButton = MenuButton(lButtons, "OnlineButton", aMenu, "FadeOutAndLoadOnlineScene", "Online");
            // The gallery button is the only one of the five built with no target or method.
            aMenu.GalleryButton = MenuButton(lButtons, "GalleryButton", null, null, "Gallery");
            aMenu.SettingsButton = MenuButton(lButtons, "SettingsButton", aMenu, "GoToSettingScreen", "Settings");
            aMenu.QuitButton = MenuButton(lButtons, "QuitButton", aMenu, "FadeOutAndQuit", "Quit");
            // This array only groups the five buttons for the collider helper and the outline
            // listeners; navigation order comes from the row grid in BuildLogo.
            AdjustToWidget[] lMenuButtons = { aMenu.PlayButton, aMenu.OnlineButton, aMenu.GalleryButton, aMenu.SettingsButton, aMenu.QuitButton };

            // Colliders switches every one of these colliders off now, and the helper kept in
            // MainMenuColliderHelper holds them so they can be turned back on.
            aMenu.MainMenuColliderHelper = Colliders(lMain, lMenuButtons);
            TweenAlpha lButtonsFade = Add<TweenAlpha>(lButtons);
            lButtonsFade.from = 0f;
            lButtonsFade.to = 1f;
            // The buttons start fading 0.5 seconds in, and the callbacks below run only when that
            // fade finishes.
            lButtonsFade.delay = 0.5f;
            // onFinished delegates run in the order they were added, so MainMenuCallback runs
            // before each label's ResumeListening.
            lButtonsFade.onFinished.Add(new EventDelegate(aMenu, "MainMenuCallback"));
            foreach (AdjustToWidget lButton in lMenuButtons)
            {
                // Label is the child that MenuButton created, holding the HelperOutlineLabel that
                // the hover triggers call.
                lButtonsFade.onFinished.Add(new EventDelegate(lButton.transform.Find("Label").GetComponent<HelperOutlineLabel>(), "ResumeListening"));
            }
        }

        // The settings rows (volume bars, narrator voice, window mode, windowed resolution, monitor), delete progress,
        // back, and the language buttons.
        static void BuildSettings(GameObject aUi, LogoMosaicManager aMenu)
        {
            GameObject lSet = Move(aMenu.SettingsContainer, aUi);
            // DarkerTweenA's object is moved to the UI root, making it a sibling of the settings
            // container rather than its child.
            GameObject lDarker = Move(aMenu.DarkerTweenA.gameObject, aUi);
            // The tween is turned off so it does not play at load, and the sprite's alpha of 0
            // keeps the darkening invisible until the tween runs.
            aMenu.DarkerTweenA.enabled = false;
            Add<UI2DSprite>(lDarker).alpha = 0f;

            aMenu.MusicLabel = AdjustedLabel(lSet, "MusicLabel", "Music");
            aMenu.MusicDownButton = SettingsButton(lSet, "MusicDownButton", aMenu, "DecreaseVolumeMusic", "-");
            aMenu.MusicBar = Adjusted<UIWidget>(lSet, "MusicBar");
            aMenu.MusicUpButton = SettingsButton(lSet, "MusicUpButton", aMenu, "IncreaseVolumeMusic", "+");
            // The bar parts made for the manager's fields are moved under the bar widget, and only
            // the background is given a width, 200.
            VolumeBar(aMenu.MusicBar.gameObject, aMenu.MusicBarBg, aMenu.MusicBarFill, aMenu.MusicBarMarker);
            HoverRow(aMenu.MusicLabel, aMenu.MusicDownButton, aMenu.MusicUpButton);

            aMenu.SfxLabel = AdjustedLabel(lSet, "SfxLabel", "Sound");
            aMenu.SfxDownButton = SettingsButton(lSet, "SfxDownButton", aMenu, "DecreaseVolumeSfx", "-");
            aMenu.SfxBar = Adjusted<UIWidget>(lSet, "SfxBar");
            aMenu.SfxUpButton = SettingsButton(lSet, "SfxUpButton", aMenu, "IncreaseVolumeSfx", "+");
            VolumeBar(aMenu.SfxBar.gameObject, aMenu.SfxBarBg, aMenu.SfxBarFill, aMenu.SfxBarMarker);
            HoverRow(aMenu.SfxLabel, aMenu.SfxDownButton, aMenu.SfxUpButton);

            aMenu.VoiceLabel = AdjustedLabel(lSet, "VoiceLabel", "Narrator voice");
            aMenu.DisableVoiceButton = SettingsButton(lSet, "DisableVoiceButton", aMenu, "DisableVoicesSfx", "-");
            // With no text passed, the tag gets no Label child; the manager's VoiceEnabledLabel is
            // moved in to serve as its text instead.
            aMenu.VoiceEnabledTag = SettingsButton(lSet, "VoiceEnabledTag", aMenu, "ToggleVoicesSfx", null);
            Move(aMenu.VoiceEnabledLabel.gameObject, aMenu.VoiceEnabledTag.gameObject);
            aMenu.EnableVoiceButton = SettingsButton(lSet, "EnableVoiceButton", aMenu, "EnableVoicesSfx", "+");

            aMenu.WindowLabel = AdjustedLabel(lSet, "WindowLabel", "Window");
            // The left and right arrows both call the same ToggleWindowMode method.
            aMenu.WindowLeftButton = SettingsButton(lSet, "WindowLeftButton", aMenu, "ToggleWindowMode", "<");
            aMenu.WindowTagLabel = Adjusted<UIWidget>(lSet, "WindowTagLabel");
            Move(aMenu.WindowModeTagLabel.gameObject, aMenu.WindowTagLabel.gameObject);
            aMenu.WindowRightButton = SettingsButton(lSet, "WindowRightButton", aMenu, "ToggleWindowMode", ">");
            // The texts the window mode label copies, in the scene's language (hidden; the language switch translates them).
            aMenu.WindowModeTagLabel_LangRef_F.text = "Fullscreen";
            aMenu.WindowModeTagLabel_LangRef_F.gameObject.SetActive(false);
            aMenu.WindowModeTagLabel_LangRef_W.text = "Windowed";
            aMenu.WindowModeTagLabel_LangRef_W.gameObject.SetActive(false);

            // The windowed resolution row sits under WindowedSettingsParent, so showing or hiding
            // that one object shows or hides the row and its buttons together.
            GameObject lWindowed = Move(aMenu.WindowedSettingsParent, lSet);
            aMenu.WindowedLeftButton = SettingsButton(lWindowed, "WindowedLeftButton", aMenu, "ReduceWindowedResolution", "<");
            aMenu.WindowedTagLabel = Adjusted<UIWidget>(lWindowed, "WindowedTagLabel");
            Move(aMenu.WindowedResolutionLabel.gameObject, aMenu.WindowedTagLabel.gameObject);
            aMenu.WindowedRightButton = SettingsButton(lWindowed, "WindowedRightButton", aMenu, "IncreaseWindowedResolution", ">");
            // Each time the windowed row shows again, its buttons come back enabled.
            Add<EnableButtonOnEnableGO>(aMenu.WindowedLeftButton.gameObject);
            Add<EnableButtonOnEnableGO>(aMenu.WindowedRightButton.gameObject);

            aMenu.DisplayLabel = AdjustedLabel(lSet, "DisplayLabel", "Monitor");
            aMenu.DisplayLeftButton = SettingsButton(lSet, "DisplayLeftButton", aMenu, "ReduceDisplayScreen", "<");
            aMenu.DisplayTagLabel = Adjusted<UIWidget>(lSet, "DisplayTagLabel");
            Move(aMenu.DisplayNumberTagLabel.gameObject, aMenu.DisplayTagLabel.gameObject);
            aMenu.DisplayRightButton = SettingsButton(lSet, "DisplayRightButton", aMenu, "IncreaseDisplayScreen", ">");
            // The restart notice object made for the manager's field is moved under the settings
            // container and given its text.
            GameObject lNotice = Move(aMenu.RestartGameNotice, lSet);
            Label(lNotice, "RestartGameNoticeLabel", "Restart the game to use the new monitor");

            aMenu.DeleteProgressButton = SettingsButton(lSet, "DeleteProgressButton", aMenu, "TryDeleteProgress", "Delete progress");
            aMenu.BackSettingsButton = SettingsButton(lSet, "BackSettingsButton", aMenu, "GoBackToMainMenu", "Back");

            // The language buttons come from Button rather than SettingsButton, so they get no
            // art, hover helper, tween or AdjustToWidget, and they are left out of the collider
            // list below.
            UIButton lEnglish = Button(lSet, "EnglishButton", aMenu, "ChangeLanguageEnglish", "English");
            UIButton lChinese = Button(lSet, "ChineseButton", aMenu, "ChangeLanguageChinese", "中文");
            // Below the settings rows (placed in BuildLogo), for key and pad navigation.
            lEnglish.transform.localPosition = new Vector3(0f, -1300f, 0f);
            lChinese.transform.localPosition = new Vector3(100f, -1300f, 0f);

            // All fifteen settings buttons go into this helper with their colliders switched off;
            // the row labels and the language buttons are not included.
            aMenu.SettingsColliderHelper = Colliders(lSet, new[]
            {
                aMenu.MusicDownButton, aMenu.MusicUpButton, aMenu.SfxDownButton, aMenu.SfxUpButton,
                aMenu.DisableVoiceButton, aMenu.VoiceEnabledTag, aMenu.EnableVoiceButton, aMenu.WindowLeftButton,
                aMenu.WindowRightButton, aMenu.WindowedLeftButton, aMenu.WindowedRightButton, aMenu.DisplayLeftButton,
                aMenu.DisplayRightButton, aMenu.DeleteProgressButton, aMenu.BackSettingsButton
            });
        }

        // The first-launch question: narrator voice on or off.
        static void BuildVoicePopup(GameObject aUi)
        {
            GameObject lPopup = Child(aUi, "PopupVoice");
            // The popup is its own UIPanel, apart from the menu's widgets.
            Add<UIPanel>(lPopup);
            PopupVoiceHelper lHelper = Add<PopupVoiceHelper>(lPopup);
            // The tween is turned off so the popup does not play it at load.
            lHelper.PopupTween.enabled = false;
            // The box is the object that holds the popup's tween, and the sprite, question and
            // buttons all go under it.
            GameObject lBox = lHelper.PopupTween.gameObject;
            Move(lHelper.PopupSprite.gameObject, lBox);
            Label(lBox, "VoiceQuestionLabel", "Do you want the narrator's voice?");
            UIButton lYes = Button(lBox, "VoiceYesButton", lHelper, "ConfirmYes", "Yes");
            UIButton lNo = Button(lBox, "VoiceNoButton", lHelper, "ConfirmNo", "No");
            lHelper.PopupButtons = new[] { lYes, lNo };
            // The default-button object made for the field is destroyed and the field is set to
            // Yes, so Yes is the default here, while the delete popup defaults to No on both of
            // its steps.
            Object.DestroyImmediate(lHelper.PopupDefaultButton);
            lHelper.PopupDefaultButton = lYes.gameObject;
        }

        // Delete progress: a question, then a second confirmation; the cancel key closes either step.
        static void BuildDeleteProgressPopup(GameObject aUi)
        {
            GameObject lPopup = Child(aUi, "PopupDeleteProgress");
            Add<UIPanel>(lPopup);
            PopupDeleteProgressHelper lHelper = Add<PopupDeleteProgressHelper>(lPopup);
            lHelper.PopupTween.enabled = false;
            // The tweens of both steps start off, so neither box plays at load.
            lHelper.ConfirmPopupTween.enabled = false;

            GameObject lBox = lHelper.PopupTween.gameObject;
            Move(lHelper.PopupSprite.gameObject, lBox);
            Label(lBox, "DeleteQuestionLabel", "Delete all your progress?");
            // The first step's Yes leads on to the second popup; only the second step's Yes calls
            // ConfirmConfirmSecondPopup.
            UIButton lYes = Button(lBox, "DeleteYesButton", lHelper, "ShowConfirmSecondPopup", "Yes");
            UIButton lNo = Button(lBox, "DeleteNoButton", lHelper, "ConfirmNo", "No");
            lHelper.PopupButtons = new[] { lYes, lNo };
            Object.DestroyImmediate(lHelper.PopupDefaultButton);
            // No is the default on the first step, and also on the second step below, so each
            // step's default answer is No.
            lHelper.PopupDefaultButton = lNo.gameObject;

            GameObject lConfirmBox = lHelper.ConfirmPopupTween.gameObject;
            Move(lHelper.ConfirmPopupSprite.gameObject, lConfirmBox);
            Label(lConfirmBox, "DeleteConfirmLabel", "Are you sure? It can't be undone.");
            UIButton lConfirmYes = Button(lConfirmBox, "DeleteConfirmYesButton", lHelper, "ConfirmConfirmSecondPopup", "Yes");
            UIButton lConfirmNo = Button(lConfirmBox, "DeleteConfirmNoButton", lHelper, "CancelConfirmSecondPopup", "No");
            lHelper.ConfirmPopupButtons = new[] { lConfirmYes, lConfirmNo };
            Object.DestroyImmediate(lHelper.ConfirmPopupDefaultButton);
            lHelper.ConfirmPopupDefaultButton = lConfirmNo.gameObject;

            // Feedback once deleted: shown by the second Yes, hidden again by the first Yes of the next time.
            UILabel lDeleted = Label(lConfirmBox, "ProgressDeletedLabel", "Progress deleted");
            // HelperEnableDisableGO sits on the label's own object and is switched on and off
            // through the two onClick delegates below.
            HelperEnableDisableGO lDeletedGO = Add<HelperEnableDisableGO>(lDeleted.gameObject);
            // The label starts hidden until a deletion is confirmed.
            lDeleted.gameObject.SetActive(false);
            // This delegate is added after the button's own ConfirmConfirmSecondPopup delegate, so
            // within the same click it runs after that call.
            lConfirmYes.onClick.Add(new EventDelegate(lDeletedGO, "EnableGO"));
            // Hiding the label on the first Yes keeps an earlier "Progress deleted" from showing
            // when the second step opens again.
            lYes.onClick.Add(new EventDelegate(lDeletedGO, "DisableGO"));

            // The cancel prompt: a key or pad icon by the input in use, and its label while the icon shows.
            UI2DSprite lPrompt = Add<UI2DSprite>(Child(lPopup, "CancelPromptIcon"));
            // Both sprites are handed to ButtonTextureByPlatform, which chooses between them.
            ButtonTextureByPlatform lByPlatform = Add<ButtonTextureByPlatform>(lPrompt.gameObject);
            lByPlatform.PcSprite = Sprite.Create("prompt_key_esc");
            lByPlatform.ControllerSprite = Sprite.Create("prompt_pad_b");
            UILabel lPromptLabel = Label(lPopup, "CancelPromptLabel", "Cancel");
            // SpriteConnected ties the label to the prompt sprite.
            Add<LabelEnableIfSprite>(lPromptLabel.gameObject).SpriteConnected = lPrompt;
        }

        /// <summary>
        /// The factory registered for DebugText: a root object with a TextMesh, activated before it
        /// is returned.
        /// </summary>
        static GameObject BuildDebugTextPrefab()
        {
            GameObject lRoot = Root("DebugText");
            Add<TextMesh>(lRoot);
            Activate(lRoot);
            return lRoot;
        }

        #region Logo building blocks
        /// <summary>Moves an object (e.g. one the engine made for an inspector field) under another.</summary>
        static GameObject Move(GameObject aObject, GameObject aParent)
        {
            // Passing false keeps the object's local position, rotation and scale rather than its
            // world placement, so any position set afterwards is relative to the new parent.
            aObject.transform.SetParent(aParent.transform, false);
            return aObject;
        }

        /// <summary>A widget that follows its reference widget, with the position tween that moves it in and out.</summary>
        static AdjustToWidget Adjusted<T>(GameObject aParent, string aName) where T : UIWidget
        {
            // Builds the child and adds the widget of type T. It then adds a position tween that
            // stays off until something enables it, and finally the AdjustToWidget that is
            // returned; callers reach the widget itself with GetComponent.
            GameObject lObject = Child(aParent, aName);
            Add<T>(lObject);
            Add<TweenPosition>(lObject).enabled = false;
            return Add<AdjustToWidget>(lObject);
        }

        static AdjustToWidget AdjustedLabel(GameObject aParent, string aName, string aText)
        {
            // The UILabel read back here is the one Adjusted added on the same object.
            AdjustToWidget lAdjusted = Adjusted<UILabel>(aParent, aName);
            lAdjusted.GetComponent<UILabel>().text = aText;
            return lAdjusted;
        }

        /// <summary>A main menu button: its label ("Label") outlines on hover once the menu listens.</summary>
        static AdjustToWidget MenuButton(GameObject aParent, string aName, MonoBehaviour aTarget, string aMethod, string aText)
        {
            // Button wires up aTarget and aMethod; the sprite, a disabled position tween and the
            // label follow, and the AdjustToWidget is added last and returned.
            UIButton lButton = Button(aParent, aName, aTarget, aMethod);
            Add<UI2DSprite>(lButton.gameObject);
            Add<TweenPosition>(lButton.gameObject).enabled = false;
            HelperOutlineLabel lOutline = Add<HelperOutlineLabel>(Label(lButton.gameObject, "Label", aText).gameObject);
            UIEventTrigger lTrigger = Add<UIEventTrigger>(lButton.gameObject);
            // Hovering over and out calls the outline helper on the "Label" child, and
            // BuildMainMenu adds ResumeListening calls for these same helpers.
            lTrigger.onHoverOver.Add(new EventDelegate(lOutline, "EnableLabelOutline"));
            lTrigger.onHoverOut.Add(new EventDelegate(lOutline, "DisableLabelOutline"));
            return Add<AdjustToWidget>(lButton.gameObject);
        }

        /// <summary>A settings button with its sprite (a hover sprite too) and, if given, its label ("Label").</summary>
        static AdjustToWidget SettingsButton(GameObject aParent, string aName, MonoBehaviour aTarget, string aMethod, string aText)
        {
            UIButton lButton = Button(aParent, aName, aTarget, aMethod);
            // The art name drops "Button" from the name and lowercases the rest. For example,
            // "DeleteProgressButton" becomes "button_deleteprogress" with
            // "button_deleteprogress_hover" for hover, and "VoiceEnabledTag" gives
            // "button_voiceenabledtag".
            string lArt = "button_" + aName.Replace("Button", string.Empty).ToLowerInvariant();
            Add<UI2DSprite>(lButton.gameObject).sprite2D = Sprite.Create(lArt);
            lButton.hoverSprite2D = Sprite.Create(lArt + "_hover");
            // HoverHelper is the component HoverRow looks up on each row button.
            Add<HoverHelper>(lButton.gameObject);
            Add<TweenPosition>(lButton.gameObject).enabled = false;
            // Null text leaves the button without a Label child, as happens for VoiceEnabledTag.
            if (aText != null)
            {
                Label(lButton.gameObject, "Label", aText);
            }
            return Add<AdjustToWidget>(lButton.gameObject);
        }

        static void VolumeBar(GameObject aBar, UI2DSprite aBg, UI2DSprite aFill, UI2DSprite aMarker)
        {
            // The three parts keep their local placement under the bar, and the fill and marker
            // keep whatever size they already had.
            Move(aBg.gameObject, aBar);
            Move(aFill.gameObject, aBar);
            Move(aMarker.gameObject, aBar);
            aBg.width = 200;
        }

        /// <summary>Hovering a row's label shows both of the row's buttons hovered.</summary>
        static void HoverRow(AdjustToWidget aLabel, AdjustToWidget aDown, AdjustToWidget aUp)
        {
            // The label needs a collider of its own for the event trigger to receive hover events.
            Add<BoxCollider>(aLabel.gameObject);
            UIEventTrigger lTrigger = Add<UIEventTrigger>(aLabel.gameObject);
            // Hovering over the label sets both buttons to their hover state, and hovering out
            // sets both back to normal.
            foreach (AdjustToWidget lButton in new[] { aDown, aUp })
            {
                // Each button must carry the HoverHelper that SettingsButton adds.
                HoverHelper lHover = lButton.GetComponent<HoverHelper>();
                lTrigger.onHoverOver.Add(new EventDelegate(lHover, "SetHoverState"));
                lTrigger.onHoverOut.Add(new EventDelegate(lHover, "SetNormalState"));
            }
        }

        /// <summary>The buttons' colliders, off until the screen is ready for clicks.</summary>
        static EnableDisableCollidersHelper Colliders(GameObject aObject, AdjustToWidget[] aButtons)
        {
            // The helper is added to the container passed in, so the main menu and the settings
            // screen each get their own.
            EnableDisableCollidersHelper lHelper = Add<EnableDisableCollidersHelper>(aObject);
            List<Collider> lColliders = new List<Collider>();
            foreach (AdjustToWidget lButton in aButtons)
            {
                // Each button's collider is found on the button's own object, switched off, and
                // collected in the order the buttons were given.
                Collider lCollider = lButton.GetComponent<Collider>();
                lCollider.enabled = false;
                lColliders.Add(lCollider);
            }
            // The collected list becomes the array the helper manages.
            lHelper.CollidersToManage = lColliders.ToArray();
            return lHelper;
        }
        #endregion
    }
}
