/*
 * Flies a player character that ignores gravity, moves by acceleration from keys or the
 * directional pad or directly from the analog stick, fires shots with a per-level cooldown, and
 * scrolls the level when it nears screen-edge buffer zones. Each frame Move turns input into
 * v2Speed and passes the next position to CheckMovement. CheckMovement handles off-screen death
 * and platform collisions, truncates the position, then calls CheckBuffer. CheckBuffer shifts the
 * scroll values and moves both levelOffset and the ship by the same amount. v2Speed is shared by
 * Move, the collision checks and SpecialAttack, and Update counts down the attack cooldown.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace ChesterClean
{
    public class CharacterShip : Character
    {
        /// <summary>
        /// Buffer distances in pixels used by CheckBuffer: the right value is compared with the gap
        /// from the 1280-pixel right edge to the ship's X, the left value with the ship's right
        /// side; pressing A swaps 1040 and 240 between them.
        /// </summary>
        int iBufferRight;
        int iBufferLeft;
        int iBufferBottom;
        int iBufferTop;
        /// <summary>
        /// Indexed by CurrentLevel, so CurrentLevel must stay within 0 to 5; the same index picks
        /// the attack delay below.
        /// </summary>
        int[] iMaxSpeed = { 9, 9, 14, 14, 19, 19 };
        /// <summary>
        /// Frames of cooldown after each Attack, counted down in Update; the last level has no
        /// cooldown.
        /// </summary>
        int[] iAttackDelay = { 20, 20, 20, 12, 12, 0 };
        Vector2 v2Speed = Vector2.Zero;
        /// <summary>
        /// Added to the ship's screen position to place the smoke effect; it becomes (130, 64)
        /// while the ship faces left.
        /// </summary>
        Vector2 v2SmokeOffset = new Vector2(5, 64);
        float fAccel = 1;
        int iCounter = 0;
        int iAttackCounter = 0;

        /// <summary>
        /// Places the ship sprite at the origin with a 70 by 35 collision box and a selection
        /// sprite at x = iType * 90 + 80, y -100 (type 2 gives 260); it also renames the passed
        /// texture object to Ship.
        /// </summary>
        public CharacterShip(Texture2D t2Texture, int iType) : 
            base (t2Texture, iType)
        {
            CharId = iType;
            bstPage = 10;
            t2Texture.Name = "Ship";
            strItemId = "Ship";

            LevelRow = 4;
            LevelCol = 0;
            Image = new Sprite(t2Texture, Vector2.Zero, 128, 128, 0, 0, 0.0025f);
            Image.DepthScroll = false;
            Image.Scrolling = false;
            Image.Collide = true;
            Image.CollideWidth = 70;
            Image.CollideHeight = 35;
            Image.FrameLast = 3;
            Image.FrameDelay = 4;
            Image.Speed = Vector2.Zero;
            Image.Origin = new Vector2(5, 0);
            
            LifeIcon = 9;
            NameFrame = 3;
            NameRow = 27;

            UpdateAmmo();
            UpdateAmmoBar();

            // These starting buffers match the unflipped state, and the A toggle in Move restores
            // exactly these values.
            iBufferRight = 1040;
            iBufferLeft = 240;
            iBufferBottom = 250;
            iBufferTop = 250;

            HitSound = "ship_hit";

            SelectPrev = new Sprite(t2Texture, new Vector2((iType * 90) + 80, -100), 128, 128, 0, 0, 0.00000112f);
            SelectPrev.Scrolling = false;

            Image.DrawRave = new Color(254, 254, 254);
        }
        
        /// <summary>
        /// Runs once per frame: fire buttons first, then smoke, then v2Speed from input, the move
        /// itself, and finally the A facing toggle.
        /// </summary>
        public override void Move(ContInput contInput)
        {
            // Attacking functions
            if (contInput.Press("X", false))
                Attack(contInput);
            else if (contInput.Press("Y", false) && Ammo > 0)
                SpecialAttack(contInput);
            else
                Attacked = false;

            // Because iCounter resets at 5, one smoke effect is emitted per five Move calls,
            // placed in screen coordinates by subtracting levelOffset.
            iCounter++;
            // Particles
            if (iCounter == 5)
            {
                Game1.AddEffect(16, Image.Location - Global.levelOffset + v2SmokeOffset);
                iCounter = 0;
            }

            // Digital input is used only while both stick axes are exactly zero; any stick
            // deflection overrides it.
            if (contInput.GamepadState.ThumbSticks.Left.X == 0 && contInput.GamepadState.ThumbSticks.Left.Y == 0)
            {
                // Keyboard and directional pad movement
                if (contInput.PressDir("Up", true))
                {
                    // Speed grows by fAccel per frame up to the level's maximum; on level 2,
                    // holding Up takes 14 frames to go from 0 to -14.
                    if (v2Speed.Y > -iMaxSpeed[CurrentLevel])
                        v2Speed.Y -= fAccel;
                }
                else if (contInput.PressDir("Down", true))
                {
                    if (v2Speed.Y < iMaxSpeed[CurrentLevel])
                        v2Speed.Y += fAccel;
                }
                else
                {
                    // With no vertical key, speed eases back by 1 per frame and snaps to 0 once
                    // within ±1, e.g. 3.5 → 2.5 → 1.5 → 0.5 → 0.
                    if (v2Speed.Y > 1)
                        v2Speed.Y -= 1;
                    else if (v2Speed.Y < -1)
                        v2Speed.Y += 1;
                    else
                        v2Speed.Y = 0;
                }

                if (contInput.PressDir("Left", true))
                {
                    if (v2Speed.X > -iMaxSpeed[CurrentLevel])
                        v2Speed.X -= fAccel;
                }
                else if (contInput.PressDir("Right", true))
                {
                    if (v2Speed.X < iMaxSpeed[CurrentLevel])
                        v2Speed.X += fAccel;
                }
                else
                {
                    if (v2Speed.X > 1)
                        v2Speed.X -= 1;
                    else if (v2Speed.X < -1)
                        v2Speed.X += 1;
                    else
                        v2Speed.X = 0;
                }
            }
            else
            {
                // The stick sets speed directly with no acceleration; Y is negated because stick
                // up is positive while screen Y grows downward, so full tilt up on level 0 gives
                // -9.
                v2Speed = new Vector2(iMaxSpeed[CurrentLevel] * contInput.GamepadState.ThumbSticks.Left.X, -iMaxSpeed[CurrentLevel] * contInput.GamepadState.ThumbSticks.Left.Y);
            }
            
            CheckMovement(Image.Location + v2Speed);

            // Switch buffer if reversed
            if (contInput.Press("A", false))
            {
                // Each press of A mirrors facing and the buffer zones, so scrolling keeps the ship
                // toward the side behind it and leaves room ahead; the smoke moves to the other
                // side too.
                if (Image.Effect == SpriteEffects.None)
                {
                    Image.Effect = SpriteEffects.FlipHorizontally;
                    iBufferLeft = 1040;
                    iBufferRight = 240;
                    v2SmokeOffset = new Vector2(130, 64);
                    SoundMan.PlaySound(Global.SFX, "chester_shipShift");
                }
                else
                {
                    Image.Effect = SpriteEffects.None;
                    iBufferRight = 1040;
                    iBufferLeft = 240;
                    v2SmokeOffset = new Vector2(5, 64);
                    SoundMan.PlaySound(Global.SFX, "chester_shipShiftLR");
                }
            }
        }

        /// <summary>
        /// Target 3 selects row 1 with a slower frame delay of 10; every other target selects row 0
        /// with delay 4.
        /// </summary>
        public override void SetAnimation(int target)
        {
            if (target == 3)
            {
                Image.FrameDelay = 10;
                Image.CurrentRow = 1;
            }
            else
            {
                Image.FrameDelay = 4;
                Image.CurrentRow = 0;
            }
        }

        public override bool Update(GameTime gameTime, ContInput contInput)
        {
            // The cooldown ticks down once per Update, before the base update runs.
            if (iAttackCounter > 0)
                iAttackCounter--;
            return base.Update(gameTime, contInput);
        }

        public override void Attack(ContInput contInput)
        {
            // Nothing happens while the cooldown is running; once it runs, the cooldown restarts
            // even if AddBullets reports that no bullet was fired.
            if(!(iAttackCounter > 0))
            {
                bool bFired = false;
                Vector2 v2LevelOffset = Global.levelOffset;

                // Shots spawn 80 pixels into the sprite when facing right and at Location.X when
                // flipped, 58 pixels down, in screen coordinates.
                if (Image.Effect == SpriteEffects.None)
                    bFired = Game1.AddBullets(true, 1, 1, new Vector2(Image.Location.X + 80 - v2LevelOffset.X, Image.Location.Y - v2LevelOffset.Y + 58), Vector2.Zero, ElementType);
                else
                    bFired = Game1.AddBullets(true, 1, 3, new Vector2(Image.Location.X - v2LevelOffset.X, Image.Location.Y - v2LevelOffset.Y + 58), Vector2.Zero, ElementType);

                Attacked = bFired;
                iAttackCounter = iAttackDelay[CurrentLevel];

                // Play attack sound
                if (bFired)
                    SoundMan.PlaySound(Global.SFX, "chester_attackShip", (int)(Image.Location.X + Global.levelOffset.X));
            }
        }

        public override void SpecialAttack(ContInput contInput)
        {
            bool bFired = false;
            Vector2 v2LevelOffset = Global.levelOffset;
            // Bullet x velocity is a fifth of the ship's current x speed (10 gives 2), and y
            // velocity is 1.
            bFired = Game1.AddBullets(true, 13, 0, new Vector2(Image.Location.X - v2LevelOffset.X + 58, Image.Location.Y - v2LevelOffset.Y + 78), new Vector2(v2Speed.X / 5, 1), ElementType);

            Attacked = bFired;

            // Ammo is spent only when AddBullets reports a shot; base.SpecialAttack runs either
            // way.
            if (Attacked)
            {
                Ammo -= Global.iStyleSpecialCost;
                UpdateAmmo();
            }
            
            base.SpecialAttack(contInput);
        }

        /// <summary>
        /// Tests the ship's current bounding box, not the one at nextLoc, against every active
        /// platform, and cancels an axis only when the ship touches a solid side while moving
        /// toward it.
        /// </summary>
        public override void CheckMovement(Vector2 nextLoc)
        {
            int iCollidedY = 0;
            int iCollidedX = 0;
            int iCollideSide = 0;
            bool bScrollX = true;
            bool bScrollY = true;

            // Determine if it is off the screen
            if (nextLoc.Y > 740 || nextLoc.Y < -150 ||
                nextLoc.X < -120 || nextLoc.X > 1320)
            {
                // Leaving x -120 to 1320 or y -150 to 740 kills the ship; the rest of the method
                // still runs.
                Die();
            }
            
            Rectangle bounds = Image.BoundBox();
            Rectangle platBounds;
            Platform plat;

            for (int i = 0; i < Game1.platforms.Count; i++)
            {
                plat = Game1.platforms[i];
                if (plat.ActivePlat())
                {
                    platBounds = plat.Image.BoundBox();
                    iCollideSide = Phys.Collide(bounds, platBounds);

                    if (iCollideSide != 0)
                    {
                        // A platform with iSolid 5 kills the ship; iSolid 6 switches to the map
                        // state, plays that music, resets the level offset and saves.
                        if (plat.iSolid == 5) Die();
                        else if (plat.iSolid == 6)
                        {
                            SoundMan.PlaySound(Global.Music, "Klockworx");
                            Game1.currentState = Game1.GameState.Map; 
                            Global.levelOffset = Vector2.Zero;
                            Game1.SaveData();
                        }
                        // iSolid 8 and 9 suppress horizontal or vertical scrolling for this move
                        // only, since the flags are local.
                        if (plat.iSolid == 8)
                            bScrollX = false;
                        if (plat.iSolid == 9)
                            bScrollY = false;
                    }

                    if (plat.Solid == 1)
                    {
                        // Side codes 1 and 5 block negative X motion, 2 and 6 positive X, 3
                        // negative Y and 4 positive Y, and only for platforms whose Solid is 1.
                        if (((iCollideSide == 1 || iCollideSide == 5) && v2Speed.X < 0) || ((iCollideSide == 2 || iCollideSide == 6) && v2Speed.X > 0))
                        {
                            iCollidedX = 1;
                        }

                        if ((iCollideSide == 3 && v2Speed.Y < 0) || (iCollideSide == 4 && v2Speed.Y > 0))
                        {
                            iCollidedY = 1;
                        }
                    }

                }
            }
            
            // A blocked axis keeps its current coordinate, so the ship can still slide along the
            // other axis.
            if (iCollidedX == 1)
            {
                nextLoc.X = Image.Location.X;
            }
            
            if (iCollidedY == 1)
            {
                nextLoc.Y = Image.Location.Y;
            }

            // Round
            nextLoc.X = (int)nextLoc.X;
            nextLoc.Y = (int)nextLoc.Y;

            // The stored position is whole pixels truncated toward zero (100.7 → 100, -3.5 → -3)
            // before CheckBuffer compares it with the buffers.
            Image.Location = nextLoc;

        
            CheckBuffer(bScrollX, bScrollY, InfiniteScroll);
        }

        /// <summary>
        /// Scrolls the level when the ship is inside a buffer zone and moves the ship back by the
        /// same step. Without infinite scroll, each step is capped at the overshoot divided by 15
        /// (5 for the bottom), and steps under 2 become 0.
        /// </summary>
        public override void CheckBuffer(bool bScrollX, bool bScrollY, bool bInfiniteScroll)
        {
            int iEndScroll = 5;
            Vector2 v2Change = new Vector2(0, 0);

            // Screen BufferZone Prevention
            if (bScrollX)
            {
                int iScroll;
                // Facing right, scrolling starts once X passes 240: X 300 overshoots by 60, capped
                // to 60 / 15 = 4, so scrollX drops by 4 and the ship shifts 4 left. Overshoots
                // below 30 give a step of 1, which becomes 0.
                if (1280 - Image.Location.X < iBufferRight)
                {
                    //	Scrolling the screen to the right
                    if (!bInfiniteScroll)
                        iEndScroll = (int)((iBufferRight - (1280 - Image.Location.X)) / 15);
                    else
                        iEndScroll = 99999;

                    iScroll = (iBufferRight - (1280 - (int)Image.Location.X));
                    if (iScroll > iEndScroll) iScroll = iEndScroll;
                    if (iScroll < 2) iScroll = 0;

                    Game1.scrollX -= iScroll;
                    v2Change.X = -iScroll;
                }
                else if (Image.Location.X + Image.FrameWidth < iBufferLeft)
                {
                    //	Scrolling the screen to the left
                    if (!bInfiniteScroll)
                        iEndScroll = (int)((iBufferLeft - Image.Location.X) / 15);
                    else
                        iEndScroll = 99999;
                    
                    // Uses the ship's right side; if the frame width is 128 and the buffer 240,
                    // scrolling starts once X falls below 112.
                    iScroll = iBufferLeft - ((int)Image.Location.X + Image.FrameWidth);
                    if (iScroll > iEndScroll) iScroll = iEndScroll;
                    if (iScroll < 2) iScroll = 0;

                    Game1.scrollX += iScroll;
                    v2Change.X = iScroll;
                }
            }
            if (bScrollY)
            {
                int iScroll;
                // Scrolling the screen up
                if (Image.Location.Y < iBufferTop)
                {
                    if (!bInfiniteScroll)
                        iEndScroll = (int)((iBufferTop - Image.Location.Y) / 15);
                    else
                        iEndScroll = 99999;
                    
                    iScroll = iBufferTop - ((int)Image.Location.Y );
                    if (iScroll > iEndScroll) iScroll = iEndScroll;
                    if (iScroll < 2) iScroll = 0;

                    Game1.scrollY -= iScroll;
                    // Unlike the horizontal case, v2Change.Y takes the opposite sign to the change
                    // applied to scrollY.
                    v2Change.Y = iScroll;
                }
                else if (720 - Image.Location.Y < iBufferBottom)
                {
                    //	Scrolling the screen down
                    if (!bInfiniteScroll)
                        iEndScroll = (int)((iBufferBottom - (720 - Image.Location.Y)) / 5);
                    else
                        iEndScroll = 99999;
                    
                    // The bottom zone starts once Y exceeds 470 and divides by 5 rather than 15,
                    // so the screen catches up three times as fast there.
                    iScroll = iBufferBottom - (720 - (int)Image.Location.Y);
                    if (iScroll > iEndScroll) iScroll = iEndScroll;
                    if (iScroll < 2) iScroll = 0;

                    Game1.scrollY += iScroll;
                    v2Change.Y = -iScroll;
                }
            }

            // The level offset and the ship move together, keeping positions computed from
            // levelOffset, such as bullets and smoke, in step with the scroll.
            Global.levelOffset += v2Change;
            Image.Location += v2Change;
        }

        public override void Gravity(float fMultiplier)
        {
            // Do nothing because it is a ship
        }

    }
}
