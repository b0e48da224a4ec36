/*
 * Runs an in-game shop screen with three catalogues (characters, elements, misc) loaded from an
 * XML item file into per-shop dictionaries. Update reads controller presses to move between shops
 * and items, buys the selected item when cash and ThisPurchasable allow it, and closes the shop by
 * saving and dropping its assets. Each purchase deducts cash first, then PurchaseItem changes
 * global or character state and may set strMessage, which shows a popup and blocks all other input
 * until it is dismissed with A. Character prices are recalculated from a fixed price table
 * whenever the set of purchasable characters may have changed: at construction, on Load and after
 * each character purchase. Draw and DrawItem render the selected entry and its progress counters,
 * and need Load to have run first.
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

using System.Xml.Linq;

namespace ChesterClean
{
    /// <summary>
    /// Holds the shop catalogue, the current shop and item positions, and the textures and fonts
    /// used to draw them.
    /// </summary>
    public class Shop
    {
        /// <summary>
        /// Screen textures set by Load; the header is one sheet with a 128-pixel-tall strip per
        /// shop.
        /// </summary>
        Texture2D t2Background, t2ShopHeader, t2Popup;
        /// <summary>
        /// Item image sheets, indexed by each ShopItem's sheet number; Load fills both slots.
        /// </summary>
        Texture2D[] t2ImageSheets;
        SpriteFont fontName, fontDesc;
        //The first Key is the shop the item is in the second is the items id.
        Dictionary<string, ShopItem>[] dictItems; //0=characters,1=elements,2=misc
        /// <summary>
        /// Popup text for the last purchase; an empty string means no popup is showing.
        /// </summary>
        string strMessage;
        /// <summary>
        /// One selected position per shop, so switching shops and back returns to the same item;
        /// each is a position in the dictionary's enumeration, looked up with ElementAt.
        /// </summary>
        int[] iActiveEntry = new int[3];
        /// <summary>
        /// Index into dictItems, kept in the range 0 to 2 by ChangeShop.
        /// </summary>
        int iActiveShop = 0;
        /// <summary>
        /// Price applied to every regularly priced character, indexed by how many of them are still
        /// purchasable; with 3 left, each costs 1400. The count must stay within 0 to 8 to index
        /// this table.
        /// </summary>
        static int[] iCharPrices = {0, 2750, 2000, 1400, 1000, 650, 400, 250, 5};
        
        public Shop(ContentManager content)
        {
            // Two slots, matching the two image sheets that Load reads.
            t2ImageSheets = new Texture2D[2];
            strMessage = "";

            // All three dictionaries must exist before FillEntries, which adds into them by the
            // item's shop number.
            dictItems = new Dictionary<string, ShopItem>[] { new Dictionary<string, ShopItem>(), 
                new Dictionary<string, ShopItem>(), new Dictionary<string, ShopItem>()};
            FillEntries();

            // Runs after FillEntries because it walks the characters dictionary to count and
            // reprice entries.
            SetCharacterPrices();

        }


        /// <summary>
        /// Marks one item as no longer purchasable, looked up by shop index and string id; an
        /// unknown shop index or id leaves everything unchanged.
        /// </summary>
        public void SetPurchased(int iShop, string strId)
        {
            try
            {
                dictItems[iShop][strId].setPurchasable(false);
            }
            catch(Exception e)
            {
            }
           
        }

        /// <summary>
        /// Decides whether the selected item can be bought right now, apart from cash. Regular
        /// characters use their own purchasable flag, while Chaguru and Ches' Cobra depend on game
        /// progress. The elements shop depends on whether the matching character is locked, and the
        /// misc shop depends on progress rules for each item name. Any item name not listed in the
        /// misc switch stays unpurchasable.
        /// </summary>
        private bool ThisPurchasable()
        {
            bool bCanPurchase = false;
            
            //Determines if the current item is already unlocked or not
            if (iActiveShop == 0)
            {
                //makes sure chaguru is only purchasable when neccessary
                if ((!dictItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value.getName().Equals("Chaguru")) 
                   && (!dictItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value.getName().Equals("Ches' Cobra")))
                    bCanPurchase = dictItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value.getPurchasable();
                else
                {
                    // Chaguru becomes available once the D: completion list is at least as long as
                    // the level list and character 11 is still locked.
                    if (dictItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value.getName().Equals("Chaguru"))
                    {
                        // Count is the LINQ extension here, so each call enumerates the list.
                        if (Global.lstD.Count() >= Global.lstLevels.Count() && Game1.lstCharacters[11].Locked)
                            bCanPurchase = true;
                        else
                            bCanPurchase = false;
                    }
                    else if (dictItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value.getName().Equals("Ches' Cobra"))
                    {
                        // Ches' Cobra needs the remaining-ships list to be empty and character 10
                        // to still be locked, the same rule as the misc shop's Mystery Ship.
                        if (Global.lstShips.Count() == 0 && Game1.lstCharacters[10].Locked)
                            bCanPurchase = true;
                        else
                            bCanPurchase = false;
                    }
                }

            }
            else if (iActiveShop == 1)
            {
                // The element item's id is used as an index into Game1.lstCharacters, so each
                // element entry is tied to one character.
                if (Game1.lstCharacters[(dictItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop])).Value.getId()].Locked)
                    bCanPurchase = false;
                else
                    bCanPurchase = true;
            }
            else if(iActiveShop == 2)
            {
                //special checks for certain items
                switch (dictItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value.getName())
                {
                    // Misc items are matched on their display name from the XML, whereas
                    // PurchaseItem matches on the string id key.
                    case "Sound Test":
                        bCanPurchase = !Global.bSoundTestUnlocked;
                        break;
                    // Always available, so it can be bought again after every entry is already
                    // owned; PurchaseItem then unlocks nothing.
                    case "'Enemy' Bestiary Entry":
                        bCanPurchase = true;
                        break;
                    case "'Other' Bestiary Entry":
                        // Available only while fewer 'Other' entries are unlocked than exist,
                        // which the retry loop in PurchaseItem depends on.
                        bCanPurchase = Game1.bst.getLstUnlocked()[2].Count() < Game1.bst.getNumberEntries(2);
                        break;
                    case "Spork-MANIA!":
                        // Needs every spork collected (remaining list empty) and style 6 not yet
                        // unlocked.
                        if (Global.lstSporks.Count() == 0 && !Global.lstUnlockedStyles.Contains(6))
                            bCanPurchase = true;
                        else
                            bCanPurchase = false;
                        break;
                    case "Frosting-Rave Mode!":
                        // Needs the remaining-frosting list to be empty and rave mode not yet
                        // unlocked.
                        if (Global.lstFrosting.Count() == 0 && !Global.bRaveUnlocked)
                            bCanPurchase = true;
                        else
                            bCanPurchase = false;
                        break;
                    case "Mystery Ship?!":
                        if (Global.lstShips.Count() == 0 && Game1.lstCharacters[10].Locked)
                            bCanPurchase = true;
                        else
                            bCanPurchase = false;
                        break;
                    case "Collision Detection Mode!":
                        // Needs at least as many entries in the easy completion list as there are
                        // levels.
                        if (!Global.bCollisionUnlocked && (Global.lstEasy.Count() >= Global.lstLevels.Count()))
                            bCanPurchase = true;
                        else
                            bCanPurchase = false;
                        break;
                    case "Drop Rate++":
                        // Needs at least as many entries in the hard completion list as there are
                        // levels.
                        if (!Global.bDropRatePlus && (Global.lstHard.Count() >= Global.lstLevels.Count()))
                            bCanPurchase = true;
                        else
                            bCanPurchase = false;
                        break;
                    case "Cheap Specials!":
                        // Needs at least as many entries in the medium completion list as there
                        // are levels.
                        if (!Global.bCheapSpecials && (Global.lstMedium.Count() >= Global.lstLevels.Count()))
                            bCanPurchase = true;
                        else
                            bCanPurchase = false;
                        break;
                    case "Guaranteed Brain-Drop!":
                        if(!Global.bBrainDrop)
                            bCanPurchase = true;
                        else
                            bCanPurchase = false;
                        break;
                    case "Chaguru":
                        if (Global.lstD.Count() >= Global.lstLevels.Count() && Game1.lstCharacters[11].Locked)
                            bCanPurchase = true;
                        else
                            bCanPurchase = false;
                        break;
                    case "Deity Mode":
                        // Needs a completion percentage of 100 or more and Deity Mode not yet
                        // unlocked.
                        if ((Global.Completion() >= 100 && !Global.bDeityUnlocked))
                            bCanPurchase = true;
                        else
                            bCanPurchase = false;
                        break;
                }
            }

            return bCanPurchase;
        }

        /// <summary>
        /// Reads every Item element from the XML file and adds it to the dictionary of the shop
        /// named by its Shop value, keyed by StrId. Any missing child element, non-numeric number
        /// field, shop outside 0 to 2 or StrId repeated within a shop throws while loading.
        /// </summary>
        private void FillEntries()
        {
            // The file path is relative to the working directory, not loaded through the
            // ContentManager.
            XDocument.Load(@"Content/Story/Shop/Items.xml").Descendants("Item")
                    .Select(entry => new
                    {
                        strId = entry.Element("StrId").Value,
                        id = entry.Element("Id").Value,
                        shop = entry.Element("Shop").Value,
                        price = entry.Element("Price").Value,
                        sheet = entry.Element("Sheet").Value,
                        row = entry.Element("Row").Value,
                        frame = entry.Element("Frame").Value,
                        name = entry.Element("Name").Value,
                        desc = entry.Element("Desc").Value,
                    }).ToList().ForEach(entry =>
                    {
                        // A description is stored as one string with '|' between lines; each piece
                        // is drawn 45 pixels below the last.
                        string[] lstDesc = entry.desc.Split('|');
                        // Dictionary.Add rejects a second item with the same StrId in one shop.
                        dictItems[int.Parse(entry.shop)].Add(
                      entry.strId,
                      new ShopItem(int.Parse(entry.sheet), int.Parse(entry.row), int.Parse(entry.frame),
                                    entry.name, lstDesc, int.Parse(entry.price), int.Parse(entry.id)));
                    }
              );
        }

        /// <summary>
        /// Counts the characters that are still purchasable, skipping those priced 1 or 15000, and
        /// gives every other character the table price at that count. For example, with 4 left each
        /// becomes 1000, and after one more purchase each becomes 1400, so prices rise as fewer
        /// characters remain. The items priced 1 or 15000 keep their prices because both loops skip
        /// them.
        /// </summary>
        public void SetCharacterPrices()
        {
            //determines how many players have been already unlocked
            int iPos = 0;
            // The first pass only counts; prices are not changed until the count is final.
            foreach (ShopItem si in dictItems[0].Values)
            {
                //doesnt count the special characters
                if (si.getPrice() != 1 && si.getPrice() != 15000 && si.getPurchasable())
                    iPos++;
            }

            //goes through the character list and sets their prices based on how many positions away from
            //being unlocked the next character is
            foreach (ShopItem si in dictItems[0].Values)
            {
                //makes sure dont replace special character prices
                if (si.getPrice() != 1 && si.getPrice() != 15000)
                    si.setPrice(iCharPrices[iPos]);
            }
            // Publishes the same price for outside code through the public iCurrentPrice field.
            iCurrentPrice = iCharPrices[iPos];
        }
       
        /// <summary>
        /// Applies the effect of the selected item; Update has already checked and deducted the
        /// price.
        /// </summary>
        private void PurchaseItem()
        {
            if (iActiveShop == 0)
            {
                // Character items unlock the character with the item's id, then prices are
                // recomputed because one fewer character is now purchasable.
                Global.UnlockCharacter(dictItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value.getId());
                SetCharacterPrices();
            }
            else if (iActiveShop == 1)
            {
                // The element item changes its character's ElementType to the value from
                // Global.SwitchElement, using the item id as the character index.
                int iNewElement = Global.SwitchElement(Game1.lstCharacters[dictItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value.getId()].ElementType);
                Game1.lstCharacters[dictItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value.getId()].ElementType = iNewElement;
                // strLastLevel is cleared and SheetSet reset together with the element change.
                Global.strLastLevel = "";
                Game1.lstCharacters[dictItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value.getId()].SheetSet = false;
            }
            else if (iActiveShop == 2)
            {
                // Matches on the dictionary key (the XML StrId), not the display name that
                // ThisPurchasable uses, so both must stay consistent in the item file.
                switch (dictItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Key)
                {
                    case "SoundTest":
                        Global.bSoundTestUnlocked = true;
                        strMessage = "Sound test has been unlocked!";
                        break;
                    case "EnemyBestiary":
                        // Picks one random index below the entry count; if that page is already
                        // owned, cash is still spent and only a message is shown.
                        int iBestiary1 = Global.random.Next(0, Game1.bst.getNumberEntries(1));
                        if (Game1.bst.getLstUnlocked()[1].Contains(iBestiary1))
                        {
                            SoundMan.PlaySound(Global.SFX, "chegami_death");
                            strMessage = "Nothing unlocked, a page you already had was picked. D:";
                        }
                        else
                        {
                            Game1.bst.UnlockEntry(1, iBestiary1);
                            strMessage = "Unlocked Bestiary Entry: " + Game1.bst.getEntryName(1, iBestiary1);
                        }
                        break;
                    case "OtherBestiary":
                        // Even though ThisPurchasable blocks this when every entry is owned, the
                        // count check keeps the loop below from running with nothing left to find.
                        if (Game1.bst.getLstUnlocked()[2].Count() >= Game1.bst.getNumberEntries(2))
                            strMessage = "You have unlocked all of these pages!";
                        else
                        {
                            bool bFoundUnlocked = false;
                            // Keeps drawing random indices until one is not yet unlocked; it
                            // relies on the check above having found at least one missing entry.
                            do
                            {
                                int iBestiary2 = Global.random.Next(0, Game1.bst.getNumberEntries(2));
                                if (!Game1.bst.getLstUnlocked()[2].Contains(iBestiary2))
                                {
                                    Game1.bst.UnlockEntry(2, iBestiary2);
                                    strMessage = "Unlocked Other Entry: " + Game1.bst.getEntryName(2, iBestiary2);
                                    bFoundUnlocked = true;
                                }
                            } while (!bFoundUnlocked);
                        }
                        break;
                    case "MysteryShip":
                        // Same unlock as the Ches' Cobra character item, through character index
                        // 10.
                        Global.UnlockCharacter(10);
                        strMessage = "Ches' Cobra has been unlocked!";
                        break;
                    case "FrostingRave":
                        Global.bRaveUnlocked = true;
                        strMessage = "Press \\ while playing to RAVE HARD!";
                        break;
                    case "CollisionMode":
                        Global.bCollisionUnlocked = true;
                        strMessage = "Press \\ while playing enter COLLISION DETECTION MODE!";
                        break;
                    case "BrainDrop":
                        Global.bBrainDrop = true;
                        strMessage = "Make sure don't already have the brain of the first enemy you kill!";
                        break;
                    case "Chogata":
                        // Character index 11, the same character that the Chaguru rules in
                        // ThisPurchasable check.
                        Global.UnlockCharacter(11);
                        strMessage = "Chogata has been unlocked!";
                        break;
                    case "Cheap Specials!":
                        Global.bCheapSpecials = true;
                        // Halves the cost once; the bCheapSpecials flag set here is what
                        // ThisPurchasable uses to block buying it again.
                        Global.iStyleSpecialCost /= 2;
                        strMessage = "Special attacks now use 50% ammo!";
                        break;
                    case "Drop Rate++":
                        Global.bDropRatePlus = true;
                        // Multiplies the stored drop-rate value by 0.7, for example 10 becomes 7;
                        // bDropRatePlus keeps this from being applied twice.
                        Global.fStyleDropRate *= .70f;
                        strMessage = "Rare items will drop more frequently!";
                        break;
                    case "Deity Mode":
                        Global.bDeityUnlocked = true;
                        strMessage = "Press \\ while playing enter Deity Mode!";
                        break;
                    case "SporkMania":
                        // Style 6 is the same value ThisPurchasable checks in lstUnlockedStyles
                        // for Spork-MANIA!.
                        Global.UnlockStyle(6);
                        strMessage = "Secret SPORK STYLE Unlocked!";
                        break;
                }
            }
        }

        /// <summary>
        /// Handles one frame of input. While a message is showing, only A (to dismiss it) is read;
        /// otherwise the checks run in order so only one action happens per frame: buy, close,
        /// change shop, or change item.
        /// </summary>
        public void Update(ContInput contInput)
        {
            if (!strMessage.Equals(""))
            {
                // Dismissing takes the whole frame, so the same A press cannot also buy the item.
                if (contInput.Press("A", false))
                    strMessage = "";
            }
            else
            {
                // A buys only when cash covers the price and ThisPurchasable agrees; either
                // failure plays a different sound.
                if (contInput.Press("A", false))
                {
                    //see if player has enough money to purchase this item
                    if (Global.iCash >= dictItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value.getPrice() && ThisPurchasable())
                    {
                        // Cash is deducted before PurchaseItem, so SetCharacterPrices within it
                        // cannot change what this purchase cost.
                        Global.iCash -= dictItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value.getPrice();
                        SoundMan.PlaySound(Global.SFX, "sound_shopPurchase");
                        PurchaseItem();
                    }
                    else
                    {
                        SoundMan.PlaySound(Global.SFX, "sound_pauseOff");
                    }
                }
                else if (contInput.Press("B", false) || contInput.Press("X", false) || contInput.Press("Start", false) || 
                    contInput.Press("Back", false) || contInput.Press("Y", false))
                {
                    // Closing clears the popup text, saves the game and drops the shop's assets;
                    // Load must run again before the next Draw.
                    Game1.strPopup = "";
                    Game1.SaveData();
                    Unload();
                }
                else if (contInput.Press("LeftShoulder", false) || contInput.Press("LeftTrigger", false))
                {
                    // Shoulder buttons and triggers switch between the three shops; the item
                    // position of each shop is kept.
                    ChangeShop(false);
                    SoundMan.PlaySound(Global.SFX, "sound_menuTick");
                }
                else if (contInput.Press("RightShoulder", false) || contInput.Press("RightTrigger", false))
                {
                    ChangeShop(true);
                    SoundMan.PlaySound(Global.SFX, "sound_menuTick");
                }
                else if (contInput.PressDir("Left", false))
                {
                    ChangeEntry(false);
                    SoundMan.PlaySound(Global.SFX, "sound_menuTick");
                }
                else if (contInput.PressDir("Right", false))
                {
                    ChangeEntry(true);
                    SoundMan.PlaySound(Global.SFX, "sound_menuTick");
                }
            }
        }

        /// <summary>
        /// Moves the selected position in the current shop by one, wrapping at both ends; with 5
        /// items, next from position 4 goes to 0 and back from 0 goes to 4.
        /// </summary>
        private void ChangeEntry(bool bNext)
        {
            if (bNext)
            {
                if (iActiveEntry[iActiveShop] < dictItems[iActiveShop].Count() - 1)
                {
                    iActiveEntry[iActiveShop]++;
                }
                else
                {
                    iActiveEntry[iActiveShop] = 0;
                }
            }
            else
            {
                if (iActiveEntry[iActiveShop] > 0)
                {
                    iActiveEntry[iActiveShop]--;
                }
                else
                {
                    iActiveEntry[iActiveShop] = dictItems[iActiveShop].Count() - 1;
                }
            }
        }

        /// <summary>
        /// Cycles the active shop through 0, 1 and 2, wrapping in both directions.
        /// </summary>
        private void ChangeShop(bool bNext)
        {
            if (bNext)
            {
                if (iActiveShop < 2)
                {
                    iActiveShop++;
                }
                else
                {
                    iActiveShop = 0;
                }
            }
            else
            {
                if (iActiveShop > 0)
                {
                    iActiveShop--;
                }
                else
                {
                    iActiveShop = 2;
                }
            }
        }

        /// <summary>
        /// Draws the background, the header strip for the current shop, the selected item and, when
        /// a message is set, the popup on top. The small layer depths order these layers when the
        /// SpriteBatch is begun with depth sorting.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(t2Background, new Vector2(129, 145), new Rectangle?
                (new Rectangle(0, 0, 1024, 512)),
                Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.000001f);

            // The source row moves down 128 pixels per shop index, so shop 2 reads pixels 256 to
            // 383 of the header sheet.
            spriteBatch.Draw(t2ShopHeader, new Vector2(129, 50), new Rectangle?
                (new Rectangle(0, 128 * iActiveShop, 1024, 128)),
                Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.0000011f);

            DrawItem(spriteBatch);

            if (!strMessage.Equals(""))
            {
                // The popup and its text use smaller depths than the item layers so they are
                // ordered apart from them.
                spriteBatch.Draw(t2Popup, new Vector2(129, 250), new Rectangle?
                (new Rectangle(0, 0, 1024, 256)),
                Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.00000001f);

                spriteBatch.DrawString(fontDesc, strMessage, new Vector2(230, 345),
                    Color.Black, 0, Vector2.Zero, 1, SpriteEffects.None, 0.000000001f);

                spriteBatch.DrawString(fontDesc, "Press _", new Vector2(925, 410),
                    Color.Black, 0, Vector2.Zero, 1, SpriteEffects.None, 0.000000001f);
            }
        }

        /// <summary>
        /// Draws the selected item: image, name, price or a dashed price, description or the reason
        /// it cannot be bought, an optional progress line, the player's cash, the item counter and
        /// the neighbouring item numbers.
        /// </summary>
        private void DrawItem(SpriteBatch spriteBatch)
        {
            // The selected item is looked up once here, while the sections below still call
            // ThisPurchasable, which looks it up again.
            ShopItem si = dictItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value;

            // A value of -1 in these three marks a progress line as unused; at most one line is
            // drawn, checked in this order.
            int iNumberCompleted = -1;
            int iNumberCollected = -1;
            float fPercentage = -1;
            // Misc items show the progress counter that matches the rule in ThisPurchasable for
            // their id.
            if (iActiveShop == 2)
            {
                // Ids 7, 8, 9 and 10 report the easy, hard, medium and D: completion lists.
                if (si.getId() == 7)
                    iNumberCompleted = Global.lstEasy.Count();
                else if (si.getId() == 8)
                    iNumberCompleted = Global.lstHard.Count();
                else if (si.getId() == 9)
                    iNumberCompleted = Global.lstMedium.Count();
                else if (si.getId() == 10)
                    iNumberCompleted = Global.lstD.Count();
                else if (si.getId() == 4)
                    iNumberCollected = Global.lstLevels.Count() - Global.lstSporks.Count();
                else if (si.getId() == 5)
                    iNumberCollected = Global.lstLevels.Count() - Global.lstFrosting.Count();
                else if (si.getId() == 6)
                    iNumberCollected = Global.lstLevels.Count() - Global.lstShips.Count();
                else if (si.getId() == 11)
                    fPercentage = Global.Completion();
            }else if (iActiveShop == 0 && !ThisPurchasable())
            {
                // On the characters shop, only a character that is not yet purchasable shows the
                // progress toward unlocking it.
                if (si.getId() == 11)
                    iNumberCompleted = Global.lstD.Count();
                else if (si.getId() == 10)
                    iNumberCollected = Global.lstLevels.Count() - Global.lstShips.Count();
            }

            // Purchasable items show their price and description; in the characters shop the image
            // is drawn as a translucent dark silhouette.
            if (ThisPurchasable())
            {
                //draw item image
                spriteBatch.Draw(t2ImageSheets[si.getImageSheet()], new Vector2(180, 270),
                  new Rectangle?(new Rectangle(256 * si.getSheetFrame(), 256 * si.getSheetRow(), 256, 256)),
                  (iActiveShop == 0) ? new Color(0, 0, 0, 150) : Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);

                //draw item name and price
                spriteBatch.DrawString(fontName, si.getName(),
                 new Vector2(390, 230), new Color(0, 0, 0, 235),
                 0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);
                // The price shown is the current stored price, so character prices reflect the
                // last SetCharacterPrices call.
                spriteBatch.DrawString(fontName, si.getPrice().ToString(),
                new Vector2(640, 450), new Color(0, 0, 0, 235),
                0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);

                //draw the description
                int pos = 0;
                // The elements shop adds a Current Element line first, so the description starts
                // one 45-pixel row lower.
                if (iActiveShop == 1)
                {
                    spriteBatch.DrawString(fontDesc, "Current Element: ",
                   new Vector2(430, 315), new Color(0, 0, 0, 235),
                   0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);
                    // ElementType 1, 2 and 3 are drawn as FIRE, WATER and GRASS in matching
                    // colours; any other value draws nothing but still takes a row.
                    int iElement = Game1.lstCharacters[dictItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value.getId()].ElementType;
                    if (iElement == 1)
                        spriteBatch.DrawString(fontDesc, "FIRE",
                        new Vector2(660, 315), new Color(110, 0, 0, 200),
                       0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);
                    else if (iElement == 2)
                        spriteBatch.DrawString(fontDesc, "WATER",
                         new Vector2(660, 315), new Color(0, 0, 110, 200),
                        0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);
                    else if (iElement == 3)
                        spriteBatch.DrawString(fontDesc, "GRASS",
                        new Vector2(660, 315), new Color(0, 110, 0, 200),
                       0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);
                    // Increases pos so the description below starts on the next row.
                    pos++;
                }

                // Each description line goes 45 pixels below the previous one; with pos at 1, the
                // first line is at y 360.
                foreach (String strDescLine in si.getDesc())
                {
                    spriteBatch.DrawString(fontDesc, strDescLine,
                     new Vector2(430, 315 + (pos * 45)), new Color(0, 0, 0, 235),
                     0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);
                    pos++;
                }

            }
            else
            {
                //draw item image
                if (iActiveShop == 0 && !si.getName().Equals("Chaguru") && !si.getName().Equals("Ches' Cobra"))
                {
                    // A regular character that cannot be bought is already owned, so its image is
                    // drawn in full colour.
                    spriteBatch.Draw(t2ImageSheets[si.getImageSheet()], new Vector2(180, 270),
                    new Rectangle?(new Rectangle(256 * si.getSheetFrame(), 256 * si.getSheetRow(), 256, 256)),
                    Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);
                }
                else
                {
                    // Chaguru, Ches' Cobra and items from the other two shops stay as a dark
                    // silhouette while they cannot be bought.
                    spriteBatch.Draw(t2ImageSheets[si.getImageSheet()], new Vector2(180, 270),
                    new Rectangle?(new Rectangle(256 * si.getSheetFrame(), 256 * si.getSheetRow(), 256, 256)),
                    new Color(0, 0, 0, 150), 0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);
                }

                //draw item name
                spriteBatch.DrawString(fontName, si.getName(),
                 new Vector2(390, 230), new Color(0, 0, 0, 235),
                 0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);

                //draw reason can't be purchased
                if (iActiveShop == 0)
                {
                    // Each unlock hint appears only while its character is still locked; otherwise
                    // the already-purchased line is drawn.
                    if (si.getName().Equals("Chaguru") && Game1.lstCharacters[11].Locked)
                    {
                        spriteBatch.DrawString(fontDesc, "-Defeat every level on D: to make this item",
                         new Vector2(430, 315), new Color(0, 0, 0, 235),
                          0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);
                        spriteBatch.DrawString(fontDesc, " available for purchase",
                          new Vector2(430, 360), new Color(0, 0, 0, 235),
                          0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);
                    }
                    else if (si.getName().Equals("Ches' Cobra") && Game1.lstCharacters[10].Locked)
                    {
                        spriteBatch.DrawString(fontDesc, "-Collect every Ship Piece to make this item",
                         new Vector2(430, 315), new Color(0, 0, 0, 235),
                          0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);
                        spriteBatch.DrawString(fontDesc, " available for purchase",
                          new Vector2(430, 360), new Color(0, 0, 0, 235),
                          0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);
                    }
                    else
                        spriteBatch.DrawString(fontDesc, "-You have already purchased this Character",
                       new Vector2(430, 315), new Color(0, 0, 0, 235),
                        0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);
                    
                }
                else if (iActiveShop == 1)
                    spriteBatch.DrawString(fontDesc, "-This character has not been unlocked",
                   new Vector2(430, 315), new Color(0, 0, 0, 235),
                    0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);
                else
                {
                    // Misc items that cannot be bought still show their normal description.
                    int pos = 0;
                    foreach (String strDescLine in si.getDesc())
                    {
                        spriteBatch.DrawString(fontDesc, strDescLine,
                         new Vector2(430, 315 + (pos * 45)), new Color(0, 0, 0, 235),
                         0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);
                        pos++;
                    }
                }

                //cross out price
                spriteBatch.DrawString(fontName, "----",
                 new Vector2(640, 450), new Color(0, 0, 0, 235),
                 0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);
            }

            // Progress counts are shown against the number of levels; with 20 levels and 5 sporks
            // still uncollected the line reads 15/20.
            if (iNumberCompleted != -1)
            {
                spriteBatch.DrawString(fontDesc, "(Levels Completed: " + iNumberCompleted  + "/" + Global.lstLevels.Count() + ")",
                     new Vector2(550, 405), new Color(0, 0, 0, 235),
                     0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);
            }
            else if (iNumberCollected != -1)
            {
                spriteBatch.DrawString(fontDesc, "(Number Collected: " + iNumberCollected + "/" + Global.lstLevels.Count() + ")",
                    new Vector2(550, 405), new Color(0, 0, 0, 235),
                    0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);
            }
            else if (fPercentage != -1)
            {
                // The completion value is drawn as a raw float, with no rounding.
                spriteBatch.DrawString(fontDesc, "(Game Completion: " + fPercentage + "% )" ,
                    new Vector2(550, 405), new Color(0, 0, 0, 235),
                    0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);
            }

            //draw money
            spriteBatch.Draw(Game1.t2Money, new Vector2(410, 545),
            new Rectangle?(new Rectangle(0, 0, 64, 64)), Color.White, 0, Vector2.Zero, 1,
            SpriteEffects.None, 0);
            // Shows the player's current cash next to the money icon.
            spriteBatch.DrawString(fontDesc, Global.iCash.ToString(), new Vector2(470, 560),
                    new Color(0, 0, 0, 235),
                    0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);

            //draw numbering
            spriteBatch.DrawString(fontDesc, "Item " + (iActiveEntry[iActiveShop] + 1) + "/" + dictItems[iActiveShop].Count(), new Vector2(680, 560),
                 new Color(0, 0, 0, 235),
                 0, Vector2.Zero, 1, SpriteEffects.None, 0.00000001f);

            //draw shop directionals
            int iNext, iBack;
            // iNext and iBack are the 1-based numbers of the neighbouring items, wrapping like
            // ChangeEntry; with 5 items at position 0 they show 5 and 2, and at position 4 they
            // show 4 and 1.
            if (iActiveEntry[iActiveShop] < dictItems[iActiveShop].Count() - 1)
            {
                iNext = iActiveEntry[iActiveShop] + 2;
            }
            else
            {
                iNext = 1;
            }

            if (iActiveEntry[iActiveShop] > 0)
            {
                // Position p has the 1-based number p + 1, so the previous item's number is p.
                iBack = iActiveEntry[iActiveShop];
            }
            else
            {
                iBack = dictItems[iActiveShop].Count();
            }
            spriteBatch.DrawString(fontDesc, iBack.ToString(), new Vector2(310, 560), new Color(0, 0, 0, 235),
               0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);

            spriteBatch.DrawString(fontDesc, iNext.ToString(), new Vector2(970, 560), new Color(0, 0, 0, 235),
                 0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);
        
        }

        /// <summary>
        /// Character price most recently set by SetCharacterPrices.
        /// </summary>
        public int iCurrentPrice = 0;
        
        /// <summary>
        /// Loads the textures and fonts that Draw needs, then recalculates character prices, since
        /// unlocks may have changed while the shop was closed.
        /// </summary>
        public void Load(ContentManager content)
        {
            t2Background = content.Load<Texture2D>("Story//Shop//shopBg");
            t2ShopHeader = content.Load<Texture2D>("Story//Shop//shopHead");
            t2Popup = content.Load<Texture2D>("Story//Shop//shopPopup");

            for (int i = 0; i < t2ImageSheets.Length; i++)
            {
                // Image sheets are read from the bestiary folder, numbered from 0.
                t2ImageSheets[i] = content.Load<Texture2D>("Story//Bestiary//bstSheet_" + i);
            }

            fontName = content.Load<SpriteFont>(@"fontBstName");
            fontDesc = content.Load<SpriteFont>(@"fontBstDesc");

            // Prices are recalculated each time the shop opens, in addition to the constructor and
            // purchases.
            SetCharacterPrices();
        }

        /// <summary>
        /// Drops the references to the loaded textures and fonts when the shop closes.
        /// </summary>
        private void Unload()
        {
            t2Background = null;

            for (int i = 0; i < t2ImageSheets.Length; i++)
            {
                t2ImageSheets[i] = null;
            }
            fontName = null;
            fontDesc = null;
        }
    }
}
