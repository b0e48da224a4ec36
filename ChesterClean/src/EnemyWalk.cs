/*
 * Defines a walking enemy that falls under gravity until it lands on a platform, then paces within
 * that platform's span. The constructor picks stats and sprite for types 1 to 4 and sets starting
 * speed and facing from direction. SpecialUpdate adds gravity, tests active platforms every fifth
 * update, and at the span's ends either turns or starts falling again. Turn and CheckPlatforms are
 * shared with EnemyWalkPause, which reuses the same landing, step-up and wall logic.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    public class EnemyWalk : Enemy
    {
        /// <summary>
        /// Walking speed after scaling by Global.fEnemySpeed; the sign is kept in Image.Speed, not
        /// here.
        /// </summary>
        protected float fSpeed;
        /// <summary>
        /// Unscaled speed, set here only for types 3 and 4; subclasses rebuild the speed from it
        /// after a pause.
        /// </summary>
        protected int iBaseSpeed;
        protected bool bRight;
        /// <summary>
        /// Walkable X range of the current platform, widened past its edges. Both are 0 until the
        /// first landing or step-up sets them.
        /// </summary>
        protected int iPlatStart = 0;
        protected int iPlatEnd = 0;
        /// <summary>
        /// True while airborne, so gravity applies and a platform hit from above counts as a
        /// landing. It starts true so a new enemy drops onto whatever is below.
        /// </summary>
        protected bool bFalling = true;
        /// <summary>
        /// When false the enemy walks off platform ends and falls; when true it turns around there.
        /// </summary>
        protected bool bTurning = true;

        public EnemyWalk(Vector2 v2Location, int type, int direction, bool bSave)
            : base(v2Location)
        {
            Save = bSave;
            Revive = bSave;
            // Type 1 walks off edges, while types 2 to 4 turn at them. Types 3 and 4 also record
            // iBaseSpeed.
            switch (type)
            {
                case (1):                    
                    iBstPage = 1;
                    Exp = 2;
                    iStartLife = 6;
                    Power = 2;
                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 0, 0, 0.0025f);
                    bTurning = false;
                    Type = "walk";
                    ElementType = 3;                    
                    Image.FrameLast = 3;
                    Image.FrameDelay = 7;
                    fSpeed = 3 * Global.fEnemySpeed;
                    break;
                case (2):                    
                    iBstPage = 1;
                    Exp = 2;
                    iStartLife = 6;
                    Power = 2;
                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 0, 1, 0.0025f);
                    bTurning = true;
                    Type = "walkTurn";
                    ElementType = 3;                    
                    Image.FrameLast = 3;
                    Image.FrameDelay = 7;
                    fSpeed = 3 * Global.fEnemySpeed;
                    break;                
                case (3):
                    iBstPage = 10;
                    Exp = 3;
                    iStartLife = 6;
                    Power = 3;
                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 6, 12, 0.0025f);
                    bTurning = true;
                    Type = "walkPauseTurn";
                    Image.FrameDelay = 4;
                    ElementType = 2;
                    iBaseSpeed = 8;
                    fSpeed = iBaseSpeed * Global.fEnemySpeed;
                    break;
                case (4):
                    iBstPage = 11;
                    Exp = 3;
                    iStartLife = 6;
                    Power = 3;
                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 0, 22, 0.0025f);
                    bTurning = true;
                    Type = "walkRock";
                    Image.FrameDelay = 4;
                    Image.FrameLast = 3;
                    ElementType = 1;
                    iBaseSpeed = 2;
                    fSpeed = iBaseSpeed * Global.fEnemySpeed;
                    break;
            }
            Image.Collide = true;
            Image.CollideHeight = 55;
            Image.CollideWidth = 45;
            Image.Origin = Vector2.Zero;
            // ActiveDist is 0 for saved enemies and 0.5 otherwise.
            if (Save)
                Image.ActiveDist = 0;
            else
                Image.ActiveDist = .5f;

            // Direction 3 means left, with negative X speed and an unflipped sprite; any other
            // value means right.
            if (direction == 3)
            {                
                Type += "Left";
                Image.Speed = new Vector2(-fSpeed, 0);
                Image.Effect = SpriteEffects.None;
            }
            else
            {                
                Type += "Right";
                Image.Speed = new Vector2(fSpeed, 0);
                Image.Effect = SpriteEffects.FlipHorizontally;
            }

            // Life is copied after the switch so each listed type starts at its own iStartLife.
            iLife = iStartLife;

            SetRaveColor();
        }  
        public override void Reset()
        {
            // Marking the enemy airborne makes it fall and find a platform again after base.Reset.
            bFalling = true;
            base.Reset();
        }  
        /// <summary>
        /// Reverses the horizontal speed while keeping the vertical speed, then sets facing and
        /// bRight from the new sign. A zero X speed counts as left.
        /// </summary>
        public void Turn()
        {
            Image.Speed *= new Vector2(-1, 1);
            if (Image.Speed.X > 0)
            {
                Image.Effect = SpriteEffects.FlipHorizontally;
                bRight = true;
            }
            else
            {
                Image.Effect = SpriteEffects.None;
                bRight = false;
            }
        }
        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            // Only page-1 walkers (types 1 and 2) croak, every 15th update while on screen.
            if (iBstPage == 1 && Image.OnScreen && iUpdateCounter % 15 == 0)
            {
                SoundMan.PlaySound(Global.SFX, "enemy_frog");
            }
            // Gravity adds 0.2 to the vertical speed on each update while falling.
            if (bFalling)
                Image.Speed += new Vector2(0, .2f);
            //check for platforms
            if (iUpdateCounter % 5 == 0)
            {
                // Only active platforms with Solid 1 or 0 are tested, and side walls block only
                // when Solid is 1.
                for (int i = 0; i < Game1.lstActivePlats.Count; i++)
                {
                    Platform plat = Game1.lstActivePlats[i];
                    if (plat.Image.Active && (plat.Solid == 1 || plat.Solid == 0))
                    {
                        Rectangle rect = plat.Image.BoundBox();
                        int side = Phys.Collide(Image.BoundBox(), rect);
                        // Side 4 while falling is a landing. The span becomes the platform width
                        // plus 5 pixels on each side, and the enemy is placed so its collision box
                        // overlaps the top by 8: a platform at Y 400 with CollideHeight 55 puts it
                        // at Y 353. Vertical speed is then zeroed.
                        if (side == 4 && bFalling)
                        {
                            bFalling = false;
                            iPlatStart = (int)(plat.Location.X - 5);
                            iPlatEnd = (int)(plat.Location.X + plat.Size.X + 5);
                            PlatformOn = plat.Group;
                            Image.Location = new Vector2(Image.Location.X, plat.Location.Y - Image.CollideHeight + 8);
                            Image.Speed *= new Vector2(1, 0);
                        }
                        else if ((side == 1 && Image.Speed.X < 0 || side == 2 && Image.Speed.X > 0) && plat.Solid == 1)
                        {
                            // Y grows downward, so this holds when the platform's top is below the
                            // enemy's top or less than 15 pixels above it. The enemy then steps up
                            // onto it and takes its span, widened by 10 on each side. A taller
                            // wall makes it turn instead.
                            if (plat.Location.Y > Image.Location.Y - 15)
                            {
                                Image.Location = new Vector2(Image.Location.X, plat.Location.Y - Image.CollideHeight + 8);
                                iPlatStart = (int)(plat.Location.X - 10);
                                iPlatEnd = (int)(plat.Location.X + plat.Size.X + 10);
                                PlatformOn = plat.Group;
                            }
                            else
                            {
                                Turn();
                                // After turning, the enemy is moved 20 pixels clear of the edge it
                                // hit, so the next check does not meet the same wall.
                                if (Image.Speed.X > 0)
                                {
                                    Image.Location = new Vector2(plat.Location.X + plat.Size.X + 20, Image.Location.Y);
                                }
                                else
                                {
                                    Image.Location = new Vector2(plat.Location.X - Image.CollideWidth - 20, Image.Location.Y);
                                }
                            }
                        }
                    }
                }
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
                    // The end test compares X plus FrameWidth against iPlatEnd going right and X
                    // against iPlatStart going left, each only in the direction of travel.
                    Turn();
                }
            }
        }
        /// <summary>
        /// Runs the same platform pass as SpecialUpdate's inline loop: landing on a top while
        /// falling, stepping up onto low solid platforms and turning away from tall solid walls.
        /// EnemyWalkPause calls it every fifth update.
        /// </summary>
        public void CheckPlatforms()
        {
            for (int i = 0; i < Game1.lstActivePlats.Count; i++)
            {
                Platform plat = Game1.lstActivePlats[i];
                if (plat.Image.Active && (plat.Solid == 1 || plat.Solid == 0))
                {
                    Rectangle rect = plat.Image.BoundBox();
                    int side = Phys.Collide(Image.BoundBox(), rect);
                    if (side == 4 && bFalling)
                    {
                        bFalling = false;
                        iPlatStart = (int)(plat.Location.X - 5);
                        iPlatEnd = (int)(plat.Location.X + plat.Size.X + 5);
                        PlatformOn = plat.Group;
                        Image.Location = new Vector2(Image.Location.X, plat.Location.Y - Image.CollideHeight + 8);
                        Image.Speed *= new Vector2(1, 0);
                    }
                    else if ((side == 1 && Image.Speed.X < 0 || side == 2 && Image.Speed.X > 0) && plat.Solid == 1)
                    {
                        if (plat.Location.Y > Image.Location.Y - 15)
                        {
                            Image.Location = new Vector2(Image.Location.X, plat.Location.Y - Image.CollideHeight + 8);
                            iPlatStart = (int)(plat.Location.X - 10);
                            iPlatEnd = (int)(plat.Location.X + plat.Size.X + 10);
                            PlatformOn = plat.Group;
                        }
                        else
                        {
                            Turn();
                            if (Image.Speed.X > 0)
                            {
                                Image.Location = new Vector2(plat.Location.X + plat.Size.X + 20, Image.Location.Y);
                            }
                            else
                            {
                                Image.Location = new Vector2(plat.Location.X - Image.CollideWidth - 20, Image.Location.Y);
                            }
                        }
                    }
                }
            }
        }
    }
}
