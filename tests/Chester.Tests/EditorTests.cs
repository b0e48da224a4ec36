using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using ChesterClean;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static Chester.Tests.Harness;

namespace Chester.Tests
{
    // The level editor (F1 in a level, Game1.UpdateEdit) driven with the keyboard and a real pointer: the window's mouse
    // is moved with Mouse.SetPosition and its buttons pressed through XTest, as SDL reads them; the wheel is SDL's counter.
    // It edits and saves a copy of level1 (level_edit_test), never a shipped level.
    [Collection("ChesterClean")]
    public class EditorTests
    {
        static readonly Type G = typeof(Game1).Assembly.GetType("ChesterClean.Global");
        const string LEVEL = "level_edit_test", FILE = "Content/MapData/" + LEVEL + ".xml";
        readonly ChesterCleanGame g;
        public EditorTests(ChesterCleanGame game) { g = game; }

        /// <summary>
        /// These X11 calls are P/Invoked, so these tests run only under an X server (xvfb, for
        /// one).
        /// </summary>
        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] static extern int XSync(IntPtr display, bool discard);
        [DllImport("libXtst.so.6")] static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool press, ulong delay);
        static IntPtr display;
        Vector2 clickOffset; // the level's offset when the last click was pressed: a placed object is at the pointer minus that

        static Vector2 Offset { get { return Get<Vector2>(G, "levelOffset"); } }

        // a button (1 left, 2 middle, 3 right) pressed for a frame at the window's x, y, then released for a frame
        void Click(int x, int y, uint button, params Keys[] held)
        {
            // The display is opened once, on the first click, and kept for every later test.
            if (display == IntPtr.Zero)
                display = XOpenDisplay(IntPtr.Zero);
            Mouse.SetPosition(x, y);
            XTestFakeButtonEvent(display, button, true, 0);
            // XSync flushes the fake press to the server, so SDL can see it in the frame that
            // follows.
            XSync(display, false);
            Frames(g.Game, 1, held);
            clickOffset = Offset;
            XTestFakeButtonEvent(display, button, false, 0);
            XSync(display, false);
            Mouse.SetPosition(x + 1, y); // SDL reads the buttons again after the pointer moves
            Frames(g.Game, 1, held);
        }

        // the wheel turned up a notch a frame (SDL's wheel events add to Mouse.ScrollY)
        void Wheel(int notches)
        {
            for (int i = 0; i < notches; i++)
            {
                // One notch is 120, the wheel delta that MonoGame's scroll value counts in.
                Set(typeof(Mouse), "ScrollY", Get<int>(typeof(Mouse), "ScrollY") + 120);
                Frames(g.Game, 1);
            }
        }

        // a fresh copy of level1 started as the map starts a level, then F1 (the pointer mid-screen: no edge scrolling)
        void EnterEditor()
        {
            // Overwriting replaces a copy left behind by a run that stopped before Leave.
            File.Copy("Content/MapData/level1.xml", FILE, true);
            Game1.SwitchCharacter(0, Get<int>(G, "iCharacter"));
            // Without a stored checkpoint the copy starts from its own start.
            Get<System.Collections.Generic.Dictionary<string, Vector2>>(G, "dictCheckpoints").Remove(LEVEL);
            Set(G, "strLoadText", LEVEL);
            Set(G, "strLastLevel", "");
            Game1.StartLevel(LEVEL);
            Frames(g.Game, 10);
            Assert.Equal(Game1.GameState.Level, g.State);
            // (640, 360) is the middle of the 1280x720 window.
            Mouse.SetPosition(640, 360);
            Frames(g.Game, 1, Keys.F1);
            Frames(g.Game, 1);
            Assert.True(Game1.bEdit);
            Assert.Equal(1, Game1.iEdit);
            // The palette choices are zeroed so that Wheel(1) always lands on kind 1, whatever an
            // earlier test picked.
            Set(g.Game, "iEditSelect", 0);
            Set(g.Game, "iEditSpriteSelect", 0);
        }

        void Leave()
        {
            // The editor flags are statics on the shared game, so they are cleared here for the
            // tests that follow.
            Game1.bEdit = false;
            Game1.iEdit = 0;
            File.Delete(FILE);
        }

        void Reload()
        {
            Set(G, "strLastLevel", "");
            Game1.StartLevel(LEVEL);
            Frames(g.Game, 9);
            Assert.Equal(Game1.GameState.Level, g.State);
        }

        [Fact]
        public void F1EditsALevelPlacingChangingAndDeletingObjectsAndTheSavedLevelLoadsAndPlays()
        {
            try
            {
                EnterEditor();
                // mode 1: the palette's kind 1 (ground, sol) dragged from (400, 300) to (600, 350); Right gives it the next ground type
                Wheel(1);
                Click(400, 300, 1);
                Click(600, 350, 1);
                Platform plat = Game1.platforms.Last();
                Assert.Equal(13, Game1.platforms.Count);
                // The size is the drag's extent: 600 - 400 = 200 wide, 350 - 300 = 50 high.
                Assert.Equal(new Vector2(400, 316) - clickOffset, plat.LocSave);
                Assert.Equal(new Vector2(200, 50), plat.Size);
                Assert.Equal(1, plat.Solid);
                Frames(g.Game, 1, Keys.Right);
                Assert.Equal("Grass", plat.GroundType);

                // mode 2 (middle button): right click selects the level's tree, Delete removes it; then a tree and (two notches of
                // the wheel) an item of the items' first row
                Click(640, 360, 2);
                Assert.Equal(2, Game1.iEdit);
                Sprite old = Game1.sprites.First(s => s.Img.Name == "tree");
                // A point inside the tree's box, turned into window coordinates by adding the
                // level offset.
                Vector2 at = old.Location + Offset + new Vector2(10, 10);
                Click((int)at.X, (int)at.Y, 3);
                Frames(g.Game, 1, Keys.Delete);
                Assert.DoesNotContain(old, Game1.sprites);
                Click(700, 300, 1);
                Sprite tree = Game1.sprites.Last();
                Assert.Equal("tree", tree.Img.Name);
                Assert.Equal(new Vector2(700, 300) - clickOffset, tree.Location);
                Wheel(2);
                Click(800, 250, 1);
                Assert.Equal(8, Game1.items.Count);
                Assert.Equal(4, Game1.items.Last().Type);
                Vector2 item = Game1.items.Last().Image.Location;

                // mode 3: a walkLeft
                Click(640, 360, 2);
                Click(900, 300, 1);
                // level1's own walkLeft and cannon come first; the placed walker is last.
                Assert.Equal(new[] { "walkLeft", "cannonAimedLeft", "walkLeft" }, Game1.enemies.Select(e => e.Type));
                Vector2 walker = Game1.enemies.Last().StartPos;

                // mode 4: a trigger dragged over two clicks; the middle button then saves (and goes to mode 0), F1 leaves
                Click(640, 360, 2);
                Assert.Equal(4, Game1.iEdit);
                Click(300, 200, 1);
                Click(500, 260, 1);
                Assert.Equal(2, Game1.enemyTriggers.Count);
                Click(640, 360, 2);
                Frames(g.Game, 1, Keys.F1);
                Assert.False(Game1.bEdit);
                Assert.Equal(0, Game1.iEdit);

                Reload();
                // Single also checks that the reload gives no second ground piece of this kind.
                plat = Game1.platforms.Single(p => p.Image.Img.Name == "sol");
                Assert.Equal(new[] { 1, 200, 50 }, new[] { plat.Solid, (int)plat.Size.X, (int)plat.Size.Y });
                Assert.Equal("Grass", plat.GroundType);
                Assert.Contains(tree.Location, Game1.sprites.Select(s => s.Location));
                Assert.DoesNotContain(old.Location, Game1.sprites.Select(s => s.Location));
                Assert.Single(Game1.items, i => i.Type == 4 && i.Image.Location == item);
                Assert.Equal(new[] { "walkLeft", "cannonAimedLeft", "walkLeft" }, Game1.enemies.Select(e => e.Type));
                Enemy placed = Game1.enemies.Single(e => e.StartPos == walker);
                Assert.Equal(2, Game1.enemyTriggers.Count);
                Frames(g.Game, 5);
                Assert.Equal(Game1.GameState.Level, g.State);
                // After five frames the reloaded walker has moved away from its start, so it is
                // live, not just drawn.
                Assert.NotEqual(walker, placed.Image.Location);
            }
            finally
            {
                Leave();
            }
        }

        [Fact]
        public void TheMiddleButtonWalksTheModesThroughEnemyTriggersBothWays()
        {
            try
            {
                EnterEditor();
                // The middle button steps 1, 2, 3, 4, 0 and back to 1; with Control held it steps
                // back, 1 to 0 to 4.
                foreach (int mode in new[] { 2, 3, 4, 0, 1 })
                {
                    Click(640, 360, 2);
                    Assert.Equal(mode, Game1.iEdit);
                }
                Click(640, 360, 2, Keys.LeftControl);
                Click(640, 360, 2, Keys.LeftControl);
                Assert.Equal(4, Game1.iEdit);
            }
            finally
            {
                Leave();
            }
        }

        [Fact]
        public void ALevelSavedUnchangedLoadsBackTheSame()
        {
            try
            {
                EnterEditor();
                Vector2 start = Game1.v2LevelStart;
                // The lists are compared as tuples in order, so a save that reorders objects also
                // fails.
                var before = Game1.platforms.Select(p => (p.LocSave, p.Size, p.Solid, p.Image.Img.Name)).ToList();
                var enemies = Game1.enemies.Select(e => (e.StartPos, e.Type)).ToList();
                var items = Game1.items.Select(i => (i.Image.Location, i.Type)).ToList();
                var triggers = Game1.enemyTriggers.Select(t => (t.Location, t.EnemyType)).ToList();
                Click(640, 360, 2); // saves
                Frames(g.Game, 1, Keys.F1);
                Reload();
                Assert.Equal(start, Game1.v2LevelStart);
                Assert.Equal(before, Game1.platforms.Select(p => (p.LocSave, p.Size, p.Solid, p.Image.Img.Name)));
                Assert.Equal(enemies, Game1.enemies.Select(e => (e.StartPos, e.Type)));
                Assert.Equal(items, Game1.items.Select(i => (i.Image.Location, i.Type)));
                Assert.Equal(triggers, Game1.enemyTriggers.Select(t => (t.Location, t.EnemyType)));
            }
            finally
            {
                Leave();
            }
        }
    }
}
