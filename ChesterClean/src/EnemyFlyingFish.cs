/*
 * Sets up a fish enemy that moves at a constant speed along one of four axis directions fixed at
 * construction. The constructor fills in stats and a 64x64 sprite. It then picks speed, rotation
 * and origin from the direction code and scales the speed by Global.fEnemySpeed. SpecialUpdate
 * adds no per-frame behaviour of its own.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    public class EnemyFlyingFish : Enemy
    {
        private int iDirection = 0;
        public EnemyFlyingFish(Vector2 v2Location, int direction)
            : base(v2Location)
        {
            iBstPage = 12;
            Exp = 2;
            iStartLife = 3;
            iLife = 3;
            Power = 2;
            Type = "flyingfish";
            ElementType = 1;
            Save = false;

            Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 8, 0, 0.0025f);
            Image.Collide = true;
            Image.CollideHeight = 55;
            Image.CollideWidth = 45;
            Image.Origin = Vector2.Zero;
            Image.FrameLast = 11;
            Image.FrameDelay = 8;
            iDirection = direction;
            Image.ActiveDist = 0;

            // Code 1 moves right with the sprite mirrored, 2 moves down, 0 moves up, and any other
            // value moves left unmirrored. The ±1.58 rotations are about a quarter turn, and each
            // vertical case sets the origin to a corner of the frame to go with its turn.
            if (iDirection == 1)
            {
                Image.Speed = new Vector2(8, 0);
                Image.Effect = SpriteEffects.FlipHorizontally;
                Image.Origin = Vector2.Zero;
            }
            else if (iDirection == 2)
            {
                Image.Speed = new Vector2(0, 8);
                Image.Rotation = -1.58f;
                Image.Origin = new Vector2(64, 0);
            }
            else if (iDirection == 0)
            {
                Image.Speed = new Vector2(0, -8);
                Image.Rotation = 1.58f;
                Image.Origin = new Vector2(0, 64);
            }
            else
            {
                Image.Speed = new Vector2(-8, 0);
                Image.Origin = Vector2.Zero;
            }
            Image.Speed *= Global.fEnemySpeed;
            SetRaveColor();
        }

        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
        }
    }
}
