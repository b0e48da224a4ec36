/*
 * A bomb or mine bullet, with two phases that share the bBlown flag. In flight it moves under its
 * own speed and a gravity held in SpeedMod. It blows up when its fuse runs out, when it hits a
 * platform, when Die is called, or, for enemy bombs, when it overlaps the character. Explode then
 * stops it and widens its collision box to the blast size. SpecialUpdate counts down the blast
 * frames and finally deactivates the sprite. The constructor chooses speed, gravity, fuse, power,
 * blast size, sprite cell and targets from the bullet type.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    //A bomb or mine: it flies (or lies) until its fuse runs out or it hits something, then bursts into a blast that hurts all it covers
    public class BulletBomb : BulletPlain
    {
        private int iFuse = 0; //frames left before it blows by itself, 0 = only on impact
        private int iBlast = 12; //frames the blast lasts
        private int iBlastSize = 128; //width and height of the blast
        private bool bMine = false; //settles on the ground instead of blowing up on it
        /// <summary>
        /// Set once by Explode. From then on SpecialUpdate counts down iBlast instead of the fuse,
        /// and Die ends the bullet instead of exploding it again.
        /// </summary>
        private bool bBlown = false;

        public BulletBomb(Vector2 location, int type, Vector2 v2Direction, int iElementType)
            : base(location, type, v2Direction, iElementType)
        {
            Texture2D t2Bomb = Game1.t2BulletsUser;
            int frameFirst = 12, frameLast = 13, row = 4; //the player car bomb cell
            int speed = 0;
            float gravity = 0;

            switch (type)
            {
                case TYPE_SHIP_MINE_BOMB:
                    speed = 8;
                    gravity = 0.3f;
                    BulletPower = 4;
                    break;
                case TYPE_TANK_CANCEL:
                    speed = 12;
                    gravity = 0.2f;
                    BulletPower = 5;
                    iBlastSize = 160;
                    break;
                case TYPE_CAT_CIRCLE1:
                case TYPE_CAT_CIRCLE3:
                case TYPE_CAT_CIRCLE4:
                case TYPE_CAT_CIRCLE5:
                case TYPE_CAT_CIRCLE6:
                    speed = 10;
                    iFuse = 30;
                    // With d as the offset from TYPE_CAT_CIRCLE1, power is 3 + d/2 using integer
                    // division, and the blast is 96 + 32d. For example, d = 3 gives power 4 and a
                    // 192-pixel blast.
                    BulletPower = 3 + (type - TYPE_CAT_CIRCLE1) / 2;
                    iBlastSize = 96 + 32 * (type - TYPE_CAT_CIRCLE1);
                    break;
                case TYPE_CAT_BOMB2:
                    speed = 10;
                    BulletPower = 4;
                    break;
                case TYPE_LCD_MINE:
                case TYPE_LCD_MINE_BOMB:
                case TYPE_LCD_MINE_BOX:
                    bMine = true;
                    gravity = 0.4f;
                    iFuse = 600;
                    // With d as the offset from TYPE_LCD_MINE, d = 2 gives power 5 and a 192-pixel
                    // blast. The 600-frame fuse keeps running after a mine has settled.
                    BulletPower = 3 + (type - TYPE_LCD_MINE);
                    iBlastSize = 128 + 32 * (type - TYPE_LCD_MINE);
                    break;

                //Enemy bombs, the cannonball cell
                case TYPE_SHIP_BEAM_BOMB:
                    // With no speed and a fuse of 1, the first SpecialUpdate takes the fuse to 0,
                    // so the bomb bursts where it was created.
                    iFuse = 1;
                    break;
                case TYPE_SHIP_BOMB:
                    speed = 8;
                    gravity = 0.3f;
                    break;
                case TYPE_SHIP_NUKE_BOMB:
                    speed = 4;
                    iFuse = 90;
                    iBlastSize = 256;
                    break;
                case TYPE_SHIP_NUKE_BOMB2:
                    iFuse = 60;
                    iBlastSize = 256;
                    break;
            }
            // Every type ordered at or above TYPE_SHIP_BEAM_BOMB is treated as an enemy bomb. Its
            // power is recomputed here, overriding any power set in the switch. A 128 blast gives
            // 2 + 0 = 2, and a 256 blast gives 3.
            if (type >= TYPE_SHIP_BEAM_BOMB)
            {
                t2Bomb = Game1.t2Bullets;
                frameFirst = 0;
                frameLast = 3;
                row = 0;
                BulletPower = 2 + iBlastSize / 256;
                HitChar = true;
                HitEnemy = false;
            }
            else
            {
                HitChar = false;
                HitEnemy = true;
            }

            Image = new Sprite(t2Bomb, location, 64, 64, frameFirst, row, 0.002511f);
            Image.FrameLast = frameLast;
            Image.FrameDelay = 5;
            Image.CollideWidth = 30;
            Image.CollideHeight = 30;
            Image.DepthScroll = false;
            Image.Origin = Vector2.Zero;
            Image.Collide = true;
            // The direction is scaled by the type's speed. A speed of 0 leaves only the gravity in
            // SpeedMod to move the bomb.
            Image.Speed = speed * v2Direction;
            SpeedMod = new Vector2(0, gravity);
            ElementType = iElementType;
            Destroyable = false;
        }

        public override void SpecialUpdate(Character chester)
        {
            base.SpecialUpdate(chester);
            if (bBlown)
            {
                if (--iBlast <= 0)
                    Image.Active = false;
            }
            else if ((iFuse > 0 && --iFuse == 0) || (HitChar && Image.BoundBox().Intersects(chester.Image.BoundBox())))
                Explode();
        }

        //Blows up on a platform, or comes to rest on it if a mine
        public override void PlatCollision()
        {
            // The loop stops as soon as the bomb bursts, so at most one platform is hit.
            for (int i = 0; i < Game1.lstActivePlats.Count && !bBlown; i++)
            {
                Platform plat = Game1.lstActivePlats[i];
                // Phys.Collide code 4 is a landing on top. A solid-1 platform explodes the bomb on
                // any side. A solid-0 platform does so only when the bomb lands on it while
                // falling. A mine that lands on top is halted instead, with its speed and gravity
                // zeroed.
                if (plat.Image.Active && (plat.Solid == 1 || plat.Solid == 0))
                {
                    int iCheck = Phys.Collide(Image.BoundBox(), plat.Image.BoundBox());
                    if (bMine && iCheck == 4)
                    {
                        Image.Speed = Vector2.Zero;
                        SpeedMod = Vector2.Zero;
                    }
                    else if ((iCheck != 0 && plat.Solid == 1) || (iCheck == 4 && plat.Solid == 0 && Image.Speed.Y > 0))
                    {
                        Explode();
                        plat.Hit(BulletPower);
                    }
                }
            }
        }

        //Spent on a hit: blow up, or end once the blast is over
        public override void Die(Vector2 v2Location)
        {
            if (!bBlown)
                Explode();
            else
                Image.Active = false;
        }

        /// <summary>
        /// Keeps the sprite in place but sets its collide box to iBlastSize. For as long as the
        /// blast lasts, the collision size becomes the blast area.
        /// </summary>
        private void Explode()
        {
            bBlown = true;
            BulletLife = 99;
            Image.Speed = Vector2.Zero;
            SpeedMod = Vector2.Zero;
            Image.Disabled = true;
            Image.CollideWidth = iBlastSize;
            Image.CollideHeight = iBlastSize;
            // The burst effect is placed at the centre of the 64x64 frame, not at its top-left
            // corner.
            Game1.AddEffect(20, Image.Location + new Vector2(Image.FrameWidth / 2, Image.FrameHeight / 2));
            SoundMan.PlaySound(Global.SFX, strHitSound, (int)(Image.Location.X + Global.levelOffset.X));
        }
    }
}
