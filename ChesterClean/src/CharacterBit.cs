/*
 * Defines a playable character whose basic shot can be charged by holding the attack button.
 * AttackCheck grows a private charge counter on calls where X stays held and no shot fires, at a
 * rate set by CurrentLevel, and fires Attack on release once the charge reaches 15. Draw tints the
 * sprite using the same thresholds that Attack turns into a bullet charge level from 0 to 3.
 * SpecialAttack spends ammo on a separate bullet only when that bullet is actually spawned.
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
    public class CharacterBit : Character
    {
        /// <summary>
        /// Charge built up while X is held; set back to 0 at the end of every AttackCheck call in
        /// which X is not held.
        /// </summary>
        int iCharge = 0;
        public CharacterBit(Texture2D t2Texture, int iType)
            : base(t2Texture, 0)
        {
            CharId = iType;
            bstPage = 2;
            t2Texture.Name = "Bit";
            strItemId = "Bit";
            
            //constructor
            LevelRow = 1;
            LevelCol = 0;

            JumpForce = 10;
            JumpHeight = 12;
            StepCount = 2;
            StandDelay = 5;
            RunDelay = 9;
            JumpDelay = 5;
            RunFrame = 9;
            MaxFallSpeed = 14;
            StandardBullet = 4;
            AttackLoop = true;
            LifeIcon = 2;
            NameFrame = 3;
            NameRow = 25;
            AttackLimit = 8;

            // The preview sits at X = iType*90+75, e.g. 255 for iType 2, so each character id gets
            // its own 90-pixel slot.
            SelectPrev = new Sprite(t2Texture, new Vector2(iType*90+75, -100), 105, 105, 0, 0, 0.00000112f);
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
            Image.DrawRave = new Color(254, 254, 254);

            UpdateAmmo();
            UpdateAmmoBar();
            AmmoFill = new Color(57, 190, 255);

            MaxSpeed = 6;
        }
        /// <summary>
        /// The first matching branch wins: a release with enough charge beats a fresh tap, and a
        /// special attack is tried only when neither shot fires.
        /// </summary>
        public override void AttackCheck(ContInput contInput)
        {
            if (AttackCounter > 0)
                AttackCounter--;
            // Attack reads iCharge here, before the reset at the bottom of this method clears it.
            if (!contInput.Press("X", true) && iCharge >= 15)
                Attack(contInput);
            else if (contInput.Press("X", false) && AttackCounter == 0)
                Attack(contInput);
            else if (contInput.Press("Y", false) && AttackCounter == 0 && Ammo > 0)
                SpecialAttack(contInput);
            else if (contInput.Press("X", true))
            {
                // Per held call, level 5 adds 3 and level 4 adds 2 with no cap, while level 3 adds
                // 2 and level 2 adds 1 only below 225. Below level 2 nothing is added here. With
                // the extra point below 50, the charge stops at 50 below level 2 (charge level 1)
                // and at 225 for levels 2 and 3 (charge level 2). Only levels 4 and up reach 350
                // (charge level 3).
                if (CurrentLevel >= 5)
                    iCharge += 3;
                else if (CurrentLevel >= 4)
                    iCharge += 2;
                else if (CurrentLevel >= 3  && iCharge < 225)
                    iCharge += 2;
                else if (CurrentLevel >= 2  && iCharge < 225)
                    iCharge += 1;

                // Adds a base point below 50, so going from 0 to 50 takes 50 calls below level 2
                // and 25 calls at level 2.
                if (iCharge < 50)
                    iCharge++;                

                // Once the charge reaches 40, the charge sound repeats whenever the shared Counter
                // is a multiple of 30.
                if (Counter % 30 == 0 && iCharge >= 40)
                    SoundMan.PlaySound(Global.SFX, "chester_bitChargeOne");
            }
            else
                Attacked = false;

            if(!contInput.Press("X", true))
                iCharge = 0;
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            // The tint bands follow Attack's charge levels: light blue from 16 to 49, red for
            // level 1, green for level 2 and purple for level 3. The first two show when Counter
            // is even. The last two use Counter%2==0||Counter%3==0, which holds on 4 of every 6
            // values.
            if (iCharge > 15 && iCharge < 50 && Counter % 2 == 0)
                base.Draw(spriteBatch, Color.LightBlue);
            else if (iCharge >= 50 && iCharge < 225 && Counter % 2 == 0)
                base.Draw(spriteBatch, Color.Red);
            else if (iCharge >= 225 && iCharge < 350 && (Counter % 2 == 0 || Counter % 3 == 0))
                base.Draw(spriteBatch, Color.Green);
            else if (iCharge >= 350 && (Counter % 2 == 0 || Counter % 3 == 0))
                base.Draw(spriteBatch, new Color(99,14,216));
                
            else
                base.Draw(spriteBatch, Color.White);
        }
        public override void Attack(ContInput contInput)
        {
            bool bRtn = false;
            Vector2 v2Offset = Global.levelOffset;
            int iDir;

            // Direction 1 is used for an unflipped sprite and 3 for a flipped one; a wall slide
            // swaps the two.
            if (Image.Effect == SpriteEffects.None)
                iDir = 1;
            else
                iDir = 3;

            if (WallSlide != 0)
                if (iDir == 1)
                    iDir = 3;
                else
                    iDir = 1;

            // E.g. iCharge 260 gives level 2; anything under 50, including a plain tap, gives 0.
            int iChargeLevel = 0;
            if (iCharge >= 350)
                iChargeLevel = 3;
            else if (iCharge >= 225)
                iChargeLevel = 2;
            else if (iCharge >= 50)
                iChargeLevel = 1;

            // The spawn point is 25 pixels right of the sprite's location, less
            // Global.levelOffset. Sound, cooldown and animation apply only when AddBullets returns
            // true.
            bRtn = Game1.AddBullets(true, StandardBullet, iChargeLevel, iDir, new Vector2(Image.Location.X + 25 - v2Offset.X, Image.Location.Y - v2Offset.Y), Vector2.Zero, ElementType);

            if (bRtn)
            {
                SoundMan.PlaySound(Global.SFX, "chester_normFire");

                // AttackCheck counts this down by one per call and allows a new tap or special
                // only at 0.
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
        }
        public override void SpecialAttack(ContInput contInput)
        {
            // Ammo drops by Global.iStyleSpecialCost only when the special bullet (type 20, at
            // CurrentLevel, direction 1) was added; base.SpecialAttack runs either way.
            if (Ammo > 0)
                if (Game1.AddBullets(true, 20, CurrentLevel, 1, Image.Location - Global.levelOffset, Vector2.Zero, ElementType))
                {
                    Ammo -= Global.iStyleSpecialCost;
                    UpdateAmmo();
                }
            base.SpecialAttack(contInput);
        }
    }
}
