/*
 * Runs the Chester2 prototype one frame at a time and checks its hub: the intro, walking, jumping,
 * climbing ladders, moving platforms, clouds, hits and pause. It reads and sets private fields and
 * methods through the Harness helpers. One game is built for the whole "Chester2" collection, so
 * all tests share its state and the statics of Chester2.Game1. For that reason each test first
 * calls ToHub, which takes the game from wherever the last test left it back to the hub's start.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using Chester2;
using static Chester.Tests.Harness;

namespace Chester.Tests
{
    // The prototype, started and run as its Program does, one frame at a time.
    public class Chester2Game : IDisposable
    {
        public readonly Chester2.Game1 Game = new Chester2.Game1();

        public Chester2Game()
        {
            // Tests count frames, not time, so each RunOneFrame is not held back or repeated to
            // keep a fixed step.
            Game.IsFixedTimeStep = false;
            // The first frame starts the game before any test reads its state.
            Game.RunOneFrame();
        }

        /// <summary>
        /// The state enum is private, so it is compared by its name.
        /// </summary>
        public string State { get { return Get<object>(Game, "currentState").ToString(); } }

        public void Dispose() { Game.Dispose(); }
    }

    /// <summary>
    /// A collection fixture hands the same Chester2Game to every test in this collection.
    /// </summary>
    [CollectionDefinition("Chester2")]
    public class Chester2Collection : ICollectionFixture<Chester2Game> { }

    [Collection("Chester2")]
    public class Chester2Tests
    {
        readonly Chester2Game g;
        public Chester2Tests(Chester2Game game) { g = game; }

        object Chester { get { return Get<object>(g.Game, "chester"); } }

        void ToHub()
        {
            Frames(g.Game, 2);
            // A game just started, or set back by the intro test, waits on Intro, where A goes on
            // to the hub.
            if (g.State == "Intro")
                Frames(g.Game, 1, Keys.A);
            // An earlier test may have left the game paused; Enter resumes it.
            if (g.State == "Pause")
                Frames(g.Game, 1, Keys.Enter);
            Frames(g.Game, 1);
            Assert.Equal("Hub", g.State);
            // back to the start of the hub: the world unscrolled, Chester dropped in again
            foreach (Platform p in Chester2.Game1.platforms)
                p.Scroll(-Chester2.Game1.scrollX, 0);
            Chester2.Game1.scrollX = 0;
            Call(Chester, "Reset");
            Frames(g.Game, 80);
        }

        [Fact]
        public void StartsOnIntroInA1280x720WindowAndAGoesToTheHub()
        {
            // The state is forced back to Intro so this test does not depend on where earlier
            // tests stopped.
            Set(g.Game, "currentState", Enum.Parse(Get<object>(g.Game, "currentState").GetType(), "Intro"));
            Frames(g.Game, 3);
            Assert.Equal("Intro", g.State);
            Assert.Equal(1280, g.Game.GraphicsDevice.PresentationParameters.BackBufferWidth);
            Assert.Equal(720, g.Game.GraphicsDevice.PresentationParameters.BackBufferHeight);
            Frames(g.Game, 1, Keys.A);
            Assert.Equal("Hub", g.State);
        }

        [Fact]
        public void InTheHubChesterWalksJumpsAndReachesTheLadder()
        {
            ToHub();
            float x = WorldX;
            Frames(g.Game, 20, Keys.Left);
            Assert.True(WorldX < x - 20, "walked left");
            Assert.Equal("left", Call(Chester, "Facing"));
            Frames(g.Game, 30);
            float y = Chester2Character.Location.Y;
            Frames(g.Game, 6, Keys.Up);
            Assert.True(Chester2Character.Location.Y < y, "jumped");
            Frames(g.Game, 60);
            // Chester walks right for at most 60 frames, until he gets onto the ladder.
            for (int i = 0; i < 60 && !(bool)Call(Chester, "OnLadder"); i++)
                Frames(g.Game, 1, Keys.Right);
            Frames(g.Game, 1, Keys.Right);
            Assert.True((bool)Call(Chester, "OnLadder"));
            Assert.Equal("ladderRight", Call(Chester, "Direction"));
            // on the ladder the arrow keys move Chester as the pad's stick does
            y = Chester2Character.Location.Y;
            Frames(g.Game, 3, Keys.Up);
            Assert.Equal("ladderUp", Call(Chester, "Direction"));
            Assert.True(Chester2Character.Location.Y < y, "climbed with Up");
        }

        /// <summary>
        /// The hub scrolls the world rather than only Chester, so his world position is screen X
        /// minus scrollX; for example, 500 minus -30 gives 530.
        /// </summary>
        static float WorldX { get { return Chester2Character.Location.X - Chester2.Game1.scrollX; } }

        [Fact]
        public void MovingPlatformsTurnAtTheirRangeAndCloudsCome()
        {
            ToHub();
            Platform p = Chester2.Game1.platforms.Find(q => q.Speed.X != 0);
            float min = 0, max = 0;
            var clouds = Get<IList>(g.Game, "clouds").Cast<object>().ToList();
            for (int i = 0; i < 240; i++)
            {
                Frames(g.Game, 1);
                // Each frame records the platform's lowest and highest offset from its start.
                float d = p.Location.X - Get<Vector2>(p, "StartLocation").X;
                min = Math.Min(min, d);
                max = Math.Max(max, d);
            }
            float range = Get<Vector2>(p, "Limits").X;
            // The tolerance is one frame's step, since the turn can come up to one speed step past
            // the range; with a range of 100 and a speed of 2, anything from -102 to -98 passes.
            Assert.Equal(-range, min, Math.Abs(p.Speed.X));
            Assert.Equal(range, max, Math.Abs(p.Speed.X));
            // Except keeps only clouds missing from the snapshot taken before the loop.
            Assert.True(Get<IList>(g.Game, "clouds").Cast<object>().Except(clouds).Any(), "a new cloud came");
        }

        [Fact]
        public void AHitCostsLifeOnceAndTheHurtTimeHealsAway()
        {
            ToHub();
            int life = (int)Call(Chester, "Life");
            // P is held for two frames, yet only one life is lost.
            Frames(g.Game, 2, Keys.P);
            Assert.Equal(life - 1, (int)Call(Chester, "Life"));
            int ouch = Get<int>(Chester, "ouch");
            Assert.True(ouch > 0);
            Frames(g.Game, 10);
            // ouch falls by one each frame, so ten frames take ten off.
            Assert.Equal(ouch - 10, Get<int>(Chester, "ouch"));
        }

        [Fact]
        public void EnterPausesAndEnterAgainReturnsToTheHub()
        {
            ToHub();
            Frames(g.Game, 1, Keys.Enter);
            Assert.Equal("Pause", g.State);
            // Holding Enter does not toggle the pause back; the key has to be released for a frame
            // first.
            Frames(g.Game, 3, Keys.Enter);
            Assert.Equal("Pause", g.State);
            Frames(g.Game, 1);
            Frames(g.Game, 1, Keys.Enter);
            Assert.Equal("Hub", g.State);
        }
    }

    static class Chester2Character
    {
        public static Vector2 Location { get { return Get<Vector2>(typeof(Chester2.Game1).Assembly.GetType("Chester2.Character"), "location"); } }
    }
}
