/*
 * Tests the Logo scene's main menu by booting the game through GameRun.Play with a script of
 * waits, clicks, hovers, keys and looks, then checking the printed output, PlayerPrefs, the save
 * file and live scene objects. Most tests pass false for shutdown so the engine keeps running;
 * they go on with More or RunMoreScript, read scene values, and call EngineHost.Shutdown
 * themselves before asserting. Several tests play more than once in the same GameRun folder to see
 * what a later start keeps: PlayerPrefs and the save file under UserData.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Program.Tests
{
    /// <summary>The main menu (Logo): play/online with the voice popup, settings, volumes, display, language, delete
    /// progress, the progress file, quit, and the helper components on its screens.</summary>
    public class MainMenuTests
    {
        /// <summary>
        /// The 3 s wait lets the menu finish showing so its buttons take clicks (see the collider
        /// test below); the second wait lets the settings screen open before the rest of a script
        /// runs.
        /// </summary>
        const string OpenSettingsScript = "wait 3\nclick SettingsButton\nwait 3\n";

        /// <summary>
        /// xUnit builds a new instance for each test, so the MenuRun statics are reset before every
        /// test.
        /// </summary>
        public MainMenuTests()
        {
            MenuRun.ResetStatics();
        }

        [Fact]
        public void PlayOnFirstLaunchAsksForTheVoiceThenFadesToThePrologue()
        {
            using (GameRun lRun = new GameRun())
            {
                // The 1.5 s wait gives the voice popup time to show before look prints it; the 4 s
                // after Yes covers the fade into the next scene.
                string lOut = lRun.Play("wait 3\nclick PlayButton\nwait 1.5\nlook\nclick VoiceYesButton\nwait 4\n", false);
                // Read while the engine still runs, because Shutdown comes next.
                string lScene = SceneManager.GetActiveScene().name;
                EngineHost.Shutdown();

                Assert.DoesNotContain("Exception", lOut);
                Assert.Contains("label UI Root/PopupVoice/PopupTween/VoiceQuestionLabel: Do you want the narrator's voice?", lOut);
                Assert.Equal(1, PlayerPrefs.GetInt("EverLaunched"));
                Assert.Equal(1, PlayerPrefs.GetInt("VoiceEnabled"));
                Assert.Equal(10, PlayerPrefs.GetInt("VoiceVolume"));
                Assert.Equal("Prologue_Start", lScene);
                Assert.Contains("Audio: play PolivoxBoxGarage (MUSIC", lOut);
            }
        }

        [Fact]
        public void VoiceNoTurnsTheVoiceOffAndLaterLaunchesGoStraightOn()
        {
            using (GameRun lRun = new GameRun())
            {
                string lFirst = lRun.Play("wait 3\nclick OnlineButton\nwait 1.5\nclick VoiceNoButton\nwait 4\n", false);
                string lFirstScene = SceneManager.GetActiveScene().name;
                EngineHost.Shutdown();

                // A second start in the same folder: the prefs written by the first run are still
                // there, so Play goes straight on without the voice popup.
                string lLater = lRun.Play("wait 3\nclick PlayButton\nwait 0.25\nlook\n", false);
                // Read 0.25 s after the click, the fader alpha must sit strictly between 0.2 and
                // 1, showing the fade is under way rather than done or not started.
                float lFade = GameObject.Find("Fader").GetComponent<UI2DSprite>().alpha;
                // Advances the engine 3 s with no script so the fade ends and the scene changes.
                EngineHost.Run(3f);
                string lLaterScene = SceneManager.GetActiveScene().name;
                EngineHost.Shutdown();

                Assert.Contains("Audio: VOICE volume 0.00", lFirst);
                Assert.Equal(0, PlayerPrefs.GetInt("VoiceEnabled"));
                Assert.Equal(0, PlayerPrefs.GetInt("VoiceVolume"));
                Assert.Equal("OnlineLobby", lFirstScene);
                Assert.DoesNotContain("VoiceQuestionLabel", lLater);
                Assert.True(lFade > 0.2f && lFade < 1f);
                Assert.Equal("Prologue_Start", lLaterScene);
            }
        }

        [Fact]
        public void SettingsOpenWithTheStoredValuesAndBackReturnsToTheMenu()
        {
            using (GameRun lRun = new GameRun())
            {
                string lOut = lRun.Play(OpenSettingsScript + "look\n", false);
                LogoMosaicManager lMenu = LogoMosaicManager.Instance;
                // While settings are open every settings collider must be on; after Back every
                // settings collider is off and every menu collider is on again.
                bool lSettingsClickable = lMenu.SettingsColliderHelper.CollidersToManage.All(c => c.enabled);
                RunMoreScript("click BackSettingsButton\nwait 4\n");
                bool lSettingsOff = lMenu.SettingsColliderHelper.CollidersToManage.All(c => !c.enabled);
                bool lMenuClickable = lMenu.MainMenuColliderHelper.CollidersToManage.All(c => c.enabled);
                // The Play button must end exactly at its reference object's position once the
                // menu slides back.
                Vector3 lPlay = lMenu.PlayButton.transform.position;
                Vector3 lPlayReference = lMenu.PlayButtonReference.transform.position;
                EngineHost.Shutdown();

                Assert.DoesNotContain("Exception", lOut);
                Assert.Contains("label UI Root/SettingsContainer/VoiceEnabledTag/VoiceEnabledLabel: ON", lOut);
                Assert.Contains("label UI Root/SettingsContainer/WindowTagLabel/WindowModeTagLabel: Fullscreen", lOut);
                Assert.Contains("label UI Root/SettingsContainer/DisplayTagLabel/DisplayNumberTagLabel: 1", lOut);
                Assert.DoesNotContain("WindowedResolutionLabel", lOut);
                Assert.True(lSettingsClickable);
                Assert.True(lSettingsOff);
                Assert.True(lMenuClickable);
                Assert.Equal(lPlayReference, lPlay);
            }
        }

        [Fact]
        public void VolumesChangeAndAreKeptForTheNextRun()
        {
            using (GameRun lRun = new GameRun())
            {
                // Uses the default shutdown, so this run ends here and the next Play checks what a
                // new start reapplies.
                string lOut = lRun.Play(OpenSettingsScript + "click MusicDownButton\nclick MusicDownButton\nclick MusicDownButton\n" +
                    "click SfxDownButton\nclick DisableVoiceButton\nwait 1\nlook\n");
                string lNext = lRun.Play("wait 1\n", false);
                int lMusic = PlayerPrefs.GetInt("MusicVolume");
                EngineHost.Shutdown();

                // Three Music down clicks from the stored default end at step 7 (asserted below),
                // which the test expects to print as TransformVolume(0.45f).
                float lSeven = AudioObject.TransformVolume(0.45f);
                Assert.DoesNotContain("Exception", lOut);
                // Formatting with the invariant culture keeps the dot as decimal separator
                // whatever the machine's locale, so the text matches the printed log.
                Assert.Contains("Audio: MUSIC volume " + lSeven.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), lOut);
                // One SFX down click plays the confirm sound at the next lower step, expected as
                // TransformVolume(0.75f).
                Assert.Contains("Audio: play UI_MenuConfirm (SFX, volume " + AudioObject.TransformVolume(0.75f).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), lOut);
                Assert.Contains("label UI Root/SettingsContainer/VoiceEnabledTag/VoiceEnabledLabel: OFF", lOut);
                Assert.Equal(7, lMusic);
                // The second start prints the same music volume and a silent voice, so both
                // settings were stored.
                Assert.Contains("Audio: MUSIC volume " + lSeven.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), lNext);
                Assert.Contains("Audio: VOICE volume 0.00", lNext);
            }
        }

        [Fact]
        public void VolumesStopAtTheEndsAndMusicComesBackFromSilence()
        {
            using (GameRun lRun = new GameRun())
            {
                // Music starts at the top, so one more Up leaves it at 10.
                lRun.Play(OpenSettingsScript + "click MusicUpButton\n", false);
                int lAtTop = PlayerPrefs.GetInt("MusicVolume");
                // Twelve Down clicks from 10: the first ten reach 0 and the last two change
                // nothing.
                RunMoreScript(string.Concat(Enumerable.Repeat("click MusicDownButton\n", 12)));
                int lAtBottom = PlayerPrefs.GetInt("MusicVolume");
                float lSilent = AudioController.GetCategoryVolume("MUSIC");
                // From 0, one Up gives step 1, the quietest audible volume
                // (TransformVolume(0.125f)); clicking the voice tag turns the voice from on to
                // off.
                RunMoreScript("click MusicUpButton\nclick VoiceEnabledTag\n");
                int lAfterUp = PlayerPrefs.GetInt("MusicVolume");
                float lLowest = AudioController.GetCategoryVolume("MUSIC");
                int lVoiceToggled = PlayerPrefs.GetInt("VoiceEnabled");
                EngineHost.Shutdown();

                Assert.Equal(10, lAtTop);
                Assert.Equal(0, lAtBottom);
                Assert.Equal(0f, lSilent);
                Assert.Equal(1, lAfterUp);
                Assert.Equal(AudioObject.TransformVolume(0.125f), lLowest);
                Assert.Equal(0, lVoiceToggled);
            }
        }

        [Fact]
        public void DisplaySettingsSwitchWindowModeResolutionAndMonitor()
        {
            using (GameRun lRun = new GameRun())
            {
                // WindowRight switches to windowed, showing 1920 x 1080; two WindowedLeft clicks
                // step down to 1366 x 768, which is applied to the screen.
                string lOut = lRun.Play(OpenSettingsScript + "click WindowRightButton\nlook\nclick WindowedLeftButton\nclick WindowedLeftButton\nlook\n", false);
                bool lWindowed = !Screen.fullScreen && Screen.width == 1366 && Screen.height == 768;
                // Changing monitor and back, then going back to fullscreen, must leave monitor 0,
                // fullscreen at 1920 wide, the windowed width kept at 1366, and no restart notice.
                RunMoreScript("click DisplayRightButton\nclick DisplayLeftButton\nclick WindowLeftButton\n");
                bool lFull = Screen.fullScreen && Screen.width == 1920;
                bool lNotice = LogoMosaicManager.Instance.RestartGameNotice.activeSelf;
                EngineHost.Shutdown();

                Assert.DoesNotContain("Exception", lOut);
                Assert.Contains("WindowModeTagLabel: Windowed", lOut);
                Assert.Contains("WindowedResolutionLabel: 1920 x 1080", lOut);
                Assert.Contains("WindowedResolutionLabel: 1366 x 768", lOut);
                Assert.True(lWindowed);
                Assert.True(lFull);
                Assert.Equal(0, PlayerPrefs.GetInt("WindowedMode"));
                Assert.Equal(1366, PlayerPrefs.GetInt("WindowedMode_W"));
                Assert.Equal(0, PlayerPrefs.GetInt("UnitySelectMonitor"));
                Assert.False(lNotice);
            }
        }

        [Fact]
        public void WindowedSizeRulesAndItsButtonsComeBackEnabled()
        {
            using (GameRun lRun = new GameRun())
            {
                lRun.Play("wait 1\n", false);
                // Sizes set between runs, so the next start reads 640 x 480 from the prefs.
                PlayerPrefs.SetInt("WindowedMode_W", 640);
                PlayerPrefs.SetInt("WindowedMode_H", 480);
                EngineHost.Shutdown();

                lRun.Play(OpenSettingsScript + "click WindowRightButton\nclick WindowedRightButton\n", false);
                // From the stored 640 x 480, switching to windowed and one Right click is expected
                // to give 1280 x 720.
                string lSmall = PlayerPrefs.GetInt("WindowedMode_W") + "x" + PlayerPrefs.GetInt("WindowedMode_H");
                // A width set while running, paired with the stored height; one Left click from it
                // is expected to give 1280 x 720 as well.
                PlayerPrefs.SetInt("WindowedMode_W", 1000);
                RunMoreScript("click WindowedLeftButton\n");
                string lUnknown = PlayerPrefs.GetInt("WindowedMode_W") + "x" + PlayerPrefs.GetInt("WindowedMode_H");
                UIButton lLeft = GameObject.Find("WindowedLeftButton").GetComponent<UIButton>();
                // Disabled by hand; two window-mode clicks must turn it back on.
                lLeft.isEnabled = false;
                RunMoreScript("click WindowRightButton\nclick WindowRightButton\n");
                bool lEnabledAgain = lLeft.isEnabled;
                EngineHost.Shutdown();

                Assert.Equal("1280x720", lSmall);
                Assert.Equal("1280x720", lUnknown);
                Assert.True(lEnabledAgain);
            }
        }

        [Fact]
        public void LanguageSwitchTranslatesTheLabelsAndTheNextLogo()
        {
            using (GameRun lRun = new GameRun())
            {
                // WindowRight after the language switch checks that a label changed later in the
                // session is also translated.
                string lOut = lRun.Play(OpenSettingsScript + "click ChineseButton\nclick WindowRightButton\nlook\n", false);
                // Reloads Logo so the new start of the scene must pick up the stored language; the
                // 3 s run lets the loading end.
                GeneralManager.Instance.LoadSceneWithLoading("Logo");
                EngineHost.Run(3f);
                string lLogo = GameObject.Find("Logo").GetComponent<UI2DSprite>().sprite2D.name;
                string lPlayAfterLoad = GameObject.Find("PlayButton").transform.Find("Label").GetComponent<UILabel>().text;
                // Switching back to English must restore the Play label's English text in the same
                // scene.
                RunMoreScript("click SettingsButton\nwait 2\nclick EnglishButton\n");
                string lPlayEnglish = GameObject.Find("PlayButton").transform.Find("Label").GetComponent<UILabel>().text;
                EngineHost.Shutdown();

                Assert.DoesNotContain("Exception", lOut);
                Assert.Contains("label UI Root/MainMenuContainer/MenuButtonsWidget/PlayButton/Label: 开始游戏", lOut);
                Assert.Contains("label UI Root/SettingsContainer/BackSettingsButton/Label: 返回", lOut);
                Assert.Contains("WindowModeTagLabel: 窗口", lOut);
                Assert.Equal("logo_chinese", lLogo);
                Assert.Equal("开始游戏", lPlayAfterLoad);
                Assert.Equal("Play", lPlayEnglish);
            }
        }

        [Fact]
        public void MissingLabelsFileWarnsAndKeepsTheText()
        {
            using (GameRun lRun = new GameRun())
            {
                string lOut = lRun.Play(OpenSettingsScript, false);
                // Deleted after the settings screen opened, so only the next language switch finds
                // the file missing.
                File.Delete(Path.Combine(lRun.Dir, "Assets", "Resources", "LabelsLanguageFiles", "Logo.tsv"));
                // Concatenated onto the first output so one string holds the whole session for the
                // asserts.
                lOut += More("click ChineseButton\nlook\n");
                EngineHost.Shutdown();

                // The expected path joins the run folder with forward slashes, as the game prints
                // it.
                Assert.Contains("ERROR opening file! No .tsv File found: " + lRun.Dir + "/Assets/Resources/LabelsLanguageFiles/Logo.tsv", lOut);
                Assert.Contains("PlayButton/Label: Play", lOut);
            }
        }

        // As in Unity, what a click's handler throws is logged and the game goes on.
        [Fact]
        public void ABrokenLabelsFileIsLoggedAndTheMenuGoesOn()
        {
            using (GameRun lRun = new GameRun())
            {
                string lOut = lRun.Play(OpenSettingsScript, false);
                // A line with a single column makes the labels parser index past the end of its
                // row, which the test expects as IndexOutOfRangeException in the log.
                File.AppendAllText(Path.Combine(lRun.Dir, "Assets", "Resources", "LabelsLanguageFiles", "Logo.tsv"), "OneColumn\n");
                // After the error the menu must still work: Back, then Play in this fresh folder,
                // shows the first-launch voice popup.
                lOut += More("click ChineseButton\nclick BackSettingsButton\nwait 4\nclick PlayButton\nwait 1.5\nlook\n");
                EngineHost.Shutdown();

                Assert.Contains("System.IndexOutOfRangeException", lOut);
                Assert.Contains("VoiceQuestionLabel: Do you want the narrator's voice?", lOut);
            }
        }

        // As NGUI's raycast: a button whose collider is off (the menu's, until the menu has shown) takes no click.
        [Fact]
        public void AClickOnAButtonWithItsColliderOffDoesNothing()
        {
            using (GameRun lRun = new GameRun())
            {
                // At 0.5 s the menu has not shown yet, so the click hits a button whose collider
                // is off.
                string lOut = lRun.Play("wait 0.5\nclick SettingsButton\nwait 3\n", false);
                // The settings screen never opened, so its colliders are still all off.
                bool lSettingsOff = LogoMosaicManager.Instance.SettingsColliderHelper.CollidersToManage.All(c => !c.enabled);
                EngineHost.Shutdown();

                Assert.Contains("no enabled collider on SettingsButton", lOut);
                Assert.True(lSettingsOff);
            }
        }

        [Fact]
        public void DeleteProgressYesThenYesEmptiesTheSavedProgress()
        {
            using (GameRun lRun = new GameRun())
            {
                // The first run only records a bought item; its shutdown writes it to the save
                // file.
                lRun.Play("wait 1\n", false);
                GeneralManager.Instance.RegisterProgress_ItemBought("GLASSES");
                EngineHost.Shutdown();

                string lOut = lRun.Play(OpenSettingsScript + "click DeleteProgressButton\nwait 1.5\nlook\nclick DeleteYesButton\nwait 1.5\n" +
                    "click DeleteConfirmYesButton\nwait 0.2\nlook\nwait 2\n", false);
                // After Yes on both popups the save file must still exist, and the third start
                // below must load zero bought items from it.
                bool lFileThere = File.Exists(MenuRun.SaveFile(lRun));
                EngineHost.Shutdown();
                lRun.Play("wait 1\n", false);
                int lItems = GeneralManager.Instance.Progress_ItemsBought_ItemName.Count;
                EngineHost.Shutdown();

                Assert.DoesNotContain("Exception", lOut);
                Assert.Contains("label UI Root/PopupDeleteProgress/PopupTween/DeleteQuestionLabel: Delete all your progress?", lOut);
                // The popup shows the Escape key sprite as its cancel prompt.
                Assert.Contains("sprite UI Root/PopupDeleteProgress/CancelPromptIcon: prompt_key_esc", lOut);
                Assert.Contains("label UI Root/PopupDeleteProgress/CancelPromptLabel: Cancel", lOut);
                Assert.Contains("label UI Root/PopupDeleteProgress/ConfirmPopupTween/ProgressDeletedLabel: Progress deleted", lOut);
                Assert.Contains("Audio: play PopQuiz_IntroStart", lOut);
                Assert.True(lFileThere);
                Assert.Equal(0, lItems);
            }
        }

        [Fact]
        public void DeleteProgressNoCancelAndTheCancelKeyKeepTheProgress()
        {
            using (GameRun lRun = new GameRun())
            {
                lRun.Play("wait 1\n", false);
                GeneralManager.Instance.RegisterProgress_ItemBought("GLASSES");
                EngineHost.Shutdown();
                // Byte copy of the save, compared after the three cancelled deletions.
                byte[] lSaved = File.ReadAllBytes(MenuRun.SaveFile(lRun));

                // Three ways out: No on the first popup, No on the confirm popup, and Escape on
                // the first popup.
                string lOut = lRun.Play(OpenSettingsScript + "click DeleteProgressButton\nwait 1.5\nclick DeleteNoButton\nwait 1.5\n" +
                    "click DeleteProgressButton\nwait 1.5\nclick DeleteYesButton\nwait 1.5\nclick DeleteConfirmNoButton\nwait 1.5\n" +
                    "click DeleteProgressButton\nwait 1.5\nkey Escape\nwait 1.5\nlook\n", false);
                // Compared before shutdown: cancelling must not have rewritten the file on its
                // way.
                bool lSameFile = File.ReadAllBytes(MenuRun.SaveFile(lRun)).SequenceEqual(lSaved);
                int lItems = GeneralManager.Instance.Progress_ItemsBought_ItemName.Count;
                EngineHost.Shutdown();

                Assert.DoesNotContain("Exception", lOut);
                Assert.True(lSameFile);
                Assert.Equal(1, lItems);
                Assert.Contains("Audio: play UI_MenuGoBack", lOut);
                // The final look must show no part of the popup, so Escape closed it.
                Assert.DoesNotContain("PopupDeleteProgress", lOut);
            }
        }

        [Fact]
        public void DeleteProgressSecondNoByKeysGivesTheFocusBackToTheSettings()
        {
            using (GameRun lRun = new GameRun())
            {
                // Keys only: to Settings, to Delete progress, Yes, then No on the second popup; the next Return must not
                // press a button of the hidden menu (Play, which would ask for the voice).
                string lOut = lRun.Play("wait 3\n" + string.Concat(Enumerable.Repeat("key DownArrow\n", 4)) + "key Return\nwait 3\n" +
                    "key LeftArrow\n" + string.Concat(Enumerable.Repeat("key DownArrow\n", 3)) + "key Return\nwait 1\n" +
                    "key UpArrow\nkey Return\nwait 1\nkey Return\nwait 1.5\nkey DownArrow\nkey Return\nwait 2\nlook\n", false);
                EngineHost.Shutdown();

                Assert.DoesNotContain("Exception", lOut);
                Assert.DoesNotContain("PopupVoice", lOut);
                // The hover sprite on BackSettingsButton shows the key focus went back to the
                // settings screen.
                Assert.Contains("sprite UI Root/SettingsContainer/BackSettingsButton: button_backsettings_hover", lOut);
            }
        }

        [Fact]
        public void ProgressIsSavedEncryptedAndLoadedAtTheNextStart()
        {
            using (GameRun lRun = new GameRun())
            {
                lRun.Play("wait 1\n", false);
                GeneralManager.Instance.RegisterProgress_ItemBought("GLASSES");
                GeneralManager.Instance.RegisterProgress_ChallengeSeen(3);
                EngineHost.Shutdown();
                // Read as text after the first shutdown has written the save.
                string lFile = File.ReadAllText(MenuRun.SaveFile(lRun));

                lRun.Play("wait 1\n", false);
                string[] lItems = GeneralManager.Instance.Progress_ItemsBought_ItemName.ToArray();
                int[] lChallenges = GeneralManager.Instance.Progress_ChallengesSeenAllTime.ToArray();
                EngineHost.Shutdown();

                // The item name must not appear in plain text in the file, yet the next start
                // loads it back along with challenge 3.
                Assert.DoesNotContain("GLASSES", lFile);
                Assert.Equal(new[] { "GLASSES" }, lItems);
                Assert.Equal(new[] { 3 }, lChallenges);
            }
        }

        [Fact]
        public void DamagedProgressFileIsReportedAndDeleted()
        {
            using (GameRun lRun = new GameRun())
            {
                // The UserData folder in the run folder is created by hand so a junk save can be
                // placed before the first start.
                Directory.CreateDirectory(Path.Combine(lRun.Dir, "UserData"));
                File.WriteAllText(MenuRun.SaveFile(lRun), "not a save");
                string lOut = lRun.Play("wait 1\n", false);
                // Checked while running: the damaged file was removed at load.
                bool lDeleted = !File.Exists(MenuRun.SaveFile(lRun));
                EngineHost.Shutdown();

                Assert.Contains("> ERROR LOADING GAME", lOut);
                Assert.Contains("> ERROR LOADING SECURITY GAME", lOut);
                Assert.True(lDeleted);
                // Checked after shutdown: a new save file has been written.
                Assert.True(File.Exists(MenuRun.SaveFile(lRun)));
            }
        }

        [Fact]
        public void QuitFadesOutEndsTheProgramAndSavesTheProgress()
        {
            using (GameRun lRun = new GameRun())
            {
                lRun.Play("wait 3\n", false);
                GeneralManager.Instance.RegisterProgress_ItemBought("GLASSES");
                // A key set while running that must be gone from the prefs after the quit.
                PlayerPrefs.SetInt("OnlinePopup", 2);
                RunMoreScript("click QuitButton\nwait 0.25\n");
                // Read mid-fade, 0.25 s after Quit: alpha strictly between 0.2 and 1.
                float lHalfway = GameObject.Find("Fader").GetComponent<UI2DSprite>().alpha;
                RunMoreScript("wait 1\nlook\n");
                // The engine records that the game asked to quit; Shutdown still has to be called.
                bool lQuit = EngineHost.QuitRequested;
                EngineHost.Shutdown();

                Assert.True(lHalfway > 0.2f && lHalfway < 1f);
                Assert.True(lQuit);
                Assert.True(File.Exists(MenuRun.SaveFile(lRun)));
                Assert.False(PlayerPrefs.HasKey("OnlinePopup"));
                // The next start must load the item recorded before Quit, so the quit saved the
                // progress.
                lRun.Play("wait 1\n", false);
                Assert.Contains("GLASSES", GeneralManager.Instance.Progress_ItemsBought_ItemName);
                EngineHost.Shutdown();
            }
        }

        [Fact]
        public void MenuHelpersOutlineHoverFollowTheLogoAndDropTheExtraAudioSource()
        {
            using (GameRun lRun = new GameRun())
            {
                // The hover at 0.2 s comes before the menu is ready, so no outline is expected.
                lRun.Play("wait 0.2\nhover PlayButton\n", false);
                UILabel lPlay = GameObject.Find("PlayButton").transform.Find("Label").GetComponent<UILabel>();
                UILabel.Effect lBeforeReady = lPlay.effectStyle;
                RunMoreScript("wait 3\nhover PlayButton\n");
                UILabel.Effect lReady = lPlay.effectStyle;
                RunMoreScript("hover OnlineButton\n");
                // Hovering another button takes the outline off Play.
                UILabel.Effect lLeft = lPlay.effectStyle;
                Color lLogo = GameObject.Find("Logo").GetComponent<UI2DSprite>().color;
                Color lShadow = GameObject.Find("LogoShadow").GetComponent<UI2DSprite>().color;
                // The extra audio source object must be gone, leaving a single AudioSource in the
                // scene.
                bool lExtraAudio = GameObject.Find("MenuAudioSource") != null;
                int lAudioSources = Object.FindObjectsOfType<AudioSource>().Length;
                // In settings, hovering the music label must turn both music buttons to their
                // hover sprites and leave the SFX buttons plain.
                string lOut = More("click SettingsButton\nwait 3\nhover MusicLabel\nlook\n");
                EngineHost.Shutdown();

                Assert.Equal(UILabel.Effect.None, lBeforeReady);
                Assert.Equal(UILabel.Effect.Outline, lReady);
                Assert.Equal(UILabel.Effect.None, lLeft);
                Assert.Equal(lLogo, lShadow);
                Assert.Equal(1f, lShadow.a);
                Assert.False(lExtraAudio);
                Assert.Equal(1, lAudioSources);
                Assert.Contains("sprite UI Root/SettingsContainer/MusicUpButton: button_musicup_hover", lOut);
                Assert.Contains("sprite UI Root/SettingsContainer/MusicDownButton: button_musicdown_hover", lOut);
                // The trailing newline pins the sprite name exactly, and removing carriage returns
                // keeps the match the same with either line ending.
                Assert.Contains("sprite UI Root/SettingsContainer/SfxUpButton: button_sfxup\n", lOut.Replace("\r", ""));
            }
        }

        /// <summary>Goes on with the running game: more of the input script.</summary>
        static void RunMoreScript(string aScript)
        {
            // Output is dropped; used where a test reads state instead of printed text.
            More(aScript);
        }

        /// <summary>Goes on with the running game and returns what the script printed.</summary>
        static string More(string aScript)
        {
            // Swaps the console for the StringWriter so what the game writes lands with the
            // script's own output; restored in finally even if the script throws. Unlike
            // GameRun.Play, it neither resets the engine nor shuts it down.
            TextWriter lOld = System.Console.Out;
            StringWriter lOut = new StringWriter();
            System.Console.SetOut(lOut);
            try
            {
                Start.Launcher.RunScript(new StringReader(aScript), lOut);
            }
            finally
            {
                System.Console.SetOut(lOld);
            }
            return lOut.ToString();
        }
    }
}
