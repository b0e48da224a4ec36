/*
 * Implements a playable character that charges a jump while the A button is held and launches on
 * release, sticking to solid walls and ceilings it hits in the air and later launching away from
 * that surface. Move reads input, steers, charges and releases, adds speed to v2NextLoc and passes
 * it to CheckMovement. CheckMovement resolves platform collisions, calls Land when a surface is
 * caught, applies Gravity and ends with CheckBuffer to scroll the view. iGravityDirection records
 * the surface held (0 ceiling, 1 wall on the right, 2 floor, 3 wall on the left) and drives
 * rotation, gravity, allowed directions and launch direction. Launch and Reset set bAir and Land
 * clears it, which gates wall and ceiling sticking.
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

namespace ChesterClean
{
    public class CharacterChogata : Character
    {
        /// <summary>
        /// Upper bound for iChargeLevel, set here and by SetLevel; Move stops adding once the level
        /// reaches or passes it.
        /// </summary>
        private int iMaxChargeLevel;
        /// <summary>
        /// Added to iChargeLevel on each Move call while A is held. With rate 2 and cap 25 the
        /// level goes 24 then 26, so it can end one step above the cap.
        /// </summary>
        private int iChargeRate;
        /// <summary>
        /// Number of Move calls left before post-launch invincibility ends; Launch sets it to the
        /// charge level and Land clears it.
        /// </summary>
        private int iInvincibleCounter;
        /// <summary>
        /// Surface the character clings to: 0 ceiling, 1 wall on its right, 2 floor, 3 wall on its
        /// left. It starts at 2.
        /// </summary>
        private int iGravityDirection = 2;
        private int iChargeSound = 0;
        /// <summary>
        /// True from a launch or Reset until Land. Only while true does a side or bottom hit on an
        /// iSolid 1 platform make the character stick.
        /// </summary>
        private bool bAir = false;
        /// <summary>
        /// Enables the landing shockwave bullet in Land; SetLevel turns it off only for level 2.
        /// </summary>
        private bool bShockwave = true;

        /// <summary>
        /// Zero means not charging. Move launches as soon as this is above zero and A is no longer
        /// held.
        /// </summary>
        private int iChargeLevel = 0;

        /// <summary>
        /// The base constructor receives 0; the actual iType is kept in CharId and spaces the
        /// select preview horizontally, e.g. iType 2 puts it at X = 2 * 90 + 75 = 255.
        /// </summary>
        public CharacterChogata(Texture2D t2Texture, int iType)
            : base(t2Texture, 0)
        {
            Locked = true;
            CharId = iType;

            bstPage = 11;
            v2ChangeOffset = new Vector2(64, 64);
            // Renames the passed texture object itself, so every holder of that same Texture2D
            // sees the name "Chogata".
            t2Texture.Name = "Chogata";

            strItemId = "Chogata";

            ElementType = 1;

            iRowRun = 0;

            iJumpMax = 6;
            iMaxChargeLevel = 25;
            iChargeRate = 1;
            iInvincibleCounter = 0;

            LevelRow = 3;
            LevelCol = 0;
            JumpForce = 8;
            JumpHeight = 8;
            StepCount = 3;
            StandDelay = 6;
            RunDelay = 6;
            iJumpDelay = 4;
            RunFrame = 9;
            MaxFallSpeed = 15;
            StandardBullet = 0;
            MaxSpeed = 2f;
            NameFrame = 3;
            NameRow = 17;
            LifeIcon = 0;

            HitSound = "chaguru_hit";
            strJumpSound = "chaguru_jump";
            strJumpDoubleSound = "chaguru_jump";
            strStepSound = "chaguru_step";

            SelectPrev = new Sprite(t2Texture, new Vector2(iType * 90 + 75, -100), 128, 128, 0, 0, 0.00000112f);
            SelectPrev.Scrolling = false;

            Image = new Sprite(t2Texture, Vector2.Zero, 128, 128, 0, 0, .0025f);
            Image.DepthScroll = false;
            Image.Scrolling = false;
            Image.Collide = true;
            // A 40x40 collision box inside the 128x128 frame, centred by the 64,64 origin; the
            // floor snap in CheckMovement uses these sizes.
            Image.CollideWidth = 40;
            Image.CollideHeight = 40;
            Image.Speed = Vector2.Zero;
            Image.AfterImage = false;
            Image.CenterCol = true;
            Image.Origin = new Vector2(64, 64);

            // AmmoFill is assigned before the two update calls so they run with it already set.
            AmmoFill = Color.Yellow;
            UpdateAmmo();
            UpdateAmmoBar();

            Image.DrawRave = new Color(254, 254, 254);
        }

        /// <summary>
        /// Scrolls the view when the sprite enters a buffer zone near an edge of the 1280x720
        /// screen. Each scroll moves Game1.scrollX/Y, Global.levelOffset and Image.Location by the
        /// same amount, so the character keeps its place in the level while the view follows.
        /// </summary>
        public override void CheckBuffer(bool bScrollX, bool bScrollY, bool bInfiniteScroll)
        {
            int scrollMax = 5;
            int iFactor = 10;
            Vector2 v2ScrollChange = new Vector2(0, 0);

            if (bScrollX)
            {
                int iScroll;
                // The right test uses the sprite's left X and the left test adds FrameWidth, so
                // the two edges are measured from opposite sides of the sprite.
                if (1280f - Image.Location.X < Global.iBufferRight) //Scroll Right
                {
                    // Capping at a tenth of the intrusion eases the scroll: with iBufferRight 400
                    // and X 1000 the intrusion is 120, scrollMax is 12, and the view moves 12 px
                    // this call.
                    if (!bInfiniteScroll) scrollMax = (int)((Global.iBufferRight - (1280f - Image.Location.X)) / iFactor);
                    else scrollMax = 99999;

                    iScroll = (Global.iBufferRight - (1280 - (int)Image.Location.X));
                    if (iScroll > scrollMax) iScroll = scrollMax;
                    // Steps under 2 px are dropped, so with the tenth cap an intrusion below 20 px
                    // does not scroll at all.
                    if (iScroll < 2) iScroll = 0;

                    // The view moves right by lowering scrollX, so the character and levelOffset
                    // shift left by the same amount.
                    Game1.scrollX -= iScroll;
                    v2ScrollChange.X = -iScroll;
                }
                else if (Image.Location.X + Image.FrameWidth < Global.iBufferLeft) // Scroll Left
                {
                    if (!bInfiniteScroll) scrollMax = (int)((Global.iBufferLeft - Image.Location.X) / iFactor);
                    else scrollMax = 99999;

                    iScroll = (Global.iBufferLeft - ((int)Image.Location.X + Image.FrameWidth));
                    if (iScroll > scrollMax) iScroll = scrollMax;
                    if (iScroll < 2) iScroll = 0;

                    Game1.scrollX += iScroll;
                    v2ScrollChange.X = iScroll;
                }
            }
            if (bScrollY)
            {
                int iScroll;
                if (Image.Location.Y < Global.iBufferTop) //Scroll Up
                {
                    if (!bInfiniteScroll) scrollMax = (int)((Global.iBufferTop - Image.Location.Y) / iFactor);
                    else scrollMax = 99999;

                    iScroll = (Global.iBufferTop - (int)Image.Location.Y);
                    if (iScroll > scrollMax) iScroll = scrollMax;
                    if (iScroll < 2) iScroll = 0;

                    Game1.scrollY -= iScroll;
                    v2ScrollChange.Y = iScroll;
                }
                else if (720f - Image.Location.Y < Global.iBufferBottom) //Scroll Down
                {
                    // The divisor here is the integer iFactor / 5 = 2, so downward scrolling
                    // catches up faster: an intrusion of 100 px scrolls 50 px in one call.
                    if (!bInfiniteScroll) scrollMax = (int)((Global.iBufferBottom - (720f - Image.Location.Y)) / (iFactor / 5));
                    else scrollMax = 99999;

                    iScroll = Global.iBufferBottom - (720 - (int)Image.Location.Y);
                    if (iScroll > scrollMax) iScroll = scrollMax;
                    if (iScroll < 2) iScroll = 0;

                    Game1.scrollY += iScroll;
                    v2ScrollChange.Y = -iScroll;
                }
            }
            // The offset and the sprite receive the identical change, keeping level-space
            // positions (Location minus levelOffset) unchanged by scrolling.
            Global.levelOffset += v2ScrollChange;
            Image.Location += v2ScrollChange;
        }

        /// <summary>
        /// Only levels 2 to 5 change the tuning; any other value keeps the current settings, and
        /// the constructor's defaults equal level 4. The base level handling runs afterwards.
        /// </summary>
        public override void SetLevel(int lev)
        {
            switch (lev)
            {
                case 2:
                    iJumpMax = 4;
                    iMaxChargeLevel = 20;
                    bShockwave = false;
                    iChargeRate = 1;
                    break;
                case 3:
                    iJumpMax = 4;
                    iMaxChargeLevel = 20;
                    bShockwave = true;
                    iChargeRate = 1;
                    break;
                case 4:
                    iJumpMax = 6;
                    iMaxChargeLevel = 25;
                    bShockwave = true;
                    iChargeRate = 1;
                    break;
                case 5:
                    iJumpMax = 6;
                    iMaxChargeLevel = 25;
                    bShockwave = true;
                    iChargeRate = 2;
                    break;
            }

            base.SetLevel(lev);
        }

        public override void Gravity(float fMultiplier)
        {
            // A fixed 0.5 is added per call, but only on the floor orientation or while airborne;
            // once Land clears bAir on a wall or ceiling there is no pull, so the character stays
            // stuck.
            if (iGravityDirection == 2 || bAir) v2Speed.Y += .5f;
        }

        public override void Land()
        {
            // Landing ends any launch invincibility, even if its counter had not yet run out.
            iInvincibleCounter = 0;
            bInvincible = false;

            // Wall and ceiling rotations are about pi/2, 3pi/2 and pi; floor landings reset the
            // rotation to 0 below.
            if (iGravityDirection == 3)
            {
                Image.Rotation = 1.569996f;
                SoundMan.PlaySound(Global.SFX, "chaguru_stick");
            }
            else if (iGravityDirection == 1)
            {
                Image.Rotation = 4.709988f;
                SoundMan.PlaySound(Global.SFX, "chaguru_stick");
            }
            else if (iGravityDirection == 0)
            {
                Image.Rotation = 3.139992f;
                SoundMan.PlaySound(Global.SFX, "chaguru_stick");
            }
            else
            {
                // A floor landing with the shockwave on and downward speed above 25 spawns bullet
                // type 19 50 px above the character in level coordinates; speeds above 5 only play
                // the stick sound, and slower landings are silent.
                if (bShockwave && Character.v2Speed.Y > 25)
                {
                    SoundMan.PlaySound(Global.SFX, "chaguru_land");
                    Game1.AddBullets(true, 19, 0, Image.Location - Global.levelOffset - new Vector2(0, 50), Vector2.Zero, iElementType);
                }
                else if (Character.v2Speed.Y > 5)
                {
                    SoundMan.PlaySound(Global.SFX, "chaguru_stick");
                }
                Image.Rotation = 0;
            }
            // With bAir cleared, Gravity only keeps pulling when iGravityDirection is 2.
            bAir = false;

            Image.AfterImage = false;
            Image.Speed = Vector2.Zero;

            base.Land();
        }

        public override void Reset()
        {
            // Starting airborne makes Gravity pull whatever the current iGravityDirection is.
            bAir = true;

            base.Reset();
        }

        /// <summary>
        /// Returns iJumpForce pointing away from the held surface: down from a ceiling, left from a
        /// right wall, up from the floor, right from a left wall; this matches the base push in
        /// Launch.
        /// </summary>
        private Vector2 getJumpDirection ()
        {
            if (iGravityDirection == 0)
            {
                return new Vector2(0, iJumpForce);
            }
            else if(iGravityDirection == 1)
            {
                return new Vector2(-iJumpForce, 0);
            }
            else if(iGravityDirection == 2)
            {
                return new Vector2(0, -iJumpForce);
            }
            else
            {
                return new Vector2(iJumpForce, 0);
            }
        }

        /// <summary>
        /// Empty override, so landing triggers no base landing jump for this character.
        /// </summary>
        public override void LandJump(ContInput contInput)
        {
        }

        /// <summary>
        /// Converts the charge into a velocity: launch speed is iChargeLevel + 5, a base push away
        /// from the held surface when not airborne, then stick or direction input replacing either
        /// axis. For example, charge 10 on the floor with Right on the keyboard gives speed 15 and
        /// velocity (15, -15).
        /// </summary>
        private void Launch(ContInput contInput, bool bInAir)
        {
            SoundMan.PlaySound(Global.SFX, strJumpSound);
            SoundMan.StopSound("chaguru_jumpCharge");
            Game1.AddEffect(29, Image.Location - Global.levelOffset);
            float fLaunchSpeed = iChargeLevel + 5;

            // Invincibility lasts one Move call per charge level, so harder launches stay
            // protected longer.
            iInvincibleCounter = iChargeLevel;
            bInvincible = true;

            iState = 1;
            SetAnimation(5);

            float fForce;

            Vector2 v2JumpForce = Vector2.Zero;

            // Only a launch from a surface gets the push away from it; an airborne launch uses
            // input alone.
            if (!bAir)
            {
                if (iGravityDirection == 0)
                    v2JumpForce.Y = fLaunchSpeed;
                else if(iGravityDirection == 1)
                    v2JumpForce.X = -fLaunchSpeed;
                else if(iGravityDirection == 2)
                    v2JumpForce.Y = -fLaunchSpeed;
                else if(iGravityDirection == 3)
                    v2JumpForce.X = fLaunchSpeed;
            }

            // The thumbstick scales the force; when the stick reads 0, as with keyboard or d-pad
            // input, the full speed in the pressed direction is used.
            if (contInput.PressDir("Left", true))
            {
                fForce = fLaunchSpeed * contInput.GamepadState.ThumbSticks.Left.X;
                if (fForce == 0) fForce = -fLaunchSpeed;
                v2JumpForce.X = fForce;
            }
            else if (contInput.PressDir("Right", true))
            {
                fForce = fLaunchSpeed * contInput.GamepadState.ThumbSticks.Left.X;
                if (fForce == 0) fForce = fLaunchSpeed;
                v2JumpForce.X = fForce;
            }

            // Stick Y is positive when pushed up while screen Y grows downward, hence the
            // negation: Up with the stick centred gives -fLaunchSpeed.
            if (contInput.PressDir("Up", true))
            {
                fForce = fLaunchSpeed * contInput.GamepadState.ThumbSticks.Left.Y;
                if (fForce == 0) fForce = fLaunchSpeed;
                v2JumpForce.Y = -fForce;
            }
            else if (contInput.PressDir("Down", true))
            {
                fForce = fLaunchSpeed * contInput.GamepadState.ThumbSticks.Left.Y;
                if (fForce == 0) fForce = -fLaunchSpeed;
                v2JumpForce.Y = -fForce;
            }

            // Jump Up if nothing else
            if(v2JumpForce == Vector2.Zero)
            {
                v2JumpForce.Y = -fLaunchSpeed;
            }

            bAir = true;

            Speed = v2JumpForce;

            // Turns the sprite to face the flight direction; a straight-up launch (0, -15) gives
            // Atan2(0, -15) = pi, so a rotation of -pi.
            Image.Rotation = -(float)Math.Atan2(v2JumpForce.X, v2JumpForce.Y);
        }

        /// <summary>
        /// Checks in priority order: swimming (iMode 2), wall slide, falling or target 2, then the
        /// other targets. Falling faster than 2 is ignored while invincible, so the launch pose
        /// from Launch is kept during the flight.
        /// </summary>
        public override void SetAnimation(int target)
        {
            if (iMode == 2)
            {
                Image.FrameFirst = 3;
                Image.FrameLast = 7;
                Image.FrameDelay = iJumpDelay;
                Image.CurrentRow = 1;
            }
            else if (iWallSlide != 0 && Speed.Y > 2)
            {
                Image.CurrentFrame = 9;
                Image.CurrentRow = iRowSlide;
            }
            else if (target == 2 || (Speed.Y > 2 && !bInvincible))
            {
                // Choosing the falling animation also marks the character airborne through iState.
                iState = 1;
                Image.FrameFirst = 3;
                Image.FrameLast = 7;
                Image.FrameDelay = iJumpDelay;
                Image.CurrentRow = 1;
            }
            else if (target == 0)
            {
                Image.FrameFirst = 0;
                Image.FrameLast = 3;
                Image.FrameDelay = iStandDelay;
                Image.CurrentRow = 0;
            }
            else if (target == 1)
            {
                Image.FrameFirst = 0;
                Image.FrameLast = 3;
                Image.FrameDelay = iRunDelay;
                Image.CurrentRow = 0;
            }
            else if (target == 3)
            {
                Image.FrameFirst = 0;
                Image.FrameLast = 5;
                Image.FrameDelay = 8;
                Image.CurrentRow = 6;
            }
            else if (target == 4)
            {
                Image.FrameFirst = 0;
                Image.FrameLast = 1;
                Image.FrameDelay = iStandDelay;
                Image.CurrentRow = 2;
            }
            else if (target == 5)
            {
                Image.FrameFirst = 2;
                Image.FrameLast = 6;
                Image.FrameDelay = iJumpDelay;
                Image.CurrentRow = 2;
            }

            // Keeps the current frame inside the new range when the previous animation ran
            // further.
            if (Image.CurrentFrame > Image.FrameLast) Image.CurrentFrame = Image.FrameFirst;
            // An active attack plays the same frames one row lower.
            if (iAttackAnim > 0) Image.CurrentRow += 1;
        }

        public override void Jump(ContInput contInput)
        {
            // Turns on the after-image trail for the jump; Land turns it off again.
            Image.AfterImage = true;

            base.Jump(contInput);
        }

        /// <summary>
        /// Steps run in order: invincibility countdown, attack and drop input, direction, release
        /// of a charged jump, plain jump, running or air steering, damping, movement through
        /// CheckMovement, then charging for the next call.
        /// </summary>
        public override void Move(ContInput contInput)
        {
            GamePadState pad = contInput.GamepadState;
            KeyboardState state = Keyboard.GetState();
            float fMax = fMaxSpeed;
            float fAccelerate;
            float fSlip = Game1.platforms[iOnPlatId].Slip;
            // Ground acceleration follows the platform's slip, e.g. slip 1 gives 0.2 per call.
            fAccelerate = fSlip / 5.0f;

            // When the countdown reaches 0 mid-flight, invincibility ends and the falling
            // animation replaces the launch pose.
            if (iInvincibleCounter > 0)
            {
                iInvincibleCounter--;

                if(iInvincibleCounter == 0 && bAir)
                {
                    Image.CurrentFrame = 2;
                    bInvincible = false;
                    SetAnimation(2);
                }
            }

            AttackCheck(contInput);

            // Releasing A re-arms the jump flags so the next press counts as a new jump.
            if ((bJumpDisable || bInitialJumpDisable) && !contInput.Press("A", true))
            {
                bJumpDisable = false;
                bInitialJumpDisable = false;
            }

            // Down plus A drops through an iSolid 0 platform by ignoring its group, detaching from
            // it and switching to the air state.
            if (contInput.PressDir("Down", true) && contInput.Press("A", false))
            {
                if (Game1.platforms[iOnPlatId].iSolid == 0)
                {
                    iIgnorePlatGroup = Game1.platforms[iOnPlatId].iGroup;
                    iOnPlatId = 0;
                    iDropCounter = 0;
                    iState = 1;
                }
            }
            else if (contInput.PressDir("Down", true))
            {
                iDropCounter = 15;
                bDownDisable = true;
            }
            if (!contInput.PressDir("Down", true)) bDownDisable = false;

            if (iAttackAnim > 0) iAttackAnim--;
            if (iInputDisable > 0) iInputDisable--;

            //Check direction
            iDirection = 4;

            #region Direction Change
            // iDirection 4 means no direction. Left and right count only in the air, on the floor
            // or on the ceiling; up and down count only on walls and are tested afterwards, so on
            // a wall they win.
            if (contInput.PressDir("Right", true) && (bAir || iGravityDirection == 0 || iGravityDirection == 2))
            {
                iDirection = 1;
                Image.Effect = SpriteEffects.None;
            }
            //Run Left
            else if (contInput.PressDir("Left", true) && (bAir || iGravityDirection == 0 || iGravityDirection == 2))
            {
                iDirection = 3;
                Image.Effect = SpriteEffects.FlipHorizontally;
            }

            //Run Down
            if (contInput.PressDir("Down", true) && (iGravityDirection == 1 || iGravityDirection == 3))
            {
                iDirection = 2;
                Image.Effect = SpriteEffects.None;
            }
            //Run up
            if (contInput.PressDir("Up", true) && (iGravityDirection == 1 || iGravityDirection == 3))
            {
                iDirection = 0;
                Image.Effect = SpriteEffects.FlipHorizontally;
            }

            // Release charged jump
            if(iChargeLevel > 0 && !contInput.Press("A", true))
            {
                // This runs before this call's charging step, so the charge built up over earlier
                // calls with A held is released on the first call where A is up; it also uses one
                // jump.
                iJumpCount++;
                Launch(contInput, bAir);
                iChargeLevel = 0;
            }
            #endregion

            #region Jumping

            // A fresh press of A, with the jump flags re-armed, starts a normal jump and blocks
            // repeats until A is released.
            if (!bJumpDisable && !bInitialJumpDisable && contInput.Press("A", true))
            {
                bInitialJumpDisable = true;
                bJump = true;
            }

            if (bJump) Jump(contInput);

            #endregion

            #region Running

            // Running
            if (iState == 0 && iGravityDirection == 2)
            {
                // Ground running happens only on the floor orientation.
                if (iDirection == 1)
                {
                    SetAnimation(1);
                    // The speed cap follows the stick; a reading of 0 (keyboard) uses the full
                    // fMaxSpeed, 2 by default, in the pressed direction.
                    fMax = fMaxSpeed * pad.ThumbSticks.Left.X;
                    if (fMax == 0) fMax = fMaxSpeed;
                    if (Speed.X < fMax)
                        v2Speed.X += fAccelerate;
                }
                else if (iDirection == 3)
                {
                    SetAnimation(1);
                    fMax = fMaxSpeed * pad.ThumbSticks.Left.X;
                    if (fMax == 0) fMax = -fMaxSpeed;
                    if (Speed.X > fMax)
                        v2Speed.X -= fAccelerate;
                }
                else
                {
                    SetAnimation(0);
                    SlowDown(fSlip);
                }
            }

            // No Running
            else if (iState == 0)
            {
                // On a wall or ceiling the character does not run and shows animation 5.
                SetAnimation(5);
            }

            #endregion

            #region Air

            // Air
            else if (iState == 1)
            {
                // Air Right
                if (iDirection == 1 && iInputDisable == 0)
                {
                    // Air steering adds a fixed 0.75 per call up to the stick-scaled cap and is
                    // blocked while iInputDisable counts down.
                    fMax = fMaxSpeed * pad.ThumbSticks.Left.X;
                    if (fMax == 0) fMax = fMaxSpeed;
                    if (Speed.X < fMax)
                        v2Speed.X += .75f;
                }
                // Air Left
                else if (iDirection == 3 && iInputDisable == 0)
                {
                    fMax = fMaxSpeed * pad.ThumbSticks.Left.X;
                    if (fMax == 0) fMax = -fMaxSpeed;
                    if (Speed.X > fMax)
                        v2Speed.X -= .75f;
                }
                else
                {
                    SlowDown(1);
                }
            }

            #endregion

            // While charging, speed shrinks by a fifth each call, e.g. 10, then 8, then 6.4,
            // slowing the character while the jump builds.
            if (iChargeLevel > 0) Speed *= .8f;

            // The platform slide modifier counts double toward the intended position.
            v2NextLoc += Speed + v2SpeedMod * 2;

            CheckMovement(v2NextLoc);
            // CheckMovement writes the resolved position to Image.Location, so v2NextLoc restarts
            // from it next call.
            v2NextLoc = Image.Location;

            //Reduce the speed mod
            if (v2SpeedMod.X > 0)
                v2SpeedMod.X -= 0.25f;
            else if (v2SpeedMod.X < 0)
                v2SpeedMod.X += 0.25f;
            // Both axes of v2SpeedMod move 0.25 toward zero per call, so a modifier of 1 fades out
            // over four calls.
            if (v2SpeedMod.Y > 0)
                v2SpeedMod.Y -= 0.25f;
            else if (v2SpeedMod.Y < 0)
                v2SpeedMod.Y += 0.25f;

            if (iMode == 1 && Speed.Y == 1) SoundMan.PlaySound(Global.SFX, "minecart");

            // Charging needs a jump left; the first call plays the charge sound, and later calls
            // add iChargeRate until the cap, e.g. cap 25 at rate 1 gives a launch speed of 30.
            if (contInput.Press("A", true) && iJumpCount < iJumpMax)
            {
                if(iChargeLevel == 0)
                {
                    SoundMan.PlaySound(Global.SFX, "chaguru_jumpCharge");
                }
                if(iChargeLevel < iMaxChargeLevel) iChargeLevel += iChargeRate;
            }

            // On a surface, a charge in progress shows the charge pose.
            if (!bAir && iChargeLevel > 0) SetAnimation(4);
        }

        public override void Attack(ContInput contInput)
        {
            // Attacking resets gravity to the floor orientation, so Gravity pulls again even after
            // sticking to a wall or ceiling; bAir is left unchanged.
            iGravityDirection = 2;
        }
        /// <summary>
        /// Resolves the proposed position against every active platform, handles special zones,
        /// sticking and floor landings, applies gravity, then stores the position and scrolls.
        /// </summary>
        public override void CheckMovement(Vector2 nextLoc)
        {
            // Adds the current platform's movement so the character rides moving platforms.
            nextLoc += Game1.platforms[OnPlatId].v2Change;

            int touchPlat = 0, iPushWall = 0, iOnGround = 0, hitType;
            Platform p;
            bool bScrollX = true;
            bool bScrollY = true;

            // Dead or winning characters skip collisions and scrolling and are only placed.
            if (Dead || Winning)
            {
                bScrollX = false;
                bScrollY = false;
            }
            else
            {
                //Die if off screen
                if (nextLoc.Y > 740 || nextLoc.Y < -200 ||
                    nextLoc.X < -200 || nextLoc.X > 1250)
                {
                    // Leaving the area from Y -200 to 740 or X -200 to 1250 kills the character.
                    Die();
                }
            }

            bool bSwim = false;
            int iHit = 0;
            GamePadState pad = GamePad.GetState(Global.contPlayer);
            KeyboardState state = Keyboard.GetState();
            int plat = 999;
            Rectangle r = Image.BoundBox();

            if (!Dead && !Winning)
            {
                for (int i = 0; i < Game1.platforms.Count; i++)
                {
                    p = Game1.platforms[i];

                    // Once five floor contacts have counted in this pass, the loop index jumps to
                    // the end so the scan stops after this platform, and Hit(999, 0) is called.
                    if (iHit >= 5)
                    {
                        i = Game1.platforms.Count() - 1;
                        Hit(999, 0);
                    }

                    // Platforms in the ignored group (set when dropping through) and inactive
                    // platforms are skipped.
                    if (p.iGroup != IgnorePlatGroup && p.ActivePlat())
                    {
                        Rectangle r2 = p.Image.BoundBox();
                        //Collision detected
                        hitType = Phys.Collide(r, r2);
                        if (hitType != 0)
                        {
                            //HitType: 0 - No, 1 - Left, 2 - Right, 3 - Bottom
                            //         4 - Top, 5 - Corner Left, 6 - Corner Right

                            //Check solid
                            if (p.iSolid >= 5 && p.iSolid <= 12)
                            {
                                // iSolid 5 to 12 are zones with no physical response: 7 water, 10
                                // sliding, 5 death, 6 exit to the map with a save, 8 and 9 lock
                                // the horizontal or vertical scroll, 11 and 12 change the vertical
                                // buffers.
                                if (p.iSolid == 7) bSwim = true;
                                if (p.iSolid == 10)
                                {
                                    // A slide zone sets the speed modifier and halves the slide
                                    // value into speed on each axis that has one.
                                    if (p.Slide.X != 0 || p.Slide.Y != 0)
                                    {
                                        SpeedMod = p.Slide;
                                        if (p.Slide.X != 0) Speed = new Vector2(p.Slide.X * .5f, Speed.Y);
                                        if (p.Slide.Y != 0) Speed = new Vector2(Speed.X, p.Slide.Y * .5f);
                                        SoundMan.PlaySound(Global.SFX, "gear");
                                    }
                                }
                                if (p.iSolid == 5)
                                {
                                    Die();
                                }
                                else if (p.iSolid == 6)
                                {
                                    SoundMan.PlaySound(Global.Music, "Dorvidex");
                                    Game1.currentState = Game1.GameState.Map;
                                    Global.levelOffset = Vector2.Zero;
                                    Game1.SaveData();
                                }
                                if (p.iSolid == 8) bScrollX = false;
                                if (p.iSolid == 9) bScrollY = false;
                                // Zone 11 sets the bottom buffer to 250 and the top to 470, moving
                                // the scroll points; zone 12 sets both to 360.
                                if (p.iSolid == 11)
                                {
                                    Global.iBufferBottom = 250;
                                    Global.iBufferTop = 470;
                                }
                                else if (p.iSolid == 12)
                                {
                                    Global.iBufferBottom = 360;
                                    Global.iBufferTop = 360;
                                }
                            }
                            else
                            {
                                // Hit types 1, 2, 5 and 6 are side or corner contacts.
                                if (hitType == 1 || hitType == 2 || hitType == 5 || hitType == 6)
                                {
                                    //Faceplant against wall
                                    if (p.iSolid == 1)
                                    {
                                        // Only iSolid 1 platforms are sticky, and only for an
                                        // airborne character; on a surface, moving into the wall
                                        // sets iPushWall instead.
                                        if (bAir)
                                        {
                                            // Stick to the wall
                                            if (hitType == 1 || hitType == 5)
                                            {
                                                // Places the sprite 20 px outside the platform's
                                                // right edge, converted to screen space with
                                                // levelOffset, and clings to that wall to its left.
                                                nextLoc.X = p.Location.X + p.Size.X + Global.levelOffset.X + 20;
                                                v2Speed.X = 0;
                                                iGravityDirection = 3;
                                                Land();
                                            }
                                            else if (hitType == 2 || hitType == 6)
                                            {
                                                nextLoc.X = p.Location.X + Global.levelOffset.X - 20;
                                                v2Speed.X = 0;
                                                iGravityDirection = 1;
                                                Land();
                                            }
                                        }
                                        else if (Speed.X >= 0 && (hitType == 2 || hitType == 6) ||
                                                Speed.X <= 0 && (hitType == 1 || hitType == 5))
                                        {
                                            // Pushing into a wall while on a surface cancels
                                            // horizontal movement after the scan.
                                            iPushWall = 1;
                                        }
                                    }
                                }
                                if (hitType == 3)
                                {
                                    //Stick to the ceiling
                                    if (p.iSolid == 1 && bAir)
                                    {
                                        // A bottom hit on an iSolid 1 platform while airborne
                                        // sticks to the ceiling 20 px below it and clears vertical
                                        // speed.
                                        nextLoc.Y = p.Location.Y + p.Size.Y + Global.levelOffset.Y + 20;
                                        Speed *= new Vector2(1, 0);
                                        r = Image.BoundBox();
                                        iGravityDirection = 0;
                                        Land();
                                    }
                                }
                                else if (hitType == 4 && Speed.Y >= 0)
                                {
                                    // Only top hits while not moving upward land. iSolid 2
                                    // platforms are only recorded in plat here and do not stop the
                                    // fall.
                                    if (p.iSolid == 2)
                                    {
                                        plat = i;
                                    }
                                    else
                                    {
                                        int iPlatTop = r2.Y;
                                        //Platform
                                        if (p.iSolid == 1 || p.iSolid == 0)
                                        {
                                            // Landing on top restores the floor orientation and
                                            // upright rotation before Land runs.
                                            iGravityDirection = 2;
                                            Image.Rotation = 0;
                                            Land();
                                            iOnGround = 1;
                                            touchPlat = i;
                                            iHit++;
                                            // Snaps onto the platform top: with a 128 px frame and
                                            // 40 px box, Y = top - 44 - 40 + 65 = top - 19.
                                            nextLoc.Y = iPlatTop - (Image.FrameHeight - Image.CollideHeight) / 2 - Image.CollideHeight + 65;
                                            r = Image.BoundBox();
                                            p.OnAction();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The sounds compare with iMode before it is updated below, so enter and exit
                // sounds play only on a change.
                if (bSwim && iMode != 2)
                {
                    SoundMan.PlaySound(Global.SFX, "sound_waterUnder");
                    SoundMan.PlaySound(Global.SFX, "sound_waterEnter");
                    SoundMan.fPitchMod = .4f;
                    SoundMan.SetSongVolume(.2f);
                }
                else if (!bSwim && iMode == 2)
                {
                    SoundMan.StopSound("sound_waterUnder");
                    SoundMan.PlaySound(Global.SFX, "sound_waterExit");
                    SoundMan.fPitchMod = 0;
                    SoundMan.SetSongVolume();
                }
                if (iPushWall == 1)
                { //Push
                    // Keeps the old X, so walking into a wall does not move the character
                    // sideways.
                    nextLoc.X = Image.Location.X;
                }

                if (iOnGround == 1)
                {
                    // A floor landing calls Land again here; without one, gravity runs with a
                    // lighter multiplier in water.
                    Land();
                }
                else if (iMode == 2)
                    Gravity(0.8f);
                else
                    Gravity(1f);

                // Water sets mode 2, and mode 1 is kept; otherwise the mode returns to 0.
                if (bSwim)
                    iMode = 2;
                else if (!(iMode == 1)) iMode = 0;

                // Applies the slide of the platform stood on this pass, which is index 0 when no
                // floor was touched.
                p = Game1.platforms[touchPlat];
                if (p.Slide.X != 0 || p.Slide.Y != 0)
                {
                    SpeedMod = p.Slide;
                }
            }

            // The position is rounded to whole pixels before it is stored and the buffers are
            // checked.
            nextLoc.X = (int)nextLoc.X;
            nextLoc.Y = (int)nextLoc.Y;
            Image.Location = nextLoc;
            CheckBuffer(bScrollX, bScrollY, InfiniteScroll);
            //Start stand timer
            if (touchPlat != OnPlatId) Game1.platforms[OnPlatId].ResetPlat();
            // When the standing platform changed, the one left is reset first; OnPlatId then
            // records the platform touched this pass.
            OnPlatId = touchPlat;
        }
    }
}
