#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
#endregion

namespace ChesterClean
{
    /// <summary>
    /// The mime's orbiting bullet.
    /// </summary>
    public class BulletOrbitMime : BulletOrbit
    {
        private int iSlowdownValue; // value passed to slow down global enemy speed.
        private int iCounter = 0; // The amount of time that has gone by since the bullet was fired.

        #region Constructors
        /// <summary>
        /// Creates a new bullet orbiter with the target object.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="level">Mime's level, which correlates to element.</param>
        /// <param name="iElementType">The current cache of the player element.</param>
        public BulletOrbitMime(Vector2 location, int level, int iElementType) : base(location)
        {
            int iRow, iFirst, iLast;

            // Each level sets how long the clock runs (BulletLife, counted in updates) and how
            // hard it slows enemies. Any level above 4 or below 1 uses the last block.
            if (level == 1)
            {
                iRow = 3;
                iFirst = 9;
                iLast = 14;
                iSlowdownValue = 2;
                BulletLife = 120;
            }
            else if (level == 2)
            {
                iRow = 2;
                iFirst = 15;
                iLast = 15;
                iSlowdownValue = 2;
                BulletLife = 180;
            }
            else if (level == 3)
            {
                iRow = 4;
                iFirst = 0;
                iLast = 5;
                iSlowdownValue = 2;
                BulletLife = 240;
            }
            else if (level == 4)
            {
                iRow = 3;
                iFirst = 15;
                iLast = 15;
                iSlowdownValue = 3;
                BulletLife = 240;
            }
            else
            {
                iRow = 4;
                iFirst = 6;
                iLast = 11;
                iSlowdownValue = 3;
                BulletLife = 300;
            }

            ElementType = iElementType;

            Image = new Sprite(Game1.t2BulletsUser, location, 64, 64, iFirst, iRow, 0.002511f);

            Image.FrameLast = iLast;
            Image.FrameDelay = 5;
            // Zero collision box and zero power: it does no contact damage, and its effect is the
            // enemy slowdown.
            Image.CollideWidth = 0;
            Image.CollideHeight = 0;
            Image.DepthScroll = false;
            Image.Origin = new Vector2(0, 0);
            Image.Collide = true;

            Image.Speed = Vector2.Zero;

            BulletPower = 0;
            OrbitDelay = 1; // Moves quickly.
        }
        #endregion

        #region Update Logic
        /// <summary>
        /// Updates the bullet.
        /// </summary>
        /// <param name="chester">The character object of the game.</param>
        public override void SpecialUpdate(Character chester)
        {
            // Life drops by one each update, so BulletLife works as a countdown, e.g. 120 updates
            // at level 1.
            BulletLife -= 1;
            // Written on every update rather than once, so the slowdown is reapplied for as long
            // as this bullet updates.
            Game1.iEnemySlowdown = iSlowdownValue;
            iCounter++;

            // Ticks every 30 updates, then every 10 once life falls under 60: level 1 ticks at 30
            // and 60, then at 70, 80 and on to 120.
            if (iCounter % 30 == 0 || (BulletLife < 60 && iCounter % 10 == 0))
                SoundMan.PlaySound(Global.SFX, "chester_clockTick");

            base.SpecialUpdate(chester);
        }

        /// <summary>
        /// Kills the bullet.
        /// </summary>
        /// <param name="v2Location">The location of the bullet.</param>
        public override void Die(Vector2 v2Location)
        {
            SoundMan.PlaySound(Global.SFX, "chester_clockOff");
            base.Die(v2Location);
        }
        #endregion
    }
}
