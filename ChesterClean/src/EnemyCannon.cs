/*
 * A stationary enemy that fires bullets on a fixed repeating schedule. The constructor uses the
 * type code to choose sprite frames, bullet kind, element and a type name. It scales the firing
 * schedule by the global spawn rate and turns the sprite to face one of four directions. Each
 * update shifts the shared game counter by a per-cannon offset and checks it against every
 * scheduled time in the cycle. On a match it asks the game to spawn a bullet from the centre of
 * the collision box, and the aimed kinds switch sprite rows depending on whether the bullet was
 * added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    public class EnemyCannon : Enemy
    {
        /// <summary>
        /// Frame positions within one cycle at which the cannon fires. The constructor keeps the
        /// caller's list itself and rescales its entries in place.
        /// </summary>
        List<int> lstActionTime = new List<int>();
        int iActionBase, iDirection;
        int iActionOffset = 0;
        protected int iType, iBulletType;

        public EnemyCannon(Vector2 v2Location, int type, int direction, float timeOffset,
                int actionBase, List<int> actionTimes) : base (v2Location)
        {
            Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 4, 3, 0.0025f);
            Image.Collide = true;
            Image.CollideHeight = 50;
            Image.CollideWidth = 50;
            Image.Speed = new Vector2(0, 0);
            Image.FrameLast = 5;

            iLife = 5;
            iStartLife = 5;
            Aura = false;
            iType = type;

            // Codes outside 0 to 5 match no case, which leaves bullet type 0 and the frame
            // settings made above.
            switch(type)
            {
                case 0:
                    iBstPage = 43;
                    iBulletType = 0;
                    Type = "cannon";
                    ElementType = 1;
                    break;

                case 1:
                    iBstPage = 42;
                    Image.FrameDelay = 6;
                    Image.CurrentFrame = 11;
                    Image.FrameFirst = 11;
                    Image.FrameLast = 13;
                    Image.CurrentRow = 4;
                    iBulletType = 11;
                    Type = "cannonBounce";
                    ElementType = 3;
                    break;

                // CANNON_AIMED:
                case 2:
                    iBstPage = 38;
                    Image.FrameDelay = 6;
                    Image.CurrentFrame = 10;
                    Image.FrameFirst = 10;
                    Image.FrameLast = 13;
                    Image.CurrentRow = 2;
                    iBulletType = 14;
                    Type = "cannonAimed";
                    ElementType = 2;
                    break;

                // CANNON_AIMED2:
                case 3:
                    iBstPage = 39;
                    Image.FrameDelay = 6;
                    Image.CurrentFrame = 12;
                    Image.FrameFirst = 12;
                    Image.FrameLast = 15;
                    Image.CurrentRow = 0;
                    iBulletType = 14;
                    Type = "cannonAimed2";
                    ElementType = 2;
                    break;

                // CANNON_WATER:
                case 4:
                    iBstPage = 41;
                    Image.FrameDelay = 6;
                    Image.CurrentFrame = 11;
                    Image.FrameFirst = 11;
                    Image.FrameLast = 13;
                    Image.CurrentRow = 5;
                    iBulletType = 23;
                    Type = "cannonWater";
                    ElementType = 2;
                    break;

                // CANNON_FIREBALL:
                case 5:
                    iBstPage = 40;
                    Type = "cannonFireball";
                    ElementType = 1;
                    iBulletType = 24;
                    Image.FrameDelay = 4;
                    Image.CurrentFrame = 6;
                    Image.FrameFirst = 6;
                    Image.FrameLast = 8;
                    Image.CurrentRow = 3;
                    break;
            }

            lstActionTime = actionTimes;

            // Cycle length in frames; for example, an actionBase of 120 with a spawn rate of 0.5
            // gives 60.
            iActionBase = (int)(actionBase * Global.fSpawnRate);

            for (int i = 0; i < lstActionTime.Count(); i++)
            {
                lstActionTime[i] = (int)(lstActionTime[i] * Global.fSpawnRate);
            }

            TimeOffset = timeOffset;

            // Phase shift that lets cannons with the same schedule fire at different moments. With
            // a base of 120, a first time of 20 and a timeOffset of 1, it is (120 - 20) * 0.5 =
            // 50. The list must hold at least one time, or indexing it throws.
            iActionOffset = (int)((iActionBase - lstActionTime[0]) * (timeOffset / 2.0f));

            if (iBulletType == 1)
                Image.Tint = Color.LightBlue;

            Power = 1;

            Image.ActiveDist = 0.5f;

            iDirection = direction;

            // Direction 1 faces right, 2 down, 0 up, and any other value left. The rotations of
            // about a quarter turn use the 32,32 centre of the 64 by 64 frame as their origin.
            if (iDirection == 1)
            {
                Type += "Right";
                Image.Effect = SpriteEffects.FlipHorizontally;
                Image.Origin = Vector2.Zero;
            }
            else if (iDirection == 2)
            {
                Type += "Down";
                Image.Rotation = -1.58f;
                Image.Origin = new Vector2(32, 32);
            }
            else if (iDirection == 0)
            {
                Type += "Up";
                Image.Rotation = 1.58f;
                Image.Origin = new Vector2(32, 32);
            }
            else
            {
                Type += "Left";
                Image.Origin = Vector2.Zero;
            }

            SetRaveColor();
        }

        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            Vector2 v2Origin;

            foreach(var time in lstActionTime)
            {
                // Fires when the shifted counter, taken modulo the cycle length scaled by the
                // firing-rate style, lands on a scaled time. For example, with a cycle of 60, a
                // rate of 1, a time of 10 and an offset of 50, the cannon fires whenever the
                // counter is 20 mod 60. A cycle that truncates to 0 makes the modulo throw.
                if ((Game1.iCounter + iActionOffset) % (int)(iActionBase *
                    Global.fStyleFiringRate) == (int)(time * Global.fStyleFiringRate))
                {
                    // Half of the 50 by 50 collision box is added to the top-left location to get
                    // its centre.
                    v2Origin = new Vector2(Image.Location.X + Image.CollideWidth / 2,
                        Image.Location.Y + Image.CollideHeight / 2);

                    if (Game1.AddBullets(false, iBulletType, iDirection, v2Origin, Vector2.Zero,
                        ElementType))
                    {
                        // Aimed types show their firing row only after a bullet is actually added.
                        if (iType == 2)
                            Image.CurrentRow = 3;
                        else if (iType == 3)
                            Image.CurrentRow = 1;

                        if (Image.OnScreen)
                        {
                            // The muzzle effect appears only on screen, but the sound always
                            // plays, using the x position shifted by the level offset.
                            Game1.AddEffect(20, v2Origin);
                        }
                        SoundMan.PlaySound(SoundMan.SOUND_ENEMY, "enemy_cannon",
                            (int)(Image.Location.X + Global.levelOffset.X));
                    }
                    else
                    {
                        // When no bullet is added, the aimed types go back to their idle row.
                        if (iType == 2)
                            Image.CurrentRow = 2;
                        else if (iType == 3)
                            Image.CurrentRow = 0;
                    }
                }
            }
        }
    }
}
