using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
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

        // a level as the map starts it (Map.Update: strLoadText, then StartLevel), loaded afresh with Chester, from its start
        // or from a checkpoint; queued info panels (a first unlock in the shop...) would hold it, so they are dropped
        public void EnterLevel(string level, Vector2? checkpoint = null)
        {
            Type G = typeof(Game1).Assembly.GetType("ChesterClean.Global");
            Game1.SwitchCharacter(0, Get<int>(G, "iCharacter"));
            Get<List<int>>(typeof(Game1), "lstDrawInfo").Clear();
            Dictionary<string, Vector2> checkpoints = Get<Dictionary<string, Vector2>>(G, "dictCheckpoints");
            // Removed first, since Dictionary.Add throws on a key already there; with no
            // checkpoint given, the level starts from its start.
            checkpoints.Remove(level);
            if (checkpoint != null)
                checkpoints.Add(level, -checkpoint.Value);
            Set(G, "strLoadText", level);
            Set(G, "strLastLevel", "");
            Game1.StartLevel(level);
            Frames(Game, 9);
            Assert.Equal(Game1.GameState.Level, State);
        }

        public void Dispose() { Game.Dispose(); }
    }

    [CollectionDefinition("ChesterClean")]
    public class ChesterCleanCollection : ICollectionFixture<ChesterCleanGame> { }
}
