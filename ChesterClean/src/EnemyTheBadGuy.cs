/*
 * Runs a platform boss as a string-driven state machine: it drops onto a platform and refills its
 * life bar (Intro), then cycles through Idle, Moving, Attacking and Falling until it dies.
 * SpecialUpdate sends each update to one handler by strState, and the handlers change strState and
 * call SetSprite to swap animation rows. Platform edges found on landing (iPlatStart, iPlatEnd)
 * keep its walking on that platform, and a long death sequence ends by spawning "theBadGuyV2".
 * Most timings are counted in updates through iActionCounter, iMovementCounter and iUpdateCounter.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace ChesterClean
{
    public class EnemyTheBadGuy : EnemyBoss
    {
        /// <summary>
        /// Walking direction, using the spike codes: 3 is left, 1 is right.
        /// </summary>
        int iDirection = 3;
        /// <summary>
        /// Left and right walking limits in level X, taken from the landed platform with 5 pixels
        /// of margin on each side.
        /// </summary>
        int iPlatStart = 0;
        int iPlatEnd = 0;
        int iSpeed = 0;
        /// <summary>
        /// Update count since death started; drives effect timing and the final handover at 180.
        /// </summary>
        int iDeathCounter = 0;
        bool bMoving = false;
        /// <summary>
        /// While true, Fall moves the boss down and looks for a platform to land on.
        /// </summary>
        bool bFalling = true;

        public EnemyTheBadGuy(Vector2 v2Location) : base(v2Location, true)
        {
            Image = new Sprite(Game1.t2Enemies["theBadGuy"], v2Location, 256, 256, 0, 0, 0.0025f);

            bInvincible = true;

            Type = "theBadGuy";
            ElementType = 0;
            // Delay before walking starts; at fSpawnRate 1.0 this is 25 updates.
            iActionDelay = (int)(25f * Global.fSpawnRate);


            Image.FrameLast = 2;
            Image.FrameDelay = 5;

            // Truncated to whole pixels, so fEnemySpeed 1.0 gives 12 and 0.9 gives 10.
            iSpeed = (int)(12f * Global.fEnemySpeed);
            iMovementBase = 25;

            iStartLife = 40;
            spLifeIcon = new Sprite(Game1.t2Enemies["theBadGuy"], new Vector2(1080, 110), 256, 256, 7, 0, 0);
            spLifeIcon.Scrolling = false;

            spLifeBarFull = new Sprite(Game1.t2Enemies["theBadGuy"], new Vector2(1100, 300), 64, 256, 27, 0, 0.001f);
            spLifeBarFull.Scrolling = false;

            spLifeBarEmpty = new Sprite(Game1.t2Enemies["theBadGuy"], new Vector2(1100, 300), 64, 256, 26, 0, 0.0011f);
            spLifeBarEmpty.Scrolling = false;

            Image.Collide = true;

            Image.CollideHeight = 75;
            Image.CollideWidth = 45;
            Image.Origin = Vector2.Zero;

            spImage.ActiveDist = 0;
        }

        /// <summary>
        /// Called every update while in the Death state. The first call switches the animation.
        /// Every eighth call drops an effect randomly offset by -32 to 31, with the same value on
        /// both axes, so 22 effects come out before update 180. At 180 it leaves an item at the
        /// sprite centre, spawns the next form 128 pixels higher and hands off to the base Die.
        /// </summary>
        public override void Die(Character chester)
        {
            if (iDeathCounter == 0)
            {
                strState = "Death";
                SetSprite("Death");
            }

            iDeathCounter++;

            if (iDeathCounter % 8 == 0) 
            {
                int i = Global.random.Next(64) - 32;
                Game1.AddEffect(3, new Vector2((int)spImage.Location.X + (int)spImage.Offset.X + 128 + i, (int)spImage.Location.Y + (int)spImage.Offset.Y + 128 + i));
            }

            if (iDeathCounter == 180)
            {
                Game1.AddItem(25, 0, new Vector2((int)spImage.Location.X + (int)spImage.Offset.X + 128, (int)spImage.Location.Y + (int)spImage.Offset.Y + 128));
                Game1.AddEnemy("theBadGuyV2", new Vector2((int)spImage.Location.X + (int)spImage.Offset.X, (int)spImage.Location.Y + (int)spImage.Offset.Y - 128), 0, false);
                base.Die(chester);
            }
        }

        /// <summary>
        /// Puts the boss back to its pre-intro condition: Intro state, zero life, invincible,
        /// inactive and falling, with the walking limits and death count cleared. The Idle sprite
        /// is set before base.Reset runs.
        /// </summary>
        public override void Reset()
        {
            bInvincible = true;
            iUpdateCounter = 0;
            iActionCounter = 0;
            strState = "Intro";
            iNextAction = 0;
            iDirection = 3;
            bMoving = false;
            bFalling = true;
            iLife = 0;
            spImage.ActiveDist = 0;
            spImage.Active = false;

            iActionDelay = (int)(25f * Global.fSpawnRate);

            Image.FrameLast = 2;
            Image.FrameDelay = 5;

            iSpeed = (int)(12f * Global.fEnemySpeed);
            iDirection = 3;

            iPlatStart = 0;
            iPlatEnd = 0;

            iDeathCounter = 0;

            Image.Collide = true;

            Image.CollideHeight = 75;
            Image.CollideWidth = 45;
            Image.Origin = Vector2.Zero;

            SetSprite("Idle");

            base.Reset();
        }

        /// <summary>
        /// Switches to Attacking and restarts iActionCounter, which Attacking reads as the attack's
        /// timeline. Only Spike also stops horizontal motion and clears bMoving. Unknown names
        /// change nothing.
        /// </summary>
        public void LaunchAttack(string attack)
        {
            switch (attack)
            {
                case "Spike":
                    SetSprite("AttackSpike");
                    iActionCounter = 0;
                    strState = "Attacking";
                    strAttack = "Spike";
                    Image.Speed = Vector2.Zero;
                    bMoving = false;
                    break;
                case "HoverShot":
                    SetSprite("AttackHoverShot");
                    iActionCounter = 0;
                    strState = "Attacking";
                    strAttack = "HoverShot";
                    break;
                case "LeapAttack":
                    SetSprite("Leap");
                    strState = "Attacking";
                    strAttack = "LeapAttack";
                    iActionCounter = 0;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// iActionCounter rises once per update before dispatch, so the first update after a reset
        /// to 0 sees 1.
        /// </summary>
        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            iActionCounter++;

            switch (strState)
            {
                case "Intro":
                    Fall();
                    FillLife();
                    break;
                case "Moving":
                    Move(chester);
                    break;
                case "Attacking":
                    Attacking();
                    break;
                case "Idle":
                    Idle(chester);
                    break;
                case "Falling":
                    Fall();
                    break;
                case "Death":
                    Die(chester);
                    break;
                default:
                    break;
            }

            base.SpecialUpdate(chester, gameTime);
        }

        //dif attack cases
        private void Attacking()
        {
            switch (strAttack)
            {
                // The spike sprite starts with collision off and turns it on at update 10. Because
                // of the else, the end-of-animation check is skipped on that update. Once the
                // non-looping animation reaches frame 7, the boss goes back to Moving.
                case "Spike":
                    if (iActionCounter == 10) Image.Collide = true;
                    else if (Image.CurrentFrame == Image.FrameLast)
                    {
                        strState = "Moving";
                        SetSprite("Moving");
                        // Setting the counter one short of iActionDelay is what other code sees
                        // after the attack ends.
                        iActionCounter = iActionDelay - 1;
                    }
                    break;
                // Timeline: launch pose at 10, one bullet at the sprite centre (+128,+128) at 20,
                // back to Idle at 25.
                case "HoverShot":
                    if (iActionCounter == 10)
                    {
                        SetSprite("LaunchHoverShot");
                    }
                    else if (iActionCounter == 20)
                    {
                        Game1.AddBullets(false, 19, 0, Image.Location + new Vector2(128, 128), Vector2.Zero, 0);
                    }
                    else if (iActionCounter == 25)
                    {
                        strState = "Idle";
                        SetSprite("Idle");
                        iActionCounter = 0;
                    }
                    break;
                case "LeapAttack":
                    // Rises at 20 per update from 10 to 25, then hovers and fires at 40, 60, 80
                    // and 100. The fall pose shows at 105, and at 135 Falling with bFalling set
                    // lets Fall take it down.
                    switch (iActionCounter)
                    {
                        case 10:
                            Image.Speed = new Vector2(0, -20);
                            break;
                        case 25:
                            Image.Speed = Vector2.Zero;
                            SetSprite("LeapAttack");
                            break;
                        case 40:
                        case 60:
                        case 80:
                        case 100:
                            Game1.AddBullets(false, 19, 0, Image.Location + new Vector2(128, 128), Vector2.Zero, 0);
                            break;
                        case 105:
                            SetSprite("Falling");
                            break;
                        case 135:
                            strState = "Falling";
                            bFalling = true;
                            break;
                        default:
                            break;
                    }

                    break;
                default:
                    break;
            }
        }

        private void Fall()
        {
            if (bFalling)
            {
                // 15 pixels down per update until CheckPlatforms finds a landing.
                Image.Location += new Vector2(0, 15);
                CheckPlatforms();
            }
        }

        private void CheckPlatforms()
        {
            // Only active platforms with Solid 0 or 1 count, and only a Phys.Collide result of 4
            // while still falling lands the boss. The first such platform clears bFalling, so
            // later ones in the list are ignored.
            for (int i = 0; i < Game1.lstActivePlats.Count; i++)
            {
                Platform p = Game1.lstActivePlats[i];

                if (p.Image.Active && (p.Solid == 1 || p.Solid == 0))
                {
                    Rectangle rPlat = p.Image.BoundBox();
                    int iCollision = Phys.Collide(Image.BoundBox(), rPlat);

                    if (iCollision == 4 && bFalling)
                    {
                        bFalling = false;
                        // Stores the landed platform's span widened by 5 pixels on each side;
                        // CheckTurn reverses inside this range.
                        iPlatStart = (int)(p.Location.X - 5);
                        iPlatEnd = (int)(p.Location.X + p.Size.X + 5);

                        // Snaps the sprite so its top sits 174 pixels above the platform's Y, the
                        // same height on every landing.
                        Image.Location = new Vector2(Image.Location.X, p.Location.Y - 174);

                        // Only a fall from the leap lands with an impact bullet and a return to
                        // Idle; during Intro the state stays unchanged and FillLife goes on.
                        if (strState.Equals("Falling"))
                        {
                            SetSprite("MoveStop");
                            strState = "Idle";
                            Game1.AddBullets(false, 20, 0, Image.Location + new Vector2(128, 100), Vector2.Zero, 0);
                        }
                    }
                }
            }
        }

        /*
         fills life bar
         */
        private void FillLife()
        {
            // Adds 2 life on every update where iUpdateCounter is a multiple of 8. From 0 to
            // iStartLife 40, that is 20 refills, each with a tick sound. After that the boss
            // becomes active, loses invincibility and enters Idle with its counter reset.
            if (Life < iStartLife)
            {
                if (iUpdateCounter%8 == 0)
                {
                    Life += 2;
                    UpdateHealthbar();
                    SoundMan.PlaySound(Global.SFX, "tick", (int)(Image.Location.X + Global.levelOffset.X));
                }
            }
            else
            {
                Image.ActiveDist = 1;
                Invincible = false;
                strState = "Idle";
                iUpdateCounter = 0;
                SetSprite("Idle");
            }
        }

        /*
         * sets sprite animation set
         */
        private void SetSprite(string strSet)
        {
            // Each set resets the frame timer and fully rewrites the frame range, row settings,
            // loop and collision flag, so sets can switch in any order. MoveStart, Moving,
            // AttackSpike and Death turn collision off; the rest turn it on.
            Image.FrameCounter = 0;

            switch (strSet)
            {
                case "MoveStart":
                    Image.FrameDelay = 3;
                    Image.CurrentFrame = 0;
                    Image.FrameFirst = 7;
                    Image.FrameLast = 2;
                    Image.RowAnimate = true;
                    Image.RowEnd = 7;
                    Image.CurrentRow = 1;
                    Image.RowFirst = 1;
                    Image.RowLast = 2;
                    Image.Loop = true;
                    Image.Collide = false;
                    Image.ReverseAnimate = false;
                    break;
                case "Moving":
                    Image.FrameDelay = 5;
                    Image.CurrentFrame = 7;
                    Image.FrameFirst = 7;
                    Image.FrameLast = 2;
                    Image.RowAnimate = true;
                    Image.RowEnd = 7;
                    Image.CurrentRow = 1;
                    Image.RowFirst = 1;
                    Image.RowLast = 2;
                    Image.Loop = true;
                    Image.Collide = false;
                    Image.ReverseAnimate = false;
                    break;
                case "MoveStop":
                    Image.FrameDelay = 4;
                    Image.CurrentFrame = 4;
                    Image.FrameFirst = 0;
                    Image.FrameLast = 4;
                    Image.RowAnimate = false;
                    Image.CurrentRow = 1;
                    Image.Collide = true;
                    Image.Loop = true;
                    // MoveStop plays frames 4 down to 0 in reverse; Idle checks for row 1 frame 0
                    // to switch back to the idle row.
                    Image.ReverseAnimate = true;
                    break;
                case "Idle":
                    Image.FrameDelay = 5;
                    Image.CurrentFrame = 0;
                    Image.FrameFirst = 0;
                    Image.FrameLast = 2;
                    Image.RowAnimate = false;
                    Image.CurrentRow = 0;
                    Image.Collide = true;
                    Image.Loop = true;
                    Image.ReverseAnimate = false;
                    break;
                case "Falling":
                    Image.FrameDelay = 5;
                    Image.CurrentFrame = 1;
                    Image.FrameFirst = 4;
                    Image.FrameLast = 5;
                    Image.RowAnimate = false;
                    Image.CurrentRow = 5;
                    Image.Collide = true;
                    Image.Loop = true;
                    Image.ReverseAnimate = false;
                    break;
                case "Leap":
                    Image.FrameDelay = 5;
                    Image.CurrentFrame = 0;
                    Image.FrameFirst = 2;
                    Image.FrameLast = 3;
                    Image.RowAnimate = false;
                    Image.CurrentRow = 4;
                    Image.Collide = true;
                    Image.Loop = true;
                    Image.ReverseAnimate = false;
                    break;
                case "LeapAttack":
                    Image.FrameDelay = 5;
                    Image.CurrentFrame = 4;
                    Image.FrameFirst = 7;
                    Image.FrameLast = 0;
                    Image.RowAnimate = true;
                    Image.CurrentRow = 4;
                    Image.RowFirst = 4;
                    Image.RowEnd = 7;
                    Image.RowLast = 5;
                    Image.Collide = true;
                    Image.Loop = true;
                    Image.ReverseAnimate = false;
                    break;
                case "AttackHoverShot":
                    Image.FrameDelay = 5;
                    Image.CurrentFrame = 3;
                    Image.FrameFirst = 3;
                    Image.FrameLast = 5;
                    Image.RowAnimate = false;
                    Image.CurrentRow = 0;
                    Image.Collide = true;
                    Image.Loop = true;
                    Image.ReverseAnimate = false;
                    break;
                case "LaunchHoverShot":
                    Image.FrameDelay = 5;
                    Image.CurrentFrame = 3;
                    Image.FrameFirst = 3;
                    Image.FrameLast = 6;
                    Image.RowAnimate = false;
                    Image.CurrentRow = 2;
                    Image.Collide = true;
                    Image.Loop = true;
                    Image.ReverseAnimate = false;
                    break;
                case "AttackSpike":
                    Image.FrameDelay = 5;
                    Image.CurrentFrame = 0;
                    Image.FrameFirst = 0;
                    Image.FrameLast = 7;
                    Image.RowAnimate = false;
                    Image.CurrentRow = 3;
                    Image.Collide = false;
                    Image.Loop = false;
                    Image.ReverseAnimate = false;
                    break;
                case "Death":
                    Image.FrameDelay = 5;
                    Image.CurrentFrame = 3;
                    Image.FrameFirst = 3;
                    Image.FrameLast = 5;
                    Image.RowAnimate = false;
                    Image.CurrentRow = 0;
                    Image.Collide = false;
                    Image.Loop = true;
                    Image.ReverseAnimate = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Timeline with iActionDelay 25: MoveStart pose at 15, walking from 25 for iMovementLength
        /// updates, then stop. Length is iMovementBase plus Next(base/2), so 25 to 36 with base 25.
        /// The walking direction is chosen once per walk toward the player and can then only flip
        /// at the platform edges.
        /// </summary>
        private void Move(Character chester)
        {
            iMovementCounter++;

            if (iMovementCounter == iActionDelay - 10)
            {
                SetSprite("MoveStart");
            }
            else if (iMovementCounter >= iActionDelay && !bMoving)
            {
                bMoving = true;
                iMovementLength = iMovementBase + Global.random.Next(iMovementBase/2);

                // Compares the boss centre (X plus half the frame width) with the player's X minus
                // Global.levelOffset.X; if the boss is further right it walks left.
                if (Image.Location.X +Image.FrameWidth/2 > chester.Image.Location.X - Global.levelOffset.X)
                {
                    iDirection = 3;
                    Image.Speed = new Vector2(-iSpeed, 0);
                    Image.Effect = SpriteEffects.None;
                }
                else
                {
                    iDirection = 1;
                    Image.Speed = new Vector2(iSpeed, 0);
                    Image.Effect = SpriteEffects.FlipHorizontally;
                }
            }
            else if (iMovementCounter >= iMovementLength+iActionDelay)
            {
                bMoving = false;
                Image.Speed = Vector2.Zero;
                strState = "Idle";
                iUpdateCounter = 0;
                iActionCounter = 0;
                FaceCharacter(chester);
                SetSprite("MoveStop");
                iMovementCounter = 0;
            }

            if (bMoving)
                CheckMovement(chester);
        }

        /// <summary>
        /// Touching the player while walking cuts the walk short with a Spike attack.
        /// </summary>
        private void CheckMovement(Character chester)
        {
            CheckTurn();

            if (Image.BoundBox().Intersects(chester.Image.BoundBox()))
            {
                LaunchAttack("Spike");
            }
        }

        private void CheckTurn() 
        {
            // Offset from the sprite's left edge to the collision box; with a 256 frame and
            // CollideWidth 45 it is (256-45)/2 = 105. The box spans X+105 to X+150.
            int w = (Image.FrameWidth - Image.CollideWidth)/2;

            // Reverses only when moving toward the crossed edge, so a box just outside the range
            // is not flipped again on the next update.
            if (Image.Location.X+w < iPlatStart && iDirection == 3)
            {
                iDirection = 1;
                // Flips only the X speed, keeping the walking pace.
                Image.Speed *= new Microsoft.Xna.Framework.Vector2(-1f, 1f);
                Image.Effect = SpriteEffects.FlipHorizontally;
            }else if (Image.Location.X + w + Image.CollideWidth > iPlatEnd && iDirection == 1)
            {
                iDirection = 3;
                Image.Speed *= new Microsoft.Xna.Framework.Vector2(-1f, 1f);
                Image.Effect = SpriteEffects.None;
            }
        }

        /*
         chooses next action
             leap attack
             hover shot
             move
         */
        private void Idle(Character chester)
        {
            // Switches the reversed MoveStop animation to the idle row once it reaches row 1 frame
            // 0.
            if (Image.CurrentFrame == 0 && Image.CurrentRow == 1) SetSprite("Idle");

            // Decides at update 0 of each idle spell and every 50 updates after. A coin flip
            // chooses Moving or an attack; a second flip (1 or 2) picks HoverShot or LeapAttack,
            // so each attack comes up about a quarter of the time.
            if (iUpdateCounter % 50 == 0)
            {
                iActionCounter = 0;
                int r = Global.random.Next(2);

                if (r == 1)
                {
                    FaceCharacter(chester);
                    r = Global.random.Next(2);
                    r++;

                    strState = "Attacking";

                    if (r == 1)
                    {
                        LaunchAttack("HoverShot");
                    }
                    else
                    {
                        LaunchAttack("LeapAttack");
                    }
                }
                else
                {
                    // Only the state changes here; Move handles the walk-up timing from
                    // iMovementCounter.
                    strState = "Moving";
                }
            }
        }

        /*
         faces character sprite
         */
        private void FaceCharacter(Character chester)
        {
            // Uses the same centre-versus-player comparison as Move; the unflipped sprite faces
            // left.
            if (Image.Location.X +Image.FrameWidth/2 > chester.Image.Location.X - Global.levelOffset.X)
                Image.Effect = SpriteEffects.None;
            else
                Image.Effect = SpriteEffects.FlipHorizontally;
        }
    }
}
