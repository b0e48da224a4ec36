/*
 * A short-lived flame bullet. The constructor builds a tall 128x256 sprite that animates frames 0
 * to 3, collides over a 30x240 box and cannot be destroyed. Each SpecialUpdate counts down the
 * flame's life, spawns an effect every third call and deactivates the sprite when life reaches
 * zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;


using EasyStorage;

namespace ChesterClean
{
    public class BulletFlame : Bullet
    {
        /// <summary>
        /// Counts down once per SpecialUpdate, so the flame lasts 60 calls.
        /// </summary>
        private int iFlameLife = 60;
        public BulletFlame(Vector2 location, int iElementType)
        {
            Image = new Sprite(Game1.t2Bullets, location, 128, 256, 0, 1, 0.002511f);
            Image.FrameLast = 3;
            Image.FrameDelay = 5;
            Image.CollideWidth = 30;
            Image.CollideHeight = 240;
            Image.DepthScroll = false;
            Image.Origin = Vector2.Zero;

            ElementType = iElementType;
            Destroyable = false;
            BulletPower = 3;
            Collide = false;

            // Flips the art when the speed the Sprite constructor left on the sprite points right.
            if (Image.Speed.X > 0)
                Image.Effect = SpriteEffects.FlipHorizontally;
            else
                Image.Effect = SpriteEffects.None;

            HitEnemy = false;
            Image.Collide = true;
        }

        public override void SpecialUpdate(Character chester)
        {
            iFlameLife--;
            if(iFlameLife<=0){
                Image.Active = false;
            }

            // Fires at lives 57, 54 and so on down to 3 and 0, which is twenty effects. Each one
            // is placed at a fixed offset from the sprite's location, and that location is the
            // sprite's top-left because its origin is zero.
            if (iFlameLife % 3 == 0)
                Game1.AddEffect(14, Image.Location + new Vector2(74, 45));
        }
    }
}
