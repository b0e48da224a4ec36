/*
 * Tests the intro, Press Start, the quit popup and the menus. Each test sets Game1's state and
 * active menu directly, then presses keys a frame at a time. It asserts on the game state,
 * strActiveMenu and Global's settings, read by name. Tests that change the difficulty, the
 * wall-jump settings or trial mode save the old values first and restore them in finally, since
 * every test in the collection shares one game.
 */
using ChesterClean;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static Chester.Tests.Harness;

namespace Chester.Tests
{
    // Intro, Press Start and the menus, driven by frames and keys (X = A, S = B, Enter = Start, Backspace = Back)
    [Collection("ChesterClean")]
    public class MenuTests
    {
        readonly ChesterCleanGame g;
        public MenuTests(ChesterCleanGame game) { g = game; }

        static readonly System.Type Global = typeof(Game1).Assembly.GetType("ChesterClean.Global");

        void Press(Keys k) { Frames(g.Game, 1, k); Frames(g.Game, 1); }

        // the Menu state showing strMenu with its first option selected
        Menu Open(string strMenu)
        {
            g.State = Game1.GameState.Menu;
            Game1.strActiveMenu = strMenu;
            // The menu objects stay alive between tests and keep their last selection, so Open
            // sets it back to 0.
            Menu m = Get<System.Collections.Generic.Dictionary<string, Menu>>(g.Game, "dictMenus")[strMenu];
            m.Selection = 0;
            return m;
        }

        [Fact]
        public void TheIntroMovesOnToPressStartAfterItsTimeOrOnAButton()
        {
            // Intro is the enum's default value, the state a new game starts in.
            Assert.Equal(Game1.GameState.Intro, default(Game1.GameState));
            g.State = Game1.GameState.Intro;
            // Starting from 178, two frames keep the game in Intro and the third moves it on to
            // Press Start.
            Set(g.Game, "iIntroCounter", 178);                // its time is 180 frames
            Frames(g.Game, 2);
            Assert.Equal(Game1.GameState.Intro, g.State);
            Frames(g.Game, 1);
            Assert.Equal(Game1.GameState.PressStart, g.State);

            g.State = Game1.GameState.Intro;
            Set(g.Game, "iIntroCounter", 0);
            Press(Keys.X);
            Assert.Equal(Game1.GameState.PressStart, g.State);
        }

        [Fact]
        public void PressStartOpensTheOptionsMenuAndBackAsksToQuit()
        {
            g.State = Game1.GameState.PressStart;
            Game1.strPopup = "";
            Press(Keys.Back);
            Assert.Equal("quitGame", Game1.strPopup);
            Assert.NotNull(Get<object>(g.Game, "t2Quit"));   // DrawPopup loaded the popup
            Press(Keys.S);                                    // B: stay
            Assert.Equal("", Game1.strPopup);
            Assert.Equal(Game1.GameState.PressStart, g.State);

            Press(Keys.Enter);
            Assert.Equal(Game1.GameState.Menu, g.State);
            Assert.Equal("Options", Game1.strActiveMenu);

            g.State = Game1.GameState.PressStart;
            Press(Keys.Back);
            // The game's Platform object is read by name; confirming the quit sets its _isExiting
            // to 1.
            object platform = Get<object>(g.Game, "Platform");
            try
            {
                Press(Keys.X);                                // A: quit
                Assert.Equal(1, Get<int>(platform, "_isExiting"));
            }
            finally
            {
                // Resetting _isExiting and the popup keeps the shared game running and clear for
                // later tests.
                Set(platform, "_isExiting", 0);
                Game1.strPopup = "";
            }
        }

        [Fact]
        public void EachMenuOfOptionsIsEnteredWithAAndLeftWithBack()
        {
            string[] strDest = { "Difficulty", "Sound", "Controls" };
            for (int k = 0; k < strDest.Length; k++)
            {
                Open("Options");
                // From option 0, k + 1 Downs reach option k + 1: Difficulty is 1, Sound 2 and
                // Controls 3. Difficulty is left with S (B) and the others with Back.
                for (int j = 0; j <= k; j++)
                    Press(Keys.Down);
                Press(Keys.X);
                Assert.Equal(strDest[k], Game1.strActiveMenu);
                Press(k == 0 ? Keys.S : Keys.Back);
                Assert.Equal("Options", Game1.strActiveMenu);
                Assert.Equal(Game1.GameState.Menu, g.State);
            }
            Open("Options");
            Press(Keys.Up);                                   // wraps to the last option
            // Up from option 0 wraps to option 3, and Down from 3 wraps to 0.
            Assert.Equal(3, Get<System.Collections.Generic.Dictionary<string, Menu>>(g.Game, "dictMenus")["Options"].Selection);
            Press(Keys.Down);                                 // and back to LevelSelect: the world map
            Press(Keys.X);
            Assert.Equal(Game1.GameState.Map, g.State);
        }

