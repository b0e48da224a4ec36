/*
 * Bullet that circles the character. Each SpecialUpdate places the sprite at the character's
 * location plus (20, 20), minus Global.levelOffset, plus the Global.lstOrbits entry at the current
 * index scaled by Radius. The index advances by OrbitIncrease every OrbitDelay frames and wraps to
 * 0 at 336, so the list needs at least 336 entries. Collide is false, so platforms never stop it.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChesterClean
{
    public class BulletOrbit : Bullet
    {
        private List<Vector2> lstOrbits = Global.lstOrbits;

        private int iOrbitCounter = 0;
        private int iCurrentOrbit = 0;
        /// <summary>
        /// Used as a modulus, so it must not be zero.
        /// </summary>
        private int iOrbitDelay = 1;
        private int iOrbitIncrease = 1;
        private float fRadius = 100;

        public int OrbitDelay
        {
            get { return iOrbitDelay; }
            set { iOrbitDelay = value; }
        }
        public int CurrentOrbit
        {
            get { return iCurrentOrbit; }
            set { iCurrentOrbit = value; }
        }
        public int OrbitIncrease
        {
            get { return iOrbitIncrease; }
            set { iOrbitIncrease = value; }
        }
        public float Radius
        {
            get { return fRadius; }
            set { fRadius = value; }
        }

        public BulletOrbit(Vector2 location) 
        {
            //Image
            Image = new Sprite(Game1.t2Bullets, location,
                64, 64, 0, 0, .002511f);
            Image.FrameLast = 3;
            Image.FrameDelay = 5;
            Image.CollideWidth = 20;
            Image.CollideHeight = 20;
            Image.DepthScroll = false;
            Image.Origin = Vector2.Zero;
            Collide = false;
            Image.Speed = Vector2.Zero;
            Image.Collide = true;
        }

        public override void SpecialUpdate(Character chester)
        {
            iOrbitCounter++;
            if (iOrbitCounter % iOrbitDelay == 0)
            {
                iCurrentOrbit += iOrbitIncrease;
                // The wrap resets to exactly 0: with an increase of 5, 335 goes to 340 and then to
                // 0.
                if (iCurrentOrbit >= 336) iCurrentOrbit = 0;
            }

            Image.Effect = chester.Image.Effect;
            // For example, the character at (300, 200), level offset (100, 0), entry (1, 0) and
            // radius 100 give (320, 220).
            Image.Location = chester.Image.Location +
                new Vector2(20, 20) - Global.levelOffset + 
                lstOrbits[iCurrentOrbit] * fRadius;
        }
    }
}
