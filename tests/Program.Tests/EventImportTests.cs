// The event importer joined to the scenes: the events, challenges, awards, secret endings and unlockables it writes,
// and its own errors for a broken events file.
using System.IO;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class EventImportTests
    {
        // Boots, then opens a scene holding an EventManager (the prologue) through the loading scene.
        static string OpenPrologue(GameRun aRun, string aFileToDelete = null)
        {
            aRun.Play("wait 1\n", false);
            if (aFileToDelete != null) File.Delete(Path.Combine(aRun.Dir, aFileToDelete));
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
                Assert.Equal(36, lEvents.LastStandardEvent);
                Assert.Equal("0001: Standard_Class_Blue", lEvents.Events[1].EventName);
                Assert.Equal("0037: Default_QuietDay", lEvents.Events[lEvents.LastStandardEvent + 1].EventName);
                Assert.Equal("Shopkeeper_Cafeteria", lEvents.Events[lEvents.Shopkeeper_SpecialCafeteria].EventName.Substring(6));
                Assert.NotEmpty(lEvents.Challenges);
                Assert.NotEmpty(lEvents.Awards);
                Assert.NotEmpty(lEvents.SecretEndingsConditions);
                Assert.NotEmpty(GeneralManager.Instance.UnlockablesConditions);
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
                Assert.Contains("Default name not found, checking file:", lOut);
                EngineHost.Shutdown();
            }
        }
    }
}
