/*
 * A stationary squid enemy that adds a homing enemy at its own location every 90 frames, scaled by
 * Global.fSpawnRate, as long as five or fewer enemies are active.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    /// <summary>
    /// Squid enemy that periodically spawns homing enemies.
    /// </summary>
    public class EnemySquidSpawn : Enemy
    {
        int iCounter = 0;
        int iDirection = 0;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="v2Location">Location of instance on screen OR map.</param>
        public EnemySquidSpawn(Vector2 v2Location) : base(v2Location)
        {
            iBstPage = 5;
            Exp = 3;
            iStartLife = 8;
            Power = 1;
            Type = "squidspawn";
            Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 128, 128, 0, 1, 0.0026F);
            Image.Speed = new Vector2(0, 0);
            Image.Collide = true;
            Image.CollideHeight = 120;
            Image.CollideWidth = 120;
            Image.FrameLast = 1;
            Image.Origin = Vector2.Zero;
            Image.ActiveDist = .05F;
            iLife = iStartLife;
            SetRaveColor();
        }

        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            iCounter++;
            // With fSpawnRate 1 a spawn is tried every 90 updates, and with 0.5 every 45. A check
            // that finds more than five enemies active is skipped until the next multiple, and
            // iCounter is never reset.
            if (iCounter % (int)(90 * Global.fSpawnRate) == 0 && Game1.iActiveEnemies <= 5) //Only spawn while few enemies are active
            {
                Game1.enemies.Add(new EnemyHoming(Image.Location, 1)); //School
                // The spawn effect appears only while the squid is on screen, but the sound plays
                // either way, given the squid's x position plus Global.levelOffset.X.
                if(Image.OnScreen)
                {
                    Game1.AddEffect(14, Image.Location);
                }
                SoundMan.PlaySound(SoundMan.SOUND_ENEMY, "enemy_squidSpawn", (int)(Image.Location.X + Global.levelOffset.X));
            }
        }
    }
}
