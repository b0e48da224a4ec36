/*
 * Defines a stationary enemy that periodically spawns walking enemies. SpecialUpdate counts its
 * own calls, and once per period of 145 times Global.fSpawnRate it resets its animation on one
 * tick. On the next tick it spawns a left-walking enemy and plays a sound, but only if 10 or fewer
 * enemies are active.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    public class EnemyFroghead : Enemy
    {
        int iCounter = 0;
        int iDirection = 3;

        public EnemyFroghead(Vector2 v2Location, int direction)
            : base(v2Location)
        {
            iBstPage = 2;
            Exp = 3;
            iStartLife = 11;
            iLife = 11;
            Power = 1;
            if (direction == 1)
                Type = "frogheadRight";
            else
                Type = "frogheadLeft";
            ElementType = 3;
            Aura = false;

            Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 128, 128, 3, 8, 0.0026f);
            Image.Speed = new Vector2(0, 0);
            Image.Collide = true;
            Image.CollideHeight = 55;
            Image.CollideWidth = 105;
            Image.FrameLast = 5;
            Image.ActiveDist = 1;
            Image.CenterCol = false;

            Image.Origin = new Vector2(25, 40);
            iDirection = direction;

            SetRaveColor();
        }

        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            iCounter++;
            // E.g. with fSpawnRate 1.0 the period is 145: the frame resets at counts 145 and 290,
            // and spawns happen at 146 and 291.
            if (iCounter % (int)(145 * Global.fSpawnRate) == 0)
            {
                Image.CurrentFrame = 0;
            }
            else if (iCounter % (int)(145 * Global.fSpawnRate) == 1 && Game1.iActiveEnemies <= 10)
            {
                Game1.AddEnemy("walkLeft", Image.Location, 0, false);

                // The sound receives the sprite X plus Global.levelOffset.X.
                SoundMan.PlaySound(SoundMan.SOUND_ENEMY, "enemy_frogSpawn", (int)(Image.Location.X + Global.levelOffset.X));
            }
        }
    }
}
