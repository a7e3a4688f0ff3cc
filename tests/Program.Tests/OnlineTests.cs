// Online play between real processes of the built program on 127.0.0.1: the lobby, the start of a session,
// focus, the game from the prologue to school, emojis, a kick and a lost link, plus the lobby rows' error
// path in this process.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class OnlineTests
    {
        [Fact]
        public void HostAndJoinerMeetInLobbyAndStartPrologueWithOneSeed()
        {
            using (OnlineSession lSession = OnlineSession.StartGame())
            {
                // Both processes have the same seed; only the host (which has the focus) has input.
                string lHostStatus = lSession.Host.LastStatus;
                string lJoinerStatus = lSession.Joiner.LastStatus;
                Assert.Equal(Seed(lHostStatus), Seed(lJoinerStatus));
                Assert.EndsWith("input free", lHostStatus);
                Assert.EndsWith("input locked", lJoinerStatus);
                Assert.DoesNotContain("Exception", lSession.Host.Output + lSession.Joiner.Output);
            }
        }

        [Fact]
        public void ActionOfFocusedProcessShowsInBoth()
        {
            using (OnlineSession lSession = OnlineSession.StartGame())
            {
                // The prologue's first event starts in both.
                const string lFirstLine = "EventTextLabel: Welcome to school.";
                lSession.StartPrologue(lFirstLine);

                // The joiner's input is locked: its key does nothing anywhere (the line has typed out meanwhile).
                lSession.Joiner.Send("key Space");
                lSession.Settle(15);
                Assert.Contains(lFirstLine, lSession.Host.LastLook);
                Assert.Contains(lFirstLine, lSession.Joiner.LastLook);

                // The host advances the text in both; the prologue goes on to the game mode in both.
                lSession.Host.Send("key Space");
                lSession.Run(() => lSession.Host.LastLook.Contains("GameModePanel/GameModeRegular")
                    && lSession.Joiner.LastLook.Contains("GameModePanel/GameModeRegular"), 20);

                // The joiner's click is not delivered while its input is locked; the host's pick goes on in both.
                lSession.Joiner.Send("click GameModeShort");
                lSession.Settle(5);
                Assert.Contains("input locked, nothing sent to GameModeShort", lSession.Joiner.Output);
                Assert.Contains("GameModePanel/GameModeShort", lSession.Joiner.LastLook);
                Choose(lSession, lSession.Host, "GameModeRegular", "ControllerModePanel/ControllerShare");
            }
        }

        // The whole start of an online game: the joiner gets the focus at its turns, and what each one does shows in
        // both, from the characters and love interests through the pop quiz to the first turn at school.
        [Fact]
        public void JoinerPlaysItsTurnsFromPrologueThroughQuizIntoSchool()
        {
            using (OnlineSession lSession = OnlineSession.StartGame())
            {
                // The host starts the prologue and advances it to the game mode, then sets the modes and its character.
                lSession.StartPrologue("EventTextLabel: Welcome to school.");
                lSession.Settle(15);
                lSession.Host.Send("key Space");
                lSession.Run(() => lSession.Host.LastLook.Contains("GameModePanel/GameModeRegular")
                    && lSession.Joiner.LastLook.Contains("GameModePanel/GameModeRegular"), 20);
                Choose(lSession, lSession.Host, "GameModeRegular", "ControllerModePanel/ControllerShare");
                Choose(lSession, lSession.Host, "ControllerShare", "CharacterPanel/CharacterBlue");
                Choose(lSession, lSession.Host, "CharacterBlue", "CustomizePanel/ConfirmData");
                Assert.EndsWith("input locked", lSession.Joiner.LastStatus);

                // Once the host has confirmed its character, the focus passes to the joiner, whose pick shows in both.
                Choose(lSession, lSession.Host, "ConfirmData", "Player 2: choose your character");
                lSession.Run(() => lSession.Joiner.LastStatus.EndsWith("input free"), 20);
                Assert.EndsWith("input locked", lSession.Host.LastStatus);
                Choose(lSession, lSession.Joiner, "CharacterGreen", "Player 2: Green (HE)");

                // The joiner's confirmation hands the focus back to the host, which advances the text to the first
                // love interest.
                Choose(lSession, lSession.Joiner, "ConfirmData", "EventTextLabel: Prom is coming");
                Advance(lSession, "EventTextLabel: Let us meet the students");
                Advance(lSession, "LoveInterestPanel/LoveYes");

                // Each player answers at its turn, with the focus, and the answer shows in both.
                Choose(lSession, lSession.Host, "LoveYes", "Green: interested in");
                lSession.Run(() => lSession.Joiner.LastStatus.EndsWith("input free"), 20);
                Assert.EndsWith("input locked", lSession.Host.LastStatus);
                Choose(lSession, lSession.Joiner, "LoveNo", "I am Miranda");

                // The host, the first player, has the focus again for the NPC's event; so for the five others.
                foreach (string lNpc in new[] { "Damien", "Scott", "Liam", "Polly", "Vera" })
                {
                    Play(lSession, () => lSession.Host.LastLook.Contains("LoveInterestPanel/LoveYes"));
                    Choose(lSession, lSession.Host, "LoveYes", "Green: interested in");
                    Choose(lSession, lSession.Joiner, "LoveNo", "I am " + lNpc);
                }

                // The pop quiz: each answers its own questions (the answer passes the focus on), three rounds.
                List<string> lAnswers = new List<string>();
                Play(lSession, () => lSession.Host.LastStatus.StartsWith("online: scene InGame_School")
                    && lSession.Joiner.LastStatus.StartsWith("online: scene InGame_School"), lAnswers);
                Assert.Equal(new[] { "Blue by host", "Green by joiner" }, lAnswers.Distinct());

                // At school the host's pick of a place shows in both, with the place's event.
                lSession.Settle(30);
                lSession.Host.Send("hover ClassSign");
                Choose(lSession, lSession.Host, "ClassSign", "EventTextLabel: You pay attention in class.");
                Assert.Contains("BG_Map: MapClass", lSession.Joiner.LastLook);
                Assert.DoesNotContain("Exception", lSession.Host.Output + lSession.Joiner.Output);
            }
        }

        /// <summary>Once the host has the focus and the line has typed out, its Space goes on until both show aShown.</summary>
        static void Advance(OnlineSession aSession, string aShown)
        {
            aSession.Run(() => aSession.Host.LastStatus.EndsWith("input free"), 20);
            aSession.Settle(15);
            aSession.Host.Send("key Space");
            aSession.Run(() => aSession.Host.LastLook.Contains(aShown) && aSession.Joiner.LastLook.Contains(aShown), 20);
        }

        /// <summary>
        /// The process with the focus plays on until aDone holds: it answers the quiz with its first answer (noted in
        /// aAnswers), goes on after the answer, and otherwise advances the text.
        /// </summary>
        static void Play(OnlineSession aSession, Func<bool> aDone, List<string> aAnswers = null)
        {
            aSession.Run(() =>
            {
                if (aDone()) return true;
                aSession.Settle(10);
                GameProcess lPlayer = aSession.Host.LastStatus.EndsWith("input free") ? aSession.Host
                    : aSession.Joiner.LastStatus.EndsWith("input free") ? aSession.Joiner : null;
                if (lPlayer == null) return false;
                if (lPlayer.LastLook.Contains("PopQuizManager/Answer1/"))
                {
                    // Whose question it was, and who answered it.
                    aAnswers.Add(Regex.Match(lPlayer.LastLook, "QuestionLabel: (\\w+):").Groups[1].Value + " by " + (lPlayer == aSession.Host ? "host" : "joiner"));
                    lPlayer.Send("click Answer1");
                }
                else if (lPlayer.LastLook.Contains("PopQuizManager/ResultLabel")) lPlayer.Send("click NextButton");
                else lPlayer.Send("key Space");
                return false;
            }, 90);
        }

        /// <summary>aChooser clicks aButton; the process runs until both show aShown.</summary>
        static void Choose(OnlineSession aSession, GameProcess aChooser, string aButton, string aShown)
        {
            aSession.Run(() => aChooser.LastStatus.EndsWith("input free"), 20);
            aChooser.Send("click " + aButton);
            aSession.Run(() => aSession.Host.LastLook.Contains(aShown) && aSession.Joiner.LastLook.Contains(aShown), 20);
        }

        [Fact]
        public void EmojiSentFromJoinerShowsInBoth()
        {
            using (OnlineSession lSession = OnlineSession.StartGame())
            {
                const string lEmoji = "OnlineEmojisSprites/OnlineEmoji1: emoji_rad_0";
                Assert.DoesNotContain(lEmoji, lSession.Host.LastLook);
                lSession.Joiner.Send("key Alpha1");
                lSession.Run(() => lSession.Host.LastLook.Contains(lEmoji) && lSession.Joiner.LastLook.Contains(lEmoji), 20);
            }
        }

        [Fact]
        public void WhenJoinerQuitsHostReturnsToLogoWithErrorPopup()
        {
            using (OnlineSession lSession = OnlineSession.StartGame())
            {
                lSession.Joiner.Send("quit");
                lSession.Run(() => lSession.Host.LastLook.StartsWith("== look: scene Logo ==")
                    && lSession.Host.LastLook.Contains("OnlinePopup/PopupMessageLabel: The connection was lost."), 30);
            }
        }

        [Fact]
        public void HostKicksJoinerFromLobby()
        {
            using (OnlineSession lSession = OnlineSession.Meet())
            {
                lSession.Host.Send("click PlayerRow2/KickButton");
                lSession.Run(() => lSession.Joiner.LastLook.Contains("OnlinePopup/PopupMessageLabel: You were kicked from the lobby.")
                    && !lSession.Host.LastLook.Contains("PlayerRow2/ClientLabel"), 20);
            }
        }

        [Fact]
        public void ReadyOrKickOnAnEmptyLobbyRowShowsErrorPopup()
        {
            using (GameRun lRun = new GameRun())
            {
                lRun.Play("wait 1", false);
                StringWriter lOut = new StringWriter();
                TextWriter lOld = Console.Out;
                Console.SetOut(lOut);
                try
                {
                    GeneralManager.Instance.LoadSceneWithLoading("OnlineLobby");
                    EngineHost.Run(1f);
                    OnlinePlayerReference lRow = GameObject.Find("PlayerRow2").GetComponent<OnlinePlayerReference>();
                    lRow.OnClickReady();
                    EngineHost.Run(0.2f);
                    Start.Launcher.Look(lOut);
                    Assert.Equal("Error accessing player.", PlayerPrefs.GetString("OnlinePopup"));

                    PopupOnlineHelper.Instance.ConfirmOk();
                    EngineHost.Run(1f);
                    Assert.False(PopupOnlineHelper.Instance.IsPopupShowed());
                    lRow.KickPlayer();
                    EngineHost.Run(0.2f);
                    Assert.True(PopupOnlineHelper.Instance.IsPopupShowed());
                    EngineHost.Shutdown();
                }
                finally
                {
                    Console.SetOut(lOld);
                }
                string lOutput = lOut.ToString();
                Assert.Equal(2, Regex.Matches(lOutput, "ERROR ACCESSING PLAYER").Count);
                Assert.Contains("OnlinePopup/PopupMessageLabel: Error accessing player.", lOutput);
                Assert.DoesNotContain("Exception", lOutput);
            }
        }

        static string Seed(string aStatus)
        {
            return Regex.Match(aStatus, "seed (-?[0-9]+)").Groups[1].Value;
        }
    }

    /// <summary>A hosting process and a joining one, driven together through their standard input.</summary>
    sealed class OnlineSession : IDisposable
    {
        public GameProcess Host;
        public GameProcess Joiner;

        /// <summary>A hosting process opens the lobby and a joining one comes in; each sees the other's row.</summary>
        public static OnlineSession Meet()
        {
            OnlineSession lSession = new OnlineSession();
            int lPort = FreePort();
            lSession.Host = new GameProcess("--port", lPort.ToString(), "--host");
            lSession.Run(() => lSession.Host.LastLook.Contains("PlayerRow1/ReadyButton"), 20);
            lSession.Joiner = new GameProcess("--port", FreePort().ToString(), "-lobby_" + lPort);
            lSession.Run(() => lSession.Joiner.LastLook.Contains("PlayerRow2/ReadyButton")
                && lSession.Host.LastLook.Contains("PlayerRow2/ClientLabel"), 20);
            return lSession;
        }

        /// <summary>Host and joiner meet in the lobby, both mark ready and both reach Prologue_Start.</summary>
        public static OnlineSession StartGame()
        {
            OnlineSession lSession = Meet();
            lSession.Host.Send("click ReadyButton");
            lSession.Joiner.Send("click ReadyButton");
            lSession.Run(() => lSession.Host.LastStatus.StartsWith("online: scene Prologue_Start")
                && lSession.Joiner.LastStatus.StartsWith("online: scene Prologue_Start"), 30);
            // The first rounds in the scene settle the focus.
            lSession.Run(() => lSession.Host.LastStatus.EndsWith("input free"), 10);
            return lSession;
        }

        /// <summary>Lets both processes run (0.2 s of game time at a time) until aDone holds.</summary>
        public void Run(Func<bool> aDone, double aTimeoutSeconds)
        {
            Stopwatch lWatch = Stopwatch.StartNew();
            while (!aDone())
            {
                if (lWatch.Elapsed.TotalSeconds > aTimeoutSeconds)
                {
                    throw new TimeoutException("Timed out.\n--- host:\n" + Tail(Host) + "\n--- joiner:\n" + Tail(Joiner));
                }
                Host?.Tick();
                Joiner?.Tick();
                Thread.Sleep(20);
            }
        }

        /// <summary>Once every client has loaded the scene, the server sets the players and starts the prologue in both.</summary>
        public void StartPrologue(string aFirstLine)
        {
            Run(() => Host.LastLook.Contains(aFirstLine) && Joiner.LastLook.Contains(aFirstLine), 30);
        }

        /// <summary>Lets both processes run aSteps more steps.</summary>
        public void Settle(int aSteps)
        {
            int lHost = Host.LooksSeen + aSteps;
            int lJoiner = Joiner.LooksSeen + aSteps;
            Run(() => Host.LooksSeen >= lHost && Joiner.LooksSeen >= lJoiner, 20);
        }

        static string Tail(GameProcess aProcess)
        {
            if (aProcess == null) return string.Empty;
            string lOutput = aProcess.Output;
            return lOutput.Length > 4000 ? lOutput.Substring(lOutput.Length - 4000) : lOutput;
        }

        static int FreePort()
        {
            TcpListener lListener = new TcpListener(IPAddress.Loopback, 0);
            lListener.Start();
            int lPort = ((IPEndPoint)lListener.LocalEndpoint).Port;
            lListener.Stop();
            return lPort;
        }

        public void Dispose()
        {
            Joiner?.Dispose();
            Host?.Dispose();
        }
    }

    /// <summary>One process of the built program in a fresh game folder, its script fed line by line.</summary>
    sealed class GameProcess : IDisposable
    {
        readonly Process mProcess;
        readonly string mDir = Path.Combine(Path.GetTempPath(), "program-online-" + Guid.NewGuid().ToString("N"));
        readonly StringBuilder mOutput = new StringBuilder();
        readonly List<string> mLook = new List<string>();
        string mLastLook = string.Empty;
        string mLastStatus = string.Empty;
        int mLooksSent;
        int mLooksSeen;

        public GameProcess(params string[] aArgs)
        {
            Directory.CreateDirectory(mDir);
            ProcessStartInfo lInfo = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            lInfo.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Program.dll"));
            lInfo.ArgumentList.Add("--dir");
            lInfo.ArgumentList.Add(mDir);
            foreach (string lArg in aArgs) lInfo.ArgumentList.Add(lArg);
            lInfo.ArgumentList.Add("-");
            mProcess = new Process { StartInfo = lInfo };
            mProcess.OutputDataReceived += (s, e) => OnLine(e.Data);
            mProcess.ErrorDataReceived += (s, e) => OnLine(e.Data);
            mProcess.Start();
            mProcess.BeginOutputReadLine();
            mProcess.BeginErrorReadLine();
        }

        public string Output { get { lock (mOutput) return mOutput.ToString(); } }

        public int LooksSeen { get { lock (mOutput) return mLooksSeen; } }

        /// <summary>The last complete `look`.</summary>
        public string LastLook { get { lock (mOutput) return mLastLook; } }

        /// <summary>The last "online: ..." line (scene, shared seed, input lock).</summary>
        public string LastStatus { get { lock (mOutput) return mLastStatus; } }

        public void Send(string aLine)
        {
            try
            {
                mProcess.StandardInput.WriteLine(aLine);
                mProcess.StandardInput.Flush();
            }
            catch (IOException)
            {
                // The process has quit.
            }
        }

        /// <summary>Once the last step is done, runs the next: 0.2 s of game time, then a look.</summary>
        public void Tick()
        {
            lock (mOutput)
            {
                if (mLooksSeen < mLooksSent) return;
                mLooksSent++;
            }
            Send("wait 0.2");
            Send("look");
        }

        void OnLine(string aLine)
        {
            if (aLine == null) return;
            lock (mOutput)
            {
                mOutput.AppendLine(aLine);
                if (aLine.StartsWith("online: ")) mLastStatus = aLine;
                if (aLine.StartsWith("== look: "))
                {
                    // The look before this one is complete.
                    if (mLook.Count > 0) mLastLook = string.Join("\n", mLook);
                    mLook.Clear();
                    mLooksSeen++;
                }
                if (mLook.Count > 0 || aLine.StartsWith("== look: ")) mLook.Add(aLine);
            }
        }

        public void Dispose()
        {
            try
            {
                if (!mProcess.HasExited)
                {
                    mProcess.StandardInput.Close();
                    if (!mProcess.WaitForExit(5000)) mProcess.Kill(true);
                }
                mProcess.WaitForExit();
            }
            catch (InvalidOperationException) { }
            mProcess.Dispose();
            try { Directory.Delete(mDir, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }
    }
}
