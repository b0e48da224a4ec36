/*
 * Crusher enemy that waits at its spot and slams in one of four directions when Chester lines up
 * in front of it. It stops on hitting a platform, pauses, then slides back to where it started.
 * SpecialUpdate runs this cycle as a state machine over bIdle, bFalling and iRiseCounter. Idle
 * checks alignment and calls Crush, falling calls CheckPlatforms until that calls EndCrush, the
 * countdown then calls Rise, and the last branch waits for the return past iStartLoc to go idle
 * again. Direction codes are 0 up, 1 right, 2 down and 3 left.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    public class EnemyCrush : Enemy
    {
        /// <summary>
        /// Slam speed; Rise moves at a third of it, e.g. 10 and about 3.33 when Global.fEnemySpeed
        /// is 1.
        /// </summary>
        protected float fSpeed;

        protected int iDirection;

        /// <summary>
        /// Updates left before rising; EndCrush sets it to 30, and zero means no wait is pending.
        /// </summary>
        protected int iRiseCounter;

        /// <summary>
        /// Starting Y for up and down crushers and starting X for left and right ones, truncated to
        /// int; the return stops once the sprite passes back over it.
        /// </summary>
        protected int iStartLoc;

        protected bool bFalling;
        protected bool bIdle;

        public EnemyCrush(Vector2 v2Location, int direction, bool bSave)
            : base(v2Location)
        {
            Save = bSave;
            Revive = bSave;

            iDirection = direction;

            iBstPage = 49;
            Exp = 2;
            iStartLife = 6;
            Power = 2;

            Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 9, 13, 0.0025f);
            ElementType = 0;
            Image.FrameLast = 10;
            Image.FrameDelay = 7;
            Image.Origin = new Vector2(32, 32);

            fSpeed = 10 * Global.fEnemySpeed;

            bFalling = false;
            bIdle = true;

            iRiseCounter = 0;

            bInvincible = true;

            // Up crushers are flipped vertically and sideways ones rotated by about a quarter
            // turn, so one sprite strip serves all four directions.
            switch (direction)
            {
                case 0: spImage.Effect = Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipVertically; iStartLoc = (int)v2Location.Y; Type = "crushUp"; break;
                case 1: spImage.Rotation = -1.58f; iStartLoc = (int)v2Location.X; Type = "crushRight"; break;
                case 2: iStartLoc = (int)v2Location.Y; Type = "crushDown"; break;
                case 3: spImage.Rotation = 1.58f; iStartLoc = (int)v2Location.X; Type = "crushLeft"; break;
            }

            Image.Collide = true;
            Image.CollideHeight = 45;
            Image.CollideWidth = 45;
            spImage.DrawCol = true;

            iLife = iStartLife;

            SetRaveColor();
        }

        public override void Reset()
        {
            // Clears movement and the pause and puts the crusher back in the idle state before the
            // base reset.
            spImage.Speed = Vector2.Zero;
            iRiseCounter = 0;
            bIdle = true;
            bFalling = true;

            base.Reset();
        }

        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            if (bIdle)
            {
                switch (iDirection)
                {
                    case 0:

                        // Triggers when the crusher position, shifted by Global.levelOffset and 48
                        // pixels, is within 25 pixels of Chester across the slam axis and Chester
                        // lies on the slam side. For example, 300 - 48 = 252 against Chester at
                        // 270 gives 18, which triggers. Cases 1 to 3 apply the same test on the
                        // other axes.
                        if (Math.Abs(Image.Location.X + Global.levelOffset.X - 48 - chester.Image.Location.X) < 25 && Image.Location.Y + Global.levelOffset.Y > chester.Image.Location.Y)
                        {
                            Crush();
                        } break;

                    case 1:

                        if (Math.Abs(Image.Location.Y + Global.levelOffset.Y - 48 - chester.Image.Location.Y) < 25 && Image.Location.X + Global.levelOffset.X < chester.Image.Location.X)
                        {
                            Crush();
                        } break;

                    case 2:

                        if (Math.Abs(Image.Location.X + Global.levelOffset.X - 48 - chester.Image.Location.X) < 25 && Image.Location.Y + Global.levelOffset.Y < chester.Image.Location.Y)
                        {
                            Crush();
                        } break;

                    case 3:

                        if (Math.Abs(Image.Location.Y + Global.levelOffset.Y - 48 - chester.Image.Location.Y) < 25 && Image.Location.X + Global.levelOffset.X > chester.Image.Location.X)
                        {
                            Crush();
                        } break;
                }
            }
            else if (bFalling)
            {
                // Keeps moving at slam speed until CheckPlatforms finds a hit and calls EndCrush.
                CheckPlatforms();
            }
            else if (iRiseCounter > 0)
            {
                iRiseCounter--;

                // Rise starts on the update where the countdown reaches zero.
                if (iRiseCounter == 0)
                    Rise();
            }
            else
            {
                // Rising: each case stops once the sprite is back past the start, on the side
                // opposite the slam, and restores idle so alignment is tested again.
                switch (iDirection)
                {
                    case 0:
                        if (spImage.Location.Y >= iStartLoc)
                        {
                            spImage.Speed = Vector2.Zero;
                            bIdle = true;
                        }
                        break;

                    case 1:

                        if (spImage.Location.X <= iStartLoc)
                        {
                            spImage.Speed = Vector2.Zero;
                            bIdle = true;
                        }
                        break;

                    case 2:
                        if (spImage.Location.Y <= iStartLoc)
                        {
                            spImage.Speed = Vector2.Zero;
                            bIdle = true;
                        }
                        break;

                    case 3:

                        if (spImage.Location.X >= iStartLoc)
                        {
                            spImage.Speed = Vector2.Zero;
                            bIdle = true;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Switches to the slam frames 11-12 and sets the velocity along the direction code.
        /// </summary>
        private void Crush()
        {
            spImage.CurrentFrame = 11;
            spImage.FrameFirst = 11;
            spImage.FrameLast = 12;

            bIdle = false;
            bFalling = true;

            switch (iDirection)
            {
                case 0: spImage.Speed = new Vector2(0, -fSpeed); break;
                case 1: spImage.Speed = new Vector2(fSpeed, 0); break;
                case 2: spImage.Speed = new Vector2(0, fSpeed); break;
                case 3: spImage.Speed = new Vector2(-fSpeed, 0); break;
            }
        }

        /// <summary>
        /// Return frames 9-10, moving opposite to Crush at a third of the speed; bFalling is
        /// already false and iRiseCounter is zero, so SpecialUpdate's last branch takes over.
        /// </summary>
        private void Rise()
        {
            spImage.FrameFirst = 9;
            spImage.FrameLast = 10;


            switch (iDirection)
            {
                case 0: spImage.Speed = new Vector2(0, fSpeed / 3); break;
                case 1: spImage.Speed = new Vector2(-fSpeed / 3, 0); break;
                case 2: spImage.Speed = new Vector2(0, -fSpeed / 3); break;
                case 3: spImage.Speed = new Vector2(fSpeed / 3, 0); break;
            }
        }

        /// <summary>
        /// Stops the crusher, shows the impact frames, spawns effect 3 at its location and starts
        /// the 30-update pause before Rise.
        /// </summary>
        private void EndCrush()
        {
            spImage.CurrentFrame = 13;
            spImage.FrameFirst = 14;
            spImage.FrameLast = 15;

            bFalling = false;
            iRiseCounter = 30;

            Game1.AddEffect(3, spImage.Location);

            spImage.Speed = Vector2.Zero;
        }

        /// <summary>
        /// Checks only active platforms whose Solid is 0 or 1. Collision code 4 ends the slam on
        /// any of them, while codes 1, 2 and 3 end it only when iSolid is 1; the loop stops at the
        /// first hit.
        /// </summary>
        public void CheckPlatforms()
        {
            for (int i = 0; i < Game1.lstActivePlats.Count; i++)
            {
                Platform plat = Game1.lstActivePlats[i];

                if (plat.Image.Active && (plat.Solid == 1 || plat.Solid == 0))
                {
                    Rectangle platBox = plat.Image.BoundBox();

                    int iLoc = Phys.Collide(Image.BoundBox(), platBox);

                    if (iLoc == 4 || (iLoc == 3 && plat.iSolid == 1) || (iLoc == 1 && plat.iSolid == 1) || (iLoc == 2 && plat.iSolid == 1))
                    {
                        EndCrush();
                        break;
                    }
                }
            }
        }
    }
}
