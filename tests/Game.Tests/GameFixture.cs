// Starts the game through the host for one test, in a temp folder of its own as persistent data path.
using System;
using System.IO;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public abstract class GameFixture : IDisposable
    {
        protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        protected readonly StringWriter Output = new StringWriter();
        protected GameHost Host;

        protected GameHost Start(string scene = "Splash", string assets = null)
        {
            Host = new GameHost(DataFolder, Output, assets);
            Host.Start(scene);
            return Host;
        }

        protected void Run(params string[] commands)
        {
            foreach (string command in commands) Host.Execute(command);
        }

        public void Dispose()
        {
            Host?.Stop();
            if (Directory.Exists(DataFolder)) Directory.Delete(DataFolder, true);
        }
    }
}
