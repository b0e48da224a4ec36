/*
 * A flying enemy in three variants that waits, then dives toward the player and climbs back.
 * HomingOffset doubles as the state flag: a Y of -250 means waiting, and 0 means diving.
 * SpecialUpdate starts a dive once the per-version delay has passed and the player is within 200
 * pixels horizontally. The dive ends when the enemy is more than 15 below the player, or when a
 * platform check returns nonzero; on a platform ending, versions 1 and 2 also spawn a bullet. Each
 * set of new limits is scaled by the global enemy speed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace ChesterClean
{
    public class EnemyFlyingSwooper : EnemyFlying
    {
        /// <summary>
        /// Counts updates since the last dive started or ended on a platform; both reset it to 0.
        /// It paces both the dive delay and the platform check that runs every third update.
        /// </summary>
        private int iCounter = 0;
        /// <summary>
        /// 0, 1 or any other value picks one of the three constructor setups. SpecialUpdate's dive
        /// branch tests 0, 1 and 2 explicitly.
        /// </summary>
        private int iVersion = 1;
        /// <summary>
        /// Number of updates to wait before diving: 90, 240 or 260 depending on the version.
        /// </summary>
        private int iAttackDelay = 0;

        public EnemyFlyingSwooper(Vector2 v2Location, int version)
            : base(v2Location)
        {
            iVersion = version;
            if (iVersion == 0)
            {
                // Version 0 is the only one that changes frames at the start of a dive: it waits
                // on frames 0 and 1 and dives on frames 2 and 3, all on row 2.
                iBstPage = 13;
                Exp = 3;
                iStartLife = 4;
                Power = 2;
                Image = new Sprite(Game1.t2Enemies["flying"], v2Location, 128, 128, 0, 2,  0.0025f);
                Image.FrameLast = 1;
                Accel = new Vector2(0.1f, 0.1f);
                MaxSpeed = new Vector2(4, 1);
                HomingOffset = new Vector2(0, -250);
                iAttackDelay = 90;

                ElementType = 2;
                Type = "flyingSwooper0";
            }
            else if (iVersion == 1)
            {
                iBstPage = 14;
                Image = new Sprite(Game1.t2Enemies["flying"], v2Location, 128, 128, 0, 1, 0.0025f);
                Image.FrameLast = 1;
                Accel = new Vector2(0.1f, 0.1f);
                MaxSpeed = new Vector2(4, 1);
                HomingOffset = new Vector2(0, -250);
                iAttackDelay = 240;

                ElementType = 2;
                iStartLife = 3;
                Power = 2;
                Type = "flyingSwooper1";
            }
            else
            {
                // Any version other than 0 or 1 gets this setup: frames 2 and 3 of row 1, higher
                // limits of (6, 3), 5 life and power 3.
                iBstPage = 15;
                Image = new Sprite(Game1.t2Enemies["flying"], v2Location, 128, 128, 2, 1, 0.0025f);
                Image.FrameLast = 3;
                Accel = new Vector2(0.1f, 0.1f);
                MaxSpeed = new Vector2(6, 3);
                HomingOffset = new Vector2(0, -250);
                iAttackDelay = 260;
                ElementType = 2;
                iStartLife = 5;
                Power = 3;
                Type = "flyingSwooper2";
            }
            Image.Collide = true;
            Image.CollideHeight = 75;
            Image.CollideWidth = 50;
            Image.Origin = new Vector2(0, -5);
            Image.FrameDelay = 5;

            Image.Speed = new Vector2(0, 0);
            // The per-version limits are scaled here once. Each later reassignment in
            // SpecialUpdate scales its new values in the same way.
            MaxSpeed *= Global.fEnemySpeed;
            Accel *= Global.fEnemySpeed;

            iLife = iStartLife;
            Invincible = false;
            Image.ActiveDist = 0;
            SetRaveColor();
        }

        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
           
            iCounter++;
            // For example, version 0 at X 500 with levelOffset.X of -100, against a player at X
            // 300: |500 - 100 - 300| = 100, which is under 200, so once the counter reaches 90 it
            // dives.
            if (HomingOffset.Y == -250 && iCounter >= iAttackDelay && Math.Abs(Image.Location.X + Global.levelOffset.X - chester.Image.Location.X) < 200)
            {
                // Because 0 is divisible by 3, the platform check below runs in this same update,
                // with HomingOffset already at 0.
                iCounter = 0;
                if (iVersion == 0)
                {
                    Image.FrameFirst = 2;
                    Image.FrameLast = 3;
                    Accel = new Vector2(1.0f, 1.5f);
                    MaxSpeed = new Vector2(8, 10);
                    HomingOffset = new Vector2(0, 0);
                    SoundMan.PlaySound(SoundMan.SOUND_ENEMY, "enemy_flySmall", (int)(Image.Location.X + Global.levelOffset.X));
                }
                else if (iVersion == 1)
                {
                    Accel = new Vector2(0.5f, 2.0f);
                    MaxSpeed = new Vector2(8, 10);
                    HomingOffset = new Vector2(0, 0);
                    SoundMan.PlaySound(SoundMan.SOUND_ENEMY, "enemy_flyMed", (int)(Image.Location.X + Global.levelOffset.X));
                }
                else if (iVersion == 2)
                {
                    Accel = new Vector2(0.5f, 1.0f);
                    MaxSpeed = new Vector2(4, 6);
                    HomingOffset = new Vector2(0, 0);
                    SoundMan.PlaySound(SoundMan.SOUND_ENEMY, "enemy_flyLarge", (int)(Image.Location.X + Global.levelOffset.X));
                }
                MaxSpeed *= Global.fEnemySpeed;
                Accel *= Global.fEnemySpeed;
            }
            Fly(chester);
            AnimationCheck();
            // Ends a dive once the enemy's level-adjusted Y is more than 15 below the player's,
            // without resetting the counter. Every version goes back to limits of (6, 3), so
            // versions 0 and 1 move faster after their first dive than the (4, 1) they started
            // with.
            if (HomingOffset.Y == 0 && Image.Location.Y + Global.levelOffset.Y - 15 > chester.Image.Location.Y)
            {
                Image.FrameFirst = iVersion == 2 ? 2 : 0;
                Image.FrameLast = iVersion == 2 ? 3 : 1;
                Accel = new Vector2(0.1f, 0.1f) * Global.fEnemySpeed;
                MaxSpeed = new Vector2(6, 3) * Global.fEnemySpeed;
                HomingOffset = new Vector2(0, -250);
            }
            // While waiting, the platform check's result is ignored. While diving, a nonzero
            // result ends the dive.
            if (iCounter % 3 == 0)
            {
                if (HomingOffset.Y != 0)
                {
                    CheckPlatforms(chester, true);
                }
                else if (CheckPlatforms(chester, false) != 0)
                {
                    // Ending the dive on a platform resets the counter and restores the waiting
                    // settings; only version 0 also resets its frames. Versions 1 and 2 call
                    // AddBullets with codes 9 and 10, 64 pixels right of the image location and
                    // with a zero direction. Every version adds effect 3 at (64, 128) from the
                    // location.
                    iCounter = 0;
                    if (iVersion == 0)
                    {
                        Image.FrameFirst = 0;
                        Image.FrameLast = 1;
                        Accel = new Vector2(0.1f, 0.1f);
                        MaxSpeed = new Vector2(6, 3);
                        HomingOffset = new Vector2(0, -250);
                    }
                    else if (iVersion == 1)
                    {
                        Accel = new Vector2(0.1f, 0.1f);
                        MaxSpeed = new Vector2(6, 3);
                        HomingOffset = new Vector2(0, -250);
                        Game1.AddBullets(false, 9, 0, Image.Location + new Vector2(64, 0), Vector2.Zero, ElementType);
                    }
                    else if (iVersion == 2)
                    {
                        Accel = new Vector2(0.1f, 0.1f);
                        MaxSpeed = new Vector2(6, 3);
                        HomingOffset = new Vector2(0, -250);
                        Game1.AddBullets(false, 10, 0, Image.Location + new Vector2(64, 0), Vector2.Zero, ElementType);
                    }
                    MaxSpeed *= Global.fEnemySpeed;
                    Accel *= Global.fEnemySpeed;
                    Game1.AddEffect(3, Image.Location + new Vector2(64, 128));
                    
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch, Color cOverlay)
        {
            // Adds nothing to the base drawing.
            base.Draw(spriteBatch, cOverlay);
        }
    }
}
