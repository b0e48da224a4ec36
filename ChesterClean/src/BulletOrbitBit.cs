/*
 * Orbiting player bit that both shoots and shields. Its constructor picks sprite frame, ammo,
 * reload delay, fired bullet type and BulletLife from bulletLevel, and Shield lets it absorb enemy
 * bullets at the cost of BulletLife. Each SpecialUpdate fires one bullet per attack press while
 * ammo lasts, reloads one round every iAmmoDelay frames, runs the base orbit placement and then
 * moves the ammo gauge under the bit. Draw paints the gauge before the bit itself.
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
    public class BulletOrbitBit : BulletOrbit
    {
        private int iAmmo;
        private int iAmmoMax;
        private int iAmmoDelay;
        private int iBulletType;

        private int iCounter = 0;
        /// <summary>
        /// Latch so a held attack fires only once; it clears on the first frame Attacked is false.
        /// </summary>
        private bool bDisable = false;

        private Sprite spAmmo = null;

        public BulletOrbitBit(Vector2 location, int bulletLevel, int iElementType)
            : base(location)
        {
            int iRow;
            int iFrame;
            // Levels 1 to 4 have their own settings. Any other value, including 0 or a negative
            // one, gets the 30-frame reload and BulletLife 4.
            if (bulletLevel == 1)
            {
                iRow = 1;
                iFrame = 13;
                iAmmo = 1;
                iAmmoMax = 1;
                iAmmoDelay = 180;
                iBulletType = 3;
                BulletLife = 1;
            }
            else if (bulletLevel == 2)
            {
                iRow = 1;
                iFrame = 14;
                iAmmo = 3;
                iAmmoMax = 3;
                iAmmoDelay = 180;
                iBulletType = 21;
                BulletLife = 2;
            }
            else if (bulletLevel == 3)
            {
                iRow = 1;
                iFrame = 15;
                iAmmo = 3;
                iAmmoMax = 3;
                iAmmoDelay = 120;
                iBulletType = 22;
                BulletLife = 2;
            }
            else if (bulletLevel == 4)
            {
                iRow = 2;
                iFrame = 14;
                iAmmo = 4;
                iAmmoMax = 4;
                iAmmoDelay = 120;
                iBulletType = 23;
                BulletLife = 3;
            }
            else
            {
                iRow = 2;
                iFrame = 13;
                iAmmo = 3;
                iAmmoMax = 3;
                iAmmoDelay = 30;
                iBulletType = 24;
                BulletLife = 4;
            }
            // Replaces the sprite the base constructor made.
            Image = new Sprite(Game1.t2BulletsUser, location,
                64, 64, iFrame, iRow, .002512f);
            Image.FrameLast = 2;
            Image.FrameDelay = 5;
            Image.CollideWidth = 20;
            Image.CollideHeight = 20;
            Image.DepthScroll = false;
            Image.Origin = Vector2.Zero;
            Image.Collide = true;
            ElementType = iElementType;
            Image.Speed = Vector2.Zero;
            // Advances the orbit index every frame.
            OrbitDelay = 1;

            //Ammo sprite
            spAmmo = new Sprite(Game1.t2BulletsUser, location,
                64, 32, 0, 14, .002511f);
            spAmmo.DepthScroll = false;

            //shield
            Shield = true;
        }

        public override void SpecialUpdate(Character chester)
        {
            iCounter++;

            //Attack
            if (chester.Attacked && iAmmo > 0 && !bDisable)
            {
                bDisable = true;
                SoundMan.PlaySound(Global.SFX, "chester_bitLazer");
                int iFacing;
                // Facing code is 1 for an unflipped sprite and 3 for a mirrored one, and is passed
                // on to Game1.AddBullets.
                if (Image.Effect == SpriteEffects.None)
                    iFacing = 1;
                else
                    iFacing = 3;
                Game1.AddBullets(true, iBulletType, iFacing, Image.Location + Image.Offset, Vector2.Zero, ElementType);
                iAmmo--;
                // Gauge width is ammo / max * 27 + 20 pixels, so 20 when empty, 47 when full and
                // 33 with 2 of 4 rounds.
                spAmmo.FrameWidth = (int)((float)iAmmo / iAmmoMax * 27 + 20);
            }
            else if (!chester.Attacked) bDisable = false;

            //Reload Ammo
            if (iCounter % iAmmoDelay == 0 && iAmmo < iAmmoMax)
            {
                // Reload is timed by the frame counter, not by the last shot. Firing runs first in
                // the same call, so a round can return in that same frame or up to iAmmoDelay - 1
                // frames later.
                iAmmo++;
                SoundMan.PlaySound(Global.SFX, "ammoUp");
                spAmmo.FrameWidth = (int)((float)iAmmo / iAmmoMax * 27 + 20);
            }

            // The base places the bit first, so the gauge follows this frame's position, 32 pixels
            // right and 57 down.
            base.SpecialUpdate(chester);

            //Update Ammo sprite
            spAmmo.Location = Image.Location + new Vector2(32, 57);
        }

        public override void Die(Vector2 v2Location)
        {
            // Plays its own sound, then the base effect and hit sound.
            SoundMan.PlaySound(Global.SFX, "chester_bitDie");
            base.Die(v2Location);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spAmmo.Draw(spriteBatch, Color.White);
            base.Draw(spriteBatch);
        }
    }
}
