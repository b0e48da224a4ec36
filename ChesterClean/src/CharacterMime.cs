/*
 * The Mime character sets up its sprites, jump limit and sounds in the constructor. Its special
 * attack stores a level-scaled value in Game1 and shows an effect, and SetLevel raises its top
 * speed as its level goes up.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    /// <summary>
    /// Mime, inherits from character class, has double jump, unique style.
    /// </summary>
    public class CharacterMime : Character
    {
        bool bTripleJump = false;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="t2Texture">Character's spritemap.</param>
        public CharacterMime(Texture2D t2Texture, int iType)
            : base(t2Texture, 0)
        {
            CharId = iType;
            bstPage = 7;
            t2Texture.Name = "Mime";
            strItemId = "Mime";
            LevelRow = 0;
            LevelCol = 1;
            JumpForce = 10;
            JumpHeight = 12;
            StepCount = 20;
            StandDelay = 9;
            RunDelay = 4;
            JumpDelay = 5;
            RunFrame = 9;
            MaxFallSpeed = 14;
            AttackLoop = true;
            StandardBullet = 9;
            LifeIcon = 10;
            NameFrame = 3;
            NameRow = 18;
            MaxSpeed = 6f;
            // As with Chester, the preview x is iType * 90 + 75, so each character id gets its own
            // 90-pixel slot on the select screen.
            SelectPrev = new Sprite(t2Texture, new Vector2(iType * 90 + 75, -100), 105, 105, 0, 0, 0.00000112F);
            SelectPrev.Scrolling = false;
            strHitSound = "mime_hit";
            strJumpSound = "mime_jump";
            strJumpDoubleSound = "mime_jump";
            strDeathSound = "mime_death";
            Image = new Sprite(t2Texture, Vector2.Zero, 105, 105, 0, 0, .0025F);    //main image
            Image.DepthScroll = false;
            Image.Scrolling = false;
            Image.Collide = true;
            Image.CollideWidth = 40;
            Image.CollideHeight = 65;
            Image.Speed = Vector2.Zero;
            Image.CenterCol = false;
            Image.Origin = new Vector2(0, 15);
            AmmoFill = Color.Yellow;
            UpdateAmmo();
            UpdateAmmoBar();
            MaxSpeed = 6f;
            JumpMax = 1;
            Image.DrawRave = new Color(254, 254, 254);
        }

        public override void SpecialAttack(ContInput contInput)
        {
            // The stored value scales with CurrentLevel: level 2 stores 600 and level 3 stores
            // 900.
            Game1.iMimeSpecial = 300 * CurrentLevel;
            // The (52, 52) offset is about half of the 105-pixel frame, which puts the effect near
            // the sprite's centre.
            Game1.AddEffect(15, Image.Location - Global.levelOffset + new Vector2(52, 52));
            // Ammo is charged on every call, with no success check before it.
            Ammo -= Global.iStyleSpecialCost;
            UpdateAmmo();
            base.SpecialAttack(contInput);
        }

        /// <summary>
        /// Levels 2 to 4 set MaxSpeed to 8 and level 5 sets it to 10. Any other value, including 1,
        /// leaves the current speed as it is, which is 6 from the constructor if SetLevel has not
        /// raised it.
        /// </summary>
        public override void SetLevel(int lev)
        {
            if (lev == 2)
            {
                MaxSpeed = 8f;
            }
            else if (lev == 3)
            {
                MaxSpeed = 8f;
            }
            else if (lev == 4)
            {
                MaxSpeed = 8f;
            }
            else if (lev == 5)
            {
                MaxSpeed = 10f;
            }
        }
    }
}
