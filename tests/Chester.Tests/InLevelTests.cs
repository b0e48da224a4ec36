/*
 * Plays a level through real input frames and game calls, then checks character switching, styles
 * and their modifiers, effects, the exp bar and alerts, info panels and the bought modes through
 * Global and Game1 fields read by name. The constructor sets a fixed start state for every test.
 * Dispose puts the captured locks and active styles back, clears the shop flags and panels,
 * switches back to the first character and style 0, and resets the level.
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
    // In a level: switching characters (triggers) and styles (bumpers), effects, the HUD and alerts, and the info panels.
    // Each test starts with only Chester unlocked, only PLAIN active, no shop extras and no panel queued (as other tests may
    // leave them), and gets the shared game's characters and styles back at its end.
    [Collection("ChesterClean")]
    public class InLevelTests : IDisposable
    {
        static readonly Type G = typeof(Game1).Assembly.GetType("ChesterClean.Global");
        readonly ChesterCleanGame g;
        /// <summary>
        /// Field initializers run before the constructor body, so these capture the locks and
        /// styles as they were before this test changed them.
        /// </summary>
        readonly List<bool> locks = Game1.lstCharacters.Select(c => c.Locked).ToList();
        readonly List<int> styles = ActiveStyles.ToList();

        public InLevelTests(ChesterCleanGame game)
        {
            g = game;
            foreach (Character c in Game1.lstCharacters)
                c.Locked = c != Game1.lstCharacters[0];
            ActiveStyles.Clear();
            ActiveStyles.Add(0);
            Set(G, "bCheapSpecials", false);
            Set(G, "bDropRatePlus", false);
            Panels.Clear();
        }

        public void Dispose()
        {
            for (int i = 0; i < locks.Count; i++)
                Game1.lstCharacters[i].Locked = locks[i];
            ActiveStyles.Clear();
            ActiveStyles.AddRange(styles);
            Set(G, "bCheapSpecials", false);
            Set(G, "bDropRatePlus", false);
            Panels.Clear();
            // SwitchCharacter takes the target index and the current iCharacter.
            Game1.SwitchCharacter(0, I("iCharacter"));
            Game1.SwitchStyle(0);
            Game1.ResetLevel();
        }

        static List<int> Panels { get { return Get<List<int>>(typeof(Game1), "lstDrawInfo"); } }

        static List<int> ActiveStyles { get { return Get<List<int>>(G, "lstActiveStyles"); } }
        static float F(string name) { return Get<float>(G, name); }
        static int I(string name) { return Get<int>(G, name); }
        /// <summary>
        /// One frame with the key held, then one frame with no keys held.
        /// </summary>
        static void Press(Game1 game, Keys key) { Frames(game, 1, key); Frames(game, 1); }
        /// <summary>
        /// iLastEffect is the next slot in the 200-entry ring, so adding 199 mod 200 steps back
        /// one. Example: iLastEffect 0 gives slot 199.
        /// </summary>
        static Sprite LastEffect { get { return Game1.lstEffects[(Game1.iLastEffect + 199) % 200]; } }

        [Fact]
        public void TheTriggersSwitchToTheNextUnlockedCharacterWhoTakesOverAndPlaysItsOwnWay()
        {
            g.EnterLevel("level1");
            // Only index 8 is unlocked besides the first, so RightControl goes straight to it.
            Game1.lstCharacters[8].Locked = false;
            // A life of 6 is set so that the check below shows the new character takes over the
            // same life.
            Game1.charActive.Life = 6;
            int last = Game1.iLastEffect;
            Press(g.Game, Keys.RightControl);
            Assert.IsType<CharacterTank>(Game1.charActive);  // 1-7 are locked
            Assert.Equal(8, I("iCharacter"));
            Assert.Equal(6, Game1.charActive.Life);
            // Scans the effects added since the press, wrapping at 200. Example: last 198 and now
            // 2 give a count of 4, so k runs 198 to 201 and covers slots 198, 199, 0 and 1.
            Assert.Contains(Enumerable.Range(last, (Game1.iLastEffect - last + 200) % 200), k => Game1.lstEffects[k % 200].CurrentRow == 15); // the switch's poof
            Assert.InRange(Get<int>(g.Game, "iCharacterCounter"), 90, 100); // the bar shows
            // The level x before driving, so scrolling doesn't hide the tank's movement.
            float x = Game1.charActive.Image.Location.X - Get<Vector2>(G, "levelOffset").X;
            Frames(g.Game, 5, Keys.Right);
            Assert.True(Game1.charActive.Image.Location.X - Get<Vector2>(G, "levelOffset").X > x + 10, "the tank drives");
            // D leads back to Chester, the only other unlocked character.
            Press(g.Game, Keys.D);
            Assert.IsType<CharacterChester>(Game1.charActive);
        }

        [Fact]
        public void NoSwitchToALockedCharacterNorWhileDead()
        {
            g.EnterLevel("level1");
            Press(g.Game, Keys.RightControl);
            // With no other character unlocked, both switch keys leave Chester in place.
            Press(g.Game, Keys.D);
            Assert.IsType<CharacterChester>(Game1.charActive);
            Game1.lstCharacters[2].Locked = false;
            // Once a second character is unlocked, only the dead flag can stop the switch.
            Game1.charActive.Dead = true;
            Press(g.Game, Keys.RightControl);
            Assert.IsType<CharacterChester>(Game1.charActive);
        }

        [Fact]
        public void TheBumpersCycleTheActiveStylesWhichSetTheirModifiers()
        {
            // Style 3 is made active before entering, so the first bumper press reaches it.
            ActiveStyles.Add(3);
            g.EnterLevel("level1");
            Press(g.Game, Keys.RightShift);
            Assert.Equal(3, I("iStyle"));
            Assert.Equal("Lcd", Game1.bloom.Settings.Name);
            Assert.Equal(.8f, F("fStylePlatSpeed"));
            Assert.InRange(Get<int>(g.Game, "iStyleCounter"), 90, 100);
            Press(g.Game, Keys.RightShift);                  // 1 and 2 are locked: back to 0
            Assert.Equal(0, I("iStyle"));
            Assert.Equal(1f, F("fStylePlatSpeed"));
            Assert.Equal(3, I("iStyleSpecialCost"));
            // C also lands on 3, the only other active style.
            Press(g.Game, Keys.C);
            Assert.Equal(3, I("iStyle"));
        }

        [Fact]
        public void EachStyleStartsFromTheNeutralValuesAndKeepsTheShopsCheapSpecialsAndDropRate()
        {
            // Styles 5 and 7 are added along with both shop flags, so each style's values can be
            // checked with the extras applied.
            ActiveStyles.AddRange(new[] { 5, 7 });
            Set(G, "bCheapSpecials", true);
            Set(G, "bDropRatePlus", true);
            g.EnterLevel("level1");
            Assert.Equal(1, I("iStyleSpecialCost"));         // PLAIN's 3, halved
            Press(g.Game, Keys.RightShift);
            Assert.Equal(.63f, F("fStyleDropRate"), 3);      // BLUEPRINT and Drop Rate++
            Assert.Equal(2, I("iStyleSpecialCost"));
            Press(g.Game, Keys.RightShift);
            Assert.Equal(1.2f, F("fStyleEnemySpeed"));       // END
            Assert.Equal(1, I("iStyleExpBonus"));
            Assert.Equal(.7f, F("fStyleDropRate"), 3);
            Press(g.Game, Keys.RightShift);
            // Back on style 0: enemy speed 1, no exp bonus, cost 1 (3 halved), and the drop rate
            // still .7 under the shop flag.
            Assert.Equal(new object[] { 1f, 0, 1, .7f }, new object[] { F("fStyleEnemySpeed"), I("iStyleExpBonus"), I("iStyleSpecialCost"), F("fStyleDropRate") });
        }

        [Fact]
        public void TheCharactersAuraAndStepsShowAsEffectsThatPlayOutAndGo()
        {
            g.EnterLevel("level1");
            Frames(g.Game, 8, Keys.Right);
            // The newest effect with a row of 36 or above must sit at row 36 plus the character's
            // element.
            Sprite aura = Game1.lstEffects.Last(sp => sp != null && sp.CurrentRow >= 36);
            Assert.Equal(36 + Game1.charActive.ElementType, aura.CurrentRow);
            Assert.True(aura.DieAtEnd);
            // 25 idle frames are enough for the aura to play to its end and be marked for
            // deletion.
            Frames(g.Game, 25);
            Assert.True(aura.Delete);
        }

        [Fact]
        public void NumbersShowTheirDigitAndRiseUnusedCodesAddNothingAndTheRingWraps()
        {
            g.EnterLevel("level1");
            Vector2 v = new Vector2(640, 360) - Get<Vector2>(G, "levelOffset"); // mid-screen
            // Starting at the last slot tests the ring's wrap.
            Game1.iLastEffect = 199;
            Game1.AddEffect(103, v);                        // damage 3
            // The next slot wraps from 199 to 0.
            Assert.Equal(0, Game1.iLastEffect);
            Sprite number = Game1.lstEffects[199];
            // Code 103 gives row 34, frame 3.
            Assert.Equal(new[] { 34, 3 }, new[] { number.CurrentRow, number.CurrentFrame });
            Game1.AddEffect(112, v);                        // exp 2
            // Code 112 gives row 35, frame 2.
            Assert.Equal(new[] { 35, 2 }, new[] { LastEffect.CurrentRow, LastEffect.CurrentFrame });
            // Code 18 adds no effect: the index stays at 1.
            Game1.AddEffect(18, Vector2.Zero);
            Assert.Equal(1, Game1.iLastEffect);
            Frames(g.Game, 3);
            // The number rises 1 pixel per frame, so 3 frames move it 3 up.
            Assert.Equal(v.Y - 3, number.Location.Y);
        }

        [Fact]
        public void ExpFillsTheXpBarAndALevelUpRaisesTheAmmoAndShowsItsBanner()
        {
            g.EnterLevel("level1");
            Character c = Game1.charActive;
            int exp = c.Exp;
            try
            {
                c.Exp = 0;
                // Exp is set to 0 and recomputed, so the bar starts from the bottom of level 1.
                c.UpdateExp(0);
                int width = Game1.spXpFill.FrameWidth;
                Frames(g.Game, 4, Keys.Q);                     // the exp cheat: 2 a frame
                Assert.True(Game1.spXpFill.FrameWidth > width);
                // Zeroed so that the counter read below can only have been set by the level-up.
                Game1.iDrawAlertCounter = 0;
                Frames(g.Game, 4, Keys.Q);
                Assert.Equal(2, c.CurrentLevel);
                // At level 2 the ammo must be 7 and the alert type 10.
                Assert.Equal(7, c.Ammo);
                Assert.Equal(10, Game1.iDrawAlertType);
                int counter = Game1.iDrawAlertCounter;
                Frames(g.Game, 2);
                // The banner counter drops by one per frame.
                Assert.Equal(counter - 2, Game1.iDrawAlertCounter);
            }
            finally
            {
                c.Exp = exp;
                c.UpdateExp(0);
                Game1.iDrawAlertCounter = 0;
            }
        }

        [Fact]
        public void QueuedInfoPanelsHoldTheLevelUntilAEachDismissesThem()
        {
            g.EnterLevel("level1");
            Game1.AddDrawInfo(7);                           // as Global.UnlockCharacter does the first time
            // Two panels are queued, 7 then 2.
            Game1.AddDrawInfo(2);
            Vector2 offset = Get<Vector2>(G, "levelOffset");
            Frames(g.Game, 5, Keys.Right);
            // While a panel shows, holding Right doesn't scroll the level.
            Assert.Equal(offset, Get<Vector2>(G, "levelOffset"));
            Press(g.Game, Keys.X);
            // X dismisses the first panel and leaves 2 queued.
            Assert.Equal(new[] { 2 }, Panels);
            Press(g.Game, Keys.X);
            Assert.Empty(Panels);
            Frames(g.Game, 5, Keys.Right);
            // With the queue empty, Right scrolls the level again.
            Assert.NotEqual(offset, Get<Vector2>(G, "levelOffset"));
        }

        [Fact]
        public void BackslashTurnsEachBoughtModeOnAndOffAndNoModeNotBought()
        {
            string[] strModes = { "bRaveUnlocked", "bCollisionUnlocked", "bDeityUnlocked" };
            foreach (string s in strModes)
                Set(G, s, false);                               // nothing bought, whatever another test left
            g.EnterLevel("level1");
            try
            {
                // With nothing bought, the backslash turns on none of the three modes.
                Press(g.Game, Keys.OemPipe);
                Assert.False(Sprite.bRave || Sprite.bCollisionMode || Character.bDeity);
                Set(G, "bRaveUnlocked", true);                  // as the shop's Frosting-Rave Mode! and Deity Mode do
                Set(G, "bDeityUnlocked", true);
                Press(g.Game, Keys.OemPipe);
                // Only bought modes turn on, so collision mode stays off.
                Assert.True(Sprite.bRave && Character.bDeity);
                Assert.False(Sprite.bCollisionMode);
                // A second press turns the bought modes off again.
                Press(g.Game, Keys.OemPipe);
                Assert.False(Sprite.bRave || Character.bDeity);
            }
            finally
            {
                foreach (string s in strModes)
                    Set(G, s, false);
                // The three mode flags are statics, reset here so later tests start with them off.
                Sprite.bRave = Sprite.bCollisionMode = Character.bDeity = false;
            }
        }
    }
}
