/*
 * Reads sprite and enemy definitions from XML files under Content/MapData/Sprites and turns each
 * element's attributes into Sprite objects appended to spriteTexts or enemyTexts. It also swaps
 * elemental variants of character sheets and picks the game state when a level starts. LoadSprites
 * goes over the same query twice: the first pass loads each distinct texture once, and the second
 * builds sprites that share those textures. LoadEnemies adds to enemyTexts and lstEnemyTypes
 * together, one entry each per Enemy element. StartLevel either resets the level just played or
 * stores the new name for the LevelLoad state.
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
using System.IO;
using System.Xml.Linq;
using System.Globalization;
using EasyStorage;

namespace ChesterClean
{
    public partial class Game1 : Game
    {
        #region Sprite Loading

        private void LoadSprites(string fileName)
        {
            // If the file is missing, nothing is loaded and no error is raised.
            if (File.Exists("Content/MapData/Sprites/" + fileName + ".xml"))
            {
                XDocument doc = XDocument.Load("Content/MapData/Sprites/" + fileName + ".xml");
                // The query is lazy, so it runs once in each loop below. A missing attribute makes
                // .Value throw a NullReferenceException during that loop, not here.
                var query = from c in doc.Descendants("Sprite")
                            select new
                            {
                                sTxtr = c.Attribute("texture").Value,
                                sWidth = c.Attribute("sWidth").Value,
                                sHeight = c.Attribute("sHeight").Value,
                                sRow = c.Attribute("sRow").Value,
                                sFrameFirst = c.Attribute("sFrameFirst").Value,
                                sFrameLast = c.Attribute("sFrameLast").Value,
                                sFrameDelay = c.Attribute("sFrameDelay").Value,
                                sPrevWidth = c.Attribute("sPrevWidth").Value,
                                sPrevHeight = c.Attribute("sPrevHeight").Value,
                                sStatic = c.Attribute("scrStatic").Value,
                                sDepthScroll = c.Attribute("scrDepth").Value,
                                sQuickScroll = c.Attribute("scrQuick").Value,
                                sShade = c.Attribute("clrShadeEnable").Value,
                                sLayer = c.Attribute("iLayer").Value,
                                sAlwaysUpdate = c.Attribute("alwaysUpdate").Value
                            };

                // Only t2Sprites is filled; it caches textures by their XML texture name for this
                // call, so sprites that share a texture load it once.
                Dictionary<string, Texture2D> t2Sprites = new Dictionary<string, Texture2D>();
                Dictionary<string, Texture2D> t2Building = new Dictionary<string, Texture2D>();
                Dictionary<string, Texture2D> t2Furniture = new Dictionary<string, Texture2D>();
                Dictionary<string, Texture2D> t2Prop = new Dictionary<string, Texture2D>();
                Dictionary<string, Texture2D> t2Decor = new Dictionary<string, Texture2D>();
                Dictionary<string, Texture2D> t2Item = new Dictionary<string, Texture2D>();

                foreach (var q in query)
                {
                    if (!t2Sprites.ContainsKey(q.sTxtr))
                    {
                        try
                        {
                            // Tries the variant for the current level shade first, e.g. texture
                            // "trees" with shade "3" gives "Styles//Norm//ground//Norm_trees_3".
                            // If that asset is missing, it falls back to the "_1" variant; if that
                            // also fails, the exception propagates.
                            t2Temp = Content.Load<Texture2D>("Styles//Norm//ground//Norm_" + q.sTxtr + "_" + strLevelShade);
                        }
                        catch (ContentLoadException)
                        {
                            t2Temp = Content.Load<Texture2D>("Styles//Norm//ground//Norm_" + q.sTxtr + "_1");
                        }

                        // Tags the texture with its short XML key instead of the asset path.
                        t2Temp.Name = q.sTxtr;

                        t2Sprites.Add(q.sTxtr, t2Temp);
                    }
                }

                // Counts sprites in file order so each one gets its own small offset on its layer
                // below.
                int iLayerNum = 0;

                foreach (var q in query)
                {
                    iLayerNum++;

                    // int.Parse and bool.Parse use the current culture and throw FormatException
                    // on malformed text, which stops the whole load.
                    int iWidth = int.Parse(q.sWidth);
                    int iHeight = int.Parse(q.sHeight);
                    int iRow = int.Parse(q.sRow);
                    int iFrameFirst = int.Parse(q.sFrameFirst);
                    int iFrameLast = int.Parse(q.sFrameLast);
                    int iFrameDelay = int.Parse(q.sFrameDelay);
                    bool bShade = bool.Parse(q.sShade);
                    bool bDepthScroll = bool.Parse(q.sDepthScroll);
                    bool bQuickScroll = bool.Parse(q.sQuickScroll);
                    bool bAlwaysUpdate = bool.Parse(q.sAlwaysUpdate);
                    bool bStaticScroll = bool.Parse(q.sStatic);

                    // Parsed with the invariant culture so "0.5" reads the same on every locale.
                    float fLayer = float.Parse(q.sLayer, CultureInfo.InvariantCulture);

                    spriteTexts.Add(new Sprite(
                        t2Sprites[q.sTxtr],
                        new Vector2(0, 0),
                        iWidth, iHeight,
                        iFrameFirst, iRow, fLayer));

                    // Index of the sprite just added, used to set the properties the constructor
                    // does not take.
                    int Ind = spriteTexts.Count() - 1;

                    spriteTexts[Ind].FrameDelay = iFrameDelay;
                    spriteTexts[Ind].FrameFirst = iFrameFirst;
                    spriteTexts[Ind].FrameLast = iFrameLast;
                    spriteTexts[Ind].DepthScroll = bDepthScroll;
                    spriteTexts[Ind].QuickScroll = bQuickScroll;
                    spriteTexts[Ind].Shade = bShade;
                    spriteTexts[Ind].AlwaysUpdate = bAlwaysUpdate;
                    spriteTexts[Ind].StaticScroll = bStaticScroll;
                    // Texture is set to the current Global.iStyle value.
                    spriteTexts[Ind].Texture = Global.iStyle;
                    // Adds the file position scaled down by a billion, e.g. the tenth sprite adds
                    // 10/1000000000 to its XML layer.
                    spriteTexts[Ind].Layer = fLayer + ((float)iLayerNum / 1000000000);

                    spriteTexts[Ind].FrameWidth = iWidth;
                    spriteTexts[Ind].FrameHeight = iHeight;
                    spriteTexts[Ind].FrameFirst = iFrameFirst;
                    spriteTexts[Ind].FrameLast = iFrameLast;
                    spriteTexts[Ind].DepthScroll = bDepthScroll;
                    spriteTexts[Ind].FrameDelay = iFrameDelay;
                    spriteTexts[Ind].Shade = bShade;
                    spriteTexts[Ind].AlwaysUpdate = bAlwaysUpdate;

                    // Sprites on the "items" texture draw from their top-left corner.
                    if (q.sTxtr.Equals("items"))
                        spriteTexts[Ind].Origin = Vector2.Zero;
                }
            }
        }

        private void LoadEnemies(string fileName)
        {
            if (File.Exists("Content/MapData/Sprites/" + fileName + ".xml"))
            {
                XDocument doc = XDocument.Load("Content/MapData/Sprites/" + fileName + ".xml");
                var query = from c in doc.Descendants("Enemy")
                            select new
                            {
                                sType = c.Attribute("type").Value,
                                sWidth = c.Attribute("sWidth").Value,
                                sHeight = c.Attribute("sHeight").Value,
                                sFrame = c.Attribute("sFrame").Value,
                                sRow = c.Attribute("sRow").Value,
                                sOriginX = c.Attribute("sOriginX").Value,
                                sOriginY = c.Attribute("sOriginY").Value,
                                sEffect = c.Attribute("effect").Value,
                                sRotation = c.Attribute("rotation").Value
                            };

                foreach (var q in query)
                {
                    string sType = q.sType;

                    int iWidth = int.Parse(q.sWidth);
                    int iHeight = int.Parse(q.sHeight);
                    int iFrame = int.Parse(q.sFrame);
                    int iRow = int.Parse(q.sRow);
                    int iOriginX = int.Parse(q.sOriginX);
                    int iOriginY = int.Parse(q.sOriginY);

                    float fRotation = float.Parse(q.sRotation, CultureInfo.InvariantCulture);

                    SpriteEffects seEffect;

                    // Only the exact strings "FlipHoriz" and "FlipVert" flip; any other value
                    // gives no effect.
                    if (q.sEffect == "FlipHoriz")
                        seEffect = SpriteEffects.FlipHorizontally;
                    else if (q.sEffect == "FlipVert")
                        seEffect = SpriteEffects.FlipVertically;
                    else
                        seEffect = SpriteEffects.None;

                    // Every enemy uses the same "enemyPlace" texture, on a fixed layer of .003. A
                    // KeyNotFoundException follows if t2Enemies lacks that key.
                    spTemp = new Sprite(t2Enemies["enemyPlace"], Vector2.Zero, iWidth, iHeight, iFrame, iRow, .003f);

                    spTemp.Origin = new Vector2(iOriginX, iOriginY);
                    spTemp.Effect = seEffect;
                    spTemp.Rotation = fRotation;

                    enemyTexts.Add(spTemp);

                    // The type name is added alongside the sprite, one entry per Enemy element.
                    lstEnemyTypes.Add(sType);
                }
            }
        }

        private void LoadCharacterSheets()
        {
            string subDir;
            string sheetName;

            foreach (Character c in lstCharacters)
            {
                subDir = "";
                sheetName = "";

                // Only unlocked characters with a positive ElementType and no sheet set yet
                // qualify. SheetSet is set before any load, so later calls skip the character even
                // when no variant is loaded.
                if (c.ElementType > 0 && !c.SheetSet && !c.Locked)
                {
                    c.SheetSet = true;

                    // The base name is saved because the loaded texture would otherwise carry a
                    // different Name.
                    sheetName = c.Image.Sheets[0].Name;

                    // ElementType 1, 2 and 3 map to fire, water and grass; any other positive
                    // value leaves subDir empty, and the sheet stays unchanged.
                    if (c.ElementType == 1)
                        subDir = "fire";
                    else if (c.ElementType == 2)
                        subDir = "water";
                    else if (c.ElementType == 3)
                        subDir = "grass";

                    // A sheet named "Mime" or with an empty name is never replaced. For example,
                    // sheet "Hero" with ElementType 2 loads "Chara//Hero_water".
                    if (!c.Image.Sheets[0].Name.Equals("Mime") && !c.Image.Sheets[0].Name.Equals("") && !subDir.Equals(""))
                    {
                        c.Image.Sheets[0] = Content.Load<Texture2D>("Chara//" + c.Image.Sheets[0].Name + "_" + subDir);
                        // Restores the unsuffixed name, so name checks such as the one above still
                        // see the base sheet name.
                        c.Image.Sheets[0].Name = sheetName;
                    }
                }
            }
        }

        #endregion

        public static void StartLevel(string strLevel)
        {
            // Replaying the level last played reuses what is already loaded. It applies the bloom
            // preset for the current style, goes straight to the Level state and resets the level.
            if (Global.strLastLevel.Equals(strLevel))
            {
                // PresetSettings is indexed by Global.iStyle.
                bloom.Settings = BloomSettings.PresetSettings[Global.iStyle];
                currentState = GameState.Level;
                ResetLevel();
            }
            else
            {
                // A different level is only recorded here; the LevelLoad state uses levelName to
                // load it.
                levelName = strLevel;
                currentState = GameState.LevelLoad;
            }
        }
    }
}
