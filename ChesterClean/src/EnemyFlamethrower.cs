/*
 * Runs a stationary, invincible enemy that fires a bullet once per period and faces one of four
 * directions. The constructor maps the direction to a type name, rotation and origin.
 * SpecialUpdate fires whenever the shifted game time crosses a multiple of the period, so
 * fTimeOffset lets several flamethrowers fire out of step.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace ChesterClean
{
    public class EnemyFlamethrower : Enemy
    {
        private int iDirection;
        private float fActionTime = 2; // Frequency of attack (sec)
        /// <summary>
        /// Seconds added to game time before the period test.
        /// </summary>
        private float fTimeOffset = 0;

        public EnemyFlamethrower(Vector2 v2Location, int direction, float timeOffset) :
            base(v2Location)
        {
            iBstPage = 44;
            Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 4, 2, 0.0025f);
            Image.Collide = true;
            Image.CollideHeight = 64;
            Image.CollideWidth = 32;
            Image.CenterCol = false;
            Image.Origin = new Vector2(0, 32);
            Image.Speed = new Vector2(0, 0);
            Image.FrameLast = 6;
            iLife = 5;
            iStartLife = 5;
            fTimeOffset = timeOffset;
            ElementType = 1;
            Power = 1;
            Invincible = true;

            Image.ActiveDist = 0;

            iDirection = direction;

            // Direction 0 is up, 1 right, 2 down and any other value left; 1.58 radians is about a
            // quarter turn.
            if (iDirection == 1)
            {
                Type = "flamethrowerRight";
                Image.Effect = SpriteEffects.FlipHorizontally;
                Image.Origin = Vector2.Zero;
            }
            else if (iDirection == 2)
            {
                Type = "flamethrowerDown";
                Image.Rotation = -1.58f;
                Image.Origin = new Vector2(64, 0);
            }
            else if (iDirection == 0)
            {
                Type = "flamethrowerUp";
                Image.Rotation = 1.58f;
                Image.Origin = new Vector2(0, 64);
            }
            else
            {
                Type = "flamethrowerLeft";
                Image.Origin = Vector2.Zero;
            }

            SetRaveColor();
        }

        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            Vector2 v2Direction;

            // Fires on the frame where (time + offset) modulo the period is below that frame's
            // elapsed time, i.e. once per period; with a 2-second period and offset 0.5 it fires
            // near 1.5 s, 3.5 s and so on.
            if ((gameTime.TotalGameTime.TotalSeconds + fTimeOffset) % (fActionTime * Global.fSpawnRate) < gameTime.ElapsedGameTime.TotalSeconds)
            {

                if (iDirection == 3) v2Direction = new Vector2(-1, 0);
                else if (iDirection == 1) v2Direction = new Vector2(1, 0);
                else if (iDirection == 2) v2Direction = new Vector2(0, 1);
                else v2Direction = new Vector2(0, -1);

                // The bullet spawn point uses the same offset for every direction.
                Game1.AddBullets(false, 3, 0, new Vector2(Image.Location.X + Image.Offset.X - 40, Image.Location.Y + Image.Offset.Y - 256 + 14), Vector2.Zero, ElementType);
            }

        }

    }
}
