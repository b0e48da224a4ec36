/*
 * Loads a level from its XML map file in nine stages, one stage per call, so the work is spread
 * over several calls. The stage is read from iLoadStage. When a stage finishes it writes its
 * number to iLoadStageCompleted, and the last stage also sets bLevelLoaded. The stages must run in
 * order from 0 to 8: later stages use the XDocument opened in stage 0, the style list built in
 * stage 1 and the background sprite created in stage 2. Every loaded object gets one texture per
 * active art style; the first style's texture goes to the Sprite constructor, the others go into
 * Sheets under their style id, and Texture then selects the current style. The per-style texture
 * caches are shared fields that stages 3 to 5 fill and stage 8 empties.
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
using System.Globalization;

namespace ChesterClean
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Game
    {

        #region Level Loading
        /// <summary>
        /// Runs only the stage named by iLoadStage. The name parameter is used only in stage 0, and
        /// gameTime is not read here. A missing child element makes Element return null, so reading
        /// .Value throws. A malformed number makes Parse throw. In either case the stage stops
        /// before iLoadStageCompleted is updated.
        /// </summary>
        public void Load(string name, GameTime gameTime)
        {
            // Shared loop counter used by several stages; each stage resets it before use.
            int i;
            // Each case ends with break, so one call does one stage at most. A stage value outside
            // 0 to 8 does nothing.
            switch (iLoadStage)
            {
                //Initialize lists and collections
                case 0:
                    // The selection indices and the collision check counter go back to zero so
                    // none of them points into the previous level's lists, which are cleared just
                    // below.
                    iSelectedPlat = 0;
                    iSelectedSprite = 0;
                    iSelectedItem = 0;
                    iSelectedEnemy = 0;
                    iColChecks = 0;
                    // Level offset and scrolling return to the origin; stage 1 reads the map's
                    // start position into v2LevelStart.
                    Global.levelOffset = Vector2.Zero;
                    scrollX = 0;
                    scrollY = 0;
                    // Every object list is emptied before stages 3 to 8 append to them; without
                    // this, objects from the last level would stay alongside the new ones.
                    platforms.Clear();
                    sprites.Clear();
                    enemies.Clear();
                    enemyTriggers.Clear();
                    items.Clear();
                    bulletsEnemy.Clear();
                    bulletsUser.Clear();
                    bulletsUserSpecial.Clear();
                    // Global.iCharacter must be a valid index into lstCharacters. Every character
                    // is reset, the active one included, and then the active character's ammo,
                    // life bar and experience display are refreshed, with UpdateExp given a zero
                    // amount.
                    charActive = lstCharacters[Global.iCharacter];
                    foreach (Character ch in lstCharacters)
                    {
                        ch.Reset();
                    }
                    charActive.UpdateAmmo();
                    charActive.UpdateLifebar();
                    charActive.UpdateExp(0);
                    // Bloom is set from the current style here and set again in stage 1, after the
                    // map's style override has been applied.
                    bloom.Settings = BloomSettings.PresetSettings[Global.iStyle];
                    LoadCharacterSheets();

                    // The unlock checks below test substrings in a fixed order, and only the first
                    // match runs; a name containing both Candy and City unlocks only entry 16.
                    Global.strLastLevel = name;
                    if (name.Contains("Candy"))
                    {
                        // When UnlockEntry returns true, the alert fields are set: the parameter
                        // equals the entry number, the type is 7 and the counter is 255. Every
                        // branch below repeats this pattern with its own entry.
                        if (bst.UnlockEntry(2, 16))
                        {
                            iDrawAlertParam = 16;
                            iDrawAlertType = 7;
                            iDrawAlertCounter = 255;
                        }
                    }
                    else if (name.Contains("Cave") || (name.Contains("Forest")))
                    {
                        // Cave and Forest levels share entry 13.
                        if (bst.UnlockEntry(2, 13))
                        {
                            iDrawAlertParam = 13;
                            iDrawAlertType = 7;
                            iDrawAlertCounter = 255;
                        }
                    }
                    else if (name.Contains("City"))
                    {
                        if (bst.UnlockEntry(2, 14))
                        {
                            iDrawAlertParam = 14;
                            iDrawAlertType = 7;
                            iDrawAlertCounter = 255;
                        }
                    }
                    else if (name.Contains("Des"))
                    {
                        // Any name that contains Des anywhere matches this branch, not only a
                        // whole word.
                        if (bst.UnlockEntry(2, 15))
                        {
                            iDrawAlertParam = 15;
                            iDrawAlertType = 7;
                            iDrawAlertCounter = 255;
                        }
                    }
                    else if (name.Contains("Space"))
                    {
                        if (bst.UnlockEntry(2, 17))
                        {
                            iDrawAlertParam = 17;
                            iDrawAlertType = 7;
                            iDrawAlertCounter = 255;
                        }
                    }

                    // The map path is built from the name; for example, name City2 loads
                    // Content/MapData/City2.xml. The XDocument stays in the doc field for stages 1
                    // to 8.
                    doc = XDocument.Load("Content/MapData/" + name + ".xml");
                    // Records stage 0 as finished.
                    iLoadStageCompleted = 0;
                    break;

                //Load Root data and style textures
                case 1:
                    // Shoulder and trigger buttons held during this stage override the map's
                    // shade. Holding all four gives 5. Otherwise the first held button, in the
                    // order left shoulder, right shoulder, left trigger, right trigger, gives 1 to
                    // 4, so holding both shoulders gives 1. With none held, the shade element from
                    // the map is used.
                    if (contInput.Press("LeftShoulder", true) && contInput.Press("RightShoulder", true) && contInput.Press("LeftTrigger", true) && contInput.Press("RightTrigger", true))
                        strLevelShade = "5";
                    else if (contInput.Press("LeftShoulder", true))
                        strLevelShade = "1";
                    else if (contInput.Press("RightShoulder", true))
                        strLevelShade = "2";
                    else if (contInput.Press("LeftTrigger", true))
                        strLevelShade = "3";
                    else if (contInput.Press("RightTrigger", true))
                        strLevelShade = "4";
                    else
                        strLevelShade = doc.Root.Element("shade").Value;
                    // The start position is stored negated; startX 300 and startY 120 become
                    // (-300, -120).
                    v2LevelStart = new Vector2(-int.Parse(doc.Root.Element("startX").Value), -int.Parse(doc.Root.Element("startY").Value));
                    // The map's style string is kept for the comparisons below and parsed into
                    // both the override and the current style. It must parse as an int that
                    // indexes BloomSettings.PresetSettings.
                    strStyleOverride = doc.Root.Element("style").Value;
                    Global.iStyleOverride = int.Parse(strStyleOverride);
                    Global.iStyle = int.Parse(strStyleOverride);
                    UpdateStyle(Global.iStyle);
                    bloom.Settings = BloomSettings.PresetSettings[Global.iStyle];
                    // Names are added in the fixed order of style 0 to 7, and the map's own style
                    // is added even if the player did not select it, so the style in Global.iStyle
                    // always gets textures when it is 0 to 7. For example, active styles {1, 4}
                    // with map style 0 give Norm, Sketch, Block. lstStyleNames[0] is therefore the
                    // lowest-numbered style, and its textures go to the constructors in later
                    // stages.
                    lstStyleNames = new List<string>();
                    //Add styles to list that player selected.
                    if (Global.lstActiveStyles.Contains(0) || strStyleOverride.Equals("0")) lstStyleNames.Add("Norm");
                    if (Global.lstActiveStyles.Contains(1) || strStyleOverride.Equals("1")) lstStyleNames.Add("Sketch");
                    if (Global.lstActiveStyles.Contains(2) || strStyleOverride.Equals("2")) lstStyleNames.Add("Bit");
                    if (Global.lstActiveStyles.Contains(3) || strStyleOverride.Equals("3")) lstStyleNames.Add("Lcd");
                    if (Global.lstActiveStyles.Contains(4) || strStyleOverride.Equals("4")) lstStyleNames.Add("Block");
                    if (Global.lstActiveStyles.Contains(5) || strStyleOverride.Equals("5")) lstStyleNames.Add("Blue");
                    if (Global.lstActiveStyles.Contains(6) || strStyleOverride.Equals("6")) lstStyleNames.Add("Sprk");
                    if (Global.lstActiveStyles.Contains(7) || strStyleOverride.Equals("7")) lstStyleNames.Add("End");

                    // The background, song and ambience names come from the map root; strBg
                    // chooses the background texture in stage 2.
                    strBg = doc.Root.Element("bg").Value;
                    strSong = doc.Root.Element("song").Value;
                    strAmb = doc.Root.Element("amb").Value;

                    //Load Clouds textures now since we needed root.
                    i = 0;
                    // Clouds are keyed by style id, so the dictionary is emptied first; Add would
                    // throw on a style id left over from the last level.
                    t2Clouds.Clear();
                    foreach (string s in lstStyleNames)
                    {
                        // The shaded cloud texture is used when its .xnb file exists, otherwise
                        // the shade 1 version is used; Norm with shade 3 loads Norm_clouds_3 if
                        // present, else Norm_clouds_1. dictStyleIds must contain every name in the
                        // list.
                        if (System.IO.File.Exists("Content//Styles///" + s + "//Clouds//" + s + "_clouds_" + strLevelShade + ".xnb"))
                        {
                            t2Clouds.Add(dictStyleIds[s], Content.Load<Texture2D>("Styles//" + s + "//Clouds//" + s + "_clouds_" + strLevelShade));
                        }
                        else
                        {
                            t2Clouds.Add(dictStyleIds[s], Content.Load<Texture2D>("Styles//" + s + "//Clouds//" + s + "_clouds" + "_1"));
                        }
                    }

                    // Records stage 1 as finished; stage 2 needs lstStyleNames, strBg and
                    // strLevelShade from here.
                    iLoadStageCompleted = 1;
                    break;

                //Load Bg and Filter Textures
                case 2:  
                    // i counts styles, so the first style creates the sprites and each later style
                    // only adds sheets to them.
                    i = 0;                 
                    foreach (string s in lstStyleNames)
                    {
                        // For the first style, spBg and spFilter are built as full-screen 1280 by
                        // 720 sprites centred at (640, 360), replacing the previous level's.
                        if (i == 0)
                        {
                            //Load Bg
                            if (System.IO.File.Exists("Content/Styles/" + s + "/" + s + "_" + strBg + "_" + strLevelShade + ".xnb"))
                            {
                                // The background lookup falls back in three steps. For style Norm,
                                // bg night and shade 2 it tries Norm_night_2, then Norm_bg_2, then
                                // Norm_bg_1. The last one is loaded without an existence check.
                                t2Bg = Content.Load<Texture2D>("Styles//" + s + "//" + s + "_" + strBg + "_" + strLevelShade);
                            }
                            else if (System.IO.File.Exists("Content/Styles/" + s + "/" + s + "_bg_" + strLevelShade + ".xnb"))
                            {
                                t2Bg = Content.Load<Texture2D>("Styles//" + s + "//" + s + "_bg_" + strLevelShade);
                            }
                            else
                            {
                                t2Bg = Content.Load<Texture2D>("Styles//" + s + "//" + s + "_bg_" + "1");
                            }
                            // The background does not scroll and is drawn without shade. Its layer
                            // argument is 1, while the filter below uses 0.
                            spBg = new Sprite(t2Bg, new Vector2(640, 360), 1280, 720, 0, 0, 1f);
                            spBg.Scrolling = false;
                            spBg.Shade = false;

                            //Load Filter
                            t2Filter = Content.Load<Texture2D>("Styles//" + s + "//" + s + "_filter");
                            // The filter has no shade fallback; one texture named style_filter is
                            // loaded per style.
                            spFilter = new Sprite(t2Filter, new Vector2(640, 360), 1280, 720, 0, 0, 0f);
                            spFilter.Scrolling = false;
                        }
                        else
                        {
                            //Load Bg
                            if (System.IO.File.Exists("Content/Styles/" + s + "/" + s + "_" + strBg + "_" + strLevelShade + ".xnb"))
                            {
                                t2Bg = Content.Load<Texture2D>("Styles//" + s + "//" + s + "_" + strBg + "_" + strLevelShade);
                            }
                            else if (System.IO.File.Exists("Content/Styles/" + s + "/" + s + "_bg_" + strLevelShade + ".xnb"))
                            {
                                t2Bg = Content.Load<Texture2D>("Styles//" + s + "//" + s + "_bg_" + strLevelShade);
                            }
                            else
                            {
                                t2Bg = Content.Load<Texture2D>("Styles//" + s + "//" + s + "_bg_" + "1");
                            }
                            // Later styles only add their textures to the existing sprites' Sheets
                            // under the style id. This works because the first pass through the
                            // loop always took the i == 0 branch and created spBg and spFilter.
                            spBg.Sheets.Add(dictStyleIds[s], t2Bg);

                            //Load Filter
                            t2Filter = Content.Load<Texture2D>("Styles//" + s + "//" + s + "_filter");
                            spFilter.Sheets.Add(dictStyleIds[s], t2Filter);
                        }

                        i++;
                    }
                    // Selects the current style's sheet on both full-screen sprites.
                    spBg.Texture = Global.iStyle;
                    spFilter.Texture = Global.iStyle;

                    // Records stage 2 as finished.
                    iLoadStageCompleted = 2;
                    break;

                // Load Terrain thats in level.
                case 3:
                    // This is a deferred LINQ query, so each foreach below re-reads the Platform
                    // elements. The texture pass and the build pass therefore see the same
                    // platforms in the same document order.
                    var sheetPlat = doc.Descendants("Platform");
                    var xdocPlat = from platform in sheetPlat
                                   select new
                                   {
                                       pX = platform.Element("pX").Value,
                                       pY = platform.Element("pY").Value,
                                       pTxtr = platform.Element("pTxtr").Value,
                                       pWidth = platform.Element("pWidth").Value,
                                       pHeight = platform.Element("pHeight").Value,
                                       pFrame = platform.Element("pFrame").Value,
                                       pFrameLast = platform.Element("pFrameLast").Value,
                                       pRow = platform.Element("pRow").Value,
                                       pSolid = platform.Element("pSolid").Value,
                                       pGround = platform.Element("pGround").Value,
                                       pGroup = platform.Element("pGroup").Value,
                                       pLayer = platform.Element("pLayer").Value,
                                       pSpeed = platform.Element("pSpeed").Value,
                                       pSlideX = platform.Element("pSlideX").Value,
                                       pSlideY = platform.Element("pSlideY").Value,
                                       pSlip = platform.Element("pSlip").Value,
                                       pTimeOffset = platform.Element("pTimeOffset").Value,
                                       pLife = platform.Element("pLife").Value,
                                       pVanish = platform.Element("pVanish").Value,
                                       pDest = platform.Element("pDest").Value,
                                       pOrbit = platform.Element("pOrbit").Value,
                                       pOrbitRad = platform.Element("pOrbitRad").Value,
                                       pActiv = platform.Element("pActiv").Value,
                                       pDeactiv = platform.Element("pDeactiv").Value,
                                       pActivDelay = platform.Element("pActivDelay").Value,
                                       pLoop = platform.Element("pLoop").Value,
                                       pSheets = platform.Element("pSheets").Value
                                   };

                    //Load all textures in one list. Only once for each obj.
                    foreach (string s in lstStyleNames)
                    {
                        // Per-style texture cache keyed by texture name. The entry plats maps to
                        // t2Plats, so a platform whose pTxtr is plats reuses that texture and
                        // loads nothing. Adding a style key requires the cache to be empty; stage
                        // 8 empties it for the next load.
                        dictPlats.Add(s, new Dictionary<string, Texture2D>());
                        dictPlats[s].Add("plats", t2Plats);
                        foreach (var platform in xdocPlat)
                        {
                            // Each texture name is loaded at most once per style, however many
                            // platforms use it.
                            if (!dictPlats[s].ContainsKey(platform.pTxtr))
                            {
                                try
                                {
                                    try
                                    {
                                        // Tries the shaded ground texture first, then shade 1. If
                                        // both fail, the outer catch leaves t2Temp holding
                                        // whatever texture was last assigned, and that object is
                                        // stored under this name.
                                        t2Temp = Content.Load<Texture2D>("Styles//" + s + "//ground//" + s + "_" + platform.pTxtr + "_" + strLevelShade);
                                    }
                                    catch (Microsoft.Xna.Framework.Content.ContentLoadException) //Incase more than one level shader, handle fallback.
                                    {
                                        t2Temp = Content.Load<Texture2D>("Styles//" + s + "//ground//" + s + "_" + platform.pTxtr + "_1");
                                    }
                                }
                                catch { } //If all else fails keep the last loaded texture.
                                t2Temp.Name = platform.pTxtr;
                                dictPlats[s].Add(platform.pTxtr, t2Temp);
                            }
                        }
                    }
                    //Load Platforms
                    foreach (var platform in xdocPlat)
                    {
                        // The Sprite gets the first style's texture, then position, width, height,
                        // frame, row and layer; the remaining arguments go to Platform in the
                        // order shown. Floats parse with the invariant culture so a decimal point
                        // reads the same in any locale. Bools must be True or False, in any letter
                        // case.
                        platforms.Add(new Platform(new Sprite(
                            dictPlats[lstStyleNames[0]][platform.pTxtr],
                            new Vector2(int.Parse(platform.pX), int.Parse(platform.pY)),
                            int.Parse(platform.pWidth),
                            int.Parse(platform.pHeight),
                            int.Parse(platform.pFrame),
                            int.Parse(platform.pRow),

                            float.Parse(platform.pLayer, CultureInfo.InvariantCulture)),
                            int.Parse(platform.pFrameLast),
                            int.Parse(platform.pSolid),
                            int.Parse(platform.pGroup),
                            float.Parse(platform.pSpeed, CultureInfo.InvariantCulture),
                            new Vector2(int.Parse(platform.pSlideX), int.Parse(platform.pSlideY)),
                            float.Parse(platform.pSlip, CultureInfo.InvariantCulture),
                            float.Parse(platform.pTimeOffset, CultureInfo.InvariantCulture),
                            int.Parse(platform.pLife),
                            int.Parse(platform.pOrbitRad),
                            bool.Parse(platform.pVanish),
                            bool.Parse(platform.pDest),
                            bool.Parse(platform.pOrbit),
                            bool.Parse(platform.pActiv),
                            bool.Parse(platform.pDeactiv),
                            int.Parse(platform.pActivDelay),
                            bool.Parse(platform.pLoop)
                            ));

                        // i tracks the style index. Index 0 is skipped because its texture already
                        // went to the constructor.
                        i = 0;
                        //Build additional styles sprite collection. 
                        foreach (string s in lstStyleNames)
                        {
                            if (i > 0)
                            {
                                // Adds each later style's texture under its style id; with styles
                                // Norm and Sketch, one extra sheet is added, for Sketch.
                                platforms[platforms.Count() - 1].Image.Sheets.Add(dictStyleIds[s], dictPlats[lstStyleNames[i]][platform.pTxtr]);
                            }
                            i++;
                        }
                        platforms[platforms.Count() - 1].Image.Texture = Global.iStyle; //Set the correct texture to first.

                        // The ground type is stored as the raw string from the map, and vanishing
                        // platforms start switched off.
                        platforms[platforms.Count() - 1].GroundType = platform.pGround;
                        if (bool.Parse(platform.pVanish)) platforms[platforms.Count() - 1].On = false;
                        platforms[platforms.Count() - 1].TimeOffset = float.Parse(platform.pTimeOffset, CultureInfo.InvariantCulture);
                        // iLastGroupId is only ever raised here: groups 2, 5, 3 leave it at 5 if
                        // it started below 5.
                        if (int.Parse(platform.pGroup) > iLastGroupId) iLastGroupId = int.Parse(platform.pGroup);
                    }

                    //Load Platform Move Nodes
                    var sheetPlatMove = doc.Descendants("platMove");
                    // Each platMove adds its (pmMoveX, pmMoveY) as a path node to every platform
                    // whose group equals pmGroup. Nodes are added in document order, so the order
                    // of the platMove elements sets the order of the nodes. A group with no
                    // platforms gets nothing.
                    var xdocPlatMove = from platformMove in sheetPlatMove
                                       select new
                                       {
                                           pmX = platformMove.Element("pmX").Value,
                                           pmY = platformMove.Element("pmY").Value,
                                           pmMoveX = platformMove.Element("pmMoveX").Value,
                                           pmMoveY = platformMove.Element("pmMoveY").Value,
                                           pmGroup = platformMove.Element("pmGroup").Value
                                       };

                    // All cases share one scope, so v2Temp and iTemp are declared here, and later
                    // stages reuse v2Temp after assigning it a new value.
                    Vector2 v2Temp;
                    int iTemp;
                    foreach (var platformMove in xdocPlatMove)
                    {
                        v2Temp.X = int.Parse(platformMove.pmMoveX);
                        v2Temp.Y = int.Parse(platformMove.pmMoveY);
                        iTemp = int.Parse(platformMove.pmGroup);
                        foreach (Platform plat in platforms)
                        {
                            if (plat.Group == iTemp)
                                plat.AddPathNode(v2Temp);
                        }
                    }
                    // Records stage 3 as finished; stage 5 attaches sprites to the platforms built
                    // here by index.
                    iLoadStageCompleted = 3;
                    break;

                // Load BgSprites
                case 4:
                    //Build spriteSheet
                    var sheetBgSprite = doc.Descendants("BgSprite");
                    // Background sprite query. The speed elements are named speedX and speedY,
                    // without the s prefix the other elements use.
                    var xdocBgSprite = from sprite in sheetBgSprite
                                   select new
                                   {
                                       sX = sprite.Element("sX").Value,
                                       sY = sprite.Element("sY").Value,
                                       sWidth = sprite.Element("sWidth").Value,
                                       sHeight = sprite.Element("sHeight").Value,
                                       sTxtr = sprite.Element("sTxtr").Value,
                                       sEffect = sprite.Element("sEffect").Value,
                                       sLayer = sprite.Element("sLayer").Value,
                                       sScale = sprite.Element("sScale").Value,
                                       sScrollVal = sprite.Element("sScrollVal").Value,
                                       sTintR = sprite.Element("sTintR").Value,
                                       sTintG = sprite.Element("sTintG").Value,
                                       sTintB = sprite.Element("sTintB").Value,
                                       sSpeedX = sprite.Element("speedX").Value,
                                       sSpeedY = sprite.Element("speedY").Value
                                   };
                    //Check to not duplicate a file if style is same.
                    foreach (string s in lstStyleNames)
                    {
                        // Same per-style cache as for platforms, but without a plats entry and
                        // with textures loaded from the Bg folder.
                        dictBgSprites.Add(s, new Dictionary<string, Texture2D>());
                        foreach (var sprite in xdocBgSprite)
                        {
                            //Only Add Texture if we dont already have it loaded
                            if (!dictBgSprites[s].ContainsKey(sprite.sTxtr))
                            {
                                try
                                {
                                    try
                                    {
                                        // Tries the shaded texture first, then shade 1. If both
                                        // fail, the inner catch swallows the error and t2Temp
                                        // keeps the last loaded texture, which is then stored
                                        // under this name.
                                        t2Temp = Content.Load<Texture2D>("Styles//" + s + "//Bg//" + s + "_" + sprite.sTxtr + "_" + strLevelShade);
                                    }
                                    catch (Microsoft.Xna.Framework.Content.ContentLoadException) //Incase more than one level shader, handle fallback.
                                    {
                                        try
                                        {
                                            t2Temp = Content.Load<Texture2D>("Styles//" + s + "//Bg//" + s + "_" + sprite.sTxtr + "_1");
                                        }
                                        catch (Microsoft.Xna.Framework.Content.ContentLoadException) //if still cant find simply skip.
                                        {
                                        }
                                    }
                                }
                                catch { } //If all else fails keep the last loaded texture.
                                t2Temp.Name = sprite.sTxtr;
                                dictBgSprites[s].Add(sprite.sTxtr, t2Temp);
                            }
                        }
                    }

                    //Load BgSprites
                    i = 0;
                    // iLastSprite holds the index of the sprite just added, taken from the list
                    // count.
                    iLastSprite = 0;
                    foreach (var sprite in xdocBgSprite)
                    {
                        i = 0;

                        // Background positions parse as invariant floats, while Sprite positions
                        // in stage 5 parse as ints.
                        v2Temp = new Vector2(float.Parse(sprite.sX, CultureInfo.InvariantCulture), float.Parse(sprite.sY, CultureInfo.InvariantCulture));
                        int width = int.Parse(sprite.sWidth);
                        int height = int.Parse(sprite.sHeight);
                        float layer = float.Parse(sprite.sLayer, CultureInfo.InvariantCulture);
                        float scale = float.Parse(sprite.sScale, CultureInfo.InvariantCulture);
                        int scrollVal = int.Parse(sprite.sScrollVal);
                        float tempSpeedX = float.Parse(sprite.sSpeedX, CultureInfo.InvariantCulture);
                        float tempSpeedY = float.Parse(sprite.sSpeedY, CultureInfo.InvariantCulture);
                        int r = int.Parse(sprite.sTintR);
                        int g = int.Parse(sprite.sTintG);
                        int b = int.Parse(sprite.sTintB);
                        string strEffect = sprite.sEffect;
                        SpriteEffects effect;

                        // Only the exact strings FlipVertically and FlipHorizontally map to an
                        // effect; anything else, including a different letter case, gives None.
                        if (strEffect == "FlipVertically")
                            effect = SpriteEffects.FlipVertically;
                        else if (strEffect == "FlipHorizontally")
                            effect = SpriteEffects.FlipHorizontally;
                        else
                            effect = SpriteEffects.None;

                        // Frame and row are 0, so a background sprite is created at the first
                        // frame of the first row.
                        sprites.Add(new Sprite(
                                    dictBgSprites[lstStyleNames[0]][sprite.sTxtr],//Load first style into image
                                    v2Temp,
                                    width,
                                    height,
                                    0, 0, layer
                                    ));
                        iLastSprite = (sprites.Count()) - 1;
                        //Load all styles.
                        i = 0;
                        // After this loop i equals the number of styles, which the layer offset
                        // below adds as i / 1000000000; with 3 styles that is 3 / 1000000000.
                        foreach (string s in lstStyleNames)
                        {
                            if (i > 0)
                            {
                                sprites[iLastSprite].Sheets.Add(dictStyleIds[s], dictBgSprites[lstStyleNames[i]][sprite.sTxtr]);
                            }
                            i++;
                        }
                        sprites[iLastSprite].Texture = Global.iStyle; //Set the correct texture to first.

                        // Background sprites are drawn without shade or depth scroll, with the
                        // origin at the top-left, and are marked Background. The tint is built
                        // from the map's three components and the speed from speedX and speedY.
                        sprites[iLastSprite].Effect = effect;
                        sprites[iLastSprite].Layer = layer + (i / 1000000000f);
                        sprites[iLastSprite].Scale = scale;
                        sprites[iLastSprite].DepthScroll = false;
                        sprites[iLastSprite].Shade = false;
                        sprites[iLastSprite].Scrolling = true;
                        sprites[iLastSprite].Tint = new Color(r, g, b);
                        sprites[iLastSprite].Speed = new Vector2(tempSpeedX, tempSpeedY);
                        sprites[iLastSprite].ScrollingValue = scrollVal;
                        sprites[iLastSprite].Background = true;
                        sprites[iLastSprite].Origin = Vector2.Zero;
                        sprites[iLastSprite].Scrolling = false;
                    }
                    // Records stage 4 as finished.
                    iLoadStageCompleted = 4;
                    break;

                // Load Sprites
                case 5:
                    //Load spriteSheet data
                    var sheetSprite = doc.Descendants("Sprite");

                    // Foreground sprite query. Every element listed must exist on each Sprite
                    // element, or the first foreach over the query throws.
                    var xdocSprite = from sprite in sheetSprite
                                     select new
                                     {
                                         sX = sprite.Element("sX").Value,
                                         sY = sprite.Element("sY").Value,
                                         sWidth = sprite.Element("sWidth").Value,
                                         sHeight = sprite.Element("sHeight").Value,
                                         sFrame = sprite.Element("sFrame").Value,
                                         sRow = sprite.Element("sRow").Value,
                                         sFrameFirst = sprite.Element("sFrameFirst").Value,
                                         sFrameLast = sprite.Element("sFrameLast").Value,
                                         sFrameDelay = sprite.Element("sFrameDelay").Value,
                                         sShade = sprite.Element("sShade").Value,
                                         sDepthScroll = sprite.Element("sDepthScroll").Value,
                                         sScrolling = sprite.Element("sScrolling").Value,
                                         sQuickScroll = sprite.Element("sQuickScroll").Value,
                                         sLayer = sprite.Element("sLayer").Value,
                                         sRotation = sprite.Element("sRotation").Value,
                                         sScale = sprite.Element("sScale").Value,
                                         sPlatform = sprite.Element("sPlatform").Value,
                                         sTxtr = sprite.Element("sTxtr").Value,
                                         sEffect = sprite.Element("sEffect").Value,
                                         sAlwaysUpdate = sprite.Element("sAlwaysUpdate").Value,
                                     };

                    //Check to not duplicate a file if style is same. Only do once per texture type.
                    foreach (string s in lstStyleNames)
                    {
                        // Per-style cache for sprite textures. They load from the ground folder
                        // like platforms, with the same fallback to shade 1 and, when that fails,
                        // the same reuse of the last texture.
                        dictSprites.Add(s, new Dictionary<string, Texture2D>());
                        foreach (var sprite in xdocSprite)
                        {

                            //Only Add Texture if we dont already have it loaded
                            if (!dictSprites[s].ContainsKey(sprite.sTxtr))
                            {
                                try
                                {
                                    try
                                    {
                                        t2Temp = Content.Load<Texture2D>("Styles//" + s + "//ground//" + s + "_" + sprite.sTxtr + "_" + strLevelShade);
                                    }
                                    catch (Microsoft.Xna.Framework.Content.ContentLoadException) //Incase more than one level shader, handle fallback.
                                    {
                                        t2Temp = Content.Load<Texture2D>("Styles//" + s + "//ground//" + s + "_" + sprite.sTxtr + "_1");
                                    }
                                }
                                catch { } //If all else fails keep the last loaded texture.
                                t2Temp.Name = sprite.sTxtr;
                                dictSprites[s].Add(sprite.sTxtr, t2Temp);
                            }
                        }
                    }

                    //Load Sprites
                    i = 0;
                    foreach (var sprite in xdocSprite)
                    {

                        // i is reset for each sprite so the style loop below starts at index 0.
                        i = 0;

                        //Create Values
                        v2Temp = new Vector2(int.Parse(sprite.sX), int.Parse(sprite.sY));
                        int width = int.Parse(sprite.sWidth);
                        int height = int.Parse(sprite.sHeight);
                        int frame = int.Parse(sprite.sFrame);
                        int row = int.Parse(sprite.sRow);
                        int frameFirst = int.Parse(sprite.sFrameFirst);
                        int frameLast = int.Parse(sprite.sFrameLast);
                        int frameDelay = int.Parse(sprite.sFrameDelay);
                        bool shade = bool.Parse(sprite.sShade);
                        bool depthScroll = bool.Parse(sprite.sDepthScroll);
                        bool quickScroll = bool.Parse(sprite.sQuickScroll);
                        bool scrolling = bool.Parse(sprite.sScrolling);
                        bool alwaysUpdate = bool.Parse(sprite.sAlwaysUpdate);
                        float layer = float.Parse(sprite.sLayer, CultureInfo.InvariantCulture);
                        float rotation = float.Parse(sprite.sRotation, CultureInfo.InvariantCulture);
                        float scale = float.Parse(sprite.sScale, CultureInfo.InvariantCulture);
                        int platform = int.Parse(sprite.sPlatform);
                        string txtr = sprite.sTxtr;
                        SpriteEffects effect;
                        string _effect = sprite.sEffect;

                        if (_effect == "FlipVertically")
                            effect = SpriteEffects.FlipVertically;
                        else if (_effect == "FlipHorizontally")
                            effect = SpriteEffects.FlipHorizontally;
                        else
                            effect = SpriteEffects.None;

                        // Sprites whose texture is mountains are not created, although their
                        // texture was still loaded into the cache above.
                        if (!txtr.Equals("mountains"))
                        {
                            sprites.Add(new Sprite(
                                        dictSprites[lstStyleNames[0]][sprite.sTxtr],//Load first style into image
                                        v2Temp,
                                        width,
                                        height,
                                        frame,
                                        row,
                                        layer
                                        ));
                            // Index of the sprite just created. The style loop below leaves i
                            // equal to the style count, which the layer offset uses.
                            iLastSprite = (sprites.Count()) - 1;
                            //Load Additional Styles
                            i = 0;
                            foreach (string s in lstStyleNames)
                            {
                                if (i > 0)
                                {
                                    sprites[iLastSprite].Sheets.Add(dictStyleIds[s], dictSprites[lstStyleNames[i]][sprite.sTxtr]);
                                }
                                i++;
                            }
                            sprites[iLastSprite].Texture = Global.iStyle; //Set the correct texture to first.

                            sprites[iLastSprite].Effect = effect;
                            sprites[iLastSprite].Rotation = rotation;
                            sprites[iLastSprite].Layer = layer + (i/1000000000f);//Layer gets incremented for each style so they stack.
                            sprites[iLastSprite].Scale = scale;
                            // FrameWidth and FrameHeight repeat the width and height given to the
                            // constructor, and the frame range and frame delay come from the map.
                            sprites[iLastSprite].FrameWidth = width;
                            sprites[iLastSprite].FrameHeight = height;
                            sprites[iLastSprite].FrameFirst = frameFirst;
                            sprites[iLastSprite].FrameLast = frameLast;
                            sprites[iLastSprite].DepthScroll = depthScroll;
                            sprites[iLastSprite].QuickScroll = quickScroll;
                            sprites[iLastSprite].FrameDelay = frameDelay;
                            sprites[iLastSprite].Shade = shade;
                            sprites[iLastSprite].Scrolling = scrolling;
                            sprites[iLastSprite].AlwaysUpdate = alwaysUpdate;
                            sprites[iLastSprite].Platform = platform;
                            // Platform 0 means no attachment, so the first platform in the list
                            // can never be a target. Otherwise the sprite is also added to that
                            // platform's Sprites, and an index past the end of platforms is
                            // ignored by the catch.
                            if (platform != 0)
                            {
                                try
                                {
                                    platforms[platform].Sprites.Add(sprites[iLastSprite]);
                                }
                                catch (System.ArgumentOutOfRangeException) { }
                            }
                        }
                    }
                    // Records stage 5 as finished.
                    iLoadStageCompleted = 5;
                    break;

                // Load Enemies
                case 6:
                    //Load spriteSheet data
                    var sheetEnemy = doc.Descendants("Enemy");

                    // Enemy query; position and spawn time parse as invariant floats.
                    var xdocEnemy = from enemy in sheetEnemy
                                    select new
                                    {
                                        eX = enemy.Element("eX").Value,
                                        eY = enemy.Element("eY").Value,
                                        eTime = enemy.Element("eTime").Value,
                                        eType = enemy.Element("eType").Value
                                    };
                    //Load enemies
                    foreach (var enemy in xdocEnemy)
                    {
                        v2Temp = new Vector2(float.Parse(enemy.eX, CultureInfo.InvariantCulture), float.Parse(enemy.eY, CultureInfo.InvariantCulture));
                        float tempTimeDelay = float.Parse(enemy.eTime, CultureInfo.InvariantCulture);
                        // AddEnemy receives the type as the raw string from the map, together with
                        // the position and the time delay.
                        AddEnemy(enemy.eType, v2Temp, tempTimeDelay, true);
                    }
                    // Records stage 6 as finished.
                    iLoadStageCompleted = 6;
                    break;

                // Load Enemy Triggers
                case 7:
                    var sheetEnemyTrigg = doc.Descendants("EnemyTrigg");

                    // Trigger query; the trigger area is an int rectangle built from x, y, width
                    // and height.
                    var xdocEnemyTrigg = from enemy in sheetEnemyTrigg
                                         select new
                                         {
                                             x = enemy.Element("x").Value,
                                             y = enemy.Element("y").Value,
                                             width = enemy.Element("width").Value,
                                             height = enemy.Element("height").Value,
                                             type = enemy.Element("type").Value,
                                             spawnLoc = enemy.Element("spawnLoc").Value,
                                             delay = enemy.Element("delay").Value
                                         };
                    // Declared here and reused in stage 8 for the item type and platform.
                    int iTempA;
                    int iTempB;
                    foreach (var enemy in xdocEnemyTrigg)
                    {
                        Rectangle rTemp = new Rectangle
                        (
                        int.Parse(enemy.x),
                        int.Parse(enemy.y),
                        int.Parse(enemy.width),
                        int.Parse(enemy.height)
                        );
                        iTempA = int.Parse(enemy.type);
                        iTempB = int.Parse(enemy.spawnLoc);
                        float fTempD = float.Parse(enemy.delay, CultureInfo.InvariantCulture);
                        // The constructor order is rectangle, type, delay, spawn location, which
                        // differs from the element order in the map.
                        enemyTriggers.Add(new EnemyTrigger(rTemp, iTempA, fTempD, iTempB));
                    }
                    // Records stage 7 as finished.
                    iLoadStageCompleted = 7;
                    break;

                // Load Items
                case 8:
                    //Load Item data
                    var sheetCoin = doc.Descendants("Coin");

                    // Item query reading the Coin elements; each position parses as ints.
                    var xdocCoin = from coin in sheetCoin
                                   select new
                                   {
                                       iX = coin.Element("iX").Value,
                                       iY = coin.Element("iY").Value,
                                       iType = coin.Element("iType").Value,
                                       iPlat = coin.Element("iPlat").Value,
                                       iText = coin.Element("iText").Value
                                   };
                    //Load Items
                    foreach (var coin in xdocCoin)
                    {
                        v2Temp = new Vector2(int.Parse(coin.iX), int.Parse(coin.iY));
                        iTempA = int.Parse(coin.iType);
                        iTempB = int.Parse(coin.iPlat);
                        // Every item shares t2Items. The type and platform come from iType and
                        // iPlat, and the text from iText unchanged.
                        items.Add(new Item(v2Temp, t2Items, iTempA, iTempB, coin.iText, false));
                    }

                    // Remove all previous Texture Data
                    dictBgSprites.Clear();
                    // Empties the per-style caches so the next load's Add calls for each style
                    // name succeed. The ContentManager still keeps every asset it loaded, so later
                    // loads of the same asset name return the cached texture.
                    dictSprites.Clear();
                    dictPlats.Clear();


                    iLoadStageCompleted = 8;
                    // bLevelLoaded marks the whole sequence as finished once the last stage has
                    // run.
                    bLevelLoaded = true;
                    break;
            }
        }
        #endregion
    }
}
