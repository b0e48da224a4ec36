/*
 * Drives SoundMan the way the game does and checks the result inside MonoGame's audio objects.
 * Playing reads the private list of instances that SoundEffectInstancePool is currently playing.
 * Engine reads SoundMan's XACT AudioEngine, and Loop fetches the instance behind a variant sound.
 * Tests reach menus by setting the game state, Game1.strActiveMenu and the menu's Selection, then
 * advance frames with keys held. Volumes and the sound-test flag are put back in finally blocks
 * because other test classes share these statics.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ChesterClean;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static Chester.Tests.Harness;

namespace Chester.Tests
{
    // SoundMan as the game calls it: effects, XACT songs, volumes and the sound test (silent placeholder sounds)
    [Collection("ChesterClean")]
    public class SoundTests
    {
        readonly ChesterCleanGame g;
        public SoundTests(ChesterCleanGame game) { g = game; }

        static readonly System.Type Global = typeof(Game1).Assembly.GetType("ChesterClean.Global");
        /// <summary>
        /// This depends on MonoGame's private field name; its entries are cast to
        /// SoundEffectInstance below.
        /// </summary>
        static IList Playing { get { return Get<IList>(typeof(SoundEffect).Assembly.GetType("Microsoft.Xna.Framework.Audio.SoundEffectInstancePool"), "_playingInstances"); } }
        static AudioEngine Engine { get { return Get<AudioEngine>(typeof(SoundMan), "aeSongs"); } }
        static SoundEffectInstance Loop(string strSound)
        {
            // soundsVariant maps a sound name to an object array whose element 0 holds
            // seiInstance; a non-array entry passes null to Get.
            return Get<SoundEffectInstance>(Get<IDictionary>(typeof(SoundMan), "soundsVariant")[strSound] is object[] a ? a[0] : null, "seiInstance");
        }

        /// <summary>
        /// A frame with the key held and then one with it released, so the menu sees exactly one
        /// new press.
        /// </summary>
        void Press(Keys k) { Frames(g.Game, 1, k); Frames(g.Game, 1); }

        Menu Open(string strMenu, int iSelection)
        {
            g.State = Game1.GameState.Menu;
            Game1.strActiveMenu = strMenu;
            Menu m = Get<Dictionary<string, Menu>>(g.Game, "dictMenus")[strMenu];
            // Selection picks the menu row that the following key press acts on.
            m.Selection = iSelection;
            return m;
        }

        [Fact]
        public void EffectsPlayAVersionPannedAtTheSoundVolumeAndLimitSoundsLoopUntilStopped()
        {
            SoundMan.iSoundVolume = 6;
            // The pool's count is taken first, so the test can require exactly one new instance.
            int n = Playing.Count;
            SoundMan.PlaySound(1, "chester_step", 0);
            SoundEffectInstance sei = (SoundEffectInstance)Playing[Playing.Count - 1];
            Assert.Equal(n + 1, Playing.Count);
            // The effect name ends in 1, 2 or 3, so PlaySound chose one numbered version of
            // chester_step.
            Assert.Matches(@"chester_step[123]$", Get<SoundEffect>(sei, "_effect").Name);
            // A third argument of 0 gives a pan of -1, full left; a volume of 6 gives 0.6, the
            // level divided by 10.
            Assert.Equal(-1f, sei.Pan);
            Assert.Equal(.6f, sei.Volume, 3);

            SoundMan.PlaySound(1, "sound_waterUnder");
            Assert.True(Loop("sound_waterUnder").IsLooped);
            Assert.Equal(SoundState.Playing, Loop("sound_waterUnder").State);
            SoundMan.StopSound("sound_waterUnder");
            Assert.NotEqual(SoundState.Playing, Loop("sound_waterUnder").State);

            // The test only needs this call to return without throwing.
            SoundMan.PlaySound(1, "no_such_sound");            // caught
        }

        [Fact]
        public void PressStartPlaysTheMenuSongInTheMusicCategory()
        {
            g.State = Game1.GameState.PressStart;
            Game1.strPopup = "";
            Frames(g.Game, 1, Keys.Enter);
            // The last entry in ActiveCues is the cue started by the Enter press.
            Cue cue = (Cue)Get<IList>(Engine, "ActiveCues")[Get<IList>(Engine, "ActiveCues").Count - 1];
            Frames(g.Game, 1);
            Assert.Equal("song_chestersPad", cue.Name);
            Assert.True(Get<bool>(cue, "_played"));
            // The cue's current sound belongs to the Music category, so the music volume setting
            // governs it.
            Assert.Contains(Get<object>(cue, "_curSound"), Get<IList>(Engine.GetCategory("Music"), "_sounds").Cast<object>());
        }

        [Fact]
        public void TheSoundMenuStepsTheVolumesWithin0To10AndAppliesThem()
        {
            try
            {
                SoundMan.iSoundVolume = 9;
                Open("Sound", 0);   // SoundLevel
                Press(Keys.Right);
                // 9 plus one step gives 10; a second Right keeps it at 10, the upper bound.
                Assert.Equal(10, SoundMan.iSoundVolume);
                Press(Keys.Right);
                Assert.Equal(10, SoundMan.iSoundVolume);
                // The already-playing loop picks up the new level at once: 10 / 10 = 1.
                Assert.Equal(1f, Loop("sound_waterUnder").Volume);

                SoundMan.iMusicVolume = 1;
                Open("Sound", 1);   // MusicLevel
                Press(Keys.Left);
                Press(Keys.Left);
                // 1 minus two steps stops at 0, the lower bound, and the Music category volume
                // becomes 0.
                Assert.Equal(0, SoundMan.iMusicVolume);
                Assert.Equal(0f, Get<float[]>(Engine.GetCategory("Music"), "_volume")[0]);

                SoundMan.iMusicVolume = 3;
                Open("Options", 0);   // LevelSelect: on its way to the map the menu calls SetSongVolume
                Press(Keys.X);
                Assert.Equal(Game1.GameState.Map, g.State);
                // A music level of 3 is applied as 3 / 10 = 0.3.
                Assert.Equal(.3f, Get<float[]>(Engine.GetCategory("Music"), "_volume")[0], 3);
            }
            finally
            {
                SoundMan.iSoundVolume = 6;
                SoundMan.iMusicVolume = 6;
                // The restored level is pushed into the Music category so later tests hear the
                // default.
                SoundMan.SetSongVolume();
            }
        }

        [Fact]
        public void TheSoundTestPlaysSoundNInSoundNameOrder()
        {
            try
            {
                // The sound-test row only works with this flag set; the finally block clears it
                // again.
                Set(Global, "bSoundTestUnlocked", true);
                Menu m = Open("Sound", 2);   // PlaySound
                Set(m, "iSoundTestIndex", 0);
                Press(Keys.Left);   // wraps to the last sound
                Assert.Equal(SoundMan.NumberSounds() - 1, Get<int>(m, "iSoundTestIndex"));
                // From the last index, two Right presses wrap to 0 and then 1.
                Press(Keys.Right);
                Press(Keys.Right);
                Frames(g.Game, 1, Keys.X);   // the pool lets go of finished sounds only on the next frame
                // The expected name is the xact asset path plus SoundName(1) with variant suffix
                // 1.
                Assert.Contains("Sound\\xact\\" + SoundMan.SoundName(1) + "1", Playing.Cast<SoundEffectInstance>().Select(sei => Get<SoundEffect>(sei, "_effect").Name));
                Frames(g.Game, 1);
            }
            finally
            {
                Set(Global, "bSoundTestUnlocked", false);
            }
        }
    }
}
