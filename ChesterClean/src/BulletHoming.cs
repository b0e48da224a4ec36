/*
 * Fires a bullet that steers toward Chester along one axis by changing its speed a little on every
 * update. The constructor uses the type number to set the sprite, collision box, starting speed,
 * homing axis and step size. SpecialUpdate then uses those flags and that step to adjust the speed
 * each frame.
 */
#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

using ChesterClean;
#endregion

namespace ChesterClean
{
    /// <summary>
    /// A bullet that homes in on Chester.
    /// </summary>
    public class BulletHoming : Bullet
    {
        /// <summary>
        /// Added to Speed on every update. Only the homed axis is ever written, so the other
        /// component stays zero.
        /// </summary>
        private Vector2 v2SpeedMod = Vector2.Zero;
        private bool bHomeX;
        private bool bHomeY;
        private float fHomingPower;

        #region Constructors
        /// <summary>
        /// Creates a new instance of the bullet class with the given speed.
        /// </summary>
        /// <param name="location">The location of the bullet.</param>
        public BulletHoming(Vector2 location, int type, Vector2 v2Direction, int iElementType)
        {
            HitEnemy = false;

            // Type 1 homes vertically with a step of 0.1. Type 2 homes horizontally with 0.15. Any
            // other value falls through to the last branch, which homes horizontally with 0.23.
            if (type == 1)
            {
                BulletPower = 3;
                Image = new Sprite(Game1.t2Bullets, location, 64, 32, 0, 3, 0.002511f);
                Image.CollideWidth = 35;
                Image.CollideHeight = 18;
                Image.FrameLast = 1;
                Image.DepthScroll = false;
                Image.Origin = new Vector2(0, 0);
                // The direction scales the base speed, so its length matters too. For example, a
                // direction of (-1, 0) gives a speed of (-13, 0).
                Image.Speed = new Vector2(13) * v2Direction;
                fHomingPower = 0.1f;
                bHomeY = true;
                bHomeX = false;
            }
            else if (type == 2)
            {
                BulletPower = 3;
                Image = new Sprite(Game1.t2Bullets, location, 64, 64, 4, 2, 0.002511f);
                Image.CollideWidth = 18;
                Image.CollideHeight = 18;
                Image.FrameLast = 5;
                Image.DepthScroll = false;
                Image.Origin = new Vector2(0, 0);
                Image.Speed = new Vector2(5) * v2Direction;
                fHomingPower = 0.15f;
                bHomeY = false;
                bHomeX = true;
            }
            else
            {
                BulletPower = 3;
                Image = new Sprite(Game1.t2Bullets, location, 64, 64, 5, 1, 0.002511f);
                Image.CollideWidth = 45;
                Image.CollideHeight = 45;
                Image.FrameLast = 6;
                Image.DepthScroll = false;
                Image.Origin = new Vector2(0, 0);
                Image.Speed = new Vector2(10) * v2Direction;
                fHomingPower = 0.23f;
                bHomeY = false;
                bHomeX = true;
            }

            ElementType = iElementType;

            Image.Collide = true;

            // The sprite's facing is fixed here from the starting X speed. It does not change
            // later when homing reverses the X motion.
            if (Image.Speed.X > 0)
                Image.Effect = SpriteEffects.FlipHorizontally;
            else
                Image.Effect = SpriteEffects.None;
        }
        #endregion

        #region Update Logic
        public override void SpecialUpdate(Character chester)
        {
            if (bHomeY)
            {
                // Compares a point 32 pixels into the bullet, shifted by the level offset, with a
                // point 53 pixels into Chester. For example, a bullet at Y 100 with offset 0 gives
                // 132, which is less than 90 + 53 = 143, so the step is +0.1.
                if (Image.Location.Y + 32 + Global.levelOffset.Y < chester.Image.Location.Y + 53)
                    v2SpeedMod.Y = fHomingPower;
                else
                    v2SpeedMod.Y = -fHomingPower;
            }

            if (bHomeX)
            {
                if (Image.Location.X + 32 + Global.levelOffset.X < chester.Image.Location.X + 53)
                    v2SpeedMod.X = fHomingPower;
                else
                    v2SpeedMod.X = -fHomingPower;
            }

            // The step is added on every call, so speed on the homed axis builds up. It only
            // shrinks after the bullet passes the target, so the bullet swings back and forth
            // around it.
            Image.Speed += v2SpeedMod;
        }
        #endregion
    }
}
