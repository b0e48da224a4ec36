/*
 * Base enemy logic: each instance owns one sprite and is driven once per frame through Update.
 * While dead, Update counts down a respawn timer; while alive, it moves the sprite, runs contact
 * and bullet checks against the player, and calls the SpecialUpdate hook. Damage goes through Hit,
 * which applies the three-way element matrix, the global attack multiplier and a short
 * invulnerability window, then calls Die once life reaches zero. Die grants experience, rolls a
 * drop and arms the respawn countdown. Subclasses change behaviour by overriding the empty hooks
 * or Reset, Hit and Draw, and by replacing spImage and the life, power and element fields in their
 * constructors.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    public class Enemy
    {
        /// <summary>
        /// Sprite used for drawing, position and bounding-box collision; subclasses may replace it
        /// in their constructors, and every method here works through this field.
        /// </summary>
        protected Sprite spImage;
        protected int iUpdateCounter = 0;
        /// <summary>
        /// Bestiary page index; Hit and Die drop item 19 only while this index is missing from the
        /// unlocked enemies list, and they write it into the item's Misc.
        /// </summary>
        protected int iBstPage = 0;

        /// <summary>
        /// When true, Update spawns effect 500 plus iElementType at the sprite centre every 15
        /// moving updates.
        /// </summary>
        private bool bAura = true;

        private int iPlatformOn = -1;

        /// <summary>
        /// Length, in updates, of the invulnerability window that Hit starts after damage.
        /// </summary>
        private int iOuchSet = 15;
        protected int iElementType = 0;
        private float fTimeOffset;
        /// <summary>
        /// Updates a dead enemy waits before it may respawn; starts at 60 and is reloaded from
        /// Global.iReviveSetting by Die.
        /// </summary>
        int iReviveCounter = 60;
        private Vector2 v2StartPos = Vector2.Zero;
        private bool bSave = true;
        private string strType;
        /// <summary>
        /// Reset restores iLife from iStartLife; the constructor copies Life into it, so subclasses
        /// that change iLife must also set iStartLife.
        /// </summary>
        protected int iLife = 4;
        protected int iStartLife = 4;

        /// <summary>
        /// Remaining invulnerability updates; 0 means the enemy can take damage, and Draw uses it
        /// for flicker.
        /// </summary>
        private int iOuch = 0;
        private int iExp = 1;
        private int iPower = 2;

        /// <summary>
        /// Ordinary hits deal no damage while set; only a Hit with weakness true gets through.
        /// </summary>
        protected bool bInvincible = false;
        private bool bDead = false;
        /// <summary>
        /// Controls both whether contact hurts the player and whether player bullets are checked at
        /// all.
        /// </summary>
        private bool bHitChar = true;
        /// <summary>
        /// Respawn needs both this flag and bSave.
        /// </summary>
        private bool bRevive = true;

        /// <summary>
        /// Sets up default 64-pixel frames with a 45 by 45 collision box and a rightward speed of
        /// 1, and records the spawn point used by Reset and Die.
        /// </summary>
        public Enemy(Vector2 v2Location)
        {
            spImage = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 0, 0, 0.0025f);
            spImage.Speed = new Vector2(1f, 0f);
            spImage.Collide = true;
            spImage.CollideHeight = 45;
            spImage.CollideWidth = 45;
            spImage.Origin = Vector2.Zero;

            spImage.FrameLast = 3;
            spImage.FrameDelay = 8;
            spImage.DrawCol = true;
            strType = "blank";

            v2StartPos = v2Location;

            iStartLife = Life;
        }

        /// <summary>
        /// Element 1, 2 and 3 map to red, light blue and green; element 0 or any other value leaves
        /// DrawRave unchanged.
        /// </summary>
        protected void SetRaveColor()
        {
            if (iElementType == 1)
                Image.DrawRave = new Color(255, 0, 0);
            else if (iElementType == 2)
                Image.DrawRave = new Color(100, 100, 255);
            else if (iElementType == 3)
                Image.DrawRave = new Color(0, 255, 0);
        }

        public int BstPage
        {
            get { return iBstPage; }
        }

        public bool Aura
        {
            set { bAura = value; }
        }

        public Sprite Image
        {
            get { return spImage; }
            set { spImage = value; }
        }

        public int PlatformOn
        {
            get { return iPlatformOn; }
            set { iPlatformOn = value; }
        }

        public int OuchSet
        {
            get { return iOuchSet; }
            set { iOuchSet = value; }
        }
        public int ElementType
        {
            get { return iElementType; }
            set { iElementType = value; }
        }

        public int ReviveCounter
        {
            set { iReviveCounter = value; }
        }

        public Vector2 StartPos
        {
            get { return v2StartPos; }
        }

        public float TimeOffset
        {
            get { return fTimeOffset; }
            set { fTimeOffset = value; }
        }

        public bool Save
        {
            get { return bSave; }
            set { bSave = value; }
        }
        public string Type
        {
            get { return strType; }
            set { strType = value; }
        }
        public int Life
        {
            get { return iLife; }
            set { iLife = value; }
        }
        public int Exp
        {
            get { return iExp; }
            set { iExp = value; }
        }
        public int Power
        {
            get { return iPower; }
            set { iPower = value; }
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
        public bool HitChar
        {
            get { return bHitChar; }
            set { bHitChar = value; }
        }
        public bool Revive
        {
            get { return bRevive; }
            set { bRevive = value; }
        }

        /// <summary>
        /// On body contact, an invincible player (or Character.bDeity) deals 3 damage with the
        /// player's element instead of being hurt; otherwise the player takes iPower only when
        /// bHitChar is set.
        /// </summary>
        public virtual void CollisionCheck(Character chester)
        {
            if (spImage.BoundBox().Intersects(chester.Image.BoundBox()))
            {
                if (chester.Invincible || Character.bDeity)
                    Hit(3, chester, false, chester.ElementType);
                else if (bHitChar)
                    chester.Hit(iPower, iElementType);
                // SpecialCollision runs on every overlap, whichever branch above was taken.
                SpecialCollision(chester);
            }
            if (bHitChar)
                BulletCheck(chester);
            WeaknessCheck(chester);
        }

        public virtual void SpecialCollision(Character chester)
        {
        }

        public virtual void Activate()
        {
        }

        /// <summary>
        /// Each overlapping user bullet, normal or special, calls Hit with its own power and
        /// element and loses one BulletLife. This happens even when the hit did nothing because an
        /// earlier bullet in the same frame already opened the iOuch window.
        /// </summary>
        public virtual void BulletCheck(Character chester)
        {
            for (int i = 0; i < Game1.bulletsUser.Count(); i++)
                if (Game1.bulletsUser[i].Collides(spImage.BoundBox()))
                {
                    Hit(Game1.bulletsUser[i].BulletPower, chester, false, Game1.bulletsUser[i].ElementType);
                    Game1.bulletsUser[i].BulletLife -= 1;
                }

            for (int i = 0; i < Game1.bulletsUserSpecial.Count(); i++)
                if (Game1.bulletsUserSpecial[i].Collides(spImage.BoundBox()))
                {
                    Hit(Game1.bulletsUserSpecial[i].BulletPower, chester, false, Game1.bulletsUserSpecial[i].ElementType);
                    Game1.bulletsUserSpecial[i].BulletLife -= 1;
                }
        }

        public virtual void WeaknessCheck(Character chester)
        {
        }

        /// <summary>
        /// Returns true only for an alive, active enemy, which is the only case that moves and runs
        /// checks.
        /// </summary>
        public virtual bool Update(Character chester, GameTime gameTime, bool bMove)
        {
            bool found = false;

            // A dead enemy that may revive first waits out iReviveCounter. It then respawns
            // through Reset only once its sprite, already moved back to the start by Die, is off
            // screen. The countdown halts while Global.bPause is set.
            if (bDead && bRevive && bSave && !Global.bPause)
            {
                if (iReviveCounter > 0)
                    iReviveCounter--;
                else
                {
                    spImage.OnScreenCheck();
                    if (!spImage.OnScreen)
                        Reset();
                }
            }

            else if (!bDead && spImage.Active)
            {
                found = true;
                // With bMove false the sprite neither moves nor runs aura or SpecialUpdate, but
                // collisions and the iOuch countdown still tick.
                if (bMove)
                    spImage.Update();
                iUpdateCounter++;
                // Contact and bullet checks only run while the sprite is on screen.
                if (spImage.Collide & !bDead && spImage.OnScreen)
                    CollisionCheck(chester);

                if (iOuch > 0)
                    iOuch--;
                if (iOuch < 0)
                    iOuch = 0;
                if (spImage.Active && bMove)
                {
                    // With iUpdateCounter at 15, 30, 45 and so on, one aura effect spawns at the
                    // frame centre.
                    if (bAura && iUpdateCounter % 15 == 0)
                        Game1.AddEffect(500 + iElementType, Image.Location + new Vector2(Image.FrameWidth / 2, Image.FrameHeight / 2));

                    SpecialUpdate(chester, gameTime);
                }
            }
            else
            {
                // All other states (inactive, dead without revive, or dead while paused) only
                // refresh the on-screen flag.
                spImage.OnScreenCheck();
            }

            return found;
        }

        /// <summary>
        /// Puts the enemy back in its spawn state: alive, full life, at the start position, with
        /// the sprite inactive.
        /// </summary>
        public virtual void Reset()
        {
            spImage.Active = false;
            spImage.Location = v2StartPos;
            bDead = false;
            Life = iStartLife;
        }

        public virtual void SpecialUpdate(Character chester, GameTime gameTime)
        {
        }

        public virtual void Draw(SpriteBatch spriteBatch, Color cOverlay)
        {
            // In Sprite.bCollisionMode the enemy is tinted by element (red, blue, green, purple
            // for anything else) instead of white.
            if (!bDead && spImage.OnScreen)
            {
                Color col;
                if (!Sprite.bCollisionMode)
                    col = Color.White;
                else
                    if (iElementType == 1)
                        col = Color.Red;
                    else if (iElementType == 2)
                        col = Color.Blue;
                    else if (iElementType == 3)
                        col = Color.Green;
                    else
                    col = Color.Purple;

                // Flicker while invulnerable: with iOuchSet 15 the sprite is drawn at iOuch 15,
                // 12, 9, 6 and 3, then steadily again from 0.
                if (iOuch % 3 == 0)
                    spImage.Draw(spriteBatch, col);
            }
        }

        /// <summary>
        /// Applies damage with element modifiers, or, against an invincible enemy, shows a block
        /// effect and may drop the bestiary item.
        /// </summary>
        public virtual void Hit(int damage, Character chester, bool weakness, int iElementHitBy)
        {
            // The first hit in the game shows info panel 12 and sets the unlock and explained
            // flags once.
            if (!Global.bRpsExplained)
            {
                Game1.AddDrawInfo(12);
                Global.bUnlocked = true;
                Global.bRpsExplained = true;
            }

            if (!bInvincible || weakness)
            {
                // During the invulnerability window the hit is ignored entirely: no damage, no
                // effects, no death check.
                if (iOuch > 0)
                    damage = 0;
                else
                {
                    // Element 2 beats 1, 3 beats 2 and 1 beats 3. The stronger element adds 1
                    // damage with effect 23, and the weaker subtracts 1 with effect 22, or deals 0
                    // on Expert. Element 0 or a matching element leaves damage unchanged.
                    if (iElementType == 1)
                    {
                        if (iElementHitBy == 2)
                        {
                            Game1.AddEffect(23, spImage.Location + spImage.Offset + new Vector2(spImage.FrameWidth / 2, spImage.FrameHeight / 2));
                            damage += 1;
                        }
                        else if (iElementHitBy == 3)
                        {
                            Game1.AddEffect(22, spImage.Location + spImage.Offset + new Vector2(spImage.FrameWidth / 2, spImage.FrameHeight / 2));
                            damage -= 1;
                            if (Global.iDifficulty == (int)Global.Difficulty.Expert)
                                damage = 0;
                        }
                    }
                    else if (iElementType == 2)
                    {
                        if (iElementHitBy == 3)
                        {
                            Game1.AddEffect(23, spImage.Location + spImage.Offset + new Vector2(spImage.FrameWidth / 2, spImage.FrameHeight / 2));
                            damage += 1;
                        }
                        else if (iElementHitBy == 1)
                        {
                            Game1.AddEffect(22, spImage.Location + spImage.Offset + new Vector2(spImage.FrameWidth / 2, spImage.FrameHeight / 2));
                            damage -= 1;
                            if (Global.iDifficulty == (int)Global.Difficulty.Expert)
                                damage = 0;
                        }
                    }
                    else if (iElementType == 3)
                    {
                        if (iElementHitBy == 1)
                        {
                            Game1.AddEffect(23, spImage.Location + spImage.Offset + new Vector2(spImage.FrameWidth / 2, spImage.FrameHeight / 2));
                            damage += 1;
                        }
                        else if (iElementHitBy == 2)
                        {
                            Game1.AddEffect(22, spImage.Location + spImage.Offset + new Vector2(spImage.FrameWidth / 2, spImage.FrameHeight / 2));
                            damage -= 1;
                            if (Global.iDifficulty == (int)Global.Difficulty.Expert)
                                damage = 0;
                        }
                    }

                    // Example: base 2 from a stronger element becomes 3; with fAttackMod 1.5 that
                    // is floor(4.5) = 4. A resisted base 1 becomes 0, so no iOuch window and no
                    // effects.
                    damage = (int)Math.Floor(damage * Global.fAttackMod);
                    iLife -= damage;

                    if (damage > 0)
                    {
                        // Only real damage opens the invulnerability window and spawns the hit
                        // effect plus effect 100 plus damage.
                        iOuch = iOuchSet;
                        Game1.AddEffect(2, spImage.Location + spImage.Offset + new Vector2(spImage.FrameWidth / 2, spImage.FrameHeight / 2));
                        Game1.AddEffect(100 + damage, spImage.Location + spImage.Offset + new Vector2(spImage.FrameWidth / 2, spImage.FrameHeight / 2));
                    }
                    if (iLife <= 0)
                    {
                        Die(chester);
                    }
                }
            }

            else
            {
                // Blocked hit: i is 0 to 49, so with fStyleDropRate 1 only i = 49 passes (1 in
                // 50); a lower rate widens the range.
                Game1.AddEffect(1, spImage.Location + spImage.Offset + new Vector2(spImage.FrameWidth / 2, spImage.FrameHeight / 2));

                int i;

                i = Global.random.Next(50);
                if (i >= 49 * Global.fStyleDropRate)
                {
                    if (!Game1.bst.getLstUnlocked()[(int)BESTIARY_PAGE.ENEMIES].Contains(iBstPage))
                    {
                        Game1.AddItem(19, 0, new Vector2((int)spImage.Location.X + (int)spImage.Offset.X, (int)spImage.Location.Y + (int)spImage.Offset.Y));
                        // AddItem appends, so the last entry in Game1.items is the item just
                        // dropped.
                        Game1.items[Game1.items.Count() - 1].Misc = iBstPage;
                    }
                }
            }
        }

        public virtual void Die(Character chester)
        {
            // Marks the enemy dead, shows effect 23 plus element, awards experience and rolls a
            // drop.
            bDead = true;
            Game1.AddEffect(iElementType + 23, spImage.Location + spImage.Offset + new Vector2(spImage.FrameWidth / 2, spImage.FrameHeight / 2));


            // Experience is the enemy's own value plus the global modifier and style bonus; effect
            // 110 plus that sum displays it.
            int exp = iExp + Global.iExpMod + Global.iStyleExpBonus;
            Game1.AddEffect(110 + exp, spImage.Location + spImage.Offset + new Vector2(spImage.FrameWidth / 2, spImage.FrameHeight / 2));
            chester.UpdateExp(exp);

            int i;

            // With fStyleDropRate 1 and i from 0 to 99: 96 to 99 gives the bestiary item, 88 to 95
            // item 4, 84 to 87 item 25, 80 to 83 item 3, 70 to 79 item 2, 25 to 69 item 1, and
            // below 25 nothing.
            i = Global.random.Next(100);
            if (i >= 96 * Global.fStyleDropRate || Global.bBrainDrop)
            {
                // Global.bBrainDrop forces this branch once and is cleared even if the page is
                // already unlocked, in which case nothing drops.
                Global.bBrainDrop = false;
                if (!Game1.bst.getLstUnlocked()[(int)BESTIARY_PAGE.ENEMIES].Contains(iBstPage))
                {
                    Game1.AddItem(19, 0, new Vector2((int)spImage.Location.X + (int)spImage.Offset.X, (int)spImage.Location.Y + (int)spImage.Offset.Y));
                    Game1.items[Game1.items.Count() - 1].Misc = iBstPage;
                }
            }
            else if (i >= 88 * Global.fStyleDropRate)
            {
                Game1.AddItem(4, 0, new Vector2((int)spImage.Location.X + (int)spImage.Offset.X, (int)spImage.Location.Y + (int)spImage.Offset.Y));
            }
            else if (i >= 84 * Global.fStyleDropRate)
            {
                Game1.AddItem(25, 0, new Vector2((int)spImage.Location.X + (int)spImage.Offset.X, (int)spImage.Location.Y + (int)spImage.Offset.Y));
            }
            else if (i >= 80 * Global.fStyleDropRate)
            {
                Game1.AddItem(3, 0, new Vector2((int)spImage.Location.X + (int)spImage.Offset.X, (int)spImage.Location.Y + (int)spImage.Offset.Y));
            }
            else if (i >= 70 * Global.fStyleDropRate)
            {
                Game1.AddItem(2, 0, new Vector2((int)spImage.Location.X + (int)spImage.Offset.X, (int)spImage.Location.Y + (int)spImage.Offset.Y));
            }
            else if (i >= 25 * Global.fStyleDropRate)
            {
                Game1.AddItem(1, 0, new Vector2((int)spImage.Location.X + (int)spImage.Offset.X, (int)spImage.Location.Y + (int)spImage.Offset.Y));
            }

            // Moves the sprite back to spawn and arms the countdown that Update uses to respawn.
            Image.Location = v2StartPos;
            iReviveCounter = Global.iReviveSetting;
        }

    }
}
