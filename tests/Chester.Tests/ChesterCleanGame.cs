using System;
using ChesterClean;
using Xunit;
using static Chester.Tests.Harness;

namespace Chester.Tests
{
    // The full game, made and started as Program.Main does, then run one frame at a time.
    // One game for all its tests: Game1 keeps most of its state in statics.
    public class ChesterCleanGame : IDisposable
    {
        public readonly Game1 Game = new Game1();

        public ChesterCleanGame()
        {
            Game.IsFixedTimeStep = false;
            // saves and the start-up load use a temporary folder, not the user's saved progress
            Set(typeof(Game1).Assembly.GetType("ChesterClean.Global"), "SaveDevice", new EasyStorage.PCSaveDevice { RootDirectory = System.IO.Directory.CreateTempSubdirectory().FullName });
            Game.RunOneFrame();
        }

        public Game1.GameState State
        {
            get { return Get<Game1.GameState>(Game, "currentState"); }
            set { Set(Game, "currentState", value); }
        }

        public void Dispose() { Game.Dispose(); }
    }

    [CollectionDefinition("ChesterClean")]
    public class ChesterCleanCollection : ICollectionFixture<ChesterCleanGame> { }
}
