/*
 * Tests the game's enemies, bosses and bullets by entering a level on the shared game fixture and
 * driving the level's own update, draw and trigger methods through the Harness reflection helpers.
 * Step is the common driver: each test places enemies or bullets with Game1.AddEnemy,
 * Game1.AddBullets or a constructor, runs frames, and checks positions, counts, life and state
 * fields read by name. Two tests scrape case labels from the game's source files so that every
 * enemy name and every bullet type gets covered. Tests that change the character, the difficulty
 * or the wall-slide state put them back in finally blocks, because every test in the collection
 * shares one game.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ChesterClean;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;
using static Chester.Tests.Harness;

namespace Chester.Tests
{
    // Enemies, bosses and bullets in a level: AddEnemy, AddBullets, EnemyTrigger, run by the level loop's own calls
    // (UpdateLevel, DrawLevel, EnemyTrigger.Update) many frames at a time, since a drawn frame is slow under xvfb.
    [Collection("ChesterClean")]
    public class EnemyTests
    {
        /// <summary>
        /// Global is looked up by name in the game's assembly; passing this Type to Get, Set or
        /// Call makes them reach its static members with a null target.
        /// </summary>
        static readonly Type G = typeof(Game1).Assembly.GetType("ChesterClean.Global");
        readonly ChesterCleanGame g;
        /// <summary>
        /// xUnit supplies the shared game through the constructor, so every test here acts on the
        /// same running instance and its static state.
        /// </summary>
        public EnemyTests(ChesterCleanGame game) { g = game; }

        /// <summary>
        /// The level's scroll offset. Subtracting it from a screen position, as the tests do before
        /// AddEnemy, gives the position in level coordinates.
        /// </summary>
        static Vector2 Offset { get { return Get<Vector2>(G, "levelOffset"); } }
        static Vector2 CharAt { get { return Game1.charActive.Image.Location - Offset; } } // the character in level coordinates

        // n level updates as Game1.Update runs them (the frame counter, then UpdateLevel), drawing every hundredth
        void Step(int n, double seconds = 10.5, bool keepAlive = false)
        {
            // The same GameTime is reused for all n updates: 10.5 s total (or the caller's value)
            // and 1/60 s elapsed. Total time therefore never advances inside Step.
            GameTime gt = new GameTime(TimeSpan.FromSeconds(seconds), TimeSpan.FromSeconds(1 / 60.0));
            SpriteBatch sb = Get<SpriteBatch>(g.Game, "spriteBatch");
            for (int i = 0; i < n; i++)
            {
                // Character's iLife is static, so this refills the active character's life before
                // every update and long fights or firing patterns can't end in death.
                if (keepAlive)
                    Set(typeof(Character), "iLife", 10);
                FrameworkDispatcher.Update(); // the sound upkeep a game frame does
                // Incremented before UpdateLevel, as the game loop does. The tool test reads this
                // counter as the frame a shot appeared on.
                Game1.iCounter++;
                Get<List<int>>(typeof(Game1), "lstDrawInfo").Clear(); // a tutorial panel (first element hit...) would hold the level
                // UpdateLevel is called by name through reflection, with the fixed game time.
                Call(g.Game, "UpdateLevel", gt);
                if (Game1.iCounter % 100 == 0) // a drawn frame is slow: draw some, and show each (or the drawing piles up)
                {
                    sb.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend);
                    Call(g.Game, "DrawLevel", gt);
                    sb.End();
                    g.Game.GraphicsDevice.Present();
                }
                // After every update, each enemy and every bullet in the three bullet lists is
                // checked with InSheet. Any test that calls Step therefore also asserts that no
                // sprite frame leaves its sheet.
                foreach (object o in Game1.enemies.Cast<object>().Concat(Game1.bulletsEnemy).Concat(Game1.bulletsUser).Concat(Game1.bulletsUserSpecial))
                    InSheet(o);
            }
        }

        // every sprite an enemy or bullet holds draws a rectangle inside its sheet
        static void InSheet(object o)
        {
            // Climbs from the runtime type through each base type, reading only the fields
            // declared at that level. Fields inherited from base classes are read once, at the
            // class that declares them, whatever their visibility.
            for (Type t = o.GetType(); t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly))
                    if (f.GetValue(o) is Sprite sp && sp.Sheets.Count > 0)
                        Assert.True((sp.CurrentFrame + 1) * sp.FrameWidth <= sp.Img.Width && (sp.CurrentRow + 1) * sp.FrameHeight <= sp.Img.Height,
                            o.GetType().Name + "." + f.Name + " frame " + sp.CurrentFrame + " row " + sp.CurrentRow + " outside its " + sp.Img.Width + "x" + sp.Img.Height + " sheet");
        }

        /// <summary>
        /// Adds by name with 0 and true as the last two arguments, and takes the last element of
        /// Game1.enemies as the enemy just made.
        /// </summary>
        static Enemy Add(string type, Vector2 at)
        {
            Game1.AddEnemy(type, at, 0, true);
            return Game1.enemies.Last();
        }

        // what an enemy shows: its frame and row, its element, a timed beam's being on
        static string Look(Enemy e)
        {
            // Joined into one string so that a change in any part makes it unequal in the idle
            // check, for example "3/0/1" becoming "4/0/1". The bActive part is present only for
            // EnemyBeamTimed.
            return e.Image.CurrentFrame + "/" + e.Image.CurrentRow + "/" + e.ElementType + (e is EnemyBeamTimed ? "/" + Get<bool>(e, "bActive") : "");
        }

        [Fact]
        public void EveryNameAddEnemyAcceptsMakesItsEnemyOnItsSheetWhichMovesShootsOrSpawnsInALevel()
        {
            g.EnterLevel("level6");
            string[] families = { "EnemyWalk", "EnemyWalkPauseAttack", "EnemyWalkingHopper", "EnemyJumping", "EnemyFlying", "EnemyFlyingSwooper",
                "EnemyFlyingShooter", "EnemyFloat", "EnemyCannon", "EnemyTool", "EnemySpikes", "EnemyFlamethrower", "EnemyBeam", "EnemyBeamTimed",
                "EnemyFloatAttack", "EnemyCrush", "EnemyTeleport", "EnemyTrapPlat", "EnemySquidSpawn", "EnemyTheBadGuy" };
            // Except leaves every family with no instance among the level's enemies. Empty means
            // level6 starts with at least one enemy of each family.
            Assert.Empty(families.Except(Game1.enemies.Select(e => e.GetType().Name)));

            // The enemy names come from the game's source file, found through ProgramDir, so a
            // name added to AddEnemy's switch is tested without editing this list.
            string src = File.ReadAllText(Path.Combine(ProgramDir("ChesterClean"), "src", "Game1.AddEnemy.cs"));
            // Each case "name" label counts as one name AddEnemy accepts.
            List<string> names = Regex.Matches(src, "case \"(\\w+)\"").Select(m => m.Groups[1].Value).ToList();
            // More than 100 matches confirms that the regex really found the switch and didn't
            // match only a few stray labels.
            Assert.True(names.Count > 100);
            var idle = new List<string>();
            foreach (string name in names)
            {
                Game1.ResetLevel();
                // Clearing after the reset leaves the added enemy alone, so a count above 1 later
                // can only mean it spawned something.
                Game1.enemies.Clear();
                Step(3);
                Enemy e = Add(name, new Vector2(900, 330) - Offset);
                // The enemy's texture must be one of the loaded enemy sheets in t2Enemies.
                Assert.Contains(e.Image.Img, Game1.t2Enemies.Values);
                Vector2 at = e.Image.Location;
                string state = Look(e);
                // The exact-type test for EnemyBeam lets any subclass of it still be required to
                // show activity.
                bool acted = e is EnemySpikes || e.GetType() == typeof(EnemyBeam) || e is EnemyTrapPlat; // these wait for the character
                for (int i = 0; i < 300; i++) // five seconds of frames
                {
                    int bullets = Game1.bulletsEnemy.Count;
                    Step(1);
                    // Any of four signs counts: it moved, a new enemy bullet appeared, a second
                    // enemy exists, or its frame, row, element or beam state changed. Once true,
                    // acted stays true through the |= operator.
                    acted |= e.Image.Location != at || Game1.bulletsEnemy.Count > bullets || Game1.enemies.Count > 1 || Look(e) != state;
                }
                if (!acted)
                    idle.Add(name);
            }
            // The failure message lists every idle name, so one run shows all of them.
            Assert.True(idle.Count == 0, string.Join(", ", idle));
        }

        [Fact]
        public void ToolsFireOnTheirTimedPatternLikeCannons()
        {
            g.EnterLevel("level6");
            // Each tuple holds an enemy name, the frames within its cycle on which it fires, and
            // the cycle's unscaled length in frames.
            foreach (var (name, times, actionBase) in new[] { ("toolYellowLeft", new[] { 0, 40 }, 210), ("toolBlueLeft", new[] { 0, 40 }, 180), ("cannonWaterLeft", new[] { 0, 15, 30 }, 180) })
            {
                Game1.ResetLevel();
                Game1.enemies.Clear();
                Step(3);
                Add(name, new Vector2(900, 330) - Offset);
                // Each multiplication is truncated to an int before the next one. Example: if
                // fSpawnRate were 0.5 and fStyleFiringRate 1, a base of 210 becomes 105 and a time
                // of 40 becomes 20.
                Func<int, int> scaled = t => (int)((int)(t * Get<float>(G, "fSpawnRate")) * Get<float>(G, "fStyleFiringRate")); // difficulty, then style
                int b = scaled(actionBase);
                var shots = new List<int>();
                // Two scaled cycles of frames, so each firing time should occur exactly twice.
                // keepAlive keeps the character from dying during them.
                for (int i = 0; i < 2 * b; i++)
                {
                    var before = Game1.bulletsEnemy.ToList();
                    Step(1, 10.5, true);
                    // A shot is any enemy bullet that wasn't in the list before this frame. The
                    // frame counter records when it appeared.
                    if (Game1.bulletsEnemy.Except(before).Any())
                        shots.Add(Game1.iCounter);
                }
                // Two shots per firing time across the two cycles, for example 4 for a tool and 6
                // for the water cannon.
                Assert.Equal(2 * times.Length, shots.Count);
                int n = times.Length; // the gaps between shots follow the times round the cycle, from whichever time came first
                // The gap from each time to the next one, wrapping into the next cycle. The + b -
                // 1 and % b + 1 keep every gap in 1..b. Example unscaled, times {0, 40} with b =
                // 210: gap 0 is (40 - 0 + 209) % 210 + 1 = 40 and gap 1 is (0 - 40 + 209) % 210 +
                // 1 = 170, which sum to 210.
                int[] gaps = Enumerable.Range(0, n).Select(k => (scaled(times[(k + 1) % n]) - scaled(times[k]) + b - 1) % b + 1).ToArray();
                // Tries every starting phase j. The test passes if one rotation of the gaps
                // matches all consecutive differences between the recorded shots.
                Assert.Contains(Enumerable.Range(0, n), j => Enumerable.Range(1, shots.Count - 1).All(k => shots[k] - shots[k - 1] == gaps[(j + k - 1) % n]));
            }
        }

        [Fact]
        public void PlayerBulletsHurtByElementKillDropAndGiveExpAndTheBrainUnlocksTheEnemyWhileEnemiesAndTheirBulletsHurtThePlayer()
        {
            g.EnterLevel("level6");
            Game1.enemies.Clear();
            Step(5);
            float mod = Get<float>(G, "fAttackMod");
            var cannons = new List<Enemy>();
            foreach (int element in new[] { 2, 3, 1 }) // water beats fire, grass loses to it, fire on fire is plain
            {
                // Each cannon sits 300 pixels right of and 120 pixels above the character, with
                // each new one 150 pixels further right so their bullets don't cross.
                Enemy cannon = Add("cannonLeft", CharAt + new Vector2(300 + 150 * cannons.Count, -120));
                cannons.Add(cannon);
                Step(1);
                // A user bullet is placed 60 pixels left of and 30 pixels above the cannon with
                // zero direction, carrying the element under test.
                Game1.AddBullets(true, 0, 1, 1, cannon.Image.Location - new Vector2(60, 30), Vector2.Zero, element);
                int power = Game1.bulletsUser.Last().BulletPower;
                for (int i = 0; i < 20 && Game1.bulletsUser.Count > 0; i++)
                    Step(1);
                // The test takes 5 as the cannon's starting life. The element adjusts the power
                // and fAttackMod scales it, then it is floored. Example with power 2 and mod 1:
                // water gives 5 - 3 = 2, grass gives 5 - 1 = 4, fire gives 5 - 2 = 3.
                Assert.Equal(5 - (int)Math.Floor((power + (element == 2 ? 1 : element == 3 ? -1 : 0)) * mod), cannon.Life);
            }

            Enemy fire = cannons[0];
            // Removing the fire cannon's page from this unlocked list means that its reappearance
            // later can only come from collecting the brain.
            List<int> unlocked = Game1.bst.getLstUnlocked()[1];
            unlocked.Remove(fire.BstPage);
            // Turning bBrainDrop on before the kill lets the test expect the dropped item to be
            // type 19 below.
            Set(G, "bBrainDrop", true);
            int exp = Game1.charActive.Exp;
            Step(20);
            Game1.AddBullets(true, 0, 1, 1, fire.Image.Location - new Vector2(60, 30), Vector2.Zero, 2);
            for (int i = 0; i < 20 && !fire.Dead; i++)
                Step(1);
            Assert.True(fire.Dead);
            // The experience gained is the enemy's Exp plus both Global bonuses, iExpMod and
            // iStyleExpBonus.
            Assert.Equal(exp + fire.Exp + Get<int>(G, "iExpMod") + Get<int>(G, "iStyleExpBonus"), Game1.charActive.Exp);
            Item brain = Game1.items.Last();
            Assert.Equal(19, brain.Type);
            // Moving the brain onto the character lets the next two steps collect it, which puts
            // the page back into the unlocked list.
            brain.Image.Location = CharAt;
            Step(2);
            Assert.Contains(fire.BstPage, unlocked);

            Game1.enemies.Clear();
            // iOuch is a static on Character. It is zeroed before each damage check, and again
            // before the touch check.
            Set(typeof(Character), "iOuch", 0);
            int life = Game1.charActive.Life;
            // An enemy bullet is placed 150 pixels right of and 40 pixels below the character with
            // zero direction.
            Game1.AddBullets(false, 0, 3, CharAt + new Vector2(150, 40), Vector2.Zero, 0);
            for (int i = 0; i < 30 && Game1.bulletsEnemy.Count > 0; i++)
                Step(1);
            Assert.True(Game1.charActive.Life < life, "an enemy bullet hurts");
            Set(typeof(Character), "iOuch", 0);
            life = Game1.charActive.Life;
            // The spikes are placed 50 pixels right of and 50 pixels below the character, then
            // four steps let contact happen.
            Add("spikesUp", CharAt + new Vector2(50, 50));
            Step(4);
            Assert.True(Game1.charActive.Life < life, "touching an enemy hurts");
        }

        [Fact]
        public void BeatingTheBadGuyBringsHisSecondFormAndBeatingThatHisThirdWhichLeavesTheGoal()
        {
            g.EnterLevel("level7");
            // level7 must start with exactly one enemy, and it must be EnemyTheBadGuy. It is held
            // as EnemyBoss so the later forms fit the same variable.
            EnemyBoss boss = Assert.IsType<EnemyTheBadGuy>(Assert.Single(Game1.enemies));
            // Each entry names the form expected after the current one dies. null marks the third
            // form, which ends the loop.
            foreach (string next in new[] { "theBadGuyV2", "theBadGuyV3", null })
            {
                // Waits up to 400 frames while the boss is invincible. The failure message reads
                // this as its life filling before the fight.
                for (int i = 0; i < 400 && boss.Invincible; i++)
                    Step(1, 10.5, true);
                Assert.False(boss.Invincible, boss.Type + " filled its life and fights");
                for (int i = 0; i < 400 && !boss.Dead; i++)
                {
                    // A hit of 99 is dealt every frame except once strState is "Death", so no hits
                    // land while the boss is dying.
                    if (Get<string>(boss, "strState") != "Death")
                        boss.Hit(99, Game1.charActive, false, 0);
                    Step(1, 10.5, true);
                }
                Assert.True(boss.Dead);
                if (next == null)
                    break;
                // The next form is taken as the newest enemy. It must carry the expected Type and
                // have Save false.
                boss = (EnemyBoss)Game1.enemies.Last();
                Assert.Equal(next, boss.Type);
                Assert.False(boss.Save);
            }
            // After the third form dies, the items must include one of type 5.
            Assert.Contains(Game1.items, i => i.Type == 5);
        }

        [Fact]
        public void EveryBulletTypeFliesHitsAndGoesAndEveryCharacterFiresItsOwnAtLevelsOneToFive()
        {
            g.EnterLevel("level6");
            Game1.enemies.Clear();
            Step(5);
            // Every numeric case label in AddBullets' source, in file order. The user switch comes
            // first and the enemy switch second.
            var cases = Regex.Matches(File.ReadAllText(Path.Combine(ProgramDir("ChesterClean"), "src", "Game1.AddBullets.cs")), "case (\\d+):").Select(m => int.Parse(m.Groups[1].Value)).ToList();
            // IndexOf(0, 1) finds the second case 0 by starting the search at index 1. Example:
            // cases [0, 1, 2, 0, 1] give split 3, so the user switch is types 0 to 2 and the enemy
            // switch is 0 and 1.
            int split = cases.IndexOf(0, 1); // the user switch, then the enemy one
            foreach (bool user in new[] { true, false })
                foreach (int type in user ? cases.Take(split) : cases.Skip(split))
                {
                    bool any = false;
                    for (int level = 0; level <= 5; level++)
                    {
                        Game1.ResetLevel();
                        Step(2);
                        // Fires at levels 0 to 5 with level % 4 (0, 1, 2, 3, 0, 1) as the fourth
                        // argument, moving right, from x 500 for the user or 800 for the enemy.
                        Game1.AddBullets(user, type, level, level % 4, new Vector2(user ? 500 : 800, 120) - Offset, new Vector2(1, 0), 1);
                        List<Bullet> made = (user ? Game1.bulletsUser.Concat(Game1.bulletsUserSpecial) : Game1.bulletsEnemy).ToList();
                        any |= made.Count > 0;
                        if (made.Count == 0)
                            continue;
                        foreach (Bullet b in made)
                            Assert.True(b is BulletOrbit || b.HitChar != user, b.GetType().Name + " of " + type + " hits the side that fired it");
                        Vector2[] at = made.Select(b => b.Image.Location).ToArray();
                        Step(3);
                        // At least one bullet must have moved in three frames, unless the bullets
                        // include a flame, LCD or bomb.
                        Assert.True(made.Where((b, i) => b.Image.Location != at[i]).Any() || made.Any(b => b is BulletFlame || b is BulletLcd || b is BulletBomb),
                            (user ? "user " : "enemy ") + type + " flies at level " + level);
                        foreach (Bullet b in made)
                            b.BulletLife = 0; // as a hit does (a bomb bursts first, for a dozen frames)
                        // Bombs get 14 frames to burst and go, other bullets 1. After that no
                        // bullet from made may remain in any list.
                        Step(made.Any(b => b is BulletBomb) ? 14 : 1);
                        Assert.Empty(Game1.bulletsUser.Concat(Game1.bulletsUserSpecial).Concat(Game1.bulletsEnemy).Intersect(made));
                    }
                    Assert.True(any || !user && type == 2, (user ? "user " : "enemy ") + type + " makes bullets"); // enemy 2 makes none
                }

            // lstLevelExp is read from the active character instance. Entry level - 1 is used as
            // the exp that brings level.
            List<int> levels = (List<int>)typeof(Character).GetField("lstLevelExp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Game1.charActive);
            int was = Get<int>(G, "iCharacter");
            try
            {
                for (int c = 0; c < Game1.lstCharacters.Count; c++)
                {
                    if (Game1.lstCharacters[c] is CharacterChogata)
                        continue; // her attack turns gravity round and fires nothing
                    // SwitchCharacter takes the target index and the current iCharacter.
                    Game1.SwitchCharacter(c, Get<int>(G, "iCharacter"));
                    int exp = Game1.charActive.Exp;
                    for (int level = 1; level <= 5; level++)
                    {
                        Game1.bulletsUser.Clear();
                        Game1.bulletsUserSpecial.Clear();
                        // Sets the exp to the threshold for this level and lets UpdateExp(0)
                        // recompute the character's level from it.
                        Set(Game1.charActive, "iExp", levels[level - 1]);
                        Game1.charActive.UpdateExp(0);
                        Game1.charActive.AttackCounter = 0; // AttackCheck attacks once it has run out (the ship keeps its own)
                        if (Game1.charActive is CharacterShip)
                            Set(Game1.charActive, "iAttackCounter", 0);
                        Game1.charActive.Attack(Get<ContInput>(g.Game, "contInput"));
                        Assert.True(Game1.bulletsUser.Count + Game1.bulletsUserSpecial.Count > 0, "character " + c + " fires at level " + level);
                        Step(2);
                    }
                    // Each character's original exp is put back before the next character, so no
                    // level carries over.
                    Set(Game1.charActive, "iExp", exp);
                    Game1.charActive.UpdateExp(0);
                }
            }
            finally
            {
                // Runs even when an assertion fails, so later tests get the original character
                // back.
                Game1.SwitchCharacter(was, Get<int>(G, "iCharacter"));
            }
        }

        [Fact]
        public void EachEnemyVersionMovesByItsOwnRulesAndKeepsTheDifficultysSpeed()
        {
            g.EnterLevel("level6");
            GameTime gt = new GameTime(TimeSpan.FromSeconds(10.5), TimeSpan.FromSeconds(1 / 60.0));
            // the jellyfish (a homing enemy other than the squid) swims toward the character
            Enemy jelly = new EnemyHoming(CharAt + new Vector2(300, 0), 0);
            for (int i = 0; i < 20; i++)
                jelly.SpecialUpdate(Game1.charActive, gt);
            Assert.True(jelly.Image.Speed.X < 0, "the jellyfish homes in");
            // the rock hopper shrugs off hits; the paper one doesn't
            Assert.True(new EnemyHopper(CharAt, 1).Invincible);
            Assert.False(new EnemyHopper(CharAt, 0).Invincible);
            // a hopper falling with gravity to the right falls along x alone
            EnemyWalkingHopper hopper = new EnemyWalkingHopper(new Vector2(-5000, -5000), 2);
            // Gravity direction 1 together with state 2 and bFalling puts the hopper into a fall
            // toward the right, so y speed must stay exactly 0.
            Set(hopper, "iGravityDirection", 1);
            hopper.SetState(2);
            Set(hopper, "bFalling", true);
            for (int i = 0; i < 30; i++)
                hopper.SpecialUpdate(Game1.charActive, gt);
            Assert.True(hopper.Image.Speed.X > 0 && hopper.Image.Speed.Y == 0, "fell along x: " + hopper.Image.Speed);
            // a swooper's dive keeps the difficulty's enemy speed (Hard: 1.4)
            int iDifficulty = Get<int>(G, "iDifficulty");
            try
            {
                Call(G, "SetDifficulty", 2);
                EnemyFlyingSwooper swooper = new EnemyFlyingSwooper(CharAt + new Vector2(50, -250), 0);
                Set(swooper, "iCounter", 90);
                swooper.SpecialUpdate(Game1.charActive, gt);
                // (8, 10) × 1.4 = (11.2, 14): the dive's maximum speed under difficulty 2.
                Assert.Equal(new Vector2(8, 10) * 1.4f, swooper.MaxSpeed);
            }
            finally
            {
                Call(G, "SetDifficulty", iDifficulty);
            }
        }

        [Fact]
        public void DrillsSwitchOnEveryCycleAtSixtyFramesAndRunnersAttackOnlyOnScreen()
        {
            g.EnterLevel("level6");
            EnemyDrill drill = new EnemyDrill(CharAt, 0.33f);
            // The cycle length in seconds is twice the spawn rate. Example: at a spawn rate of 1
            // the period is 2 s and the loop runs 10 × 2 × 60 = 1200 frames.
            float fPeriod = 2 * Get<float>(G, "fSpawnRate");
            int iOn = 0;
            for (int k = 0; k < 10 * fPeriod * 60; k++) // ten cycles of frames, 1/60 s each
            {
                bool bWasOn = drill.Image.Collide;
                // Unlike Step, total time here advances by 1/60 s each frame (k ticks-per-second /
                // 60), so time-driven switching sees a clock that moves.
                drill.SpecialUpdate(Game1.charActive, new GameTime(TimeSpan.FromTicks(k * TimeSpan.TicksPerSecond / 60), TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60)));
                // Counts only off-to-on changes of Collide, so ten cycles must give exactly ten.
                if (drill.Image.Collide && !bWasOn)
                    iOn++;
            }
            Assert.Equal(10, iOn);

            // a running enemy's attack comes at its attack delay, and only while it is on screen
            GameTime gt = new GameTime(TimeSpan.FromSeconds(10.5), TimeSpan.FromSeconds(1 / 60.0));
            foreach (bool bOnScreen in new[] { false, true })
            {
                // Screen x 800 is on screen and 3800 is past the right edge. Both are converted to
                // level coordinates.
                EnemyRunning runner = new EnemyRunning(new Vector2(bOnScreen ? 800 : 3800, 300) - Offset); // on the screen or past its right edge, right of the character
                // OnScreen is refreshed from the new location before it is asserted.
                runner.Image.OnScreenCheck();
                Set(runner, "bFalling", false);
                Assert.Equal(bOnScreen, runner.Image.OnScreen);
                runner.State = 0;
                Set(runner, "iCounter", 59);
                runner.SpecialUpdate(Game1.charActive, gt);
                // One update must move an on-screen runner to state 2 and leave an off-screen
                // runner in state 0.
                Assert.Equal(bOnScreen ? 2 : 0, runner.State);
            }
        }

        [Fact]
        public void AWallSlidingLcdFiresAwayFromTheWallAndBouncesOffAMovingPlatformsSideTakeItsMotion()
        {
            g.EnterLevel("level6");
            int was = Get<int>(G, "iCharacter");
            try
            {
                // Character index 3 must be CharacterLcd.
                Game1.SwitchCharacter(3, was);
                Assert.IsType<CharacterLcd>(Game1.charActive);
                Game1.bulletsUser.Clear();
                Game1.charActive.Image.Effect = SpriteEffects.None; // facing right, sliding down a wall on the right
                // iWallSlide is a static on Character. The finally block sets it back to 0.
                Set(typeof(Character), "iWallSlide", 1);
                Game1.charActive.AttackCounter = 0;
                Game1.charActive.Attack(Get<ContInput>(g.Game, "contInput"));
                Assert.All(Game1.bulletsUser, b => Assert.True(b.Image.Speed.X < 0, "fired left, away from the wall"));
            }
            finally
            {
                Set(typeof(Character), "iWallSlide", 0);
                Game1.SwitchCharacter(was, Get<int>(G, "iCharacter"));
            }

            // a bounce off either side of a platform moving down reverses x and takes on the platform's motion
            Platform plat = new Platform(new Sprite(Game1.t2Enemies["enemy"], CharAt + new Vector2(300, -300), 200, 200, 0, 0, .5f),
                0, 1, 99, 1, Vector2.Zero, 0, 0, 1, 0, false, false, false, true, false, 0, true);
            // Moves 2 pixels down per frame. The bounced bullet's expected y speed is this 2.
            plat.v2Movement = new Vector2(0, 2);
            Game1.lstActivePlats.Clear();
            // This platform is the only active one, so PlatCollision can meet nothing else.
            Game1.lstActivePlats.Add(plat);
            Rectangle rPlat = plat.Image.BoundBox();
            foreach (float fSpeedX in new[] { 5f, -5f })
            {
                BulletBounce bullet = new BulletBounce(Vector2.Zero, Bullet.TYPE_CAT_BOUNCE1, new Vector2(1, 0), 1);
                bullet.BulletLife = 5;
                bullet.Image.Speed = new Vector2(fSpeedX, 0);
                Rectangle rBullet = bullet.Image.BoundBox(); // its box just over the platform's left (or right) edge, within its height
                // Example moving right at 5: the bullet's box right edge is placed 5 pixels past
                // the platform's left edge and its top 50 pixels below the platform's top. Moving
                // left, its left edge sits 5 pixels inside the platform's right edge.
                bullet.Image.Location += new Vector2(fSpeedX > 0 ? rPlat.X + 5 - rBullet.Right : rPlat.Right - 5 - rBullet.X, rPlat.Y + 50 - rBullet.Y);
                bullet.PlatCollision();
                // x speed is reversed and y takes the platform's downward 2.
                Assert.Equal(new Vector2(-fSpeedX, 2), bullet.Image.Speed);
            }
        }

        [Fact]
        public void ATriggerSpawnsItsEnemyWhenTheCharacterIsInsideItAtItsDelay()
        {
            g.EnterLevel("level6");
            // level6 must hold exactly one trigger, with a 3 s spawn delay.
            EnemyTrigger trigger = Assert.Single(Game1.enemyTriggers);
            Assert.Equal(3f, trigger.SpawnDelay);
            Game1.enemies.Clear();
            // 6 s is a whole number of delays (6 / 3 = 2) and 7.5 s is not (2.5).
            GameTime atDelay = new GameTime(TimeSpan.FromSeconds(6), TimeSpan.FromSeconds(1 / 60.0)), between = new GameTime(TimeSpan.FromSeconds(7.5), TimeSpan.FromSeconds(1 / 60.0));
            Vector2 inside = new Vector2(trigger.Location.X + 50, trigger.Location.Y + 300);

            // 1000 pixels right of the inside point is outside the trigger, so even at the delay
            // nothing spawns.
            Game1.charActive.Image.Location = inside + Offset + new Vector2(1000, 0);
            trigger.Update(Game1.charActive, atDelay);
            Assert.Empty(Game1.enemies);
            Game1.charActive.Image.Location = inside + Offset;
            // Inside the trigger but between delays, still nothing spawns.
            trigger.Update(Game1.charActive, between);
            Assert.Empty(Game1.enemies);
            // Inside the trigger at the delay: exactly one EnemyFlyingFish, not saved.
            trigger.Update(Game1.charActive, atDelay);
            Enemy fish = Assert.Single(Game1.enemies);
            Assert.IsType<EnemyFlyingFish>(fish);
            Assert.False(fish.Save);
        }
    }
}
