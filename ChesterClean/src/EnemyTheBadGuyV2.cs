/*
 * Second boss form driven by a string state machine in SpecialUpdate. Intro drops it onto a
 * platform and refills its life bar, and Idle chooses every 50 ticks between a walk and one of two
 * attacks. Moving paces between the edges of the platform it landed on, Attacking steps a timed
 * animation and fires one volley, and Death plays a timed explosion sequence. iActionCounter,
 * iUpdateCounter and iMovementCounter time the states and are zeroed on transitions, and SetSprite
 * calls restart the matching sprite row. When the death sequence ends, it drops an item and spawns
 * the next form above itself.
 */
#region Using Statements
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

using ChesterClean;
#endregion

namespace ChesterClean
{
    /// <summary>
    /// The second form of the bad guy boss.
    /// </summary>
    public class EnemyTheBadGuyV2 : EnemyBoss
    {
        /// <summary>
        /// Kept in step with Image.Effect: 3 goes with SpriteEffects.None and 1 with
        /// FlipHorizontally. CheckTurn flips only when the stored value matches the edge being
        /// crossed.
        /// </summary>
        private int iDirection = 3; // 3 is left, 1 is right.
        /// <summary>
        /// Set on landing to the platform's left edge minus 5 px.
        /// </summary>
        private int iPlatStart = 0; // The x position of the left side of the platform.
        private int iPlatEnd = 0; // The x position of the right side of the platform.
        /// <summary>
        /// Whole pixels per tick: 3 times Global.fEnemySpeed, truncated, so 1.5 gives 4.
        /// </summary>
        private int iSpeed = 0; // The speed at which he moves.
        /// <summary>
        /// Counts calls to Die: 0 means the sequence has not started, and 180 ends it.
        /// </summary>
        private int iDeathCounter = 0; // Death counter.

        private bool bMoving = false;
        /// <summary>
        /// True until CheckPlatforms finds a landing; Fall does nothing while it is false.
        /// </summary>
        private bool bFalling = true;

