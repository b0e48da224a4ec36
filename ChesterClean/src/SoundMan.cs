/*
 * Loads and plays game audio. At start-up, sound effects are read from an XML list into a table of
 * SoundFX variant arrays keyed by cue name, while songs go through an XACT audio engine, wave bank
 * and sound bank. Volume levels are integers from 0 to 10 held in static fields and divided by ten
 * when applied. Callers play effects by cue name, with a screen x position turned into stereo pan,
 * or by position in the table for the sound test. LoadSounds must run before the members that use
 * the effect table or the music category it fills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace ChesterClean
{
    public class SoundMan
    {
        static AudioEngine aeSongs;
        static WaveBank wbSongs;
        static SoundBank sbSongs;

        static AudioCategory acSongs;
        private static Dictionary<string, SoundFX> sounds = new Dictionary<string, SoundFX>();
        /// <summary>
        /// Maps each cue name to its loaded variants, and one variant is picked at random per play.
        /// The enumeration order of this table also supplies the numeric indexes used by the sound
        /// test.
        /// </summary>
        private static Dictionary<string, SoundFX[]> soundsVariant = new Dictionary<string, SoundFX[]>();

        public static float fPitchMod = 0;

        /// <summary>
        /// Volume steps run from 0 to 10; the default of 6 gives a factor of 0.6.
        /// </summary>
        public static int iSoundVolume = 6;
        public static int iMusicVolume = 6;
        public const int SOUND_PLAYER = 1, SOUND_ENEMY = 2; //iType of PlaySound: 0 song, 1 player sound, 2 enemy sound

        /// <summary>
        /// Each Sound element needs Cue, File, Versions, Pitch, Volume and Limit children, and an
        /// empty Cue falls back to the File value. Versions counts numbered assets: with 3, the
        /// File name suffixed 1, 2 and 3 is loaded. Pitch and Volume are parsed with the invariant
        /// culture, so a decimal point reads the same on every locale. A repeated cue name makes
        /// Dictionary.Add throw.
        /// </summary>
        public static void LoadSounds(ContentManager Content)
        {
            XDocument sfx = XDocument.Load("Content/Sound/SoundData.xml");

            var soundData = from e in sfx.Descendants("Sound")
                                  select new
                                  {
                                      cue = e.Element("Cue").Value,
                                      file = e.Element("File").Value,
                                      versions = e.Element("Versions").Value,
                                      pitch = e.Element("Pitch").Value,
                                      volume = e.Element("Volume").Value,
                                      limit = e.Element("Limit").Value
                                  };

            foreach (var sound in soundData)
            {
                string cue;
                if (sound.cue.Equals(""))
                    cue = sound.file;
                else
                    cue = sound.cue;

                int index = 0;
                int numVersions = int.Parse(sound.versions);
                SoundFX[] sfxs = new SoundFX[numVersions];

                while (index < numVersions)
                {
                    sfxs[index] = new SoundFX(Content.Load<SoundEffect>("Sound\\xact\\" + sound.file + (index + 1).ToString()), float.Parse(sound.pitch, System.Globalization.CultureInfo.InvariantCulture), float.Parse(sound.volume, System.Globalization.CultureInfo.InvariantCulture), bool.Parse(sound.limit));

                    index++;
                }

                soundsVariant.Add(cue, sfxs);
            }

            aeSongs = new AudioEngine("Content\\Sound\\xact\\songs.xgs");
            wbSongs = new WaveBank(aeSongs, "Content\\Sound\\xact\\wbSongs.xwb");
            sbSongs = new SoundBank(aeSongs, "Content\\Sound\\xact\\sbSongs.xsb");
            acSongs = aeSongs.GetCategory("Music");

            // The music category starts at 0.6, which matches the default iMusicVolume of 6.
            acSongs.SetVolume(0.6f);
        }
        public static void SetSongVolume(float fVol)
        {
            acSongs.SetVolume(fVol);
        }
        /// <summary>
        /// Applies the stored levels: music goes to the song category, and the effects level goes
        /// only to the first variant of each cue.
        /// </summary>
        public static void SetSongVolume()
        {
            acSongs.SetVolume(iMusicVolume / 10f);

            for (int i = 0; i < soundsVariant.Count(); i++)
            {
                soundsVariant.ElementAt(i).Value[0].SetVolume(iSoundVolume / 10f);
            }
        }
        /// <summary>
        /// An adjust of 0 lowers and 1 raises the level by one step within 0..10; any other value
        /// leaves the level unchanged but still reapplies it.
        /// </summary>
        public static void AdjustVolume(string strType, int adjust)
        {
            if (strType.Equals("Sound"))
            {
                if (adjust == 0 && iSoundVolume > 0)
                    iSoundVolume--;
                else if (adjust == 1 & iSoundVolume < 10)
                    iSoundVolume++;

                for (int i = 0; i < soundsVariant.Count(); i++)
                {
                    soundsVariant.ElementAt(i).Value[0].SetVolume(iSoundVolume / 10f);
                }
            }
            else if (strType.Equals("Music"))
            {
                if (adjust == 0 && iMusicVolume > 0)
                    iMusicVolume--;
                else if (adjust == 1 & iMusicVolume < 10)
                    iMusicVolume++;

                acSongs.SetVolume(iMusicVolume / 10f);
            }
        }

        /// <summary>
        /// Sound test playback by table position with centred pan. A cue whose first variant has
        /// Limit set is skipped, and Random.Next's exclusive upper bound lets any variant be
        /// picked.
        /// </summary>
        public static void PlaySound(int iSound)
        {
            Random rnd = new Random();

            string strCue = soundsVariant.ElementAt(iSound).Key;
            if (!soundsVariant[strCue][0].Limit)
                soundsVariant[strCue][rnd.Next(0, soundsVariant[strCue].Length)].Play(iSoundVolume, 0, true);
        }
        public static int NumberSounds()
        {
            return soundsVariant.Count();
        }
        public static string SoundName(int iSound)
        {
            return soundsVariant.ElementAt(iSound).Key;
        }
        /// <summary>
        /// An iType of 0 plays an XACT song cue, 1 or 2 plays an effect panned by xLoc, and any
        /// other type does nothing. For positions outside -20..1300, Play gets false as its last
        /// argument. Unknown cue names throw inside the try and are silently ignored.
        /// </summary>
        public static void PlaySound(int iType, string strSound, int xLoc)
        {
            switch (iType)
            {
                case 0: //songs
                    sbSongs.PlayCue(strSound);
                    break;
                case 1:
                case 2: //sound w panning
                    try
                    {
                        float fPan = DeterminePan(xLoc);
                        Random rnd = new Random();

                        if (xLoc < -20 || xLoc > 1300)
                            soundsVariant[strSound][rnd.Next(0, soundsVariant[strSound].Length)].Play(iSoundVolume, fPan, false);
                        else
                            soundsVariant[strSound][rnd.Next(0, soundsVariant[strSound].Length)].Play(iSoundVolume, fPan, true);
                    }
                    catch
                    {
                    }
                    break;
            }
        }
        /// <summary>
        /// Pauses every variant of a cue; an unknown name is ignored by the empty catch.
        /// </summary>
        public static void StopSound(string strSound)
        {
            try
            {
                foreach (SoundFX sfx in soundsVariant[strSound])
                    sfx.Pause();
            }
            catch
            {
            }
        }
        /// <summary>
        /// 640 is the middle of the 0..1280 range, which DeterminePan maps to 0, a centred pan.
        /// </summary>
        public static void PlaySound(int iType, string strSound)
        {
            PlaySound(iType, strSound, 640);
        }
        /// <summary>
        /// Clamps x to 0..1280 and maps it linearly at 1/640 per pixel onto -1..1: 0 gives -1, 640
        /// gives 0 and 1280 gives 1.
        /// </summary>
        private static float DeterminePan(int xLoc)
        {
            if (xLoc < 0)
                xLoc = 0;
            else if (xLoc > 1280)
                xLoc = 1280;

            return xLoc * 0.0015625f - 1f;
        }
    }
}
