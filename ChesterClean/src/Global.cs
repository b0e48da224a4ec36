/*
 * Holds the game's shared state in static fields: difficulty modifiers, unlock and collection
 * progress, menu positions, checkpoints and display options. It also holds the routines that
 * change that state and turn it to and from save text. Each list is saved as integers with a '|'
 * before each one, so {3, 7} becomes "|3|7". Loading splits on '|' and skips the empty pieces, so
 * each list's save and load routines must agree on that format. Unlock routines update these lists
 * together with Game1's bestiary, shop and alert fields, and SetDifficulty rewrites every modifier
 * as one set. Completion reads the level, item and bestiary lists to give an overall percentage.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.XPath;
using System.Xml.Linq;
using EasyStorage;
#endregion

namespace ChesterClean
{
    /// <summary>
    /// Every member is static, so all of this state is shared by the whole process. A load routine
    /// that clears a list replaces whatever was held before for every caller.
    /// </summary>
    class Global
    {
        // object for saving and loading
        public static IAsyncSaveDevice SaveDevice = new PCSaveDevice();
        public static string fileName_options = "Chester_Info";

        // map and map select number
        public static int iMapNumber = 0;
        public static int iMapSelection = 0;

        // name for easystorage container
        public static string containerName = "Chester_0026";

        // SoundMan.PlaySound types and the Game1.iDrawAlertType of message boxes
        public const int Music = 0, SFX = 1;
        public enum MessBox { DeniedExpert = 9 }

        // level ids
        public static List<int> lstLevels = new List<int>() { 1, 2, 4, 5, 6, 7, 8, 9, 11, 12, 13, 14, 15, 16, 18, 19, 20, 21, 22, 23, 25, 26, 27, 28, 29, 30, 32, 33, 34, 35, 36, 37, 39, 40, 41, 42, 43, 44 };

        // levels whose items are still uncollected
        public static List<int> lstSporks = new List<int>() { 1, 2, 4, 5, 6, 7, 8, 9, 11, 12, 13, 14, 15, 16, 18, 19, 20, 21, 22, 23, 25, 26, 27, 28, 29, 30, 32, 33, 34, 35, 36, 37, 39, 40, 41, 42, 43, 44 };
        /// <summary>
        /// Like lstSporks and lstFrosting, starts with the same 38 ids as lstLevels. Completion
        /// treats lstLevels.Count minus this list's Count as items collected, so entries must come
        /// from lstLevels and never repeat. LoadData clears the list before reading, so a saved
        /// empty string leaves it empty, which Completion counts as all collected.
        /// </summary>
        public static List<int> lstShips = new List<int>() { 1, 2, 4, 5, 6, 7, 8, 9, 11, 12, 13, 14, 15, 16, 18, 19, 20, 21, 22, 23, 25, 26, 27, 28, 29, 30, 32, 33, 34, 35, 36, 37, 39, 40, 41, 42, 43, 44 };
        public static List<int> lstFrosting = new List<int>() { 1, 2, 4, 5, 6, 7, 8, 9, 11, 12, 13, 14, 15, 16, 18, 19, 20, 21, 22, 23, 25, 26, 27, 28, 29, 30, 32, 33, 34, 35, 36, 37, 39, 40, 41, 42, 43, 44 };

        // completed levels per difficulty
        public static List<int> lstEasy = new List<int>();
        /// <summary>
        /// LevelComplete adds a level to the list for the current difficulty and to every easier
        /// one. When the lists are filled only that way, each one contains the next harder one:
        /// lstEasy holds every id in lstMedium, and so on down to lstD.
        /// </summary>
        public static List<int> lstMedium = new List<int>();
        public static List<int> lstHard = new List<int>();
        public static List<int> lstD = new List<int>();

        // level difficulty modifiers
        public static int iDifficulty = 1;
        /// <summary>
        /// Easy through Expert are 0 to 3, the same numbers that SetDifficulty, LevelComplete and
        /// CompLevelsLoad branch on.
        /// </summary>
        public enum Difficulty { Easy, Medium, Hard, Expert } //values of iDifficulty
        /// <summary>
        /// The starting values of these modifiers match SetDifficulty's case 1, and iDifficulty
        /// starts at 1. SetDifficulty(1) therefore does nothing at start, so a start value changed
        /// here without changing case 1 applies until another difficulty is chosen and then chosen
        /// back.
        /// </summary>
        public static int iExpMod = 0;
        public static float fDamageMod = 1f;
        public static float fSpawnRate = 1f;
        public static float fEnemySpeed = 1f;
        public static float fAttackMod = 1f;
        public static int iReviveSetting = 360;
        public static bool bWeakBullets = false;
        public static bool bStrongBullets = false;
        public static bool bNoFall = false;
        public static int iEnemyCount = 0;

        // game modes
        public static int iMode = 0; // 0 = worlds, 1 = survival, 2 = 2player, 3 = biology

        // style condition variables
        public static float fStyleFiringRate = 1f;
        public static float fStylePlatSpeed = 1f;
        public static float fStyleFallSpeed = 1f;
        public static float fStyleEnemySpeed = 1f;
        public static float fStyleDropRate = 1f;
        public static int iStyleSpecialCost = 4;
        public static int iStyleCashBonus = 0;
        public static int iStyleExpBonus = 0;
        public static bool b3d = false;
        public static int iLastChar = 0;
        public static bool bPause = false;
        public static bool bRaveUnlocked = false;
        public static bool bCollisionUnlocked = false;
        public static bool bRpsExplained = false;
        public static bool bBestiaryExplained = false;
        public static bool bCharacterExplained = false;
        public static bool bSoundTestUnlocked = false;
        public static bool bSpaceExplained = false;
        public static bool bUnlocksExplained = false;
        public static bool bStylesExplained = false;
        public static bool bBrainDrop = false;
        public static bool bDrawSign = false;
        public static bool bDropRatePlus = false;
        public static bool bCheapSpecials = false;
        public static bool bDeityUnlocked = false;

        // default control player, controls offset and buffer for level transitioning
        public static PlayerIndex contPlayer = PlayerIndex.One;
        public static Vector2 platMove = Vector2.Zero;
        public static int iBufferLeft = 540;
        public static int iBufferRight = 740;
        public static int iBufferTop = 360;
        public static int iBufferBottom = 360;

        // unlock variables
        public static int iCash = 0;

        // id for next character unlock
        public static int iNextUnlock = 0;

        // list of locked character unlock request amounts
        public static List<int> lstCharacterUnlocks = new List<int>() { 200, 500, 1000, 2500, 10000 };

        // character unlock order
        public static List<int> lstCharacterUnlockOrder = new List<int>() { 5, 6, 7, 8, 9 };

        // unlocked platform styles
        public static int iStyle = 0;
        /// <summary>
        /// UnlockStyle adds a style to each of these two lists. UnlockedStylesLoad refills both
        /// from the single saved unlocked list, so after a load the active set equals the unlocked
        /// set and the starting 0 remains only if it was saved.
        /// </summary>
        public static List<int> lstUnlockedStyles = new List<int>(new int[] { 0 });
        public static List<int> lstActiveStyles = new List<int>(new int[] { 0 });

        public static List<int> lstKnockedCharacters = new List<int>();

        // shake offset
        public static Vector2 v2ShakeOffset = Vector2.Zero;

        public static List<Vector2> lstOrbits = new List<Vector2>();

        public static List<Texture2D> t2Clouds = new List<Texture2D>();

        // specials used
        public static List<int> lstUsedSpecials = new List<int>();

        // list of comics you viewed
        public static List<int> lstViewedComics = new List<int>();

        // item unlocking variables
        public static List<int> lstUnlocksOne = new List<int>();
        public static List<int> lstUnlocksTwo = new List<int>();
        public static List<int> lstUnlocksThree = new List<int>();

        // stored checkpoints
        public static Dictionary<string, Vector2> dictCheckpoints = new Dictionary<string, Vector2>();

        // unlocked overworld levels
        public static List<int> lstUnlockedLevels = new List<int>();

        // string to access the next level
        public static string strLevelName = "";
        /// <summary>
        /// Unlike strLevelName and strLastLevel, starts as null rather than an empty string.
        /// </summary>
        public static string strLoadText;
        /// <summary>
        /// UnlockStyle, UnlockCharacter and SetDifficulty each reset this to an empty string.
        /// </summary>
        public static string strLastLevel = "";

        // id of the current level
        public static int iLevel = 0;

        // when on diagnostics, override styles with the set one
        public static int iStyleOverride = 0;

        // random object to share
        public static Random random = new Random();

        // menu selections and current character
        public static int iUnlockRow = 0;
        public static int iUnlockCol = 0;
        public static int iCharacter = 0;
        public static int iLevelRow = 0;
        public static int iLevelCol = 0;
        public static bool bUnlocked = false;

        // display and control options
        public static bool bBackground = true;
        public static bool bEffects = true;
        public static bool bForground = true;
        public static bool bAutoWalljump = false;
        public static bool bSensitiveWalljump = false;

        /// <summary>
        /// Read once during static initialization, using contPlayer's starting value
        /// PlayerIndex.One. It does not follow later changes to contPlayer unless it is assigned
        /// again.
        /// </summary>
        public static GamePadState gamepadState = GamePad.GetState(contPlayer);
        public static Vector2 levelOffset = Vector2.Zero;
        public static Vector2 levelTempOffset = Vector2.Zero;

        /// <summary>
        /// Adds the id only if it is absent, so repeated unlocks and the merge done by
        /// LoadData("levels") leave exactly one copy.
        /// </summary>
        public static void UnlockLevel(int iLevel)
        {
            if (!lstUnlockedLevels.Contains(iLevel))
                lstUnlockedLevels.Add(iLevel);
        }

        /// <summary>
        /// Makes a style active and unlocked, sets its popup and unlocks its bestiary item entry.
        /// The popup and the add to lstActiveStyles happen only when the style is not yet active,
        /// but the bestiary step runs on every call. Whether the alert shows again therefore
        /// depends on what UnlockEntry returns.
        /// </summary>
        public static void UnlockStyle(int iStyle)
        {
            strLastLevel = "";
            if (!lstActiveStyles.Contains(iStyle))
            {
                // Style 6 is added without setting Game1.strPopup. Any other style gets a key with
                // its number appended, so style 3 gives "unlockStyle3".
                if(iStyle != 6)
                    Game1.strPopup = "unlockStyle" + iStyle;
                lstActiveStyles.Add(iStyle);
            }

            // Checked separately from the active list, so the style ends up in both lists
            // whichever one already held it.
            if (!lstUnlockedStyles.Contains(iStyle))
                lstUnlockedStyles.Add(iStyle);

            #region beastiary unlocks
            // Styles 1 to 5 map to item entries 19 to 23 (style n to entry n + 18), style 6 to 32
            // and style 7 to 33. Any other style, including 0, unlocks no entry. The alert fields
            // are written only when UnlockEntry returns true, with the same 355 counter that
            // UnlockCharacter uses.
            switch (iStyle)
            {
                case 1:
                    if (Game1.bst.UnlockEntry((int)BESTIARY_PAGE.ITEMS, 19))
                    {
                        Game1.iDrawAlertParam = 19;
                        Game1.iDrawAlertType = (int)DRAW_ALERT.BESTIARY;
                        Game1.iDrawAlertCounter = 355;
                    }
                    break;
                case 2:
                    if (Game1.bst.UnlockEntry((int)BESTIARY_PAGE.ITEMS, 20))
                    {
                        Game1.iDrawAlertParam = 20;
                        Game1.iDrawAlertType = (int)DRAW_ALERT.BESTIARY;
                        Game1.iDrawAlertCounter = 355;
                    }
                    break;
                case 3:
                    if (Game1.bst.UnlockEntry((int)BESTIARY_PAGE.ITEMS, 21))
                    {
                        Game1.iDrawAlertParam = 21;
                        Game1.iDrawAlertType = (int)DRAW_ALERT.BESTIARY;
                        Game1.iDrawAlertCounter = 355;
                    }
                    break;
                case 4:
                    if (Game1.bst.UnlockEntry((int)BESTIARY_PAGE.ITEMS, 22))
                    {
                        Game1.iDrawAlertParam = 22;
                        Game1.iDrawAlertType = (int)DRAW_ALERT.BESTIARY;
                        Game1.iDrawAlertCounter = 355;
                    }
                    break;
                case 5:
                    if (Game1.bst.UnlockEntry((int)BESTIARY_PAGE.ITEMS, 23))
                    {
                        Game1.iDrawAlertParam = 23;
                        Game1.iDrawAlertType = (int)DRAW_ALERT.BESTIARY;
                        Game1.iDrawAlertCounter = 355;
                    }
                    break;
                case 6:
                    if (Game1.bst.UnlockEntry((int)BESTIARY_PAGE.ITEMS, 32))
                    {
                        Game1.iDrawAlertParam = 32;
                        Game1.iDrawAlertType = (int)DRAW_ALERT.BESTIARY;
                        Game1.iDrawAlertCounter = 355;
                    }
                    break;
                case 7:
                    if (Game1.bst.UnlockEntry((int)BESTIARY_PAGE.ITEMS, 33))
                    {
                        Game1.iDrawAlertParam = 33;
                        Game1.iDrawAlertType = (int)DRAW_ALERT.BESTIARY;
                        Game1.iDrawAlertCounter = 355;
                    }
                    break;
            }
            #endregion
        }

        /// <summary>
        /// Returns a random element code from 1 to 3 that differs from iOldElement. For an old
        /// value of 2, only 1 and 3 stay allowed, so draws of 2 are discarded and the loop repeats
        /// until 1 or 3 comes up, each with equal chance. A value outside 1 to 3, such as 0, blocks
        /// nothing, so all three can be returned. The result is never 0, even though newType starts
        /// there.
        /// </summary>
        public static int SwitchElement(int iOldElement)
        {
            int newType = 0;
            bool fire = true, nature = true, space = true;

            if (iOldElement == 1)
                fire = false;
            else if (iOldElement == 2)
                nature = false;
            else if (iOldElement == 3)
                space = false;

            bool boolLeave = false;

            while (!boolLeave)
            {
                // Random.Next(3) yields 0, 1 or 2, so adding one gives the element codes 1 to 3.
                int iRandom = random.Next(3) + 1;
                if (iRandom == 1 && fire)
                {
                    newType = 1;
                    boolLeave = true;
                }
                else if (iRandom == 2 && nature)
                {
                    newType = 2;
                    boolLeave = true;
                }
                else if (iRandom == 3 && space)
                {
                    newType = 3;
                    boolLeave = true;
                }
            }

            return newType;
        }

        /// <summary>
        /// Picks a random element among those held by the fewest characters, so repeated calls keep
        /// the element counts level. An element stays allowed only if its count is not greater than
        /// either other count, that is, if it ties for the minimum. At least one element is
        /// therefore always allowed and the loop ends. With fire 2, nature 1 and space 1, fire is
        /// blocked and 2 or 3 comes back with equal chance.
        /// </summary>
        public static int PickElement()
        {
            int newType = 0;

            int fire = 0;
            int nature = 0;
            int space = 0;

            bool bFire = true, bNature = true, bSpace = true;
            int iLoopType = 0;

            // Counts every entry of Game1.lstCharacters, locked or not. A character whose
            // ElementType is outside 1 to 3 counts toward none of the three.
            for (int i = 0; i < Game1.lstCharacters.Count; i++)
            {
                iLoopType = Game1.lstCharacters[i].ElementType;

                if (iLoopType == 1)
                    fire++;
                else if (iLoopType == 2)
                    nature++;
                else if (iLoopType == 3)
                    space++;
            }

            // When all three counts are equal, none of these conditions holds and every element
            // stays allowed.
            if (fire > nature || fire > space)
                bFire = false;
            if (nature > fire || nature > space)
                bNature = false;
            if (space > fire || space > nature)
                bSpace = false;

            bool boolLeave = false;
            int iRandom;

            while (!boolLeave)
            {
                iRandom = random.Next(3) + 1;
                if (iRandom == 1 && bFire)
                {
                    newType = 1;
                    boolLeave = true;
                }
                else if (iRandom == 2 && bNature)
                {
                    newType = 2;
                    boolLeave = true;
                }
                else if (iRandom == 3 && bSpace)
                {
                    newType = 3;
                    boolLeave = true;
                }
            }

            return newType;
        }

        /// <summary>
        /// Does nothing for a character that is already unlocked, so a second call has no effect.
        /// Otherwise it unlocks the character, its bestiary page and its shop item, and gives it a
        /// new element. It then switches play to it from the current Global.iCharacter, shakes the
        /// screen and plays a sound. iCharacter indexes Game1.lstCharacters directly, so an index
        /// outside the list throws ArgumentOutOfRangeException.
        /// </summary>
        public static void UnlockCharacter(int iCharacter)
        {
            if (Game1.lstCharacters[iCharacter].Locked)
            {
                // Runs only on the first character unlock. Setting bCharacterExplained makes every
                // later unlock skip the two AddDrawInfo calls.
                if (!bCharacterExplained)
                {
                    Game1.AddDrawInfo(7);
                    Game1.AddDrawInfo(2);
                    bUnlocked = true;
                    bCharacterExplained = true;
                }

                Game1.lstCharacters[iCharacter].Locked = false;
                // Unlocks the character's bstPage on bestiary page 0. The alert, of type 8 with
                // the same 355 counter as UnlockStyle, is set only when UnlockEntry returns true.
                if (Game1.bst.UnlockEntry(0, Game1.lstCharacters[iCharacter].bstPage))
                {
                    Game1.iDrawAlertParam = Game1.lstCharacters[iCharacter].bstPage;
                    Game1.iDrawAlertType = 8;
                    Game1.iDrawAlertCounter = 355;
                }
                Game1.shop.SetPurchased(0, Game1.lstCharacters[iCharacter].ItemId);

                // PickElement runs after Locked is cleared and counts this character too, using
                // the ElementType it had before this assignment.
                Game1.lstCharacters[iCharacter].ElementType = PickElement();
                Game1.lstCharacters[iCharacter].SheetSet = false;

                Game1.SwitchCharacter(iCharacter, Global.iCharacter);
                Game1.v2Shake = new Vector2(50, 50);

                SoundMan.PlaySound(Global.SFX, "sound_heal");

                strLastLevel = "";
            }
        }

        /// <summary>
        /// Records iLevel as completed at the current difficulty and at every easier one, adding
        /// each id at most once. On Hard (iDifficulty 2), level 5 goes into lstHard, lstMedium and
        /// lstEasy but not lstD. The final else covers Easy and also any value outside 0 to 3,
        /// which is then recorded as Easy only.
        /// </summary>
        public static void LevelComplete(int iLevel)
        {
            if (iDifficulty == 3)
            {
                if (!lstD.Contains(iLevel)) lstD.Add(iLevel);
                if (!lstHard.Contains(iLevel)) lstHard.Add(iLevel);
                if (!lstMedium.Contains(iLevel)) lstMedium.Add(iLevel);
                if (!lstEasy.Contains(iLevel)) lstEasy.Add(iLevel);
            }
            else if (iDifficulty == 2)
            {
                if (!lstHard.Contains(iLevel)) lstHard.Add(iLevel);
                if (!lstMedium.Contains(iLevel)) lstMedium.Add(iLevel);
                if (!lstEasy.Contains(iLevel)) lstEasy.Add(iLevel);
            }
            else if (iDifficulty == 1)
            {
                if (!lstMedium.Contains(iLevel)) lstMedium.Add(iLevel);
                if (!lstEasy.Contains(iLevel)) lstEasy.Add(iLevel);
            }
            else
            {
                if (!lstEasy.Contains(iLevel)) lstEasy.Add(iLevel);
            }
        }

        /// <summary>
        /// Serializes the list named by strToSave, so lstUnlockedLevels {1, 4} gives "|1|4". An
        /// empty list, or a key that matches no case, returns the empty string. The keys here must
        /// match those in LoadData, which reads the same format back.
        /// </summary>
        public static string SaveData(string strToSave)
        {
            string strReturn = "";

            switch (strToSave)
            {
                #region levels
                case "levels":
                    foreach (int item in lstUnlockedLevels)
                    {
                        // The separator comes before each value, so the text starts with '|'.
                        // Splitting then yields an empty first piece, which every loader skips.
                        strReturn += "|" + item.ToString();
                    }
                    break;
                #endregion

                #region bst
                case "bstCharacters":
                    // getLstUnlocked() is indexed 0 for characters, 1 for enemies and 2 for
                    // bosses. LoadData passes the same indexes to addToLstUnlocked, and Completion
                    // passes them to getTotalEntries.
                    foreach (int item in Game1.bst.getLstUnlocked()[0])
                    {
                        strReturn += "|" + item.ToString();
                    }
                    break;
                case "bstEnemies":
                    foreach (int item in Game1.bst.getLstUnlocked()[1])
                    {
                        strReturn += "|" + item.ToString();
                    }
                    break;
                case "bstBosses":
                    foreach (int item in Game1.bst.getLstUnlocked()[2])
                    {
                        strReturn += "|" + item.ToString();
                    }
                    break;
                #endregion

                #region comics
                case "comics":
                    foreach (int item in lstViewedComics)
                    {
                        strReturn += "|" + item.ToString();
                    }
                    break;
                #endregion

                #region completed levels
                // The completed-level and item cases skip zeros when writing, so an id of 0 in
                // those lists never survives a save and load.
                case "compLevelsEasy":
                    foreach(int item in lstEasy)
                    {
                        if(item != 0)
                            strReturn += "|" + item.ToString();
                    }
                    break;
                case "compLevelsMedium":
                    foreach (int item in lstMedium)
                    {
                        if (item != 0)
                            strReturn += "|" + item.ToString();
                    }
                    break;
                case "compLevelsHard":
                    foreach (int item in lstHard)
                    {
                        if (item != 0)
                            strReturn += "|" + item.ToString();
                    }
                    break;
                case "compLevelsD":
                    foreach (int item in lstD)
                    {
                        if (item != 0)
                            strReturn += "|" + item.ToString();
                    }
                    break;
                #endregion

                #region map
                case "mapSelected":
                    // Unlike the lists above, zeros are kept here. LoadData("mapSelected") fills
                    // slots by position, so a dropped value would shift every later one.
                    int[] iMapSelections = Game1.mapMain.getLstSelected();
                    for (int i = 0; i < iMapSelections.Length; i++)
                    {
                        strReturn += "|" + iMapSelections[i].ToString();
                    }
                    break;
                #endregion

                #region unlocks
                case "frosting":
                    foreach (int item in lstFrosting)
                    {
                        if (item != 0)
                            strReturn += "|" + item.ToString();
                    }
                    break;
                case "sporks":
                    foreach (int item in lstSporks)
                    {
                        if (item != 0)
                            strReturn += "|" + item.ToString();
                    }
                    break;
                case "ships":
                    foreach (int item in lstShips)
                    {
                        if (item != 0)
                            strReturn += "|" + item.ToString();
                    }
                    break;
                #endregion
            }

            return strReturn;
        }

        /// <summary>
        /// Parses text in SaveData's format into the list named by strToLoad. int.Parse throws
        /// FormatException on any piece that is not an integer. The levels, bestiary and comics
        /// keys merge into what is already held and skip duplicates. The completed-level and item
        /// keys clear their list first, so the load replaces it. An unknown key does nothing.
        /// </summary>
        public static void LoadData(string strTemp, string strToLoad)
        {
            int iTemp = 0;

            switch (strToLoad)
            {
                case "levels":
                    string[] strLevel = strTemp.Split('|');
                    foreach (string str in strLevel)
                    {
                        // Skips the empty piece before the first '|' and any piece left by doubled
                        // separators, since int.Parse throws on an empty string.
                        if (str != "")
                        {
                            iTemp = int.Parse(str);
                            UnlockLevel(iTemp);
                        }
                    }
                    break;
                case "bstCharacters":
                    string[] strCharacters = strTemp.Split('|');
                    foreach (string str in strCharacters)
                    {
                        if (str != "")
                        {
                            iTemp = int.Parse(str);
                            if (!Game1.bst.getLstUnlocked()[0].Contains(iTemp))
                                Game1.bst.addToLstUnlocked(0, iTemp);
                        }
                    }
                    break;
                case "bstEnemies":
                    string[] strEnemies = strTemp.Split('|');
                    foreach (string str in strEnemies)
                    {
                        if (str != "")
                        {
                            iTemp = int.Parse(str);
                            if (!Game1.bst.getLstUnlocked()[1].Contains(iTemp))
                                Game1.bst.addToLstUnlocked(1, iTemp);
                        }
                    }
                    break;
                case "bstBosses":
                    string[] strBosses = strTemp.Split('|');
                    foreach (string str in strBosses)
                    {
                        if (str != "")
                        {
                            iTemp = int.Parse(str);
                            if (!Game1.bst.getLstUnlocked()[2].Contains(iTemp))
                                Game1.bst.addToLstUnlocked(2, iTemp);
                        }
                    }
                    break;
                case "comics":
                    string[] strComics = strTemp.Split('|');
                    foreach (string str in strComics)
                    {
                        if (str != "")
                        {
                            iTemp = int.Parse(str);
                            if (!lstViewedComics.Contains(iTemp))
                                lstViewedComics.Add(iTemp);
                        }
                    }
                    break;
                case "compLevelsEasy":
                    // Cleared first, unlike the levels, bestiary and comics cases, so completions
                    // missing from the saved string are dropped.
                    lstEasy.Clear();
                    string[] strCompLevelsEasy = strTemp.Split('|');
                    foreach (string str in strCompLevelsEasy)
                    {
                        if (str != "")
                        {
                            iTemp = int.Parse(str);
                            if (!lstEasy.Contains(iTemp))
                                lstEasy.Add(iTemp);
                        }
                    }
                    break;
                case "compLevelsMedium":
                    lstMedium.Clear();
                    string[] strCompLevelsMedium = strTemp.Split('|');
                    foreach (string str in strCompLevelsMedium)
                    {
                        if (str != "")
                        {
                            iTemp = int.Parse(str);
                            if (!lstMedium.Contains(iTemp))
                                lstMedium.Add(iTemp);
                        }
                    }
                    break;
                case "compLevelsHard":
                    lstHard.Clear();
                    string[] strCompLevelsHard = strTemp.Split('|');
                    foreach (string str in strCompLevelsHard)
                    {
                        if (str != "")
                        {
                            iTemp = int.Parse(str);
                            if (!lstHard.Contains(iTemp))
                                lstHard.Add(iTemp);
                        }
                    }
                    break;
                case "compLevelsD":
                    lstD.Clear();
                    string[] strCompLevelsD = strTemp.Split('|');
                    foreach (string str in strCompLevelsD)
                    {
                        if (str != "")
                        {
                            iTemp = int.Parse(str);
                            if (!lstD.Contains(iTemp))
                                lstD.Add(iTemp);
                        }
                    }
                    break;
                case "mapSelected":
                    // Values go into a new eight-slot array in order, and slots with no saved
                    // value stay 0. The string must hold at most eight values, because a ninth
                    // would index past the array and throw.
                    int[] iMapSelections = new int[8];
                    int index = 0;
                    string[] strMapSelected = strTemp.Split('|');
                    foreach (string str in strMapSelected)
                    {
                        if (!str.Equals(""))
                        {
                            iMapSelections[index] = int.Parse(str);
                            index++;
                        }
                    }
                    Game1.mapMain.setLstSelected(iMapSelections);
                    break;
                case "frosting":
                    // Clearing drops the starting list of all 38 level ids, so the saved string
                    // alone decides which ids remain. The sporks and ships cases below behave the
                    // same way.
                    lstFrosting.Clear();
                    string[] strFrosting = strTemp.Split('|');
                    foreach (string str in strFrosting)
                    {
                        if (str != "")
                        {
                            iTemp = int.Parse(str);
                            if (!lstFrosting.Contains(iTemp))
                                lstFrosting.Add(iTemp);
                        }
                    }
                    break;
                case "sporks":
                    lstSporks.Clear();
                    string[] strSporks = strTemp.Split('|');
                    foreach (string str in strSporks)
                    {
                        if (str != "")
                        {
                            iTemp = int.Parse(str);
                            if (!lstSporks.Contains(iTemp))
                                lstSporks.Add(iTemp);
                        }
                    }
                    break;
                case "ships":
                    lstShips.Clear();
                    string[] strShips = strTemp.Split('|');
                    foreach (string str in strShips)
                    {
                        if (str != "")
                        {
                            iTemp = int.Parse(str);
                            if (!lstShips.Contains(iTemp))
                                lstShips.Add(iTemp);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Writes Exp for every character in list order, locked ones included. Position alone ties
        /// each value to its character, and ExpLoad relies on the same order.
        /// </summary>
        public static string ExpSave()
        {
            string strReturn = "";

            foreach (Character chr in Game1.lstCharacters)
            {
                strReturn += "|" + chr.Exp.ToString();
            }

            return strReturn;
        }

        /// <summary>
        /// Assigns the values to characters by position. The try swallows any failure on one entry,
        /// either a value that does not parse or more values than characters. i still advances
        /// after a failure, so one bad value does not shift the later values onto the wrong
        /// characters.
        /// </summary>
        public static void ExpLoad(string strTemp)
        {
            int i = 0;
            string[] data = strTemp.Split('|');
            foreach (string str in data)
            {
                if (str != "")
                {
                    try 
			        {	        
				        Game1.lstCharacters[i].Exp = int.Parse(str);
			        }
			        catch
			        {    }
                    i++;
                }                    
            }
        }

        /// <summary>
        /// Writes each character's ElementType in list order, the same positional layout as
        /// ExpSave.
        /// </summary>
        public static string ElementsSave()
        {
            string strReturn = "";

            foreach (Character chr in Game1.lstCharacters)
            {
                strReturn += "|" + chr.ElementType.ToString();
            }

            return strReturn;
        }

        /// <summary>
        /// Uses the same positional mapping as ExpLoad but without a try. A non-integer, or a value
        /// beyond the last character, throws out of the method after the earlier characters have
        /// already been updated.
        /// </summary>
        public static void ElementsLoad(string strTemp)
        {
            int i = 0;
            string[] data = strTemp.Split('|');
            foreach (string str in data)
            {
                if (str != "")
                {
                    Game1.lstCharacters[i].ElementType = int.Parse(str);
                    i++;
                }
            }
        }

        /// <summary>
        /// Writes each checkpoint as '|', key, '[', X, '[', Y, so key "a" at (10, 20) gives
        /// "|a[10[20". Keys must not contain '|' or '[', because CheckpointsLoad splits on both.
        /// </summary>
        public static string CheckpointsSave()
        {
            string strReturn = "";

            foreach (KeyValuePair<string, Vector2> item in dictCheckpoints)
            {
                strReturn += "|" + item.Key + "[" + item.Value.X + "[" + item.Value.Y;
            }

            return strReturn;
        }

        /// <summary>
        /// Splits each piece on '[' and expects the key, X and Y in that order. Because it goes
        /// through AddCheckpoint, a key already present is overwritten rather than raising an
        /// error. Checkpoints already held but absent from the string are kept.
        /// </summary>
        public static void CheckpointsLoad(string strTemp)
        {
            string[] data = strTemp.Split('|');
            foreach (string str in data)
            {
                if (str != "")
                {
                    string[] temp = str.Split('[');
                    AddCheckpoint(temp[0], new Vector2(float.Parse(temp[1]), float.Parse(temp[2])));
                }
            }
        }

        /// <summary>
        /// Adds a checkpoint or replaces one. Dictionary.Add throws ArgumentException on a
        /// duplicate key, and the handler then removes the old entry and adds the new position.
        /// </summary>
        public static void AddCheckpoint(string str, Vector2 v2)
        {
            try
            {
                dictCheckpoints.Add(str, v2);
            }
            catch (ArgumentException)
            {
                dictCheckpoints.Remove(str);
                dictCheckpoints.Add(str, v2);
            }
        }

        public static void RemoveCheckpoint(string str)
        {
            try 
	        {	        
		        dictCheckpoints.Remove(str);
	        }
	        catch (KeyNotFoundException)
	        {
		        
	        }            
        }

        /// <summary>
        /// Unlike UnlocksSaveOne and the completed-level lists, zeros are written too.
        /// </summary>
        public static string UsedSpecialsSave()
        {
            string strReturn = "";

            foreach (int i in lstUsedSpecials)
            {
                strReturn += "|" + i.ToString();
            }

            return strReturn;
        }

        /// <summary>
        /// Produces the same text as SaveData("comics").
        /// </summary>
        public static string ViewedComicsSave()
        {
            string strReturn = "";

            foreach (int i in lstViewedComics)
            {
                strReturn += "|" + i.ToString();
            }

            return strReturn;
        }

        /// <summary>
        /// Replaces lstViewedComics with the saved ids, dropping repeats, then sets
        /// Game1.iDisplayCredits to the highest id, so "|2|5|3" gives 5. The Count check is needed
        /// because Enumerable.Max throws on an empty sequence. When nothing is loaded,
        /// iDisplayCredits is left as it was.
        /// </summary>
        public static void ViewedComicsLoad(string strTemp)
        {
            lstViewedComics.Clear();
            string[] data = strTemp.Split('|');
            foreach (string str in data)
            {
                if (str != "")
                {
                    if (!lstViewedComics.Contains(int.Parse(str)))
                    {
                        lstViewedComics.Add(int.Parse(str));
                    }
                }
            }

            if (lstViewedComics.Count > 0)
                Game1.iDisplayCredits = lstViewedComics.Max();
        }

        /// <summary>
        /// Replaces lstUsedSpecials with the saved ids, keeping each id once, so "|4|4|1" gives {4,
        /// 1}.
        /// </summary>
        public static void UsedSpecialsLoad(string strTemp)
        {
            lstUsedSpecials.Clear();
            string[] data = strTemp.Split('|');
            foreach (string str in data)
            {
                if (str != "")
                {
                    if (!lstUsedSpecials.Contains(int.Parse(str)))
                    {
                        lstUsedSpecials.Add(int.Parse(str));
                    }
                }
            }
        }

        /// <summary>
        /// Zeros are skipped, so a 0 held in lstUnlocksOne is lost on save. UnlocksSaveTwo and
        /// UnlocksSaveThree follow the same rule for their lists.
        /// </summary>
        public static string UnlocksSaveOne()
        {
            string strReturn = "";

            foreach (int i in lstUnlocksOne)
            {
                if (i != 0)
                strReturn += "|" + i.ToString();
            }
            return strReturn;
        }

        public static string UnlocksSaveTwo()
        {
            string strReturn = "";

            foreach (int i in lstUnlocksTwo)
            {
                if (i != 0)
                    strReturn += "|" + i.ToString();
            }
            return strReturn;
        }

        public static string UnlocksSaveThree()
        {
            string strReturn = "";

            foreach (int i in lstUnlocksThree)
            {
                if (i != 0)
                    strReturn += "|" + i.ToString();
            }
            return strReturn;
        }

        /// <summary>
        /// iDif picks the list: 0 is lstEasy, 1 is lstMedium, 2 is lstHard and 3 is lstD. That list
        /// is cleared and refilled. Unlike LoadData's completed-level cases, repeats are not
        /// skipped, so "|3|3" gives two entries of 3, and Completion counts both. Any other iDif
        /// clears nothing and adds nothing.
        /// </summary>
        public static void CompLevelsLoad(string strTemp, int iDif)
        {
            if (iDif == 0)
                lstEasy.Clear();
            else if (iDif == 1)
                lstMedium.Clear();
            else if (iDif == 2)
                lstHard.Clear();
            else if (iDif == 3)
                lstD.Clear();

            string[] data = strTemp.Split('|');
            foreach (string str in data)
            {
                if (str != "")
                {
                    if (iDif == 0)
                        lstEasy.Add(int.Parse(str));
                    else if (iDif == 1)
                        lstMedium.Add(int.Parse(str));
                    else if (iDif == 2)
                        lstHard.Add(int.Parse(str));
                    else if (iDif == 3)
                        lstD.Add(int.Parse(str));
                }
            }
        }

        /// <summary>
        /// Clears and refills lstUnlocksOne in saved order, keeping any repeats.
        /// </summary>
        public static void UnlocksLoadOne(string strTemp)
        {
            lstUnlocksOne.Clear();
            string[] data = strTemp.Split('|');
            foreach (string str in data)
            {
                if (str != "")
                {
                    lstUnlocksOne.Add(int.Parse(str));
                }
            }
        }

        public static void UnlocksLoadTwo(string strTemp)
        {
            lstUnlocksTwo.Clear();
            string[] data = strTemp.Split('|');
            foreach (string str in data)
            {
                if (str != "")
                {
                    lstUnlocksTwo.Add(int.Parse(str));
                }
            }
        }

        public static void UnlocksLoadThree(string strTemp)
        {
            lstUnlocksThree.Clear();
            string[] data = strTemp.Split('|');
            foreach (string str in data)
            {
                if (str != "")
                {
                    lstUnlocksThree.Add(int.Parse(str));
                }
            }
        }

        /// <summary>
        /// Writes the position in Game1.lstCharacters of each unlocked character, so having only
        /// the first and third unlocked gives "|0|2". These are positions, so the character list
        /// order must be the same at save and at load.
        /// </summary>
        public static string UnlockedCharsSave()
        {
            string strReturn = "";

            int i = 0;
            foreach (Character character in Game1.lstCharacters)
            {
                if (!character.Locked)
                {
                    strReturn += "|" + i;
                }
                i++;
            }

            return strReturn;
        }

        /// <summary>
        /// Unlocks each saved position directly, without checking Locked first. It makes the same
        /// bestiary and shop calls as UnlockCharacter but skips its alerts, element pick, character
        /// switch, shake and sound. Characters not named in the string keep their current state,
        /// and a position outside the list throws.
        /// </summary>
        public static void UnlockedCharsLoad(string strTemp)
        {
            string[] data = strTemp.Split('|');
            int iTemp;
            foreach (string str in data)
            {
                if (str != "")
                {
                    iTemp = int.Parse(str);
                    Game1.lstCharacters[iTemp].Locked = false;
                    // The UnlockEntry result is ignored here, so loading raises no alert.
                    Game1.bst.UnlockEntry(0, Game1.lstCharacters[iTemp].bstPage);
                    Game1.shop.SetPurchased(0, Game1.lstCharacters[iTemp].ItemId);
                }
            }
        }

        /// <summary>
        /// Saves only lstUnlockedStyles. lstActiveStyles is not written and is rebuilt from this
        /// list by UnlockedStylesLoad.
        /// </summary>
        public static string UnlockedStylesSave()
        {
            string strReturn = "";

            foreach (int i in lstUnlockedStyles)
            {
                strReturn += "|" + i.ToString();
            }

            return strReturn;
        }

        /// <summary>
        /// Changes nothing when iTemp equals the current difficulty. Moving to a harder difficulty
        /// clears every stored checkpoint, while moving to an easier one keeps them: Easy to Hard
        /// (0 to 2) clears, Hard to Easy does not. Each case sets all ten values together,
        /// iDifficulty included. A value outside 0 to 3 still resets strLastLevel, and clears
        /// checkpoints if it is higher, but leaves iDifficulty and the modifiers unchanged.
        /// </summary>
        public static void SetDifficulty(int iTemp)
        {
            if (iTemp != iDifficulty)
            {
                if (iTemp > iDifficulty)
                    dictCheckpoints.Clear();

                switch (iTemp)
                {
                    // In every case at most one of bWeakBullets and bStrongBullets is true. Only
                    // Easy sets bNoFall.
                    case 0:
                        Global.iExpMod = -1;
                        Global.iDifficulty = 0;
                        Global.fDamageMod = .5f;
                        Global.fAttackMod = 2f;
                        Global.fSpawnRate = 1.75f;
                        Global.fEnemySpeed = .6f;
                        Global.iReviveSetting = 1200;
                        Global.bWeakBullets = false;
                        Global.bStrongBullets = true;
                        Global.bNoFall = true;
                        break;
                    case 1:
                        Global.iExpMod = 0;
                        Global.iDifficulty = 1;
                        Global.fDamageMod = 1f;
                        Global.fAttackMod = 1f;
                        Global.fSpawnRate = 1f;
                        Global.fEnemySpeed = 1f;
                        Global.iReviveSetting = 360;
                        Global.bWeakBullets = false;
                        Global.bStrongBullets = false;
                        Global.bNoFall = false;
                        break;
                    case 2:
                        Global.iExpMod = 1;
                        Global.iDifficulty = 2;
                        Global.fDamageMod = 2f;
                        Global.fAttackMod = .75f;
                        Global.fSpawnRate = .75f;
                        Global.fEnemySpeed = 1.4f;
                        Global.iReviveSetting = 180;
                        Global.bWeakBullets = true;
                        Global.bStrongBullets = false;
                        Global.bNoFall = false;
                        break;
                    case 3:
                        Global.iExpMod = 2;
                        Global.iDifficulty = 3;
                        Global.fDamageMod = 2.5f;
                        Global.fAttackMod = .5f;
                        Global.fSpawnRate = .5f;
                        Global.fEnemySpeed = 1.75f;
                        Global.iReviveSetting = 0;
                        Global.bWeakBullets = true;
                        Global.bStrongBullets = false;
                        Global.bNoFall = false;
                        break;
                }

                Global.strLastLevel = "";
            }
        }

        /// <summary>
        /// Returns overall progress as a percentage rounded to one decimal place. Ten parts are
        /// summed: completed levels at each of the four difficulties, collected items of the three
        /// kinds (lstLevels.Count minus what remains in each list), and unlocked entries on
        /// bestiary pages 0 to 2 against their totals. With 38 ids in lstLevels, the seven
        /// level-based parts add 266 to the total. All Easy levels and nothing else, with 100
        /// bestiary entries, gives 38 / 366 * 100 = 10.38, shown as 10.4.
        /// </summary>
        public static float Completion()
        {
            int iDone = 0;
            int iTotal = 0;

            iDone += lstEasy.Count;
            iTotal += lstLevels.Count;
            iDone += lstMedium.Count;
            iTotal += lstLevels.Count;
            iDone += lstHard.Count;
            iTotal += lstLevels.Count;
            iDone += lstD.Count;
            iTotal += lstLevels.Count;
            iDone += lstLevels.Count - lstShips.Count;
            iTotal += lstLevels.Count;
            iDone += lstLevels.Count - lstSporks.Count;
            iTotal += lstLevels.Count;
            iDone += lstLevels.Count - lstFrosting.Count;
            iTotal += lstLevels.Count;
            iDone += Game1.bst.getLstUnlocked()[0].Count;
            iTotal += Game1.bst.getTotalEntries(0);
            iDone += Game1.bst.getLstUnlocked()[1].Count;
            iTotal += Game1.bst.getTotalEntries(1);
            iDone += Game1.bst.getLstUnlocked()[2].Count;
            iTotal += Game1.bst.getTotalEntries(2);

            // Dividing as doubles keeps the fraction, where integer division would give 0 for
            // anything short of complete. Math.Round without a mode rounds an exact half to the
            // even digit.
            return (float)Math.Round((double)iDone / (double)iTotal * 100d, 1);
        }

        /// <summary>
        /// Replaces both style lists with the saved styles, so each saved style is both unlocked
        /// and active, and any repeats in the string are kept. Unlike UnlockStyle, this sets no
        /// popup and unlocks no bestiary entry.
        /// </summary>
        public static void UnlockedStylesLoad(string strTemp)
        {
            lstUnlockedStyles.Clear();
            lstActiveStyles.Clear();
            string[] data = strTemp.Split('|');
            foreach (string str in data)
            {
                if (str != "")
                {
                    lstUnlockedStyles.Add(int.Parse(str));
                    lstActiveStyles.Add(int.Parse(str));
                }
            }
        }
    }
}
