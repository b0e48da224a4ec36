/*
 * A hopping enemy whose version, chosen in the constructor, sets its stats, sprite row, sounds,
 * timing and jump physics. SpecialUpdate drives a state machine. LANDED waits iStandTime times
 * Global.fSpawnRate frames, CROUCH waits 8 frames, LAUNCH sets the jump velocity toward the player
 * in one frame, and FALLING runs UpdateFalling until CheckPlatforms detects a landing and returns
 * to LANDED. SetState resets iCounter, so every timer counts from the last state change, while
 * bFalling gates gravity and landing checks separately from the state. Some versions spawn enemies
 * at the jump's peak or fire bullets while airborne, and some drop a shockwave bullet on landing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    public class EnemyJumping : Enemy
    {
        private string strSound = "";
        /// <summary>
        /// When true, the hopper keeps steering toward the player for the whole airborne phase
        /// instead of only while rising; Green, Red and BlueRock set it.
        /// </summary>
        private bool bTurning;
        private int iCounter = 0;
        /// <summary>
        /// Group of the platform last stood on; cleared to 0 on launch.
        /// </summary>
        private int iPlatId = 0;
        private bool bIgnoreOnPlat = false;
        /// <summary>
        /// Enables gravity and the landing check in SpecialUpdate. It starts true so a freshly
        /// placed hopper drops onto a platform; landing clears it and UpdateFalling sets it again
        /// each frame.
        /// </summary>
        private bool bFalling = true;
        /// <summary>
        /// Set on the first frame of downward motion so the peak actions run once per jump; cleared
        /// on crouch and launch.
        /// </summary>
        private bool bPeak = false;
        /// <summary>
        /// When true, landing fires a pseudo_rock bullet; Shock and BlueRock set it, and Rat
        /// toggles it per jump.
        /// </summary>
        private bool bShockwave = false;
        private int iVersion;

        public int MaxSpeed
        {
            get { return iMaxSpeed; }
            set { iMaxSpeed = value; }
        }
        private int iMaxSpeed = 6;

        public int Jump
        {
            get { return iJump; }
            set { iJump = value; }
        }
        private int iJump = 17;

        public int State
        {
            get { return iState; }
            set { iState = value; }
        }
        private int iState = JUMPING_FALLING;
        const int JUMPING_LANDED = 0;
        const int JUMPING_LAUNCH = 1;
        const int JUMPING_FALLING = 2;
        const int JUMPING_CROUCH = 3;

        private int iStandTime = 50;

        /// <summary>
        /// Extra speed added every frame. UpdateFalling walks it toward zero in 0.2 steps, and side
        /// contacts zero it.
        /// </summary>
        private Vector2 v2SpeedMod = Vector2.Zero;
        /// <summary>
        /// Gravity added per frame while bFalling is set; UpdateFalling adds another 0.1 while
        /// rising.
        /// </summary>
        private float fFallSpeed = 0.2f;
        private float fAccel = 0.2f;

        public EnemyJumping(Vector2 v2Location, int version)
            : base(v2Location)
        {
            // Row of the bunny sheet; a version matching no branch keeps row 0 and the field
            // defaults above.
            int iSpriteFrame = 0;
            if (version == (int)hopperVersion.Emo)
            {
                iBstPage = 20;
                Exp = 3;
                iStartLife = 6;
                Power = 2;
                ElementType = (int)elementTypes.sharp;
                Type = "jumpingEmo";
                strSound = "enemy_emoHopper";
                iSpriteFrame = (int)bunnyType.EMO_HOPPER;
                iStandTime = 120;
                fFallSpeed = 0.3f;
                fAccel = 0.2f;
                bTurning = false;
                iMaxSpeed = 8;
                iJump = 15;
                iVersion = (int)hopperVersion.Emo;
            }
            else if (version == (int)hopperVersion.Punk)
            {
                iBstPage = 18;
                Exp = 4;
                iStartLife = 6;
                Power = 2;
                ElementType = (int)elementTypes.conductive;
                Type = "jumpingPunk";
                strSound = "enemy_punkHopperJump";
                iSpriteFrame = (int)bunnyType.PUNK_HOPPER;
                iStandTime = 180;
                fFallSpeed = 0.3f;
                fAccel = 0.2f;
                bTurning = false;
                iMaxSpeed = 8;
                iJump = 15;
                iVersion = (int)hopperVersion.Punk;
            }
            else if (version == (int)hopperVersion.White)
            {
                iBstPage = 22;
                Exp = 3;
                iStartLife = 7;
                Power = 2;
                ElementType = (int)elementTypes.sharp;
                Type = "jumpingWhite";
                strSound = "enemy_whiteHopper";
                iSpriteFrame = (int)bunnyType.WHITE_HOPPER;
                iStandTime = 50;
                fFallSpeed = 0.3f;
                fAccel = 0.2f;
                bTurning = false;
                iMaxSpeed = 8;
                iJump = 15;
                iVersion = (int)hopperVersion.White;
            }
            else if (version == (int)hopperVersion.Shock)
            {
                iBstPage = 24;
                Exp = 3;
                iStartLife = 7;
                Power = 3;
                ElementType = (int)elementTypes.conductive;
                Type = "jumpingShock";
                strSound = "enemy_stoneHopper";
                iSpriteFrame = (int)bunnyType.SHOCK_HOPPER;
                iStandTime = 60;
                fFallSpeed = 0.4f;
                fAccel = 0.3f;
                bTurning = false;
                iMaxSpeed = 3;
                iJump = 15;
                bShockwave = true;
                iVersion = (int)hopperVersion.Shock;
            }
            else if (version == (int)hopperVersion.Rat)
            {
                iBstPage = 26;
                Exp = 3;
                iStartLife = 7;
                Power = 3;
                ElementType = (int)elementTypes.magic;
                iSpriteFrame = (int)bunnyType.RAT_HOPPER;
                Type = "jumpingRat";
                strSound = "enemy_mouse";
                iStandTime = 30;
                fFallSpeed = 0.7f;
                fAccel = 0.3f;
                bTurning = false;
                iMaxSpeed = 4;
                iJump = 20;
                bShockwave = false;
                iVersion = (int)hopperVersion.Rat;
            }
            else if (version == (int)hopperVersion.Frog)
            {
                iBstPage = 3;
                Exp = 3;
                iStartLife = 7;
                Power = 2;
                ElementType = (int)elementTypes.magic;
                Type = "jumpingFrog";
                strSound = "enemy_frogHopper";
                iSpriteFrame = (int)bunnyType.FROG_HOPPER;
                iStandTime = 40;
                fFallSpeed = 0.3f;
                fAccel = 0.2f;
                bTurning = false;
                iMaxSpeed = 8;
                iJump = 15;
                iVersion = (int)hopperVersion.Frog;
            }
            else if (version == (int)hopperVersion.Green)
            {
                iBstPage = 23;
                Exp = 3;
                iStartLife = 7;
                Power = 2;
                ElementType = (int)elementTypes.magic;
                Type = "jumpingGreen";
                strSound = "enemy_greenHopper";
                iSpriteFrame = (int)bunnyType.GREEN_HOPPER;
                iStandTime = 60;
                // Green rises for about 66 frames (7 / 0.107) and then gains only 0.007 per frame
                // while falling, so with bTurning it drifts toward the player.
                fFallSpeed = 0.007f;
                fAccel = 0.1f;
                bTurning = true;
                iMaxSpeed = 6;
                iJump = 7;
                iVersion = (int)hopperVersion.Green;
            }
            else if (version == (int)hopperVersion.Red)
            {
                iBstPage = 21;
                Exp = 3;
                iStartLife = 7;
                Power = 2;
                ElementType = (int)elementTypes.conductive;
                Type = "jumpingRed";
                strSound = "enemy_redHopper";
                iSpriteFrame = (int)bunnyType.RED_HOPPER;
                iStandTime = 40;
                fFallSpeed = 0.01f;
                fAccel = 0.1f;
                bTurning = true;
                iMaxSpeed = 5;
                iJump = 10;
                iVersion = (int)hopperVersion.Red;
            }
            else if (version == (int)hopperVersion.BlueRock)
            {
                iBstPage = 25;
                ElementType = (int)elementTypes.sharp;
                Type = "jumpingRockBlue";
                strSound = "enemy_stoneHopper";
                iSpriteFrame = (int)bunnyType.BLUE_ROCK;
                iStandTime = 20;
                fFallSpeed = 0.01f;
                fAccel = 0.1f;
                bTurning = true;
                iMaxSpeed = 6;
                iJump = 10;
                bShockwave = true;
                iVersion = (int)hopperVersion.BlueRock;
            }

            // All versions share the bunny sheet and 128-pixel frames, with a 50 by 75 collision
            // box inside them.
            Image = new Sprite(Game1.t2Enemies["bunny"], v2Location, 128, 128, 0, iSpriteFrame, 0.0025f);
            Image.Collide = true;
            Image.CollideHeight = 75;
            Image.CollideWidth = 50;
            Image.Origin = new Vector2(0, 10);
            Image.FrameLast = 3;
            Image.FrameDelay = 10;
            Image.Speed = new Vector2(0, 0);
            Invincible = false;
            Image.ActiveDist = 0;
            iLife = iStartLife;
            SetRaveColor();
        }

        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            iCounter++;
            Image.ActiveDist = 1.3f;
            // v2SpeedMod is added on every frame, in every state.
            Image.Speed += v2SpeedMod;
            if (iState == JUMPING_LANDED)
            {
                // The modulus is a float product. With a spawn rate of 1 and iStandTime 50,
                // crouching starts when iCounter reaches 50, since SetState reset it to 0 on
                // landing.
                if (iCounter % (iStandTime * Global.fSpawnRate) == 0)
                    SetState(JUMPING_CROUCH);
            }
            else if (iState == JUMPING_LAUNCH)
            {
                float fDirection;
                // The launch direction is only a ±0.2 nudge toward the player; UpdateFalling then
                // accelerates sideways while rising.
                if (Image.Location.X + Global.levelOffset.X < chester.Image.Location.X)
                {
                    Image.Effect = SpriteEffects.FlipHorizontally;
                    fDirection = 0.2f;
                }
                else
                {
                    Image.Effect = SpriteEffects.None;
                    fDirection = -0.2f;
                }
                if (iVersion == (int)hopperVersion.Rat)
                {
                    // Random.Next(0, 4) returns 0 to 3, so 0 and 1 give a half chance of a low hop
                    // at -iJump / 2 that skips the landing shockwave. Integer division makes that
                    // -10 for Rat's 20. Otherwise Rat makes a full jump with the shockwave.
                    if (Global.random.Next(0, 4) <= 1)
                    {
                        bShockwave = false;
                        Image.Speed = new Vector2(fDirection, -iJump / 2);
                        SoundMan.PlaySound(SoundMan.SOUND_ENEMY, "enemy_mouseLow", (int)(Image.Location.X + Global.levelOffset.X));
                    }
                    else
                    {
                        bShockwave = true;
                        Image.Speed = new Vector2(fDirection, -iJump);
                        SoundMan.PlaySound(SoundMan.SOUND_ENEMY, "enemy_mouseHigh", (int)(Image.Location.X + Global.levelOffset.X));
                    }
                }
                else
                    Image.Speed = new Vector2(fDirection, -iJump);
                // The version's own jump sound plays in addition to any Rat-specific one.
                SoundMan.PlaySound(SoundMan.SOUND_ENEMY, strSound, (int)(Image.Location.X + Global.levelOffset.X));
                // SetState resets iCounter; clearing iPlatId and PlatformOn marks the hopper as
                // off every platform.
                SetState(JUMPING_FALLING);
                iPlatId = 0;
                PlatformOn = -1;
                iCounter = 0;
            }
            else if (iState == JUMPING_FALLING)
            {
                UpdateFalling(chester);
            }
            else if (iState == JUMPING_CROUCH)
            {
                // Crouch lasts 8 frames: iCounter is 0 after SetState, and launch happens when it
                // reaches 8.
                if (iCounter % 8 == 0)
                    SetState(JUMPING_LAUNCH);
            }
            // This runs after the state branch, so in FALLING the order each frame is
            // UpdateFalling, then gravity, then the landing check. Once landed, bFalling stays
            // false and no gravity applies.
            if (bFalling)
            {
                Image.Speed += new Vector2(0, fFallSpeed);
                CheckPlatforms(true);
            }
        }

        /// <summary>
        /// Tests solid and petal platforms. With bLand true, a BM contact lands the hopper and a TM
        /// contact with a solid platform stops upward motion. In both modes, side or corner
        /// contacts are handled for the first such platform only. Returns that side contact, or 0.
        /// </summary>
        private int CheckPlatforms(bool bLand)
        {
            int iTouched = 0;
            int iLength = Game1.platforms.Count;
            for (int i = 0; i < iLength; i++)
            {
                Platform pl = Game1.platforms[i];
                if (pl.Image.Active && (pl.Solid == (int)solidStates.solid || pl.Solid ==(int)solidStates.petal))
                {
                    Rectangle rCheck = pl.Image.BoundBox();
                    Rectangle rSelf = Image.BoundBox();
                    // Without bLand, the box is widened by 50 pixels in the direction of travel
                    // (leftward when the X speed is zero or negative) to find walls ahead.
                    if (!bLand)
                    {
                        if (Image.Speed.X > 0)
                            rSelf.Width += 50;
                        else
                        {
                            rSelf.Width += 50;
                            rSelf.X -= 50;
                        }
                    }
                    int iData = Phys.Collide(rSelf, rCheck);
                    if (iData != 0)
                    {
                        if (bLand)
                        {
                            // Landing needs a BM contact; a platform whose group matches iPlatId
                            // is skipped only while bIgnoreOnPlat is set.
                            if (iData == (int)physicsStates.BM && (!bIgnoreOnPlat || pl.Group != iPlatId))
                            {
                                // Rests the sprite on the platform top. The offset removes half
                                // the gap between frame and collision height plus the box height,
                                // less 10. With FrameHeight 128 and CollideHeight 75, that is
                                // about 91 pixels above the top.
                                Image.Location = new Vector2(Image.Location.X, pl.Location.Y - (Image.FrameHeight - Image.CollideHeight) / 2 - Image.CollideHeight + 10);
                                iPlatId = pl.Group;
                                PlatformOn = pl.Group;
                                bIgnoreOnPlat = false;
                                Image.Speed *= new Vector2(1, 0);
                                SetState(JUMPING_LANDED);
                                bFalling = false;
                            }
                            else if (iData == (int)physicsStates.TM && pl.Solid == (int)solidStates.solid)
                            {
                                Image.Speed *= new Vector2(1, 0);
                                // Vertical speed is zeroed and the sprite pushed 5 down, so the
                                // head leaves the platform before gravity takes over.
                                Image.Location += new Vector2(0, 5);
                            }
                        }
                        if (iData == (int)physicsStates.BR || iData == (int)physicsStates.BL || iData == (int)physicsStates.TR || iData == (int)physicsStates.TL)
                        {
                            iTouched = iData;
                            // Setting i to iLength ends the loop after this platform.
                            i = iLength;
                            v2SpeedMod = Vector2.Zero;

                            // If the hopper is above the platform's top and the platform is not
                            // moving, it steps up onto it instead of bouncing. The state stays
                            // FALLING, so the next UpdateFalling sets bFalling again.
                            if (Image.Location.Y < pl.Location.Y && pl.Movement() == Vector2.Zero)
                            {
                                Image.Location = new Vector2(Image.Location.X + Image.Speed.X, pl.Location.Y - Image.CollideHeight);
                                iPlatId = pl.Group;
                                PlatformOn = pl.Group;
                                bFalling = false;
                            }
                            else if (pl.Solid == (int)solidStates.solid)
                            {
                                // Otherwise a solid wall pushes the hopper back out the side it
                                // came from, 15 pixels past the right edge or 50 before the left,
                                // and reverses the X speed.
                                if (Image.Speed.X + v2SpeedMod.X < 0)
                                {
                                    Image.Location = new Vector2(pl.Location.X + pl.Size.X + 15, Image.Location.Y);
                                    Image.Speed *= new Vector2(-1, 1);
                                }
                                else
                                {
                                    Image.Location = new Vector2(pl.Location.X - Image.CollideWidth - 50, Image.Location.Y);
                                    Image.Speed *= new Vector2(-1, 1);
                                }
                            }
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

        /// <summary>
        /// Runs each frame of the FALLING state. It steers, adds rising drag, triggers the
        /// once-per-jump peak actions, fires the version's timed attacks, decays v2SpeedMod and
        /// re-arms bFalling.
        /// </summary>
        public virtual void UpdateFalling(Character chester)
        {
            // Steering applies while rising, or all the time for turning versions. The cap is
            // checked before adding, so the speed can pass it by up to fAccel: at 7.9 with a max
            // of 8 and accel 0.2, it reaches 8.1.
            if (Image.Speed.Y < 0 || bTurning)
            {
                if (Image.Speed.X < iMaxSpeed && Image.Location.X + Global.levelOffset.X < chester.Image.Location.X)
                {
                    Image.Effect = SpriteEffects.FlipHorizontally;
                    Image.Speed += new Vector2(fAccel, 0);
                }
                else if (Image.Speed.X > -iMaxSpeed && Image.Location.X + Global.levelOffset.X > chester.Image.Location.X)
                {
                    Image.Effect = SpriteEffects.None;
                    Image.Speed -= new Vector2(fAccel, 0);
                }
            }
            // Together with gravity from SpecialUpdate, rising slows by fFallSpeed plus 0.1 per
            // frame. For example, Emo's jump of 15 at 0.4 per frame peaks after about 38 frames.
            if (Image.Speed.Y < 0)
                Image.Speed += new Vector2(0, 0.10f);
            // The peak is detected on the first frame with downward speed. Spawns happen only on
            // screen, but bPeak is set either way, so an off-screen peak is not retried.
            if (!bPeak && Image.Speed.Y > 0)
            {
                bPeak = true;
                Image.FrameFirst = 3;
                Image.FrameLast = 3;
                if (Image.OnScreen)
                {
                    if (iVersion == (int)hopperVersion.Emo)
                    {
                        SoundMan.PlaySound(SoundMan.SOUND_ENEMY, "enemy_emoHopperSpawn", (int)(Image.Location.X + Global.levelOffset.X));
                        Game1.AddEnemy("robitEmo", Image.Location, 0, false);
                    }
                    else if (iVersion == (int)hopperVersion.Punk)
                    {
                        SoundMan.PlaySound(SoundMan.SOUND_ENEMY, "enemy_punkHopperSpawn", (int)(Image.Location.X + Global.levelOffset.X));
                        Game1.AddEffect((int)effectTypes.popping_effect, Image.Location + new Vector2(64, 64));
                        Game1.AddEnemy("robitPunk", Image.Location, 0, false);
                    }
                    else if (iVersion == (int)hopperVersion.Frog && Image.Speed.X > 0)
                    {
                        SoundMan.PlaySound(SoundMan.SOUND_ENEMY, "enemy_frogHopperSpawn", (int)(Image.Location.X + Global.levelOffset.X));
                        Game1.AddEffect((int)effectTypes.popping_effect, Image.Location + new Vector2(64, 64));
                        Game1.AddEnemy("walkRight", Image.Location, 0, false);
                    }
                    else if (iVersion == (int)hopperVersion.Frog)
                    {
                        SoundMan.PlaySound(SoundMan.SOUND_ENEMY, "enemy_frogHopperSpawn", (int)(Image.Location.X + Global.levelOffset.X));
                        Game1.AddEffect((int)effectTypes.popping_effect, Image.Location + new Vector2(64, 64));
                        Game1.AddEnemy("walkLeft", Image.Location, 0, false);
                    }
                }
            }
            // Timed attacks count from the last state change: Green every 30, Red every 45 and
            // White every 12 frames, each times fSpawnRate. White fires only within 50 pixels
            // horizontally of the player.
            if (iVersion == (int)hopperVersion.Green && iCounter % (30 * Global.fSpawnRate) == 0)
            {
                Image.CurrentFrame = 4;
                Game1.AddBullets(false, (int)bulletTypes.poison, 2, Image.Location + new Vector2(32, 32), Vector2.Zero, ElementType);
                Game1.AddEffect((int)effectTypes.explosion, Image.Location + new Vector2(64, 74));
            }
            else if (iVersion == (int)hopperVersion.Red && iCounter % (45 * Global.fSpawnRate) == 0)
            {
                Image.CurrentFrame = 4;
                Game1.AddBullets(false, (int)bulletTypes.fireroy, 2, Image.Location + new Vector2(32, 32), Vector2.Zero, ElementType);
                Game1.AddEffect((int)effectTypes.explosion, Image.Location + new Vector2(64, 74));
            }
            else if (iVersion == (int)hopperVersion.White && iCounter % (12 * Global.fSpawnRate) == 0)
            {
                if (Math.Abs(Image.Location.X + Global.levelOffset.X - chester.Image.Location.X) < 50)
                {
                    Image.CurrentFrame = 4;
                    Game1.AddBullets(false, (int)bulletTypes.ice, 2, Image.Location + new Vector2(32, 32), Vector2.Zero, ElementType);
                    Game1.AddEffect((int)effectTypes.explosion, Image.Location + new Vector2(64, 74));
                }
            }
            else if (iVersion == (int)hopperVersion.BlueRock && bPeak)
            {
                if (Math.Abs(Image.Location.X + Global.levelOffset.X - chester.Image.Location.X) < 40)
                {
                    Image.CurrentFrame = 1;
                    Image.Speed = new Vector2(0, 25f);
                }
            }

            // Decays v2SpeedMod toward zero by 0.2 per frame.
            if (v2SpeedMod.X > 0)
                v2SpeedMod.X -= 0.2f;
            else if (v2SpeedMod.X < 0)
                v2SpeedMod.X += 0.2f;
            // Re-armed every frame so gravity and landing checks resume after a step-up.
            bFalling = true;
        }

        /// <summary>
        /// Switches state, resets iCounter, and sets the animation frame range for the new state;
        /// FALLING leaves CurrentFrame unchanged.
        /// </summary>
        public virtual void SetState(int destState)
        {
            iCounter = 0;
            if (destState == JUMPING_LANDED)
            {
                iState = JUMPING_LANDED;
                Image.FrameFirst = 0;
                Image.FrameLast = 0;
                Image.CurrentFrame = 0;
                // Landing stops all motion, and bShockwave versions fire a pseudo_rock bullet at
                // the landing spot.
                Image.Speed = Vector2.Zero;
                if (bShockwave)
                {
                    Game1.AddBullets(false, (int)bulletTypes.pseudo_rock, 0, Image.Location, Vector2.Zero, ElementType);
                }
            }
            else if (destState == JUMPING_LAUNCH)
            {
                iState = JUMPING_LAUNCH;
                Image.FrameFirst = 2;
                Image.FrameLast = 2;
                Image.CurrentFrame = 2;
                // Both LAUNCH and CROUCH clear bPeak so the next jump's peak actions can run.
                bPeak = false;
            }
            else if (destState == JUMPING_FALLING)
            {
                iState = JUMPING_FALLING;
                Image.FrameFirst = 2;
                Image.FrameLast = 2;
            }
            else if (destState == JUMPING_CROUCH)
            {
                iState = JUMPING_CROUCH;
                Image.FrameFirst = 1;
                Image.FrameLast = 1;
                Image.CurrentFrame = 1;
                bPeak = false;
            }

        }
    }

    public enum hopperVersion { Emo = 1, Punk, White, Shock, Rat, Frog, Green, Red, BlueRock } //as AddEnemy passes them
    public enum elementTypes { conductive = 1, sharp, magic } //Enemy.ElementType
    public enum bunnyType { EMO_HOPPER, PUNK_HOPPER, WHITE_HOPPER, SHOCK_HOPPER, RAT_HOPPER, FROG_HOPPER, GREEN_HOPPER, RED_HOPPER, BLUE_ROCK } //rows of the bunny sheet
    /// <summary>
    /// The order gives petal 0 and solid 1, matching the Solid values tested in EnemyFlying.
    /// </summary>
    public enum solidStates { petal, solid } //Platform.Solid
    //Phys.Collide results: TM hit from below, BM landed, TR/BR obstacle on the left (whole side/corner), TL/BL on the right
    public enum physicsStates { notouch, TR, TL, TM, BM, BR, BL }
    public enum effectTypes { popping_effect = 14, explosion = 20 } //AddEffect ids
    public enum bulletTypes { fireroy = 0, ice = 6, poison = 7, pseudo_rock = 20 } //enemy AddBullets types
}
