/*
 * Plays level1 through level5 end to end, mostly level1. Each test starts a level with
 * Game1.StartLevel or the fixture's EnterLevel, then steps the game with Harness.Frames, sometimes
 * holding a key. It then checks the game state, object counts and positions, most of them members
 * of ChesterClean.Global read and written by name. All the tests share one game, so each first
 * resets the globals a start depends on: load text, last level and, where needed, the level1
 * checkpoint. Positions are compared after subtracting the level offset, and each expected offset
 * is the start point negated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ChesterClean;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static Chester.Tests.Harness;

namespace Chester.Tests
{
    // Levels as the map starts them (Game1.StartLevel): loading, playing, pausing, dying and winning in level1.
    [Collection("ChesterClean")]
    public class LevelTests
    {
        /// <summary>
        /// Global is looked up by name in the game's assembly rather than named directly, and every
        /// Get, Set and Call on G goes through this Type.
        /// </summary>
        static readonly Type G = typeof(Game1).Assembly.GetType("ChesterClean.Global");
        readonly ChesterCleanGame g;
        public LevelTests(ChesterCleanGame game) { g = game; }

        /// <summary>
        /// Read anew on each use, so an assert sees the offset as the frames just run have left it.
        /// </summary>
        static Vector2 Offset { get { return Get<Vector2>(G, "levelOffset"); } }
        /// <summary>
        /// This is the game's own dictionary, so a Remove on it changes what the next StartLevel
        /// finds.
        /// </summary>
        static Dictionary<string, Vector2> Checkpoints { get { return Get<Dictionary<string, Vector2>>(G, "dictCheckpoints"); } }

        [Fact]
        public void StartLevelLoadsTheFileAStageAFrameThenStartsAtItsStartAndRestartsWithoutReloading()
        {
            // With no level1 checkpoint the start falls back to the level's own start, which the
            // offset check of (-200, -400) below relies on.
            Checkpoints.Remove("level1");
            Set(G, "strLoadText", "First Steps");
            Set(G, "strLastLevel", "");
            Game1.StartLevel("level1");
            // Loading is spread over frames: one frame in, the game is in LevelLoad at stage 1,
            // and eight more frames reach Level.
            Frames(g.Game, 1);
            Assert.Equal(Game1.GameState.LevelLoad, g.State);
            Assert.Equal(1, Get<int>(g.Game, "iLoadStage"));
            Frames(g.Game, 8);
            Assert.Equal(Game1.GameState.Level, g.State);
            Assert.Equal("level1", Get<string>(G, "strLevelName"));
            Assert.Equal(new Vector2(-200, -400), Offset);
            // The counts are, in order, platforms, enemies, enemy triggers and items.
            Assert.Equal(new[] { 12, 2, 1, 7 }, new[] { Game1.platforms.Count, Game1.enemies.Count, Game1.enemyTriggers.Count, Game1.items.Count });
            Assert.Equal("song_level1", Game1.strSong);
            Assert.Equal("amb_wind", Game1.strAmb);

            Platform first = Game1.platforms[0];
            Frames(g.Game, 5);
            // A second StartLevel of the level already playing keeps the same platform objects,
            // needs no load frames and puts the offset back to the start.
            Game1.StartLevel("level1");
            Assert.Equal(Game1.GameState.Level, g.State);
            Assert.Same(first, Game1.platforms[0]);
            Assert.Equal(new Vector2(-200, -400), Offset);
        }

        [Fact]
        public void APathPlatformCarriesItsSpritesStepForStepAndAnAlwaysUpdateSpriteMovesOutOfRange()
        {
            Set(G, "strLoadText", "level1");
            Set(G, "strLastLevel", "");
            Game1.StartLevel("level1");
            Frames(g.Game, 9);
            // The total time of 10.5 s and the 1/60 s step are passed to every Platform.Update
            // below.
            GameTime gt = new GameTime(TimeSpan.FromSeconds(10.5), TimeSpan.FromSeconds(1 / 60.0));
            // a platform to and fro between two nodes 10 apart at speed 4: steps of 4, 4, then the last 2
            Vector2 at = new Vector2(400, 300) - Offset;
            // The speed is divided by fStylePlatSpeed so that, as the comment above states, the
            // platform moves 4 per update.
            Platform plat = new Platform(new Sprite(Game1.t2Enemies["enemy"], at, 100, 20, 0, 0, .5f),
                0, 1, 99, 4 / Get<float>(G, "fStylePlatSpeed"), Vector2.Zero, 0, 0, 1, 0, false, false, false, true, false, 0, true);
            plat.AddPathNode(at);
            plat.AddPathNode(at + new Vector2(10, 0));
            Sprite rider = new Sprite(Game1.t2Enemies["enemy"], at + new Vector2(30, -20), 10, 10, 0, 0, .5f);
            plat.Sprites.Add(rider);
            // Between nodes 10 apart, one crossing takes three updates: 4, 8, then 10. The way
            // back is 6, 2, then 0, so 12 updates make two round trips, and the rider is checked
            // after each step.
            for (int i = 0; i < 12; i++)
            {
                plat.Update(gt, true);
                // The rider keeps its offset of (30, -20) because it moves by the same step as the
                // platform, including the shortened step of 2.
                Assert.Equal(new Vector2(30, -20), rider.Location - plat.Location);
            }

            // out of its active range a sprite stands still, unless it always updates
            Sprite far = new Sprite(Game1.t2Enemies["enemy"], new Vector2(10000, 300) - Offset, 10, 10, 0, 0, .5f);
            far.Speed = new Vector2(3, 0);
            far.AlwaysUpdate = true;
            // With AlwaysUpdate set, one Update moves the far sprite by its Speed, from 10000 to
            // 10003, even though Active comes out false.
            far.Update();
            Assert.False(far.Active);
            Assert.Equal(new Vector2(10003, 300) - Offset, far.Location);
        }

        [Fact]
        public void EveryLevelOfTheShippedMapsLoadsAndRuns()
        {
            foreach (string level in new[] { "level1", "level2", "level3", "level4", "level5" })
            {
                Set(G, "strLoadText", level);
                Set(G, "strLastLevel", "");
                Game1.StartLevel(level);
                // Nine frames, as in the first test, take the load from LevelLoad through to
                // Level.
                Frames(g.Game, 9);
                Assert.Equal(Game1.GameState.Level, g.State);
                // Ten frames holding Right make sure the level runs with input before its items
                // and platforms are checked.
                Frames(g.Game, 10, Keys.Right);
                Assert.Contains(Game1.items, i => i.Type == 5);
                Assert.Contains(Game1.platforms, p => p.Solid == 6);
            }
        }

        [Fact]
        public void WalkingPicksUpStampsAndScrollsJumpingRisesAndShotsFlyAndGo()
        {
            g.EnterLevel("level1");
            // This cash baseline is compared after the walk, since picking up a stamp raises
            // iCash.
            int cash = Get<int>(G, "iCash");
            Frames(g.Game, 45, Keys.Right);
            Assert.True(Get<int>(G, "iCash") > cash, "a stamp was picked up");
            Assert.True(Game1.charActive.Image.Location.X - Offset.X > 300, "the character went right through the level");
            Assert.NotEmpty(Game1.lstActivePlats);

            // Y is measured relative to the offset, like the X check above. After six frames with
            // jump held it must be more than 30 higher.
            float y = Game1.charActive.Image.Location.Y - Offset.Y;
            Frames(g.Game, 6, Keys.X);
            Assert.True(Game1.charActive.Image.Location.Y - Offset.Y < y - 30, "jumped");

            // One frame with Z held fires exactly one shot into bulletsUser.
            Frames(g.Game, 1, Keys.Z);
            Bullet shot = Assert.Single(Game1.bulletsUser);
            float x = shot.Image.Location.X;
            Frames(g.Game, 3);
            Assert.True(shot.Image.Location.X > x + 20, "the shot flies");
            shot.BulletLife = 0; // as an enemy it hits does
            // One more frame lets the game remove the spent bullet from bulletsUser.
            Frames(g.Game, 1);
            Assert.Empty(Game1.bulletsUser);
        }

        [Fact]
        public void CloudsKeepComingAfterOneHasGone()
        {
            g.EnterLevel("level1");
            for (int k = 1; k <= 2; k++)
            {
                // Setting the counter to 299 and then 599 makes the next frame reach 300 and 600.
                // The test expects a cloud at each of those counts. The 12 frames in between let
                // the first cloud play out before the second round checks that clouds still come.
                Game1.iCounter = 300 * k - 1;
                Frames(g.Game, 1);
                Assert.NotEmpty(Game1.lstClouds);
                Frames(g.Game, 12);
            }
        }

        [Fact]
        public void StartPausesTheLevelAndThePauseMenuResumesOrLeavesForTheMap()
        {
            g.EnterLevel("level1");
            Frames(g.Game, 3);
            Vector2 offset = Offset;
            try
            {
                // Each key is held for one frame and then released for one, so the next Enter
                // reads as a new press.
                Frames(g.Game, 1, Keys.Enter);
                Frames(g.Game, 1);
                Assert.Equal(Game1.GameState.Menu, g.State);
                Assert.Equal("Pause", Game1.strActiveMenu);
                Assert.True(Get<bool>(G, "bPause"));
                // Pausing stores the offset it had in levelTempOffset.
                Assert.Equal(offset, Get<Vector2>(G, "levelTempOffset"));
                Frames(g.Game, 1, Keys.X);                   // ResumeLevel
                Frames(g.Game, 1);
                Assert.Equal(Game1.GameState.Level, g.State);
                Assert.False(Get<bool>(G, "bPause"));
                Frames(g.Game, 1, Keys.Enter);
                Frames(g.Game, 1);
                // From Resume, two Downs reach the third pause option.
                Frames(g.Game, 1, Keys.Down);
                Frames(g.Game, 1);
                Frames(g.Game, 1, Keys.Down);                // LevelSelect
                Frames(g.Game, 1);
                Frames(g.Game, 1, Keys.X);
                Frames(g.Game, 1);
                Assert.Equal(Game1.GameState.Map, g.State);
            }
            finally
            {
                // Cleared even when an assert fails, so the shared game isn't left paused for the
                // next test.
                Set(G, "bPause", false);
            }
        }

        [Fact]
        public void FallingInThePitKillsAndStartRestartsAtTheCheckpointWithFullLifeAndTheItemsBack()
        {
            // The level is entered at a given start point, (820, 450), and the Right walk from
            // there ends in the pit.
            g.EnterLevel("level1", new Vector2(820, 450));
            Frames(g.Game, 20);
            // The Single call also checks that the level holds exactly one item of this type.
            Item health = Game1.items.Single(i => i.Type == 4);
            Assert.True(health.Pickup);
            Frames(g.Game, 60, Keys.Right);
            Assert.True(Game1.charActive.Dead);

            Frames(g.Game, 1, Keys.Enter);
            Frames(g.Game, 1);
            Assert.Equal(Game1.GameState.Level, g.State);
            Assert.False(Game1.charActive.Dead);
            // After the restart, life is 10 and the offset is the start point (820, 450) negated,
            // so the level restarts at the point it was entered.
            Assert.Equal(10, Game1.charActive.Life);
            Assert.Equal(new Vector2(-820, -450), Offset);
            // The same Item object read before the fall now has Pickup false, so the restart
            // changes the existing items in place.
            Assert.False(health.Pickup);
        }

        [Fact]
        public void TheGoalWinsUnlocksTheNextLevelAndStartGoesBackToTheMap()
        {
            // The map is loaded with item 0 selected so that winning has a map item to unlock
            // from. The test checks that level 2 ends up unlocked.
            Game1.mapMain.Load("map1", g.Game.Content);
            Game1.mapMain.SetSelection(0);
            g.EnterLevel("level1", new Vector2(3700, 400));
            Frames(g.Game, 40, Keys.Right);
            Assert.True(Game1.charActive.Winning);
            Assert.Contains(2, Get<List<int>>(G, "lstUnlockedLevels"));
            // Winning also removes the level1 checkpoint, so a later start begins at the level's
            // start.
            Assert.False(Checkpoints.ContainsKey("level1"));

            Frames(g.Game, 1, Keys.Enter);
            Frames(g.Game, 2);
            Assert.Equal(Game1.GameState.Map, g.State);
            // Back on the map the level offset is (0, 0).
            Assert.Equal(Vector2.Zero, Offset);
        }
    }
}
