/*
 * Runs one player character in a side-scrolling platformer: it reads the keyboard and the first
 * gamepad, turns that input into a movement state string, and then moves the character, runs its
 * jump arc, gravity and ladder climbing, and steps its sprite animation against the shared
 * platform list. KeyInput sets direction, delay and animRow. Move switches on the direction
 * KeyInput last set, performs that motion, chooses the frame range Animate uses, and scrolls the
 * world near either screen edge. Collide, Grounded, OnPlat, OnLadder and Drop test small foot
 * points or a 25px wide box against platform rectangles, and Grounded also snaps location.Y onto
 * the platform it lands on. Hit, Heal and Draw share the ouch countdown, which blocks repeat
 * damage and makes the sprite blink red.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Chester2
{
    /// <summary>
    /// Holds all movement, jump, animation and health state for the player; location is static, so
    /// every instance shares one position.
    /// </summary>
    class Character
    {
        /// <summary>
        /// Holds the same List object as Game1.platforms at construction time; if Game1.platforms
        /// were later assigned a new list, this field would keep the old one.
        /// </summary>
        List<Platform> platforms = Game1.platforms;
        /// <summary>
        /// Copied once at construction; it is the distance in pixels from either screen edge at
        /// which Move starts scrolling the world.
        /// </summary>
        int bufferSide = Game1.bufferSide;
        /// <summary>
        /// Top-left corner of the scaled sprite in screen pixels; all hit tests offset from this
        /// point.
        /// </summary>
        public static Vector2 location = new Vector2(START_X, START_Y);
        /// <summary>
        /// Sprite-sheet row: 0 standing, 1 running or climbing, 2 jumping or falling.
        /// </summary>
        int animRow = 0;
        /// <summary>
        /// Animate shows columns animFirst up to but not including animLast.
        /// </summary>
        int animFirst = 0;
        int animLast = 0;
        /// <summary>
        /// Current sprite-sheet column; Animate wraps it and Move increments it.
        /// </summary>
        int frameCounter = 0;
        /// <summary>
        /// Width of the collision box under the character, centred on the scaled sprite; it is also
        /// the right-hand margin used by left-edge scrolling.
        /// </summary>
        const int FEET_WIDTH = 25;
        const int FRAME_WIDTH = 150;
        const int FRAME_HEIGHT = 150;
        const int START_X = 600;
        const int START_Y = 0;
        /// <summary>
        /// Number of Move calls between animation frame advances; a larger value gives a slower
        /// animation.
        /// </summary>
        int delay = STAND_DELAY;
        const int STAND_DELAY = 5;
        const int RUN_DELAY = 3;
        int delayCounter = 0;
        /// <summary>
        /// Animation delay used while the state is "up"; it is set to 1 at the jump peak and
        /// restored to 4 on landing.
        /// </summary>
        int jumpDelay = 4;
        int life = 10;
        /// <summary>
        /// Invulnerability countdown in frames; Hit sets it to 75, Heal lowers it by one, and Draw
        /// blinks the sprite while it is above 0.
        /// </summary>
        int ouch = 0;
        /// <summary>
        /// Frame window for a double press of down, which drops through a platform; see KeyInput.
        /// </summary>
        int downCounter = 0;
        /// <summary>
        /// Group of the platform being dropped through, which Grounded skips; 999999 means no
        /// group.
        /// </summary>
        int ignorePlatDrop = 999999;
        /// <summary>
        /// Group of the platform the current jump started from, which Collide and Grounded skip
        /// until the jump peaks; 999999 means no group.
        /// </summary>
        int ignorePlatJump = 999999;
        /// <summary>
        /// Last probed destination; it is shared by Move, Jump and LadderMove and exposed through
        /// NextLocation.
        /// </summary>
        Vector2 nextLoc = new Vector2(0, 0);
        Rectangle srcBounds = new Rectangle(0, 0, FRAME_WIDTH, FRAME_HEIGHT);
        /// <summary>
        /// Movement state read by Move's switch: stand, left, right, up (jumping), ladderStand,
        /// ladderLeft, ladderRight, ladderUp or ladderDown.
        /// </summary>
        string direction = "stand";
        string facing = "right";
        /// <summary>
        /// Draw scale; the 150px frame becomes 105px, and every hit test uses these scaled sizes.
        /// </summary>
        float scale = 0.7f;
        const float MAX_SPEED = 6f;
        const float MAX_SPEED_LADDER = 3f;
        /// <summary>
        /// Cap on the downward step in Jump: 13 normally, and 20 while down is held in the air.
        /// </summary>
        int maxFallSpeed = 13;
        /// <summary>
        /// Screen Y at which the current jump arc started; the arc is measured from here.
        /// </summary>
        int jumpStart = 0;
        /// <summary>
        /// Number of frames into the jump, which drives the parabola in Jump; 0 means no jump is in
        /// progress.
        /// </summary>
        int jumpCount = 0;
        /// <summary>
        /// Offset from jumpStart that the parabola targets this frame; it is negative above the
        /// start point.
        /// </summary>
        int jumpVelocity = 0;
        int jumpHeight = 0;
        /// <summary>
        /// Vertical step applied this frame during a jump, after the fallDenom division and the
        /// maxFallSpeed cap.
        /// </summary>
        public int fallJump = 0;
        /// <summary>
        /// Horizontal velocity kept as a float; moves use only (int)speed, so values between -1 and
        /// 1 move nothing.
        /// </summary>
        float speed = 0f;
        float curMaxSpeed = 0f;
        float fallGravity = 13f;
        int fallFrames = 0;
        /// <summary>
        /// Divisor on the jump displacement: 2 normally, so the character closes half the gap each
        /// frame, and 1 while down is held.
        /// </summary>
        int fallDenom = 2;
        /// <summary>
        /// Latch that stops a held jump button from starting another jump; it clears only when both
        /// Up and A are released.
        /// </summary>
        bool jumpDisable = false;
        /// <summary>
        /// Set when Jump restarts the arc from button input; it blocks a second restart until
        /// landing clears it.
        /// </summary>
        bool jumpDouble = false;
        bool jumpPeak = false;
        bool downDisable = false;
        bool onLadder = false;

        /// <summary>
        /// Reads input once per frame and changes only state fields: direction, facing, delay,
        /// animRow, the jump latches and the drop-through fields. The actual movement happens later
        /// in Move.
        /// </summary>
        public void KeyInput()
        {
            // Keyboard and gamepad are read together, and either one can trigger each action.
            KeyboardState curState = Keyboard.GetState();
            GamePadState state = GamePad.GetState(PlayerIndex.One);

            // Refreshed first because it decides which of the three input branches below runs.
            onLadder = OnLadder();

            // The P key respawns the character and costs a life, unless the ouch grace period is
            // still running.
            if (curState.IsKeyDown(Keys.P))
            {
                Reset();
                Hit();
            }

            // Releasing every jump input re-arms jumping.
            if (jumpDisable && curState.IsKeyUp(Keys.Up) && state.Buttons.A != ButtonState.Pressed)
                jumpDisable = false;

            // ladders
            if (onLadder)
            {
                // The checks run in sequence and later ones overwrite direction: holding Right and
                // Up ends in "ladderUp" while facing stays "right".
                if (curState.IsKeyDown(Keys.Right) || state.ThumbSticks.Left.X > 0)
                {
                    delay = RUN_DELAY;
                    direction = "ladderRight";
                    facing = "right";
                    animRow = 1;
                }

                if (curState.IsKeyDown(Keys.Left) || state.ThumbSticks.Left.X < 0)
                {
                    delay = RUN_DELAY;
                    direction = "ladderLeft";
                    facing = "left";
                    animRow = 1;
                }

                if (curState.IsKeyDown(Keys.Up) || state.ThumbSticks.Left.Y > 0)
                {
                    delay = RUN_DELAY;
                    direction = "ladderUp";
                    animRow = 1;
                }

                if (curState.IsKeyDown(Keys.Down) || state.ThumbSticks.Left.Y < 0)
                {
                    delay = RUN_DELAY;
                    direction = "ladderDown";
                    animRow = 1;
                }

                // On a ladder only the A button jumps, because the Up key is used for climbing.
                if (!jumpDisable && state.Buttons.A == ButtonState.Pressed)
                {
                    delay = jumpDelay;
                    direction = "up";
                    animRow = 2;
                    jumpDisable = true;
                    jumpPeak = false;
                }

                // Falls back to ladderStand only when the released direction is the current one,
                // so releasing Right while climbing up changes nothing.
                if (curState.IsKeyUp(Keys.Right) && state.ThumbSticks.Left.X <= 0 && direction == "ladderRight")
                {
                    delay = STAND_DELAY;
                    animRow = 0;
                    direction = "ladderStand";
                    facing = "right";
                }

                if (curState.IsKeyUp(Keys.Left) && state.ThumbSticks.Left.X >= 0 && direction == "ladderLeft")
                {
                    delay = STAND_DELAY;
                    animRow = 0;
                    direction = "ladderStand";
                    facing = "left";
                }

                // Vertical stop needs both keys up and the stick Y exactly 0; a slightly tilted
                // stick keeps the climb state.
                if (curState.IsKeyUp(Keys.Up) && curState.IsKeyUp(Keys.Down) && state.ThumbSticks.Left.Y == 0 && (direction == "ladderDown" || direction == "ladderUp"))
                {
                    delay = STAND_DELAY;
                    animRow = 0;
                    direction = "ladderStand";
                }
            }
            // not onLadder
            else if (direction != "up")
            {
                // Left is checked after Right, so when both are held, left wins.
                if (curState.IsKeyDown(Keys.Right) || state.ThumbSticks.Left.X > 0)
                {
                    delay = RUN_DELAY;
                    direction = "right";
                    facing = "right";
                    animRow = 1;
                }

                if (curState.IsKeyDown(Keys.Left) || state.ThumbSticks.Left.X < 0)
                {
                    delay = RUN_DELAY;
                    direction = "left";
                    facing = "left";
                    animRow = 1;
                }

                // Sets jumpPeak false so that Jump starts on the rising half of the arc.
                if (!jumpDisable && (curState.IsKeyDown(Keys.Up) || state.Buttons.A == ButtonState.Pressed))
                {
                    delay = jumpDelay;
                    direction = "up";
                    animRow = 2;
                    jumpDisable = true;
                    jumpPeak = false;
                }

                // Clears the down latch once down is released, so the next press counts as a
                // second press.
                if (downDisable && state.ThumbSticks.Left.Y >= 0 && curState.IsKeyUp(Keys.Down))
                {
                    downDisable = false;
                }

                // press down to drop through one way platform
                if ((curState.IsKeyDown(Keys.Down) || state.ThumbSticks.Left.Y < 0) && downCounter > 0 && !downDisable)
                {
                    // Second press inside the window: when no platform is already being ignored,
                    // Drop stores the group of the one-way platform under the feet. For example, a
                    // press sets downCounter to 20, a release follows, and a press 5 frames later
                    // (counter 15) calls Drop.
                    downCounter = 1;

                    // Drop runs only when nothing is already ignored; presses during an active
                    // drop do not pick a new platform.
                    if (ignorePlatDrop == 999999)
                    {
                        downCounter = 0;
                        ignorePlatDrop = Drop();
                    }

                }
                else if ((curState.IsKeyDown(Keys.Down) || state.ThumbSticks.Left.Y < 0) && !downDisable)
                {
                    // First press opens a 20-frame window and latches until down is released.
                    downDisable = true;
                    downCounter = 20;
                }
                else if (downCounter == 0)
                {
                    // Window expired with no new press, so the dropped platform becomes landable
                    // again in Grounded.
                    ignorePlatDrop = 999999;
                    downCounter = 0;
                    downDisable = false;
                }
                else
                {
                    // Counts the window down one step per call while it is open or while down
                    // stays held.
                    downCounter--;
                }

                // The stick must be back at 0 or pushed left before "right" returns to "stand".
                if (curState.IsKeyUp(Keys.Right) && state.ThumbSticks.Left.X <= 0  && direction == "right")
                {
                    delay = STAND_DELAY;
                    animRow = 0;
                    direction = "stand";
                    facing = "right";
                }

                if (curState.IsKeyUp(Keys.Left) && state.ThumbSticks.Left.X >= 0 && direction == "left")
                {
                    delay = STAND_DELAY;
                    animRow = 0;
                    direction = "stand";
                    facing = "left";
                }
            }
            else // lets control our slow descent control
            {
                // A jump cancels any pending double press of down.
                downCounter = 0;

                // Holding down in mid-air, while not overlapping a solid platform, removes the
                // halving in Jump and raises the cap from 13 to 20, so the character falls faster.
                if ((curState.IsKeyDown(Keys.Down) || state.ThumbSticks.Left.Y < 0) && Collide(location) == 0)
                {
                    fallDenom = 1;
                    maxFallSpeed = 20;
                }
                else
                {
                    fallDenom = 2;
                    maxFallSpeed = 13;
                }

                // Air control changes speed by one unit per call toward curMaxSpeed, and only when
                // the current position overlaps no solid platform.
                if (curState.IsKeyDown(Keys.Right) || state.ThumbSticks.Left.X > 0)
                {
                    if (Collide(location) == 0)
                    {
                        // An analog stick scales the cap: stick X 0.5 gives curMaxSpeed 3. A key
                        // press alone uses the full 6.
                        if (state.ThumbSticks.Left.X != 0)
                            curMaxSpeed = MAX_SPEED * state.ThumbSticks.Left.X;
                        else
                            curMaxSpeed = MAX_SPEED;

                        if (speed < curMaxSpeed)
                            speed++;

                        facing = "right";
                    }
                }

                if (curState.IsKeyDown(Keys.Left) || state.ThumbSticks.Left.X < 0)
                {
                    if (Collide(location) == 0)
                    {
                        // Stick X is negative here, so the negation gives a positive cap: X = -0.5
                        // gives 3, and speed drops until it reaches -3.
                        if (state.ThumbSticks.Left.X != 0)
                            curMaxSpeed = -MAX_SPEED * state.ThumbSticks.Left.X;
                        else
                            curMaxSpeed = MAX_SPEED;

                        if (speed > -curMaxSpeed)
                            speed--;

                        facing = "left";
                    }
                }
            }
        }

        /// <summary>
        /// Advances the character by one frame. It carries the character with a moving platform,
        /// runs the motion for the current direction, steps the animation, and then scrolls the
        /// world if the character is near an edge.
        /// </summary>
        public void Move()
        {
            GamePadState state = GamePad.GetState(PlayerIndex.One);

            // move platforms with player if player is on one that is moving
            int plat = OnPlat(1);
            // OnPlat(1) returns a list index, and that platform's Speed is added so the character
            // rides it.
            if (plat != 999999)
            {
                location.X += platforms[plat].Speed.X;
                location.Y += platforms[plat].Speed.Y;
            }

            switch (direction)
            {
                // Zeroing speed here means no sideways momentum remains when the character leaves
                // the ladder.
                case "ladderStand": // if on ladder and not moving
                    animFirst = 0;
                    animLast = 4;
                    animRow = 0;

                    speed = 0;

                    // When no ladder overlaps the feet any more, the character returns to normal
                    // standing and gravity.
                    if (!OnLadder()) // if we are not on a ladder
                        LeaveLadder();
                    break;
                // All four ladder states share one motion routine; LadderMove reads the input
                // again itself to get both axes.
                case "ladderRight":
                    animFirst = 0;
                    animLast = 10;
                    animRow = 1;

                    LadderMove();
                    break;
                case "ladderLeft":
                    animFirst = 0;
                    animLast = 10;
                    animRow = 1;

                    LadderMove();
                    break;
                case "ladderUp":
                    animFirst = 0;
                    animLast = 10;
                    animRow = 1;

                    LadderMove();
                    break;
                case "ladderDown":
                    animFirst = 0;
                    animLast = 10;
                    animRow = 1;

                    LadderMove();
                    break;
                // SlowDown(3) takes 0.6 off the speed magnitude per frame, so sliding from speed 6
                // to a stop takes about 10 frames.
                case "stand":
                    animFirst = 0;
                    animLast = 4;
                    animRow = 0;

                    SlowDown(3);

                    // The horizontal step applies only if the destination hits no solid platform;
                    // gravity still runs either way.
                    nextLoc = new Vector2(location.X + (int)speed, location.Y);
                    if (Collide(nextLoc) == 0)
                        location.X += (int)speed;
                    Gravity();
                    break;
                case "left":
                    animFirst = 0;
                    animLast = 10;
                    animRow = 1;

                    // Stick X is negative when pushed left, so this cap is positive; keyboard-only
                    // input uses the full MAX_SPEED.
                    if (state.ThumbSticks.Left.X != 0)
                    {
                        curMaxSpeed = -MAX_SPEED * state.ThumbSticks.Left.X;
                    }
                    else
                    {
                        curMaxSpeed = MAX_SPEED;
                    }

                    // Collide my right side
                    if (speed > -curMaxSpeed)
                            speed--;

                    // Truncation toward zero means that while speed is between -1 and 1, the step
                    // is 0px.
                    nextLoc = new Vector2(location.X + (int)speed, location.Y);
                    if (Collide(nextLoc) == 0)
                        location.X += (int)speed; // so we can move by 0.25 when joystick is still moved left
                    // Grounded also snaps location.Y onto the platform top, so this check both
                    // tests and settles the character.
                    if (!Grounded(location))
                            Gravity();
                    break;
                case "right":
                    animFirst = 0;
                    animLast = 10;
                    animRow = 1;

                    if (state.ThumbSticks.Left.X != 0)
                    {
                        curMaxSpeed = MAX_SPEED * state.ThumbSticks.Left.X;
                    }
                    else
                    {
                        curMaxSpeed = MAX_SPEED;
                    }

                    // Collide my right side
                    if (speed < curMaxSpeed)
                            speed++;

                    nextLoc = new Vector2(location.X + (int)speed, location.Y);
                    if (Collide(nextLoc) == 0)
                        location.X += (int)speed; // so we can move by 0.25 when joystick is still moved left
                    if (!Grounded(location))
                            Gravity();
                    break;
                // Jump handles both the horizontal and the vertical movement for this state.
                case "up":
                    Jump();
                    break;
            }

            // Advances the frame once every delay calls: with delay 3, animation steps happen at
            // delayCounter 0, 3, 6 and so on. delayCounter is never reset, so the phase depends on
            // the running total.
            if (delayCounter % delay == 0)
            {
                Animate();
                frameCounter++;
            }

            delayCounter++;

            // Scrolling screen
            if (1280f - location.X < bufferSide)
            {
                // The right edge is at X 1280. Example with bufferSide 300 and location.X 1000:
                // the gap is 280, so the overshoot is 20. scrollX and every platform shift by -20,
                // and location.X becomes 980.
                Game1.scrollX -= (bufferSide - (1280 - (int)location.X));
                for (int i = 0; i < platforms.Count; i++)
                {
                    // Each platform gets the same horizontal shift together with the current
                    // Game1.scrollY.
                    platforms[i].Scroll(-(bufferSide - (1280 - (int)location.X)), Game1.scrollY);
                }
                location.X -= (bufferSide - (1280f - location.X));
            }
            else if (location.X + FEET_WIDTH < bufferSide)
            {
                // The left test uses the right side of the foot box, location.X + 25, and the
                // world shifts right by the amount that box is inside the buffer.
                Game1.scrollX += bufferSide - ((int)location.X + FEET_WIDTH);
                for (int i = 0; i < platforms.Count; i++)
                {
                    platforms[i].Scroll(bufferSide - ((int)location.X + FEET_WIDTH), Game1.scrollY);
                }
                location.X += (bufferSide - (location.X + FEET_WIDTH));
            }
        }

        /// <summary>
        /// Wraps frameCounter back to animFirst once it reaches animLast, so animLast is exclusive:
        /// the range 0 to 10 shows columns 0 to 9. It then points srcBounds at that column and
        /// animRow.
        /// </summary>
        private void Animate()
        {
            if (frameCounter >= animLast)
                frameCounter = animFirst;
            srcBounds.X = frameCounter * FRAME_WIDTH;
            srcBounds.Y = animRow * FRAME_HEIGHT;
        }

        /// <summary>
        /// Each of the i steps moves speed 0.2 toward zero without clamping, so speed settles
        /// within 0.2 of zero, which (int) truncation turns into no movement.
        /// </summary>
        private void SlowDown(int i)
        {
            for (int n = 0; n < i; n++)
            {
                if (speed < 0)
                    speed += 0.2f;
                else if (speed > 0)
                    speed -= 0.2f;
            }
        }

        // vertical Acceleration for player's jump, started and stopped
        // by the physics of collisions
        public void Jump()
        {   
            // Runs once per Move call while direction is "up". The vertical target comes from a
            // parabola over jumpCount, and Collide and Grounded decide whether the step is taken,
            // cut short, or ends the jump.
            KeyboardState curState = Keyboard.GetState();
            GamePadState state = GamePad.GetState(PlayerIndex.One);

            // The height parameter is fixed at 10 on every call; the parabola below depends on it.
            jumpHeight = 10;

            // A fresh jump press restarts the arc from the current height once per airborne
            // period, because jumpDouble blocks further restarts until landing.
            if ((curState.IsKeyDown(Keys.Up) || state.Buttons.A == ButtonState.Pressed) && !jumpDisable && !jumpDouble)
            {
                jumpStart = (int)location.Y;
                jumpCount = 0;
                jumpPeak = false;
                jumpDouble = true;
                jumpDisable = true;
            }

            // slow down up press jump
            if (!jumpPeak)
            {
                // Rising shows columns from animFirst to 3; after the peak, columns 7 and 8 loop.
                animLast = 4;
            }
            else
            {
                animFirst = 7;
                animLast = 9;
            }

            // First frame of the arc: the one-way platform under the feet is recorded so that
            // Collide and Grounded ignore it while rising. Drop gives 999999 for any other kind of
            // platform.
            if (jumpCount == 0)
            {
                ignorePlatJump = Drop();
                jumpStart = (int)location.Y;
                jumpCount++;
            }

            // Each factor is truncated before it is squared: v = (int)(0.75c - 10)^2 - 100. For c
            // = 1, (int)(-9.25) = -9, giving 81 - 100 = -19. For c = 13 and 14, v = -100, the
            // highest point. At c = 27, v returns to 0, the starting height.
            jumpVelocity = (int)(jumpCount * (0.75) - jumpHeight) * (int)(jumpCount * (0.75) - jumpHeight) - jumpHeight * jumpHeight;

            if (!jumpPeak)
            {
                // Compares the unscaled curve (c - 10)^2 - 100 at c - 1 and at c. At c = 10, 1 > 0
                // holds and the character is still rising. At c = 11, 0 > 1 fails, so jumpPeak
                // flips, the ignored take-off platform becomes solid again, and the frame jumps to
                // column 3.
                if (!(((jumpCount - 1 - jumpHeight)) * (jumpCount - 1 - jumpHeight) - jumpHeight * jumpHeight > (jumpCount - jumpHeight) * (jumpCount - jumpHeight) - jumpHeight * jumpHeight))
                {
                    ignorePlatJump = 999999;
                    jumpPeak = true;
                    frameCounter = 3;
                    jumpDelay = 1;
                }
            }

            // The character closes only part of the gap to jumpStart + v each frame, and integer
            // division truncates toward zero. Example: jumpStart 400, location.Y 400, v = -19
            // gives -19 / 2 = -9, so it rises 9px. Only downward steps are capped.
            fallJump = (jumpVelocity + jumpStart - (int)location.Y) / fallDenom;
            if (fallJump >= maxFallSpeed)
                fallJump = maxFallSpeed;

            nextLoc = new Vector2(location.X + (int)speed, location.Y + fallJump);

            // Collide returns 0 for no hit, 1 or 2 when one bottom corner overlaps, 3 when the
            // whole foot box is inside a platform's span, and 4 when both a full and a partial
            // overlap occur.
            int ground = Collide(nextLoc);

            if (ground != 0)
            {
                // With code 4 the character does not move this frame; jumpCount advances here and
                // again below, so the arc skips ahead two steps.
                if (ground == 4)
                {
                    nextLoc = new Vector2(location.X, location.Y); // don't control move on y axis or x axis, just stop all together

                    // if I get stopped by an object, my jump starts over
                    jumpCount++;
                }
                else if (ground == 1 || ground == 2)
                {
                    // One corner is blocked: horizontal motion is dropped and the vertical step
                    // still applies.
                    location = new Vector2(location.X, location.Y + fallJump); // stop moving on x axis, move down on y, using fallJump

                    nextLoc = new Vector2(location.X, location.Y + fallJump);
                }
                else
                {
                    // Full overlap: horizontal motion is kept and the vertical step is cancelled.
                    location = new Vector2(location.X + (int)speed, location.Y); // move on x, but stop movement on y axis
                    nextLoc = new Vector2(location.X + (int)speed, location.Y);
                }

                jumpCount++;

                // The landing test runs on the resolved position; a hit also snaps location.Y onto
                // that platform.
                if (Grounded(nextLoc))
                {
                    // Landing resets every jump field. LeaveLadder and the branch below use the
                    // same block, so all three must stay consistent.
                    direction = "stand";
                    delay = STAND_DELAY;
                    animRow = 0;
                    frameCounter = 0;
                    jumpCount = 0;
                    jumpVelocity = 0;
                    jumpHeight = 10;
                    jumpPeak = false;
                    jumpDouble = false;
                    jumpDelay = 4;
                }
            }
            else if (!Grounded(nextLoc))
            {
                // Nothing is in the way and there is no support, so the full diagonal step is
                // taken.
                location = new Vector2(location.X + (int)speed, location.Y + fallJump);
                jumpCount++;
            }
            else if (jumpPeak)
            {
                // After the peak, a clear path that is supported means the character has landed.
                direction = "stand";
                delay = STAND_DELAY;
                animRow = 0;
                frameCounter = 0;
                jumpCount = 0;
                jumpVelocity = 0;
                jumpHeight = 10;
                jumpPeak = false;
                jumpDouble = false;
                jumpDelay = 4;
            }
            else Gravity();
        }

        // Going down through one way platform
        private int Drop()
        {
            // Finds the first platform, in list order, whose rectangle contains a foot point, and
            // returns its Group only if its Solid is 0. Otherwise, or when no platform matches, it
            // returns 999999.
            int group = 999999;
            int i = 0;
            for (int n = 0; n < platforms.Count; n++)
            {
                // Foot points with scale 0.7 are (location.X + 40, location.Y + 110) and
                // (location.X + 92.5, location.Y + 115), just below the 105px sprite. The third
                // test covers a platform narrower than the span between the two points.
                Vector2 characterFeet = new Vector2(location.X + (scale * FRAME_WIDTH - FEET_WIDTH) / 2, location.Y + scale * FRAME_HEIGHT + 5);
                Vector2 characterFeetRight = new Vector2(location.X + (scale * FRAME_WIDTH / 2 + (scale * FRAME_WIDTH - FEET_WIDTH) / 2), characterFeet.Y + 5);
                Vector2 platformTopLeft = new Vector2(platforms[n].Location.X, platforms[n].Location.Y);
                Vector2 platformTopRight = new Vector2(platforms[n].Location.X + platforms[n].Size.X, platforms[n].Location.Y);
                Vector2 platformBottomLeft = new Vector2(platforms[n].Location.X, platforms[n].Location.Y + platforms[n].Size.Y);
                Vector2 platformBottomRight = new Vector2(platformTopRight.X, platformBottomLeft.Y);

                if ((characterFeet.X > platformTopLeft.X && characterFeet.X < platformTopRight.X && characterFeet.Y > platformTopLeft.Y && characterFeet.Y < platformBottomLeft.Y) || // feet
                (characterFeetRight.X > platformTopLeft.X && characterFeetRight.X < platformTopRight.X && characterFeetRight.Y > platformTopLeft.Y && characterFeetRight.Y < platformBottomRight.Y) || // character crouched or current platform too small to touch feet
                (characterFeet.X < platformTopLeft.X && characterFeetRight.X > platformTopRight.X && characterFeet.Y > platformTopLeft.Y && characterFeet.Y < platformBottomLeft.Y)) // character is bigger than current platform
                {
                    group = platforms[n].Group;
                    i = n;
                    // Setting n past the end stops the loop, so with overlapping platforms the
                    // earlier list entry wins.
                    n = platforms.Count;
                }
            }

            if (group == 999999) return 999999;
            else if (platforms[i].Solid == 0) return group;
            else return 999999;
        }

        // Returns the group number of the platform the player is on
        // Returns index of platform in platforms list if type == 1;
        private int OnPlat(int type)
        {
            // Uses the same foot-point test as Drop. It returns the matching platform's list index
            // when type is 1, its Group for any other type, and 999999 when nothing matches.
            int group = 999999;
            int j = 0;

            for (int n = 0; n < platforms.Count; n++)
            {
                Vector2 characterFeet = new Vector2(location.X + (scale * FRAME_WIDTH - FEET_WIDTH) / 2, location.Y + scale * FRAME_HEIGHT + 5);
                Vector2 characterFeetRight = new Vector2(location.X + (scale * FRAME_WIDTH / 2 + (scale * FRAME_WIDTH - FEET_WIDTH) / 2), characterFeet.Y + 5);
                Vector2 platformTopLeft = new Vector2(platforms[n].Location.X, platforms[n].Location.Y);
                Vector2 platformTopRight = new Vector2(platforms[n].Location.X + platforms[n].Size.X, platforms[n].Location.Y);
                Vector2 platformBottomLeft = new Vector2(platforms[n].Location.X, platforms[n].Location.Y + platforms[n].Size.Y);
                Vector2 platformBottomRight = new Vector2(platformTopRight.X, platformBottomLeft.Y);

                if ((characterFeet.X > platformTopLeft.X && characterFeet.X < platformTopRight.X && characterFeet.Y > platformTopLeft.Y && characterFeet.Y < platformBottomLeft.Y) || // feet
                (characterFeetRight.X > platformTopLeft.X && characterFeetRight.X < platformTopRight.X && characterFeetRight.Y > platformTopLeft.Y && characterFeetRight.Y < platformBottomRight.Y) || // character crouched or current platform too small to touch feet
                (characterFeet.X < platformTopLeft.X && characterFeetRight.X > platformTopRight.X && characterFeet.Y > platformTopLeft.Y && characterFeet.Y < platformBottomLeft.Y)) // character is bigger than current platform
                {
                    group = platforms[n].Group;
                    j = n;
                    n = platforms.Count;
                }
            }

            if (group == 999999) return 999999;
            else
            {
                if (type == 1)
                    return j;
                else
                    return group;
            }
                
        }
    
        /// <summary>
        /// Reports whether the feet overlap any platform whose Solid is 2, which the ladder states
        /// treat as a ladder.
        /// </summary>
        public bool OnLadder()
        {
            bool ladder = false;
            GamePadState state = GamePad.GetState(PlayerIndex.One);

            // While jumping, a ladder is grabbed only if the stick is pushed up; the keyboard is
            // not read here, so a keyboard jump passes through ladders.
            if (direction == "up" && state.ThumbSticks.Left.Y <= 0)
                return false;

            for (int n = 0; n < platforms.Count; n++)
            {
                Vector2 characterFeet = new Vector2(location.X + (scale * FRAME_WIDTH - FEET_WIDTH) / 2, location.Y + scale * FRAME_HEIGHT + 5);
                Vector2 characterFeetRight = new Vector2(location.X + (scale * FRAME_WIDTH / 2 + (scale * FRAME_WIDTH - FEET_WIDTH) / 2), characterFeet.Y + 5);
                Vector2 platformTopLeft = new Vector2(platforms[n].Location.X, platforms[n].Location.Y);
                Vector2 platformTopRight = new Vector2(platforms[n].Location.X + platforms[n].Size.X, platforms[n].Location.Y);
                Vector2 platformBottomLeft = new Vector2(platforms[n].Location.X, platforms[n].Location.Y + platforms[n].Size.Y);
                Vector2 platformBottomRight = new Vector2(platformTopRight.X, platformBottomLeft.Y);

                // if character is touching a ladder
                if ((characterFeet.X > platformTopLeft.X && characterFeet.X < platformTopRight.X && characterFeet.Y > platformTopLeft.Y && characterFeet.Y < platformBottomLeft.Y) || // feet
                (characterFeetRight.X > platformTopLeft.X && characterFeetRight.X < platformTopRight.X && characterFeetRight.Y > platformTopLeft.Y && characterFeetRight.Y < platformBottomRight.Y) || // character crouched or current platform too small to touch feet
                (characterFeet.X < platformTopLeft.X && characterFeetRight.X > platformTopRight.X && characterFeet.Y > platformTopLeft.Y && characterFeet.Y < platformBottomLeft.Y)) // character is bigger than current platform
                {
                    // Only Solid 2 platforms count; other overlapping platforms are skipped and
                    // the search continues.
                    if (platforms[n].Solid == 2)
                    {
                        ladder = true;
                        n = platforms.Count;
                    }
                }

            }

            return ladder;
        }

        // Checks that nextLoc (usually where the character moves to next) has at least 25px of 
        // it's feet within a platform. Will return int as a specific collision. If 3 (full collision bot)
        // when jumping, it must check top side to see if it's colliding on the bottom left and right of the character
        public int Collide(Vector2 nextLoc)
        {
            // Tests only platforms whose Solid is 1 and whose Group is not the jump's take-off
            // group. The flags gather results across every platform before the priority order
            // below picks one code.
            int res = 0;
            int full = 0;
            int left = 0;
            int right = 0;     

            for (int n = 0; n < platforms.Count; n++)
            {
                // Standard platform we are checking if the character is colliding with
                // Ignore platform the character just jumped off (if jumping and the character is still on the platform)
                if (platforms[n].Solid == 1 && platforms[n].Group != ignorePlatJump) 
                {
                    // The box is 25px wide, from nextLoc.X + 40 to + 65, and spans the full 105px
                    // height from nextLoc.Y down.
                    Vector2 characterTopLeft = new Vector2(nextLoc.X + (scale * FRAME_WIDTH - FEET_WIDTH) / 2, nextLoc.Y);
                    Vector2 characterTopRight = new Vector2(characterTopLeft.X + FEET_WIDTH, characterTopLeft.Y);
                    Vector2 characterBottomLeft = new Vector2(characterTopLeft.X, nextLoc.Y + scale * FRAME_HEIGHT);
                    Vector2 characterBottomRight = new Vector2(characterTopLeft.X + FEET_WIDTH, characterBottomLeft.Y);

                    Vector2 platformTopLeft = new Vector2(platforms[n].Location.X, platforms[n].Location.Y);
                    Vector2 platformTopRight = new Vector2(platforms[n].Location.X + platforms[n].Size.X, platforms[n].Location.Y);
                    Vector2 platformBottomLeft = new Vector2(platforms[n].Location.X, platforms[n].Location.Y + platforms[n].Size.Y);
                    Vector2 platformBottomRight = new Vector2(platformTopRight.X, platformBottomLeft.Y);

                    if ((characterBottomLeft.X > platformTopLeft.X && characterBottomLeft.X < platformTopRight.X && characterBottomLeft.Y > platformTopLeft.Y && characterBottomLeft.Y < platformBottomLeft.Y) || // feet
                    (characterBottomRight.X > platformTopLeft.X && characterBottomRight.X < platformTopRight.X && characterBottomRight.Y > platformTopLeft.Y && characterBottomRight.Y < platformBottomRight.Y) || // character crouched or current platform too small to touch feet
                    (characterBottomLeft.X < platformTopLeft.X && characterBottomRight.X > platformTopRight.X && characterBottomLeft.Y > platformTopLeft.Y && characterBottomLeft.Y < platformBottomLeft.Y) || // character is bigger than current platform
                    (characterTopLeft.Y < platformTopLeft.Y && characterTopLeft.Y < platformBottomLeft.Y && characterTopLeft.X > platformBottomLeft.X && characterTopLeft.X < platformBottomRight.X) || // top bounds hit platform on left side
                    (characterTopRight.Y < platformTopLeft.Y && characterTopRight.Y < platformBottomLeft.Y && characterTopRight.X > platformBottomLeft.X && characterTopRight.X < platformBottomRight.X) || // top bounds hit platform on right side
                    (characterTopLeft.X < platformBottomLeft.X && characterTopRight.X > platformBottomRight.X && characterTopLeft.Y > platformTopLeft.Y && characterTopLeft.Y < platformBottomLeft.Y)) // top bounds wider than current platform
                    {
                        // The overlap counts only if the box bottom is more than 20px below the
                        // platform top; shallower contact is left to Grounded, which treats it as
                        // standing.
                        if (characterBottomLeft.Y > platformTopLeft.Y + 20)
                        {
                            // Both bottom corners inside the platform's X span set full; otherwise
                            // whichever single corner is inside sets left or right.
                            if (characterBottomLeft.X > platformBottomLeft.X && characterBottomLeft.X < platformBottomRight.X && characterBottomRight.X > platformBottomLeft.X && characterBottomRight.X < platformBottomRight.X)
                                full = 1;
                            else if (characterBottomLeft.X > platformBottomLeft.X && characterBottomLeft.X < platformBottomRight.X)
                                left = 1;
                            else if (characterBottomRight.X > platformBottomLeft.X && characterBottomRight.X < platformBottomRight.X)
                                right = 1;
                        }
                    }
                }
            }

            // A full overlap combined with a one-corner overlap from any platform gives 4; after
            // that the order of precedence is full, left, right.
            if ((left == 1 || right == 1) && full == 1)
                res = 4;
            else if (full == 1)
                res = 3; // collide on bottom of platform (player is jumping)
            else if (left == 1)
                res = 1; // collide with existing platform (player is falling)
            else if (right == 1)
                res = 2;

            return res;
        }

        // Check if player is grounded on any platform, or in the air
        public bool Grounded(Vector2 nextLoc)
        {
            // Skips both ignored groups. It reports ground only when the feet are within 20px
            // below a platform top and the character is either not jumping or past the peak, so
            // rising jumps pass through platforms from below.
            bool ground = false;

            for (int n = 0; n < platforms.Count; n++)
            {
                if (platforms[n].Group != ignorePlatDrop && platforms[n].Group != ignorePlatJump)
                {
                    Vector2 characterTopLeft = new Vector2(nextLoc.X + (scale * FRAME_WIDTH - FEET_WIDTH) / 2, nextLoc.Y);
                    Vector2 characterTopRight = new Vector2(characterTopLeft.X + FEET_WIDTH, characterTopLeft.Y);
                    Vector2 characterBottomLeft = new Vector2(characterTopLeft.X, nextLoc.Y + scale * FRAME_HEIGHT);
                    Vector2 characterBottomRight = new Vector2(characterTopLeft.X + FEET_WIDTH, characterBottomLeft.Y);
                    Vector2 platformTopLeft = new Vector2(platforms[n].Location.X, platforms[n].Location.Y);
                    Vector2 platformTopRight = new Vector2(platforms[n].Location.X + platforms[n].Size.X, platforms[n].Location.Y);
                    Vector2 platformBottomLeft = new Vector2(platforms[n].Location.X, platforms[n].Location.Y + platforms[n].Size.Y);
                    Vector2 platformBottomRight = new Vector2(platformTopRight.X, platformBottomLeft.Y);

                    if ((characterBottomLeft.X > platformTopLeft.X && characterBottomLeft.X < platformTopRight.X && characterBottomLeft.Y > platformTopLeft.Y && characterBottomLeft.Y < platformBottomLeft.Y) || // feet
                    (characterBottomRight.X > platformTopLeft.X && characterBottomRight.X < platformTopRight.X && characterBottomRight.Y > platformTopLeft.Y && characterBottomRight.Y < platformBottomRight.Y) || // character crouched or current platform too small to touch feet
                    (characterBottomLeft.X < platformTopLeft.X && characterBottomRight.X > platformTopRight.X && characterBottomLeft.Y > platformTopLeft.Y && characterBottomLeft.Y < platformBottomLeft.Y)) // character is bigger than current platform
                    {
                        if (jumpCount == 0)
                        {
                            if (characterBottomLeft.Y < platformTopLeft.Y + 20)
                            {
                                n = platforms.Count;
                                // Even when called with a probe position, this moves the real
                                // location: a platform top at 500 sets location.Y to 395.
                                location.Y = platformTopLeft.Y - (scale * FRAME_HEIGHT);
                                ground = true;
                            }
                        }
                        else
                        {
                            if (jumpPeak)
                            {
                                if (characterBottomLeft.Y < platformTopLeft.Y + 20)
                                {
                                    n = platforms.Count;
                                    location.Y = platformTopLeft.Y - (scale * FRAME_HEIGHT); // this is support platform for chracter
                                    ground = true;
                                }
                            }
                        }
                    }
                    else  // not standing on any platform
                    {
                        // ground is set true only together with ending the loop, so this reset
                        // cannot undo a landing that was already found.
                        ground = false;
                    }
                }
            }

            return ground;
        }

        /// <summary>
        /// Returns from a ladder state to standing with a clean jump state, then applies one
        /// gravity step so the character drops if nothing supports it.
        /// </summary>
        private void LeaveLadder()
        {
            direction = "stand";
            delay = STAND_DELAY;
            animRow = 0;
            frameCounter = 0;
            jumpCount = 0;
            jumpVelocity = 0;
            jumpHeight = 10;
            jumpPeak = false;
            jumpDouble = false;
            jumpDelay = 4;

            Gravity();
        }

        /// <summary>
        /// Resets the jump fields on every climbing frame so that a jump from the ladder starts a
        /// fresh arc.
        /// </summary>
        private void LadderMove()
        {
            KeyboardState curState = Keyboard.GetState();
            GamePadState state = GamePad.GetState(PlayerIndex.One);

            jumpCount = 0;
            jumpVelocity = 0;
            jumpHeight = 10;
            jumpPeak = false;
            jumpDouble = false;
            jumpDelay = 4;
            float x = 0f;
            float y = 0f;

            // Stick Y is positive when pushed up while screen Y grows downward, hence the
            // negation: stick (0.5, 0.5) gives x = 3 and y = -3.
            if (state.ThumbSticks.Left.X != 0)
                x = MAX_SPEED * state.ThumbSticks.Left.X;
            if (state.ThumbSticks.Left.Y != 0)
                y = MAX_SPEED * -state.ThumbSticks.Left.Y;
            // Keys are checked after the stick and overwrite it at full speed 6.
            if (curState.IsKeyDown(Keys.Right))
                x = MAX_SPEED;
            if (curState.IsKeyDown(Keys.Left))
                x = -MAX_SPEED;
            if (curState.IsKeyDown(Keys.Up))
                y = -MAX_SPEED;
            if (curState.IsKeyDown(Keys.Down))
                y = MAX_SPEED;

            nextLoc = new Vector2(location.X + (int)x, location.Y + (int)y);

            // The move is all or nothing: if the target overlaps a solid platform, neither axis
            // moves.
            if (Collide(nextLoc) == 0)
            {
                location.X += (int)x;
                location.Y += (int)y;
            }

            // if no longer on ladder, fall or jump like normal
            if (!OnLadder())
                LeaveLadder();
        }

        /// <summary>
        /// Probes half a fall step (6.5px) below the current position; if there is no support, the
        /// character drops 13px. With the stick pushed below -0.5, the drop is 13 times the stick
        /// magnitude, for example 9.75px at -0.75.
        /// </summary>
        private void Gravity()
        {
            Vector2 nextLoc = new Vector2(location.X, location.Y + fallGravity / 2);
            if (!Grounded(nextLoc))
            {
                GamePadState state = GamePad.GetState(PlayerIndex.One);

                if (state.ThumbSticks.Left.Y < -0.5)
                    location.Y += fallGravity * (-1 * state.ThumbSticks.Left.Y);
                else
                    location.Y += fallGravity;

                // change animation to show inability to jump
                if (fallFrames >= 3)
                {
                    // After 3 consecutive airborne frames, row 2 columns 0 to 3 play; any
                    // supported frame sets the count back to 0.
                    animRow = 2;
                    animFirst = 0;
                    animLast = 4;
                }

                fallFrames++;
            }
            else
            {
                fallFrames = 0;
            }
        }

        /// <summary>
        /// Respawns at START_X shifted by the current scrollX and at Y equal to scrollY, and clears
        /// direction and the jump latches.
        /// </summary>
        public void Reset()
        {
            location = new Vector2(START_X + Game1.scrollX, Game1.scrollY);
            direction = "stand";
            jumpDisable = false;
            jumpDouble = false;
            jumpCount = 0;
        }

        public int JumpVelocity()
        {
            return jumpVelocity;
        }

        public string Direction()
        {
            return direction;
        }

        public string Facing()
        {
            return facing;
        }

        public int AnimRow()
        {
            return animRow;
        }

        public int JumpCount()
        {
            return jumpCount;
        }

        public bool JumpPeak()
        {
            return jumpPeak;
        }

        public int Life()
        {
            return life;
        }

        public int DownCounter()
        {
            return downCounter;
        }

        /// <summary>
        /// Returns the drop-through group only, not the jump take-off group.
        /// </summary>
        public int IgnorePlat()
        {
            return ignorePlatDrop;
        }

        /// <summary>
        /// Damage applies only when the grace counter is 0, and then 75 Heal calls must pass before
        /// the next hit counts.
        /// </summary>
        public void Hit() // character got hit
        {
            if (ouch == 0)
            {
                life--;
                ouch = 75;
            }
        }

        /// <summary>
        /// Lowers the grace counter by one per call and stops at 0.
        /// </summary>
        public void Heal() // character still hasn't gotten hit
        {
            if (ouch > 0)
                ouch--;
        }

        public int FrameCount()
        {
            return frameCounter;
        }

        /// <summary>
        /// Returns the last jump step, fallJump, not the gravity fall amount.
        /// </summary>
        public int FallSpeed()
        {
            return fallJump;
        }

        public Vector2 NextLocation()
        {
            return nextLoc;
        }

        // Draw player
        public void Draw(SpriteBatch spriteBatch, Texture2D texture)
        {
            // Regular player draw
            if (ouch > 0 && (Game1.counter%10 == 0 || Game1.counter%11 == 0 || Game1.counter%12 == 0))
            {
                if (facing == "right")
                    spriteBatch.Draw(texture, location, srcBounds, Color.Red, 0.0f, new Vector2(0, 0), scale, SpriteEffects.None, 0.01f); // screenLvl2
                else
                    spriteBatch.Draw(texture, location, srcBounds, Color.Red, 0.0f, new Vector2(0, 0), scale, SpriteEffects.FlipHorizontally, 0.01f); // screenLvl2
            }
            else
            {
                if (facing == "right")
                    spriteBatch.Draw(texture, location, srcBounds, Color.White, 0.0f, new Vector2(0, 0), scale, SpriteEffects.None, 0.01f); // screenLvl2
                else
                    spriteBatch.Draw(texture, location, srcBounds, Color.White, 0.0f, new Vector2(0, 0), scale, SpriteEffects.FlipHorizontally, 0.01f); // screenLvl2
            }
            
            // death by gravity
            if (location.Y > 700)
            {
                // Drawing also checks for falling off the level: below Y 700, the character
                // respawns and loses a life, subject to the ouch grace period.
                Reset();
                Hit();
            }
        }

        public void Attack()
        {
            GamePadState state = GamePad.GetState(PlayerIndex.One);

            if (state.Buttons.X == ButtonState.Pressed)
            { }
        }
    }
}
