// The event importer joined to the scenes: the events, challenges, awards, secret endings and unlockables it writes,
// and its own errors for a broken events file; its editor tools (check, report, delete) run as "--editor" runs them.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Each test uses a fresh GameRun folder whose events.tsv is the file the importer reads, so
    /// tests overwrite or delete it before the scene that imports it loads.
    /// </summary>
    public class EventImportTests
    {
        // Boots, then opens a scene holding an EventManager (the prologue) through the loading scene.
        static string OpenPrologue(GameRun aRun, string aFileToDelete = null)
        {
            // The boot runs before the file is deleted, so only the prologue load finds it
            // missing.
            aRun.Play("wait 1\n", false);
            if (aFileToDelete != null) File.Delete(Path.Combine(aRun.Dir, aFileToDelete));
            // Console output is redirected during the load so the importer's messages land in the
            // returned text. The finally restores it even if the load throws.
            StringWriter lLog = new StringWriter();
            System.IO.TextWriter lOld = System.Console.Out;
            System.Console.SetOut(lLog);
            try
            {
                GeneralManager.Instance.LoadSceneWithLoading("Prologue_Start");
                EngineHost.Run(3f);
            }
            finally
            {
                System.Console.SetOut(lOld);
            }
            return lLog.ToString();
        }

        [Fact]
        public void PrologueSceneHoldsTheImportedEvents()
        {
            using (GameRun lRun = new GameRun())
            {
                string lOut = OpenPrologue(lRun);
                EventManager lEvents = EventManager.Instance;
                Assert.Contains("EVENTS WRITTEN CORRECTLY!", lOut);
                Assert.Contains("STANDARD EVENTS WRITTEN CORRECTLY!", lOut);
                // Standard events fill indices 1 to 36, and the next index holds Default_QuietDay.
                Assert.Equal(36, lEvents.LastStandardEvent);
                Assert.Equal("0001: Standard_Class_Blue", lEvents.Events[1].EventName);
                Assert.Equal("0037: Default_QuietDay", lEvents.Events[lEvents.LastStandardEvent + 1].EventName);
                // Substring(6) strips the four-digit number and ": " in front of each name, as in
                // "0001: ".
                Assert.Equal("Shopkeeper_Cafeteria", lEvents.Events[lEvents.Shopkeeper_SpecialCafeteria].EventName.Substring(6));
                Assert.NotEmpty(lEvents.Challenges);
                Assert.NotEmpty(lEvents.Awards);
                Assert.NotEmpty(lEvents.SecretEndingsConditions);
                Assert.NotEmpty(GeneralManager.Instance.UnlockablesConditions);
                // The importer leaves no null tag arrays and no null speaker in any event or
                // scene.
                foreach (EventManager.CEventFlow lEvent in lEvents.Events)
                {
                    Assert.NotNull(lEvent.TopicTags);
                    Assert.NotNull(lEvent.ArgumentTags);
                    foreach (EventManager.CEventFlow.CEventScene lScene in lEvent.EventScenes) Assert.NotNull(lScene.WhoSpeaksNPC);
                }
                // The first prologue event plays from the imported data.
                Assert.Equal("Welcome to school. First, tell us who you are.", lEvents.EventTextLabel.text);
                Assert.DoesNotContain("Exception", lOut);
                EngineHost.Shutdown();
            }
        }

        /// <summary>
        /// Each row pairs file content with the error the import must print: an empty file, two
        /// events named A, an unknown &gt;DANCE command, and an unknown line GHOSTLY.
        /// </summary>
        [Theory]
        [InlineData("", "ERROR! File Empty")]
        [InlineData(">>>\tA\n>EVENT_TYPE\tSpecial\n>LOCATION\tANY\nNARRATOR\t\tOne.\n>>>\tA\n>EVENT_TYPE\tSpecial\n>LOCATION\tANY\nNARRATOR\t\tTwo.\n", "ERROR! Several events with same name: A")]
        [InlineData(">>>\tA\n>EVENT_TYPE\tSpecial\n>LOCATION\tANY\n>DANCE\tNOW\nNARRATOR\t\tOne.\n", "Error! Unrecognized command: >DANCE in A")]
        [InlineData(">>>\tA\n>EVENT_TYPE\tSpecial\n>LOCATION\tANY\nGHOSTLY\t\tBoo.\n", "Error! Unrecognized line: GHOSTLY in A")]
        public void BrokenEventsFileShowsTheImportersError(string aEvents, string aError)
        {
            using (GameRun lRun = new GameRun())
            {
                File.WriteAllText(Path.Combine(lRun.Dir, "events.tsv"), aEvents);
                string lOut = OpenPrologue(lRun);
                Assert.Contains(aError, lOut);
                EngineHost.Shutdown();
            }
        }

        [Fact]
        public void MissingEventsFileFallsBackToAnotherFile()
        {
            using (GameRun lRun = new GameRun())
            {
                string lOut = OpenPrologue(lRun, "events.tsv");
                // With events.tsv deleted, the importer reports that it falls back; which file it
                // then reads is not asserted.
                Assert.Contains("Default name not found, checking file:", lOut);
                EngineHost.Shutdown();
            }
        }

        // The start's "--editor TOOL [N]" in the run's game folder (edit mode); returns what the tool printed.
        static string Editor(GameRun aRun, params string[] aTool)
        {
            System.IO.TextWriter lOld = System.Console.Out;
            StringWriter lLog = new StringWriter();
            System.Console.SetOut(lLog);
            try
            {
                // The engine is reset before each call so Main starts it fresh in edit mode.
                EngineHost.Reset();
                // Main must return 0 even when the checked events have errors, as the last check
                // shows.
                Assert.Equal(0, Start.Launcher.Main(new[] { "--dir", aRun.Dir, "--editor" }.Concat(aTool).ToArray()));
            }
            finally
            {
                System.Console.SetOut(lOld);
            }
            string lOut = lLog.ToString();
            // Output is cut to begin at the tool's "== editor: " header; if the header were
            // absent, IndexOf would return -1 and Substring would throw.
            return lOut.Substring(lOut.IndexOf("== editor: "));
        }

        [Fact]
        public void EditorToolsCheckReportAndDelete()
        {
            using (GameRun lRun = new GameRun())
            {
                // Check: the temporary copy gets no Awake in edit mode, so the scene's manager keeps its events.
                string lOut = Editor(lRun, "check");
                Assert.Contains("<color=green>EVENTS CORRECT!</color>", lOut);
                Assert.DoesNotContain("Exception", lOut);
                EventManager lManager = Object.FindObjectOfType<EventManager>();
                Assert.Single(lManager.GetComponents<EventManager>());
                // The unchanged events.tsv in the game folder gives 304 events.
                Assert.Equal(304, lManager.Events.Length);

                // A stat written in mixed case is no stat for the game, and the report goes on past it.
                string lEvents = Path.Combine(lRun.Dir, "events.tsv");
                File.WriteAllText(lEvents, File.ReadAllText(lEvents).Replace("+1 FUN", "+1 Fun"));
                lOut = Editor(lRun, "report");
                // The tool prints the report's path after "report: ", and the file at that path is
                // read.
                string lReport = File.ReadAllText(lOut.Split("report: ")[1].Trim());
                Assert.Contains("Events count: 303", lReport);
                Assert.Contains("- LoveChoice :: 30", lReport);

                // Deleting 37 removes Default_QuietDay, so in the printed list 0036 is followed
                // directly by 0038.
                lOut = Editor(lRun, "delete", "37");
                Assert.Contains("0036: Standard_Library_Scam_Yellow\n0038: Prologue_1\n", lOut.Replace("\r", ""));
                Assert.DoesNotContain("Default_QuietDay", lOut);

                File.WriteAllText(Path.Combine(lRun.Dir, "events.tsv"), ">>>\tA\n>EVENT_TYPE\tSpecial\n>LOCATION\tANY\n>DANCE\tNOW\nNARRATOR\t\tOne.\n");
                lOut = Editor(lRun, "check");
                Assert.Contains("Error! Unrecognized command: >DANCE in A", lOut);
                Assert.Contains("EVENTS HAVE ERRORS.", lOut);
                // After the failed check the scene's manager holds 37 events, neither 304 nor the
                // broken file's single event.
                Assert.Equal(37, Object.FindObjectOfType<EventManager>().Events.Length);
            }
        }
    }
}
