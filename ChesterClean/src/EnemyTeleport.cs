/*
 * Runs an enemy that vanishes and reappears at one of eight points around the active character,
 * then moves toward where the character stood, firing on a schedule. The constructor picks stats
 * and sprite for type 1, 2 or 3 and scales both timetables by Global.fSpawnRate. Each
 * SpecialUpdate checks Game1.iCounter against the timetables. Attack slots call Attack. Each
 * teleport slot is split into a vanish step ten ticks early, where Teleport picks and stores a
 * target, and an arrival step that applies it. CheckPlatforms serves both the retry on a blocked
 * target and the refusal to fire from inside solid ground.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChesterClean
{
    public class EnemyTeleport : Enemy
    {
        /// <summary>
        /// Attack period in Game1.iCounter ticks, scaled by Global.fSpawnRate; lstActionTime holds
        /// the offsets within it.
        /// </summary>
        private int iActionBase;
        /// <summary>
        /// Teleport period, scaled the same way; lstTeleportTime holds the arrival offsets within
        /// it.
        /// </summary>
        private int iTeleportBase;

        private int iType;
        private int iTeleportRadius;
        private int iTeleportDistance;
        private int iSpeed;
        private int iTurnSpeed;

        private List<int> lstActionTime = new List<int>();
        private List<int> lstTeleportTime = new List<int>();

        private int iActionOffset = 0;
        
        private int iAttack = 0;

        /// <summary>
        /// If the teleport target lies more than this many units from StartPos on either axis,
        /// Teleport calls Reset.
        /// </summary>
        private int iStopDist = 800;

        /// <summary>
        /// Target stored at the vanish step and applied at arrival ten ticks later, together with
        /// v2SetSpeed.
        /// </summary>
        private Vector2 v2TeleportLocation = Vector2.Zero;
        private Vector2 v2SetSpeed = Vector2.Zero;

        
        public EnemyTeleport(Vector2 v2Location, int type, float timeOffset,
            int actionBase, List<int> actionTimes, 
            int teleportBase, List<int> teleportTimes)
            : base(v2Location)
        {
            // Types 1, 2 and 3 set ElementType 1, 2 and 3 and differ in life, speed, turn speed,
            // teleport radius, attack id and sprite.
            switch (type)
            {
                case 1:
                    iBstPage = 0;
                    iStartLife = 7;
                    Exp = 3;
                    Power = 1;

                    iSpeed = 2;
                    iTurnSpeed = 75;

                    iAttack = 17;
                    Type = "teleportFire";
                    ElementType = 1;

                    iTeleportDistance = 50;
                    iTeleportRadius = 300;

                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 128, 128, 3, 11, 0.0025f);

                    Image.Collide = true;
                    Image.CollideHeight = 75;
                    Image.CollideWidth = 50;
                    Image.Origin = new Vector2(0, 10);
                    Image.FrameLast = 6;
                    Image.FrameDelay = 5;

                    Image.Speed = new Vector2(0, 0);
                    break;
                case 2:
                    iBstPage = 8;
                    iStartLife = 4;
                    Exp = 3;
                    Power = 2;

                    iSpeed = 7;
                    iTurnSpeed = 150;

                    iTeleportDistance = 50;
                    iTeleportRadius = 300;

                    iAttack = 17;
                    Type = "teleportWater";
                    ElementType = 2;

                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 0, 13, 0.0025f);

                    Image.Collide = true;
                    Image.CollideHeight = 40;
                    Image.CollideWidth = 40;
                    Image.Origin = new Vector2(5, 5);
                    Image.CenterCol = false;
                    Image.FrameLast = 3;
                    Image.FrameDelay = 7;

                    Image.Speed = new Vector2(0, 0);
                    break;
                case 3:
                    iBstPage = 9;
                    iStartLife = 7;
                    Exp = 3;
                    Power = 1;

                    iSpeed = 2;
                    iTurnSpeed = 75;

                    iAttack = 28;

                    iTeleportDistance = 40;
                    iTeleportRadius = 250;

                    Type = "teleportScissors";
                    ElementType = 3;

                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 128, 128, 0, 5, 0.0025f);

                    Image.Collide = true;
                    Image.CollideHeight = 75;
                    Image.CollideWidth = 50;
                    Image.Origin = new Vector2(0, 10);
                    Image.FrameLast = 2;
                    Image.FrameDelay = 7;

                    Image.Speed = new Vector2(0, 0);
                    break;
            }
            Invincible = false;
            v2TeleportLocation = Image.Location;
            Image.ActiveDist = 0;
            // The passed lists are kept, not copied, and scaled in place, so the caller's lists
            // change too. Example: actionBase 120 with fSpawnRate 0.5 gives a period of 60, and an
            // entry of 25 becomes 12 because the cast truncates.
            lstActionTime = actionTimes;
            iActionBase = (int)(actionBase * Global.fSpawnRate);
            for (int x = 0; x < lstActionTime.Count(); x++ )
            {
                lstActionTime[x] = (int)(lstActionTime[x] * Global.fSpawnRate);
            }
            lstTeleportTime = teleportTimes;
            iTeleportBase = (int)(teleportBase * Global.fSpawnRate);
            for (int x = 0; x < lstTeleportTime.Count(); x++)
            {
                lstTeleportTime[x] = (int)(lstTeleportTime[x] * Global.fSpawnRate);
            }
            iLife = iStartLife;
            SetRaveColor();
        }

        /// <summary>
        /// Clears the ActiveDist, speed and SpeedMod that SpecialUpdate and the arrival step set,
        /// before the base reset runs.
        /// </summary>
        public override void Reset()
        {
            Image.ActiveDist = 0;
            Image.Speed = Vector2.Zero;
            Image.SpeedMod = Vector2.Zero;
            base.Reset();
        }
        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            // Only the fire type mirrors its sprite, facing left while moving left.
            if (iElementType == 1)
            {
                if (Image.Speed.X < 0)
                    Image.Effect = SpriteEffects.FlipHorizontally;
                else
                    Image.Effect = SpriteEffects.None;
            }
            Image.ActiveDist = 1.5f;
            foreach (int x in lstActionTime)
            {
                // A slot fires when the counter modulo the period equals the offset, both scaled
                // by Global.fStyleFiringRate. Example: period 60, rate 1 and offsets {10, 40}
                // attack on ticks 10, 40, 70, 100 and so on. The scaled period must truncate to at
                // least 1, or the integer modulo throws.
                if ((Game1.iCounter + iActionOffset) % (int)(iActionBase * Global.fStyleFiringRate) == (int)(x * Global.fStyleFiringRate))
                {
                    Attack();
                }
            }
            foreach (int x in lstTeleportTime)
            {
                // Counter plus 10 matching marks the vanish step. An effect plays where the
                // current speed would carry the enemy in 12 slowdown-scaled ticks. The sprite
                // turns fully transparent, Teleport picks the target, and a second effect marks
                // it.
                if ((Game1.iCounter + iActionOffset + 10) % (int)(iTeleportBase* Global.fStyleFiringRate) == (int)(x* Global.fStyleFiringRate))
                {
                    //Teleportation flutter effect
                    Game1.AddEffect(27, Image.Location + 
                        new Vector2(Image.FrameWidth / 2, Image.FrameHeight / 2) +
                        Image.Speed * (12 * Game1.iEnemySlowdown));

                    Image.Tint = new Color(255, 255, 255, 0);
                    Teleport();
                    Game1.AddEffect(28, v2TeleportLocation +
                        new Vector2(Image.FrameWidth / 2, Image.FrameHeight / 2));
                }
                else if ((Game1.iCounter + iActionOffset) % (int)(iTeleportBase*Global.fStyleFiringRate) == (int)(x * Global.fStyleFiringRate))
                {
                    // Arrival on the exact slot: the enemy jumps to the target and takes the
                    // stored speed. It also gets a SpeedMod opposite to that speed at 1/iTurnSpeed
                    // of its size; speed 2 with turn speed 75 gives 2/75, about 0.027 per axis.
                    // Because of the else, a period that divides 10 only ever runs the vanish
                    // branch.
                    Image.Location = v2TeleportLocation;
                    Image.Speed = v2SetSpeed;
                    Image.SpeedMod = -v2SetSpeed / iTurnSpeed;
                    Image.Tint = new Color(255, 255, 255, 255);
                }
            }
        }
        /// <summary>
        /// Picks one of eight compass offsets around the active character's location, shifted by
        /// -Global.levelOffset. Each offset is paired with a speed pointing back toward the
        /// character. Diagonals use 0.75 of the radius per axis, so radius 300 gives (-225, -225),
        /// about 318 away.
        /// </summary>
        private void Teleport()
        {
            int x = 0;
            bool again = false;
            do
            {
                // Values run 0 to 7; 0 lands in the default case, the up-left offset.
                int rand = Global.random.Next(0, 8);
                Vector2 v2Change = Vector2.Zero;
                switch (rand)
                {
                    default:
                        v2Change =
                        new Vector2(-iTeleportRadius * .75f, -iTeleportRadius * .75f);
                        v2SetSpeed = new Vector2(iSpeed, iSpeed);
                        break;
                    case 1:
                        v2Change =
                        new Vector2(0, -iTeleportRadius);
                        v2SetSpeed = new Vector2(0, iSpeed);
                        break;
                    case 2:
                        v2Change =
                        new Vector2(iTeleportRadius * .75f, -iTeleportRadius * .75f);
                        v2SetSpeed = new Vector2(-iSpeed, iSpeed);
                        break;
                    case 3:
                        v2Change =
                        new Vector2(iTeleportRadius, 0);
                        v2SetSpeed = new Vector2(-iSpeed, 0);
                        break;
                    case 4:
                        v2Change =
                        new Vector2(iTeleportRadius * .75f, iTeleportRadius * .75f);
                        v2SetSpeed = new Vector2(-iSpeed, -iSpeed);
                        break;
                    case 5:
                        v2Change =
                        new Vector2(0, iTeleportRadius);
                        v2SetSpeed = new Vector2(0, -iSpeed);
                        break;
                    case 6:
                        v2Change =
                        new Vector2(-iTeleportRadius * .75f, iTeleportRadius * .75f);
                        v2SetSpeed = new Vector2(iSpeed, -iSpeed);
                        break;
                    case 7:
                        v2Change =
                        new Vector2(-iTeleportRadius, 0);
                        v2SetSpeed = new Vector2(iSpeed, 0);
                        break;

                }
                x++;
                v2TeleportLocation = 
                    Game1.charActive.Image.Location 
                    - Global.levelOffset + v2Change;
                // A target overlapping a solid platform is redrawn, at most 15 draws in all; the
                // fifteenth is kept even if it still overlaps.
                again = CheckPlatforms(true) && x < 15;
            } while (again);
            Game1.AddEffect(15, Image.Location + new Vector2(64, 64));
            // The check uses the new target against the spawn point; Reset zeroes speed and
            // ActiveDist.
            if (Math.Abs(v2TeleportLocation.X - StartPos.X) > iStopDist
                || Math.Abs(v2TeleportLocation.Y - StartPos.Y) > iStopDist)
            {
                Reset();
            }
        }

        /// <summary>
        /// Returns true if the enemy's bounding box overlaps any active platform with Solid equal
        /// to 1, by Phys.Collide returning nonzero. With bCheckTele the box keeps its size but
        /// moves to the teleport target. No platforms gives false.
        /// </summary>
        public bool CheckPlatforms(bool bCheckTele)
        {
            int platCount = Game1.lstActivePlats.Count();
            bool bColWithPlat = false;
            for (int x = 0; x < platCount; x++)
            {
                Platform plat = Game1.lstActivePlats[x];
                if (plat.Solid == 1)
                {
                    Rectangle recPlat = plat.Image.BoundBox();
                    Rectangle recSelf = Image.BoundBox();
                    if (bCheckTele)
                    {
                        recSelf.X = (int)v2TeleportLocation.X;
                        recSelf.Y = (int)v2TeleportLocation.Y;
                    }
                    if (Phys.Collide(recSelf, recPlat) != 0)
                    {
                        bColWithPlat = true;
                    }
                }
            }
            return bColWithPlat;
        }
        /// <summary>
        /// Fires only while the enemy is outside solid platforms, from the centre of its collision
        /// box, passing iAttack and ElementType to Game1.AddBullets.
        /// </summary>
        private void Attack()
        {
            if (!CheckPlatforms(false))
            {
                Vector2 v2Offset = new Vector2(
                    Image.Location.X + Image.CollideWidth / 2,
                    Image.Location.Y + Image.CollideHeight / 2);
                // On success the sprite switches to its firing row and the flash effect is added
                // only while on screen. The sound gets the X shifted by the level offset. On
                // failure the idle row is set.
                if (Game1.AddBullets(false, iAttack, 1, v2Offset, Vector2.Zero, ElementType))
                {
                    if (iType == 2)
                        Image.CurrentRow = 3;
                    else if (iType == 3)
                        Image.CurrentRow = 1;
                    if (Image.OnScreen)
                    {
                        Game1.AddEffect(20, v2Offset);
                    }
                    SoundMan.PlaySound(Global.SFX, "enemy_cannon", (int)(Image.Location.X + Global.levelOffset.X));
                }
                else
                {
                    if (iType == 2)
                        Image.CurrentRow = 2;
                    else if (iType == 3)
                        Image.CurrentRow = 0;
                }
            }
        }
        public override void Draw(SpriteBatch spriteBatch, Color cOverlay)
        {
            
            base.Draw(spriteBatch, cOverlay);
        }
    }
}
