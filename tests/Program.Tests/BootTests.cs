using Xunit;

namespace Program.Tests
{
    public class BootTests
    {
        [Fact]
        public void BootMakesOnePersistentGeneralManager()
        {
            using (GameRun lRun = new GameRun())
            {
                string lOut = lRun.Play("wait 1\n", false);
                System.Console.WriteLine(lOut);
                Assert.NotNull(GeneralManager.Instance);
                Assert.Single(UnityEngine.Object.FindObjectsOfType<GeneralManager>());
                UnityEngine.EngineHost.Shutdown();
            }
        }
    }
}
