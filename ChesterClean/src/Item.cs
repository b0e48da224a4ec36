/*
 * Collectible and interactive level objects, each built from a numeric type code that the
 * constructor maps to a sprite-sheet row, a frame range, a collision size and an item-page
 * bestiary id. Update lets dropped items fall until they land on a solid or ledge platform.
 * Whenever the given character overlaps the sprite, Update unlocks the bestiary entry and calls
 * PickupItem. PickupItem applies the per-type effect through Game1, Global and the character, and
 * sets bPickup for consumed items, which ends their checks and drawing. Draw shows a sign's text
 * panel and either the sprite or a flat per-type colour in collision mode.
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

namespace ChesterClean
{
    public class Item
    {
        Texture2D t2Items = Game1.t2Items;
        List<Sprite> sprites = Game1.sprites;

        /// <summary>
        /// -1 means no bestiary entry: types 18, 21, 23 and 24 and codes without a case keep it,
        /// and Update skips the unlock for them.
        /// </summary>
        protected int iBstId = -1;

        Sprite spImage;
        /// <summary>
        /// Items start landed; only dropped items are set false in the constructor and fall under
        /// gravity in Update.
        /// </summary>
        bool bLanded = true;
        /// <summary>
        /// Once set, Update stops its falling and overlap checks and Draw skips it.
        /// </summary>
        bool bPickup = false;
        bool bDrop = false;
        /// <summary>
        /// Type code after the constructor's normalisation; PickupItem also rewrites it (15 to 24,
        /// 20 to 21, 22 to 23) so collected objects stop reacting.
        /// </summary>
        int iType = 0;
        /// <summary>
        /// The constructor always overwrites this default with its text argument.
        /// </summary>
        string strText = "Use \"A\" to jump!";
        /// <summary>
        /// Set while a sign is touched; Update clears it on any frame without overlap, so the panel
        /// shows only during contact.
        /// </summary>
        bool bDrawText = false;
        /// <summary>
        /// Per-type extra value, exposed by both Plat and Misc. It holds the platform index for
        /// switches 14 and 18, the character's X for a touched sign, and for a brain the enemy
        /// bestiary entry that PickupItem unlocks.
        /// </summary>
        int iMisc = 0;

        public Sprite Image
        {
            set { spImage = value; }
            get { return spImage; }
        }

        public bool Pickup
        {
            set { bPickup = value; }
            get { return bPickup; }
        }

        public bool Drop
        {
            get { return bDrop; }
        }

        public int Type
        {
            get { return iType; }
        }

        public int Plat
        {
            get { return iMisc; }
            set { iMisc = value; }
        }

        public string Text
        {
            get { return strText; }
            set { strText = value; }
        }

        public int Misc
        {
            get { return iMisc; }
            set { iMisc = value; }
        }

        /// <summary>
        /// platId goes to iMisc and drop to bDrop. Codes without a case keep a zero frame size, a
        /// zero collision size, row 0 and no bestiary id.
        /// </summary>
        public Item(Vector2 location, Texture2D img, int type, int platId, string text, bool drop)
        {
            bDrop = drop;

            strText = text;
            iMisc = platId;
            int row = 0;
            int first = 0;
            int last = 0;
            int iFrameWidth = 0;
            int iFrameHeight = 0;
            int cSize = 0;
            int delay = 6;
            // cSize is the side of a square collision area and does not depend on the frame; for
            // example, the sign's 220 reaches well beyond its 64x128 frame.
            switch (type)
            {
                case 1:
                    iBstId = (int)BESTIARY.ITEM_SMALLCASH;
                    first = 0;
                    last = 7;
                    row = 1;
                    iFrameWidth = 64;
                    iFrameHeight = 64;
                    cSize = 30;
                    break;
                case 2:
                    iBstId = (int)BESTIARY.ITEM_MEDIUMCASH;
                    first = 0;
                    last = 7;
                    row = 2;
                    iFrameWidth = 64;
                    iFrameHeight = 64;
                    cSize = 35;
                    break;
                case 3:
                    iBstId = (int)BESTIARY.ITEM_BIGCASH;
                    first = 0;
                    last = 7;
                    row = 3;
                    iFrameWidth = 64;
                    iFrameHeight = 64;
                    cSize = 40;
                    break;
                case 4:
                    iBstId = (int)BESTIARY.ITEM_HEALTH;
                    first = 0;
                    last = 7;
                    row = 0;
                    iFrameWidth = 64;
                    iFrameHeight = 64;
                    cSize = 40;
                    break;
                case 5:
                    iBstId = (int)BESTIARY.ITEM_PLATE;
                    first = 0;
                    last = 3;
                    row = 4;
                    iFrameWidth = 128;
                    iFrameHeight = 128;
                    cSize = 128;
                    break;
                case 6:
                    iBstId = (int)BESTIARY.ITEM_SIGN;
                    first = 7;
                    last = 7;
                    row = 2;
                    iFrameWidth = 64;
                    iFrameHeight = 128;
                    cSize = 220;
                    break;
                case 14:
                    iBstId = (int)BESTIARY.ITEM_SWITCHBIG;
                    first = 0;
                    last = 3;
                    row = 2;
                    iFrameWidth = 64;
                    iFrameHeight = 128;
                    cSize = 40;
                    delay = 8;
                    break;
                case 15:
                // The type passed in does not decide the version. If Global.lstShips still
                // contains the current level, the ship is uncollected and becomes type 15 with a
                // bestiary id. Otherwise it becomes type 24, with the later frames and no id.
                // Sporks (20/21) and frosting (22/23) follow the same rule with their own lists.
                case 24: // old ship
                    if (Global.lstShips.Contains(Global.iLevel))
                    {
                        iBstId = (int)BESTIARY.ITEM_KEYSHIP;
                        type = 15;
                        first = 4;
                        last = 7;
                        row = 3;
                        iFrameWidth = 64;
                        iFrameHeight = 128;
                        cSize = 40;
                        delay = 8;
                    }
                    else   // new ship
                    {
                        type = 24;
                        first = 8;
                        last = 11;
                        row = 3;
                        iFrameWidth = 64;
                        iFrameHeight = 128;
                        cSize = 40;
                        delay = 8;
                    }
                    break;
                case 16:
                    iBstId = (int)BESTIARY.ITEM_CHECKPOINT;
                    first = 0;
                    last = 3;
                    row = 5;
                    iFrameWidth = 64;
                    iFrameHeight = 128;
                    cSize = 40;
                    delay = 8;
                    break;
                case 17:
                    iBstId = (int)BESTIARY.ITEM_CRATE;
                    first = 4;
                    last = 7;
                    row = 5;
                    iFrameWidth = 64;
                    iFrameHeight = 128;
                    cSize = 40;
                    delay = 8;
                    break;
                // Type 18 has a 1x1 frame, a 512-pixel collision square, a 999 frame delay and no
                // bestiary id, so it acts as a wide switch trigger that PickupItem consumes.
                case 18:
                    first = 0;
                    last = 0;
                    row = 0;
                    iFrameWidth = 1;
                    iFrameHeight = 1;
                    cSize = 512;
                    delay = 999;
                    break;
                case 19:
                    iBstId = (int)BESTIARY.ITEM_BRAIN;
                    first = 4;
                    last = 7;
                    row = 6;
                    iFrameWidth = 64;
                    iFrameHeight = 128;
                    cSize = 50;
                    delay = 5;
                    break;
                case 20:
                case 21:
                    if (Global.lstSporks.Contains(Global.iLevel))
                    {
                        iBstId = (int)BESTIARY.ITEM_POPCORNSPORK;
                        type = 20;
                        first = 0;
                        last = 3;
                        row = 7;
                        iFrameWidth = 64;
                        iFrameHeight = 128;
                        cSize = 50;
                        delay = 8;
                    }
                    else
                    {
                        type = 21;
                        first = 4;
                        last = 7;
                        row = 7;
                        iFrameWidth = 64;
                        iFrameHeight = 128;
                        cSize = 50;
                        delay = 8;
                    }
                    break;
                case 22:
                case 23:
                    if (Global.lstFrosting.Contains(Global.iLevel))
                    {
                        iBstId = (int)BESTIARY.ITEM_FROSTINGSPORK;
                        type = 22;
                        first = 4;
                        last = 7;
                        row = 5;
                        iFrameWidth = 128;
                        iFrameHeight = 128;
                        cSize = 75;
                        delay = 8;
                    }
                    else
                    {
                        type = 23;
                        first = 4;
                        last = 7;
                        row = 6;
                        iFrameWidth = 128;
                        iFrameHeight = 128;
                        cSize = 75;
                        delay = 8;
                    }
                    break;
                case 25:
                    iBstId = (int)BESTIARY.ITEM_AMMO;
                    first = 8;
                    last = 15;
                    row = 0;
                    iFrameWidth = 64;
                    iFrameHeight = 64;
                    cSize = 64;
                    break;
            }
            // Layer depth gets a random extra of 0 to 4999 hundred-millionths, putting it between
            // 0.00259 and about 0.00264, so overlapping items do not all share one depth.
            spImage = new Sprite(img, location, iFrameWidth, iFrameHeight, 0, row, 0.00259f + Global.random.Next(5000) / 100000000f);
            spImage.FrameFirst = first;
            spImage.FrameLast = last;
            spImage.CollideWidth = cSize;
            spImage.CollideHeight = cSize;
            spImage.CurrentFrame = first;
            spImage.FrameDelay = delay;
            spImage.Origin = Vector2.Zero;
            spImage.Collide = true;
            // A dropped item starts with a Y speed of -10. Update adds 0.5 per call, so it rises
            // for 20 updates before it falls and landing checks begin.
            if (drop)
            {
                bLanded = false;
                spImage.Speed = new Vector2(0, -10);
            }
            iType = type;
        }

        public void Scroll(Vector2 setScroll)
        {
            spImage.Scroll(setScroll);
        }

        public void Update(Character chester)
        {
            // The sprite updates on every call, even after pickup or while inactive.
            spImage.Update();

            if (spImage.Active && !bPickup)
            {
                if (!bLanded)
                {
                    // Landing is tested only while the item moves down, so a rising item passes
                    // through platforms from below. A DOWN result from Phys.Collide against any
                    // active SOLID or LEDGE platform in lstActivePlats stops the fall.
                    spImage.Speed += new Vector2(0, .5f);
                    if (spImage.Speed.Y > 0)
                    {
                        foreach (Platform plat in Game1.lstActivePlats)
                        {
                            if (plat.Image.Active && (plat.Solid == (int)PLAT_TYPE.SOLID || plat.Solid == (int)PLAT_TYPE.LEDGE))
                            {
                                Rectangle rPlat = plat.Image.BoundBox();
                                int dir = Phys.Collide(spImage.BoundBox(), rPlat);
                                if (dir == (int)PLAT_DIR.DOWN)
                                {
                                    bLanded = true;
                                    spImage.Speed = Vector2.Zero;
                                }
                            }
                        }
                    }
                }

                // Overlap is tested every frame, landed or not, so PickupItem runs again on each
                // frame of contact. Types that must act once either guard themselves (switch row,
                // checkpoint row, type rewrites) or set bPickup. The bestiary alert appears only
                // when UnlockEntry returns true.
                if (spImage.BoundBox().Intersects(chester.Image.BoundBox()))
                {
                    if (iBstId != -1)
                    {
                        if (Game1.bst.UnlockEntry((int)BESTIARY_PAGE.ITEMS, iBstId))
                        {
                            Game1.iDrawAlertParam = iBstId;
                            Game1.iDrawAlertType = (int)DRAW_ALERT.BESTIARY;
                            Game1.iDrawAlertCounter = 355;
                        }
                    }
                    PickupItem(chester);
                }
                else
                    bDrawText = false;
            }
        }

        /// <summary>
        /// Only types 1-4, 19 and 25, and type 18 when it fires, set bPickup; the others stay in
        /// the level.
        /// </summary>
        public void PickupItem(Character chester)
        {
            switch (iType)
            {
                case 4:
                    bPickup = true;
                    chester.Life = 10;
                    chester.UpdateHealth();
                    // The effect is placed at the sprite's centre: location plus offset plus half
                    // the frame size.
                    Game1.AddEffect((int)EFFECT_TYPE.HEALTH, new Vector2(spImage.Location.X + spImage.Offset.X + spImage.FrameWidth / 2, spImage.Location.Y + spImage.Offset.Y + spImage.FrameHeight / 2));
                    break;
                case 3:
                    bPickup = true;
                    // Cash values are 10, 5 and 1 plus Global.iStyleCashBonus; a bonus of 2, for
                    // example, makes big cash worth 12.
                    Global.iCash += 10 + Global.iStyleCashBonus;
                    Game1.AddEffect((int)EFFECT_TYPE.CASH_BIG, new Vector2(spImage.Location.X + spImage.Offset.X + spImage.FrameWidth / 2, spImage.Location.Y + spImage.Offset.Y + spImage.FrameHeight / 2));
                    break;
                case 2:
                    bPickup = true;
                    Global.iCash += 5 + Global.iStyleCashBonus;
                    Game1.AddEffect((int)EFFECT_TYPE.CASH_MED, new Vector2(spImage.Location.X + spImage.Offset.X + spImage.FrameWidth / 2, spImage.Location.Y + spImage.Offset.Y + spImage.FrameHeight / 2));
                    break;
                case 1:
                    bPickup = true;
                    Global.iCash += 1 + Global.iStyleCashBonus;
                    Game1.AddEffect((int)EFFECT_TYPE.CASH_SMALL, new Vector2(spImage.Location.X + spImage.Offset.X + spImage.FrameWidth / 2, spImage.Location.Y + spImage.Offset.Y + spImage.FrameHeight / 2));
                    break;
                case 5:
                    Game1.mapMain.Unlock();
                    SoundMan.PlaySound(Global.Music, "song_muffin");
                    chester.Winning = true;
                    break;
                case 6:
                    // The sign stores the character's X and turns on the text panel that Draw
                    // renders.
                    iMisc = (int)chester.Image.Location.X;                    
                    bDrawText = true;
                    break;
                case 14:
                case 18:
                    // Row 3 is the pressed state, so a switch fires only once until something
                    // resets its row. Firing activates the platform at index iMisc in
                    // Game1.platforms. Type 18 is consumed, while type 14 stays and plays a sound.
                    if ((iType == 14 || iType == 18) && spImage.CurrentRow != 3)
                    {
                        if (iType == 18)
                            bPickup = true;
                        Game1.platforms[iMisc].Activated = true;
                        spImage.CurrentRow = 3;
                        if (iType == 14)
                            SoundMan.PlaySound(Global.SFX, "sound_switch");
                    }
                    break;
                case 15:
                    SoundMan.PlaySound(Global.SFX, "sound_spork");
                    // Removing the level from lstShips makes later constructions of this item
                    // choose type 24. The new iType has no case here, so further contact does
                    // nothing.
                    if (Global.lstShips.Contains(Global.iLevel))
                        Global.lstShips.Remove(Global.iLevel);
                    iType = 24;
                    Image.CurrentFrame = 8;
                    Image.FrameFirst = 8;
                    Image.FrameLast = 11;

                    Game1.iDrawAlertType = (int)DRAW_ALERT.SHIP;
                    Game1.iDrawAlertCounter = 355;
                    break;
                case 16:
                    // Row 5 is the unlit checkpoint, and switching to row 6 makes it trigger once.
                    // It heals to 10, refills ammo for every character in lstCharacters, refreshes
                    // the active character's ammo, and records the checkpoint with the negated
                    // sprite location.
                    if (Image.CurrentRow == 5)
                    {
                        SoundMan.PlaySound(Global.SFX, "sound_checkpointA");
                        Image.CurrentRow = 6;
                        chester.Life = 10;
                        chester.UpdateHealth();
                        foreach (Character c in Game1.lstCharacters)
                        {
                            c.FillAmmo();
                        }
                        Game1.charActive.UpdateAmmo();
                        Global.AddCheckpoint(Global.strLevelName, -Image.Location);

                        Game1.iDrawAlertType = (int)DRAW_ALERT.CHECKPOINT;
                        Game1.iDrawAlertCounter = 355;
                    }
                    break;
                case 17:
                    // The crate resets every platform's location and returns every type 14 switch
                    // to row 2, which clears the row-3 guard so those switches can fire again.
                    for (int i = 0; i < Game1.platforms.Count; i++)
                    {
                        Game1.platforms[i].ResetLoc();
                    }

                    for (int i = 0; i < Game1.items.Count; i++)
                    {
                        if (Game1.items[i].Type == 14)
                            Game1.items[i].Image.CurrentRow = 2;
                    }
                    break;
                case 19:
                    // Info panel 8 appears only while bBestiaryExplained is false. The enemy entry
                    // unlocked here is the one stored in iMisc, separate from the item entry that
                    // Update unlocks.
                    if (!Global.bBestiaryExplained)
                    {
                        Game1.AddDrawInfo(8);
                        Global.bBestiaryExplained = true;
                        SoundMan.PlaySound(Global.SFX, "sound_brainFirst");
                    }
                    else
                        SoundMan.PlaySound(Global.SFX, "sound_brain");
                    Game1.bst.UnlockEntry((int)BESTIARY_PAGE.ENEMIES,iMisc);
                    Game1.iDrawAlertParam = iMisc;
                    Game1.iDrawAlertType = (int)DRAW_ALERT.ENEMY;
                    Game1.iDrawAlertCounter = 355;
                    bPickup = true;
                    break;
                case 20:
                    SoundMan.PlaySound(Global.SFX, "sound_spork");
                    if (Global.lstSporks.Contains(Global.iLevel))
                        Global.lstSporks.Remove(Global.iLevel);
                    // Like the ship, the spork becomes its collected type, so it stops reacting.
                    iType = 21;
                    Image.CurrentFrame = 4;
                    Image.FrameFirst = 4;
                    Image.FrameLast = 7;
                    Game1.iDrawAlertType = (int)DRAW_ALERT.SPORK_POPCORN;
                    Game1.iDrawAlertCounter = 355;
                    break;
                case 22:
                    SoundMan.PlaySound(Global.SFX, "sound_spork");
                    if (Global.lstFrosting.Contains(Global.iLevel))
                        Global.lstFrosting.Remove(Global.iLevel);
                    // Frosting switches to the collected row 6 and type 23, which has no case.
                    iType = 23;
                    Image.CurrentRow = 6;
                    Game1.iDrawAlertType = (int)DRAW_ALERT.SPORK_FROSGINT;
                    Game1.iDrawAlertCounter = 355;
                    break;
                case 25:
                    // Ammo refills only the touching character, while the checkpoint refills all
                    // characters.
                    bPickup = true;
                    chester.FillAmmo();
                    SoundMan.PlaySound(Global.SFX, "sound_cookie");
                    Game1.iDrawAlertType = (int)DRAW_ALERT.AMMO;
                    Game1.iDrawAlertCounter = 355;
                    break;
                    
            }
        }

        /// <summary>
        /// Sign panel: dif is the horizontal distance from the active character (X + 20) to the
        /// sign's on-screen X (location + offset + levelOffset). The panel shifts by -7 × dif and
        /// fades with slide = 255 - |shift| / 2.5. Example: dif 10 gives a shift of -70 and a slide
        /// of 227. At dif 0 the panel sits at X 350, fully opaque.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Color drawCol)
        {
            if (bDrawText && !Sprite.bCollisionMode)
            {
                int signMove = 0;
                int dif = (int)Game1.charActive.Image.Location.X + 20 - ((int)spImage.Location.X + (int)spImage.Offset.X + (int)Global.levelOffset.X);
                signMove = dif * -7;
                Color col = Color.White;
                int slide = 255 - (int)Math.Abs((signMove / 2.5f));
                col = new Color(slide, slide, slide, slide);                
                spriteBatch.Draw(Game1.t2SignBig, new Vector2(350 + signMove, 0), new Rectangle(0, 0, 581, 720), col, 0, Vector2.Zero, 1, SpriteEffects.None, .0001f);

                // A '*' in the text starts a new line; lines are drawn 35 pixels apart from Y 195,
                // with the same alpha as the panel.
                string[] strs = strText.Split('*');
                int index = 0;

                col = Color.Black;
                col = new Color(0,0,0, slide);

                foreach (string str in strs)
                {
                    int dy = 195 + index * 35;
                    spriteBatch.DrawString(Game1.fontBig, str, new Vector2(430 + signMove ,dy), col, .05f, Vector2.Zero, 1, SpriteEffects.None, .00001f);
                    index++;
                }                
            }

            // Picked-up items are not drawn. In collision mode each type gets a flat colour: signs
            // and type 18 get alpha 0, and types without a case (21, 23, 24) keep the caller's
            // colour.
            if (!bPickup)
            {
                if (!Sprite.bCollisionMode)
                    spImage.Draw(spriteBatch, drawCol);
                else
                {
                    switch (iType)
                    {
                        case 1:
                            drawCol = new Color(241, 121, 121); 
                            break;
                        case 2:
                            drawCol = new Color(204, 203, 76); 
                            break;
                        case 3:
                            drawCol = new Color(94, 144, 90); 
                            break;
                        case 4:
                            drawCol = new Color(214, 198, 134); 
                            break;
                        case 5:
                            drawCol = new Color(151, 175, 183); 
                            break;
                        case 6:
                            drawCol = new Color(247, 225, 203, 0); 
                            break;
                        case 14:
                            drawCol = new Color(109, 244, 85); 
                            break;
                        case 15:
                            drawCol = new Color(244, 119, 96); 
                            break;
                        case 16:
                            drawCol = new Color(98, 223, 136); 
                            break;
                        case 17:
                            drawCol = new Color(141, 60, 155); 
                            break;
                        case 18:
                            drawCol = new Color(255, 255, 255, 0); 
                            break;
                        case 19:
                            drawCol = new Color(215, 71, 212); 
                            break;
                        case 20:
                            drawCol = new Color(210, 202, 47); 
                            break;
                        case 22:
                            drawCol = new Color(158, 154, 48); 
                            break;
                        case 25:
                            drawCol = new Color(225, 165, 59); 
                            break;
                    }
                    spImage.Draw(spriteBatch, drawCol);
                }
            }
        }
    }

    //Entry ids on the bestiary's ITEMS page (13-23, 30, 32 and 33 are taken by other unlocks)
    public enum BESTIARY { ITEM_SMALLCASH, ITEM_MEDIUMCASH, ITEM_BIGCASH, ITEM_HEALTH, ITEM_PLATE, ITEM_SIGN, ITEM_SWITCHBIG, ITEM_KEYSHIP,
        ITEM_CHECKPOINT, ITEM_CRATE, ITEM_BRAIN, ITEM_POPCORNSPORK, ITEM_FROSTINGSPORK, ITEM_AMMO = 24 }
    public enum BESTIARY_PAGE { ENEMIES = 1, ITEMS = 2 } //Bestiary books (0 is the characters)
    //Game1.iDrawAlertType values (7 bestiary entry, 8 character, 9 Global.MessBox, 10 level up, 11 special)
    public enum DRAW_ALERT { SHIP = 1, CHECKPOINT, SPORK_POPCORN, SPORK_FROSGINT, AMMO, ENEMY, BESTIARY }
    //AddEffect ids of the pick-up effects
    public enum EFFECT_TYPE { HEALTH = 30, CASH_BIG, CASH_MED, CASH_SMALL }
    /// <summary>
    /// Item.Update lets a falling item land on either kind.
    /// </summary>
    public enum PLAT_TYPE { LEDGE, SOLID } //Platform.Solid: a ledge only holds from above
    public enum PLAT_DIR { DOWN = 4 } //Phys.Collide: landed on top of the obstacle
}