        [Fact]
        public void TheDifficultyAndControlsOptionsDoWhatTheySay()
        {
            int iDifficulty = Get<int>(Global, "iDifficulty");
            bool bAuto = Get<bool>(Global, "bAutoWalljump"), bSensitive = Get<bool>(Global, "bSensitiveWalljump");
            try
            {
                Open("Difficulty");
                // Two Downs from option 0 reach option 2, Hard, which sets iDifficulty to 2 and
                // returns to Options.
                Press(Keys.Down);
                Press(Keys.Down);
                Press(Keys.X);                                // Hard
                Assert.Equal(2, Get<int>(Global, "iDifficulty"));
                Assert.Equal("Options", Game1.strActiveMenu);
                // a first start is on Normal with what choosing Normal sets (Global as a new run has it, in a fresh load)
                System.Type fresh = new System.Runtime.Loader.AssemblyLoadContext("fresh", true).LoadFromAssemblyPath(typeof(Game1).Assembly.Location).GetType("ChesterClean.Global");
                Open("Difficulty");
                Press(Keys.Down);
                // One Down reaches option 1, Normal. Every setting it sets must then equal the
                // fresh copy's initial value.
                Press(Keys.X);                                // Normal
                Assert.Equal(1, Get<int>(fresh, "iDifficulty"));
                foreach (string str in new[] { "iDifficulty", "iExpMod", "fDamageMod", "fAttackMod", "fSpawnRate", "fEnemySpeed", "iReviveSetting" })
                    Assert.True(Get<object>(Global, str).Equals(Get<object>(fresh, str)), str);

                Menu m = Open("Controls");
                Press(Keys.X);
                Assert.Equal(!bAuto, Get<bool>(Global, "bAutoWalljump"));
                // The option's sprite row follows the new setting: row 8 when auto wall-jump is
                // now on and row 9 when it is off. The next option uses rows 6 and 7 the same way.
                Assert.Equal(bAuto ? 9 : 8, m.Options[0].Image.CurrentRow);
                Press(Keys.Down);
                Press(Keys.X);
                Assert.Equal(!bSensitive, Get<bool>(Global, "bSensitiveWalljump"));
                Assert.Equal(bSensitive ? 7 : 6, m.Options[1].Image.CurrentRow);

            }
            finally
            {
                // The difficulty is restored through SetDifficulty rather than by writing
                // iDifficulty alone.
                Call(Global, "SetDifficulty", iDifficulty);
                Set(Global, "bAutoWalljump", bAuto);
                Set(Global, "bSensitiveWalljump", bSensitive);
            }
        }

        [Fact]
        public void InTheTrialTheDemoLockedDifficultyRefusesAndTheFullVersionTakesIt()
        {
            int iDifficulty = Get<int>(Global, "iDifficulty");
            try
            {
                Open("Difficulty");
                // Up from option 0 wraps to the last option, index 3, the difficulty that sets
                // iDifficulty to 3.
                Press(Keys.Up);                               // D, the last option
                Press(Keys.X);
                Assert.True(Game1.bIsTrialMode);
                // In the trial the choice is refused: the difficulty is unchanged and the
                // Difficulty menu stays open.
                Assert.Equal(iDifficulty, Get<int>(Global, "iDifficulty"));
                Assert.Equal("Difficulty", Game1.strActiveMenu);

                Guide.SimulateTrialMode = false;
                // With simulated trial off, the same X press finds the game out of the trial,
                // takes difficulty 3 and returns to Options.
                Press(Keys.X);
                Assert.False(Game1.bIsTrialMode);
                Assert.Equal(3, Get<int>(Global, "iDifficulty"));
                Assert.Equal("Options", Game1.strActiveMenu);
            }
            finally
            {
                Guide.SimulateTrialMode = true;
                Call(Global, "SetDifficulty", iDifficulty);
            }
        }
    }
}
