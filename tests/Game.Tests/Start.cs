using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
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
        public void TheExampleRunOpensTheTutorialAndARestartRestoresIt()
        {
            // The example run up to its first long wait: the first pen, the tutorial's dino in it, meat fetched and fed.
            string[] opening = File.ReadLines(ExampleRun()).TakeWhile(line => line != "wait 100").ToArray();
            ZooScene scene = Run.NewGame();
            string output = Run.Commands(scene, opening.Concat(new[] { "wait 10", "quit" }).ToArray());

            Assert.StartsWith("> wait 1" + System.Environment.NewLine + "  Balance: 30", output);
            Assert.Contains("  Dino Image: [Raptor]", output);
            string end = output.Substring(output.LastIndexOf("> wait 10"));
            Assert.Contains("  Balance: 20", end);
            Assert.Contains("  Satiety: 20", end);
            Assert.Equal(15, scene.MoneyStack.AllMoneyAmount);

            // Saved 20 and the stack's 15 paid in on load; no second starting money and no second tutorial dino.
            scene = Run.Restart();
            Assert.Contains("  Balance: 35", Run.Commands(scene, "wait 3"));
            Assert.True(scene.Enclosures[0].Buyable.IsPurchased && !scene.Enclosures[1].Buyable.IsPurchased);
            Assert.Equal(1, scene.EnclosuresManager.GetDinosAmount);
            Assert.Equal(20f, scene.Enclosures[0].Satiety, 0.01f);
            Assert.Equal(3, scene.VisitorsRecord.Record);
            Assert.True(scene.Tutorial.IsFirstEnclosurePartCompleted && !scene.Tutorial.IsTutorialCompleted);
            Assert.Empty(EngineHost.Errors);
        }

        private static string ExampleRun([CallerFilePath] string here = "")
            => Path.Combine(Path.GetDirectoryName(here), "..", "..", "example", "first-minutes.txt");
    }
}
