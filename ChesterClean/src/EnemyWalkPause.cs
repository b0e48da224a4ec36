/*
 * Defines walkers that alternate between moving and standing still, plus one that fires a bullet
 * during each stop. EnemyWalkPause runs EnemyWalk's constructor first and then replaces the type-2
 * settings. Its SpecialUpdate runs UpdatePause before the inherited gravity, CheckPlatforms and
 * edge handling. UpdatePause is a two-phase countdown toggled by bPaused, and EnemyWalkPauseAttack
 * overrides it to change the pause frames and fire near the end of each pause.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    public class EnemyWalkPause : EnemyWalk
    {
        /// <summary>
        /// Pause and movement durations in updates; the shared counter counts down from one or the
        /// other.
        /// </summary>
        protected int iPauseLength;
        protected int iMovementLength;
        /// <summary>
        /// Enables the pause cycle; only the type cases here set it.
        /// </summary>
        protected bool bPause = false;
        /// <summary>
        /// Current phase: true while standing still, false while moving.
        /// </summary>
        protected bool bPaused = false;
        protected int iPauseCounter = 0;

        public EnemyWalkPause(Vector2 v2Location, int type,int direction, bool bSave)
            : base(v2Location, type, direction, bSave)
        {
            Save = bSave;
            Revive = bSave;
            // This runs after EnemyWalk's constructor, so for type 2 the sprite, stats and Type
            // built there are replaced.
            switch (type)
            {
                case (2):
                    iBstPage = 10;
                    Exp = 3;
                    iStartLife = 6;
                    Power = 3;
                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 6, 12, 0.0025f);
                    bTurning = true;
                    Type = "walkPauseTurn";
                    Image.FrameDelay = 4;
                    ElementType = 2;
                    iPauseLength = 25;
                    iMovementLength = 50;
                    bPause = true;                    
                    // The counter starts at iPauseLength with bPaused false. The first walk
                    // therefore lasts 25 updates, followed by 25 paused and then 50 walking, and
                    // so on.
                    iPauseCounter = iPauseLength;
                    iBaseSpeed = 8;
                    fSpeed = iBaseSpeed * Global.fEnemySpeed;
                    break;                
            }
            Image.Collide = true;
            Image.CollideHeight = 55;
            Image.CollideWidth = 45;
            Image.Origin = Vector2.Zero;
            if (Save)
                Image.ActiveDist = 0;
            else
                Image.ActiveDist = 2;

            if (direction == 3)
            {
                Type += "Left";
                Image.Speed = new Vector2(-fSpeed, 0);
                Image.Effect = SpriteEffects.None;
                bRight = false;
            }
            else
            {
                Type += "Right";
                Image.Speed = new Vector2(fSpeed, 0);
                Image.Effect = SpriteEffects.FlipHorizontally;
                bRight = true;
            }
            SetRaveColor();
            iLife = iStartLife;
        }

        public virtual void UpdatePause()
        {
            // The counter decreases on every call, in both phases.
            iPauseCounter--;
            if (bPaused)
            {
                // With 8 updates of the pause left, the animation switches to frames 8 to 15,
                // starting at frame 6.
                if (iPauseCounter == 8)
                {
                    Image.CurrentFrame = 6;
                    Image.FrameLast = 15;
                    Image.FrameFirst = 8;
                    Image.FrameCounter = 0;
                }
                else if (iPauseCounter <= 0)
                {
                    bPaused = false;
                    // Resuming replaces the whole speed vector, vertical part included, and takes
                    // the direction from bRight, which Turn keeps current.
                    iPauseCounter = iMovementLength;
                    if (bRight)
                    {
                        Image.Speed = new Vector2(iBaseSpeed * Global.fEnemySpeed, 0);                       
                    }
                    else
                    {                        
                        Image.Speed = new Vector2(-iBaseSpeed * Global.fEnemySpeed, 0);
                    }
                }
            }
            else
            {
                if (iPauseCounter <= 0)
                {
                    // Starting a pause stops the sprite and holds it on the frame range 5 to 5.
                    bPaused = true;
                    Image.FrameCounter = 0;
                    Image.CurrentFrame = 4;
                    Image.FrameLast = 5;
                    Image.FrameFirst = 5;
                    iPauseCounter = iPauseLength;
                    Image.Speed = Vector2.Zero;
                }
            }
        }
        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            // This class counts its own updates. The pause step runs before gravity, so a pause's
            // zero speed still receives this update's gravity when falling.
            iUpdateCounter++;
            if (bPause)
            {
                UpdatePause();
            }

            if (bFalling)
                Image.Speed += new Vector2(0, .2f);
            //check for platforms
            if (iUpdateCounter % 5 == 0)
            {
                CheckPlatforms();
            }           
            

            //check for end of the platform
            if (Image.Location.X + Image.FrameWidth > iPlatEnd && Image.Speed.X > 0 || Image.Location.X < iPlatStart && Image.Speed.X < 0)
            {
                //if platform end, start falling.
                if (!bTurning)
                    bFalling = true;
                //otherwise turn around
                else
                {
                    Turn();
                }
            }
        }
    }

    /// <summary>
    /// Adds a shooting stop to the pause walker; only type 1 is configured here.
    /// </summary>
    public class EnemyWalkPauseAttack : EnemyWalkPause
    {
        public EnemyWalkPauseAttack(Vector2 v2Location, int type,int direction, bool bSave)
            : base(v2Location,type,direction,bSave)
        {
            Save = bSave;
            Revive = bSave;
            // This runs after both base constructors. For type 1 it replaces EnemyWalk's type-1
            // settings with a 128x128 sprite, a 40-update pause and a 125-update walk at base
            // speed 1.
            switch (type)
            {
                case (1):
                    iBstPage = 11;
                    Exp = 2;
                    iStartLife = 7;
                    Power = 3;
                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 128, 128, 4, 10, 0.0025f);
                    bTurning = true;
                    // Type keeps this value for either direction; the direction block below sets
                    // only speed, facing and bRight.
                    Type = "walkPauseAttackTurnLeft";
                    Image.FrameDelay = 9;
                    Image.FrameLast = 5;
                    ElementType = 1;
                    iPauseLength = 40;
                    iMovementLength = 125;
                    bPause = true;
                    iPauseCounter = iPauseLength;
                    iBaseSpeed = 1;
                    fSpeed = iBaseSpeed * Global.fEnemySpeed;

                    break;
            }
            Image.Collide = true;
            // The collision box is 100 by 120 inside the 128-pixel frame.
            Image.CollideHeight = 120;
            Image.CollideWidth = 100;
            Image.Origin = Vector2.Zero;
            if (Save)
                Image.ActiveDist = 0;
            else
                Image.ActiveDist = 2;

            if (direction == 3)
            {                
                Image.Speed = new Vector2(-fSpeed, 0);
                Image.Effect = SpriteEffects.None;
                bRight = false;
            }
            else
            {                
                Image.Speed = new Vector2(fSpeed, 0);
                Image.Effect = SpriteEffects.FlipHorizontally;
                bRight = true;
            }
            iLife = iStartLife;
            SetRaveColor();
        }
        public override void Reset()
        {
            // Marks the enemy airborne before the base reset, as EnemyWalk.Reset does.
            bFalling = true;
            base.Reset();
        }
        public override void UpdatePause()
        {
            iPauseCounter--;
            if (bPaused)
            {
                // With a 40-update pause, frame 4 is set at 8 left, the bullet is added at 2 left
                // (38 updates in), and walking resumes at 0.
                if (iPauseCounter == 8)
                {
                    Image.CurrentFrame = 4;
                    Image.FrameLast = 5;
                    Image.FrameFirst = 4;
                    Image.FrameCounter = 0;
                }
                else if (iPauseCounter == 2)
                {
                    // Adds bullet type 9 at the sprite's location with zero speed; the location is
                    // used without subtracting Global.levelOffset.
                    Game1.AddBullets(false, 9, 0, Image.Location, new Vector2(0, 0), 1);
                }
                else if (iPauseCounter <= 0)
                {
                    bPaused = false;
                    iPauseCounter = iMovementLength;
                    if (bRight)
                    {
                        Image.Speed = new Vector2(iBaseSpeed * Global.fEnemySpeed, 0);
                    }
                    else
                    {
                        Image.Speed = new Vector2(-iBaseSpeed * Global.fEnemySpeed, 0);
                    }
                }
            }
            else
            {
                // The walk ends when the counter runs out, and this version holds frame 4 for the
                // whole pause.
                if (iPauseCounter <= 0)
                {
                    bPaused = true;
                    Image.FrameCounter = 0;
                    Image.CurrentFrame = 4;
                    Image.FrameLast = 4;
                    Image.FrameFirst = 4;
                    iPauseCounter = iPauseLength;
                    Image.Speed = Vector2.Zero;
                }
            }
        }
    }
}
