/*
 * An invincible, stationary drill enemy that switches on a timer between an extended, colliding
 * state and a retracted, harmless one; the per-instance time offset lets several drills fire out
 * of phase.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChesterClean
{
    public class EnemyDrill : Enemy
    {
        /// <summary>
        /// Base cycle length in seconds; SpecialUpdate scales it by Global.fSpawnRate.
        /// </summary>
        float fActionTime = 2;
        float fTimeOffset = 0;
        /// <summary>
        /// Game time of the last extension; the drill retracts 0.75 s after it.
        /// </summary>
        float fOnAt = 0;

        public EnemyDrill(Vector2 v2Location, float timeOffset)
            : base(v2Location)
        {
            iBstPage = 46;
            this.Type = "drill";
            this.ElementType = (int)ENEMY_ELEMENT_TYPE.DRILL;
            this.Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 0, 8, .0025f);
            this.Image.Collide = true;
            this.Image.CollideHeight = 32;
            this.Image.CollideWidth = 32;
            this.Image.Origin = Vector2.Zero;
            this.Image.Speed = new Vector2(0, 0);
            iLife = 1;
            iStartLife = 1;
            this.Image.ActiveDist = 0;
            this.Power = 2;
            Invincible = true;
            fTimeOffset = timeOffset;
            SetRaveColor();
        }

        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            // The drill extends once per period: (total time + offset) modulo the period falls
            // below one frame's elapsed time only on the frame the cycle wraps, and the image must
            // be active. Example: with a 2 s period and a 0.5 s offset, it extends near 1.5 s, 3.5
            // s and so on.
            if (!Image.Collide && (gameTime.TotalGameTime.TotalSeconds + fTimeOffset) % (fActionTime * Global.fSpawnRate) < gameTime.ElapsedGameTime.TotalSeconds && Image.Active)
            {
                Image.CurrentFrame = 0;
                Image.CurrentRow = 8;
                Image.FrameFirst = 2;
                Image.FrameLast = 5;
                Image.CollideHeight = 32;
                Image.CollideWidth = 32;
                Image.Collide = true;
                fOnAt = (float)gameTime.TotalGameTime.TotalSeconds;
            }
            else if (Image.Collide && gameTime.TotalGameTime.TotalSeconds > fOnAt + .75f)
            {
                Image.CurrentFrame = 6;
                Image.CurrentRow = 8;
                Image.FrameFirst = 8;
                Image.FrameLast = 8;
                Image.CollideHeight = 0;
                Image.CollideWidth = 0;
                Image.Collide = false;
            }
        }
    }

    public enum ENEMY_ELEMENT_TYPE { DRILL = 0 } //no element: nothing is strong or weak against the drill
}
