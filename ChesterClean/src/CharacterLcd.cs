/*
 * Defines a playable character with a single-shot basic attack and a frame-timed movement sound.
 * Attack picks a direction from facing and wall slide, spawns the standard bullet and sets the
 * cooldown and attack animation, then hands on to the base Attack. SpecialAttack spends ammo only
 * on a successful spawn, and Update plays a blip on selected animation frames before running the
 * base update.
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
    public class CharacterLcd : Character
    {
        /// <summary>
        /// Read by Attack, which passes charge level 1 only when this exceeds 15.
        /// </summary>
        int iCharge = 0;

        public CharacterLcd(Texture2D t2Texture, int iType)
            : base(t2Texture, 0)
        {
            CharId = iType;
            bstPage = 3;
            t2Texture.Name = "Lcd";
            strItemId = "Lcd";

            //constructor
            LevelRow = 0;
            LevelCol = 0;

            JumpForce = 10;
            JumpHeight = 12;
            StepCount = 5;
            StandDelay = 10;
            RunDelay = 7;
            JumpDelay = 5;
            RunFrame = 9;
            MaxFallSpeed = 15;
            AttackLoop = true;
            StandardBullet = 5;       
            MaxSpeed = 5;

            // The preview is taken from row 7 of the sheet and placed at X = iType*90+75.
            SelectPrev = new Sprite(t2Texture, new Vector2(iType * 90 + 75, -100), 105, 105, 0, 7, 0.00000112f);
            SelectPrev.Scrolling = false;
            Image = new Sprite(t2Texture, Vector2.Zero, 105, 105, 0, 0, 0.0025f);
            Image.DepthScroll = false;
            Image.Scrolling = false;
            Image.Collide = true;
            Image.CollideWidth = 40;
            Image.CollideHeight = 65;
            Image.Speed = Vector2.Zero;
            Image.CenterCol = false;
            Image.Origin = new Vector2(0, 15);
            LifeIcon = 4;
            NameFrame = 3;
            NameRow = 26;
            AmmoFill = new Color(162, 171, 140);

            UpdateAmmo();
            UpdateAmmoBar();

            // This replaces the MaxSpeed of 5 set above, so the character runs with 6.
            MaxSpeed = 6;
            Image.DrawRave = new Color(254, 254, 254);
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }
        public override void Attack(ContInput contInput)
        {
            bool bRtn = false;
            Vector2 v2Offset = Global.levelOffset;
            int iDir;

            if (Image.Effect == SpriteEffects.None)
                iDir = 1;
            else
                iDir = 3;
            // 4 - iDir maps 1 to 3 and 3 to 1, flipping the shot direction during a wall slide.
            if (WallSlide != 0)
                iDir = 4 - iDir;

            int iChargeLevel = 0;
            if (iCharge > 15)
                iChargeLevel = 1;

            // The bullet spawns 25 pixels right of the sprite, less Global.levelOffset. Only a
            // successful spawn starts the cooldown and the attack animation.
            bRtn = Game1.AddBullets(true, StandardBullet, iChargeLevel, iDir, new Vector2(Image.Location.X + 25 - v2Offset.X, Image.Location.Y - v2Offset.Y), Vector2.Zero, ElementType);

            if (bRtn)
            {
                SoundMan.PlaySound(Global.SFX, "chester_lcdAttack");

                AttackCounter = AttackLimit;
                Attacked = true;
                if (AttackLoop)
                {
                    Image.FrameCounter = 999;
                    AttackAnim = 26;
                }
                else
                {
                    Image.FrameCounter = 1;
                    Image.CurrentFrame = 0;
                    AttackAnim = 15;
                }
            }
            else
                Attacked = false;
            // base.Attack runs whether or not the bullet was added.
            base.Attack(contInput);
        }
        public override void SpecialAttack(ContInput contInput)
        {
            // Spawns bullet type 15 at the character's level in direction 1. Ammo drops by
            // Global.iStyleSpecialCost only on success, and this method makes no check on Ammo.
            if (Game1.AddBullets(true, 15, CurrentLevel, 1, Image.Location - Global.levelOffset, Vector2.Zero, ElementType))
            {
                Ammo -= Global.iStyleSpecialCost;
                UpdateAmmo();
            }
            base.SpecialAttack(contInput);
        }
        public override bool Update(GameTime gameTime, ContInput contInput)
        {
            // The blip plays on frames 0, 4 and 7, and only on a call where FrameCounter is a
            // multiple of FrameDelay, e.g. with FrameDelay 7 at counts 0, 7 and 14. The result of
            // base.Update is returned unchanged.
            if (Image.FrameCounter % Image.FrameDelay == 0 && (Image.CurrentFrame == 0 || Image.CurrentFrame == 4 || Image.CurrentFrame == 7))
                SoundMan.PlaySound(Global.SFX, "chester_lcdBlipMove");

            return base.Update(gameTime, contInput);
        }
    }
}
