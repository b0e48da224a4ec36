/*
 * Flying enemy that drops bombs on Chester and otherwise moves with the EnemyFlying base
 * behaviour. SpecialUpdate counts updates in iCounter to run two timers, then hands over to the
 * base update.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    public class EnemyFlyingBomber : EnemyFlying
    {
        /// <summary>
        /// Update counter shared by the 12-update bomb check and the 5-update facing check; on
        /// update 60 both run.
        /// </summary>
        int iCounter = 0;

        public EnemyFlyingBomber(Vector2 v2Location)
            : base(v2Location)
        {
            iBstPage = 16;
            Exp = 4;
            iStartLife = 7;
            iLife = 7;
            Power = 2;
            Type = "flyingBomber";
            ElementType = 2;

            Image = new Sprite(Game1.t2Enemies["flying"], v2Location, 128, 128, 0, 3, 0.0025f);

            Image.Collide = true;
            Image.CollideHeight = 95;
            Image.CollideWidth = 65;
            Image.CenterCol = false;

            Image.Origin = new Vector2(10, 20);
            Image.FrameLast = 3;
            Image.FrameDelay = 6;
            Image.Speed = new Vector2(0, 0);

            Invincible = false;

            HomingOffset = new Vector2(0, -275);

            Image.ActiveDist = 0;

            SetRaveColor();
        }

        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            iCounter++;

            if (iCounter % 12 == 0)
            {
                // Drops only when within 90 pixels horizontally (after Global.levelOffset) and
                // above Chester; the bullet and effect 14 start 64 pixels into the 128-pixel
                // sprite.
                if (Math.Abs(Image.Location.X + Global.levelOffset.X - chester.Image.Location.X) < 90 && Image.Location.Y + Global.levelOffset.Y < chester.Image.Location.Y)
                {
                    Game1.AddBullets(false, 15, 2, Image.Location + new Vector2(64, 64), Vector2.Zero, ElementType);
                    Game1.AddEffect(14, Image.Location + new Vector2(64, 74));
                }
            }

            if (iCounter % 5 == 0)
            {
                // Flips the sprite while moving right and leaves it unflipped otherwise.
                if (Image.Speed.X > 0)
                    Image.Effect = SpriteEffects.FlipHorizontally;
                else
                    Image.Effect = SpriteEffects.None;
            }

            base.SpecialUpdate(chester, gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, Color cOverlay)
        {
            base.Draw(spriteBatch, cOverlay);
        }
    }
}
