/*
 * Base bullet that owns a Sprite and a set of combat flags and runs one Update per frame. Update
 * calls Die once BulletLife reaches zero, moves the bullet through the sprite's own update and the
 * SpecialUpdate hook, then on every fourth call tests for hits against the character, the
 * platforms in Game1.lstActivePlats and the bullets in Game1.bulletsEnemy. Subclasses change
 * behaviour by overriding SpecialUpdate, Die, PlatCollision, BulletCollision and Draw, and by
 * setting the flags in their constructors. The TYPE constants repeat values across groups, so a
 * number only means something together with the bullet class it is handed to.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChesterClean
{
    public class Bullet
    {
        //Bullet types of AddBullets: each is a case of the bullet class it is made with
        //BulletPlain, player
        public const int TYPE_DOG_NORMAL = 3, TYPE_DOG_CLAW = 8, TYPE_DOG_21LAZER = 9, TYPE_DOG_TAIL = 18,
            TYPE_DOG_BEAM1 = 10, TYPE_DOG_BEAM2 = 11, TYPE_DOG_BEAM3 = 12, TYPE_DOG_BEAM4 = 31, TYPE_MIME_SPECIAL = 14,
            TYPE_TANK_NORMAL = 16, TYPE_TANK_SPECIAL = 20, TYPE_TANK_BIG1 = 23, TYPE_TANK_BIG2 = 22,
            TYPE_CAT_LITTER = 26, TYPE_CAT_CALL = 27, TYPE_CAT_STAFF = 28, TYPE_CAT_MIRROR = 29;
        //BulletPlain, enemy
        public const int TYPE_LAZER_NORMAL = 0, TYPE_KEY_NORMAL = 1, TYPE_LAZER_EIGHT_NUMBER = 4, TYPE_CLAW_BIG = 5, TYPE_CLAW_NORMAL = 6,
            TYPE_RAT_NORMAL = 7, TYPE_SPIRIT_BULLET2 = 33, TYPE_RATCHET_NORMAL = 34, TYPE_RAT_NORMAL3 = 35, TYPE_SPIRIT_BULLET = 36,
            TYPE_CLAW_NORMAL2 = 37, TYPE_SHIP_BEAM_BULLET = 38, TYPE_RAT_NORMAL2 = 39, TYPE_LAZER_SPREAD = 40;
        //BulletBounce, player
        public const int TYPE_CAT_LAZER = 1, TYPE_LCD_ATTACK = 2, TYPE_MIME_ATTACK = 3, TYPE_CAT_BOUNCE1 = 4,
            TYPE_TANK_NORMAL2 = 6, TYPE_TANK_NORMAL3 = 7, TYPE_TANK_NORMAL4 = 8, TYPE_TANK_NORMAL5 = 9, TYPE_MIME_BLOCK = 10, TYPE_MIME_CLONE = 11,
            TYPE_DOG_CLAW2 = 12, TYPE_DOG_CLAW3 = 13, TYPE_DOG_CLAW4 = 14, TYPE_DOG_CLAW5 = 15, TYPE_LCD_ATTACK2 = 16, TYPE_LCD_ATTACK3 = 17;
        //BulletBounce, enemy
        public const int TYPE_SPIRIT_BULLET3 = 18, TYPE_LAZER_BOUNCE = 19, TYPE_MOTH_LAZER = 20, TYPE_MOTH_LAZER2 = 20, TYPE_KEY_BULLET2 = 21,
            TYPE_KEY_BULLET = 23, TYPE_RATCHET_NORMAL2 = 24, TYPE_LAZER_EIGHT_NUMBER4 = 25;
        //BulletHoming and BulletBoomerang
        public const int TYPE_LAZER_HOMING = 1, TYPE_LAZER_HOMING_SLOW = 2, TYPE_LAZER_HOMING_80 = 3,
            TYPE_GENT_ATTACK2 = 1, TYPE_GENT_ATTACK3 = 2, TYPE_GENT_ATTACK4 = 3, TYPE_GENT_ATTACK5 = 4;
        //BulletBomb (past the BulletPlain cases it is built on)
        public const int TYPE_SHIP_MINE_BOMB = 41, TYPE_TANK_CANCEL = 42, TYPE_CAT_CIRCLE1 = 43, TYPE_CAT_CIRCLE3 = 44, TYPE_CAT_CIRCLE4 = 45,
            TYPE_CAT_CIRCLE5 = 46, TYPE_CAT_CIRCLE6 = 47, TYPE_CAT_BOMB2 = 48, TYPE_LCD_MINE = 49, TYPE_LCD_MINE_BOMB = 50, TYPE_LCD_MINE_BOX = 51,
            TYPE_SHIP_BEAM_BOMB = 52, TYPE_SHIP_BOMB = 53, TYPE_SHIP_NUKE_BOMB = 54, TYPE_SHIP_NUKE_BOMB2 = 55;

        /// <summary>
        /// Sprite holding position, speed, animation and bounding box. Subclass constructors must
        /// set it before the first Update, because Update, Die and the collision methods use it
        /// without a null check; only Draw checks for null.
        /// </summary>
        protected Sprite spImage;

        private Vector2 v2SpeedMod = Vector2.Zero;
        public Vector2 SpeedMod
        {
            get { return v2SpeedMod; }
            set { v2SpeedMod = value; }
        }
        public Sprite Image
        {
            get { return spImage; }
            set { spImage = value; }
        }
        public int BulletLife
        {
            get { return iBulletLife; }
            set { iBulletLife = value; }
        }
        public int ElementType
        {
            get { return iElementType; }
            set { iElementType = value; }
        }
        public int BulletPower
        {
            get { return iBulletPower; }
            set { iBulletPower = value; }
        }
        public bool Destroyable
        {
            get { return bDestroyable; }
            set { bDestroyable = value; }
        }
        public bool Collide
        {
            get { return bCollide; }
            set { bCollide = value; }
        }
        public bool HitChar
        {
            get { return bHitChar; }
            set { bHitChar = value; }
        }
        public bool HitEnemy
        {
            get { return bHitEnemy; }
            set { bHitEnemy = value; }
        }
        public bool NormalMove
        {
            get { return bNormalMove; }
            set { bNormalMove = value; }
        }
        public bool Shield
        {
            get { return bShield; }
            set { bShield = value; }
        }


        protected string strHitSound = "explode";

        /// <summary>
        /// Frame count for this instance; collision work only runs when it is a multiple of four.
        /// It is private, so a subclass counter with the same name is a separate field.
        /// </summary>
        private int iCounter = 0;
        /// <summary>
        /// Hit points against enemy bullets. BulletCollision takes one per absorbed bullet and
        /// Update calls Die once it is zero or less, so a life of 2 survives the first absorbed
        /// bullet and dies on the Update after the second.
        /// </summary>
        protected int iBulletLife = 1;
        /// <summary>
        /// Passed to Character.Hit and used by Draw for the tint: 1 is red, 2 blue, 3 green, and
        /// any other value is untinted.
        /// </summary>
        protected int iElementType = 0;
        protected int iBulletPower = 1;
        /// <summary>
        /// When true the bullet deactivates after hitting the character; when false it stays and
        /// can hit again on each later fourth frame while it still overlaps.
        /// </summary>
        protected bool bDestroyable = true;
        protected bool bCollide = true;
        protected bool bHitChar = true;
        protected bool bHitEnemy = true;
        /// <summary>
        /// When false, Update skips the sprite's own update and only calls SpecialUpdate, leaving
        /// movement and animation to the subclass.
        /// </summary>
        protected bool bNormalMove = true;
        protected bool bShield = false;

        public Bullet()
        {
        }

        //Move
        public void Update(Character chester, ContInput contInput, bool bMove)
        {
            // Incremented before anything else, so the first collision pass happens on the fourth
            // call.
            iCounter++;

            //Destroy self?
            if (iBulletLife <= 0)
            {
                // Base Die ignores its argument. The return skips movement and collision in the
                // frame of death.
                Die(Vector2.Zero);
                return;
            }

            //Update Image
            if (bMove && bNormalMove)
            {
                spImage.Update();
                SpecialUpdate(chester);
            }
            else if (bMove)
            {
                SpecialUpdate(chester);
            }

            //Do collision
            if (spImage.Active)
            {
                // Collision runs on one frame in four, and Collides checks the same condition,
                // which always holds here. Enemy bullets are only checked when bHitEnemy is set
                // together with bShield or with either of the global bStrongBullets or
                // bWeakBullets flags.
                if (iCounter % 4 == 0)
                {
                    //Has bullet hit character?
                    if (bHitChar && Collides(chester.Image.BoundBox()))
                    {
                        chester.Hit(iBulletPower, iElementType);
                        if (bDestroyable) spImage.Active = false;
                    }
                    //Has bullet hit platform?
                    if (bCollide) PlatCollision();
                    //Others
                    if (bShield && bHitEnemy || bHitEnemy && Global.bStrongBullets ||
                        bHitEnemy && Global.bWeakBullets)
                        BulletCollision();

                }
            }
        }

        //destroy bullet
        public virtual void Die(Vector2 v2Location)
        {
            // Effect 14 is spawned at the sprite location, not at v2Location.
            spImage.Active = false;
            Game1.AddEffect(14, spImage.Location);
            SoundMan.PlaySound(Global.SFX, strHitSound);
        }

        //special update
        public virtual void SpecialUpdate(Character chester)
        {
        }

        //has collided
        public bool Collides(Rectangle rect)
        {
            // Returns true only on this bullet's fourth-frame ticks while its box intersects rect,
            // so outside callers also see hits at that rate.
            if (iCounter % 4 != 0) return false;
            else if (spImage.BoundBox().Intersects(rect)) return true;
            else return false;
        }

        //delete
        public void Delete()
        {
            spImage.Active = false;
        }

        //platform collision - called outside update
        public virtual void PlatCollision()
        {
            // A platform with Solid 1 stops the bullet on any overlap. Solid 0 stops it only when
            // Phys.Collide returns 4 and the bullet moves downward (Speed.Y > 0), and other Solid
            // values are ignored. The loop does not stop at the first hit, so every overlapping
            // platform gets plat.Hit.
            for (int i = 0; i < Game1.lstActivePlats.Count; i++)
            {
                Platform plat = Game1.lstActivePlats[i];
                if (plat.Image.Active && (plat.Solid == 1 || plat.Solid == 0))
                {
                    Rectangle r2 = plat.Image.BoundBox();
                    int iCheck = Phys.Collide(spImage.BoundBox(), r2);
                    if ((iCheck != 0 && plat.Solid == 1) || (iCheck == 4 && plat.Solid == 0 && Image.Speed.Y > 0))
                    {
                        spImage.Active = false;
                        SoundMan.PlaySound(Global.SFX, strHitSound);
                        // The effect is centred on the frame: Location (100, 50), Offset zero and
                        // a 64 by 64 frame give (132, 82).
                        Game1.AddEffect(0, new Vector2(spImage.Location.X + spImage.Offset.X + spImage.FrameWidth / 2,
                                                       spImage.Location.Y + spImage.Offset.Y + spImage.FrameHeight / 2));
                        plat.Hit(iBulletPower);
                    }
                }
            }
        }

        //has hit a bullet
        public virtual void BulletCollision()
        {
            // With bShield or global bStrongBullets, each overlapping enemy bullet is deactivated
            // and costs one BulletLife; otherwise this bullet deactivates. The scan goes on after
            // a hit, so one call can absorb several bullets and push BulletLife below zero, and
            // Die follows on the next Update.
            for (int i = 0; i < Game1.bulletsEnemy.Count(); i++)
            {
                Bullet bullet = Game1.bulletsEnemy[i];
                Rectangle r2 = bullet.Image.BoundBox();
                int iCheck = Phys.Collide(spImage.BoundBox(), r2);
                if (iCheck != 0)
                {
                    if (bShield || Global.bStrongBullets)
                    {
                        bullet.Image.Active = false;
                        BulletLife -= 1;
                    }
                    else
                    {
                        Image.Active = false;
                    }
                    // This effect sits at the sprite's top-left corner plus Offset, not at its
                    // centre like the platform effect.
                    Game1.AddEffect(3, new Vector2(spImage.Location.X + spImage.Offset.X,
                                                   spImage.Location.Y + spImage.Offset.Y));
                }
            }
        }

        //Draw
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            if (spImage != null)
            {
                if (spImage.OnScreen)
                {
                    Color c = Color.White;
                    if (iElementType == 1) c = new Color(255, 100, 100);
                    else if (iElementType == 2) c = new Color(100, 100, 255);
                    else if (iElementType == 3) c = new Color(100, 255, 100);
                    spImage.Draw(spriteBatch, c);
                }
            }
        }
    }
}
