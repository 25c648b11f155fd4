using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public static class Run
    {
        /// <summary>A new install: an empty data folder, the scene built and loaded.</summary>
        public static ZooScene NewGame()
        {
            EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "zoo-tests", Path.GetRandomFileName());
            return ZooScene.Load();
        }

        /// <summary>The app started again over the same data folder.</summary>
        public static ZooScene Restart()
        {
            EngineHost.SendQuit();
            return ZooScene.Load();
        }

        public static string Commands(ZooScene scene, params string[] lines)
        {
            var output = new StringWriter();
            var commands = new Commands(scene, output);
            foreach (string line in lines) commands.Execute(line);
            return output.ToString();
        }
    }

    public class StartTests
    {
        [Fact]
        public void TheStartRunsFramesAndQuits()
        {
            ZooScene scene = Run.NewGame();
            string output = Run.Commands(scene, "wait 1", "quit");

            Assert.Contains("> wait 1", output);
            Assert.EndsWith("bye" + System.Environment.NewLine, output);
            Assert.Equal(30, Time.frameCount);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
