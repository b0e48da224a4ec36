/*
 * Builds a level-select screen from an XML map file and runs it each frame. Load turns each Item
 * element into a MapItem, links the items to their up, down, left and right neighbours by list
 * position, and restores the selection remembered for this map number. Update walks the character
 * sprite toward the selected item. Once the character arrives, Update reads input to move the
 * selection, launch a level, travel to another map or open the options menu. UpdateDifficultyBar
 * places and shows or hides the marker sprites around the character from the Global completion
 * lists, and Draw renders items, markers, background, character and the outlined info text. Static
 * fields (lstSelected, bReloadBar, iGlow, lstPlanetLevels) are shared by every Map instance, and
 * Load must run before Update or Draw because it sets miSelection.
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
    public class Map
    {
        int iSel = 0;
        
        /// <summary>
        /// DrawWorldInfo indexes this by the selected item's Index, and the value is how many
        /// difficulty icons it draws: Index 3 gives 4 icons at x 661, 681, 701 and 721.
        /// </summary>
        static int[] lstPlanetDifficulty = new int[] { 0, 1, 2, 4, 5, 3, 6 }; //The difficulty per planet
        /// <summary>
        /// Rows are rebuilt in every Load. DrawWorldInfo reads row miSelection.Index, so an item
        /// whose Index is 7 or more fails there and is swallowed by its catch.
        /// </summary>
        static int[][] lstPlanetLevels = new int[7][]; //The levels contained on each planet

        /// <summary>
        /// Added to the character target and passed to every MapItem.Draw. Load does not reset it,
        /// so a value set through Offset carries over to the next map loaded into this instance.
        /// </summary>
        Vector2 v2Offset = Vector2.Zero; //The offset used when scrolling
        Vector2 v2DrawInfo; //The location of the info text
        /// <summary>
        /// Read from the MapNumber element. It indexes lstSelected (8 slots, so 0 to 7), picks
        /// which Global unlock list Unlock writes to, and turns on the world info panel when it is
        /// 1.
        /// </summary>
        int iMapNumber = 1; //Which map number this is
        /// <summary>
        /// Vector2.Zero means "no walk pending": Update only reads input while this is zero, and it
        /// zeroes the target again when the character arrives.
        /// </summary>
        Vector2 v2CharTarget; //Which location the character should seek to
        Sprite spCharacter; //Sprite for the character
        bool bDrawEnd = false;
        /// <summary>
        /// Static, so it survives reloading and switching maps. Each map number keeps the list
        /// position of its last selected item, and Load restores it through SetSelection. Slots
        /// start at 0, which is the first item.
        /// </summary>
        static int[] lstSelected = new int[8]; //The selection id for each map
        /// <summary>
        /// Set by Update when a "Map" item is chosen outside trial mode, holding that item's Title
        /// for whoever loads the next map after the transition.
        /// </summary>
        public string strNextMap = ""; //The next map to be loaded once the fade is done
        MapItem miSelection; //the currently selected map item
        string strTitle; //The title/filename of the map
        Sprite spBackground; //the background sprite
        /// <summary>
        /// Static so that a press of A on one map instance makes the next Update call of whichever
        /// Map runs refresh the markers once, then the flag is cleared.
        /// </summary>
        static bool bReloadBar = false; //Whether or not to reload the difficulty bar
        Sprite spDifficultyBar; //The sprite for the difficulty bar
        /// <summary>
        /// Slots 0 to 3 sit left to right under the character. UpdateDifficultyBar shows fewer of
        /// them the harder the tier list the selected level appears in.
        /// </summary>
        Sprite[] spDifficultyBeaten = new Sprite[4]; //Which difficulties beaten
        /// <summary>
        /// Slot 0 follows Global.lstFrosting, slot 1 lstSporks and slot 2 lstShips. Each is shown
        /// only while the selected level is absent from its list.
        /// </summary>
        Sprite[] spUnlocks = new Sprite[3]; //items currently frosted cursed or flying
        Texture2D t2MapItems; //The texture for all map items
        Texture2D t2Money; //texture for the money spinny
        SpriteFont fontBig; //big font for beat info
        List<MapItem> lstItems = new List<MapItem>(); //lise of map items
        int iSelectEdit = 0; //which item to edit preview
        int iSelectSprite = 0; //which sprite to edict preview
        Rectangle mousePos = new Rectangle(0, 0, 25, 25); //rect for the mouse when in the level editor
        /// <summary>
        /// Parity encodes direction: even values rise by 4, odd values fall by 4. Starting from 1
        /// it goes to 2, climbs 6, 10 … 98, jumps to 99, falls 95 … 3, then resets to 2, so the
        /// pulse stays within 2 to 99.
        /// </summary>
        static int iGlow = 1;

        /// <summary>
        /// Returns the shared static array itself, so writes through the result change what every
        /// Map restores.
        /// </summary>
        public int[] getLstSelected()
        {
            return lstSelected;
        }

        /// <summary>
        /// Replaces the shared array for all maps; later Loads index it by map number, so it needs
        /// at least iMapNumber + 1 entries.
        /// </summary>
        public void setLstSelected(int[] setLst)
        {
            lstSelected = setLst;
        }

        public int MapNumber { get { return iMapNumber; } }
        /// <summary>
        /// Setting a non-zero value starts a walk on the next Update and blocks input until the
        /// character arrives.
        /// </summary>
        public Vector2 CharTarget { get { return v2CharTarget; } set { v2CharTarget = value; } }
        public MapItem Selection { get { return miSelection; } set { miSelection = value; } }
        public Vector2 Offset { get { return v2Offset; } set { v2Offset = value; } }
        public string Title { get { return strTitle; } set { strTitle = value; } }
        public Sprite Background { get { return spBackground; } set { spBackground = value; } }
        public Sprite DifficultyBar { get { return spDifficultyBar; } set { spDifficultyBar = value; } }
        /// <summary>
        /// The live list; adding to or removing from it changes what Update and Draw iterate.
        /// </summary>
        public List<MapItem> Items { get { return lstItems; } }

        public Map(string file, ContentManager content)
        {
            // All construction work happens in Load, so the same instance can later be reloaded
            // with another file.
            Load(file, content);
        }

        //Loads a map from file
        public void Load(string file, ContentManager content)
        {
            // Cleared first so that reloading replaces the items instead of appending to the old
            // ones.
            lstItems.Clear();
            // Row i lists the level numbers counted in the world info panel for the item whose
            // Index is i.
            lstPlanetLevels[0] = new int[] { 1, 2 };
            lstPlanetLevels[1] = new int[] { 4, 5, 6, 7, 8, 9 };
            lstPlanetLevels[2] = new int[] { 11, 12, 13, 14, 15, 16 };
            lstPlanetLevels[3] = new int[] { 25, 26, 27, 28, 29, 30 };
            lstPlanetLevels[4] = new int[] { 32, 33, 34, 35, 36, 37 };
            lstPlanetLevels[5] = new int[] { 18, 19, 20, 21, 22, 23 };
            lstPlanetLevels[6] = new int[] { 39, 40, 41, 42, 43, 44 };
          

            //Load in the map from file
            XDocument loadedMap = XDocument.Load("Content/MapData/" + file + ".xml"); //file is good type as any
            // The file name doubles as the title.
            strTitle = file;

            //Load in textures
            Texture2D t2Char = content.Load<Texture2D>("Map\\character");
            // The Bg element names a texture under the Map content folder; the texture's Name is
            // then set to that same text.
            Texture2D t2BG = content.Load<Texture2D>("Map\\" + loadedMap.Root.Element("Bg").Value);
            t2BG.Name = loadedMap.Root.Element("Bg").Value;
            t2MapItems = content.Load<Texture2D>("Map\\mapItems");
            t2Money = content.Load<Texture2D>("monIcon");
            // Taken from Game1's static font, which must already be loaded when a Map is
            // constructed.
            fontBig = Game1.fontBig;
            t2MapItems.Name = "mapItems";
            //Run through and retrieve values
            int iSel = int.Parse(loadedMap.Root.Element("Selected").Value);
            iMapNumber = int.Parse(loadedMap.Root.Element("MapNumber").Value);
            // The character starts 5 pixels right of and below StartX/StartY, but SetSelection at
            // the end of Load moves it onto the selected item anyway.
            spCharacter = new Sprite(t2Char, new Vector2(int.Parse(loadedMap.Root.Element("StartX").Value), int.Parse(loadedMap.Root.Element("StartY").Value)) + new Vector2(5, 5), 128, 128, 0, 0, 0.0001f);
            // Update plays the footstep sound on CurrentFrame 2 or 5, so those frames must stay
            // inside this animation range.
            spCharacter.FrameLast = 5;
            spCharacter.FrameDelay = 6;
            spCharacter.Origin = new Vector2(70, 115);
            // The first target is the start point, which SetSelection also replaces at the end of
            // Load.
            v2CharTarget = new Vector2(int.Parse(loadedMap.Root.Element("StartX").Value), int.Parse(loadedMap.Root.Element("StartY").Value));

            // The info text anchor for the LEVEL:/TRAVEL: line drawn in Draw.
            v2DrawInfo = new Vector2(int.Parse(loadedMap.Root.Element("InfoX").Value), int.Parse(loadedMap.Root.Element("InfoY").Value));
            // Starts disabled at 32 pixels below the start point. UpdateDifficultyBar later moves
            // it relative to the character and enables it only for Level items.
            spDifficultyBar = new Sprite(content.Load<Texture2D>("Map\\mapItems"), new Vector2(int.Parse(loadedMap.Root.Element("StartX").Value), int.Parse(loadedMap.Root.Element("StartY").Value) + 32), 192, 128, 0, 3, 0.00011f);
            spDifficultyBar.Disabled = true;
            spDifficultyBar.FrameDelay = 8;
            // The four difficulty markers below use the same cell of the map items sheet. The
            // three unlock markers after them use neighbouring cells (3, 4 and 5), and all seven
            // start disabled until UpdateDifficultyBar places them.
            Sprite tempS = new Sprite(content.Load<Texture2D>("Map\\mapItems"),
                new Vector2(int.Parse(loadedMap.Root.Element("StartX").Value), int.Parse(loadedMap.Root.Element("StartY").Value) + 32),
                64, 64, 6, 6, 0.00001f);
            tempS.Disabled = true;
            spDifficultyBeaten[0] = tempS;
            tempS = new Sprite(content.Load<Texture2D>("Map\\mapItems"),
                new Vector2(int.Parse(loadedMap.Root.Element("StartX").Value), int.Parse(loadedMap.Root.Element("StartY").Value) + 32),
                64, 64, 6, 6, 0.00001f);
            tempS.Disabled = true;
            spDifficultyBeaten[1] = tempS;
            tempS = new Sprite(content.Load<Texture2D>("Map\\mapItems"),
                new Vector2(int.Parse(loadedMap.Root.Element("StartX").Value), int.Parse(loadedMap.Root.Element("StartY").Value) + 32),
                64, 64, 6, 6, 0.00001f);
            tempS.Disabled = true;
            spDifficultyBeaten[2] = tempS;
            tempS = new Sprite(content.Load<Texture2D>("Map\\mapItems"),
                new Vector2(int.Parse(loadedMap.Root.Element("StartX").Value), int.Parse(loadedMap.Root.Element("StartY").Value) + 32),
                64, 64, 6, 6, 0.00001f);
            tempS.Disabled = true;
            spDifficultyBeaten[3] = tempS;
            tempS = new Sprite(content.Load<Texture2D>("Map\\mapItems"),
                new Vector2(int.Parse(loadedMap.Root.Element("StartX").Value), int.Parse(loadedMap.Root.Element("StartY").Value) + 32),
                64, 64, 3, 6, 0.00001f);
            tempS.Disabled = true;
            spUnlocks[0] = tempS;
            tempS = new Sprite(content.Load<Texture2D>("Map\\mapItems"),
                new Vector2(int.Parse(loadedMap.Root.Element("StartX").Value), int.Parse(loadedMap.Root.Element("StartY").Value) + 32),
                64, 64, 4, 6, 0.00001f);
            tempS.Disabled = true;
            spUnlocks[1] = tempS;
            tempS = new Sprite(content.Load<Texture2D>("Map\\mapItems"),
                new Vector2(int.Parse(loadedMap.Root.Element("StartX").Value), int.Parse(loadedMap.Root.Element("StartY").Value) + 32),
                64, 64, 5, 6, 0.00001f);
            tempS.Disabled = true;
            spUnlocks[2] = tempS;

            // Sized 1280x720 and placed at half those dimensions.
            spBackground = new Sprite(t2BG, new Vector2(640, 360), 1280, 720, 0, 0, 0.0009f);

            //Load in menu items and add them in
            var items = from item in loadedMap.Descendants("Item")
                         select new
                         {
                             Title = item.Element("Title").Value,
                             Index = item.Element("Index").Value,
                             LevelNumber = item.Element("LevelNumber").Value,
                             LoadText = item.Element("LoadText").Value,
                             Locked = item.Element("Locked").Value,
                             DestState = item.Element("DestState").Value,
                             SelUp = item.Element("SelUp").Value,
                             SelDown = item.Element("SelDown").Value,
                             SelLeft = item.Element("SelLeft").Value,
                             SelRight = item.Element("SelRight").Value,
                             X = item.Element("X").Value,
                             Y = item.Element("Y").Value,
                             Unlocks= item.Element("Unlocks").Value,
                             Comic= item.Element("Comics").Value,
                             StyleUnlock= item.Element("StyleUnlock").Value
                         };
            String[] splitLevels;
            foreach (var se in items)
            {
                // AddItem appends, so lstItems[Count - 1] in the following lines is always the
                // item just created.
                AddItem(new MapItem(se.Title, se.LoadText,
                    new Vector2(int.Parse(se.X), int.Parse(se.Y)),
                    t2MapItems, se.DestState, int.Parse(se.LevelNumber), iMapNumber));
                // In trial mode an item with LevelNumber -2 is locked whatever its Locked element
                // says.
                if (lstItems[lstItems.Count() - 1].LevelNumber == -2 && Game1.bIsTrialMode)
                    lstItems[lstItems.Count() - 1].Locked = true;
                else
                lstItems[lstItems.Count() - 1].Locked = bool.Parse(se.Locked);
                // The code treats Index as the item's list position. lstSelected stores it,
                // SetSelection indexes lstItems with it, and MapItem.Update compares it with the
                // selected Index. The XML Index should therefore match the item's order in the
                // file.
                lstItems[lstItems.Count() - 1].Index = int.Parse(se.Index);
                // "NA" means no neighbour in that direction, leaving the 9999 sentinel in place.
                if (!se.SelUp.Equals("NA"))
                    lstItems[lstItems.Count() - 1].TempUp = int.Parse(se.SelUp);
                if (!se.SelDown.Equals("NA"))
                    lstItems[lstItems.Count() - 1].TempDown = int.Parse(se.SelDown);
                if (!se.SelLeft.Equals("NA"))
                    lstItems[lstItems.Count() - 1].TempLeft = int.Parse(se.SelLeft);
                if (!se.SelRight.Equals("NA"))
                    lstItems[lstItems.Count() - 1].TempRight = int.Parse(se.SelRight);
                
                // Pipe-separated level numbers with empty pieces skipped, so "5|6" adds 5 and 6,
                // while "" or "5|" parse without error.
                splitLevels = se.Unlocks.Split('|');
                foreach (String splitLevel in splitLevels) {
                    if (splitLevel != "") {
                        lstItems[lstItems.Count() - 1].Unlocks.Add(int.Parse(splitLevel));
                    }
                }
                // Comics and StyleUnlock must both be integers. Unlock treats a StyleUnlock of 0
                // as none.
                lstItems[lstItems.Count() - 1].Comic = int.Parse(se.Comic);
                lstItems[lstItems.Count() - 1].StyleUnlock = int.Parse(se.StyleUnlock);
            }
            // A second pass is needed because a neighbour index can point to an item later in the
            // file. Each index is a list position, and one past the end throws
            // ArgumentOutOfRangeException.
            foreach (MapItem mi in lstItems)
            {
                if (mi.TempUp != 9999)
                    mi.SelUp = lstItems[mi.TempUp];
                if (mi.TempDown != 9999)
                    mi.SelDown = lstItems[mi.TempDown];
                if (mi.TempLeft != 9999)
                    mi.SelLeft = lstItems[mi.TempLeft];
                if (mi.TempRight != 9999)
                    mi.SelRight = lstItems[mi.TempRight];
            }
            //Set the selection
            SetSelection(lstSelected[iMapNumber]);
            // Runs after SetSelection so the markers are placed around the character's restored
            // location.
            UpdateDifficultyBar();
            // Shop prices are recomputed on every map load; Draw compares Global.iCash against
            // shop.iCurrentPrice.
            Game1.shop.SetCharacterPrices();
        }

        //updates key parts for the map
        public void Update(ContInput contInput, ContentManager content)
        {
            // Vibration is forced off on every map frame.
            GamePad.SetVibration(Global.contPlayer, 0f, 0f);

            if (iGlow % 2 == 0) {
                iGlow += 4;
                if (iGlow >= 100)
                    iGlow = 99;
            } else {
                iGlow -= 4;
                if (iGlow <= 0)
                    iGlow = 2;
            }

            // The deferred refresh requested when A was pressed.
            if (bReloadBar) {
                UpdateDifficultyBar();
                bReloadBar = false;
            }

            // Runs once, on the first Update of map 1 while Global.bSpaceExplained is false. The
            // popup is shown and the flag is set. The bestiary alert fields are set only when
            // UnlockEntry returns true.
            if (!Global.bSpaceExplained && iMapNumber == 1) {
                Game1.strPopup = "spaceExplain1";
      
                Global.bSpaceExplained = true;
                if (Game1.bst.UnlockEntry((int)BESTIARY_PAGE.ITEMS, 18)) {
                    Game1.iDrawAlertParam = 18;
                    Game1.iDrawAlertType = (int)DRAW_ALERT.BESTIARY;
                    Game1.iDrawAlertCounter = 355;
                }
            }
            //Update relevant sprites
            spDifficultyBar.Update();
            spCharacter.Update();
            // Each item compares its own Index with the selected one to pick its highlighted
            // frame.
            foreach (MapItem mi in lstItems)
            {
                mi.Update(miSelection.Index);
            }

            //If the character still needs to travel somewhere, move there
            if (v2CharTarget != Vector2.Zero)
            {
                // The remaining vector from the character to the target shifted by the scroll
                // offset.
                Vector2 v2Temp = new Vector2(v2CharTarget.X + v2Offset.X - spCharacter.Location.X,
                    v2CharTarget.Y + v2Offset.Y - spCharacter.Location.Y);
                float fSpeed = 8f;
                // Example: character at (100,100), target (130,140), zero offset. The distance is
                // 50, so the character moves (4.8,6.4) per frame: 50, 42, 34, 26, 18, 10, 2. On
                // the seventh Update 2 ≤ 8, so it snaps to the target.
                if (v2Temp.Length() > fSpeed)
                {
                    v2Temp.Normalize();
                    v2Temp = v2Temp * fSpeed;
                    spCharacter.Location += v2Temp;
                    // The sprite faces left while moving left and right otherwise, including
                    // straight up or down.
                    if (v2Temp.X < 0)
                        spCharacter.Effect = SpriteEffects.FlipHorizontally;
                    else
                        spCharacter.Effect = SpriteEffects.None;
                    // The footstep sound plays only at one tick of the frame delay while frame 2
                    // or 5 is showing, giving two steps per walk cycle.
                    if ((spCharacter.FrameCounter % spCharacter.FrameDelay == 1) && (spCharacter.CurrentFrame == 2 || spCharacter.CurrentFrame == 5))
                        SoundMan.PlaySound(Global.SFX, "sound_mapSteps");

                }
                else //if close enough, just set it and reset target
                {
                    // Snapping avoids overshooting. Zeroing the target re-enables input, and the
                    // markers that the direction handlers hid are rebuilt at the new position.
                    spCharacter.Location = v2CharTarget + v2Offset;
                    v2CharTarget = Vector2.Zero;
                    UpdateDifficultyBar();
                }
            }
            //otherwise, check for input
            else if (!Game1.bDrawTransition)
            {
                // Start does not return early, so an A or direction press in the same frame is
                // still handled below.
                if (contInput.Press("Start", false))
                {
                    SoundMan.PlaySound(Global.Music, "song_chestersPad");
                    SoundMan.PlaySound(Global.SFX, "sound_pauseOn");
                    Game1.currentState = Game1.GameState.Menu;
                    Game1.strActiveMenu = "Options";
                }
                //If select was pressed, launch the level or travel to another map
                if (contInput.Press("A", false))
                {
                    Global.strLoadText = miSelection.LoadText;
                    Global.iLevel = miSelection.LevelNumber;
                    bReloadBar = true;
                    if (miSelection.DestState == "Level")
                    {
                        Game1.StartLevel(miSelection.Title);

                    }
                    else if (miSelection.DestState == "Map")
                    {
                        // In trial mode travelling to another map only plays the sound.
                        if (Game1.bIsTrialMode)
                        {
                            SoundMan.PlaySound(Global.SFX, "sound_pauseOff");
                        }
                        else {
                            // The map change itself is deferred: this sets the return state,
                            // starts the transition and leaves the destination in strNextMap.
                            Game1.returnState = Game1.GameState.Map;
                            SoundMan.PlaySound(Global.SFX, "sound_pauseOff");
                            Game1.bDrawTransition = true;
                            strNextMap = miSelection.Title;
                        }
                    }
                }
                // Directions form an else-if chain, so at most one move happens per frame, with Up
                // taking priority. A move needs a linked neighbour that is unlocked or whose
                // LevelNumber is in Global.lstUnlockedLevels. Markers are hidden for the walk and
                // the new position is remembered in lstSelected.
                if (contInput.PressDir("Up", false))
                {
                    if (miSelection.SelUp != null && (!miSelection.SelUp.Locked || Global.lstUnlockedLevels.Contains(miSelection.SelUp.LevelNumber)))
                    {
                        miSelection = miSelection.SelUp;
                        v2CharTarget = miSelection.Location;
                        spDifficultyBar.Disabled = true;
                        spDifficultyBeaten[0].Disabled = true;
                        spDifficultyBeaten[1].Disabled = true;
                        spDifficultyBeaten[2].Disabled = true;
                        spDifficultyBeaten[3].Disabled = true;
                        spUnlocks[0].Disabled = true;
                        spUnlocks[1].Disabled = true;
                        spUnlocks[2].Disabled = true;
                        lstSelected[iMapNumber] = miSelection.Index;
                    }
                }
                else if (contInput.PressDir("Down", false))
                {
                    if (miSelection.SelDown != null && (!miSelection.SelDown.Locked || Global.lstUnlockedLevels.Contains(miSelection.SelDown.LevelNumber)))
                    {
                        miSelection = miSelection.SelDown;
                        v2CharTarget = miSelection.Location;
                        spDifficultyBar.Disabled = true;
                        spDifficultyBeaten[0].Disabled = true;
                        spDifficultyBeaten[1].Disabled = true;
                        spDifficultyBeaten[2].Disabled = true;
                        spDifficultyBeaten[3].Disabled = true;
                        spUnlocks[0].Disabled = true;
                        spUnlocks[1].Disabled = true;
                        spUnlocks[2].Disabled = true;
                        lstSelected[iMapNumber] = miSelection.Index;
                    }
                }
                else if (contInput.PressDir("Left", false))
                {
                    if (miSelection.SelLeft != null && (!miSelection.SelLeft.Locked || Global.lstUnlockedLevels.Contains(miSelection.SelLeft.LevelNumber)))
                    {
                        miSelection = miSelection.SelLeft;
                        v2CharTarget = miSelection.Location;
                        spDifficultyBar.Disabled = true;
                        spDifficultyBeaten[0].Disabled = true;
                        spDifficultyBeaten[1].Disabled = true;
                        spDifficultyBeaten[2].Disabled = true;
                        spDifficultyBeaten[3].Disabled = true;
                        spUnlocks[0].Disabled = true;
                        spUnlocks[1].Disabled = true;
                        spUnlocks[2].Disabled = true;
                        lstSelected[iMapNumber] = miSelection.Index;
                    }
                }
                else if (contInput.PressDir("Right", false))
                {
                    if (miSelection.SelRight != null && (!miSelection.SelRight.Locked || Global.lstUnlockedLevels.Contains(miSelection.SelRight.LevelNumber)))
                    {
                        miSelection = miSelection.SelRight;
                        v2CharTarget = miSelection.Location;
                        spDifficultyBar.Disabled = true;
                        spDifficultyBeaten[0].Disabled = true;
                        spDifficultyBeaten[1].Disabled = true;
                        spDifficultyBeaten[2].Disabled = true;
                        spDifficultyBeaten[3].Disabled = true;
                        spUnlocks[0].Disabled = true;
                        spUnlocks[1].Disabled = true;
                        spUnlocks[2].Disabled = true;
                        lstSelected[iMapNumber] = miSelection.Index;
                    }
                }
            }
        }

        /// <summary>
        /// Uses spCharacter.Location, so it must run after the character is placed. The difficulty
        /// lists are checked hardest first (lstD, lstHard, lstMedium, lstEasy), and the first match
        /// decides the pattern: lstD shows no beaten markers, Hard shows slot 3, Medium slots 3 and
        /// 2, Easy slots 3, 2 and 1, and no match shows all four. The bar itself is shown in every
        /// Level case.
        /// </summary>
        private void UpdateDifficultyBar()
        {
            //Set difficulty bar location and whether it should be drawn
            if (miSelection.DestState.Equals("Level"))
            {
                // The three unlock markers are decided independently of the difficulty tiers.
                if (!Global.lstFrosting.Contains(miSelection.LevelNumber)) {
                    spUnlocks[0].Location = spCharacter.Location + new Vector2(-38, 67);
                    spUnlocks[0].Disabled = false;
                } else {
                    spUnlocks[0].Disabled = true;
                }

                if (!Global.lstSporks.Contains(miSelection.LevelNumber)) {
                    spUnlocks[1].Location = spCharacter.Location + new Vector2(-7, 66);
                    spUnlocks[1].Disabled = false;
                } else {
                    spUnlocks[1].Disabled = true;
                }

                if (!Global.lstShips.Contains(miSelection.LevelNumber)) {
                    spUnlocks[2].Location = spCharacter.Location + new Vector2(27, 66);
                    spUnlocks[2].Disabled = false;
                } else {
                    spUnlocks[2].Disabled = true;
                }
                if (Global.lstD.Contains(miSelection.LevelNumber))
                {
                    spDifficultyBar.Location = spCharacter.Location + new Vector2(0, 49);
                    spDifficultyBar.Disabled = false;
                    spDifficultyBeaten[3].Location = spCharacter.Location + new Vector2(44, 39);
                    spDifficultyBeaten[3].Disabled = true;
                    spDifficultyBeaten[2].Location = spCharacter.Location + new Vector2(14, 39);
                    spDifficultyBeaten[2].Disabled = true;
                    spDifficultyBeaten[1].Location = spCharacter.Location + new Vector2(-16, 39);
                    spDifficultyBeaten[1].Disabled = true;
                    spDifficultyBeaten[0].Location = spCharacter.Location + new Vector2(-46, 39);
                    spDifficultyBeaten[0].Disabled = true;
                }
                else if (Global.lstHard.Contains(miSelection.LevelNumber))
                {
                    spDifficultyBar.Location = spCharacter.Location + new Vector2(0, 49);
                    spDifficultyBar.Disabled = false;
                    spDifficultyBeaten[3].Location = spCharacter.Location + new Vector2(44, 39);
                    spDifficultyBeaten[3].Disabled = false;
                    spDifficultyBeaten[2].Location = spCharacter.Location + new Vector2(14, 39);
                    spDifficultyBeaten[2].Disabled = true;
                    spDifficultyBeaten[1].Location = spCharacter.Location + new Vector2(-16, 39);
                    spDifficultyBeaten[1].Disabled = true;
                    spDifficultyBeaten[0].Location = spCharacter.Location + new Vector2(-46, 39);
                    spDifficultyBeaten[0].Disabled = true;
                }
                else if (Global.lstMedium.Contains(miSelection.LevelNumber))
                {
                    spDifficultyBar.Location = spCharacter.Location + new Vector2(0, 49);
                    spDifficultyBar.Disabled = false;
                    spDifficultyBeaten[3].Location = spCharacter.Location + new Vector2(44, 39);
                    spDifficultyBeaten[3].Disabled = false;
                    spDifficultyBeaten[2].Location = spCharacter.Location + new Vector2(14, 39);
                    spDifficultyBeaten[2].Disabled = false;
                    spDifficultyBeaten[1].Location = spCharacter.Location + new Vector2(-16, 39);
                    spDifficultyBeaten[1].Disabled = true;
                    spDifficultyBeaten[0].Location = spCharacter.Location + new Vector2(-46, 39);
                    spDifficultyBeaten[0].Disabled = true;
                }
                else if (Global.lstEasy.Contains(miSelection.LevelNumber))
                {
                    spDifficultyBar.Location = spCharacter.Location + new Vector2(0, 49);
                    spDifficultyBar.Disabled = false;
                    spDifficultyBeaten[3].Location = spCharacter.Location + new Vector2(44, 39);
                    spDifficultyBeaten[3].Disabled = false;
                    spDifficultyBeaten[2].Location = spCharacter.Location + new Vector2(14, 39);
                    spDifficultyBeaten[2].Disabled = false;
                    spDifficultyBeaten[1].Location = spCharacter.Location + new Vector2(-16, 39);
                    spDifficultyBeaten[1].Disabled = false;
                    spDifficultyBeaten[0].Location = spCharacter.Location + new Vector2(-46, 39);
                    spDifficultyBeaten[0].Disabled = true;
                }
                else
                {
                    spDifficultyBar.Location = spCharacter.Location + new Vector2(0, 49);
                    spDifficultyBar.Disabled = false;
                    spDifficultyBeaten[3].Location = spCharacter.Location + new Vector2(44, 39);
                    spDifficultyBeaten[3].Disabled = false;
                    spDifficultyBeaten[2].Location = spCharacter.Location + new Vector2(14, 39);
                    spDifficultyBeaten[2].Disabled = false;
                    spDifficultyBeaten[1].Location = spCharacter.Location + new Vector2(-16, 39);
                    spDifficultyBeaten[1].Disabled = false;
                    spDifficultyBeaten[0].Location = spCharacter.Location + new Vector2(-46, 39);
                    spDifficultyBeaten[0].Disabled = false;
                }
            }
            else
            {
               // Non-level items hide the bar and difficulty markers; spUnlocks are not changed in
               // this branch.
               spDifficultyBar.Disabled = true;
               spDifficultyBeaten[0].Disabled = true;
               spDifficultyBeaten[1].Disabled = true;
               spDifficultyBeaten[2].Disabled = true;
               spDifficultyBeaten[3].Disabled = true;
            }
        }

        //Unlocks the current selected item on the map
        public void Unlock()
        {
            // Global.LevelComplete gets the selected item's level number before any unlocks are
            // applied.
            Global.LevelComplete(miSelection.LevelNumber);
            // Once lstEasy holds 32 or more entries, level 1000 is unlocked again on every call.
            if (Global.lstEasy.Count() >= 32)
                Global.UnlockLevel(1000);
            foreach (int i in miSelection.Unlocks)
            {
                // Entries of 99 or more are not unlocked as levels. Instead, they raise the
                // DeniedExpert alert when any of the four conditions below holds.
                if (i >= 99)
                {
                    // Each clause pairs a difficulty list reaching the size of Global.lstLevels
                    // with a flag still being off, except the last, which checks that
                    // Game1.lstCharacters[11] is still locked.
                    if ((!Global.bCollisionUnlocked && Global.lstEasy.Count() >= Global.lstLevels.Count()) || //beat all levels to next difficulty
                        (!Global.bDropRatePlus && Global.lstHard.Count() >= Global.lstLevels.Count()) ||
                        (!Global.bCheapSpecials && Global.lstMedium.Count() >= Global.lstLevels.Count()) ||
                        (Global.lstD.Count() >= Global.lstLevels.Count() && Game1.lstCharacters[11].Locked))
                    {
                        Game1.iDrawAlertType = (int)Global.MessBox.DeniedExpert;
                        Game1.iDrawAlertCounter = 750;
                    }
                }
                else {
                    // Maps 1 to 3 also record the level in their own unlock list; other map
                    // numbers only unlock it.
                    Global.UnlockLevel(i);
                    if (iMapNumber == 1)
                        Global.lstUnlocksOne.Add(i);
                    else if (iMapNumber == 2)
                        Global.lstUnlocksTwo.Add(i);
                    else if (iMapNumber == 3)
                        Global.lstUnlocksThree.Add(i);

                }
            }
            if (miSelection.StyleUnlock != 0) {
                Global.UnlockStyle(miSelection.StyleUnlock);
            }
            // Refreshes the markers so newly completed tiers show immediately.
            UpdateDifficultyBar();
        }

        //Sets the given selection
        public void SetSelection(int iSelection)
        {
            // iSelection is a list position and throws ArgumentOutOfRangeException if it is out of
            // range. Location and target are set equal, so the next Update finds a distance equal
            // to v2Offset (0 when unscrolled), snaps, clears the target and refreshes the markers.
            miSelection = lstItems[iSelection];
            spCharacter.Location = miSelection.Location;
            v2CharTarget = miSelection.Location;
        }

        //Adds an item to the list
        public void AddItem(MapItem item)
        {
            // Appends only; neighbour links are resolved by Load after all items are added.
            lstItems.Add(item);
        }

        //Draw
        public void Draw(SpriteBatch spriteBatch)
        {
            //Draw all these
            foreach (MapItem mi in lstItems)
            {
                // Items are drawn with the scroll offset; the other sprites here are drawn at
                // their own locations.
                mi.Draw(spriteBatch, Color.White, v2Offset);
            }
            // The banner is drawn only when Global.iCash covers shop.iCurrentPrice and that price
            // is non-zero.
            if (Global.iCash >= Game1.shop.iCurrentPrice && Game1.shop.iCurrentPrice != 0)
            {
                spriteBatch.Draw(t2MapItems, new Vector2(114, 50), new Rectangle?(new Rectangle(0, 192, 640, 64)), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000001f);
            }
            spDifficultyBar.Draw(spriteBatch, Color.White);
            spDifficultyBeaten[0].Draw(spriteBatch, Color.White);
            spDifficultyBeaten[1].Draw(spriteBatch, Color.White);
            spDifficultyBeaten[2].Draw(spriteBatch, Color.White);
            spDifficultyBeaten[3].Draw(spriteBatch, Color.White);
            spUnlocks[0].Draw(spriteBatch, Color.White);
            spUnlocks[1].Draw(spriteBatch, Color.White);
            spUnlocks[2].Draw(spriteBatch, Color.White);
            spBackground.Draw(spriteBatch, Color.White);
            spCharacter.Draw(spriteBatch, Color.White);
            // The world info panel is drawn only on map 1 and only while no popup is active.
            if (iMapNumber == 1 && Game1.strPopup.Equals("")) {
                DrawWorldInfo(spriteBatch);
            }
           
            
            // Outlined text: eight dark copies shifted one pixel in every direction sit behind one
            // light copy. With iGlow at 50 the front colour is (200,200,200,150) and the outline
            // is (50,50,50,150).
            if (Game1.strPopup.Equals("")) {
                string strInfo;
                if (miSelection.DestState.Equals("Level"))
                    strInfo = "LEVEL: ";
                else
                    strInfo = "TRAVEL: ";
                strInfo += miSelection.LoadText;
                float scale = .9f;
                spriteBatch.DrawString(Game1.fontUnlockBody, strInfo, v2DrawInfo, new Color(150 + iGlow, 150 + iGlow, 150 + iGlow, 100 + iGlow), 0, Vector2.Zero, scale, SpriteEffects.None, 0.000000001f);
                spriteBatch.DrawString(Game1.fontUnlockBody, strInfo, v2DrawInfo + new Vector2(-1, 0), new Color(iGlow, iGlow, iGlow, 100 + iGlow), 0, Vector2.Zero, scale, SpriteEffects.None, 0.00000001f);
                spriteBatch.DrawString(Game1.fontUnlockBody, strInfo, v2DrawInfo + new Vector2(-1, -1), new Color(iGlow, iGlow, iGlow, 100 + iGlow), 0, Vector2.Zero, scale, SpriteEffects.None, 0.00000001f);
                spriteBatch.DrawString(Game1.fontUnlockBody, strInfo, v2DrawInfo + new Vector2(-1, 1), new Color(iGlow, iGlow, iGlow, 100 + iGlow), 0, Vector2.Zero, scale, SpriteEffects.None, 0.00000001f);
                spriteBatch.DrawString(Game1.fontUnlockBody, strInfo, v2DrawInfo + new Vector2(1, 0), new Color(iGlow, iGlow, iGlow, 100 + iGlow), 0, Vector2.Zero, scale, SpriteEffects.None, 0.00000001f);
                spriteBatch.DrawString(Game1.fontUnlockBody, strInfo, v2DrawInfo + new Vector2(1, -1), new Color(iGlow, iGlow, iGlow, 100 + iGlow), 0, Vector2.Zero, scale, SpriteEffects.None, 0.00000001f);
                spriteBatch.DrawString(Game1.fontUnlockBody, strInfo, v2DrawInfo + new Vector2(1, 1), new Color(iGlow, iGlow, iGlow, 100 + iGlow), 0, Vector2.Zero, scale, SpriteEffects.None, 0.00000001f);
                spriteBatch.DrawString(Game1.fontUnlockBody, strInfo, v2DrawInfo + new Vector2(0, -1), new Color(iGlow, iGlow, iGlow, 100 + iGlow), 0, Vector2.Zero, scale, SpriteEffects.None, 0.00000001f);
                spriteBatch.DrawString(Game1.fontUnlockBody, strInfo, v2DrawInfo + new Vector2(0, 1), new Color(iGlow, iGlow, iGlow, 100 + iGlow), 0, Vector2.Zero, scale, SpriteEffects.None, 0.00000001f);
            }
        }
        /// <summary>
        /// Counts over the level row of the selected item's Index and draws totals at fixed screen
        /// positions. Example: a row of six levels, two of them in lstSporks, shows "4/6" at
        /// (608,390).
        /// </summary>
        private void DrawWorldInfo(SpriteBatch spriteBatch) {
            int iTotalRemaining = 0;
            int iTotal = lstPlanetLevels[miSelection.Index].Count();
            int iTotalNotFrosting = 0;
            int iTotalNotSpecial = 0;
            int iTotalNotFlying = 0;

            // Any exception here, such as an Index with no row, ends the panel's drawing for that
            // frame without effect elsewhere.
            try {
                foreach (int j in lstPlanetLevels[miSelection.Index]) {
                    // Only the list for the current Global.iDifficulty is counted; if iDifficulty
                    // matches none of the four, remaining stays 0 and the first count shows
                    // total/total.
                    if (Global.iDifficulty == (int)Global.Difficulty.Easy && !Global.lstEasy.Contains(j))
                        iTotalRemaining++;
                    if (Global.iDifficulty == (int)Global.Difficulty.Medium && !Global.lstMedium.Contains(j))
                        iTotalRemaining++;
                    if (Global.iDifficulty == (int)Global.Difficulty.Hard && !Global.lstHard.Contains(j))
                        iTotalRemaining++;
                    if (Global.iDifficulty == (int)Global.Difficulty.Expert && !Global.lstD.Contains(j))
                        iTotalRemaining++;

                    if (Global.lstSporks.Contains(j))
                        iTotalNotSpecial++;
                    if (Global.lstFrosting.Contains(j))
                        iTotalNotFrosting++;
                    if (Global.lstShips.Contains(j))
                        iTotalNotFlying++;
                }

                spriteBatch.DrawString(Game1.fontUnlockBody, miSelection.LoadText,
                    new Vector2(492, 263), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);
            

                spriteBatch.DrawString(Game1.fontUnlockBody, (iTotal - iTotalRemaining) + "/" + iTotal,
                    new Vector2(698, 335), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);
                spriteBatch.DrawString(Game1.fontUnlockBody, (iTotal - iTotalNotFrosting) + "/" + iTotal,
                    new Vector2(514, 390), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);
                spriteBatch.DrawString(Game1.fontUnlockBody, (iTotal - iTotalNotSpecial) + "/" + iTotal,
                    new Vector2(608, 390), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);
                spriteBatch.DrawString(Game1.fontUnlockBody, (iTotal - iTotalNotFlying) + "/" + iTotal,
                    new Vector2(730, 390), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.0000001f);
                // Icons are 20 pixels apart from x 661. A value of 6 draws five there plus five
                // more shifted 10 pixels right at a different layer depth.
                if (lstPlanetDifficulty[miSelection.Index] >= 1)
                    spriteBatch.Draw(t2MapItems, new Vector2(661, 290), new Rectangle?(new Rectangle(448, 384, 64, 64)), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000001f);
                if (lstPlanetDifficulty[miSelection.Index] >= 2)
                    spriteBatch.Draw(t2MapItems, new Vector2(681, 290), new Rectangle?(new Rectangle(448, 384, 64, 64)), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000001f);
                if (lstPlanetDifficulty[miSelection.Index] >= 3)
                    spriteBatch.Draw(t2MapItems, new Vector2(701, 290), new Rectangle?(new Rectangle(448, 384, 64, 64)), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000001f);
                if (lstPlanetDifficulty[miSelection.Index] >= 4)
                    spriteBatch.Draw(t2MapItems, new Vector2(721, 290), new Rectangle?(new Rectangle(448, 384, 64, 64)), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000001f);
                if (lstPlanetDifficulty[miSelection.Index] >= 5)
                    spriteBatch.Draw(t2MapItems, new Vector2(741, 290), new Rectangle?(new Rectangle(448, 384, 64, 64)), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000001f);
                if (lstPlanetDifficulty[miSelection.Index] >= 6) {
                    spriteBatch.Draw(t2MapItems, new Vector2(671, 290), new Rectangle?(new Rectangle(448, 384, 64, 64)), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.00000011f);
                    spriteBatch.Draw(t2MapItems, new Vector2(691, 290), new Rectangle?(new Rectangle(448, 384, 64, 64)), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.00000011f);
                    spriteBatch.Draw(t2MapItems, new Vector2(711, 290), new Rectangle?(new Rectangle(448, 384, 64, 64)), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.00000011f);
                    spriteBatch.Draw(t2MapItems, new Vector2(731, 290), new Rectangle?(new Rectangle(448, 384, 64, 64)), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.00000011f);
                    spriteBatch.Draw(t2MapItems, new Vector2(751, 290), new Rectangle?(new Rectangle(448, 384, 64, 64)), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.00000011f);
                }
            } catch (Exception) {
            }
        }
    }

    //An item on the map: a level to launch or a path to another map
    public class MapItem
    {
        /// <summary>
        /// Drawn at the item's location plus the map's offset.
        /// </summary>
        Sprite spIcon; //the item's icon on the map items sheet

        public string Title { get; private set; }
        public string LoadText { get; private set; }
        public string DestState { get; private set; }
        public int LevelNumber { get; private set; }
        public Vector2 Location { get; private set; }
        public bool Locked { get; set; }
        public int Index { get; set; }
        /// <summary>
        /// Load resolves SelUp and the other neighbour links only when this is not 9999.
        /// </summary>
        public int TempUp { get; set; } = 9999; //index of the neighbour item, 9999 if none
        public int TempDown { get; set; } = 9999;
        public int TempLeft { get; set; } = 9999;
        public int TempRight { get; set; } = 9999;
        public MapItem SelUp { get; set; }
        public MapItem SelDown { get; set; }
        public MapItem SelLeft { get; set; }
        public MapItem SelRight { get; set; }
        /// <summary>
        /// Level numbers handed to Global.UnlockLevel by Map.Unlock; values of 99 or more instead
        /// trigger its alert check.
        /// </summary>
        public List<int> Unlocks { get; } = new List<int>(); //levels unlocked once this one is beaten
        public int Comic { get; set; }
        public int StyleUnlock { get; set; }

        /// <summary>
        /// Travel items use row 1 of the sheet and everything else row 0.
        /// </summary>
        public MapItem(string title, string loadText, Vector2 location, Texture2D t2MapItems, string destState, int levelNumber, int mapNumber)
        {
            Title = title;
            LoadText = loadText;
            Location = location;
            DestState = destState;
            LevelNumber = levelNumber;
            //64x64 cells: row 0 levels, row 1 map travel; frame 0 idle, frame 1 selected
            spIcon = new Sprite(t2MapItems, location, 64, 64, 0, destState == "Map" ? 1 : 0, 0.00005f);
        }

        //Lights the icon up when this is the selected item
        public void Update(int selectedIndex)
        {
            // Frame 1 highlights the item whose Index equals the selected one.
            spIcon.CurrentFrame = selectedIndex == Index ? 1 : 0;
            spIcon.Update(false);
        }

        public void Draw(SpriteBatch spriteBatch, Color cOverlay, Vector2 offset)
        {
            spIcon.Draw(spriteBatch, cOverlay, offset);
        }
    }
}
