/*
 * A hopper that walks along its face between jumps. The base constructor runs first with the same
 * version. This constructor then overrides the stats and rebuilds the sprite for fire (1), water
 * (2) and grass (3), while version 0 keeps the base paper setup. SpecialUpdate repeats the base
 * state machine, except that while standing the hopper walks toward the player. It leaves for a
 * squish and jump on a timer, when the player lines up with it, or when it walks off either end of
 * the face.
 */
using System;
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
    public class EnemyWalkingHopper : EnemyHopper{

        /// <summary>
        /// Walking speed along the face. Water and grass set it to 0 and so stand still, while fire
        /// and version 0 keep 3.
        /// </summary>
        protected int iWalkingSpeed = 3;
        /// <summary>
        /// True once walking has started on the current face. It is cleared when the squish ends,
        /// so the hopper walks again after its next landing.
        /// </summary>
        protected bool bMoving = false;

        public EnemyWalkingHopper(Vector2 v2Location, int version)
            : base(v2Location, version)
        {
            // Versions 2 and 3 have no case in the base constructor, so the base defaults apply
            // until they are overridden here. Version 1 replaces the base's rock settings.
            switch (version)
            {
                case 1://fire
                    iBstPage = 32;
                    Exp = 3;
                    iStartLife = 6;
                    Power = 2;
                    ElementType = 1;
                    Type = "hopperFire";
                    strHopSound = "enemy_emoHopper";
                    iStandTime = 10;
                    fFallSpeed = 0.2f;
                    fAccel = 0.2f;
                    iMaxSpeed = 0;
                    iJump = 16;
                    iHoming = 0;
                    Invincible = true;
                    // Replacing Image discards the sprite built by the base constructor, which is
                    // why every collision and frame setting is repeated on the new one.
                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 128, 128, 0, 12, 0.0025f);
                    Image.Collide = true;
                    Image.CollideHeight = 50;
                    Image.CollideWidth = 50;
                    Image.Origin = new Vector2(64, 64);
                    Image.FrameLast = 0;
                    Image.FrameDelay = 10;
                    Image.CenterCol = true;
                    Image.Speed = new Vector2(0, 0);
                    Image.DrawCol = true;
                    break;
                case 2://water
                    iBstPage = 31;
                    Exp = 3;
                    iStartLife = 6;
                    Power = 2;
                    ElementType = 2;
                    Type = "hopperWater";
                    strHopSound = "enemy_emoHopper";
                    iWalkingSpeed = 0;
                    iStandTime = 25;
                    fFallSpeed = 0.2f;
                    fAccel = 0.2f;
                    iMaxSpeed = 4;
                    iJump = 16;
                    iHoming = 3;
                    Invincible = false;
                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 128, 128, 3, 13, 0.0025f);
                    Image.Collide = true;
                    Image.CollideHeight = 50;
                    Image.CollideWidth = 50;
                    Image.Origin = new Vector2(64, 64);
                    Image.FrameLast = 0;
                    Image.FrameDelay = 10;
                    Image.CenterCol = true;
                    Image.Speed = new Vector2(0, 0);
                    Image.DrawCol = true;
                    break;
                case 3://grass
                    iBstPage = 30;
                    Exp = 3;
                    iStartLife = 6;
                    Power = 2;
                    ElementType = 3;
                    Type = "hopperGrass";
                    strHopSound = "enemy_emoHopper";
                    iWalkingSpeed = 0;
                    iStandTime = 20;
                    fFallSpeed = 0.2f;
                    fAccel = 0.2f;
                    iMaxSpeed = 4;
                    iJump = 18;
                    iHoming = 4;
                    Invincible = false;
                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 128, 128, 0, 10, 0.0025f);
                    Image.Collide = true;
                    Image.CollideHeight = 50;
                    Image.CollideWidth = 50;
                    Image.Origin = new Vector2(64, 64);
                    Image.FrameLast = 0;
                    Image.FrameDelay = 10;
                    Image.CenterCol = true;
                    Image.Speed = new Vector2(0, 0);
                    Image.DrawCol = true;
                    break;
            }

            // Set again because the base constructor set it on the sprite that was just replaced.
            Image.ActiveDist = 0;

            // iStartLife may have changed above, so life is reset from it.
            iLife = iStartLife;
        }

        /// <summary>
        /// Walks along the landed face toward the player: along X on the floor and ceiling, along Y
        /// on side faces. The player's position is compared with the hopper's location plus
        /// Global.levelOffset. Speed is replaced rather than added, and unlike a jump the sprite
        /// does not flip.
        /// </summary>
        private void StartWalking(Character chester)
        {
            bMoving = true;
            if (iGravityDirection == 0 || iGravityDirection == 2)
            {
                if (Image.Location.X + Global.levelOffset.X < chester.Image.Location.X)
                {
                    Image.Speed = new Vector2(iWalkingSpeed, 0f);
                }
                else
                {
                    Image.Speed = new Vector2(-iWalkingSpeed, 0f);
                }
            }
            else
            {
                if (Image.Location.Y + Global.levelOffset.Y < chester.Image.Location.Y)
                {
                    Image.Speed = new Vector2(0f, iWalkingSpeed);
                }
                else
                {
                    Image.Speed = new Vector2(0f, -iWalkingSpeed);
                }
            }
        }

        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            iCounter++;
            Image.Speed += v2SpeedMod;
            if (iState == 0) //standing-ready state
            {
                // Walking starts on the first standing update after a landing, right after
                // SetState(0) zeroed the speed.
                if (!bMoving)
                {
                    StartWalking(chester);
                }
                // Position along the face, compared with the span CheckPlatforms stored. For
                // example, a platform at X 200 that is 300 wide gives a span of 200 to 500, so
                // reaching X 501 triggers a jump.
                int iPosAlongPlat=0;
                if(iGravityDirection == 0 || iGravityDirection == 2)
                {
                    iPosAlongPlat=(int)Image.Location.X;
                }
                else
                {
                    iPosAlongPlat=(int)Image.Location.Y;
                }
                // Any one of these starts the squish: the stand timer, the player within 25 pixels
                // on either axis alone, or the hopper past either end of the face. With the hopper
                // at adjusted Y 300 and the player at Y 310, the 10-pixel gap triggers it however
                // far apart they are in X.
                if (iCounter % (iStandTime * Global.fSpawnRate) == 0 || Math.Abs((Image.Location.Y + Global.levelOffset.Y) - chester.Image.Location.Y) < (25) || Math.Abs((Image.Location.X + Global.levelOffset.X) - chester.Image.Location.X) < (25) || iPosAlongPlat<iPlatStart || iPosAlongPlat>iPlatEnd)
                {
                    // SetState(3) keeps the walking speed, so the hopper keeps sliding during the
                    // 8-update squish.
                    SetState(3);
                }
            }
            else if (iState == 1) //jumping state
            {
                // Same one-update launch as the base class: away from the face at iJump, with
                // homing toward the player at iHoming.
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
                    // For example, grass on the floor with the player to its right launches at (4,
                    // -18).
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
                    Image.Speed = new Vector2(iJump, horiz);
                }


                // The pull starts on the next update, once UpdateFalling sets bFalling.
                SetState(2); //set to falling state
                iPlatId=0;
                PlatformOn=-1;
                iCounter = 0;
            }
            else if (iState == 2) //falling state
            {
                UpdateFalling(chester);
            }
            else if (iState == 3)//about-to-jump state
            {
                if (iCounter % 8 == 0)
                {
                    // Cleared so StartWalking runs again after the next landing.
                    bMoving = false;
                    SetState(1);              
                }
            }


            // Unlike the base class, the pull on side faces adds no 0.1 Y drift here; floor and
            // ceiling match the base.
            if (bFalling)
            {
                if (iGravityDirection == 0)
                    Image.Speed += new Vector2(0, -fFallSpeed);
                else if (iGravityDirection == 1)
                    Image.Speed += new Vector2(fFallSpeed, 0);
                else if (iGravityDirection == 2)
                    Image.Speed += new Vector2(0, fFallSpeed + 0.1f);
                else if (iGravityDirection == 3)
                    Image.Speed += new Vector2(-fFallSpeed, 0);
                CheckPlatforms(true, chester);
            }
        }



    }
}
