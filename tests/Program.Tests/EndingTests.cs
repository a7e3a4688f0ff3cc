// The end of a game: weekend slots, prom, endings, results page, epilogue and credits, the unlock popup.
using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class EndingTests
    {
        // Presses the advance key every half second for aSeconds of game time; returns the script lines.
        static string Advance(int aSeconds)
        {
            StringBuilder lScript = new StringBuilder();
            for (int i = 0; i < aSeconds * 2; i++) lScript.Append("key Return\nwait 0.5\n");
            return lScript.ToString();
        }

        static string Run(string aScript)
        {
            TextWriter lOld = Console.Out;
            StringWriter lOut = new StringWriter();
            Console.SetOut(lOut);
            try { Start.Launcher.RunScript(new StringReader(aScript), lOut); }
            finally { Console.SetOut(lOld); }
            return lOut.ToString();
        }

        [Fact]
        public void CreditsPlayEpilogueLinesThenGoBackToLogo()
        {
            using (GameRun lRun = new GameRun())
            {
                string lOut = lRun.Play("wait 3\n", false);
                PlayerPrefs.SetString("Custom1", "Epilogue_Polly");
                PlayerPrefs.SetString("Custom2", "Epilogue_Vera");
                PlayerPrefs.SetString("Custom3", "Epilogue_Liam");
                GeneralManager.Instance.LoadSceneWithLoading("Credits");
                lOut += Run("wait 3\n" + Advance(20).Replace("wait 0.5\n", "wait 0.5\nlook\n") + "wait 10\nlook\n");
                EngineHost.Shutdown();
                Assert.DoesNotContain("Exception", lOut);
                Assert.Contains("Prom is over. This is what happened next.", lOut);
                Assert.Contains("I still talk about that prom night.", lOut);
                Assert.Contains("sprite UI Root/CreditsManager/CreditsVideo: credits_video", lOut);
                Assert.Contains("== look: scene Logo ==", lOut);
            }
        }
    
        [Fact]
        public void UnlockShowsItsPopupAndClosesOnClick()
        {
            using (GameRun lRun = new GameRun())
            {
                lRun.Play("wait 3\n", false);
                GeneralManager.Instance.LoadSceneWithLoading("Credits");
                Run("wait 0.5\n");
                GeneralManager.Instance.RegisterProgress_SuccessEnding("POLLY");
                GeneralManager.Instance.CheckUnlockables();
                GeneralManager.Instance.CheckMoreUnlockablesThisRun();
                string lOut = Run("wait 0.2\nlook\nclick UnlockUI(Clone)\nwait 0.2\nlook\n");
                EngineHost.Shutdown();
                Assert.DoesNotContain("Exception", lOut);
                string[] lLooks = lOut.Split("== look");
                Assert.Contains("label UI Root/UnlockUI(Clone)/UnlockLabel: REACH A SUCCESS ENDING WITH POLLY.", lLooks[1]);
                Assert.DoesNotContain("UnlockUI", lLooks[2]);
                Assert.Contains("UNLOCK_POLLY_ROOFTOP", GeneralManager.Instance.Progress_UnlockablesUnlocked);
            }
        }
    
        // Boots, sets up a two-player short game (Blue, Red) as the prologue leaves it, and loads InGame_School.
        static string StartTwoPlayerGame(GameRun aRun)
        {
            string lOut = aRun.Play("wait 3\n", false);
            PlayerPrefs.SetInt("Players", 2);
            PlayerPrefs.SetString("Player1", "Blue");
            PlayerPrefs.SetString("Player2", "Red");
            PlayerPrefs.SetString("Blue_Name", "Ann");
            PlayerPrefs.SetString("Red_Name", "Bob");
            GeneralManager.Instance.CurrentGameMode = NGameConstants.EGameMode.MultiShort;
            GeneralManager.Instance.LoadSceneWithLoading("InGame_School");
            return lOut + Run("wait 3\n");
        }

        [Fact]
        public void WeekendSlotsStopOnTheComputedPlayerAndOkStartsTheEvent()
        {
            using (GameRun lRun = new GameRun())
            {
                StartTwoPlayerGame(lRun);
                EventManager.Instance.ChooseInteractiveWeekend();
                Run("wait 0.5\n");
                Assert.True(EventManager.Instance.IsChosenInteractiveWeekend());
                NGameConstants.EPlayerColor lPlayer = EventManager.Instance.GetPlayerToPlayInteractiveEvent();
                MapNavigation.Instance.SetNavigationMode(MapNavigation.ENavigationMode.WeekendInteractiveSlots);
                string lOut = Run("wait 0.5\nlook\nwait 2\nlook\nclick WeekendSlotsOkButton\nwait 3\nlook\n");
                EngineHost.Shutdown();
                Assert.DoesNotContain("Exception", lOut);
                string[] lLooks = lOut.Split("== look");
                Assert.DoesNotContain("WeekendSlotsOkButton", lLooks[1]);
                Assert.Contains("WeekendSlotsPlayer: " + NGameConstants.GameConstants.GetColorTagForPlayer(lPlayer) + (lPlayer == NGameConstants.EPlayerColor.Blue ? "Ann" : "Bob"), lLooks[2]);
                Assert.Equal(lPlayer, GameManager.Instance.CurrentPlayerColor);
                Assert.Contains("EventTextLabel: ", lLooks[3]);
            }
        }

        [Fact]
        public void PromEachPlayerPicksAnNpcOrNoneWithCancel()
        {
            using (GameRun lRun = new GameRun())
            {
                StartTwoPlayerGame(lRun);
                GameManager.Instance.ForceSetPlayer(NGameConstants.EPlayerColor.Blue);
                MapNavigation.Instance.SetNavigationMode(MapNavigation.ENavigationMode.EndingChooseNpc);
                EndingChooseNpcManager.Instance.FadeInEndingChooseNpc(NGameConstants.EPlayerColor.Blue);
                string lOut = Run("wait 1\nhover PromPolly\nclick PromPolly\nwait 1\nlook\nclick PromConfirmNo\nwait 1\n"
                    + "click PromLiam\nwait 1\nclick PromConfirmYes\nwait 3\nlook\nclick PromNone\nwait 1\nlook\nclick PromConfirmYes\nwait 2\n");
                EngineHost.Shutdown();
                Assert.DoesNotContain("Exception", lOut);
                string[] lLooks = lOut.Split("== look");
                Assert.Contains("LabelEndingConfirmNpc: [", lLooks[1]);
                Assert.Contains("Go to the prom with Polly?", lLooks[1]);
                Assert.Contains("Go to the prom alone?", lLooks[3]);
                Assert.Equal("LIAM", GameManager.Instance.GetNpcChosenForEndingForPlayer(NGameConstants.EPlayerColor.Blue));
                Assert.Equal("NONE", GameManager.Instance.GetNpcChosenForEndingForPlayer(NGameConstants.EPlayerColor.Red));
            }
        }

        [Fact]
        public void ResultsPageShowsTotalsAwardsAndBarsThenSkipsToTheEpilogue()
        {
            using (GameRun lRun = new GameRun())
            {
                StartTwoPlayerGame(lRun);
                GeneralManager.Instance.RegisterProgress_SeenEvent("Normal_Polly", 0);
                MapNavigation.Instance.StartResultsPage();
                string lOut = Run("wait 10\nlook\n");
                Assert.True(MapNavigation.Instance.Results_TotalRuns_EventsBarFiller.transform.localScale.y > 0f);
                lOut += Run("key Return\nwait 3\nlook\n");
                EngineHost.Shutdown();
                Assert.DoesNotContain("Exception", lOut);
                string[] lLooks = lOut.Split("== look");
                Assert.Contains("Results_TotalRunsBox/Events: 1/", lLooks[1]);
                Assert.Contains("Results_TotalRunsBox/SecretEndings: 0/", lLooks[1]);
                Assert.Contains("PlayerAwardName: ", lLooks[1]);
                Assert.Contains("NpcAwardText: ", lLooks[1]);
                Assert.Contains("scene Credits", lLooks[2]);
                Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString("Custom1", "")));
            }
        }
    }
}
