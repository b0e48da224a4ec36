/*
 * Player character model for a platformer: movement, collision, damage, experience and HUD. Update
 * runs once per frame. Unless the character is dead or winning, it calls Move. Move reads input
 * through AttackCheck and Jump, then sets the speed and hands the next location to CheckMovement.
 * CheckMovement resolves overlaps against Game1.platforms, applies Land or Gravity, writes
 * Image.Location and scrolls the level with CheckBuffer. Many fields are static, such as speed,
 * next location, life, state, mode and direction, so every Character instance reads and writes the
 * same values. Hit, Die, UpdateExp and the Update* methods write straight into Game1's HUD
 * sprites.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace ChesterClean
{
    public class Character
    {
        #region Fields

        #region Property Backing Fields
        /// <summary>
        /// Subtracted from the spot where Update spawns its trail and step effects. It stays zero
        /// unless a subclass changes it.
        /// </summary>
        protected Vector2 v2ChangeOffset = Vector2.Zero;

        private Sprite spImage;
        /// <summary>
        /// A scratch reference reused by the platform loop in CheckMovement, and again after that
        /// loop for the touched platform's Slide.
        /// </summary>
        private Platform tempPlat;
        protected string strItemId;
        public Vector2 ChangeOffset { get { return v2ChangeOffset; } }
        public Sprite Image
        {
            get { return spImage; }
            set { spImage = value; }
        }

        private int iBstPage = 0;
        public int bstPage
        {
            get { return iBstPage; }
            set { iBstPage = value; }
        }

        private bool bLocked = true;
        public bool Locked
        {
            get { return bLocked; }
            set { bLocked = value; }
        }
        
        private Sprite spSelectPrev;
        public Sprite SelectPrev
        {
            get { return spSelectPrev; }
            set { spSelectPrev = value; }
        }

        private Microsoft.Xna.Framework.Color colAmmoFill = Microsoft.Xna.Framework.Color.White;
        public Microsoft.Xna.Framework.Color AmmoFill
        {
            get { return colAmmoFill; }
            set { colAmmoFill = value; }
        }

        protected int iElementType = 0;
        public int ElementType
        {
            get { return iElementType; }
            set { iElementType = value; }
        }

        private int iCharId = 0;
        public int CharId
        {
            get { return iCharId; }
            set { iCharId = value; }
        }


        #region Sound IDs
        protected string strHitSound = "chester_normHit";
        public string HitSound
        {
            get { return strHitSound; }
            set { strHitSound = value; }
        }

        protected string strDeathSound = "death";
        public string DeathSound
        {
            get { return strDeathSound; }
            set { strDeathSound = value; }
        }

        protected string strStepSound = "chester_step";
        protected string strJumpSound = "chester_lcdJump";
        public string JumpSound
        {
            get { return strJumpSound; }
            set { strJumpSound = value; }
        }

        protected string strJumpDoubleSound = "chester_lcdJumpDouble";
        public string JumpDoubleSound
        {
            get { return strJumpDoubleSound; }
            set { strJumpDoubleSound = value; }
        }

        private float fJumpPitch = 1f;
        public float JumpPitch
        {
            set { fJumpPitch = value; }
        }

        private float fJumpDoublePitch = 1f;
        public float JumpDoublePitch
        {
            set { fJumpDoublePitch = value; }
        }
        #endregion

        private bool bSpecialUsed = false;
        public bool SpecialUsed
        {
            get { return bSpecialUsed; }
            set { bSpecialUsed = value; }
        }

        /// <summary>
        /// The bullet type fired by SpecialAttack. It is set to 32 only for type 9.
        /// </summary>
        private int iSpecialAttack = 0;

        protected bool bSheetSet = false;
        public bool SheetSet
        {
            get { return bSheetSet; }
            set { bSheetSet = value; }
        }

        /// <summary>
        /// Static, but exposed through an instance property. Die sets it, and Update clears it on
        /// the next frame where iCounter is a multiple of 20. While it is set, CheckBuffer drops
        /// its per-frame scroll cap.
        /// </summary>
        private static bool bInfiniteScroll = false;
        public bool InfiniteScroll
        {
            get { return bInfiniteScroll; }
            set { bInfiniteScroll = value; }
        }

        /// <summary>
        /// Counts frames in which a direction was ignored while on a wall. It is zeroed whenever
        /// the character is not wall-sliding in the air.
        /// </summary>
        protected static int iWallStickCounter = 0;
        private static Vector2 v2Temp = new Vector2(0, 0);
        protected static Vector2 v2NextLoc = Vector2.Zero;
        protected static Vector2 v2SpeedMod = Vector2.Zero;
        protected static Vector2 v2Speed = Vector2.Zero;

        private bool bKnockout = false;
        public bool Knockout
        {
            get { return bKnockout; }
            set { bKnockout = value; }
        }

        public string ItemId
        {
            get { return strItemId; }
        }

        /// <summary>
        /// How many times a fall out of bounds is bounced back in no-fall or deity play. Land
        /// refills it to 2.
        /// </summary>
        private int iNoFallCount = 2;

        protected bool bWinning = false;

        /// <summary>
        /// While set, Hit does nothing, falls out of bounds are bounced back, and Draw tints the
        /// character black.
        /// </summary>
        public static bool bDeity = false;

        protected bool bEnd = false;
        protected bool bDead = false;

        protected bool bUnlock = false;
        protected bool bInvincible = false;
        protected bool bJumpDisable = false;
        protected bool bDisableDouble = false;
        protected bool bInitialJumpDisable = false;
        protected bool bDownDisable = false;
        protected bool bAttackLoop = false;

        /// <summary>
        /// Consecutive frames in which the character is squeezed between a floor and a ceiling, or
        /// between two walls. At 10, CheckMovement deals a 999 hit.
        /// </summary>
        public static int iCrushCounter = 0;
        
        #region Helper Fields
        protected bool bHover = false; //this is for debug hover attack
        /// <summary>
        /// The current platform's GroundType. It is appended to the step and landing sound names.
        /// </summary>
        protected static string strGround = "";
        protected bool bJumpReleased = false;
        protected bool bJump = false;
        protected bool bAttacked = false;
        /// <summary>
        /// Index into Game1.platforms. Jumping or dropping writes 0 here, and platform 0's Slip,
        /// GroundType and v2Change are then read like any other platform's.
        /// </summary>
        protected static int iOnPlatId = 0;
        /// <summary>
        /// Frames the jump has been pushed upward. It stops at iJumpHeight, so with the defaults a
        /// ground jump pushes for 12 frames.
        /// </summary>
        protected static int iJumpHold = 0;
        protected static int iLife = 10;
        protected static int iDirection = 1;
        /// <summary>
        /// Frames in which air steering is ignored. A wall jump sets it to 15, and Move counts it
        /// down.
        /// </summary>
        protected static int iInputDisable = 0;
        protected int iStepHeight = 25;
        /// <summary>
        /// 0 on land and 1 in the air. Update sets it to 7 while dead and 8 while winning.
        /// </summary>
        protected static int iState = 0;
        /// <summary>
        /// CheckMovement skips platforms whose iGroup equals this value. A drop-through sets it to
        /// the platform's group, and Update puts it back to 9999 once iDropCounter runs out.
        /// </summary>
        protected int iIgnorePlatGroup = 99999;
        protected int iDropCounter = 0;
        /// <summary>
        /// CheckMovement sets it to 2 while overlapping a solid-7 platform, and otherwise to 0
        /// unless it is already 1. Mode 1 changes jumping, forbids dropping through, and turns
        /// blocking side hits into 999 hits.
        /// </summary>
        protected static int iMode = 0;
        protected static int iCounter = 0;
        /// <summary>
        /// Frames of invulnerability after a hit, starting at 75. Heal stops the vibration once it
        /// is at 65 or below, so the rumble lasts about ten frames.
        /// </summary>
        protected static int iOuch = 0;
        /// <summary>
        /// Gravity grows by one per frame up to iGravity. Land and each jump frame reset
        /// iCurrentGravity to 0.
        /// </summary>
        protected int iGravity = 1;
        protected int iCurrentGravity = 0;
        protected int iMaxFallSpeed = 15;
        protected int iJumpForce = 10;
        protected int iJumpHeight = 12;
        protected int iHoverPower = 0;
        protected int iHoverPowerTotal = 0;
        protected int iStepCount = 5;
        protected int iExp = 0;
        protected int iCurrentLevel = 1;
        protected int iAttackLevel = 1;
        protected static int iWallSlide = 0;
        protected int iAttackCounter = 0; //this is the display attack counter
        protected int iAttackLimit = 15;
        protected int iUnlockedAttacks = 1;
        protected int iStandDelay = 5;
        protected int iAttackDelay = 9;
        protected int iStandardBullet = 0;
        protected int iBulletLevel = 3;
        protected int iRunDelay = 3;
        protected int iJumpDelay = 5;
        protected int iDieDelay = 8;
        protected int iMineDelay = 5;
        protected int iSwimDelay = 11;
        protected int iRunFrame = 9;
        protected int iAmmo = 5;
        protected int iRowStand = 0;
        protected int iRowRun = 2;
        protected int iRowJump = 4;
        protected int iRowSwim = 0;
        protected int iRowMine = 0;
        protected int iRowDead = 0;
        protected int iRowSlide = 0;
        protected int iAttackAnim = 0;
        protected int iLifeIcon = 0;
        protected int iNameRow = 0;
        protected int iNameFrame = 0;
        protected int iLevelRow = 1;
        protected int iLevelCol = 0;
        protected static int iJumpCount = 0;
        /// <summary>
        /// How many extra jumps may be started in the air before landing.
        /// </summary>
        protected int iJumpMax = 1;
        /// <summary>
        /// The last Phys.Collide result in CheckMovement. 1 and 5 are left contacts, 2 and 6 are
        /// right, 3 is a hit from below and 4 is a landing on top.
        /// </summary>
        private int iHitSide = 0;

        protected float fMaxSpeed = 6f; //this is the x-axis speed cap

        /// <summary>
        /// Experience thresholds. Level n covers exp from lstLevelExp[n-1] up to lstLevelExp[n]. So
        /// 0-14 is level 1, 15-64 level 2, 65-199 level 3, 200-414 level 4, and 415 or more is
        /// level 5.
        /// </summary>
        private List<int> lstLevelExp = new List<int>() { 0, 15, 65, 200, 415 };
        private float fHeightDif = 0f;
        private int[] heightMove = new int[10]; //this keeps track of our height movement over the last few frames
        /// <summary>
        /// The mean of the ten most recent per-frame vertical moves recorded by CheckMovement.
        /// </summary>
        private float HeightDifAvg() { float f = 0; foreach (int i in heightMove) { f += i; } return f / heightMove.Length; }
        #endregion

        #endregion
        #endregion
        #region Gets & Sets
        public int Counter
        {
            get { return iCounter; }
        }
        public int State
        {
            get { return iState; }
            set { iState = value; }
        }
        public int Exp
        {
            get { return iExp; }
            set { iExp = value; }
        }
        public int LevelRow
        {
            get { return iLevelRow; }
            set { iLevelRow = value; }
        }
        public int LevelCol
        {
            get { return iLevelCol; }
            set { iLevelCol = value; }
        }
        public int Life
        {
            get { return iLife; }
            set { iLife = value; }
        }
        public int Mode
        {
            get { return iMode; }
            set { iMode = value; }
        }
        public int Ammo
        {
            get { return iAmmo; }
            set { iAmmo = value; }
        }
        public int Ouch
        {
            get { return iOuch; }
            set { iOuch = value; }
        }
        public int AttackLevel
        {
            get { return iAttackLevel; }
            set { iAttackLevel = value; }
        }
        public int AttackCounter
        {
            get { return iAttackCounter; }
            set { iAttackCounter = value; }
        }

        public int JumpCount
        {
            get { return iJumpCount; }
            set { iJumpCount = value; }
        }
        public int JumpMax
        {
            get { return iJumpMax; }
            set { iJumpMax = value; }
        }
        public int JumpHold
        {
            get { return iJumpHold; }
            set { iJumpHold = value; }
        }
        public int Direction
        {
            get { return iDirection; }
            set { iDirection = value; }
        }
        public int MaxFallSpeed
        {
            get { return iMaxFallSpeed; }
            set { iMaxFallSpeed = value; }
        }
        public int CurrentLevel
        {
            get { return iCurrentLevel; }
            set { iCurrentLevel = value; }
        }
        public int StandardBullet
        {
            get { return iStandardBullet; }
            set { iStandardBullet = value; }
        }
        public int UnlockedAttacks
        {
            get { return iUnlockedAttacks; }
            set { iUnlockedAttacks = value; }
        }
        public int BulletLevel
        {
            get { return iBulletLevel; }
            set { iBulletLevel = value; }
        }
        public int HoverPowerTotal
        {
            get { return iHoverPowerTotal; }
            set { iHoverPowerTotal = value; }
        }

        public int JumpForce
        {
            get { return iJumpForce; }
            set { iJumpForce = value; }
        }
        public int JumpHeight
        {
            get { return iJumpHeight; }
            set { iJumpHeight = value; }
        }

        public int StepCount
        {
            get { return iStepCount; }
            set { iStepCount = value; }
        }

        public int StandDelay
        {
            get { return iStandDelay; }
            set { iStandDelay = value; }
        }
        public int JumpDelay
        {
            get { return iJumpDelay; }
            set { iJumpDelay = value; }
        }
        public int RunDelay
        {
            get { return iRunDelay; }
            set { iRunDelay = value; }
        }
        public int RunFrame
        {
            get { return iRunFrame; }
            set { iRunFrame = value; }
        }

        public int AttackLimit
        {
            get { return iAttackLimit; }
            set { iAttackLimit = value; }
        }
        public int WallSlide
        {
            get { return iWallSlide; }
        }
        public int AttackAnim
        {
            set { iAttackAnim = value; }
        }

        public int LifeIcon
        {
            get { return iLifeIcon; }
            set { iLifeIcon = value; }
        }
        public int NameRow
        {
            get { return iNameRow; }
            set { iNameRow = value; }
        }
        public int NameFrame
        {
            get { return iNameFrame; }
            set { iNameFrame = value; }
        }

        private List<Sprite> lstAttacks = new List<Sprite>();
        public List<Sprite> Attacks
        {
            get { return lstAttacks; }
        }
        public bool AttackLoop
        {
            get { return bAttackLoop; }
            set { bAttackLoop = value; }
        }
        public bool Invincible
        {
            get { return bInvincible; }
            set { bInvincible = value; }
        }
        public bool Dead
        {
            get { return bDead; }
            set { bDead = value; }
        }
        public bool DisableDouble
        {
            get { return bDisableDouble; }
            set { bDisableDouble = value; }
        }
        public bool Unlock
        {
            get { return bUnlock; }
            set { bUnlock = value; }
        }
        public bool Winning
        {
            get { return bWinning; }
            set { bWinning = value; }
        }
        public bool Attacked
        {
            get { return bAttacked; }
            set { bAttacked = value; }
        }
        public bool Hover
        {
            get { return this.bHover; }
            set { bHover = value; }
        }
        public bool JumpDisable
        {
            get { return bJumpDisable; }
            set { bJumpDisable = value; }
        }

        public float MaxSpeed
        {
            get { return fMaxSpeed; }
            set { fMaxSpeed = value; }
        }

        public Vector2 NextLoc
        {
            get { return v2NextLoc; }
            set { v2NextLoc = value; }
        }
        public Vector2 Speed
        {
            get { return v2Speed; }
            set { v2Speed = value; }
        }

        public int StepHeight
        {
            get { return iStepHeight; }
            set { iStepHeight = value; }
        }
        public int InputDisable
        {
            get { return iInputDisable; }
            set { iInputDisable = value; }
        }
        public int OnPlatId
        {
            get { return iOnPlatId; }
            set { iOnPlatId = value; }
        }
        public int IgnorePlatGroup
        {
            get { return iIgnorePlatGroup; }
            set { iIgnorePlatGroup = value; }
        }
        public Vector2 SpeedMod
        {
            get { return v2SpeedMod; }
            set { v2SpeedMod = value; }
        }

        #endregion

        #region Initialization
        /// <summary>
        /// Sets up the 105x105 sprite with a 40x70 collision box. Types 9 and 12 get their own
        /// tuning, and every other type keeps the field defaults. The selection preview is placed
        /// at x = 90 * type + 70, for example 880 for type 9.
        /// </summary>
        public Character(Texture2D t2Texture, int iType)
        {
            iCharId = iType;
            this.spImage = new Sprite(t2Texture, Vector2.Zero, 105, 105, 0, 0, 0.0025f);
            this.spImage.DepthScroll = false;
            this.spImage.Scrolling = false;
            this.spImage.Collide = true;
            this.spImage.CollideWidth = 40;
            this.spImage.CollideHeight = 70;
            this.spImage.Speed = Vector2.Zero;
            this.spImage.CenterCol = false;
            this.spImage.Origin = new Vector2(0, 15);

            this.spSelectPrev = new Sprite(t2Texture, new Vector2((iType * 90) + 70, -100), 105, 105, 0, 0, 0.00000112f);
            this.spSelectPrev.Scrolling = false;

            

            if (iType == 9)
            {
                // Renames the shared texture object itself, not a copy.
                t2Texture.Name = "Gent";
                this.strItemId = "Gent";

                this.strHitSound = "gent_hit";
                this.strDeathSound = "gent_death";
                
                this.iBstPage = 8;
                this.iJumpForce = 10;
                this.iJumpHeight = 12;
                this.iStepCount = 5;

                this.iStandDelay = 5;
                this.iRunDelay = 4;
                this.iJumpDelay = 5;
                this.iRunFrame = 9;

                this.iMaxFallSpeed = 5;
                this.bAttackLoop = false;

                this.iStandardBullet = 8;
                this.iLifeIcon = 6;
                this.NameFrame = 3;
                this.NameRow = 16;
                this.iLevelRow = 1;
                this.iLevelCol = 1;

                this.iSpecialAttack = 32;
            }
            else if (iType == 12)
            {
                this.iJumpForce = 10;
                this.iJumpHeight = 12;
                this.iStepCount = 2;

                this.iStandDelay = 5;
                this.iRunDelay = 3;
                this.iJumpDelay = 5;
                this.iRunFrame = 9;

                this.iMaxFallSpeed = 15;
                this.bAttackLoop = true;

                this.iStandardBullet = 10;
                this.iNameFrame = 5;
                this.iLifeIcon = 3;
                this.iNameRow = 27;

                this.fMaxSpeed = 5f;

                // Type 12 replaces the preview with a zero-sized sprite.
                this.spSelectPrev = new Sprite(t2Texture, new Vector2(0f, 0f), 0, 0, 0, 0, 0.00000112f);
                this.spSelectPrev.Scrolling = false;
            }

            // Pushes the current ammo and experience into the HUD sprites, so the HUD matches this
            // character as soon as it is built.
            UpdateAmmo();
            UpdateAmmoBar();
            this.Image.DrawRave = new Color(254, 254, 254);
        }
        #endregion


        /// <summary>
        /// Returns true only once bEnd is set, which happens when Start is pressed on the death or
        /// win screen. It returns false while bUnlock is set, without moving.
        /// </summary>
        public virtual bool Update(GameTime gameTime, ContInput contInput)
        {
            if (this.bEnd) return true;

            iCounter++;
            
            // While Q is held, each frame adds 2 exp and 10 cash.
            if (contInput.KeyState.IsKeyDown(Keys.Q))
            {
                
                UpdateExp(2); Global.iCash += 10;
            }

            if (bInfiniteScroll && iCounter % 20 == 0) bInfiniteScroll = false;


            Image.Update();
            if (this.bDead)
            {
                iState = 7;
                MoveDead(contInput);
                if (contInput.Press("Start", false)) this.bEnd = true;
            }
            else if (this.bWinning)
            {
                Global.RemoveCheckpoint(Global.strLevelName);
                iState = 8;
                if (contInput.Press("Start", false)) this.bEnd = true;
            }
            else
            {
                if (this.bUnlock)
                {
                    return false;
                }

                // The character's position in screen space, offset by (52, 68), used for the
                // per-frame effects.
                Vector2 v2Put = new Vector2(Image.Location.X - Global.levelOffset.X + 52, Image.Location.Y - Global.levelOffset.Y + 68) - v2ChangeOffset;
                // The effect id mixes the level and the element. Level 2 with element 1 gives 301.
                // It is spawned every 7th frame.
                if (iCounter % 7 == 0) Game1.AddEffect(((iCurrentLevel * 100) + 100) + iElementType, v2Put);

                // A step is played on frames where the animation advances while running, on the
                // run row or, when bAttackLoop is set, the attack-run row. It also needs (frame +
                // 1) to be a multiple of iStepCount. With iStepCount 5, that is frames 4 and 9.
                if (Image.FrameCounter % Image.FrameDelay == 0 && v2Speed.X != 0 && (Image.CurrentRow == iRowRun || (Image.CurrentRow == iRowRun + 1 && bAttackLoop)) && (Image.CurrentFrame + 1) % iStepCount == 0)
                {
                    SoundMan.PlaySound(Global.SFX, strStepSound + strGround);
                    if (iDirection == 1) Game1.AddEffect(4, v2Put);
                    else Game1.AddEffect(5, v2Put);
                }

                iDropCounter--;
                if (iDropCounter <= 0) this.iIgnorePlatGroup = 9999;
                Heal();

                // B cycles the attack level 1, 2, ... up to iUnlockedAttacks, then back to 1.
                if (contInput.Press("B", false))
                {
                    iAttackLevel++;
                    if (iAttackLevel > this.iUnlockedAttacks) iAttackLevel = 1;
                }

                Move(contInput);
            }
            return false;
        }
        /// <summary>
        /// The X attack and the Y special share the same cooldown. The special also needs at least
        /// one unit of ammo. bAttacked is cleared on frames with no attack.
        /// </summary>
        public virtual void AttackCheck(ContInput contInput)
        {
            if (iAttackCounter > 0) iAttackCounter--;

            if (contInput.Press("X", false) && iAttackCounter == 0) Attack(contInput);
            else if (contInput.Press("Y", false) && iAttackCounter == 0 && iAmmo > 0) SpecialAttack(contInput);
            else bAttacked = false;
        }

        public virtual void LevelUp(int iNewLevel)
        {
            Game1.iDrawAlertType = 10;
            // The alert counter is set to 7 * 50 + 105 = 455.
            Game1.iDrawAlertCounter = 7 * 50 + 105;

            SoundMan.PlaySound(Global.SFX, "sound_levelUp");
        }

        public virtual void Move(ContInput contInput)
        {
            GamePadState padState = contInput.GamepadState;
            KeyboardState keyState = Keyboard.GetState();
            float fXSpeed = this.fMaxSpeed;
            float fAccelerate;
            // Ground acceleration is the platform's Slip divided by 5. A Slip of 2 gives 0.4 speed
            // per frame, and when no direction is held, SlowDown brakes with Slip steps of 0.1.
            float fSlip = Game1.platforms[iOnPlatId].Slip;
            fAccelerate = fSlip / 5;
            strGround = Game1.platforms[iOnPlatId].GroundType;

            AttackCheck(contInput);

            // Holding A after a jump keeps both jump locks set. Releasing A clears them, so one
            // press starts at most one jump.
            if ((bJumpDisable || bInitialJumpDisable) && !contInput.Press("A", true))
            {
                bJumpDisable = false;
                bInitialJumpDisable = false;
            }
            
            if (iAttackAnim > 0) iAttackAnim--;

            if (iInputDisable > 0) iInputDisable--;

            // Direction codes: 1 is right, 3 is left and 0 is none. MoveDead adds 2 for down and 4
            // for up.
            if (contInput.PressDir("Right", true))
            {
                iDirection = 1;
                Image.Effect = SpriteEffects.None;
            }
            else if (contInput.PressDir("Left", true))
            {
                iDirection = 3;
                Image.Effect = SpriteEffects.FlipHorizontally;
            }
            else iDirection = 0;


            // While sliding down a wall in the air, the sprite faces away from it. iWallSlide 1 is
            // a wall on the left, and 2 is a wall on the right.
            if (iWallSlide == 2 && iState == 1)
            {
                Image.Effect = SpriteEffects.None;
            }
            else if (iWallSlide == 1 && iState == 1)
            {
                Image.Effect = SpriteEffects.FlipHorizontally;
            }
            else iWallStickCounter = 0;
            // A wall jump needs a press of A, or a held A when auto walljump is on. Unless
            // sensitive walljump is on, the stick must not be pushed toward the wall. It launches
            // at Y -18 and X 8 away from the wall, and locks steering for 15 frames.
            if ((Global.bAutoWalljump && contInput.Press("A", true) || contInput.Press("A", false)) && ((!Global.bSensitiveWalljump && ((iWallSlide == 1 && !contInput.PressDir("Left", true)) || (iWallSlide == 2 && !contInput.PressDir("Right", true)))) || Global.bSensitiveWalljump && ((iWallSlide == 1) || (iWallSlide == 2))))
            {
                SoundMan.PlaySound(2, strJumpSound);
                iInputDisable = 15;
                v2Speed.Y = -18;
                if (iWallSlide == 2) v2Speed.X = -8;
                else v2Speed.X = 8;
                bJump = true;
                iWallSlide = 0;
            }
            else if (contInput.PressDir("Down", true) && contInput.Press("A", false) && iMode != 1)
            {
                if (Game1.platforms[iOnPlatId].iSolid == 0)
                {
                    this.iIgnorePlatGroup = Game1.platforms[iOnPlatId].iGroup;
                    iOnPlatId = 0;
                    iDropCounter = 20;
                    iState = 1;
                }
            }
            else if (!bJumpDisable && !bInitialJumpDisable && contInput.Press("A", false))
            {
                this.bInitialJumpDisable = true;
                bJump = true;
            }
           

            if (bJump) Jump(contInput);
            

            // The target speed scales with the stick's X. A stick at 0, such as on keyboard or
            // d-pad, means full speed. For the left direction the stick's X is negative, so both
            // cases give a signed target.
            if (iState == 0) // on land
            {
                if (iDirection == 1)
                {
                    SetAnimation(1);
                    fXSpeed = this.fMaxSpeed * padState.ThumbSticks.Left.X;
                    if (fXSpeed == 0) fXSpeed = this.fMaxSpeed;

                    if (v2Speed.X < fXSpeed) v2Speed.X += fAccelerate;
                }
                else if (iDirection == 3)
                {
                    SetAnimation(1);
                    fXSpeed = this.fMaxSpeed * padState.ThumbSticks.Left.X;
                    if (fXSpeed == 0) fXSpeed = -this.fMaxSpeed;
                    if (v2Speed.X > fXSpeed) v2Speed.X -= fAccelerate;
                }
                else
                {
                    SetAnimation(0);
                    SlowDown(fSlip);
                }
            }
            else if (iState == 1) // in air
            {
                SetAnimation(2);

                // While on a wall, the first 20 frames of a held direction are ignored, so the
                // character sticks before steering away.
                if (iWallSlide != 0)
                {
                    if (iDirection == 1 || iDirection == 3)
                    {
                        if (iWallStickCounter < 20)
                        {
                            iDirection = 0;
                            iWallStickCounter++;
                        }
                    }
                    else
                    {
                        iWallStickCounter = 0;
                    }
                }

                // Air control adds a fixed 0.75 per frame, unless a wall jump has locked input.
                if (iDirection == 1 && iInputDisable == 0)
                {
                    fXSpeed = this.fMaxSpeed * padState.ThumbSticks.Left.X;
                    if (fXSpeed == 0) fXSpeed = this.fMaxSpeed;
                    if (v2Speed.X < fXSpeed) v2Speed.X += 0.75f;
                }
                else if (iDirection == 3 && iInputDisable == 0)
                {
                    fXSpeed = this.fMaxSpeed * padState.ThumbSticks.Left.X;
                    if (fXSpeed == 0) fXSpeed = -this.fMaxSpeed;
                    if (v2Speed.X > fXSpeed) v2Speed.X -= 0.75f;
                }
                else
                {
                    SlowDown(1);
                }
            }
            

            // SpeedMod, set by sliding platforms, counts double here.
            v2NextLoc += (v2Speed + v2SpeedMod*2);
           


            CheckMovement(v2NextLoc);
            // CheckMovement has written the final Image.Location. NextLoc is resynced to it, so
            // the next frame starts from the resolved position.
            v2NextLoc = Image.Location;
            // SpeedMod fades by 0.25 per frame on each axis. A slide of 3 lasts 12 frames.
            if (v2SpeedMod.X > 0) v2SpeedMod.X -= 0.25f;
            else if (v2SpeedMod.X < 0) v2SpeedMod.X += 0.25f;
            if (v2SpeedMod.Y > 0) v2SpeedMod.Y -= 0.25f;
            else if (v2SpeedMod.Y < 0) v2SpeedMod.Y += 0.25f;

            if (iMode == 1 && v2Speed.Y == 1) SoundMan.PlaySound(Global.SFX, "minecart");
        }

        /// <summary>
        /// Movement while dead. It steers in four directions with a gentle 0.05 acceleration, has a
        /// constant 0.2 upward drift, and skips collision. A held arrow key overrides the stick's
        /// magnitude.
        /// </summary>
        public virtual void MoveDead(ContInput contInput)
        {
            GamePadState padState = contInput.GamepadState;
            KeyboardState keyState = Keyboard.GetState();
            float fTargetSpeed = 0.3f;
            float fAccelerate = 0.05f;

            if (contInput.PressDir("Right", true))
            {
                iDirection = 1;
                Image.Effect = SpriteEffects.None;
            }
            else if (contInput.PressDir("Left", true))
            {
                iDirection = 3;
                Image.Effect = SpriteEffects.FlipHorizontally;
            }
            else if (contInput.PressDir("Down", true))
            {
                iDirection = 2;
            }
            else if (contInput.PressDir("Up", true))
            {
                iDirection = 4;
            }
            else iDirection = 0;

            if (iDirection == 1)
            {
                SetAnimation(3);
                
                fTargetSpeed = this.fMaxSpeed * padState.ThumbSticks.Left.X;
                if (keyState.IsKeyDown(Keys.Right)) fTargetSpeed = this.fMaxSpeed;
                if (v2Speed.X < fTargetSpeed) v2Speed.X += fAccelerate;
            }
            else if (iDirection == 3)
            {
                SetAnimation(3);
                fTargetSpeed = this.fMaxSpeed * padState.ThumbSticks.Left.X;
                if (keyState.IsKeyDown(Keys.Left)) fTargetSpeed = -this.fMaxSpeed;
                if (v2Speed.X > fTargetSpeed) v2Speed.X -= fAccelerate;
            }
            else if (iDirection == 2)
            {
                SetAnimation(3);
                // The stick's Y is negated because thumbstick Y is positive upward, while screen Y
                // grows downward.
                fTargetSpeed = -this.fMaxSpeed * padState.ThumbSticks.Left.Y;
                if (keyState.IsKeyDown(Keys.Down)) fTargetSpeed = this.fMaxSpeed;
                if (v2Speed.Y < fTargetSpeed) v2Speed.Y += fAccelerate;
            }
            else if (iDirection == 4)
            {
                SetAnimation(3);
                fTargetSpeed = -this.fMaxSpeed * padState.ThumbSticks.Left.Y;
                if (keyState.IsKeyDown(Keys.Up)) fTargetSpeed = -this.fMaxSpeed;
                if (v2Speed.Y > fTargetSpeed) v2Speed.Y -= fAccelerate;
            }
            else
            {
                SetAnimation(3);
                // SlowDown only brakes the X speed, so any vertical drift is kept while no
                // direction is held.
                SlowDown(2f);
            }

            v2NextLoc += (v2Speed + v2SpeedMod * 2) - new Vector2(0, 0.2f);
            Image.Location = v2NextLoc;
            v2NextLoc = Image.Location;
        }
        /// <summary>
        /// Priority is swimming, then wall slide (falling faster than 2), then air, then stand, run
        /// or dead. Falling faster than 2 also forces iState to 1. During an attack the row is
        /// shifted down by one.
        /// </summary>
        public virtual void SetAnimation(int target)
        {
            if (iMode == 2)
            {
                if (Image.CurrentFrame < 4) Image.CurrentFrame = 4;
                Image.FrameFirst = 4;
                Image.FrameLast = 6;
                Image.FrameDelay = iSwimDelay;
                Image.CurrentRow = iRowSwim;
            }
            else if (iWallSlide != 0 && v2Speed.Y > 2)
            {
                Image.CurrentFrame = 9;
                Image.CurrentRow = iRowSlide;
            }
            else if (target == 2 || v2Speed.Y > 2)
            {
                iState = 1;
                Image.FrameFirst = 2;
                Image.FrameLast = 9;
                Image.FrameDelay = iJumpDelay;
                Image.CurrentRow = iRowJump;
            }
            else if (target == 0)
            {
                Image.FrameFirst = 0;
                Image.FrameLast = 3;
                Image.FrameDelay = iStandDelay;
                Image.CurrentRow = iRowStand;
            }
            else if (target == 1)
            {
                Image.FrameFirst = 0;
                Image.FrameLast = iRunFrame;
                Image.FrameDelay = iRunDelay;
                Image.CurrentRow = iRowRun;
            }
            else if (target == 3)
            {
                Image.FrameFirst = 0;
                Image.FrameLast = 5;
                Image.FrameDelay = 8;
                Image.CurrentRow = 6;
            }
            // Keeps the frame inside the new range when switching from a longer animation.
            if (Image.CurrentFrame > Image.FrameLast) Image.CurrentFrame = Image.FrameFirst;

            if (iAttackAnim > 0) Image.CurrentRow += 1;
        }

        /// <summary>
        /// Resolves the proposed location against every active platform. It first carries the
        /// character with the current platform's v2Change and clamps the speed. In the loop it
        /// handles trigger platforms (solid 5-12), side walls with step-up, landings and ceiling
        /// bumps. Afterward it applies crush damage, water transitions, wall-slide state, gravity
        /// or landing, and scrolling, then records the new standing platform.
        /// </summary>
        public virtual void CheckMovement(Vector2 nextLoc)
        {
            int iTouchPlat = 0;
            int MovingPlat2 = 0;
            int NotMovingIntoPlat = 0;
            int NotMovingDown = 0;
            int iTop = 0;
            iHitSide = 0;

            bool bLeft = false;
            bool bRight = false;
            bool bTop = false;
            bool bBottom = false;

            nextLoc += Game1.platforms[iOnPlatId].v2Change;
            
            bool bScrollX = true;
            bool bScrollY = true;

            if (bDead || bWinning)
            {
                bScrollX = false;
                bScrollY = false;
            }
            else
            {
                // Past y 740, above y -200, or outside x -200 to 1250 counts as falling out. A
                // bounce sets Y speed to -260, but the clamp below cuts that to -30.
                if (nextLoc.Y > 590 + 150 || nextLoc.Y < -200 || nextLoc.X < -200 || nextLoc.X > 1250)
                {
                    if ((Global.bNoFall || bDeity) && iNoFallCount > 0)
                    {
                        iNoFallCount--;
                        v2Speed.Y = -260;
                        SoundMan.PlaySound(2, "enemy_flySmall");
                    }
                    else Die();

                    if (Game1.bst.UnlockEntry((int)BESTIARY_PAGE.ITEMS, 30))
                    {
                        Game1.iDrawAlertParam = 30;
                        Game1.iDrawAlertType = (int)DRAW_ALERT.BESTIARY;
                        Game1.iDrawAlertCounter = 355;
                    }
                }
            }
            
            #region Check Speed and Cancel on Extremes
            // Speed is capped at 30 on both axes, so no single frame moves the character more than
            // 30 pixels plus SpeedMod.
            if (v2Speed.X > 30) v2Speed.X = 30;
            else if (v2Speed.X < -30) v2Speed.X = -30;

            if (v2Speed.Y > 30) v2Speed.Y = 30;
            else if (v2Speed.Y < -30) v2Speed.Y = -30;
            #endregion

            int iLeftHits = 0;
            int iRightHits = 0;
            bool bSwim = false;
            int iHitCount = 0;

            GamePadState padState = GamePad.GetState(Global.contPlayer);
            KeyboardState keyState = Keyboard.GetState();
            #region Quick Death Pit Checking
            int DeathPlat = 999;
            
            #endregion

            // Overlap is tested against the box at the current Image position. It is refreshed
            // only after a landing or a ceiling bump.
            Rectangle rCheck1 = this.Image.BoundBox();
            Rectangle rCheck2;

            if (!bDead && !bWinning)
            {
                for (int a = 0; a < Game1.platforms.Count; a++) // check collision with platforms
                {
                    tempPlat = Game1.platforms[a];
                       
                    
                    // Once five landings have been counted in this pass, the index is moved to the
                    // end, so the loop stops after this platform, and a 999 hit is dealt.
                    if (iHitCount >= 5)
                    {
                        a = Game1.platforms.Count() - 1;
                        Hit(999, 0);
                    }
                    

                    if (tempPlat.iGroup != this.iIgnorePlatGroup && tempPlat.ActivePlat())
                    {
                        rCheck2 = tempPlat.Image.BoundBox();
                        iHitSide = Phys.Collide(rCheck1, rCheck2);

                        if (iHitSide != 0)
                        {
                            // Solids 5-12 act as triggers and never block. 5 kills, 6 saves and
                            // returns to the map, 7 marks water, 8 and 9 stop horizontal or
                            // vertical scrolling, 10 launches with its Slide, and 11 and 12 change
                            // the vertical scroll buffers.
                            if (tempPlat.iSolid >= 5 && tempPlat.iSolid <= 12)
                            {
                                if (tempPlat.iSolid == 7) bSwim = true;
                                if (tempPlat.iSolid == 10)
                                {
                                    if (tempPlat.Slide.X != 0 || tempPlat.Slide.Y != 0)
                                    {
                                        iOnPlatId = 0;
                                        iState = 1;
                                        v2SpeedMod = tempPlat.Slide;
                                        if (tempPlat.Slide.X != 0) v2Speed.X = tempPlat.Slide.X * 0.5f;
                                        if (tempPlat.Slide.Y != 0) v2Speed.Y = tempPlat.Slide.Y * 0.5f;
                                        SoundMan.PlaySound(Global.SFX, "gear");
                                    }
                                }
                                if (tempPlat.iSolid == 5)
                                {
                                    Die();
                                }
                                else if (tempPlat.iSolid == 6)
                                {
                                    SoundMan.PlaySound(Global.Music, "Klockworx");
                                    
                                    Game1.currentState = Game1.GameState.Map;
                                    Global.levelOffset = Vector2.Zero;
                                    Game1.SaveData();
                                }
                                else if (tempPlat.iSolid == 8) bScrollX = false;
                                else if (tempPlat.iSolid == 9) bScrollY = false;
                                else if (tempPlat.iSolid == 11)
                                {
                                    Global.iBufferBottom = 250;
                                    Global.iBufferTop = 470;
                                }
                                else if (tempPlat.iSolid == 12)
                                {
                                    Global.iBufferBottom = 360;
                                    Global.iBufferTop = 360;
                                }
                            }
                            else
                            {
                                // Only solid-1 platforms block from the side. Contact 1 or 5
                                // pushes the character to the right of the platform, and 2 or 6
                                // pushes it to the left. The speed into the wall is zeroed.
                                if ((iHitSide == 1 || iHitSide == 2 || iHitSide == 5 || iHitSide == 6) && tempPlat.iSolid == 1)
                                {
                                    #region Hit From Side
                                    if (iHitSide == 1 || iHitSide == 5)
                                    {
                                        bLeft = true;
                                        iTouchPlat = a;
                                        iLeftHits++;

                                        Image.Location = new Vector2(rCheck2.X + rCheck2.Width - 33, Image.Location.Y) + Game1.platforms[a].v2Change;
                                        if (v2Speed.X < 0) v2Speed.X = 0;
                                    }
                                    else if (iHitSide == 2 || iHitSide == 6)
                                    {
                                        bRight = true;
                                        iTouchPlat = a;
                                        iRightHits++;

                                        Image.Location = new Vector2(rCheck2.X - 70, Image.Location.Y) + Game1.platforms[a].v2Change;
                                        if (v2Speed.X > 0) v2Speed.X = 0;
                                    }
                                    #endregion

                                    #region Stepping Up
                                    // Step-up: if the feet, less iStepHeight (25), are above the
                                    // platform top minus 21, the character lands on the ledge
                                    // instead of being stopped.
                                    iTop = rCheck2.Y - 21;
                                    

                                    if (Image.Location.Y + Image.CollideHeight - iStepHeight <= iTop && iInputDisable == 0 && v2Speed.Y > -1)
                                    {
                                        bBottom = true;
                                        Land();
                                        iHitCount++;
                                        nextLoc.Y = iTop - ((Image.FrameHeight - Image.CollideHeight) / 2) - Image.CollideHeight + 23;
                                        rCheck1 = this.Image.BoundBox();
                                    }
                                    
                                    #endregion
                                    else if (iMode == 1)
                                    {
                                        Hit(999, 0);
                                    }
                                    else if ((v2Speed.X >= 0 && (iHitSide == 2 || iHitSide == 6)) || (v2Speed.X <= 0 && (iHitSide == 1 || iHitSide == 5)))
                                        NotMovingIntoPlat = 1;
                                        
                                }

                                if (iHitSide == 4 && v2Speed.Y >= 0) //collide top
                                {
                                    if (tempPlat.iSolid == 2) DeathPlat = a;  // death
                                    else
                                    {
                                        iTop = rCheck2.Y;
                                        // Solid-1 platforms always catch a landing. Others catch
                                        // it only when the feet are within iStepHeight of the top,
                                        // so rising through a one-way platform does not snap onto
                                        // it. Solid-2 platforms only record DeathPlat.
                                        if (tempPlat.iSolid == 1 || Image.Location.Y + Image.CollideHeight - iStepHeight <= iTop)
                                        {
                                            bBottom = true;
                                            NotMovingDown = 1;
                                            iTouchPlat = a;
                                            iHitCount++;
                                            nextLoc.Y = iTop - ((Image.FrameHeight - Image.CollideHeight) / 2) - Image.CollideHeight + 5;
                                            rCheck1 = this.Image.BoundBox();

                                            tempPlat.OnAction();
                                        }
                                    }
                                }
                                if (iHitSide == 3 && tempPlat.iSolid == 1) // collide bottom
                                {
                                    bTop = true;
                                    // A ceiling bump places the character just below the platform,
                                    // unless a floor already placed it this frame.
                                    if (!bBottom) nextLoc.Y = rCheck2.Y + rCheck2.Height - 10;
                                    v2Speed.Y = 0;
                                    rCheck1 = this.Image.BoundBox();
                                }
                            }
                        }
                    }
                }

                // Counts the frames in which the character touches a floor and a ceiling, or both
                // side walls, at once.
                if ((bTop && bBottom) || (bLeft && bRight))
                {
                    iCrushCounter++;
                }
                else
                {
                    iCrushCounter = 0;
                }
                if (iCrushCounter >= 10)
                {
                    SoundMan.PlaySound(Global.SFX, "sound_crush");
                    Hit(999, 0);
                    iCrushCounter = 0;
                }
                

                // iMode is updated only further down, so these sounds and the song volume change
                // only on the frame of entering or leaving water.
                if (bSwim == true && iMode != 2)
                {
                    SoundMan.PlaySound(Global.SFX, "sound_waterUnder");
                    SoundMan.PlaySound(Global.SFX, "sound_waterEnter");
                    SoundMan.fPitchMod = 0.4f;
                    SoundMan.SetSongVolume(0.2f);
                }
                else if (bSwim != true && iMode == 2)
                {
                    SoundMan.StopSound("sound_waterUnder");
                    SoundMan.PlaySound(Global.SFX, "sound_waterExit");
                    SoundMan.fPitchMod = 0f;
                    SoundMan.SetSongVolume();
                }
                
                if (NotMovingIntoPlat == 1)
                {
                    nextLoc.X = Image.Location.X;
                }


                // A left wall wins when both sides are touched. Swimming never wall-slides.
                if (iLeftHits != 0 && !bSwim)
                    iWallSlide = 1;
                else if (iRightHits != 0 && !bSwim)
                    iWallSlide = 2;
                else iWallSlide = 0;

                if (NotMovingDown == 1)
                {
                    Land();
                    iWallSlide = 0;
                }
                else if (iMode == 2) Gravity(.8f);
                else Gravity(1);

                if (bSwim) iMode = 2;
                else if (iMode != 1) iMode = 0;

                // iTouchPlat stays 0 when nothing was touched, so platform 0's Slide is the one
                // checked then.
                tempPlat = Game1.platforms[iTouchPlat];
                if (tempPlat.Slide.X != 0 || tempPlat.Slide.Y != 0)
                {
                    v2SpeedMod = tempPlat.Slide;
                }
            }


            // Positions are truncated to whole pixels.
            nextLoc.X = (int)nextLoc.X;
            nextLoc.Y = (int)nextLoc.Y;

            fHeightDif = nextLoc.Y - Image.Location.Y;

            // save the last distances, moving things up
            heightMove[9] = heightMove[8];
            heightMove[8] = heightMove[7];
            heightMove[7] = heightMove[6];
            heightMove[6] = heightMove[5];
            heightMove[5] = heightMove[4];
            heightMove[4] = heightMove[3];
            heightMove[3] = heightMove[2];
            heightMove[2] = heightMove[1];
            heightMove[1] = heightMove[0];
            heightMove[0] = (int)fHeightDif;


            Image.Location = nextLoc;

            #region Check Buffer
            CheckBuffer(bScrollX, bScrollY, bInfiniteScroll);
            #endregion

            // The platform being left is told to reset before iOnPlatId moves on.
            if (iTouchPlat != iOnPlatId) Game1.platforms[iOnPlatId].ResetPlat();
            iOnPlatId = iTouchPlat;
        }
        public virtual void Gravity(float fMultiplier)
        {
            if (iCurrentGravity < iGravity) iCurrentGravity++;

            // The cap is tested before adding, so the speed can exceed iMaxFallSpeed *
            // fStyleFallSpeed by up to one gravity step. Wall sliding then cuts the downward speed
            // by 20% each frame.
            if (v2Speed.Y < iMaxFallSpeed*Global.fStyleFallSpeed)
            {
                v2Speed.Y += iCurrentGravity;
            }

            if (v2Speed.Y > 0 && iWallSlide != 0)
            {
                v2Speed.Y *= 0.8f;
            }

            // The multiplier also scales upward speed.
            v2Speed.Y *= fMultiplier;
        }
        public virtual void Land()
        {
            // The landing sound uses the speed from before it is zeroed below, so only falls
            // faster than 5 make a sound.
            if (v2Speed.Y > 5)
            {
                SoundMan.PlaySound(Global.SFX, "chester_land" + strGround);
            }

            iState = 0;
            bJump = false;
            iNoFallCount = 2;
            v2Speed.Y = 0;
            iJumpCount = 0;
            bJumpReleased = true;
            iCurrentGravity = 0;
            iJumpHold = 0;
            iHoverPower = iHoverPowerTotal;
        }

        /// <summary>
        /// Scrolls the level when the character is within a buffer of the 1280x720 screen's edges.
        /// The step is capped at the overshoot / 25, or / 5 at the bottom, unless infinite scroll
        /// is on. Steps below 2 are dropped. With both vertical buffers at 360 and Y at 420, the
        /// bottom overshoot is 60, capped to 12. With Y at 300, the top overshoot is 60, capped to
        /// 2. The character and Global.levelOffset are shifted by the same amount.
        /// </summary>
        public virtual void CheckBuffer(bool bScrollX, bool bScrollY, bool bInfiniteScroll)
        {
            #region Check Buffer
            int iCheck = 5;
            int iMulti = 25;
            Vector2 v2Offset = new Vector2(0, 0);
            if (bScrollX)
            {
                if (1280 - Image.Location.X < Global.iBufferRight)
                {
                    if (!bInfiniteScroll) iCheck = (int)(Global.iBufferRight - (1280 - Image.Location.X)) / iMulti;
                    else iCheck = 99999;
                    int iScroll = Global.iBufferRight - (1280 - (int)Image.Location.X);
                    if (iScroll > iCheck) iScroll = iCheck;
                    if (iScroll < 2) iScroll = 0;
                    Game1.scrollX -= iScroll;
                    v2Offset.X = -iScroll;
                }
                else if (Image.Location.X + Image.FrameWidth < Global.iBufferLeft)
                {
                    if (!bInfiniteScroll) iCheck = (int)(Global.iBufferLeft - Image.Location.X) / iMulti;
                    else iCheck = 99999;
                    int iScroll = Global.iBufferLeft - ((int)Image.Location.X + Image.FrameWidth);
                    if (iScroll > iCheck) iScroll = iCheck;
                    if (iScroll < 2) iScroll = 0;
                    Game1.scrollX += iScroll;
                    v2Offset.X = iScroll;
                }
            }
            if (bScrollY)
            {
                if (Image.Location.Y < Global.iBufferTop)
                {
                    if (!bInfiniteScroll) iCheck = (int)(Global.iBufferTop - Image.Location.Y) / iMulti;
                    else iCheck = 99999;
                    int iScroll = Global.iBufferTop - (int)Image.Location.Y;
                    if (iScroll > iCheck) iScroll = iCheck;
                    if (iScroll < 2) iScroll = 0;
                    Game1.scrollY -= iScroll;
                    v2Offset.Y = iScroll;
                }
                else if (720 - Image.Location.Y < Global.iBufferBottom)
                {
                    if (!bInfiniteScroll) iCheck = (int)(Global.iBufferBottom - (720 - Image.Location.Y)) / (iMulti/5);
                    else iCheck = 99999;
                    int iScroll = Global.iBufferBottom - (720 - (int)Image.Location.Y);
                    if (iScroll > iCheck) iScroll = iCheck;
                    if (iScroll < 2) iScroll = 0;
                    Game1.scrollY += iScroll;
                    v2Offset.Y = -iScroll;
                }
            }

            Global.levelOffset += v2Offset;
            Image.Location += v2Offset;
            
            #endregion
        }

        /// <summary>
        /// Brakes X speed toward 0 in 0.1 steps. The loop runs ceil(fSteps) times, so 2.5 steps
        /// take off 0.3.
        /// </summary>
        public virtual void SlowDown(float fSteps)
        {
            for (int a = 0; a < fSteps; a++)
            {
                if (v2Speed.X < 0)
                    if (v2Speed.X > -0.1f) v2Speed.X = 0;
                    else v2Speed.X += 0.1f;
                else if (v2Speed.X > 0)
                    if (v2Speed.X < 0.1f) v2Speed.X = 0;
                    else v2Speed.X -= 0.1f;
            }
        }

        /// <summary>
        /// Every jump first detaches from the current platform. In water each held frame swims
        /// upward at 0.8 of the jump force for up to 15 frames. In mode 1 the speed is a flat -10
        /// for up to iJumpHeight frames. Otherwise LandJump runs.
        /// </summary>
        public virtual void Jump(ContInput contInput)
        {
            Game1.platforms[iOnPlatId].ResetPlat();
            iOnPlatId = 0;

            if (iMode == 2)
            {
                iJumpCount = 0;

                if (contInput.Press("A", true) && iJumpHold < 15) // in the water
                {
                    iCurrentGravity = 0;
                    v2Speed.Y = -iJumpForce * .8f;
                    iJumpHold++;
                    bJumpReleased = true;
                }
                else
                {
                    bJumpDisable = false;
                    bJumpReleased = false;
                    iJumpHold = 0;
                }
            }
            else if (iMode == 1)
            {
                iJumpCount = 0;

                if (contInput.Press("A", true) && iJumpHold < iJumpHeight)
                {
                    iCurrentGravity = 0;
                    v2Speed.Y = -10;

                    iJumpHold++;
                }
                else
                {
                    bJumpDisable = false;
                    bJumpReleased = false;
                    iJumpHold = iJumpHeight;
                }
            }
            else
            {
                LandJump(contInput);
            }

        }

        public virtual void LandJump(ContInput contInput)
        {
            // Press("A", true) is used as the held test. Each held frame sets the speed to
            // -iJumpForce until iJumpHold reaches iJumpHeight. Letting go jumps iJumpHold to the
            // maximum, so the push cannot resume.
            if (contInput.Press("A", true) && iJumpHold < iJumpHeight) // on the ground
            {
                if (iJumpHold == 0)
                {
                    SoundMan.PlaySound(2, strJumpSound);
                    Image.CurrentFrame = 0;
                }
                iCurrentGravity=0;
                v2Speed.Y = -iJumpForce;
                iJumpHold++;
                iState = 1;
            }
            else
            {
                bJumpDisable = false;
                bJumpReleased = false;
                iJumpHold = iJumpHeight;
                iState = 1;
            }

            // bJumpReleased is true from Land until the first frame A is no longer held during the
            // jump. Both the hover and the double jump wait for it to be false.
            if (bHover && !bJumpReleased) //debug hover attack
            {
                if (iJumpCount == 0 && contInput.Press("A", false))
                {
                    iJumpCount = 1;
                }
                else if (iJumpCount == iJumpMax && contInput.Press("A", true) && iHoverPower > 0)
                {
                    iHoverPower--;
                    v2Speed.Y = -.1f;
                }
            }

            // The double jump sets iJumpHold to iJumpHeight - 8, giving 8 more frames of upward
            // push. It sets bJumpDisable, so Move does not also start a fresh jump until A is
            // released.
            if (contInput.Press("A", false) && iJumpHold == iJumpHeight && !bJumpReleased && iJumpCount < iJumpMax && !bDisableDouble)
            {
                SoundMan.PlaySound(2, strJumpDoubleSound);
                iJumpCount++;
                bJumpDisable = true;
                iJumpHold = iJumpHeight - 8;
                iState = 1;
            }

        }

        public virtual void Attack(ContInput contInput)
        {
            bool bResult = false;
            Vector2 v2Offset = Global.levelOffset;
            int iCDirection = 0;
            int iOffset = 0;
            if (Image.Effect == SpriteEffects.None) iCDirection = 1;
            else iCDirection = 3;
            // While sliding on a wall, the shot direction is the opposite of the sprite's facing.
            if (iWallSlide != 0) if (iCDirection == 1) iCDirection = 3; else iCDirection = 1;


            // The spawn point is converted to screen space and shifted 25 pixels right. Cooldown
            // and animation are set only if the bullet was actually added.
            bResult = Game1.AddBullets(true, iStandardBullet, iCurrentLevel, iCDirection, new Vector2(Image.Location.X + 25 - v2Offset.X, Image.Location.Y - v2Offset.Y), Vector2.Zero, ElementType);

            if (bResult)
            {
                iAttackCounter = iAttackLimit;
                bAttacked = true;
                // A looping attacker forces its frame counter high and plays 26 attack frames.
                // Others restart at frame 0 and play 15.
                if (bAttackLoop)
                {
                    Image.FrameCounter = 999;
                    iAttackAnim = 26;
                }
                else
                {
                    Image.FrameCounter = 1;
                    Image.CurrentFrame = 0;
                    iAttackAnim = 15;
                }
            }
            else bAttacked = false;
        }


        /// <summary>
        /// The first special ever used shows an alert and records the character id once. Only type
        /// 9 fires a bullet, and ammo is charged only when it is added.
        /// </summary>
        public virtual void SpecialAttack(ContInput contInput)
        {
            if (!bSpecialUsed)
            {
                Game1.iDrawAlertType = 11;
                Game1.iDrawAlertCounter = 7 * 50 + 105;
                bSpecialUsed = true;
                if (!Global.lstUsedSpecials.Contains(iCharId)) Global.lstUsedSpecials.Add(iCharId);
            }
            if (iCharId == 9)
            {
                if (Game1.AddBullets(true, iSpecialAttack, iCurrentLevel, 1, Image.Location - Global.levelOffset + new Vector2(65, 50), Vector2.Zero, ElementType))
                {
                    iAmmo -= Global.iStyleSpecialCost; 
                    UpdateAmmo();
                }
            }
        }

        public void Heal()
        {
            if (iOuch <= 65) GamePad.SetVibration(Global.contPlayer, 0, 0);

            if (iOuch > 0) iOuch--;
        }

        /// <summary>
        /// Refills ammo to the level cap: 5, 7, 10, 12 or 15 for levels 1 to 5. These are the same
        /// values UpdateExp grants on level-up.
        /// </summary>
        public void FillAmmo()
        {
            if (iExp < lstLevelExp[1])
            {
                iAmmo = 5;
            }
            else if (iExp < lstLevelExp[2])
            {
                iAmmo = 7;
            }
            else if (iExp < lstLevelExp[3])
            {
                iAmmo = 10;
            }
            else if (iExp < lstLevelExp[4])
            {
                iAmmo = 12;
            }
            else
            {
                iAmmo = 15;
            }

            UpdateAmmo();
        }

        public virtual void Reset()
        {
            iLife = 10;
            FillAmmo();

            iJumpCount = 0;
            iDirection = 1;
            iState = 0;
            iOuch = 0;
            iOnPlatId = 0;

            UpdateHealth();
            UpdateAmmo();
            UpdateAmmoBar();
            UpdateLifebar();

            SetAnimation(0);
            bWinning = false;
            bDead = false;
            bUnlock = false;
            bEnd = false;
            bKnockout = false;

            v2SpeedMod = Vector2.Zero;
            v2Speed = Vector2.Zero;
            // Resets the sprite and the shared next location to the origin. The caller is left to
            // position the character.
            spImage.Location = Vector2.Zero;
            v2NextLoc = Vector2.Zero;

            Global.iBufferBottom = 360;
            Global.iBufferTop = 360;

            // Passing 0 refreshes the experience HUD without triggering a level-up, which needs a
            // positive gain.
            UpdateExp(0);
        }
        public void UpdateLifebar()
        {
            Game1.spCharIcon.CurrentFrame = this.iLifeIcon;
            Game1.spXpName.CurrentFrame = this.iNameFrame;
            Game1.spXpName.CurrentRow = this.iNameRow;

            // Element 0 leaves the element row as it was.
            if (iElementType == 1) Game1.spCharacterElement.CurrentRow = 8;
            else if (iElementType == 2) Game1.spCharacterElement.CurrentRow = 9;
            else if (iElementType == 3) Game1.spCharacterElement.CurrentRow = 10;
        }
        public virtual bool Hit(int power, int iElementHitBy)
        {
            return Hit(power, iElementHitBy, false);
        }
        public virtual bool Hit(int power, int iElementHitBy, bool bIgnoreOuch)
        {
            // A hit needs no active iOuch (unless bIgnoreOuch), no deity, and life above 0. While
            // bInvincible is set, only powers below 999 pass, so the 999 crush and impact kills
            // are blocked.
            if ((iOuch == 0 || bIgnoreOuch) && (!bInvincible || power < 999) && !bDeity && iLife > 0)
            {
                bool bEfficiency = true;

                // Elements form a cycle. Each element takes +1 from the next one (1 from 2, 2 from
                // 3, 3 from 1) and -1, with a minimum of 1, from the previous one.
                if (this.iElementType == 1)
                {
                    if (iElementHitBy == 2)
                    {
                        Game1.AddEffect(22, Image.Location + new Vector2(50, 50) - Global.levelOffset);
                        power += 1;
                    }
                    else if (iElementHitBy == 3)
                    {
                        Game1.AddEffect(23, Image.Location + new Vector2(50, 50) - Global.levelOffset);
                        power -= 1;
                        if (power < 1) power = 1;
                    }
                }
                else if (this.iElementType == 2)
                {
                    if (iElementHitBy == 3)
                    {
                        Game1.AddEffect(22, Image.Location + new Vector2(50, 50) - Global.levelOffset);
                        power += 1;
                    }
                    else if (iElementHitBy == 1)
                    {
                        Game1.AddEffect(23, Image.Location + new Vector2(50, 50) - Global.levelOffset);
                        power -= 1;
                        if (power < 1) power = 1;
                    }
                }
                else if (this.iElementType == 3)
                {
                    if (iElementHitBy == 1)
                    {
                        Game1.AddEffect(22, Image.Location + new Vector2(50, 50) - Global.levelOffset);
                        power += 1;
                    }
                    else if (iElementHitBy == 2)
                    {
                        Game1.AddEffect(23, Image.Location + new Vector2(50, 50) - Global.levelOffset);
                        power -= 1;
                        if (power < 1) power = 1;
                    }
                }
                GamePad.SetVibration(Global.contPlayer, 0.6f, 0.6f);
                Game1.AddEffect(2, this.spImage.Location + new Vector2(50, 50) - Global.levelOffset);
                // Damage is rounded up after scaling. Power 3 with a damage modifier of 1.5 takes
                // 5 life.
                iLife -= (int)Math.Ceiling(power * Global.fDamageMod);
                
                
                Game1.v2Shake = new Vector2(power * 10, power * 10);
                iOuch = 75;

                if (iLife <= 0) Die();

                UpdateHealth();

                SoundMan.PlaySound(Global.SFX, strHitSound);
                return true;
            }
            else return false;
        }

        public void Die()
        {
            SoundMan.PlaySound(2, strDeathSound);
            SoundMan.PlaySound(Global.Music, "song_RightBehindYou");
            iOuch = 0;
            GamePad.SetVibration(Global.contPlayer, 0, 0);
            bDead = true;
            
            bInfiniteScroll = true;

            // Only the shared speed is zeroed. SpeedMod keeps fading in MoveDead.
            this.Speed = Vector2.Zero;
        }

        public void UpdateHealth()
        {
            if (iLife <= 0)
            {
                GamePad.SetVibration(Global.contPlayer, 0, 0);

                // Each life value has its own bar width, from 217 at 1 to 384 at 10 or more. At 0
                // or below the width is 1.
                Game1.spLifeFill.FrameWidth = 1;
            }
            else if (iLife == 1) Game1.spLifeFill.FrameWidth = 217;
            else if (iLife == 2) Game1.spLifeFill.FrameWidth = 233;
            else if (iLife == 3) Game1.spLifeFill.FrameWidth = 252;
            else if (iLife == 4) Game1.spLifeFill.FrameWidth = 271;
            else if (iLife == 5) Game1.spLifeFill.FrameWidth = 290;
            else if (iLife == 6) Game1.spLifeFill.FrameWidth = 309;
            else if (iLife == 7) Game1.spLifeFill.FrameWidth = 327;
            else if (iLife == 8) Game1.spLifeFill.FrameWidth = 343;
            else if (iLife == 9) Game1.spLifeFill.FrameWidth = 356;
            else Game1.spLifeFill.FrameWidth = 384;
        }
        /// <summary>
        /// Maps exp to levels 1-5 with lstLevelExp. It also calls SetLevel each time, so the
        /// virtual hook runs on every lookup, including from UpdateAmmoBar.
        /// </summary>
        private int GetLevel(int exp)
        {
            int level = 0;
            if (exp < lstLevelExp[1])
            {
                level = 1;
            }
            else if (exp < lstLevelExp[2])
            {
                level = 2;
            }
            else if (exp < lstLevelExp[3])
            {
                level = 3;
            }
            else if (exp < lstLevelExp[4])
            {
                level = 4;
            }
            else
            {
                level = 5;
            }

            SetLevel(level);
            return level;
        }
        public virtual void SetLevel(int lev)
        {
            
        }
        public void UpdateExp(int iTemp)
        {
            iExp += iTemp;
            int iOld = iCurrentLevel;
            iCurrentLevel = GetLevel(iExp);

            if (iCurrentLevel == 1)
            {
                Game1.spXpLev.CurrentRow = 16; Game1.spXpLev.CurrentFrame = 6;
                Game1.spAmmoBar.CurrentFrame = 2;
                Game1.spAmmoBack.FrameHeight = 51;
            }
            else if (iCurrentLevel == 2)
            {
                Game1.spXpLev.CurrentRow = 16; Game1.spXpLev.CurrentFrame = 7;
                Game1.spAmmoBar.CurrentFrame = 3;
                Game1.spAmmoBack.FrameHeight = 70;
            }
            else if (iCurrentLevel == 3)
            {
                Game1.spXpLev.CurrentRow = 17; Game1.spXpLev.CurrentFrame = 6;
                Game1.spAmmoBar.CurrentFrame = 4;
                Game1.spAmmoBack.FrameHeight = 90;
            }
            else if (iCurrentLevel == 4)
            {
                Game1.spXpLev.CurrentRow = 17; Game1.spXpLev.CurrentFrame = 7;
                Game1.spAmmoBar.CurrentFrame = 5;
                Game1.spAmmoBack.FrameHeight = 105;
            }
            else
            {
                Game1.spXpLev.CurrentRow = 18; Game1.spXpLev.CurrentFrame = 6;
                Game1.spAmmoBar.CurrentFrame = 6;
                Game1.spAmmoBack.FrameHeight = 145;
            }

            // Level-up effects fire only on a gain that crosses a threshold. Ammo refills to the
            // new cap, and the attack level jumps to the new level.
            if (iCurrentLevel > iOld && iTemp > 0)
            {
                if (iCurrentLevel == 2) iAmmo = 7;
                else if (iCurrentLevel == 3) iAmmo = 10;
                else if (iCurrentLevel == 4) iAmmo = 12;
                else if (iCurrentLevel == 5) iAmmo = 15;

                iAttackLevel = iCurrentLevel;
                UpdateAmmo();
                UpdateAmmoBar();
                LevelUp(iCurrentLevel);
            }

            if (iCurrentLevel < 5)
            {
                // For exp 60 at level 2, the fill width is (60 - 15) / (65 - 15) * 121 + 4. That
                // is 108.9, truncated to 108, plus 4, giving 112, and the glow sits at x 305.
                Game1.spXpFill.FrameWidth = (int)(((float)(iExp - lstLevelExp[iCurrentLevel - 1]) / (float)(lstLevelExp[iCurrentLevel] - lstLevelExp[iCurrentLevel-1])) * 121f) + 4;
                Game1.spXpFill.Tint = Color.White;
            }
            else
            {
                Game1.spXpFill.FrameWidth = 124;
                Game1.spXpFill.Tint = Color.SlateGray;
            }
            Game1.spXpGlow.Location = new Vector2(193 + Game1.spXpFill.FrameWidth, 199);
        }
        public void UpdateAmmoBar()
        {
            int level = GetLevel(iExp);

            if (level == 1)
            {
                Game1.spAmmoBar.CurrentFrame = 2;
                Game1.spAmmoBack.FrameHeight = 51;
            }
            else if (level == 2)
            {
                Game1.spAmmoBar.CurrentFrame = 3;
                Game1.spAmmoBack.FrameHeight = 70;
            }
            else if (level == 3)
            {
                Game1.spAmmoBar.CurrentFrame = 4;
                Game1.spAmmoBack.FrameHeight = 90;
            }
            else if (level == 4)
            {
                Game1.spAmmoBar.CurrentFrame = 5;
                Game1.spAmmoBack.FrameHeight = 105;
            }
            else
            {
                Game1.spAmmoBar.CurrentFrame = 6;
                Game1.spAmmoBack.FrameHeight = 145;
            }
        }
        public void UpdateAmmo()
        {
            // Each ammo unit adds 8 pixels above a 7-pixel base, so 15 ammo gives 127.
            Game1.spAmmoFill.FrameHeight = 7 + (8 * iAmmo);
        }

        #region Draw Section

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            Color colDraw = Color.White;
            // In collision view the character is tinted by element. Deity mode overrides this with
            // black.
            if (Sprite.bCollisionMode)
            {
                if (this.iElementType == 1) colDraw = new Color(255, 200, 200);
                else if (this.iElementType == 2) colDraw = new Color(200, 200, 255);
                else if (this.iElementType == 3) colDraw = new Color(200, 255, 200);
            }
           if (bDeity) colDraw = new Color(0, 0, 0);
            Draw(spriteBatch, colDraw);
        }
        public virtual void Draw(SpriteBatch spriteBatch, Color colDraw)
        {
            // While iOuch is running, every third frame of iCounter is skipped, which makes the
            // character blink.
            if (iOuch <= 0 || iCounter % 3 != 0)
                Image.Draw(spriteBatch, colDraw);

            if (bDead)
            {
                spriteBatch.Draw(Game1.t2DeadOverlay, Vector2.Zero, new Rectangle(0, 0, 1280, 720), Color.White);
            }
            else if (bWinning)
            {
                spriteBatch.Draw(Game1.t2WinOverlay, Vector2.Zero, new Rectangle(0, 0, 1280, 720), Color.White);
            }

        }
        #endregion

    }
}
