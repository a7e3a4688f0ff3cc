// Tests of InGame_School: the start of a game, the map turns, events, the cafeteria, the shop and the rounds.
using System;
using System.IO;
using System.Linq;
using NGameConstants;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Program.Tests
{
    public class InGameTests
    {
        readonly ITestOutputHelper mOutput;

        public InGameTests(ITestOutputHelper aOutput)
        {
            mOutput = aOutput;
        }

        /// <summary>Boots the game, writes the players as the prologue does, opens InGame_School and runs the script.</summary>
        static string PlayInGame(GameRun aRun, string aScript, bool aShutdown = true, params string[] aColours)
        {
            aRun.Play("wait 1\n", false);
            SetPlayers(aColours);
            UnityEngine.Random.InitState(7);
            GeneralManager.Instance.LoadSceneWithLoading("InGame_School");
            return RunMore(aScript, aShutdown);
        }

        static string RunMore(string aScript, bool aShutdown)
        {
            TextWriter lOld = Console.Out;
            StringWriter lOut = new StringWriter();
            Console.SetOut(lOut);
            try
            {
                Start.Launcher.RunScript(new StringReader(aScript), lOut);
                if (aShutdown) EngineHost.Shutdown();
            }
            finally
            {
                Console.SetOut(lOld);
            }
            return lOut.ToString();
        }

        static void SetPlayers(string[] aColours)
        {
            PlayerPrefs.SetInt("Players", aColours.Length);
            for (int i = 0; i < aColours.Length; i++)
            {
                PlayerPrefs.SetString("Player" + (i + 1), aColours[i]);
                PlayerPrefs.SetString(aColours[i] + "_Name", aColours[i] == "Blue" ? "Ann" : "Bob");
                PlayerPrefs.SetString(aColours[i] + "_Pronoun", aColours[i] == "Blue" ? "SHE" : "HE");
                foreach (EChoosableInterests lNpc in Enum.GetValues(typeof(EChoosableInterests)))
                    PlayerPrefs.SetInt(aColours[i] + "_LoveInt_" + lNpc, 1);
                foreach (EStat lStat in Enum.GetValues(typeof(EStat)))
                    PlayerPrefs.SetInt(aColours[i] + "_Stat_" + lStat, lStat == EStat.Money ? 5 : 3);
            }
            PlayerPrefs.SetInt("GameMode", (int)EGameMode.MultiRegular);
        }

        [Fact]
        public void GameStartsWithFirstPlayersTurnAndStats()
        {
            using (GameRun lRun = new GameRun())
            {
                string lOut = PlayInGame(lRun, "wait 6\nlook\n", true, "Blue", "Green");
                Assert.DoesNotContain("Exception", lOut);
                Assert.Contains("sprite InGame/Map/BG_Map: MapNone", lOut);
                Assert.Contains("label InGame/Hud/CurrentPlayerLabel: [316AAFFF]Ann", lOut);
                Assert.Contains("sprite InGame/Hud/PlayerTurn: PlayerIconBorder_Blue", lOut);
                Assert.Contains("label InGame/StatsManager/StatBoxBlue/Money: $5", lOut);
            }
        }

        [Fact]
        public void NoPlayersIsFatalAndReturnsToLogo()
        {
            using (GameRun lRun = new GameRun())
            {
                lRun.Play("wait 1\n", false);
                PlayerPrefs.DeleteKey("Players");
                GeneralManager.Instance.LoadSceneWithLoading("InGame_School");
                string lOut = RunMore("wait 8\nlook\n", true);
                Assert.Contains("FATAL ERROR! Players not initialized!", lOut);
                // TODO: also assert "== look: scene Logo ==" once the Logo scene is registered (main-menu part).
            }
        }

        [Fact]
        public void Probe()
        {
            string lScript = Environment.GetEnvironmentVariable("PROBE");
            if (lScript == null) return;
            using (GameRun lRun = new GameRun())
            {
                string[] lParts = File.ReadAllText(lScript).Split("#state\n");
                string lOut = PlayInGame(lRun, lParts[0], false, "Blue", "Green");
                for (int i = 1; i < lParts.Length; i++)
                {
                    lOut += "STATE mode=" + MapNavigation.Instance.GetNavigationMode() + " player=" + GameManager.Instance.CurrentPlayerColor
                        + " turn=" + GameManager.Instance.CurrentTurn + " rnd=" + MapNavigation.Instance.ChallengeRandomButton.isEnabled + MapNavigation.Instance.ChallengeRandomButton.enabled + MapNavigation.Instance.ChallengeRandomButton.gameObject.activeInHierarchy + " shoptable=" + GameManager.Instance.GetShopCafeteriaTableForThisTurn()
                        + " shoploc=" + GameManager.Instance.GetShopLocationForThisTurn() + " free=" + string.Join(",", new[] { 1, 2, 3, 4, 5 }.Select(t => GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(t)))
                        + " npcs=" + string.Join(",", new[] { "POLLY", "VERA", "LIAM", "DAMIEN", "SCOTT", "MIRANDA", "COACH", "HUNTER" }.Select(n => n + ":" + string.Join("", new[] { 1, 2, 3, 4, 5 }.Where(t => GameManager.Instance.IsNpcInCafeteriaTable(n, "Table" + t + "_1")))))
                        + "\n";
                    lOut += RunMore(lParts[i], false);
                }
                EngineHost.Shutdown();
                File.WriteAllText("/tmp/probe.out", lOut);
            }
        }
    }
}
