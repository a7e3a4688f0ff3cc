/*
 * Boots the game through GameRun scripts and checks its starting state: Logo's menu, music and
 * saved settings, the moving mosaic, the single GeneralManager, the delay before the cursor hides,
 * and the log file. Each test plays a script and reads engine state directly: the scene,
 * PlayerPrefs, objects found in the scene, and a private field read by reflection. It then calls
 * EngineHost.Shutdown and asserts only afterwards, so the engine is already stopped when an assert
 * throws. MenuRun holds the static reset and the paths into a run's folder that these tests share.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Program.Tests
{
    /// <summary>The boot, music per scene, the cursor and the log file.</summary>
    public class BootTests
    {
        public BootTests()
        {
            // xUnit builds a new instance for every fact, so this clear runs before each test
            // rather than once for the class.
            MenuRun.ResetStatics();
        }

        [Fact]
        public void BootLoadsSettingsAndReachesTheMovingMosaicOfLogo()
        {
            using (GameRun lRun = new GameRun())
            {
                // The 3 seconds of waiting carry the boot into Logo, and look prints the scene
                // tree that the Contains checks below search.
                string lOut = lRun.Play("wait 3\nlook\n", false);
                // Positions are taken before and after one more second of engine time, so the
                // check below can tell that the icons moved.
                Vector3[] lBefore = MosaicPositions();
                EngineHost.Run(1f);
                Vector3[] lAfter = MosaicPositions();
                EngineHost.Shutdown();

                Assert.DoesNotContain("Exception", lOut);
                Assert.Contains("== look: scene Logo ==", lOut);
                Assert.Contains("sprite UI Root/MainMenuContainer/Logo: logo_english", lOut);
                Assert.Contains("label UI Root/MainMenuContainer/MenuButtonsWidget/PlayButton/Label: Play", lOut);
                Assert.Contains("Audio: MUSIC volume 1.00", lOut);
                Assert.Contains("Audio: play Crocotiger (MUSIC, volume 1.00)", lOut);
                // A first run in a fresh folder leaves these two settings in PlayerPrefs.
                Assert.Equal(1, PlayerPrefs.GetInt("FirstLauch"));
                Assert.Equal(10, PlayerPrefs.GetInt("MusicVolume"));
                // More than eight icons are required because All over an empty Zip is true, so an
                // empty or tiny mosaic could not pass the move check.
                Assert.True(lBefore.Length > 8);
                // Zip pairs the icons by the order FindObjectsOfType returns them, and every pair
                // must differ.
                Assert.True(lBefore.Zip(lAfter, (a, b) => a != b).All(m => m));
                Assert.True(Directory.Exists(Path.Combine(lRun.Dir, "UserData")));
            }
        }

        [Fact]
        public void BootRulesOneManagerUnknownGameModeAndLoadingWithNoTarget()
        {
            using (GameRun lRun = new GameRun())
            {
                // The first boot only serves to store an unknown GameMode for the second boot to
                // read.
                lRun.Play("wait 1\n", false);
                PlayerPrefs.SetString("GameMode", "Foo");
                EngineHost.Shutdown();

                // The second boot in the same folder reads GameMode Foo and prints the error; the
                // asserts below also show that the key is removed.
                string lOut = lRun.Play("wait 3\n", false);
                // This makes an extra GeneralManager from the prefab. After one step, the count
                // below must be 1.
                UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GeneralManager"));
                EngineHost.Step();
                int lManagers = UnityEngine.Object.FindObjectsOfType<GeneralManager>().Length;
                // LoadingScene is loaded with no target set. The scene is still Logo a second
                // later, and ERROR_SCENE_NOT_PRESENT reaches the log file.
                GeneralManager.Instance.LoadSceneDirectly("LoadingScene");
                EngineHost.Run(1f);
                string lScene = SceneManager.GetActiveScene().name;
                EngineHost.Shutdown();

                Assert.Contains("ERROR! Unknown game mode! Foo", lOut);
                Assert.Equal(1, lManagers);
                Assert.Equal("Logo", lScene);
                Assert.False(PlayerPrefs.HasKey("GameMode"));
                Assert.Contains(NGameConstants.NConstants.ERROR_SCENE_NOT_PRESENT, File.ReadAllText(MenuRun.LogFile(lRun)));
            }
        }

        [Fact]
        public void CursorHidesHalfASecondAfterTheRequestAtOnceInLoadingScenesAndShowsInTheNextScene()
        {
            using (GameRun lRun = new GameRun())
            {
                lRun.Play("wait 1\n", false);
                // The OS cursor is hidden. The game's own cursor state is read through
                // CursorShown.
                bool lOsCursor = Cursor.visible;
                bool lShownAtStart = CursorShown();
                GeneralManager.Instance.SetCursorVisible(false);
                // After the hide request the cursor is still shown at 0.3 s and gone at 0.6 s,
                // which brackets the half-second delay.
                EngineHost.Run(0.3f);
                bool lShownAt03 = CursorShown();
                EngineHost.Run(0.3f);
                bool lShownAt06 = CursorShown();
                List<string> lShownIn = new List<string>();
                // Each load is checked one step in, during LoadingScene, where the cursor must
                // already be hidden, and again 3 s later in the target scene, where it shows
                // again. So the list gets only target names, in load order.
                foreach (string lScene in new[] { "Prologue_Start", "Logo" })
                {
                    GeneralManager.Instance.LoadSceneWithLoading(lScene);
                    EngineHost.Step();
                    if (CursorShown()) lShownIn.Add(SceneManager.GetActiveScene().name);
                    EngineHost.Run(3f);
                    if (CursorShown()) lShownIn.Add(SceneManager.GetActiveScene().name);
                }
                EngineHost.Shutdown();

                Assert.False(lOsCursor);
                Assert.True(lShownAtStart);
                Assert.True(lShownAt03);
                Assert.False(lShownAt06);
                Assert.Equal(new[] { "Prologue_Start", "Logo" }, lShownIn);
            }
        }

        [Fact]
        public void LogFileGetsEveryLoggedLineAndTheDebugTextShows()
        {
            using (GameRun lRun = new GameRun())
            {
                lRun.Play("wait 1\n", false);
                GeneralManager.Instance.LogToFileOrConsole("first line");
                // The true argument marks the line as an error, which the log writes as >>ERROR<<
                // at the start of a new line.
                GeneralManager.Instance.LogToFileOrConsole("broken thing", true);
                GeneralManager.Instance.ShowDebugText("debug one");
                // After two debug texts, exactly one TextMesh remains and it holds the second
                // text.
                GeneralManager.Instance.ShowDebugText("debug two");
                EngineHost.Step();
                string[] lTexts = UnityEngine.Object.FindObjectsOfType<TextMesh>().Select(t => t.text).ToArray();
                EngineHost.Shutdown();

                string lLog = File.ReadAllText(MenuRun.LogFile(lRun));
                // This warning comes from the boot itself in a fresh folder, with no .tsv file
                // present.
                Assert.Contains(">>WARNING<< ERROR opening file! No .tsv File found", lLog);
                // Carriage returns are stripped, so the checks hold for both \r\n and \n line
                // endings.
                Assert.Contains("first line\n", lLog.Replace("\r", ""));
                Assert.Contains("\n>>ERROR<< broken thing", lLog.Replace("\r", ""));
                Assert.Equal(new[] { "debug two" }, lTexts);
            }
        }

        static Vector3[] MosaicPositions()
        {
            // These are the world positions of UI2DSprites whose names start with MosaicIcon, in
            // the order FindObjectsOfType returns them.
            return UnityEngine.Object.FindObjectsOfType<UI2DSprite>()
                .Where(s => s.name.StartsWith("MosaicIcon")).Select(s => s.transform.position).ToArray();
        }

        static bool CursorShown()
        {
            // GeneralManager's non-public mCursorCooldownFlag is read by reflection. If that field
            // is renamed, GetField returns null and the GetValue call throws.
            return (bool)typeof(GeneralManager).GetField("mCursorCooldownFlag", BindingFlags.Instance | BindingFlags.NonPublic)
                .GetValue(GeneralManager.Instance);
        }
    }

    /// <summary>What the menu tests share: statics a fresh process would have, and the game folder's files.</summary>
    static class MenuRun
    {
        /// <summary>NGUI's list of roots: a test that stopped before its shutdown leaves its roots there, and Logo's
        /// mosaic goes under the first root.</summary>
        public static void ResetStatics()
        {
            UIRoot.list.Clear();
        }

        public static string LogFile(GameRun aRun)
        {
            // The file name carries today's date as dd-MM-yy, matching the daily log the game
            // writes in MPLogs.
            return Path.Combine(aRun.Dir, "MPLogs", "MPLog_" + DateTime.Now.ToString("dd-MM-yy") + ".txt");
        }

        public static string SaveFile(GameRun aRun)
        {
            // This is the progress file in the run's UserData folder.
            return Path.Combine(aRun.Dir, "UserData", "0_GameProgress.xml");
        }
    }
}
