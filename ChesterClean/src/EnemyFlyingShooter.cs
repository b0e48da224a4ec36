/*
 * A flying enemy in one of three elemental versions that aims at the character and fires a
 * version-specific bullet on a repeating frame timer. The constructor picks sprite, life,
 * acceleration and attack by version. It then scales the firing schedule by Global.fSpawnRate and
 * the speeds by Global.fEnemySpeed. SpecialUpdate counts frames and fires whenever the counter's
 * place in the cycle matches a scheduled time, then hands over to the base flying behaviour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    /// <summary>
    /// A flying enemy that periodically fires at the player.
    /// </summary>
    public class EnemyFlyingShooter : EnemyFlying
    {
        /// <summary>
        /// iActionBase is the cycle length in frames, iCounter the running frame count, and iAttack
        /// the bullet type passed to Game1.AddBullets.
        /// </summary>
        int iActionBase, iCounter = 0, iAttack = 0;
        List<int> lstActionTime = new List<int>();  //When the flyingshooter attacks, on iActionBase sequence basis.

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="v2Location">Location of instance on screen OR map.</param>
        public EnemyFlyingShooter(Vector2 v2Location, int version, int actionBase, List<int> actionTimes)
            : base(v2Location)
        {
            // A version outside 1 to 3 matches no case, leaving iAttack at 0 and the sprite, life
            // and motion values unset here.
            switch (version)
            {
                case 2: //Paper
                    iBstPage = 28;
                    Type = "flyingJellyPaper";
                    ElementType = 2;
                    iStartLife = 4;
                    iAttack = 17; //Featherball
                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 6, 1, .0025F);
                    Image.Collide = true;
                    Image.CollideHeight = 50;
                    Image.CollideWidth = 50;
                    Image.FrameLast = 10;
                    Image.FrameDelay = 5;
                    Image.Speed = new Vector2(0, 0);
                    Accel = new Vector2(.5F, .2F);
                    MaxSpeed = new Vector2(8F, 3F);
                    HomingOffset = new Vector2(0, -225);
                    Image.ActiveDist = 1.1F;
                    break;
                case 1: //Rock
                    iBstPage = 27;
                    Type = "flyingJellyRock";
                    ElementType = 1;
                    iStartLife = 8;
                    iAttack = 16; //Chestunk
                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 128, 128, 0, 3, .0025F);
                    Image.Collide = true;
                    Image.CollideHeight = 100;
                    Image.CollideWidth = 100;
                    Image.FrameLast = 4;
                    Image.FrameDelay = 9;
                    Image.Speed = new Vector2(0, 0);
                    Accel = new Vector2(.1F, .1F);
                    MaxSpeed = new Vector2(3F, 2F);
                    HomingOffset = new Vector2(0, -250);
                    Image.ActiveDist = 1.1F;
                    break;
                case 3: //Scissors
                    iBstPage = 29;
                    Type = "flyingJellyScissors";
                    ElementType = 3;
                    iStartLife = 6;
                    iAttack = 18; //Scissorarang
                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 128, 128, 0, 7, .0025F);
                    Image.Collide = true;
                    Image.CollideHeight = 100;
                    Image.CollideWidth = 100;
                    Image.FrameLast = 4;
                    Image.FrameDelay = 8;
                    Image.Speed = new Vector2(0, 0);
                    Accel = new Vector2(.25F, .25F);
                    MaxSpeed = new Vector2(4.5F, 4F);
                    HomingOffset = new Vector2(0, -150);
                    Image.ActiveDist = 1.1F;
                    break;
            }
            iLife = iStartLife;
            // The caller's list is kept by reference and scaled in place, so the caller sees the
            // scaled times too.
            lstActionTime = actionTimes;
            // Example: an actionBase of 120 with fSpawnRate 0.5 gives a 60-frame cycle, and a time
            // of 40 becomes 20.
            iActionBase = (int)(actionBase * Global.fSpawnRate);
            for (int i = 0; i < lstActionTime.Count(); i++)
            {
                lstActionTime[i] = (int)(lstActionTime[i] * Global.fSpawnRate);
            }
            MaxSpeed *= Global.fEnemySpeed;
            Accel *= Global.fEnemySpeed;
            SetRaveColor();
        }

        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            iCounter++;
            foreach (int iTime in lstActionTime)
            {
                // Both sides are rescaled by Global.fStyleFiringRate on every check. With a
                // 100-frame cycle and times {0, 40}, shots fire at counts 40 and 100. The cycle
                // product must truncate to at least 1, or the modulo divides by zero.
                if (iCounter % (int)(iActionBase * Global.fStyleFiringRate) == (int)(iTime * Global.fStyleFiringRate))
                {
                    Vector2 v2Direction = chester.Image.Location - (Image.Location + Global.levelOffset);
                    // Dividing by the larger absolute component makes that component exactly 1 in
                    // size, so a gap of (300, -100) becomes (1, -0.33).
                    if (Math.Abs(v2Direction.X) > Math.Abs(v2Direction.Y)) v2Direction /= Math.Abs(v2Direction.X); else v2Direction /= Math.Abs(v2Direction.Y);
                    Game1.AddBullets(false, iAttack, 0, Image.Location + new Vector2(32, 32), v2Direction, ElementType);
                    Game1.AddEffect(14, Image.Location + new Vector2(64, 74));
                    // This reset can only happen when a scheduled time scales to 0, because at a
                    // count equal to the cycle length the remainder is 0. Otherwise the counter
                    // keeps growing, and the modulo alone repeats the cycle.
                    if (iCounter == (int)(iActionBase * Global.fStyleFiringRate))
                    {
                        iCounter = 0;
                    }
                }
            }
            base.SpecialUpdate(chester, gameTime);
        }

        /// <summary>
        /// Draw the sprite.
        /// </summary>
        /// <param name="spriteBatch">SpriteBatch to use.</param>
        /// <param name="cOverlay">Color overlay.</param>
        public override void Draw(SpriteBatch spriteBatch, Color cOverlay)
        {
            base.Draw(spriteBatch, cOverlay);
        }
    }
}
