/*
 * A hopping enemy that sticks to whichever side of a platform it touches and then jumps off again.
 * SpecialUpdate runs a four-state machine: standing (0), squishing (3), jumping (1) and falling
 * (2). SetState switches the state and its animation frame and resets the shared iCounter.
 * iGravityDirection records which face the hopper is on, and both the jump velocity and the
 * per-update pull are relative to it. While bFalling is set, CheckPlatforms tests every active
 * platform; on a hit from a matching side it snaps the hopper onto that face, rotates it and
 * returns it to standing.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;


using EasyStorage;

namespace ChesterClean{
    public class EnemyHopper : Enemy{

        /// <summary>
        /// Group of the platform the hopper last landed on; reset to 0 when it jumps.
        /// </summary>
        protected int iPlatId=0;
        /// <summary>
        /// When true, CheckPlatforms skips platforms whose Group equals iPlatId. Landing resets it
        /// to false.
        /// </summary>
        protected bool bIgnoreOnPlat=false;
        /// <summary>
        /// Which face the hopper rests on: 2 is on top (pulled +Y), 0 is underneath (pulled -Y), 1
        /// is on the left side (pulled +X) and 3 is on the right side (pulled -X).
        /// </summary>
        protected int iGravityDirection=2;
        /// <summary>
        /// iPlatStart and iPlatEnd bound the landed face along its length: the X extent for top and
        /// bottom faces, the Y extent for side faces.
        /// </summary>
        protected int iPlatEnd=0;
        protected int iPlatStart=0;

        protected bool bPeak=false;
        protected bool bShockwave = false;

        /// <summary>
        /// Number of updates spent standing before the squish starts, scaled by Global.fSpawnRate.
        /// </summary>
        protected int iStandTime=50;

        /// <summary>
        /// Set while airborne. The pull and the platform checks run only while it is true.
        /// </summary>
        protected bool bFalling=true;
        /// <summary>
        /// Extra velocity added every update. UpdateFalling decays its X part by 0.2 toward zero.
        /// </summary>
        protected Vector2 v2SpeedMod = Vector2.Zero;
        /// <summary>
        /// Per-update pull toward the current face.
        /// </summary>
        protected float fFallSpeed=0.2f;
        protected float fAccel = 0.2f;
        protected int iMaxSpeed=6;
        /// <summary>
        /// Launch speed away from the face. iHoming is the sideways speed toward the player.
        /// </summary>
        protected int iJump = 17;
        protected int iHoming=5;
        /// <summary>
        /// Timer for the current state. SetState and a jump reset it to 0.
        /// </summary>
        protected int iCounter=0;
        protected int iState=2;
        /// <summary>
        /// The field is static, so every hopper shares one value, and each constructor call
        /// overwrites it.
        /// </summary>
        protected static string strHopSound="";

        public EnemyHopper(Vector2 v2Location, int version)
            : base(v2Location)
        {
            // Version 1 is rock and 0 is paper. Any other version keeps the field defaults
            // (iStandTime 50, fFallSpeed 0.2, iJump 17, iHoming 5).
            switch (version)
            {
                case 1://rock
                    Exp = 3;
                    iStartLife = 6;
                    Power = 2;
                    ElementType = 2;
                    Type = "hopperRock";
                    strHopSound = "enemy_emoHopper";
                    iStandTime = 50;
                    fFallSpeed=0.05f;
                    fAccel = 0.2f;
                    iMaxSpeed = 4;
                    iJump = 18;
                    iHoming = 0;
                    Invincible = true;
                    break;
                case 0://paper
                    Exp = 3;
                    iStartLife = 6;
                    Power = 2;
                    ElementType = 2;
                    Type = "hopperPaper";
                    strHopSound = "enemy_emoHopper";
                    iStandTime = 30;
                    fFallSpeed = 0.3f;
                    fAccel = 0.2f;
                    iMaxSpeed = 8;
                    iJump = 15;
                    iHoming = 0;
                    break;
            }

            // The sprite is 128x128 with its origin at its centre, so the rotations applied on
            // ceiling and side faces turn it about its middle.
            Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 128, 128, 0, 12, 0.0025f);
            Image.Collide = true;
            Image.CollideHeight = 50;
            Image.CollideWidth = 50;
            Image.Origin = new Vector2(64, 64);
            Image.FrameLast = 0;
            Image.FrameDelay = 10;
            Image.CenterCol = true;
            Image.Speed = new Vector2(0, 0);

            // Recomputes invincibility from the version, so version 0 ends up vulnerable and
            // version 1 invincible.
            Invincible = version == 1;
            Image.ActiveDist = 0;

            iLife = iStartLife;
            SetRaveColor();
        }

        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            // Each update runs in this order: advance the counter, add v2SpeedMod, run the current
            // state, then apply the pull and the platform check if airborne.
            iCounter++;
            Image.Speed += v2SpeedMod;
            if (iState == 0) //standing-ready state
            {

                // Standing ends when iCounter is a multiple of iStandTime times fSpawnRate. For
                // example, rock with a rate of 1 squishes after 50 updates, because landing reset
                // iCounter to 0.
                if (iCounter % (iStandTime*Global.fSpawnRate) == 0)
                {
                    SetState(3);
                }
            }
            else if (iState == 1) //jumping state
            {
                // The jump state lasts one update. It sets a launch velocity away from the current
                // face, with a sideways part toward the player at iHoming, then switches to
                // falling. The player's position is compared with the hopper's location plus
                // Global.levelOffset, and the sprite flips toward the player's side.
                float horiz;
                if (iGravityDirection == 0)
                {
                    if (Image.Location.X + Global.levelOffset.X < chester.Image.Location.X)
                    {
                        Image.Effect = SpriteEffects.FlipHorizontally;
                        horiz = iHoming;
                    }
                    else
                    {
                        Image.Effect = SpriteEffects.None;
                        horiz = -iHoming;
                    }
                    // On a ceiling the launch is +iJump in Y, away from the surface above.
                    Image.Speed = new Vector2(horiz, iJump);
                }
                else if (iGravityDirection == 1)
                {
                    if (Image.Location.Y + Global.levelOffset.Y < chester.Image.Location.Y)
                    {
                        Image.Effect = SpriteEffects.FlipHorizontally;
                        horiz = iHoming;
                    }
                    else
                    {
                        Image.Effect = SpriteEffects.None;
                        horiz = -iHoming;
                    }
                    // On the left side of a platform the launch is -iJump in X, away from the
                    // wall, and homing runs along Y.
                    Image.Speed = new Vector2(-iJump, horiz);
                }
                else if (iGravityDirection == 2)
                {
                    if (Image.Location.X + Global.levelOffset.X < chester.Image.Location.X)
                    {
                        Image.Effect = SpriteEffects.FlipHorizontally;
                        horiz = iHoming;
                    }
                    else
                    {
                        Image.Effect = SpriteEffects.None;
                        horiz = -iHoming;
                    }
                    // On top of a platform, paper with iJump 15 launches at (0, -15), straight up
                    // because its iHoming is 0.
                    Image.Speed = new Vector2(horiz, -iJump);
                }
                else if (iGravityDirection == 3)
                {
                    if (Image.Location.Y + Global.levelOffset.Y < chester.Image.Location.Y)
                    {
                        Image.Effect = SpriteEffects.FlipHorizontally;
                        horiz = iHoming;
                    }
                    else
                    {
                        Image.Effect = SpriteEffects.None;
                        horiz = -iHoming;
                    }
                    // On the right side of a platform the launch is +iJump in X, and homing runs
                    // along Y.
                    Image.Speed = new Vector2(iJump, horiz);
                }


                // bFalling is still false from the landing, so the pull and the landing check
                // start only on the next update, when UpdateFalling sets it.
                SetState(2); //set to falling state
                iPlatId=0;
                PlatformOn=-1;
                iCounter = 0;
            }
            else if (iState == 2) //falling state
            {
                // Falling only adjusts speed here; the pull and the landing check happen below.
                UpdateFalling(chester);
            }
            else if (iState == 3)//about-to-jump state
            {
                // The squish lasts 8 updates, counted from the reset done by SetState(3).
                if (iCounter % 8 == 0)
                {
                    SetState(1);              
                }
            }

           
            // The pull depends on the face. The floor adds fFallSpeed plus 0.1 to Y, the ceiling
            // subtracts fFallSpeed from Y, and side faces push fFallSpeed toward the wall while
            // adding 0.1 to Y. For paper rising off the floor, UpdateFalling adds another 0.1, so
            // a speed of -15 shrinks by 0.5 per update (0.3 + 0.1 + 0.1).
            if (bFalling)
            {
                if (iGravityDirection == 0)
                    Image.Speed += new Vector2(0, -fFallSpeed);
                else if (iGravityDirection == 1)
                    Image.Speed += new Vector2(fFallSpeed, 0.1f);
                else if (iGravityDirection == 2)
                    Image.Speed += new Vector2(0, fFallSpeed+0.1f);
                else if (iGravityDirection == 3)
                    Image.Speed += new Vector2(-fFallSpeed, 0.1f);
                // Run only while airborne, so a standing hopper never tests platforms.
                CheckPlatforms(true,chester);
            }
        }

        /// <summary>
        /// Scans every platform and lands on one when Phys.Collide reports contact from a side the
        /// current speed is moving into. Only active platforms with Solid 0 or 1 count. A Solid 0
        /// platform can be landed on from above only; the other three sides need Solid 1. When
        /// several platforms match in one pass, each re-snaps the hopper and the last match wins.
        /// </summary>
        protected int CheckPlatforms(bool bLand, Character chester)
        {
            int iTouched = 0;
            int i=0;
            int j=Game1.platforms.Count;

            for (i = 0; i < j; i++)
            {
                Platform p = Game1.platforms[i];
                if (p.Image.Active && (p.Solid == 1 || p.Solid == 0))
                {
                    Rectangle rPlat = p.Image.BoundBox();
                    Rectangle rSelf = Image.BoundBox();

                    bool bLanded = false;
                    // Direction codes used by the branches below: 4 is the top, 3 the underside, 2
                    // the left side, 1 the right side, and 0 means no contact.
                    int dir = Phys.Collide(rSelf, rPlat);

                    if (dir != 0 && (!bIgnoreOnPlat || p.Group != iPlatId))
                    {
                        if (dir == 4 && Image.Speed.Y>0)//landing on top of platform
                        {
                            // Snaps the hopper 8 pixels above the platform's Y, with the
                            // platform's X span as the walkable range.
                            Image.Location = new Vector2(Image.Location.X, p.Location.Y - 8);
                            iGravityDirection = 2;
                            Image.Rotation = 0;

                            iPlatStart = (int)p.Location.X;
                            iPlatEnd = (int)(p.Location.X + p.Size.X);
                            bLanded = true;
                        }
                        else if (dir == 3 && p.Solid==1 && Image.Speed.Y<0)//hitting platform from under
                        {
                            // Places the hopper 16 pixels below the platform's bottom edge,
                            // rotated about π radians so it hangs upside down.
                            Image.Location = new Vector2(Image.Location.X, p.Location.Y + p.Size.Y + 16);
                            iGravityDirection = 0;
                            Image.Rotation = 3.139992f;

                            iPlatStart = (int)p.Location.X;
                            iPlatEnd = (int)(p.Location.X + p.Size.X);
                            bLanded = true;
                        }
                        else if (dir == 2 && p.Solid == 1 && Image.Speed.X > 0)//hitting platform from left
                        {
                            // Places the hopper 10 pixels left of the platform, rotated about 3π/2
                            // radians. The walkable range becomes the platform's Y span.
                            Image.Location = new Vector2(p.Location.X-10, Image.Location.Y);
                            iGravityDirection = 1;
                            Image.Rotation = 4.709988f;

                            iPlatStart = (int)p.Location.Y;
                            iPlatEnd = (int)(p.Location.Y + p.Size.Y);
                            bLanded = true;
                        }
                        else if (dir == 1 && p.Solid == 1 && Image.Speed.X < 0)//hitting platform from right
                        {
                            // Places the hopper 10 pixels right of the platform's right edge,
                            // rotated about π/2 radians.
                            Image.Location = new Vector2(p.Location.X + p.Size.X + 10, Image.Location.Y);
                            iGravityDirection = 3;
                            Image.Rotation = 1.569996f;
                            
                            iPlatStart = (int)p.Location.Y;
                            iPlatEnd = (int)(p.Location.Y + p.Size.Y);
                            bLanded = true;
                        }

                        if (bLanded)
                        {
                            iPlatId = p.Group;
                            PlatformOn = p.Group;
                            bIgnoreOnPlat = false;
                            // Zeroes velocity, and SetState(0) restarts the standing timer.
                            // Clearing bFalling stops the pull and further platform checks until
                            // the next jump.
                            Image.Speed *= new Vector2(0, 0);
                            SetState(0); //set state to standing;
                            bFalling = false;
                        }
                    }
                }
            }

            return iTouched;
        }

        public override void Draw(SpriteBatch spriteBatch, Color cOverlay)
        {
            base.Draw(spriteBatch, cOverlay);
        }

        public virtual void UpdateFalling(Character chester)
        {
            // While still rising (negative Y speed), adds 0.1 of extra deceleration on top of the
            // pull.
            if (Image.Speed.Y < 0)
                Image.Speed += new Vector2(0, 0.1f);

            // Moves v2SpeedMod.X toward zero by 0.2 per update; for example, 0.6 becomes 0.4, then
            // 0.2, then about zero.
            if (v2SpeedMod.X > 0)
            {
                v2SpeedMod.X -= 0.2f;
            }
            else if (v2SpeedMod.X < 0)
            {
                v2SpeedMod.X += 0.2f;
            }
            // Marks the hopper airborne so SpecialUpdate applies the pull and checks for landings.
            bFalling = true;
        }

        /// <summary>
        /// Switches the state and its single animation frame, and resets iCounter so each state's
        /// timer starts fresh. Only standing clears the speed; the other states keep the velocity
        /// the hopper already has. Values outside 0 to 3 change nothing but the counter.
        /// </summary>
        public virtual void SetState(int destState)
        {
            iCounter = 0;
            if (destState == 0)//standing (check for victims state)
            {
                iState = 0;
                Image.FrameFirst = 0;
                Image.FrameLast = 0;
                Image.CurrentFrame = 0;
                Image.Speed = Vector2.Zero;
            }
            else if (destState == 1)//jumping (normal jump)
            {
                iState = 1;
                Image.FrameFirst = 1;
                Image.FrameLast = 1;
                Image.CurrentFrame = 1;
                bPeak = false;
            }
            else if (destState == 2)//falling (checking platforms state)
            {
                iState = 2;
                Image.CurrentFrame = 2;
                Image.FrameFirst = 2;
                Image.FrameLast = 2;
            }
            else if (destState == 3)//squishing, ready to jump state
            {
                iState = 3;
                Image.FrameFirst = 1;
                Image.FrameLast = 1;
                Image.CurrentFrame = 1;
                bPeak = false;
            }
        }



    }
}
