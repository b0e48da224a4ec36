using Microsoft.Xna.Framework;

namespace ChesterClean
{
    //The Lcd's gears: they circle the character, grinding enemies and stopping their shots until worn out
    public class BulletOrbitLcd : BulletOrbit
    {
        public BulletOrbitLcd(Vector2 location, int startOrbit, int level, int iElementType)
            : base(location)
        {
            int iFirst = (level - 1) / 2 * 4; //gear frames: levels 1-2, 3-4 and 5

            Image = new Sprite(Game1.t2BulletsUser, location, 64, 64, iFirst, 9, .002512f);
            // Four gear frames per level band, e.g. level 3 starts at 4 and uses frames 4 to 7.
            Image.FrameLast = iFirst + 3;
            Image.FrameDelay = 5;
            Image.CollideWidth = 30;
            Image.CollideHeight = 30;
            Image.DepthScroll = false;
            Image.Origin = Vector2.Zero;
            Image.Collide = true;
            Image.Speed = Vector2.Zero;
            ElementType = iElementType;

            // Integer halving pairs the levels: 1 and 2 give power 2, 3 and 4 give 3, 5 gives 4.
            BulletPower = 1 + (level + 1) / 2;
            BulletLife = BulletPower; //hits it takes
            CurrentOrbit = startOrbit;
            OrbitIncrease = 2;
            Shield = true;
        }
    }
}
