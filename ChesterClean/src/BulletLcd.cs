/*
 * LCD-style player bullet whose constructor builds its sprite from a type switch and whose motion
 * advances in steps. NormalMove is false, so base Update never calls the sprite's update; instead
 * SpecialUpdate calls it once every iDelay frames and plays a blip. Only type 0 is configured, and
 * any other type leaves size, frames and speed at zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChesterClean
{
    public class BulletLcd : Bullet
    {
        /// <summary>
        /// Frames between sprite updates: with 20, SpecialUpdate calls Image.Update on calls 20,
        /// 40, 60 and so on.
        /// </summary>
        private int iDelay = 20;
        private int iCounter = 0;

        public BulletLcd(Vector2 location, int type, Vector2 v2Direction, int iElementType)
        {
            int FrameEnd = 0;
            int FrameStart = 0;
            int Row = 0;
            int FrameDelay = 0;
            int DrawWidth = 0;
            int DrawHeight = 0;
            int CollideWidth = 0;
            int CollideHeight = 0;
            int Speed = 0;
            Texture2D tex = Game1.t2Bullets;
            float fRot = 0;
            float ActiveDist = 0;

            NormalMove = false;

            Vector2 origin = Vector2.Zero;
            switch (type)
            {
                case 0: //Normal bullet
                    BulletPower = 5;
                    FrameStart = 13;
                    FrameEnd = 13;
                    Row = 0;
                    FrameDelay = 4;
                    DrawWidth = 64;
                    DrawHeight = 64;
                    CollideWidth = 45;
                    CollideHeight = 30;
                    Speed = 80;
                    HitChar = false;
                    HitEnemy = true;
                    tex = Game1.t2BulletsUser;
                    // Origin at the frame centre, which is (32, 32) for the 64 by 64 frame.
                    origin = new Vector2(DrawWidth / 2, DrawHeight / 2);
                    break;

                default:
                    break;
            }

            Image = new Sprite(tex, location,
                DrawWidth, DrawHeight, FrameStart, Row, .002511f);
            Image.FrameLast = FrameEnd;
            Image.FrameDelay = FrameDelay;
            Image.CollideWidth = CollideWidth;
            Image.CollideHeight = CollideHeight;
            Image.DepthScroll = false;
            Image.Rotation = fRot;
            Image.Origin = origin;
            Image.ActiveDist = ActiveDist;
            Image.Collide = true;
            // Direction is scaled by Speed, so (-1, 0) becomes (-80, 0). The sprite is mirrored
            // only for a positive X speed.
            Image.Speed = Speed * v2Direction;
            ElementType = iElementType;
            if (Image.Speed.X > 0 && type != 4) Image.Effect = SpriteEffects.FlipHorizontally;
            else Image.Effect = SpriteEffects.None;
        }

        public override void SpecialUpdate(Character chester)
        {
            iCounter++;
            if (iCounter % iDelay == 0)
            {
                Image.Update();
                SoundMan.PlaySound(Global.SFX, "chester_lcdBlip");
            }
            base.SpecialUpdate(chester);
        }
    }
}
