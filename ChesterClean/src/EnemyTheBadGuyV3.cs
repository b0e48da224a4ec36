/*
 * Runs a boss enemy as a per-tick state machine: SpecialUpdate increments iActionCounter and then
 * dispatches on strState to Intro, Idle, Moving, Attacking, Falling or Death handling. In Intro
 * the boss drops 40 pixels per tick until CheckPlatforms lands it, while FillLife raises life to
 * iStartLife and then makes it vulnerable and idle. Idle periodically chooses a hand attack, a
 * jump attack or a walk; attacks are timed scripts keyed to iActionCounter that spawn bullets, and
 * the jump attack ends in Falling, which lands through the same platform check. Walks are bounded
 * by the platform edges recorded on landing, and Death plays effects for 240 ticks before dropping
 * an item and calling the base death.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChesterClean
{
    public class EnemyTheBadGuyV3 : EnemyBoss
    {
        /// <summary>
        /// Facing and walking direction: 3 means moving left with negative X speed and no sprite
        /// flip, 1 means moving right with the sprite flipped horizontally.
        /// </summary>
        private int iDirection = 3;
        /// <summary>
        /// Left and right limits of the last platform landed on, each widened by 5 pixels;
        /// CheckTurn reverses the walk when the collision box crosses them.
        /// </summary>
        private int iPlatStart = 0;
        private int iPlatEnd = 0;
        private int iSpeed = 0;
        /// <summary>
        /// Ticks spent in the death sequence; zero means Die has not run yet, so its first call
        /// switches the state to Death.
        /// </summary>
        private int iDeathCounter = 0;
        /// <summary>
        /// True from the start of a walk until Move ends it; CheckTurn only runs while it is set.
        /// </summary>
        private bool bMoving = false;
        /// <summary>
        /// While true, Fall moves the boss down and lets CheckPlatforms land it; landing clears it
        /// and the jump attack sets it again.
        /// </summary>
        private bool bFalling = true;

        // Constructor that sets up the Image and Collide rectangles
        public EnemyTheBadGuyV3(Vector2 v2Location)
            : base(v2Location, false)
        {
            // Frames are 256 by 256, which is why later code adds 128 to reach the sprite's
            // centre.
            Image = new Sprite(Game1.t2Enemies["theBadGuyV3"], v2Location, 256, 256, 0, 0, 0.0025f);
            Save = false;

            bInvincible = true;
            Type = "theBadGuyV3";
            ElementType = 0;
            
            // Ticks Move waits before a walk starts, scaled by the spawn rate; at a rate of 1 this
            // is 15, and at 2 it is 30.
            iActionDelay = (int)(15f * Global.fSpawnRate);

            Image.FrameLast = 2;
            Image.FrameDelay = 5;

            // Walking speed in X, 15 at an enemy speed scale of 1; Move applies it as negative or
            // positive depending on iDirection.
            iSpeed = (int)(15f * Global.fEnemySpeed);
            // Walk length in Move is this value plus Random.Next of it, so it ranges from 20 to 39
            // ticks.
            iMovementBase = 20;
            // FillLife adds 4 per step, so filling from zero takes 18 steps.
            iStartLife = 72;

            // The life icon and both bars have Scrolling set to false, so they stay at fixed
            // screen positions instead of moving with the level.
            spLifeIcon = new Sprite(Game1.t2Enemies["theBadGuy"], new Vector2(1080f, 110f), 256, 256, 7, 0, 0f);
            spLifeIcon.Scrolling = false;
            spLifeBarFull = new Sprite(Game1.t2Enemies["theBadGuy"], new Vector2(1100f, 300f), 64, 256, 27, 0, 0.001f);
            spLifeBarFull.Scrolling = false;
            spLifeBarEmpty = new Sprite(Game1.t2Enemies["theBadGuy"], new Vector2(1100f, 300f), 64, 256, 26, 0, 0.0011f);
            spLifeBarEmpty.Scrolling = false;

            // The collision box is 50 by 80 inside the 256-pixel frame; CheckTurn centres it
            // horizontally when testing platform edges.
            Image.Collide = true;
            Image.CollideHeight = 80;
            Image.CollideWidth = 50;

            Image.Origin = new Vector2(0f, 40f);
            Image.CenterCol = false;
            // Starts at 0 here and in Reset; FillLife sets the image's ActiveDist to 1 only once
            // life is full.
            spImage.ActiveDist = 0f;
        }//end constructor

        /// <summary>
        /// Runs on every tick while the state is Death, because SpecialUpdate routes that state
        /// back here. Each call zeroes speed and disables collision; every 8th tick it spawns two
        /// effects, and on tick 240, after 30 bursts, it drops an item and hands off to the base
        /// death.
        /// </summary>
        public override void Die(Character chester)
        {
            Image.Speed = Vector2.Zero;
            Image.Collide = false;
            if (iDeathCounter == 0)
            {
                strState = "Death";
                SetSprite("ChargeHandAttack");
            }
            iDeathCounter++;
            if (iDeathCounter % 8 == 0)
            {
                // Random.Next(256) minus 128 gives an offset from -128 to 127, so each effect
                // lands within a 256-pixel square around the sprite centre.
                int ixOff = Global.random.Next(256) - 128;
                int iyOff = Global.random.Next(256) - 128;
                Game1.AddEffect(3, new Vector2((int)spImage.Location.X + (int)spImage.Offset.X + 128 + ixOff, (int)spImage.Location.Y + (int)spImage.Offset.Y + 128 + iyOff));
                ixOff = Global.random.Next(256) - 128;
                iyOff = Global.random.Next(256) - 128;
                Game1.AddEffect(3, new Vector2((int)spImage.Location.X + (int)spImage.Offset.X + 128 + ixOff, (int)spImage.Location.Y + (int)spImage.Offset.Y + 128 + iyOff));
            }
            // The exact-equality test makes the item drop and base.Die run on a single tick only.
            if (iDeathCounter == 240)
            {
                Game1.AddItem(5, 0, new Vector2((int)spImage.Location.X + (int)spImage.Offset.X + 128, (int)spImage.Location.Y + (int)spImage.Offset.Y + 128));
                base.Die(chester);
            }
        }

        public override void Reset()
        {
            // Restores the intro setup: life is zeroed so FillLife refills it from nothing, and
            // bFalling is set so the boss drops onto a platform again.
            bInvincible = true;
            iUpdateCounter = 0;
            iActionCounter = 0;
            strState = "Intro";
            iNextAction = 0;
            iDirection = 3;
            bMoving = false;
            bFalling = true;
            iLife = 0;
            spImage.ActiveDist = 0f;
            spImage.Active = false;
            Image.FrameLast = 2;
            Image.FrameDelay = 5;
            iDirection = 3;
            iPlatStart = 0;
            iPlatEnd = 0;
            iDeathCounter = 0;

            // The sprite is set before base.Reset runs.
            SetSprite("Idle");
            
            base.Reset();
        }

        /// <summary>
        /// Switches to the Attacking state with a named script; any other name leaves everything
        /// unchanged. iActionCounter is zeroed so the script's tick numbers count from the launch.
        /// </summary>
        public void LaunchAttack(string attack)
        {
            switch (attack)
            {
                case "HandAttack":
                    SetSprite("ChargeHandAttack");
                    iActionCounter = 0;
                    strState = "Attacking";
                    strAttack = "HandAttack";
                    break;
                case "JumpAttack":
                    SetSprite("JumpAttackStart");
                    iActionCounter = 0;
                    strState = "Attacking";
                    strAttack = "JumpAttack";
                    break;
            }
        }
        
        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            // Incremented before dispatch, so the first Attacking tick after a launch sees a
            // counter of 1.
            iActionCounter++;

            switch(strState)
            {
                case "Intro":
                    // Intro falls and fills life within the same tick, so the two run in parallel
                    // until FillLife switches the state.
                    Fall();
                    FillLife();
                    break;
                case "Idle":
                    Idle(chester);
                    break;
                case "Moving":
                    Move(chester);
                    break;
                case "Attacking":
                    Attacking();
                    break;
                case "Falling":
                    Fall();
                    break;
                case "Death":
                    Die(chester);
                    break;
            }

            base.SpecialUpdate(chester, gameTime);
        }

        private void Attacking()
        {
            switch(strAttack)
            {
                case "HandAttack":
                    // Hand attack script: the sprite changes at tick 45, two bullets fire at 50
                    // from points 32 and 224 pixels across the sprite, and the boss returns to
                    // Idle with a cleared counter at 60.
                    if (iActionCounter == 45)
                    {
                        SetSprite("LaunchHandAttack");
                    }
                    else if (iActionCounter == 50)
                    {
                        Game1.AddBullets(false, 32, 3, Image.Location + new Vector2(32f, 86f), Vector2.Zero, 0);
                        Game1.AddBullets(false, 32, 1, Image.Location + new Vector2(224f, 86f), Vector2.Zero, 0);
                    }
                    else if (iActionCounter == 60)
                    {
                        strState = "Idle";
                        SetSprite("Idle");
                        iActionCounter = 0;
                    }
                    break;
                case "JumpAttack":
                    // Jump attack script: an upward speed of 40 is set at tick 19 and cleared at
                    // 27, then paired bullets fire every 5 ticks from 40 to 100 (13 volleys). The
                    // fall sprite starts at 110, and at 135 the state becomes Falling.
                    switch(iActionCounter)
                    {
                        case 19:
                            Image.Speed = new Vector2(0f, -40f);
                            break;
                        case 27:
                            Image.Speed = Vector2.Zero;
                            SetSprite("JumpAttackStop");
                            break;
                        case 40:
                        case 45:
                        case 50:
                        case 55:
                        case 60:
                        case 65:
                        case 70:
                        case 75:
                        case 80:
                        case 85:
                        case 90:
                        case 95:
                        case 100:
                            Game1.AddBullets(false, 33, 1, Image.Location + new Vector2(224f, 128f), Vector2.Zero, 0);
                            Game1.AddBullets(false, 33, 3, Image.Location + new Vector2(32f, 128f), Vector2.Zero, 0);
                            break;
                        case 110:
                            SetSprite("FallStart");
                            break;
                        case 135:
                            SetSprite("Fall");
                            strState = "Falling";
                            // Re-arming bFalling is what lets Fall and CheckPlatforms bring the
                            // boss back down onto a platform.
                            bFalling = true;
                            break;
                    }
                    break;
            }
        }
        
        private void Fall()
        {
            if (bFalling)
            {
                // The position moves 40 pixels per tick, and each step is checked against
                // platforms straight away.
                Image.Location += new Vector2(0f, 40f); CheckPlatforms();
            }
        }

        /// <summary>
        /// Checks active platforms with Solid values of 0 or 1, taking a collision direction of 4
        /// as a landing. Because bFalling is cleared on the first landing, only the first matching
        /// platform in list order is used.
        /// </summary>
        private void CheckPlatforms()
        {
            for (int i = 0; i < Game1.lstActivePlats.Count; i++)
            {
                Platform pPlatform = Game1.lstActivePlats[i];
                if (pPlatform.Image.Active && (pPlatform.Solid == 1 || pPlatform.Solid == 0))
                {
                    Rectangle rPlat = pPlatform.Image.BoundBox();
                    int iColDir = Phys.Collide(Image.BoundBox(), rPlat);
                    if (iColDir == 4 && bFalling)
                    {
                        bFalling = false;
                        iPlatStart = (int)(pPlatform.Location.X - 5f);
                        iPlatEnd = (int)(pPlatform.Location.X + pPlatform.Size.X + 5f);
                        // Places the boss so its Y is the platform top minus 174 pixels.
                        Image.Location = new Vector2(Image.Location.X, pPlatform.Location.Y - 174f);
                        // Only a landing from the jump attack switches to Idle and spawns the
                        // type-20 bullet; in Intro the state change is left to FillLife.
                        if (strState.Equals("Falling"))
                        {
                            SetSprite("Idle");
                            strState = "Idle";
                            Game1.AddBullets(false, 20, 0, Image.Location + new Vector2(128f, 100f), Vector2.Zero, 0);
                        }
                    }
                }
            }
        }

        private void FillLife()
        {
            // While life is below iStartLife, it adds 4 whenever iUpdateCounter is a multiple of
            // 8, refreshes the bar and plays a tick sound at the boss's screen X; from zero that
            // takes 18 steps, or about 144 updates.
            if (Life < iStartLife) {
                if (iUpdateCounter % 8 == 0) { Life += 4; UpdateHealthbar(); SoundMan.PlaySound(Global.SFX, "tick", (int)(Image.Location.X + Global.levelOffset.X)); }
            } else {
                // Once life reaches full, the boss becomes hittable and goes Idle with a cleared
                // update counter.
                Image.ActiveDist = 1f;
                Invincible = false;
                strState = "Idle";
                iUpdateCounter = 0;
                SetSprite("Idle");
            }
        }

        /// <summary>
        /// Resets the frame counter and then loads the row, frame range, starting frame and loop
        /// settings for the named animation. An unknown name only resets the frame counter.
        /// </summary>
        private void SetSprite(string strSet)
        {
            Image.FrameCounter = 0;
            switch (strSet)
            {
                case "Idle":
                    Image.FrameDelay = 5;
                    Image.CurrentFrame = 1;
                    Image.FrameFirst = 0;
                    Image.FrameLast = 3;
                    Image.RowAnimate = false;
                    Image.CurrentRow = 0;
                    Image.Collide = true;
                    Image.Loop = true;
                    Image.ReverseAnimate = false;
                    break;
                case "MoveStart":
                    Image.FrameDelay = 5;
                    Image.CurrentFrame = 4;
                    Image.FrameFirst = 4;
                    Image.FrameLast = 5;
                    Image.RowAnimate = false;
                    Image.CurrentRow = 0;
                    Image.Loop = true;
                    Image.Collide = true;
                    Image.ReverseAnimate = false;
                    break;
                case "Move":
                    Image.FrameDelay = 5;
                    Image.CurrentFrame = 6;
                    Image.FrameFirst = 6;
                    Image.FrameLast = 7;
                    Image.RowAnimate = false;
                    Image.CurrentRow = 0;
                    Image.Loop = true;
                    Image.Collide = true;
                    Image.ReverseAnimate = false;
                    break;
                case "ChargeHandAttack":
                    Image.FrameDelay = 5;
                    Image.CurrentFrame = 0;
                    Image.FrameFirst = 3;
                    Image.FrameLast = 4;
                    Image.RowAnimate = false;
                    Image.CurrentRow = 1;
                    Image.Loop = true;
                    Image.Collide = true;
                    Image.ReverseAnimate = false;
                    break;
                case "LaunchForwardAttack":
                    Image.FrameDelay = 5;
                    Image.CurrentFrame = 0;
                    Image.FrameFirst = 0;
                    Image.FrameLast = 1;
                    Image.RowAnimate = false;
                    Image.CurrentRow = 2;
                    Image.Loop = true;
                    Image.Collide = true;
                    Image.ReverseAnimate = false;
                    break;
                case "ChargeEyeAttack":
                    Image.FrameDelay = 5;
                    Image.CurrentFrame = 0;
                    Image.FrameFirst = 0;
                    Image.FrameLast = 2;
                    Image.RowAnimate = false;
                    Image.CurrentRow = 3;
                    Image.Loop = true;
                    Image.Collide = true;
                    Image.ReverseAnimate = false;
                    break;
                case "FallStart":
                    Image.FrameDelay = 5;
                    Image.CurrentFrame = 0;
                    Image.FrameFirst = 1;
                    Image.FrameLast = 2;
                    Image.RowAnimate = false;
                    Image.CurrentRow = 3;
                    Image.Loop = true;
                    Image.Collide = true;
                    Image.ReverseAnimate = false;
                    break;
                case "Fall":
                    Image.FrameDelay = 5;
                    Image.CurrentFrame = 3;
                    Image.FrameFirst = 4;
                    Image.FrameLast = 5;
                    Image.RowAnimate = false;
                    Image.CurrentRow = 3;
                    Image.Loop = true;
                    Image.Collide = true;
                    Image.ReverseAnimate = false;
                    break;
                case "JumpAttackStart":
                    Image.FrameDelay = 5;
                    Image.CurrentFrame = 0;
                    Image.FrameFirst = 3;
                    Image.FrameLast = 4;
                    Image.RowAnimate = false;
                    Image.CurrentRow = 2;
                    Image.Loop = true;
                    Image.Collide = true;
                    Image.ReverseAnimate = false;
                    break;
                case "JumpAttackStop":
                    Image.FrameDelay = 5;
                    Image.CurrentFrame = 5;
                    Image.FrameFirst = 6;
                    Image.FrameLast = 7;
                    Image.RowAnimate = false;
                    Image.CurrentRow = 2;
                    Image.Loop = true;
                    Image.Collide = true;
                    Image.ReverseAnimate = false;
                    break;
            }
        }

        private void Move(Character chester)
        {
            // Counts ticks in the Moving state. No walk starts until the count reaches
            // iActionDelay; then it lasts iMovementLength ticks, with the MoveStart sprite shown
            // for the last 10. For example, a delay of 15 and a length of 25 start the walk at
            // tick 15, switch the sprite at 30 and stop at 40.
            iMovementCounter++;
            if (iMovementCounter >= iActionDelay && !bMoving)
            {
                SetSprite("Move");
                bMoving = true;
                iMovementLength = iMovementBase + Global.random.Next(iMovementBase);

                // Compares the boss's frame centre with the player's X minus the level offset, and
                // walks left if the boss is to the right of the player.
                if (Image.Location.X + Image.FrameWidth / 2 > chester.Image.Location.X - Global.levelOffset.X)
                {
                    iDirection = 3;
                    Image.Speed = new Vector2(-iSpeed, 0f);
                    Image.Effect = SpriteEffects.None;
                }
                else
                {
                    iDirection = 1;
                    Image.Speed = new Vector2(iSpeed, 0f);
                    Image.Effect = SpriteEffects.FlipHorizontally;
                }
            }
            else if (iMovementCounter == iMovementLength + iActionDelay - 10)
            {
                SetSprite("MoveStart");
            }
            else if (iMovementCounter >= iMovementLength + iActionDelay)
            {
                SetSprite("Idle");
                bMoving = false;
                Image.Speed = Vector2.Zero;
                strState = "Idle";
                iUpdateCounter = 0;
                iActionCounter = 0;
                FaceCharacter(chester);

                iMovementCounter = 0;
            }

            if (bMoving) { CheckMovement(chester); }
        }

        private void CheckMovement(Character chester)
        {
            CheckTurn();
        }

        private void CheckTurn()
        {
            // Offset of the collision box inside the frame; with a 256-pixel frame and a 50-pixel
            // box it is 103.
            int ixOfs = (Image.FrameWidth - Image.CollideWidth) / 2;
            // Each reversal is guarded by the current direction, so once turned, the boss is not
            // flipped back on the next tick while it is still past the edge.
            if (Image.Location.X + ixOfs < iPlatStart && iDirection == 3)
            {
                iDirection = 1;
                Image.Speed *= new Vector2(-1f, 1f);
                Image.Effect = SpriteEffects.FlipHorizontally;
            }
            else if (Image.Location.X + ixOfs + Image.CollideWidth > iPlatEnd && iDirection == 1)
            {
                iDirection = 3;
                Image.Speed *= new Vector2(-1f, 1f);
                Image.Effect = SpriteEffects.None;
            }
        }

        private void Idle(Character chester) {
            // On update counts that are multiples of 50, it flips a coin between attacking and
            // walking; an attack then gets a second coin flip, where 1 is the hand attack and 2 is
            // the jump attack.
            if (iUpdateCounter % 50 == 0)
            {
                iActionCounter = 0;
                int iRand = Global.random.Next(2);
                if (iRand == 1)//Attack
                {
                    FaceCharacter(chester);

                    iRand = Global.random.Next(2);
                    iRand++;

                    strState = "Attacking";
                    if (iRand == 1)
                    {
                        LaunchAttack("HandAttack");
                    }
                    else if (iRand == 2)
                    { LaunchAttack("JumpAttack"); }
                }
                else//Move
                {
                    strState = "Moving";
                    SetSprite("MoveStart");
                }
            }
        }

        private void FaceCharacter(Character chester)
        {
            // Uses the same centre comparison as Move but only sets the sprite flip, leaving speed
            // unchanged.
            if (Image.Location.X + Image.FrameWidth / 2 > chester.Image.Location.X - Global.levelOffset.X)
                Image.Effect = SpriteEffects.None;
            else
                Image.Effect = SpriteEffects.FlipHorizontally;
        }

        public override void Draw(SpriteBatch spriteBatch, Color cOverlay)
        {
            // Drawing is left entirely to the base class.
            base.Draw(spriteBatch, cOverlay);
        }
    }//end class
}//end namespace
