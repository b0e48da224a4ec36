/*
 * Watches a rectangle stored in level coordinates and, while the character overlaps it, spawns
 * enemies every fSpawnDelay seconds. Update and Draw both shift the rectangle by
 * Global.levelOffset, one to test it against the character's bounding box and the other to render
 * it with the lock texture. For spawn location 0 an enemy is added at a random height at X 1290 or
 * -10.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    public class EnemyTrigger
    {
        private Rectangle rectLocation;
        public Rectangle Location
        {
            get { return rectLocation; }
            set { rectLocation = value; }
        }
        private Texture2D t2Enemy = Game1.t2Enemies["enemy"];
        private int iEnemyType;
        private float fSpawnDelay;
        private int iSpawnLoc = 0;
        public int EnemyType
        {
            get { return iEnemyType; }
            set { iEnemyType = value; }
        }
        public float SpawnDelay
        {
            get { return fSpawnDelay; }
            set { fSpawnDelay = value; }
        }

        public int SpawnLoc
        {
            get { return iSpawnLoc; }
            set { iSpawnLoc = value; }
        }

        public EnemyTrigger(Rectangle location, int enemyType, float spawnDelay, int spawnLoc)
        {
            rectLocation = location;
            iEnemyType = enemyType;
            fSpawnDelay = spawnDelay;
            iSpawnLoc = spawnLoc;
        }

        private void SpawnEnemy()
        {
            Vector2 v2Location = Vector2.Zero;
            Random rand;
            // Height is 20 to 699 and the side is a coin flip: X 1290 adds a flybyLeft, X -10 a
            // flybyRight, each shifted by -Global.levelOffset.
            if(iSpawnLoc == 0)
            {
                rand = new Random();
                v2Location.Y = rand.Next(20, 700);
                if (rand.Next(2) == 1)
                {
                    v2Location.X = 1290;
                    Game1.AddEnemy("flybyLeft", 
                        v2Location - Global.levelOffset, 0, false);
                }
                else
                {
                    v2Location.X = -10;
                    Game1.AddEnemy("flybyRight", 
                        v2Location - Global.levelOffset, 0, false);
                }
            }
            else if(iSpawnLoc == 5)
            {
                rand = new Random();
                v2Location.Y = -128;
                v2Location.X = rand.Next(0, 1280);
            }
        }

        public void Update(Character chester, GameTime gameTime)
        {
            Rectangle rectLocationReal = new Rectangle(
                rectLocation.X + (int)Global.levelOffset.X,
                rectLocation.Y + (int)Global.levelOffset.Y,
                rectLocation.Width, rectLocation.Height);
            if (rectLocationReal.Intersects(chester.Image.BoundBox()))
            {
                // True on the first frame at or after each multiple of fSpawnDelay. With a 2 s
                // delay and 1/60 s frames, a total of 4.01 s leaves 0.01, below 0.0167, so an
                // enemy spawns. A delay of zero yields NaN, so nothing spawns.
                if (gameTime.TotalGameTime.TotalSeconds % fSpawnDelay < gameTime.ElapsedGameTime.TotalSeconds)
                {
                    SpawnEnemy();
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch, Color cOverlay)
        {
            try
            {
                // Stretches the 5x5 corner of the lock texture over the area at layer 0.5; an
                // ArgumentNullException is caught, leaving the trigger undrawn.
                spriteBatch.Draw(Game1.t2Lock, new Rectangle(
                    (int)(rectLocation.X + Global.levelOffset.X),
                    (int)(rectLocation.Y + Global.levelOffset.Y),
                    rectLocation.Width, rectLocation.Height),
                    new Rectangle(0, 0, 5, 5), 
                    cOverlay, 0f,
                    Vector2.Zero, SpriteEffects.None, 0.5f);
            }
            catch (System.ArgumentNullException) { }
        }
    }
}
