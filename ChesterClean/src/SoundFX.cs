/*
 * Wraps a SoundEffect in one of two modes. Unlimited sounds fire-and-forget copies with volume
 * scaled by volMod and screen visibility, and pitch shifted by SoundMan.fPitchMod. Limited sounds
 * own a single looping instance that starts once and stays on until Stop or Pause clears bPlayed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;

namespace ChesterClean {
	public class SoundFX {
		private SoundEffect seSound;
		private SoundEffectInstance seiInstance;

		private float fPitch = 0;
		private float fVolume = 1;
		private bool bLimit = false;
		/// <summary>
		/// Blocks a limited sound from restarting while its loop is already playing.
		/// </summary>
		private bool bPlayed = false;
		private TimeSpan tsLength = new TimeSpan();

		private GameTime gameTime = new GameTime();

		public SoundFX(SoundEffect sound, float pitch, float volume, bool limit) {
			seSound = sound;
			fPitch = pitch;
			fVolume = volume;
			bLimit = limit;

			// Only limited sounds create an instance, so seiInstance stays null otherwise.
			if (bLimit) {
				seiInstance = seSound.CreateInstance();
				seiInstance.Volume = volume;

				seiInstance.IsLooped = true;
			}
		}

		public bool Limit { get { return bLimit; } }

		public void SetVolume(float fVol) {
			// Unlimited sounds ignore this; their volume is set on each Play.
			if (bLimit) seiInstance.Volume = fVol;
		}

		public void Stop() {
			// The empty catch also covers unlimited sounds, whose null instance makes this call
			// throw.
			try {
				seiInstance.Stop(true);

				bPlayed = false;
			}
			catch { }
		}

		public void Pause() {
			try {
				seiInstance.Pause();

				bPlayed = false;
			}
			catch { }
		}

		public void Play(int volMod, float pan, bool onScreen) {
			// volMod is in tenths: 10 gives fVolume itself. Off screen the result is cut to 15%,
			// so fVolume 1 and volMod 10 give 0.15.
			if (!bLimit) {
				if (onScreen)
					seSound.Play((fVolume * (volMod / 10f)),
					fPitch - SoundMan.fPitchMod,
					pan);
				else
					seSound.Play(fVolume * 0.15f * (volMod / 10f),
					fPitch - SoundMan.fPitchMod,
					pan);
			}
			else if (bLimit && !bPlayed) {
				// A limited sound uses the instance's volume and ignores volMod, pan and onScreen.
				bPlayed = true;

				seiInstance.Play();
			}
		}

		public void Play(float vol, float pitch, float pan) {
			// Plays straight from the given values, ignoring fVolume, fPitch and the limit mode.
			seSound.Play(vol, pitch, pan);
		}
	}
}
