/*
 * Runs a floating, invincible enemy that cruises at constant speed, reverses on solid platforms
 * and can turn back toward the player. On every fifth update, CollisionTurnCheck and
 * HomingTurnCheck raise the bTurnX, bTurnY and bCollide requests, and Turn consumes them. A homing
 * turn applies a SpeedMod that decelerates the sprite through zero, while a collision turn flips
 * the speed at once. EndTurn runs every frame, clamps speed back to the cruise magnitude to finish
 * a turn, and sets facing. The bTurning flags block a new homing turn while one is in progress.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChesterClean
{
    public class EnemyFloat : Enemy
    {
        /// <summary>
        /// Cruise speed per axis, set from positive constants times Global.fEnemySpeed; EndTurn
        /// clamps to it and collision turns flip to it.
        /// </summary>
        protected Vector2 v2Speed;
        /// <summary>
        /// Divisor for the homing deceleration in Turn.
        /// </summary>
        protected int iTurnSpeed;
        protected int iTurnCount;
        /// <summary>
        /// Set for types 1 and 0; no type sets bHomeY.
        /// </summary>
        protected bool bHomeX;
        protected bool bHomeY;

        /// <summary>
        /// Turn requests raised by the check methods and cleared by Turn; bCollide marks the
        /// request as a platform hit.
        /// </summary>
        protected bool bTurnX = false;
        protected bool bTurnY = false;
        protected bool bCollide = false;

        // Flags for processing during turn animation
        protected bool bTurningX = false;
        /// <summary>
        /// Cleared by EndTurn once speed passes the cruise magnitude, by a collision turn on that
        /// axis, or by Reset.
        /// </summary>
        protected bool bTurningY = false;

        /// <summary>
        /// Type 0 to 3 picks the sprite frames, element, cruise speed and homing flags; Save and
        /// Revive both follow bSave, and all types share a 35 by 35 collision box and 6 life.
        /// </summary>
        public EnemyFloat(Vector2 v2Location, int type, bool bSave) :
            base(v2Location)
        {
            Save = bSave;
            Revive = bSave;
            iTurnCount = 0;

            switch (type)
            {
                case 1:  // Float
                    iBstPage = 35;
                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 6, 0, 0.0025f);
                    Type = "float";
                    ElementType = 1;
                    v2Speed = new Vector2(1.5f * Global.fEnemySpeed, 0);
                    iTurnSpeed = 10;
                    Image.Speed = v2Speed;
                    Image.FrameLast = 7;
                    Image.FrameDelay = 7;
                    Power = 3;
                    bHomeX = true;
                    bHomeY = false;
                    break;
                case 0:  // FloatUp
                    iBstPage = 36;
                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 8, 2, 0.0025f);
                    Type = "floatUp";
                    ElementType = 2;
                    v2Speed = new Vector2(0, 1.5f * Global.fEnemySpeed);
                    iTurnSpeed = 10;
                    Image.Speed = v2Speed;
                    Image.FrameLast = 9;
                    Image.FrameDelay = 7;
                    Power = 3;
                    bHomeX = true;
                    bHomeY = false;
                    break;
                case 2:  // FloatWater
                    iBstPage = 36;
                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 8, 2, 0.0025f);
                    Type = "floatWaterX";
                    ElementType = 2;
                    v2Speed = new Vector2(1.5f * Global.fEnemySpeed, 0);
                    iTurnSpeed = 10;
                    Image.Speed = v2Speed;
                    Image.FrameLast = 9;
                    Image.FrameDelay = 7;
                    Power = 3;
                    bHomeX = false;
                    bHomeY = false;
                    break;
                case 3:  // FloatGrass
                    iBstPage = 37;
                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 14, 2, 0.0025f);
                    Type = "floatGrassY";
                    ElementType = 3;
                    v2Speed = new Vector2(0, 1.2f * Global.fEnemySpeed);
                    iTurnSpeed = 10;
                    Image.Speed = v2Speed;
                    Image.FrameLast = 15;
                    Image.FrameDelay = 7;
                    Power = 3;
                    bHomeX = false;
                    bHomeY = false;
                    break;
            }

            Image.Collide = true;
            Image.CollideHeight = 35;
            Image.CollideWidth = 35;
            Image.Origin = new Vector2(4, 8);
            Image.CenterCol = false;

            iLife = 6;
            iStartLife = 6;
            Invincible = true;

            Image.ActiveDist = 0;

            SetRaveColor();
        }

        /// <summary>
        /// A homing turn sets SpeedMod on each requested axis to the negated speed over iTurnSpeed
        /// (1.5 with 10 gives -0.15), leaving EndTurn to stop it at the opposite cruise speed. A
        /// collision turn instead reverses speed at once, handles only X when both axes are
        /// flagged, and clears that axis's SpeedMod and turning flag.
        /// </summary>
        protected void Turn(bool turnX, bool turnY, bool collision)
        {
            // Requests are consumed here, so each detected turn is applied once.
            bTurnX = false;
            bTurnY = false;
            iTurnCount = 20;
            Vector2 v2SpeedMod;

            if (!collision)
            {
                v2SpeedMod = Vector2.Zero;
                if (turnX)
                {
                    bTurningX = true;
                    v2SpeedMod.X = -(spImage.Speed.X / iTurnSpeed); // -> 0
                }
                if (turnY)
                {
                    bTurningY = true;
                    v2SpeedMod.Y = -(spImage.Speed.Y / iTurnSpeed); // -> 0
                }

                spImage.SpeedMod = v2SpeedMod;

            }
            else
            {
                bCollide = false;
                Vector2 v2NewSpeed = spImage.Speed;
                v2SpeedMod = spImage.SpeedMod;

                if (turnX)
                {
                    bTurningX = false;
                    v2SpeedMod.X = 0;

                    // The new speed is the full cruise magnitude with the opposite sign, so a
                    // speed slowed by a homing turn snaps back to cruise speed.
                    if (spImage.Speed.X > 0)
                        v2NewSpeed.X = -v2Speed.X;
                    else
                        v2NewSpeed.X = v2Speed.X;
                }
                else if (turnY)
                {
                    bTurningY = false;
                    v2SpeedMod.Y = 0;

                    if (spImage.Speed.Y > 0)
                        v2NewSpeed.Y = -v2Speed.Y;
                    else
                        v2NewSpeed.Y = v2Speed.Y;
                }

                spImage.Speed = v2NewSpeed;
                spImage.SpeedMod = v2SpeedMod;
            }
        }

        /// <summary>
        /// Once a speed component goes beyond ±v2Speed, it is clamped back, its SpeedMod component
        /// is zeroed and the turn flag is cleared; with cruise 1.5, a speed of -1.65 becomes -1.5.
        /// </summary>
        protected void EndTurn()
        {
            if (spImage.Speed.X > v2Speed.X)
            {
                // Multiplying by (0, 1) zeroes only the X part of SpeedMod.
                spImage.SpeedMod *= new Vector2(0, 1);
                spImage.Speed = new Vector2(v2Speed.X, spImage.Speed.Y);
                bTurningX = false;
            }
            else if (spImage.Speed.X < -v2Speed.X)
            {
                spImage.SpeedMod *= new Vector2(0, 1);
                spImage.Speed = new Vector2(-v2Speed.X, spImage.Speed.Y);
                bTurningX = false;
            }

            if (spImage.Speed.Y > v2Speed.Y)
            {
                spImage.SpeedMod *= new Vector2(1, 0);
                spImage.Speed = new Vector2(spImage.Speed.X, v2Speed.Y);
                bTurningY = false;
            }
            else if (spImage.Speed.Y < -v2Speed.Y)
            {
                spImage.SpeedMod *= new Vector2(1, 0);
                spImage.Speed = new Vector2(spImage.Speed.X, -v2Speed.Y);
                bTurningY = false;
            }

            // Positive X speed flips the sprite horizontally; zero or negative leaves it
            // unflipped.
            if (Image.Speed.X > 0)
                Image.Effect = SpriteEffects.FlipHorizontally;
            else
                Image.Effect = SpriteEffects.None;
        }

        /// <summary>
        /// Converts the player's location into the enemy's coordinates by subtracting levelOffset,
        /// then requests a turn when the enemy moves away from the player on a homing axis and is
        /// not already turning. With speed.X -1.5, the player at 400 and offset -200 gives 600; an
        /// enemy at 500 then requests a turn.
        /// </summary>
        protected void HomingTurnCheck(Character chester)
        {
            if (bHomeX && !bTurningX && ((Image.Speed.X < 0 && chester.Image.Location.X - Global.levelOffset.X > Image.Location.X) || 
                (Image.Speed.X > 0 && chester.Image.Location.X - Global.levelOffset.X < Image.Location.X)))
            {
                bTurnX = true;
            }
            if (bHomeY && !bTurningY && ((Image.Speed.Y < 0 && chester.Image.Location.Y - Global.levelOffset.Y > Image.Location.Y) ||
                (Image.Speed.Y > 0 && chester.Image.Location.Y - Global.levelOffset.Y < Image.Location.Y)))
            {
                bTurnY = true;
            }
        }

        /// <summary>
        /// Clears the turning flags so a reset enemy does not resume a half-finished turn.
        /// </summary>
        public override void Reset()
        {
            bTurningX = false;
            bTurningY = false;
            base.Reset();
        }

        /// <summary>
        /// Scans the active platforms; only those with Solid 1 can request a turn, and only on the
        /// side the enemy is moving toward.
        /// </summary>
        protected void CollisionTurnCheck()
        {
            for (int i = 0; i < Game1.lstActivePlats.Count; i++)
            {
                Platform plat = Game1.lstActivePlats[i];

                if (plat.Image.Active)
                {
                    if (plat.Solid == 1 || plat.Solid == 0)
                    {
                        Rectangle platBounds = plat.Image.BoundBox();
                        int intDirection = Phys.Collide(Image.BoundBox(), platBounds);

                        if (((intDirection == 1 && Image.Speed.X < 0) || (intDirection == 2 && Image.Speed.X > 0)) && plat.Solid == 1)
                        {
                            bTurnX = true;
                            bCollide = true;
                        }

                        if (((intDirection == 3 && Image.Speed.Y < 0) || (intDirection == 4 && Image.Speed.Y > 0)) && plat.Solid == 1)
                        {
                            bTurnY = true;
                            bCollide = true;
                        }
                    }
                }
            }
        }

        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            // Turn checks run when iUpdateCounter is a multiple of 5, while EndTurn runs on every
            // call, so a turn stops on the frame it passes cruise speed.
            if (iUpdateCounter % 5 == 0)
            {
                CollisionTurnCheck();
                HomingTurnCheck(chester);

                if (bTurnX || bTurnY)
                    Turn(bTurnX, bTurnY, bCollide);
            }

            EndTurn();
        }

        public override void Draw(SpriteBatch spriteBatch, Color cOverlay)
        {
            // In edit mode, shows ActiveDist in red at the top-left while the enemy is on screen.
            if (Image.OnScreen && Game1.bEdit)
                spriteBatch.DrawString(Game1.fontBig, Image.ActiveDist.ToString(), Vector2.Zero, Color.Red);

            base.Draw(spriteBatch, cOverlay);
        }

    }
}
