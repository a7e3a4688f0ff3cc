// The end of a game: weekend slots, prom, endings, results page, epilogue and credits, the unlock popup.
using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Each test boots a GameRun and drives the game with script text made of key, wait, click,
    /// hover and look commands. It reads state through the managers' Instance properties and shuts
    /// the engine down, and several tests assert only after that shutdown.
    /// </summary>
    public class EndingTests
    {
        // Presses the advance key every half second for aSeconds of game time; returns the script lines.
        static string Advance(int aSeconds)
        {
            StringBuilder lScript = new StringBuilder();
            // There are two presses per second of game time: Advance(20) gives 40 pairs of "key
            // Return" and "wait 0.5".
            for (int i = 0; i < aSeconds * 2; i++) lScript.Append("key Return\nwait 0.5\n");
            return lScript.ToString();
        }

        /// <summary>
        /// Runs more script on the game that is already running and returns what it printed. The
        /// finally restores Console.Out even if the script throws, so later code prints to the real
        /// console again.
        /// </summary>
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
                // These fill the three epilogue slots that Credits reads, as the results page does
                // when it moves on; the last test checks Custom1 is set there.
                PlayerPrefs.SetString("Custom1", "Epilogue_Polly");
                PlayerPrefs.SetString("Custom2", "Epilogue_Vera");
                PlayerPrefs.SetString("Custom3", "Epilogue_Liam");
                GeneralManager.Instance.LoadSceneWithLoading("Credits");
                // A look follows each of Advance(20)'s waits, so every epilogue line that shows
                // gets printed. The final 10 s wait and look catch the return to Logo.
                lOut += Run("wait 3\n" + Advance(20).Replace("wait 0.5\n", "wait 0.5\nlook\n") + "wait 10\nlook\n");
                // A new game starts from the menu it came back to (first launch: the voice question first).
                lOut += Run("click PlayButton\nwait 1.5\nclick VoiceYesButton\nwait 4\n");
                // After the new-game clicks made from the Logo the credits returned to, the active
                // scene must be Prologue_Start.
                string lScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
                EngineHost.Shutdown();
                Assert.DoesNotContain("Exception", lOut);
                Assert.Contains("Prom is over. This is what happened next.", lOut);
                Assert.Contains("I still talk about that prom night.", lOut);
                Assert.Contains("sprite UI Root/CreditsManager/CreditsVideo: credits_video", lOut);
                Assert.Contains("== look: scene Logo ==", lOut);
                Assert.Equal("Prologue_Start", lScene);
            }
        }
    
        [Fact]
        public void UnlockPopupShowsOnTheFirstLogoAndEventsSeenCountsAgainstTheMainEvents()
        {
            using (GameRun lRun = new GameRun())
            {
                // This conditions file holds two unlockables. Unlock_Scott needs a success ending
                // with SCOTT, and Unlock_Most needs EventsSeen 90, which the test measures as a
                // share of the main events.
                File.WriteAllText(Path.Combine(lRun.Dir, "unlockables_conditions.tsv"), ">>>\tUnlock_Scott\n>UNLOCK\tEvent:Ending_Success_Scott\n"
                    + ">REQUIREMENT\tSuccessEndingWithNpc:SCOTT\n>DESCRIPTION_TEXT\tSuccess with Scott.\n>>>\tUnlock_Most\n>UNLOCK\tEvent:Ending_Success_Polly\n>REQUIREMENT\tEventsSeen:90\n");
                lRun.Play("wait 3\n", false);
                // Progress registered in this first boot must survive into the cold boot below.
                GeneralManager.Instance.RegisterProgress_SuccessEnding("SCOTT");
                for (int i = 0; i < 17; i++) GeneralManager.Instance.RegisterProgress_SeenEvent("Event" + i, 0);
                EngineHost.Shutdown();
                // A cold boot with that save: the popup on the first Logo, and 17 events seen are not 90 %.
                string lOut = lRun.Play("wait 3\nlook\nclick UnlockUI(Clone)\nwait 0.2\nlook\n", false);
                // At boot only Ending_Success_Polly stays locked, because Scott's condition is met
                // and Most's is not.
                string[] lLockedAtBoot = GeneralManager.Instance.LockedEvents.ToArray();
                // The events the seen list is measured against: the 221 of the main file that are not Special.
                int lTotal = GeneralManager.Instance.EventsTotalCountForUnlockables;
                // Events 17 through 198 bring the seen count to 199. 199/221 is about 90.05 %,
                // which reaches 90, while 198 would be about 89.6 %. The next Logo load then
                // unlocks Most and empties LockedEvents.
                for (int i = 17; i < 199; i++) GeneralManager.Instance.RegisterProgress_SeenEvent("Event" + i, 0);
                GeneralManager.Instance.LoadSceneWithLoading("Logo");
                Run("wait 3\n");
                EngineHost.Shutdown();
                Assert.DoesNotContain("Exception", lOut);
                // After splitting on the look header, piece 1 is the first Logo with the popup and
                // piece 2 is the scene after the popup is clicked away.
                string[] lLooks = lOut.Split("== look");
                Assert.Contains("label UI Root/UnlockUI(Clone)/UnlockLabel: SUCCESS WITH SCOTT.", lLooks[1]);
                Assert.DoesNotContain("UnlockUI", lLooks[2]);
                Assert.Equal(new[] { "Ending_Success_Polly" }, lLockedAtBoot);
                Assert.Equal(221, lTotal);
                Assert.Empty(GeneralManager.Instance.LockedEvents);
                // The names come back upper-cased, in the order the conditions file lists them.
                Assert.Equal(new[] { "UNLOCK_SCOTT", "UNLOCK_MOST" }, GeneralManager.Instance.Progress_UnlockablesUnlocked);
            }
        }

        [Fact]
        public void FailedUnlockablesImportStillLoadsLogoAndInGameWithMusic()
        {
            using (GameRun lRun = new GameRun())
            {
                // This conditions file has one entry with no >REQUIREMENT line. The import prints
                // its failure, yet the game still reaches InGame_School.
                File.WriteAllText(Path.Combine(lRun.Dir, "unlockables_conditions.tsv"), ">>>\tUnlock_Gone\n>UNLOCK\tEvent:Gone_Event\n");
                string lOut = StartTwoPlayerGame(lRun);
                string lScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
                EngineHost.Shutdown();
                Assert.DoesNotContain("Exception", lOut);
                Assert.Contains("FAILURE WRITING UNLOCKABLES CONDITIONS.", lOut);
                Assert.Equal("InGame_School", lScene);
                // The output must contain exactly two music starts. Split returns one more piece
                // than there are matches, hence the minus one.
                Assert.Equal(2, lOut.Split("(MUSIC, volume").Length - 1);
            }
        }

        // Runs game code outside the script with its output captured (a coroutine's first step prints at once).
        static string CaptureOutput(Action aAction)
        {
            TextWriter lOld = Console.Out;
            StringWriter lOut = new StringWriter();
            Console.SetOut(lOut);
            try { aAction(); }
            finally { Console.SetOut(lOld); }
            return lOut.ToString();
        }

        // Boots, sets up a short multi-player game with the given colours as the prologue leaves it, and loads InGame_School.
        static string StartGame(GameRun aRun, params string[] aColors)
        {
            // Names are given by position, so Blue and Red become Ann and Bob; more than four
            // colours would run past this array.
            string[] lNames = { "Ann", "Bob", "Cid", "Dee" };
            string lOut = aRun.Play("wait 3\n", false);
            // These are the keys the prologue writes: the player count, then a colour under
            // Player1, Player2 and so on, and a name under the colour's _Name key.
            PlayerPrefs.SetInt("Players", aColors.Length);
            for (int i = 0; i < aColors.Length; i++)
            {
                PlayerPrefs.SetString("Player" + (i + 1), aColors[i]);
                PlayerPrefs.SetString(aColors[i] + "_Name", lNames[i]);
            }
            // The game mode is set directly on GeneralManager, not through PlayerPrefs.
            GeneralManager.Instance.CurrentGameMode = NGameConstants.EGameMode.MultiShort;
            // The load call runs outside the script, so CaptureOutput keeps its first output, and
            // the 3 s wait in Run then finishes the load.
            lOut += CaptureOutput(() => GeneralManager.Instance.LoadSceneWithLoading("InGame_School"));
            return lOut + Run("wait 3\n");
        }

        static string StartTwoPlayerGame(GameRun aRun)
        {
            return StartGame(aRun, "Blue", "Red");
        }

        // Puts the game on its last turn (the game's private turn counter, as the earlier turns leave it) and ends the
        // round as the last player's turn does: the prom starts. Each player then picks aPicks[colour]; the endings are
        // played with the advance key until the results page shows. Returns the output; aEndingsSeen gets the events played.
        static string PlayPromAndEndings(System.Collections.Generic.Dictionary<NGameConstants.EPlayerColor, string> aPicks,
            System.Collections.Generic.List<string> aEndingsSeen)
        {
            // mCurrentTurn is non-public, so it is set by reflection. If it is renamed,
            // GetProperty returns null and SetValue throws.
            typeof(GameManager).GetProperty("mCurrentTurn", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(GameManager.Instance, GameManager.Instance.TurnsCount - 1);
            string lOut = CaptureOutput(() => GameManager.Instance.AdvanceTurn(true));
            lOut += Run("wait 6\n");
            // This loops over a copy of the active players. Each pick becomes a button name, so
            // "None" clicks PromNone and "Polly" clicks PromPolly.
            foreach (NGameConstants.EPlayerColor lPlayer in GameManager.Instance.ActivePlayers.ToArray())
                lOut += Run("click Prom" + aPicks[lPlayer] + "\nwait 1\nlook\nclick PromConfirmYes\nwait 3\n");
            // The loop presses at most 200 times, which is 100 s of game time, and stops early
            // once the navigation mode reaches ResultsPage.
            for (int i = 0; i < 200 && MapNavigation.Instance.GetNavigationMode() != MapNavigation.ENavigationMode.ResultsPage; i++)
            {
                lOut += Run("key Return\nwait 0.5\n");
                string lEvent = EventManager.Instance.GetCurrentActiveEventName();
                // An empty name means no event is active. Otherwise Substring(6) drops the number
                // prefix such as "0037: ", and each ending is recorded only once.
                if (lEvent != "" && !aEndingsSeen.Contains(lEvent.Substring(6))) aEndingsSeen.Add(lEvent.Substring(6));
            }
            return lOut;
        }

        [Fact]
        public void WeekendSlotsStopOnTheComputedPlayerAndOkStartsTheEvent()
        {
            using (GameRun lRun = new GameRun())
            {
                StartTwoPlayerGame(lRun);
                // Choosing the weekend event fixes which player will play it, and the slots opened
                // next must stop on that player.
                EventManager.Instance.ChooseInteractiveWeekend();
                Run("wait 0.5\n");
                Assert.True(EventManager.Instance.IsChosenInteractiveWeekend());
                NGameConstants.EPlayerColor lPlayer = EventManager.Instance.GetPlayerToPlayInteractiveEvent();
                MapNavigation.Instance.SetNavigationMode(MapNavigation.ENavigationMode.WeekendInteractiveSlots);
                // The first look, at 0.5 s, comes while the slots spin and has no OK button. The
                // second, 2 s later, shows the chosen player's colour tag and name. The third,
                // after OK, shows the event text.
                string lOut = Run("wait 0.5\nlook\nwait 2\nlook\nclick WeekendSlotsOkButton\nwait 3\nlook\n");
                EngineHost.Shutdown();
                Assert.DoesNotContain("Exception", lOut);
                string[] lLooks = lOut.Split("== look");
                Assert.DoesNotContain("WeekendSlotsOkButton", lLooks[1]);
                // StartGame names Blue "Ann" and Red "Bob".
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
                // Blue opens Polly, cancels with No, then picks Liam and confirms. The next
                // chooser, Red, picks None and confirms. Looks 1 and 3 hold the two confirmation
                // questions.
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
        public void EndingsFollowStatsAndLoveArePlayedSavedAtTheCreditsAndLoadedNextRun()
        {
            using (GameRun lRun = new GameRun())
            {
                StartGame(lRun, "Blue", "Red", "Green");
                // Ann: enough stats to go alone (success); Bob: nothing (failure); Cid: the secret ending's event choice,
                // Polly's love points and Polly at the prom.
                StatsManager.Instance.IncreaseStat(NGameConstants.EPlayerColor.Blue, NGameConstants.EStat.Smarts, GameManager.Instance.StatsSumPointsNeededForSuccessEndingNone);
                GameManager.Instance.ForceSetPlayer(NGameConstants.EPlayerColor.Green);
                // The index of the Normal_Polly event, marked as played by Green with
                // Option2Success; FindIndex gives -1 if no name matches.
                int lPollyEvent = Array.FindIndex(EventManager.Instance.Events, e => e.EventName.EndsWith(": Normal_Polly"));
                GameManager.Instance.SetEventPlayedForCurrentPlayer(lPollyEvent, NGameConstants.EEventChoiceSelected.Option2Success);
                // Three love increases toward Polly for Green, from Normal events.
                for (int i = 0; i < 3; i++)
                    GameManager.Instance.ApplyLoveModificatorsForPlayer(NGameConstants.EPlayerColor.Green, new[] { "POLLY" }, true, NGameConstants.EEventType.Normal);
                var lPicks = new System.Collections.Generic.Dictionary<NGameConstants.EPlayerColor, string>
                {
                    { NGameConstants.EPlayerColor.Blue, "None" }, { NGameConstants.EPlayerColor.Red, "None" }, { NGameConstants.EPlayerColor.Green, "Polly" }
                };
                var lEndings = new System.Collections.Generic.List<string>();
                string lOut = PlayPromAndEndings(lPicks, lEndings);
                // The achievements are read right after the endings, before the credits run.
                System.Collections.Generic.HashSet<NGameConstants.EAchievement> lAchievements = SteamWrapper.Instance.AchievementsSet;
                // On to the credits, with the thanks image of Cid's ending; then the process is killed (no quit).
                lOut += Run("wait 10\nkey Return\nwait 3\n");
                // Keeps pressing, up to 60 times, until the credits video sprite becomes active.
                for (int i = 0; i < 60 && !CreditsManager.Instance.CreditsVideoSprite.gameObject.activeSelf; i++) lOut += Run("key Return\nwait 0.5\n");
                lOut += Run("look\n");
                Assert.DoesNotContain("Exception", lOut);
                Assert.Contains("sprite UI Root/CreditsManager/ThanksForPlayingSprite: green_polly", lOut);
                Assert.Contains("Ending_Success_None", lEndings);
                Assert.Contains("Ending_FinalSuccess_None", lEndings);
                Assert.Contains("Ending_Failure_None", lEndings);
                Assert.Contains("Ending_FinalFailure_None", lEndings);
                Assert.Contains("SecretEnding_Polly_Rooftop", lEndings);
                Assert.Contains(NGameConstants.EAchievement.GOOD_ON_MY_OWN, lAchievements);
                Assert.Contains(NGameConstants.EAchievement.FOREVER_ALONE, lAchievements);

                // A second boot in the same folder. The all-time progress asserted below is what
                // the first run saved at the credits without quitting.
                lRun.Play("wait 3\n", false);
                GeneralManager lNext = GeneralManager.Instance;
                EngineHost.Shutdown();
                Assert.Contains("SecretEnding_Polly_Rooftop", lNext.Progress_SecretEndingsSeenAllTime_EventName);
                Assert.Contains("POLLY", lNext.Progress_SecretEndingsSeenAllTime_Npc);
                Assert.Contains("NONE", lNext.Progress_SuccessEndingsSeenAllTime_Npc);
                Assert.Contains("NONE", lNext.Progress_FailureEndingsSeenAllTime_Npc);
            }
        }

        [Fact]
        public void ResultsPageShowsTotalsAwardsAndBarsThenSkipsToTheEpilogue()
        {
            using (GameRun lRun = new GameRun())
            {
                StartTwoPlayerGame(lRun);
                // Exactly one event is seen in this run, so the results show NewEvents 1 and an
                // all-time Events count of 1.
                GeneralManager.Instance.RegisterProgress_SeenEvent("Normal_Polly", 0);
                var lPicks = new System.Collections.Generic.Dictionary<NGameConstants.EPlayerColor, string>
                    { { NGameConstants.EPlayerColor.Blue, "Polly" }, { NGameConstants.EPlayerColor.Red, "Polly" } };
                string lOut = PlayPromAndEndings(lPicks, new System.Collections.Generic.List<string>());
                lOut += Run("wait 10\nlook\n");
                // The bar height is read while the results page is up and must be above zero.
                float lBar = MapNavigation.Instance.Results_TotalRuns_EventsBarFiller.transform.localScale.y;
                lOut += Run("key Return\nwait 3\nlook\n");
                EngineHost.Shutdown();
                Assert.DoesNotContain("Exception", lOut);
                Assert.True(lBar > 0f);
                string[] lLooks = lOut.Split("== look");
                // The results page is the second-to-last look; the last look comes after Return,
                // in Credits.
                string lResults = lLooks[lLooks.Length - 2];
                Assert.Contains("Results_TotalRunsBox/Events: 1/", lResults);
                Assert.Contains("Results_TotalRunsBox/SecretEndings: 0/", lResults);
                Assert.Contains("Go to the prom with Polly?", lLooks[1]);
                Assert.Contains("Results_ThisRunBox/NewEvents: 1", lResults);
                Assert.Matches("PlayerAwardName: (Ann|Bob)\n", lResults);
                Assert.Matches("PlayerAwardText: .+", lResults);
                Assert.Contains("NpcAwardName: Polly", lResults);
                Assert.Matches("NpcAwardText: .+", lResults);
                Assert.Contains("scene Credits", lLooks[lLooks.Length - 1]);
                // Moving on from the results page has written Custom1, the first epilogue slot
                // that Credits reads.
                Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString("Custom1", "")));
            }
        }
    }
}
