/*
 * Platform trap that stays idle until the player touches it or Activate is called, then runs a
 * 150-update countdown. It shows frames 1 to 2 while arming, then frames 3 to 5 with HitChar on
 * from count 40 down to 21, so contact deals 2 damage. After that it returns to frame 0 and goes
 * idle. It is invincible, and with HitChar off it is harmless and skips bullet checks.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    public class EnemyTrapPlat : Enemy
    {
        /// <summary>
        /// Countdown from 150 driven by SpecialUpdate; state changes happen at 40, 20 and 0.
        /// </summary>
        private int iCounter = 0;
        private bool bActive = false;

        public EnemyTrapPlat(Vector2 v2Location, int type, int direction, bool bSave)
            : base(v2Location)
        {
            iBstPage = 34;

            Save = bSave;
            Revive = bSave;

            // Each instance bumps a global count and adds a tiny layer-depth offset, so
            // overlapping traps sort consistently.
            Global.iEnemyCount++;
            Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 128, 128, 0, 9, 0.0026f + Global.iEnemyCount / 100000f);
            Type = "trapPlat";
            Image.Collide = true;
            Image.CollideHeight = 55;
            Image.CollideWidth = 115;
            Image.Origin = Vector2.Zero;

            Image.FrameDelay = 5;
            Image.Loop = false;
            Image.ActiveDist = 0.5f;

            Image.Speed = Vector2.Zero;

            iStartLife = 1;
            Invincible = true;
            HitChar = false;
            Power = 2;
            iLife = iStartLife;
        }

        public override void Reset()
        {
            bActive = false;
            iCounter = 0;
            base.Reset();
        }

        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            if (bActive)
            {
                iCounter--;
                // Count 40 comes 110 updates after triggering: the trap starts hurting and loops
                // its attack frames.
                if (iCounter == 40)
                {
                    HitChar = true;
                    Image.FrameDelay = 3;
                    Image.CurrentFrame = 3;
                    Image.FrameFirst = 3;
                    Image.FrameLast = 5;
                    Image.Loop = true;
                    SoundMan.PlaySound(Global.SFX, "sound_pauseOn", (int)(Image.Location.X + Global.levelOffset.X));
                }
                else if (iCounter == 20)
                {
                    HitChar = false;
                    Image.CurrentFrame = 0;
                    Image.FrameFirst = 0;
                    Image.FrameLast = 0;
                    SoundMan.PlaySound(Global.SFX, "sound_pauseOff", (int)(Image.Location.X + Global.levelOffset.X));
                }
                else if (iCounter == 0)
                {
                    bActive = false;
                    Image.CurrentFrame = 0;
                    Image.FrameFirst = 0;
                    Image.FrameLast = 0;
                }
            }
        }

        public override void SpecialCollision(Character chester)
        {
            // Contact triggers only an idle trap, and its sound has no position argument, unlike
            // the one in Activate.
            if (!bActive)
            {
                SoundMan.PlaySound(Global.SFX, "sound_pauseMove");

                bActive = true;
                iCounter = 150;
                Image.CurrentFrame = 1;
                Image.FrameFirst = 1;
                Image.FrameLast = 2;
                Image.FrameCounter = 0;
                Image.FrameDelay = 220;
                Image.Loop = false;
                base.SpecialCollision(chester);
            }
        }

        public override void Activate()
        {
            // External trigger; it arms the same countdown as contact and plays the sound at the
            // trap's screen X.
            if (!bActive)
            {
                bActive = true;
                iCounter = 150;
                Image.CurrentFrame = 1;
                Image.FrameFirst = 1;
                Image.FrameLast = 2;
                Image.FrameCounter = 0;
                Image.FrameDelay = 220;
                Image.Loop = false;

                SoundMan.PlaySound(Global.SFX, "sound_pauseMove", (int)(Image.Location.X + Global.levelOffset.X));
            }
        }

    }
}
