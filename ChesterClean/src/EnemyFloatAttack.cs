/*
 * A floating mine, fire or water, that drifts sideways, homes and acts on a schedule read from the
 * global frame counter. The constructor sets the element, speed and sprite from type and builds a
 * separate weakness sprite. SpecialUpdate pins that sprite beside the body, runs the schedule
 * through CheckAttack and Attack, then runs the inherited turn checks. WeaknessCheck routes player
 * bullets that touch the weakness into Hit, and Die and Reset switch the weakness off and on in
 * step with the base enemy.
 */
using System;
using System.Collections.Generic;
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
    public class EnemyFloatAttack : EnemyFloat
    {
        // The frequency inwhich the enemy attacks depends 
        // upon the iActionBase and lstActionTime values

        Sprite spWeakness;
        int iBulletType;
        /// <summary>
        /// Length of the repeating attack cycle, in ticks of Game1.iCounter; it is the divisor in
        /// CheckAttack, so it must not be 0.
        /// </summary>
        int iActionBase;
        /// <summary>
        /// Positions within the cycle at which Attack fires; values at or above iActionBase never
        /// match. The constructor stores the caller's list itself, not a copy.
        /// </summary>
        List<int> lstActionTime = new List<int>();
        int iActionOffset = 0;

        public EnemyFloatAttack(Vector2 v2Location, int type, bool bSave, int actionBase, List<int> actionTimes) :
            base(v2Location, type, bSave)
        {
            Save = bSave;
            Revive = bSave;

            iActionBase = actionBase;
            lstActionTime = actionTimes;

            switch (type)
            {
                case 1:  // Mine Fire
                    iBstPage = 47;
                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 11, 6, 0.0025f);
                    Type = "mineFireAttack";
                    ElementType = 1;
                    v2Speed = new Vector2(1 * Global.fEnemySpeed, 0);
                    iTurnSpeed = 30;
                    Image.Speed = -v2Speed;
                    Image.FrameLast = 13;
                    Image.FrameDelay = 6;
                    Power = 3;
                    bHomeX = true;
                    bHomeY = false;
                    break;
                case 2:  // Mine Water
                    iBstPage = 48;
                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 6, 13, 0.0025f);
                    Type = "mineWaterAttack";
                    ElementType = 2;
                    v2Speed = new Vector2(1.5f * Global.fEnemySpeed, 0);
                    iTurnSpeed = 30;
                    Image.Speed = -v2Speed;
                    Image.FrameLast = 8;
                    Image.FrameDelay = 7;
                    Power = 3;
                    bHomeX = true;
                    bHomeY = false;
                    break;
            }

            bInvincible = true;
            Image.Collide = true;
            Image.CollideHeight = 45;
            Image.CollideWidth = 50;
            Image.Origin = new Vector2(4, 8);
            Image.CenterCol = false;

            iLife = 6;
            iStartLife = 6;
            
            Image.ActiveDist = 0;

            spWeakness = new Sprite(Game1.t2Enemies["punk"], v2Location, 64, 64, 0, 4, 0.0025f);
            spWeakness.Collide = true;
            spWeakness.CollideWidth = 30;
            spWeakness.CollideHeight = 30;
            spWeakness.Origin = Vector2.Zero;
            spWeakness.FrameLast = 3;
            spWeakness.FrameDelay = 9;

            SetRaveColor();
        }

        protected void CheckAttack()
        {
            // Example: iActionBase 120 and times {30, 90} call Attack at counter 30, 90, 150, 210
            // and so on, so a fire mine starts or stops a dash every 60 ticks. A time listed twice
            // calls Attack twice on one tick, which makes a fire mine toggle back to where it
            // began.
            foreach (int t in lstActionTime)
            {
                if ((Game1.iCounter + iActionOffset) % iActionBase == t)
                {
                    Attack();
                }
            }
        }

        public override void Die(Character chester)
        {
            // Fire mines burst on death: enemy bullet type 26 sends seven bullets outward from the
            // frame centre, and that case does not read the direction argument 3.
            if (iElementType == 1)
            {
                // Fire mine Explodes
                SoundMan.PlaySound(Global.SFX, "sound_cannonballExplode");
                Game1.AddBullets(false, 26, 3, new Vector2(Image.Location.X + Image.Offset.X + Image.FrameWidth / 2, Image.Location.Y + Image.Offset.Y + Image.FrameHeight / 2), Vector2.Zero, ElementType);
            }

            spWeakness.Disabled = true;
            base.Die(chester);
        }

        public override void Reset()
        {
            spWeakness.Disabled = false;
            base.Reset();
        }

        protected void Attack()
        {
            // Fire mines alternate on each scheduled call. Moving to row 7 plays the flame sound
            // and multiplies both speeds by 5, and the next call returns to row 6 and divides them
            // back. Any row other than 6 counts as the dash, so the call goes to row 6 and
            // divides.
            if (iElementType == 1)
            {
                if (Image.CurrentRow == 6)
                { 
                    SoundMan.PlaySound(Global.SFX, "enemy_flamethrower");
                    Image.CurrentRow = 7;
                    v2Speed *= 5;
                    Image.Speed *= 5;
                }
                else
                {
                    Image.CurrentRow = 6;
                    v2Speed /= 5;
                    Image.Speed /= 5;
                }
            }
            else if (iElementType == 2)
            {
                // Water mines fire enemy bullet type 27 instead: two bouncers, one straight up and
                // one straight down, from the frame centre.
                Game1.AddBullets(false, 27, 3, new Vector2(Image.Location.X + Image.Offset.X + Image.FrameWidth / 2, Image.Location.Y + Image.Offset.Y + Image.FrameHeight / 2), Vector2.Zero, ElementType);
            }
        }

        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            Vector2 v2Offset;

            if (Image.Effect == SpriteEffects.None)
                v2Offset = new Vector2(35, -15);
            else
                v2Offset = new Vector2(-35, -15);

            spWeakness.Location = Image.Location + v2Offset;
            spWeakness.Update();

            CheckAttack();

            if (iUpdateCounter % 5 == 0)
            {
                CollisionTurnCheck();
                HomingTurnCheck(chester);

                if (bTurnX || bTurnY)
                    Turn(bTurnX, bTurnY, bCollide);
            }

            EndTurn();
        }

        public override void WeaknessCheck(Character chester)
        {
            // Each player bullet overlapping the weakness box calls Hit with its own power and
            // element and loses one BulletLife, so it hits again on every tick it keeps
            // overlapping.
            for (int i = 0; i < Game1.bulletsUser.Count(); i++)
            {
                Bullet bul = Game1.bulletsUser[i];
                if (bul.Collides(spWeakness.BoundBox()))
                {
                    Hit(bul.BulletPower, chester, true, bul.ElementType);
                    bul.BulletLife -= 1;
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch, Color cOverlay)
        {
            // The weakness draws in plain White, ignoring cOverlay, and is submitted before the
            // body.
            spWeakness.Draw(spriteBatch, Color.White);
            base.Draw(spriteBatch, cOverlay);
        }

    }
}
