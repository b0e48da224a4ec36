/*
 * Chester is a playable character that sets up its movement, animation, collision and sound values
 * in the constructor. Its special attack spawns a bullet and charges ammo only when that bullet is
 * accepted.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    /// <summary>
    /// Chester the Rock, inherits from character class.
    /// </summary>
    public class CharacterChester : Character
    {
        int iCharge = 0;

        /// <summary>
        /// Constructor for Chester.
        /// </summary>
        /// <param name="t2Texture">Character's spritemap.</param>
        public CharacterChester(Texture2D t2Texture, int iType)
            : base(t2Texture, 0)
        {
            Locked = false;	//Free character
            CharId = iType;
            bstPage = 0;
            t2Texture.Name = "Chester";
            strItemId = "Chester";
            ElementType = 1;
            LevelRow = 3;
            LevelCol = 0;
            JumpForce = 10;
            JumpHeight = 12;
            StepCount = 5;
            StandDelay = 5;
            RunDelay = 3;
            JumpDelay = 5;
            RunFrame = 9;
            MaxFallSpeed = 15;
            StandardBullet = 0;
            NameFrame = 3;
            NameRow = 17;
            LifeIcon = 0;
            HitSound = "chester_normHit";
            DeathSound = "chester_death";
            // The select-screen preview is placed by iType: each step moves it 90 pixels right of
            // x 75, so iType 2 sits at x 255, starting 100 pixels above the top edge.
            SelectPrev = new Sprite(t2Texture, new Vector2(iType * 90 + 75, -100), 105, 105, 0, 0, 0.00000112F);
            SelectPrev.Scrolling = false;
            Image = new Sprite(t2Texture, Vector2.Zero, 105, 105, 0, 0, .0025F);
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
            Image.DrawRave = new Color(254, 254, 254);
        }

        public override void SpecialAttack(ContInput contInput)
        {
            // AddBullets reports whether the bullet was added, and ammo is taken only on true, so
            // a rejected attack costs nothing. Subtracting Global.levelOffset puts the spawn point
            // in the space enemy locations use, the inverse of the flying shooter's aim
            // arithmetic.
            if (Game1.AddBullets(true, 14, CurrentLevel, 1, Image.Location - Global.levelOffset, Vector2.Zero, ElementType))
            {
                Ammo -= Global.iStyleSpecialCost;
                UpdateAmmo();
            }
            base.SpecialAttack(contInput);
        }
    }
}
