/*
 * A flying enemy that homes on a point offset from the player and rebounds off platforms. Each
 * frame SpecialUpdate calls Fly, which applies the acceleration chosen on the previous call,
 * clamps the speed, then picks a new acceleration from the player's position. Every third frame
 * CheckPlatforms pushes the sprite out of solid platforms and reverses the matching speed
 * component. v2SpeedMod carries the acceleration between Fly calls, so steering lags one frame
 * behind the player.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    public class EnemyFlying : Enemy
    {
        private bool bFalling = false;

        /// <summary>
        /// Fly sets this to plus or minus Accel on each axis, and it is added to the speed on the
        /// next Fly call.
        /// </summary>
        private Vector2 v2SpeedMod = Vector2.Zero;

        public Vector2 Accel
        {
            get { return v2Accel; }
            set { v2Accel = value; }
        }
        /// <summary>
        /// At 0.1 per frame, swinging the X speed from -4 to 4 takes 80 frames.
        /// </summary>
        private Vector2 v2Accel = new Vector2(.1f, .150f);

        public Vector2 MaxSpeed
        {
            get { return v2MaxSpeed; }
            set { v2MaxSpeed = value; }
        }
        private Vector2 v2MaxSpeed = new Vector2(4, 2.5f);

        public Vector2 HomingOffset
        {
            get { return v2HomingOffset; }
            set { v2HomingOffset = value; }
        }
        /// <summary>
        /// Homing point relative to the player's location; the default is 150 pixels above the
        /// player.
        /// </summary>
        private Vector2 v2HomingOffset = new Vector2(0, -150);

        public int State
        {
            get { return iState; }
            set { iState = value; }
        }
        private int iState = FLY_ALWAYS;
        const int FLY_ALWAYS = 0;

        private int iCounter = 0;

        public EnemyFlying(Vector2 v2Location)
            : base(v2Location)
        {
            Type = "flying";
            Image = new Sprite(Game1.t2Enemies["flying"], v2Location, 128, 128, 0, 0, 0.0025f);
            Image.Collide = true;
            Image.CollideHeight = 75;
            Image.CollideWidth  = 50;
            Image.Origin = new Vector2(0, 10);
            Image.FrameLast = 0;
            Image.FrameDelay = 10;
            Image.Speed = new Vector2(0, 0);
            Invincible = false;
            iLife = 5;
            iStartLife = 5;
            Image.ActiveDist = 0;
            SetRaveColor();
        }

        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            iCounter++;
            Fly(chester);
            // Platform checks run on frames 3, 6, 9 and so on, so an overlap can last up to two
            // frames before it is resolved.
            if (iCounter % 3 == 0)
                CheckPlatforms(chester, true);
        }

        public virtual void Fly(Character chester)
        {
            // Example: an X speed of 3.95 plus a mod of 0.1 gives 4.05, which is clamped to
            // MaxSpeed.X of 4.
            Vector2 v2Cur = Image.Speed + v2SpeedMod;
            if (v2Cur.X > v2MaxSpeed.X)
                v2Cur.X = v2MaxSpeed.X;
            else if (v2Cur.X < -v2MaxSpeed.X)
                v2Cur.X = -v2MaxSpeed.X;
            if (v2Cur.Y > v2MaxSpeed.Y)
                v2Cur.Y = v2MaxSpeed.Y;
            else if (v2Cur.Y < -v2MaxSpeed.Y)
                v2Cur.Y = -v2MaxSpeed.Y;
            Image.Speed = v2Cur;
            // The enemy's X is shifted by Global.levelOffset before the comparison. The else-if is
            // reached only when enemyX - 20 >= targetX, and there it always holds, so the mod
            // never rests at zero. With a target of 500, an enemy at 510 gets +0.1 and one at 530
            // gets -0.1, so it swings about 20 pixels right of the target.
            if (Image.Location.X + Global.levelOffset.X - 20 < chester.Image.Location.X + v2HomingOffset.X)
            {
                v2SpeedMod.X = v2Accel.X;
            }
            else if (Image.Location.X + Global.levelOffset.X + 20 > chester.Image.Location.X + v2HomingOffset.X)
            {
                v2SpeedMod.X = -v2Accel.X;
            }
            // Same scheme with a 50-pixel margin, so with the default offset the enemy swings
            // about 100 pixels above the player.
            if (Image.Location.Y + Global.levelOffset.Y - 50 < chester.Image.Location.Y + v2HomingOffset.Y)
            {
                v2SpeedMod.Y = v2Accel.Y;
            }
            else if (Image.Location.Y + Global.levelOffset.Y + 50 > chester.Image.Location.Y + v2HomingOffset.Y)
            {
                v2SpeedMod.Y = -v2Accel.Y;
            }
            if(bFalling)
            {
                v2SpeedMod.X += 0.5f;
            }
        }

        public void AnimationCheck()
        {
            if (Image.Speed.X + v2SpeedMod.X < 0)
                Image.Effect = SpriteEffects.FlipHorizontally;
            else
                Image.Effect = SpriteEffects.None;
        }

        /// <summary>
        /// Returns the last contact found, or notouch. SolidOnly true tests only platforms with
        /// Solid 1; false also tests Solid 0.
        /// </summary>
        public int CheckPlatforms(Character chester, bool SolidOnly)
        {
            int iTouched = (int)physicsStates.notouch;
            int iLength = Game1.platforms.Count;
            for (int i = 0; i < iLength; i++)
            {
                Platform pl = Game1.platforms[i];
                if (pl.Image.Active && (pl.Solid == 1 || (!SolidOnly && pl.Solid == 0)))
                {
                    Rectangle rCheck = pl.Image.BoundBox();
                    Rectangle rEnemy = Image.BoundBox();
                    int iData = Phys.Collide(rEnemy, rCheck);
                    if (iData != (int)physicsStates.notouch)
                    {
                        iTouched = iData;
                        if (bFalling)
                        {
                            Die(chester);
                        }
                        else
                        {
                            // Hit from below while rising: the enemy is set 15 pixels under the
                            // platform and sent back down. The speed-sign checks keep a repeat
                            // contact from flipping it back.
                            if (iData == (int)physicsStates.TM && Image.Speed.Y < 0)
                            {
                                Image.Location = new Vector2(Image.Location.X, pl.Location.Y + pl.Size.Y + 15);
                                Image.Speed *= new Vector2(1, -1);
                            }
                            else if (iData == (int)physicsStates.BM && Image.Speed.Y > 0)
                            {
                                Image.Location = new Vector2(Image.Location.X, pl.Location.Y - Image.CollideHeight - 50);
                                Image.Speed *= new Vector2(1, -1);
                            }
                            // Per physicsStates, TR/BR put the obstacle on the left, so only
                            // leftward motion is pushed out past the platform's right edge and
                            // reversed.
                            if ((iData == (int)physicsStates.BR || iData == (int)physicsStates.TR) && Image.Speed.X < 0)
                            {
                                Image.Location = new Vector2(pl.Location.X + pl.Size.X + 15, Image.Location.Y);
                                Image.Speed *= new Vector2(-1, 1);
                            }
                            else if ((iData == (int)physicsStates.BL || iData == (int)physicsStates.TL) && Image.Speed.X > 0)
                            {
                                Image.Location = new Vector2(pl.Location.X - Image.CollideWidth - 50, Image.Location.Y);
                                Image.Speed *= new Vector2(-1, 1);
                            }
                        }
                    }
                }
            }
            return iTouched;
        }

        public override void Draw(SpriteBatch spriteBatch, Color cOverlay)
        {
            base.Draw(spriteBatch, cOverlay);
        }
    }
}
