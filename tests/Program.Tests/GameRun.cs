// Runs the game as the start does, in a fresh game folder, and returns what it printed.
using System;
using System.IO;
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

        public void Dispose()
        {
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }
}
