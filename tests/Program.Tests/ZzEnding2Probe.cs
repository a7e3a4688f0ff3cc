// scratch probe (ending2), to remove
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
namespace Program.Tests
{
    public class ZzEnding2Probe
    {
        readonly ITestOutputHelper mOut;
        public ZzEnding2Probe(ITestOutputHelper o) { mOut = o; }
        static string Run(string aScript)
        {
            TextWriter lOld = Console.Out; StringWriter lOut = new StringWriter(); Console.SetOut(lOut);
            try { Start.Launcher.RunScript(new StringReader(aScript), lOut); } finally { Console.SetOut(lOld); }
            return lOut.ToString();
        }
        [Fact]
        public void Probe()
        {
            if (Environment.GetEnvironmentVariable("PROBE2") == null) return;
            using (GameRun lRun = new GameRun())
            {
                string lOut = lRun.Play("wait 3\n", false);
                PlayerPrefs.SetInt("Players", 2);
                PlayerPrefs.SetString("Player1", "Blue");
                PlayerPrefs.SetString("Player2", "Red");
                PlayerPrefs.SetString("Blue_Name", "Ann");
                PlayerPrefs.SetString("Red_Name", "Bob");
                GeneralManager.Instance.CurrentGameMode = NGameConstants.EGameMode.MultiShort;
                GeneralManager.Instance.LoadSceneWithLoading("InGame_School");
                lOut += Run("wait 3\n");
                typeof(GameManager).GetProperty("mCurrentTurn", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(GameManager.Instance, GameManager.Instance.TurnsCount - 1);
                StatsManager.Instance.IncreaseStat(NGameConstants.EPlayerColor.Blue, NGameConstants.EStat.Smarts, 50);
                GameManager.Instance.AdvanceTurn(true);
                lOut += Run("wait 6\nlook\nclick PromNone\nwait 1\nclick PromConfirmYes\nwait 3\nclick PromNone\nwait 1\nclick PromConfirmYes\nwait 3\n");
                for (int i = 0; i < 80; i++)
                {
                    lOut += Run("key Return\nwait 0.5\n");
                    mOut.WriteLine(i + " ev=" + EventManager.Instance.GetCurrentActiveEventName() + " mode=" + MapNavigation.Instance.GetNavigationMode() + " turn=" + GameManager.Instance.CurrentTurn + " player=" + GameManager.Instance.CurrentPlayerColor);
                }
                lOut += Run("look\n");
                EngineHost.Shutdown();
                mOut.WriteLine(lOut);
            }
        }
    }
}
