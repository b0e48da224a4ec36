/*
 * Keeps three bestiaries of entries read from an XML file, tracks which entry ids the player has
 * unlocked in each, and draws a paged viewer for them. The constructor builds the empty
 * per-bestiary collections and fills the entries at once. Textures and fonts come later from Load,
 * which must run before Draw, and Unload clears them again when Update sees a close button. Update
 * turns controller presses into switching bestiary or page. DrawEntry shows the current page
 * either in full or as a locked silhouette, depending on whether its id is in that bestiary's
 * unlocked list.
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
    /// Read-only record of one entry: which image sheet and which 256-pixel cell (row, frame) hold
    /// its picture, its name, its description lines and the text shown while it is still locked.
    /// </summary>
    public class BestiaryEntry
    {
        int iImageSheet;
        int iSheetRow;
        int iSheetFrame;

        string strName;
        string strUnlockDesc;
        /// <summary>
        /// One string per drawn line; FillEntries produces these by splitting the XML text on '#'.
        /// </summary>
        string[] strDesc;

        public int getImageSheet()
        {
            return iImageSheet;
        }
        public int getSheetRow()
        {
            return iSheetRow;
        }
        public int getSheetFrame()
        {
            return iSheetFrame;
        }

        public string getName()
        {
            return strName;
        }
        public string[] getDesc()
        {
            return strDesc;
        }
        public string getUnlockDesc()
        {
            return strUnlockDesc;
        }

        public BestiaryEntry(int iImageSheet, int iSheetRow, int iSheetFrame, string strName, string[] strDesc, string strUnlockDesc)
        {
            this.iImageSheet = iImageSheet;
            this.iSheetRow = iSheetRow;
            this.iSheetFrame = iSheetFrame;
            this.strName = strName;
            this.strDesc = strDesc;
            this.strUnlockDesc = strUnlockDesc;
        }

    }
    //=========================================================
    public class Bestiary
    {
        /// <summary>
        /// Unlocked entry ids, one list per bestiary index 0 to 2; the ids are matched against the
        /// dictionary keys in lstEntries.
        /// </summary>
        List<int>[] lstUnlocked;

        Texture2D t2Background;
        Texture2D t2BstHeader;
        Texture2D[] t2ImageSheets;

        Color[] colBg;

        SpriteFont fontName;
        SpriteFont fontDesc;

        int iActiveBst = 0;

        /// <summary>
        /// Entries per bestiary keyed by their XML Id; pages are walked by position in the
        /// dictionary's enumeration, and FillEntries adds them in ascending Sort order.
        /// </summary>
        Dictionary<int, BestiaryEntry>[] lstEntries;
        /// <summary>
        /// Current page index kept separately for each bestiary, so switching bestiaries returns to
        /// the page last viewed there.
        /// </summary>
        int[] iActiveEntry = new int[3];

        /// <summary>
        /// Returns the same array this class uses, so changes made by the caller affect what is
        /// drawn and counted here.
        /// </summary>
        public List<int>[] getLstUnlocked()
        {
            return lstUnlocked;
        }

        bool bIsLoaded = false;


        //=================================================================================
        public int getTotalEntries(int iBst)
        {
            return lstEntries[iBst].Count();
        }

        public bool isLoaded()
        {
            return bIsLoaded;
        }

        /// <summary>
        /// Adds the id directly, without the Contains check or the sound that UnlockEntry uses.
        /// </summary>
        public void addToLstUnlocked(int iList, int iId)
        {
            lstUnlocked[iList].Add(iId);
        }

        /// <summary>
        /// Entries are read from disk here, so an unreadable or malformed XML file makes
        /// construction throw.
        /// </summary>
        public Bestiary(ContentManager content)
        {
            lstUnlocked = new List<int>[]{
                new List<int>(),
                new List<int>(),
                new List<int>()
            };

            colBg = new Color[]{
                new Color(255, 240, 200),
                new Color(255, 200, 200),
                new Color(234, 200, 255)
            };

            // Two sheets, loaded as bstSheet_0 and bstSheet_1, so every entry's Sheet value must
            // be 0 or 1.
            t2ImageSheets = new Texture2D[2];

            lstEntries = new Dictionary<int, BestiaryEntry>[]{
                new Dictionary<int,BestiaryEntry>(),
                new Dictionary<int,BestiaryEntry>(),
                new Dictionary<int,BestiaryEntry>()
            };

            lstUnlocked[0] = new List<int>();
            lstUnlocked[1] = new List<int>();
            lstUnlocked[2] = new List<int>();

            FillEntries();
        }

        //=================================================================================
        public bool UnlockEntry(int iBst, int iId)
        {
            if (!lstUnlocked[iBst].Contains(iId))
            {
                SoundMan.PlaySound(Global.SFX, "sound_unlockBst");
                lstUnlocked[iBst].Add(iId);
                return true;
            }
            return false;
        }

        void FillEntries()
        {
            // Read as a plain file by path rather than through the ContentManager.
            XDocument xmlDoc = XDocument.Load("Content/Story/Bestiary/Entries.xml");

            // Sort is parsed while the query is enumerated, so a missing element or a non-numeric
            // value throws when the ordering runs; the other fields stay strings until the loop
            // below.
            var query = from entry in xmlDoc.Descendants("Entry")
                        select new
                        {
                            bst = entry.Element("Bst").Value,
                            id = entry.Element("Id").Value,
                            sort = int.Parse(entry.Element("Sort").Value),

                            sheet = entry.Element("Sheet").Value,
                            row = entry.Element("Row").Value,
                            frame = entry.Element("Frame").Value,

                            name = entry.Element("Name").Value,
                            desc = entry.Element("Desc").Value

                        };

            // Orders all entries by Sort across every bestiary; because each dictionary receives
            // its entries in this order, Sort decides the page order.
            var query2 = from data in query
                         orderby data.sort ascending
                         select new
                         {
                             data.bst,
                             data.id,
                             data.sort,
                             data.sheet,
                             data.row,
                             data.frame,

                             data.name,
                             data.desc

                         };
            string desc = "";

            foreach (var entry in query2)
            {

                // Bst must be 0, 1 or 2 to index lstEntries.
                int iBst = int.Parse(entry.bst);

                // Picks the locked-page hint by bestiary; in bestiary 2 the Sort value separates
                // the two hints, e.g. Sort 1200 gives the shop text and Sort 40 the play text.
                if (iBst == 0)
                {
                    desc = "-This character has yet to be unlocked.";
                }
                else if (iBst == 1)
                {
                    desc = "-Collect brain from enemy to unlock.";
                }
                else if (iBst == 2)
                {
                    if (entry.sort < 1000)
                    {
                        desc = "-Unlock this entry while playing.";
                    }
                    else
                    {
                        desc = "-Unlock this entry in the shop.";
                    }
                }

                // A description such as "Fast#Bites" becomes two lines, which DrawEntry draws 45
                // pixels apart.
                string[] descSplit = entry.desc.Split('#');
                // Dictionary.Add throws on a repeated Id within the same bestiary.
                lstEntries[iBst].Add(int.Parse(entry.id), new BestiaryEntry(int.Parse(entry.sheet), int.Parse(entry.row), int.Parse(entry.frame), entry.name, descSplit, desc));
            }
        }

        //=================================================================================
        public void Update(ContInput contInput)
        {
            // The else-if chain handles at most one action per update, and closing takes priority;
            // closing clears the popup text, saves, then unloads the graphics.
            if (contInput.Press("B", false) || contInput.Press("X", false) || contInput.Press("Start", false) || contInput.Press("A", false) || contInput.Press("Back", false) || contInput.Press("Y", false))
            {
                Game1.strPopup = "";
                Game1.SaveData();
                Unload();
            }
            else if (contInput.Press("LeftShoulder", false) || contInput.Press("LeftTrigger", false))
            {
                ChangeBestiary(false);
                SoundMan.PlaySound(Global.SFX, "sound_menuTick");
            }
            else if (contInput.Press("RightShoulder", false) || contInput.Press("RightTrigger", false))
            {
                ChangeBestiary(true);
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

        /// <summary>
        /// Moves the current bestiary's page by one with wrap-around: forward from the last index
        /// goes to 0, and backward from 0 goes to Count - 1, e.g. 9 with 10 entries.
        /// </summary>
        private void ChangeEntry(bool bNext)
        {
            if (bNext)
            {
                if (iActiveEntry[iActiveBst] < lstEntries[iActiveBst].Count() - 1)
                {
                    iActiveEntry[iActiveBst]++;
                }
                else
                {
                    iActiveEntry[iActiveBst] = 0;
                }
            }
            else
            {
                if (iActiveEntry[iActiveBst] > 0)
                {
                    iActiveEntry[iActiveBst]--;
                }
                else
                {
                    iActiveEntry[iActiveBst] = lstEntries[iActiveBst].Count() - 1;
                }
            }
        }

        /// <summary>
        /// Cycles the bestiary index through 0, 1 and 2 with wrap-around in both directions; each
        /// bestiary keeps its own page index.
        /// </summary>
        private void ChangeBestiary(bool bNext)
        {
            if (bNext)
            {
                if (iActiveBst < 2)
                {
                    iActiveBst++;
                }
                else
                {
                    iActiveBst = 0;
                }
            }
            else
            {
                if (iActiveBst > 0)
                {
                    iActiveBst--;
                }
                else
                {
                    iActiveBst = 2;
                }
            }
        }
        //=================================================================================
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(t2Background, new Vector2(129, 145), new Rectangle(0, 0, 1024, 512), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, .000001f);

            // The header texture stacks one 128-pixel-high band per bestiary, so bestiary 2 draws
            // the band starting at y 256; it gets a slightly larger layer depth than the
            // background.
            spriteBatch.Draw(t2BstHeader, new Vector2(129, 50), new Rectangle(0, iActiveBst * 128, 1024, 128), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.0000011f);

            DrawEntry(spriteBatch);
        }

        /// <summary>
        /// Throws KeyNotFoundException when the key is not an Id in that bestiary.
        /// </summary>
        public string getEntryName(int bst, int entryKey)
        {
            return lstEntries[bst][entryKey].getName();
        }

        public int getNumberEntries(int bst)
        {
            return lstEntries[bst].Count();
        }

        /// <summary>
        /// Turns the page index into the entry's Id key by position, which throws when a bestiary
        /// has no entries.
        /// </summary>
        void DrawEntry(SpriteBatch spriteBatch)
        {
            int iKey = lstEntries[iActiveBst].ElementAt(iActiveEntry[iActiveBst]).Key;

            BestiaryEntry entry = lstEntries[iActiveBst][iKey];

            // Unlock state is looked up by Id, not by page position.
            if (lstUnlocked[iActiveBst].Contains(iKey))
            {
                // The source cell is 256 pixels square: frame 2, row 1 reads from (512, 256).
                spriteBatch.Draw(t2ImageSheets[entry.getImageSheet()], new Vector2(180, 270), new Rectangle(256 * entry.getSheetFrame(), 256 * entry.getSheetRow(), 256, 256), Color.White);

                spriteBatch.DrawString(fontName, entry.getName(), new Vector2(390, 230), new Color(0, 0, 0, 235));

                int iLine = 0;
                // Each description line goes 45 pixels below the previous one, starting at y 305.
                foreach (string desc in entry.getDesc())
                {
                    spriteBatch.DrawString(fontDesc, desc, new Vector2(430, 305 + iLine * 45), new Color(0, 0, 0, 235));
                    iLine++;
                }
            }
            else
            {
                // Locked entries reuse the same picture drawn in translucent black as a
                // silhouette.
                spriteBatch.Draw(t2ImageSheets[entry.getImageSheet()], new Vector2(180, 270), new Rectangle(256 * entry.getSheetFrame(), 256 * entry.getSheetRow(), 256, 256), new Color(0, 0, 0, 150));
                spriteBatch.DrawString(fontName, "-ENTRY LOCKED-", new Vector2(390, 230), new Color(0, 0, 0, 235));

                spriteBatch.DrawString(fontDesc, entry.getUnlockDesc(), new Vector2(430, 350), new Color(0, 0, 0, 235));
            }

            // Completion is unlocked ids over entries for this bestiary, rounded to a whole
            // percent: 7 of 20 gives 35.
            spriteBatch.DrawString(fontDesc, "Page " + (iActiveEntry[iActiveBst] + 1) + "/" + (lstEntries[iActiveBst].Count) + " (" + Math.Round(((double)lstUnlocked[iActiveBst].Count / lstEntries[iActiveBst].Count * 100), 0) + "% complete)", new Vector2(460, 560), new Color(0, 0, 0, 235));

            // The side numbers are 1-based page numbers with the same wrap as ChangeEntry: on
            // index 4 of 10 they read 4 and 6, on index 9 the next reads 1, and on index 0 the
            // previous reads 10.
            int iNextPage;
            if (iActiveEntry[iActiveBst] < lstEntries[iActiveBst].Count() - 1)
            {
                iNextPage = iActiveEntry[iActiveBst] + 2;
            }
            else
            {
                iNextPage = 1;
            }

            int iPrevPage;
            if (iActiveEntry[iActiveBst] > 0)
            {
                iPrevPage = iActiveEntry[iActiveBst];
            }
            else
            {
                iPrevPage = lstEntries[iActiveBst].Count();
            }

            spriteBatch.DrawString(fontDesc, (iPrevPage).ToString(), new Vector2(310, 560), new Color(0, 0, 0, 235));
            spriteBatch.DrawString(fontDesc, (iNextPage).ToString(), new Vector2(960, 560), new Color(0, 0, 0, 235));
        }

        //=================================================================================
        public void Load(ContentManager content)
        {
            // Must run before Draw, which uses these textures and fonts; it sets bIsLoaded so
            // callers can check.
            t2Background = content.Load<Texture2D>("Story//Bestiary//bstBg");
            t2BstHeader = content.Load<Texture2D>("Story//Bestiary//bstHead");
            for (int i = 0; i < t2ImageSheets.Length; i++)
            {
                t2ImageSheets[i] = content.Load<Texture2D>("Story//Bestiary//bstSheet_" + i);
            }
            fontName = content.Load<SpriteFont>("fontBstName");
            fontDesc = content.Load<SpriteFont>("fontBstDesc");

            bIsLoaded = true;
        }

        /// <summary>
        /// Drops the references held here and clears bIsLoaded, so Load must run again before the
        /// next Draw.
        /// </summary>
        void Unload()
        {
            t2Background = null;
            for (int i = 0; i < t2ImageSheets.Length; i++)
            {
                t2ImageSheets[i] = null;
            }
            fontName = null;
            fontDesc = null;

            bIsLoaded = false;
        }
    }
}
