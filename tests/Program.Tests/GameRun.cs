// Runs the game as the start does, in a fresh game folder, and returns what it printed.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    public sealed class GameRun : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "program-test-" + Guid.NewGuid().ToString("N"));

        public GameRun()
        {
            Directory.CreateDirectory(Dir);
        }

        /// <summary>Boots the game from scene 0 and runs the input script; returns the whole output.</summary>
        public string Play(string aScript, bool aShutdown = true)
        {
            TextWriter lOld = Console.Out;
            StringWriter lOut = new StringWriter();
            Console.SetOut(lOut);
            try
            {
                EngineHost.Reset();
                ResetGameStatics();
                Start.Launcher.Start(Dir);
                Start.Launcher.RunScript(new StringReader(aScript), lOut);
                if (aShutdown) EngineHost.Shutdown();
            }
            finally
            {
                Console.SetOut(lOld);
            }
            return lOut.ToString();
        }

        /// <summary>
        /// Static state of the game's own that outlives EngineHost.Reset, put back as a fresh process has it:
        /// SaveDataManager caches the save folder (UserData beside the first run's game folder) on its first use.
        /// </summary>
        internal static void ResetGameStatics()
        {
            Type lSave = typeof(SaveDataManager);
            BindingFlags lFlags = BindingFlags.NonPublic | BindingFlags.Static;
            lSave.GetField("mSavedFilesPath", lFlags).SetValue(null, string.Empty);
            lSave.GetField("mSavedFilesPrefix", lFlags).SetValue(null, string.Empty);
            lSave.GetField("mAccessError", lFlags).SetValue(null, false);
            UIRoot.list.Clear();
            UIKeyNavigation.list.Clear();
        }

        public void Dispose()
        {
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }
}
