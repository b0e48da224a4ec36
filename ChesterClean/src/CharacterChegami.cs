/*
 * Sets up the Chegami playable character and its two attacks. The constructor fills the Character
 * base with movement, animation, sound and collision values, builds the select-screen preview and
 * the in-game sprite, and then refreshes the ammo display. Attack spawns the standard bullet in
 * the facing direction. When that spawn succeeds, it arms the attack cooldown and animation before
 * passing on to the base class. SpecialAttack spawns bullet type 25 and charges ammo only when
 * that spawn succeeds.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace ChesterClean
{
    public class CharacterChegami : Character
    {
        private int iCharge = 0;
        public CharacterChegami(Texture2D t2Texture, int iType)
            : base(t2Texture, 0)
        {
            CharId = iType;
            bstPage = 5;

            t2Texture.Name = "Chegami";
            strItemId = "Chegami";
            LevelRow = 2;
            LevelCol = 0;
            JumpForce = 10;
            JumpHeight = 12;
            StepCount = 5;
            StandDelay = 5;
            RunDelay = 5;
            JumpDelay = 1;
            RunFrame = 9;
            MaxFallSpeed = 9;
            AttackLoop = true;
            StandardBullet = 6;
            LifeIcon = 11;
            NameFrame = 3;
            NameRow = 21;
            MaxSpeed = 7;

            // Each preview sits 90 pixels further right per character id, starting at X 75, and
            // above the screen at Y -100. For example, id 2 lands at X 255.
            SelectPrev = new Sprite(t2Texture, new Vector2((iType * 90) + 75, -100), 105, 105, 0, 0, 0.00000112f);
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

            AmmoFill = new Color(226,135,176);
            UpdateAmmo();
            UpdateAmmoBar();

            // MaxSpeed ends at 6, replacing the 7 assigned above.
            MaxSpeed = 6.0f;

            HitSound = "chegami_hit";
            DeathSound = "chegami_death";
            JumpSound = "chegami_jump";
            JumpDoubleSound = "chegami_jump";
            JumpPitch = -0.35f;
            JumpDoublePitch = -0.5f;

            Image.DrawRave = new Color(254, 254, 254);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }

        public override void Attack(ContInput contInput)
        {
            bool bShotMade=false;
            Vector2 v2Off = Global.levelOffset;
            int iDir;

            if (Image.Effect == SpriteEffects.None)//facing right
                iDir = 1;
            else //facing left
                iDir = 3;

            // While WallSlide is nonzero the direction code is negated, giving -1 or -3.
            if (WallSlide != 0)
                iDir *= -1;

            int iSpecial = 0;
            // The special variant is requested only when iCharge exceeds 15, so 16 qualifies and
            // 15 does not.
            if (iCharge > 15)
                iSpecial = 1;

            // The spawn point is 25 pixels right of the sprite's location, shifted by the level
            // offset. AddBullets reports whether a bullet was actually created.
            bShotMade = Game1.AddBullets(true, StandardBullet, iSpecial, iDir, new Vector2(Image.Location.X + 25 - v2Off.X, Image.Location.Y - v2Off.Y),Vector2.Zero,ElementType);

            if (bShotMade)
            {
                AttackCounter = AttackLimit;
                Attacked = true;
                // AttackLoop is set true in the constructor, so this branch runs unless something
                // later clears it.
                if (AttackLoop == true)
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
            // The base Attack runs after either outcome.
            base.Attack(contInput);
        }

        public override void SpecialAttack(ContInput contInput)
        {
            bool bShotMade = false;
            // The current level number is passed as the third AddBullets argument. Direction code
            // 1 is used when facing right and 3 when facing left, matching Attack.
            if (Image.Effect == SpriteEffects.None)//facing right
                bShotMade=Game1.AddBullets(true, 25,CurrentLevel, 1, Image.Location - Global.levelOffset, Vector2.Zero,ElementType);
            else
                bShotMade=Game1.AddBullets(true, 25,CurrentLevel, 3, Image.Location - Global.levelOffset, Vector2.Zero,ElementType);

            // Ammo is charged Global.iStyleSpecialCost only for a bullet that was created, and
            // UpdateAmmo then refreshes from the new value.
            if (bShotMade)
            {
                Ammo -= Global.iStyleSpecialCost;
                UpdateAmmo();
            }

            base.SpecialAttack(contInput);
        }

      
    }
}