        #region Constructor
        /// <summary>
        /// Creates a new instance of the boss class.
        /// </summary>
        /// <param name="v2Location">The location of the boss.</param>
        public EnemyTheBadGuyV2(Vector2 v2Location) : base(v2Location, false)
        {
            Image = new Sprite(Game1.t2Enemies["theBadGuyV2"], v2Location, 256, 256, 0, 0, 0.0025f);
            Save = false;
            bInvincible = true;
            Type = "theBadGuyV2";
            ElementType = 0;

            iActionDelay = 0;

            Image.FrameLast = 2;
            Image.FrameDelay = 5;

            iSpeed = (int)(3f * Global.fEnemySpeed);
            iMovementBase = 65;

            // 72 life; FillLife adds 4 per step, so the intro refill takes 18 steps.
            iStartLife = 36 * 2;

            spLifeIcon = new Sprite(Game1.t2Enemies["theBadGuy"], new Vector2(1080, 110), 256, 256, 7, 0, 0);
            spLifeIcon.Scrolling = false;

            spLifeBarFull = new Sprite(Game1.t2Enemies["theBadGuy"], new Vector2(1100, 300), 64, 256, 27, 0, 0.001f);
            spLifeBarFull.Scrolling = false;
            spLifeBarEmpty = new Sprite(Game1.t2Enemies["theBadGuy"], new Vector2(1100, 300), 64, 256, 26, 0, 0.0011f);
            spLifeBarEmpty.Scrolling = false;

            Image.Collide = true;
            Image.CollideHeight = 100;
            Image.CollideWidth = 100;
            Image.Origin = new Vector2(0, 42);

            spImage.ActiveDist = 0;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Run when the boss is killed; plays the death sequence.
        /// </summary>
        /// <param name="chester">Chester, the player object.</param>
        public override void Die(Character chester)
        {
            // The first call (iDeathCounter 0) switches strState to Death. After that
            // SpecialUpdate calls Die on every update, so the counter advances by one per tick.
            Image.Speed = Vector2.Zero;
            Image.Collide = false;

            if (iDeathCounter == 0)
            {
                strState = "Death";
                SetSprite("ChargeForwardAttack");
            }

            iDeathCounter++;
            // Every 8th call spawns two effect-3 bursts at random points around the 256x256
            // frame's centre (Location + Offset + 128); Next(256) - 128 gives -128 to 127 on each
            // axis.
            if (iDeathCounter % 8 == 0)
            {
                int iRandX = Global.random.Next(256) - 128;
                int iRandY = Global.random.Next(256) - 128;
                Game1.AddEffect(3, new Vector2((int)spImage.Location.X + (int)spImage.Offset.X + 128 + iRandX, (int)spImage.Location.Y + (int)spImage.Offset.Y + 128 + iRandY));
                iRandX = Global.random.Next(256) - 128;
                iRandY = Global.random.Next(256) - 128;
                Game1.AddEffect(3, new Vector2((int)spImage.Location.X + (int)spImage.Offset.X + 128 + iRandX, (int)spImage.Location.Y + (int)spImage.Offset.Y + 128 + iRandY));
            }

            // At call 180, after 22 double bursts (calls 8 to 176), it drops an item at the centre
            // and spawns theBadGuyV3 128 px above the frame's top-left. Only then does it run the
            // base death.
            if (iDeathCounter == 180)
            {
                Game1.AddItem(4, 0, new Vector2((int)spImage.Location.X + (int)spImage.Offset.X + 128, (int)spImage.Location.Y + (int)spImage.Offset.Y + 128));
                Game1.AddEnemy("theBadGuyV3", new Vector2((int)spImage.Location.X + (int)spImage.Offset.X, (int)spImage.Location.Y + (int)spImage.Offset.Y - 128), 0f, false);

                base.Die(chester);
            }
        }

        /// <summary>
        /// Resets the boss.
        /// </summary>
        public override void Reset()
        {
            // Returns to Intro with zero life, so FillLife refills the bar from empty and lifts
            // invincibility again once it is full.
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

            Image.FrameLast = 2;
            Image.FrameDelay = 5;
            iDirection = 3;
            iPlatStart = 0;
            iPlatEnd = 0;
            iDeathCounter = 0;

            SetSprite("Idle");

            base.Reset();
        }

        /// <summary>
        /// Launches the given attack.
        /// </summary>
        /// <param name="attack">The name of the attack that should be launched.</param>
        public void LaunchAttack(string attack)
        {
            // Zeroes iActionCounter so the timings in Attacking count from the launch. Any other
            // name changes nothing.
            switch (attack)
            {
                case "ForwardAttack":
                    SetSprite("ChargeForwardAttack");
                    iActionCounter = 0;
                    strState = "Attacking";
                    strAttack = "ForwardAttack";
                    break;
                case "EyeAttack":
                        SetSprite("ChargeEyeAttack");
                        iActionCounter = 0;
                        strState = "Attacking";
                        strAttack = "EyeAttack";
                    break;
            }
        }

        /// <summary>
        /// This function can be overwritten to add additional update logic to the enemy.
        /// </summary>
        /// <param name="chester">Chester, the player object.</param>
        /// <param name="gameTime">Current game timing.</param>
        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            // Incremented before dispatch, so the first Attacking tick after LaunchAttack sees 1.
            iActionCounter++;

            switch (strState)
            {
                // Intro both falls and refills. FillLife moves to Idle once life reaches
                // iStartLife, whether or not the boss has landed.
                case "Intro":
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

            // The base update runs after the state logic on every tick.
            base.SpecialUpdate(chester, gameTime);
        }
        #endregion

        #region Functions

        /// <summary>
        /// Controls attacking functions.
        /// </summary>
        private void Attacking()
        {
            switch (strAttack)
            {
                case "ForwardAttack":
                    // Forward attack: launch sprite at 23, volley at 26, back to Idle at 31. The
                    // volley is enemy bullet type 30, with direction 3 (CharacterBody LEFT) when
                    // unflipped and 1 (RIGHT) when flipped.
                    if (iActionCounter == 23)
                    {
                        SetSprite("LaunchForwardAttack");
                    }
                    else if (iActionCounter == 26)
                    {
                        if (spImage.Effect == SpriteEffects.None)
                            Game1.AddBullets(false, 30, 3, Image.Location + new Vector2(128, 128), Vector2.Zero, 0);
                        else
                            Game1.AddBullets(false, 30, 1, Image.Location + new Vector2(128, 128), Vector2.Zero, 0);
                    }
                    else if (iActionCounter == 31)
                    {
                        strState = "Idle";
                        SetSprite("Idle");
                        iActionCounter = 0;
                    }
                    break;
                case "EyeAttack":
                    // Eye attack has a longer lead: launch at 40, enemy type 31 at 45 from a point
                    // 28 px higher than the forward shot, and Idle at 50.
                    if (iActionCounter == 40)
                    {
                        SetSprite("LaunchEyeAttack");
                    }
                    else if (iActionCounter == 45)
                    {
                        if (spImage.Effect == SpriteEffects.None)
                            Game1.AddBullets(false, 31, 3, Image.Location + new Vector2(128, 100), Vector2.Zero, 0);
                        else
                            Game1.AddBullets(false, 31, 1, Image.Location + new Vector2(128, 100), Vector2.Zero, 0);
                    }
                    else if (iActionCounter == 50)
                    {
                        strState = "Idle";
                        SetSprite("Idle");
                        iActionCounter = 0;
                    }
                    break;
            }
        }

        /// <summary>
        /// Makes the enemy fall.
        /// </summary>
        private void Fall()
        {
            if (bFalling)
            {
                // Drops 15 px per tick, then tests for a platform below.
                Image.Location += new Vector2(0, 15);
                CheckPlatforms();
            }
        }

        /// <summary>
        /// Checks the platforms that the boss is falling onto.
        /// </summary>
        private void CheckPlatforms()
        {
            for (int i = 0; i < Game1.lstActivePlats.Count; i++)
            {
                Platform plat = Game1.lstActivePlats[i];
                // Only active platforms with Solid 0 or 1 can catch the boss.
                if (plat.Image.Active && (plat.Solid == 1 || plat.Solid == 0))
                {
                    Rectangle r = plat.Image.BoundBox();
                    int iResult = Phys.Collide(Image.BoundBox(), r);
                    // A Phys.Collide result of 4 ends the fall. The bFalling test stops a later
                    // platform in the same loop from overriding the first landing.
                    if (iResult == 4 && bFalling)
                    {
                        bFalling = false;
                        // The walking limits are the platform's span widened by 5 px on each side,
                        // and CheckTurn reads them.
                        iPlatStart = (int)(plat.Location.X - 5);
                        iPlatEnd = (int)(plat.Location.X + plat.Size.X + 5);
                        // Snaps the sprite so its top sits 174 px (137 + 37) above the platform's
                        // Y.
                        Image.Location = new Vector2(Image.Location.X, plat.Location.Y - 137 - 37);
                        // Only a landing in the Falling state switches to Idle and fires a
                        // shockwave (enemy type 20). A landing during Intro leaves the state
                        // change to FillLife.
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

        /// <summary>
        /// Fills his health bar up.
        /// </summary>
        private void FillLife()
        {
            if (Life < iStartLife)
            {
                // One step every 8 ticks of iUpdateCounter, so 18 steps of 4 take about 144 ticks
                // from empty. Each step plays a tick sound panned by the screen X.
                if (iUpdateCounter % 8 == 0)
                {
                    Life += 4;
                    UpdateHealthbar();
                    SoundMan.PlaySound(Global.SFX, "tick", (int)(Image.Location.X + Global.levelOffset.X));
                }
            }
            else
            {
                // Once the bar is full, the boss becomes vulnerable and active, and iUpdateCounter
                // restarts so Idle's 50-tick cycle starts fresh.
                Image.ActiveDist = 1;
                Invincible = false;
                strState = "Idle";
                iUpdateCounter = 0;
                SetSprite("Idle");
            }
        }

        /// <summary>
        /// Sets sprites to the appropriate thing.
        /// </summary>
        /// <param name="strSet">The string to set the sprite to.</param>
        private void SetSprite(string strSet)
        {
            // Restarting FrameCounter makes each switch begin its animation from the CurrentFrame
            // set below.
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
                // Moving uses the same row and frames as Idle.
                case "Moving":
                    Image.FrameDelay = 5;
                    Image.CurrentFrame = 1;
                    Image.FrameFirst = 0;
                    Image.FrameLast = 3;
                    Image.RowAnimate = false;
                    Image.CurrentRow = 0;
                    Image.Loop = true;
                    Image.Collide = true;
                    Image.ReverseAnimate = false;
                    break;
                case "ChargeForwardAttack":
                    Image.FrameDelay = 5;
                    Image.CurrentFrame = 0;
                    Image.FrameFirst = 0;
                    Image.FrameLast = 2;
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
                // The eye launch uses frames 2-3 of row 2, the row whose frames 0-1 serve the
                // forward launch.
                case "LaunchEyeAttack":
                    Image.FrameDelay = 5;
                    Image.CurrentFrame = 2;
                    Image.FrameFirst = 2;
                    Image.FrameLast = 3;
                    Image.RowAnimate = false;
                    Image.CurrentRow = 2;
                    Image.Loop = true;
                    Image.Collide = true;
                    Image.ReverseAnimate = false;
                    break;
            }
        }

        /// <summary>
        /// Moves the boss.
        /// </summary>
        /// <param name="chester">Chester, the player object.</param>
        private void Move(Character chester)
        {
            // The walk has two phases counted by iMovementCounter. It starts once the counter
            // reaches iActionDelay (0 here) and stops once it reaches iMovementLength +
            // iActionDelay.
            iMovementCounter++;

            if (iMovementCounter >= iActionDelay && !bMoving)
            {
                bMoving = true;

                // Walk length is the base plus up to half of it: 65 + Next(32), so 65 to 96 ticks.
                iMovementLength = iMovementBase + Global.random.Next(iMovementBase / 2);

                // Heads left when the frame's centre (Location.X + 128) lies right of the player's
                // X less the level offset; otherwise heads right.
                if (Image.Location.X + (Image.FrameWidth / 2) > chester.Image.Location.X - Global.levelOffset.X)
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
            else if (iMovementCounter >= iMovementLength + iActionDelay)
            {
                // Stopping returns to Idle with the counters zeroed and turns the boss to face the
                // player.
                bMoving = false;
                Image.Speed = Vector2.Zero;
                strState = "Idle";
                iUpdateCounter = 0;
                iActionCounter = 0;
                FaceCharacter(chester);
                iMovementCounter = 0;
            }

            if (bMoving)
                CheckMovement(chester);
        }

        /// <summary>
        /// Checks movement to see if the boss should turn around.
        /// </summary>
        /// <param name="chester">Chester, the player character.</param>
        private void CheckMovement(Character chester)
        {
            CheckTurn();
        }

        /// <summary>
        /// Checks to see if the boss should turn around.
        /// </summary>
        private void CheckTurn()
        {
            // Bounces off the stored platform edges using the collision box: (256 - 100) / 2 = 78,
            // so the box spans X + 78 to X + 178. Multiplying Speed by (-1, 1) reverses only the
            // horizontal motion. The direction test stops a second flip while the box is still
            // past the edge.
            int iWidthDiff = (Image.FrameWidth - Image.CollideWidth) / 2;
            if (Image.Location.X + iWidthDiff < iPlatStart && iDirection == 3)
            {
                iDirection = 1;
                Image.Speed *= new Vector2(-1, 1);
                Image.Effect = SpriteEffects.FlipHorizontally;
            }
            else if (Image.Location.X + iWidthDiff + Image.CollideWidth > iPlatEnd && iDirection == 1)
            {
                iDirection = 3;
                Image.Speed *= new Vector2(-1, 1);
                Image.Effect = SpriteEffects.None;
            }
        }

        /// <summary>
        /// Controls idling.
        /// </summary>
        /// <param name="chester">Chester, the player object.</param>
        private void Idle(Character chester)
        {
            // Every 50 ticks, Next(2) chooses an attack on 1 or a walk on 0. An attack then draws
            // Next(2) + 1: 1 gives EyeAttack and 2 gives ForwardAttack. Each attack therefore has
            // a one-in-four chance and the walk one-in-two.
            if (iUpdateCounter % 50 == 0)
            {
                iActionCounter = 0;
                int iRand = Global.random.Next(2);

                if (iRand == 1)
                {
                    FaceCharacter(chester);
                    iRand = Global.random.Next(2);
                    iRand++;
                    strState = "Attacking";
                    if (iRand == 1)
                    {
                        LaunchAttack("EyeAttack");
                    }
                    else
                    {
                        LaunchAttack("ForwardAttack");
                    }
                }
                else
                {
                    strState = "Moving";
                }
            }
        }

        /// <summary>
        /// Faces the boss at the character.
        /// </summary>
        /// <param name="chester">Chester, the player object.</param>
        private void FaceCharacter(Character chester)
        {
            // Uses the same centre-against-player test as Move, with unflipped facing left.
            if (Image.Location.X + (Image.FrameWidth / 2) > chester.Image.Location.X - Global.levelOffset.X)
                Image.Effect = SpriteEffects.None;
            else
                Image.Effect = SpriteEffects.FlipHorizontally;
        }

        #endregion

        #region Draw
        /// <summary>
        /// Draws the boss.
        /// </summary>
        /// <param name="spriteBatch">The sprite batch used to draw the boss.</param>
        /// <param name="cOverlay">The lighting color.</param>
        public override void Draw(SpriteBatch spriteBatch, Color cOverlay)
        {
            base.Draw(spriteBatch, cOverlay);
        }
        #endregion
    }
}
